// Stand-in for the host's Brimeto.Notelib geometry: locations (x east, y north, z elevation, in site
// units, -9.99e27 where missing), extents, boundaries, line segments, the math helpers and the sorted
// dictionary that the module's files call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Brimeto.Notelib
{
	public static class NLConstants
	{
		public const double MissingDoubleValue = -9.99e27;

		/// <summary>Shown where a value is missing.</summary>
		public static readonly NLSmartString NL_MISSING_SMARTSTRING = NLSmartString.FromFixedText("NL_MISSING_SMARTSTRING");

		/// <summary>The name of the NAD 1983 grid-shift files, as it shows in the coordinate systems that use them.</summary>
		public const string DATUM_NAD83_GRID_SHIFT_FILE_NAME = "NADCON";

		public static bool IsMissingValue(double value)
		{
			return value == MissingDoubleValue;
		}

		public static bool AreAnyMissingValue(params double[] values)
		{
			return Array.Exists(values, IsMissingValue);
		}
	}

	public interface INLPointLocation
	{
		NLLocation Location { get; set; }
	}

	public partial class NLLocation
	{
		public double x;
		public double y;
		public double z;

		public NLLocation() : this(NLConstants.MissingDoubleValue, NLConstants.MissingDoubleValue, NLConstants.MissingDoubleValue)
		{
		}

		public NLLocation(double x, double y) : this(x, y, NLConstants.MissingDoubleValue)
		{
		}

		public NLLocation(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>A location whose elevation may be unknown.</summary>
		public NLLocation(double x, double y, double? z) : this(x, y, z ?? NLConstants.MissingDoubleValue)
		{
		}

		/// <summary>A location of which only the elevation is known.</summary>
		public static NLLocation Create1dLocation(double z)
		{
			return new NLLocation(NLConstants.MissingDoubleValue, NLConstants.MissingDoubleValue, z);
		}

		/// <summary>
		/// True when both horizontal coordinates are given, or (where one-dimensional locations are
		/// allowed) neither is and the elevation is.
		/// </summary>
		public static bool IsValidLocation(bool allow1d, double? x, double? y, double? z)
		{
			if (x.HasValue && y.HasValue)
				return true;
			return allow1d && !x.HasValue && !y.HasValue && z.HasValue;
		}

		/// <summary>True when the horizontal position is known.</summary>
		public bool IsValid()
		{
			return !NLConstants.IsMissingValue(x) && !NLConstants.IsMissingValue(y);
		}

		/// <summary>True when only the elevation is known.</summary>
		public bool Is1d()
		{
			return !IsValid() && !NLConstants.IsMissingValue(z);
		}

		public bool Is3d()
		{
			return IsValid() && !NLConstants.IsMissingValue(z);
		}

		/// <summary>The horizontal distance to the other location.</summary>
		public double Inverse(NLLocation other)
		{
			return Math.Sqrt((x - other.x) * (x - other.x) + (y - other.y) * (y - other.y));
		}

		/// <summary>The horizontal distance to the other location, and its azimuth (radians, clockwise from the y axis).</summary>
		public double Inverse(NLLocation other, out double azimuth)
		{
			azimuth = NLMath.Mod2PI(Math.Atan2(other.x - x, other.y - y));
			return Inverse(other);
		}

		public bool IsEqual(NLLocation other)
		{
			return Equals(other);
		}

		public bool IsEqual2d(NLLocation other)
		{
			return x == other.x && y == other.y;
		}

		/// <summary>The length of the location as a vector.</summary>
		public double Length
		{
			get { return Math.Sqrt(x * x + y * y + z * z); }
		}

		/// <summary>The vector of unit length in this direction.</summary>
		public NLLocation GetNormal()
		{
			return this * (1.0 / Length);
		}

		public static NLLocation operator +(NLLocation a, NLLocation b)
		{
			return new NLLocation(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static NLLocation operator -(NLLocation a, NLLocation b)
		{
			return new NLLocation(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static NLLocation operator *(NLLocation a, double factor)
		{
			return new NLLocation(a.x * factor, a.y * factor, a.z * factor);
		}

		public override bool Equals(object obj)
		{
			NLLocation other = obj as NLLocation;
			return other != null && x == other.x && y == other.y && z == other.z;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		}

		public static bool operator ==(NLLocation a, NLLocation b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(NLLocation a, NLLocation b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return string.Format("{0} {1} {2}", x, y, z);
		}
	}

	/// <summary>A position in latitude and longitude (degrees) and ellipsoid height.</summary>
	public class NLGeodeticLocation
	{
		public double m_dLatitude;
		public double m_dLongitude;
		public double m_dHeight;

		public NLGeodeticLocation()
		{
		}

		public NLGeodeticLocation(double latitude, double longitude, double height)
		{
			m_dLatitude = latitude;
			m_dLongitude = longitude;
			m_dHeight = height;
		}
	}

	/// <summary>A horizontal box; empty until a location is added.</summary>
	public class NLExtents
	{
		public double Left = double.MaxValue;
		public double Right = double.MinValue;
		public double Bottom = double.MaxValue;
		public double Top = double.MinValue;

		public bool IsEmpty()
		{
			return Left > Right || Bottom > Top;
		}

		public void AddPoint(double x, double y)
		{
			AddPoint(new NLLocation(x, y));
		}

		public void AddPoint(NLLocation location)
		{
			if (location == null || !location.IsValid())
				return;
			Left = Math.Min(Left, location.x);
			Right = Math.Max(Right, location.x);
			Bottom = Math.Min(Bottom, location.y);
			Top = Math.Max(Top, location.y);
		}

		/// <summary>True when the location is inside; empty extents set no limit.</summary>
		public bool PointInExtents(NLLocation location)
		{
			return IsEmpty() || IsPointWithinExtents(location, 0);
		}

		public bool IsPointWithinExtents(NLLocation location, double tolerance)
		{
			return location.x >= Left - tolerance && location.x <= Right + tolerance
				&& location.y >= Bottom - tolerance && location.y <= Top + tolerance;
		}

		/// <summary>True when the box of the two corners lies wholly outside.</summary>
		public bool IsBoxOutOfExtents(NLLocation corner1, NLLocation corner2)
		{
			NLExtents box = new NLExtents();
			box.AddPoint(corner1);
			box.AddPoint(corner2);
			return !IsBoxInView(box);
		}

		/// <summary>True when the two boxes overlap.</summary>
		public bool IsBoxInView(NLExtents box)
		{
			return !box.IsEmpty() && box.Left <= Right && box.Right >= Left && box.Bottom <= Top && box.Top >= Bottom;
		}

		public double Width
		{
			get { return Right - Left; }
		}

		public double Height
		{
			get { return Top - Bottom; }
		}

		public bool IsPointWithinExtents(NLLocation location)
		{
			return IsPointWithinExtents(location, 0);
		}

		/// <summary>Grows the extents to hold the other ones too.</summary>
		public void UnionExtents(NLExtents other)
		{
			if (other == null || other.IsEmpty())
				return;
			Left = Math.Min(Left, other.Left);
			Right = Math.Max(Right, other.Right);
			Bottom = Math.Min(Bottom, other.Bottom);
			Top = Math.Max(Top, other.Top);
		}

		/// <summary>Shrinks the extents to their overlap with the other ones (empty where they do not overlap).</summary>
		public void Intersect(NLExtents other)
		{
			Left = Math.Max(Left, other.Left);
			Right = Math.Min(Right, other.Right);
			Bottom = Math.Max(Bottom, other.Bottom);
			Top = Math.Min(Top, other.Top);
		}

		/// <summary>Moves each side out by the distance.</summary>
		public void AdjustBorder(double distance)
		{
			Left -= distance;
			Right += distance;
			Bottom -= distance;
			Top += distance;
		}
	}

	public class NLBoundary
	{
		public NLBoundary(NLLocation minLoc, NLLocation maxLoc)
		{
			MinLoc = minLoc;
			MaxLoc = maxLoc;
		}

		public NLLocation MinLoc { get; private set; }
		public NLLocation MaxLoc { get; private set; }
	}

	public class NLLineSegment
	{
		public NLLineSegment(NLLocation start, NLLocation end, bool isArc, double radius, double deflection)
		{
			Start = start;
			End = end;
		}

		public NLLocation Start { get; private set; }
		public NLLocation End { get; private set; }
	}

	public static partial class NLMath
	{
		public static void Swap<T>(ref T a, ref T b)
		{
			T c = a;
			a = b;
			b = c;
		}

		public enum ISCIRCLEONLINE
		{
			ISCIRCLEONLINE_OUTSIDE, ISCIRCLEONLINE_INSIDE, ISCIRCLEONLINE_TOUCHING, ISCIRCLEONLINE_OVERLAPED, ISCIRCLEONLINE_INSIDE_BUT_FAR
		}

		/// <summary>
		/// Where a circle lies against a segment: touching it, overlapping one of its ends, holding
		/// the whole segment (inside), crossing it (inside but far: the ends lie outside), or outside.
		/// </summary>
		public static ISCIRCLEONLINE IsCircleOnLine(NLLocation start, NLLocation end, double x, double y, double radius)
		{
			NLLocation center = new NLLocation(x, y);
			double dx = end.x - start.x, dy = end.y - start.y;
			double length2 = dx * dx + dy * dy;
			double t = length2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - start.x) * dx + (y - start.y) * dy) / length2));
			double distance = new NLLocation(start.x + t * dx, start.y + t * dy).Inverse(center);
			if (distance > radius)
				return ISCIRCLEONLINE.ISCIRCLEONLINE_OUTSIDE;
			if (distance == radius)
				return ISCIRCLEONLINE.ISCIRCLEONLINE_TOUCHING;
			bool startInside = start.Inverse(center) < radius, endInside = end.Inverse(center) < radius;
			if (startInside && endInside)
				return ISCIRCLEONLINE.ISCIRCLEONLINE_INSIDE;
			return startInside || endInside ? ISCIRCLEONLINE.ISCIRCLEONLINE_OVERLAPED : ISCIRCLEONLINE.ISCIRCLEONLINE_INSIDE_BUT_FAR;
		}

		/// <summary>The angle in [0, 2π).</summary>
		public static double Mod2PI(double angle)
		{
			angle %= 2 * Math.PI;
			return angle < 0 ? angle + 2 * Math.PI : angle;
		}

		/// <summary>Brings two angles within π of each other (the smaller one turns once more), so that they can be averaged.</summary>
		public static void NormalizeAngles(ref double angle1, ref double angle2)
		{
			if (angle1 - angle2 > Math.PI)
				angle2 += 2 * Math.PI;
			else if (angle2 - angle1 > Math.PI)
				angle1 += 2 * Math.PI;
		}

		/// <summary>True for a distance that shows as zero (under half a millimetre).</summary>
		public static bool IsZeroDistance(double distance)
		{
			return Math.Abs(distance) < 0.0005;
		}

		private static double Cross(NLLocation o, NLLocation a, NLLocation b)
		{
			return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
		}

		public static NLLocation CrossProduct3D(NLLocation a, NLLocation b)
		{
			return new NLLocation(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>True when the two segments cross in plan (touching at an end does not count).</summary>
		public static bool SegmentsCrossH(NLLocation a1, NLLocation a2, NLLocation b1, NLLocation b2)
		{
			double d1 = Cross(b1, b2, a1), d2 = Cross(b1, b2, a2);
			double d3 = Cross(a1, a2, b1), d4 = Cross(a1, a2, b2);
			return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
		}
	}

	/// <summary>Values kept sorted by their comparable keys.</summary>
	public class NLSortedDictionary
	{
		private readonly SortedList<IComparable, object> m_Items = new SortedList<IComparable, object>(Comparer<IComparable>.Create((a, b) => a.CompareTo(b)));

		public void Add(IComparable key, object value)
		{
			m_Items[key] = value;
		}

		public object GetData(IComparable key)
		{
			object value;
			return m_Items.TryGetValue(key, out value) ? value : null;
		}

		public void Remove(IComparable key)
		{
			m_Items.Remove(key);
		}

		public void Clear()
		{
			m_Items.Clear();
		}
	}
}

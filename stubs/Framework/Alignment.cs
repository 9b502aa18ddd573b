// Stand-in for the host's alignment geometry (Brimeto.SCS900.Framework.Data, Brimeto.Notelib): the
// stations along a plan polyline of straight segments, the offset of a position from it (negative to
// the left, looking up-station), the parallel offset polyline, and the station points, corners and
// station format that the module's alignments use. Arcs are not supported: the job's lines are straight.
using System;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;

namespace Brimeto.Notelib
{
	public partial class NLLocation
	{
		/// <summary>A location with nothing known.</summary>
		public static NLLocation GetInvalidLoc()
		{
			return new NLLocation();
		}

		/// <summary>The location the distance away along the azimuth (radians, clockwise from north), raised by dz; a missing elevation stays missing.</summary>
		public NLLocation Traverse3D(double azimuth, double distance, double dz)
		{
			return new NLLocation(x + distance * Math.Sin(azimuth), y + distance * Math.Cos(azimuth), NLConstants.IsMissingValue(z) ? z : z + dz);
		}
	}

	public static partial class NLMath
	{
		public enum SideType
		{
			Invalid, Left, Right,
			/// <summary>The side the right cross slope of a sloping plane lies on.</summary>
			SAME_SIDE = Right
		}

		/// <summary>The angle under which two azimuths count as the same (radians).</summary>
		private const double AngleTolerance = 1e-6;

		/// <summary>Left when the location lies to the left of the line from start to end, looking from start to end; else right (on the line counts as right).</summary>
		public static SideType GetSideOfLine(NLLocation loc, NLLocation start, NLLocation end)
		{
			double cross = (end.x - start.x) * (loc.y - start.y) - (end.y - start.y) * (loc.x - start.x);
			return cross > 0 ? SideType.Left : SideType.Right;
		}

		/// <summary>The angle turned clockwise from the first azimuth to the second, in [0, 2π).</summary>
		public static double AngleRight(double fromAzimuth, double toAzimuth)
		{
			return Mod2PI(toAzimuth - fromAzimuth);
		}

		public static bool IsSameAngle(double angle1, double angle2)
		{
			double difference = Mod2PI(angle1 - angle2);
			return difference < AngleTolerance || 2 * Math.PI - difference < AngleTolerance;
		}

		public static bool IsSameDistance(double distance1, double distance2)
		{
			return IsZeroDistance(distance1 - distance2);
		}

		public static bool IsZeroStationDistance(double distance)
		{
			return IsZeroDistance(distance);
		}

		/// <summary>A corner is sharp when its two directions differ: a kink, not a smooth join.</summary>
		public static bool IsSharpCornerAngle(double azimuth1, double azimuth2)
		{
			return !IsSameAngle(azimuth1, azimuth2);
		}
	}

	/// <summary>An arc between two locations about a radius point: the stand-in's polylines take none.</summary>
	public class NLArcSegment
	{
		public NLArcSegment(NLLocation start, NLLocation radiusPoint, NLLocation end, bool left, bool isArc, double radius, double deflection)
		{
		}
	}
}

namespace Brimeto.SCS900.Framework.Data
{
	/// <summary>What the host's features share: the reference line and its alignment, and the object a tap-and-hold handed on.</summary>
	public static class GlobalData
	{
		/// <summary>The line last chosen as reference line.</summary>
		public static IGCPolyline LastReferenceLine { get; set; }

		public static IGCPolyline ReferencePolyLine { get; private set; }
		public static IGCAlignment ReferenceAlignment { get; private set; }

		public static bool HasReferenceAlignment
		{
			get { return ReferenceAlignment != null; }
		}

		/// <summary>The object a tap-and-hold hands on to the feature that stakes or checks it.</summary>
		public static object TapObject { get; set; }

		public static void SetReferenceLine(IGCPolyline line, IGCAlignment alignment)
		{
			ReferencePolyLine = line;
			ReferenceAlignment = alignment;
		}

		/// <summary>No reference line any more; nothing is drawn, so there is nothing to notify.</summary>
		public static void ClearReferenceLine(bool notify)
		{
			ReferencePolyLine = null;
			ReferenceAlignment = null;
		}

		/// <summary>True when measuring (with feature codes) is licensed.</summary>
		public static bool AdvancedMeasurementModuleEnabled { get; set; }

		/// <summary>Forgets the job's lines and tapped object (a work order is opened).</summary>
		public static void ClearData()
		{
			ClearReferenceLine(false);
			LastReferenceLine = null;
			TapObject = null;
		}
	}

	/// <summary>A station along an alignment and its location (each one a key of its own in the tangent-point tables).</summary>
	public class StationPoint
	{
		public StationPoint(NLLocation point, double station)
		{
			Point = point;
			Station = station;
		}

		public NLLocation Point { get; private set; }
		public double Station { get; private set; }
	}

	public enum AlignmentPointType
	{
		PointTypeUnknown, NormalTangentPoint
	}

	public enum CornerType
	{
		Unknown, InCorner, Outcorner
	}

	public enum SlopeDirectionType
	{
		Up, Down
	}

	public enum SlopeCornerType
	{
		InCorner, Outcorner
	}

	/// <summary>A corner of a slope along an alignment: its station, the directions either side and their bisector (which nothing here reads).</summary>
	public class SlopeCorner
	{
		public SlopeCorner(StationPoint stationPoint, double azimuth1, double azimuth2, double bisectorAzimuth, SlopeCornerType cornerType)
		{
		}
	}

	public enum SegmentType
	{
		Line, Arc
	}

	public interface IGCArcSegment : IGCSegment
	{
		NLLocation RadiusPoint { get; }
		bool Left { get; }
	}

	/// <summary>A road's cross section: the stand-in's alignments have none.</summary>
	public interface IGCXSection
	{
	}

	/// <summary>How a subgrade is offset from a road's cross section: the stand-in's alignments have no cross sections.</summary>
	public enum ShapeOffsetType
	{
	}

	/// <summary>Where a station lies on a polyline: past its ends (the default), or on it.</summary>
	public enum StationLocationQuery
	{
		PastEnds, OnPolyline
	}

	public partial class SCS900PLineSegment
	{
		public double m_dStartStation;
		public double m_dEndStation;
		public SegmentType m_type;

		public double StartStation { get { return m_dStartStation; } }
		public double EndStation { get { return m_dEndStation; } }
		public SegmentType Type { get { return m_type; } }
		public IGCPoint Point1 { get { return new LocationPoint(V1, null); } }
		public IGCPoint Point2 { get { return new LocationPoint(V2, null); } }

		/// <summary>The plan length.</summary>
		public double Length
		{
			get { return V1.Inverse(V2); }
		}

		public double InitialAzimuth
		{
			get
			{
				double azimuth;
				V1.Inverse(V2, out azimuth);
				return azimuth;
			}
		}

		/// <summary>A straight segment ends in the direction it starts in.</summary>
		public double FinalAzimuth
		{
			get { return InitialAzimuth; }
		}

		/// <summary>The location the distance along from the start, its elevation between the ends' (missing unless both have one).</summary>
		internal NLLocation LocationAt(double along)
		{
			double t = Length == 0 ? 0 : along / Length;
			double z = V1.Is3d() && V2.Is3d() ? V1.z + t * (V2.z - V1.z) : NLConstants.MissingDoubleValue;
			return new NLLocation(V1.x + t * (V2.x - V1.x), V1.y + t * (V2.y - V1.y), z);
		}

		/// <summary>The elevation at the station and the grade (rise over run); a missing elevation and no grade unless both ends have one.</summary>
		public void ElevationAndGradeAtStation(double station, out double elevation, out double grade)
		{
			grade = V1.Is3d() && V2.Is3d() && Length > 0 ? (V2.z - V1.z) / Length : 0.0;
			elevation = LocationAt(station - m_dStartStation).z;
		}
	}

	public partial class SCS900Polyline
	{
		private double m_StationOrigin;
		private NLLocation m_POB;

		/// <summary>The line this polyline was made from (a job line), which names it.</summary>
		public IGCPolyline OriginalPolyline { get; set; }

		public bool IsSameObjectForSelection(IGCPolyline other)
		{
			return ReferenceEquals(this, other);
		}

		public string GetName()
		{
			return OriginalPolyline == null ? string.Empty : OriginalPolyline.ToString();
		}

		/// <summary>The station of the first location.</summary>
		public double StationOrigin
		{
			get { return m_StationOrigin; }
		}

		public void SetStationOrigin(double station)
		{
			m_StationOrigin = station;
		}

		/// <summary>The start location, set before the segments are added.</summary>
		public void SetPOB(NLLocation location)
		{
			m_POB = location;
		}

		/// <summary>The stations are reckoned from the segments whenever asked, so nothing is kept to redo.</summary>
		public void ReStation()
		{
		}

		public void AddSegment(NLArcSegment segment)
		{
			throw new NotSupportedException();
		}

		/// <summary>A closed polyline ends where it starts.</summary>
		public bool Closed
		{
			get { return m_Segments.Count > 1 && m_Segments[0].Start.IsEqual2d(m_Segments[m_Segments.Count - 1].End); }
		}

		/// <summary>True when a location has no elevation.</summary>
		public bool Is2D
		{
			get { return m_Segments.Exists(s => !s.Start.Is3d() || !s.End.Is3d()); }
		}

		/// <summary>A plan polyline carries no attributes.</summary>
		public IShapeAttributeMap this[params ShapeAttribute[] attributes]
		{
			get { return new ShapeAttributeMap(); }
		}

		public int GetHSegmentCount()
		{
			return m_Segments.Count;
		}

		/// <summary>The segment at the index with its stations, or null.</summary>
		public SCS900PLineSegment GetHSegment(int index)
		{
			if (index < 0 || index >= m_Segments.Count)
				return null;
			double start = m_StationOrigin;
			for (int i = 0; i < index; i++)
				start += m_Segments[i].Start.Inverse(m_Segments[i].End);
			NLLineSegment segment = m_Segments[index];
			return new SCS900PLineSegment { V1 = segment.Start, V2 = segment.End, m_type = SegmentType.Line, m_dStartStation = start, m_dEndStation = start + segment.Start.Inverse(segment.End) };
		}

		public IEnumerable<SCS900PLineSegment> GetSegments()
		{
			for (int i = 0; i < m_Segments.Count; i++)
				yield return GetHSegment(i);
		}

		public double GetStationEnd()
		{
			return m_Segments.Count == 0 ? m_StationOrigin : GetHSegment(m_Segments.Count - 1).m_dEndStation;
		}

		public NLLocation InitialHLocation()
		{
			return m_Segments.Count == 0 ? m_POB : m_Segments[0].Start;
		}

		public NLLocation FinalHLocation()
		{
			return m_Segments.Count == 0 ? m_POB : m_Segments[m_Segments.Count - 1].End;
		}

		/// <summary>The polyline's locations one by one, from the index on: false past the last.</summary>
		public bool GetNextHLocation(ref int index, ref NLLocation location)
		{
			if (m_Segments.Count == 0 || index > m_Segments.Count)
				return false;
			location = index == 0 ? m_Segments[0].Start : m_Segments[index - 1].End;
			index++;
			return true;
		}

		/// <summary>The plan distance to the nearest segment.</summary>
		public double DistanceFrom(NLLocation loc)
		{
			double distance = double.MaxValue;
			foreach (SCS900PLineSegment segment in GetSegments())
			{
				double along = segment.Length == 0 ? 0 : Math.Max(0, Math.Min(segment.Length, Along(segment, loc)));
				distance = Math.Min(distance, segment.LocationAt(along).Inverse(loc));
			}
			return distance;
		}

		/// <summary>The distance along the segment's direction from its start to the foot of the location.</summary>
		private static double Along(SCS900PLineSegment segment, NLLocation loc)
		{
			return ((loc.x - segment.V1.x) * (segment.V2.x - segment.V1.x) + (loc.y - segment.V1.y) * (segment.V2.y - segment.V1.y)) / segment.Length;
		}

		/// <summary>The offset of the location from the segment's line: negative to the left, looking from its start to its end.</summary>
		private static double Offset(SCS900PLineSegment segment, NLLocation loc)
		{
			return -((segment.V2.x - segment.V1.x) * (loc.y - segment.V1.y) - (segment.V2.y - segment.V1.y) * (loc.x - segment.V1.x)) / segment.Length;
		}

		/// <summary>
		/// The foot of the location on the nearest segment that it lies beside: its station, the offset
		/// (negative to the left), the foot (with the elevation along the segment) and the segment.
		/// False when the location lies beside no segment.
		/// </summary>
		public bool StationOffsetOfPoint(NLLocation loc, out double station, out double offset, out NLLocation projection, out SCS900PLineSegment segment)
		{
			station = offset = NLConstants.MissingDoubleValue;
			projection = null;
			segment = null;
			foreach (SCS900PLineSegment candidate in GetSegments())
			{
				if (candidate.Length == 0)
					continue;
				double along = Along(candidate, loc);
				if ((along < 0 || along > candidate.Length) && !NLMath.IsZeroDistance(along < 0 ? along : along - candidate.Length))
					continue;
				along = Math.Max(0, Math.Min(candidate.Length, along));
				double candidateOffset = Offset(candidate, loc);
				if (segment != null && Math.Abs(candidateOffset) >= Math.Abs(offset))
					continue;
				segment = candidate;
				station = candidate.m_dStartStation + along;
				offset = candidateOffset;
				projection = candidate.LocationAt(along);
			}
			return segment != null;
		}

		/// <summary>
		/// The foot of the location on the straight extension of the first segment before the start,
		/// or of the last past the end (the nearer one): its station, the offset and the foot, with no
		/// elevation. False when the location lies beside neither extension.
		/// </summary>
		public bool SeekStationOffsetOfPointPastEnds(NLLocation loc, out double station, out double offset, out NLLocation projection)
		{
			station = offset = NLConstants.MissingDoubleValue;
			projection = null;
			bool found = false;
			SCS900PLineSegment first = GetHSegment(0), last = GetHSegment(m_Segments.Count - 1);
			foreach (SCS900PLineSegment end in new[] { first, last })
			{
				if (end == null || end.Length == 0)
					continue;
				double along = Along(end, loc);
				bool past = end == first ? along < 0 && !NLMath.IsZeroDistance(along) : along > end.Length && !NLMath.IsZeroDistance(along - end.Length);
				double endOffset = Offset(end, loc);
				if (!past || (found && Math.Abs(endOffset) >= Math.Abs(offset)))
					continue;
				found = true;
				station = end.m_dStartStation + along;
				offset = endOffset;
				NLLocation foot = end.LocationAt(along);
				projection = new NLLocation(foot.x, foot.y);
			}
			return found;
		}

		/// <summary>
		/// The polyline parallel to this one at the offset (positive to the right, looking up-station):
		/// each segment moved sideways, neighbours joined where their lines meet, elevations kept. False
		/// for a polyline with no length.
		/// </summary>
		public bool OffsetPolyRecord(out SCS900Polyline offsetPolyline, double offset)
		{
			offsetPolyline = null;
			List<NLLineSegment> moved = new List<NLLineSegment>();
			List<double> elevations = new List<double>();
			foreach (NLLineSegment segment in m_Segments)
			{
				double length = segment.Start.Inverse(segment.End);
				if (length == 0)
					continue;
				double rightX = (segment.End.y - segment.Start.y) / length * offset, rightY = -(segment.End.x - segment.Start.x) / length * offset;
				moved.Add(new NLLineSegment(new NLLocation(segment.Start.x + rightX, segment.Start.y + rightY), new NLLocation(segment.End.x + rightX, segment.End.y + rightY), false, 0, 0));
				if (elevations.Count == 0)
					elevations.Add(segment.Start.z);
				elevations.Add(segment.End.z);
			}
			if (moved.Count == 0)
				return false;

			List<NLLocation> corners = new List<NLLocation> { moved[0].Start };
			for (int i = 1; i < moved.Count; i++)
				corners.Add(Intersection(moved[i - 1], moved[i]) ?? moved[i - 1].End);
			corners.Add(moved[moved.Count - 1].End);
			if (Closed)
				corners[0] = corners[corners.Count - 1] = Intersection(moved[moved.Count - 1], moved[0]) ?? moved[moved.Count - 1].End;

			offsetPolyline = new SCS900Polyline { OriginalPolyline = OriginalPolyline };
			for (int i = 0; i + 1 < corners.Count; i++)
				offsetPolyline.AddSegment(new NLLineSegment(new NLLocation(corners[i].x, corners[i].y, elevations[i]), new NLLocation(corners[i + 1].x, corners[i + 1].y, elevations[i + 1]), false, 0, 0));
			return true;
		}

		/// <summary>Where the lines through the two segments meet; null when they are parallel.</summary>
		private static NLLocation Intersection(NLLineSegment a, NLLineSegment b)
		{
			double ax = a.End.x - a.Start.x, ay = a.End.y - a.Start.y, bx = b.End.x - b.Start.x, by = b.End.y - b.Start.y;
			double denominator = ax * by - ay * bx;
			if (Math.Abs(denominator) < 1e-12 * (ax * ax + ay * ay + bx * bx + by * by))
				return null;
			double t = ((b.Start.x - a.Start.x) * by - (b.Start.y - a.Start.y) * bx) / denominator;
			return new NLLocation(a.Start.x + t * ax, a.Start.y + t * ay);
		}

		/// <summary>
		/// The location at the station and the one at the offset from it (positive to the right),
		/// raised by the vertical offset, with the direction of the cross section there (to the left,
		/// as east and north parts). PastEnds (the default) when the station is off the polyline.
		/// </summary>
		public StationLocationQuery GetStationAndOffsetLocations(double station, double offset, double vertOffset, bool needElevations,
			out NLLocation pointPt, out NLLocation offsetPt, out double crossSectionEast, out double crossSectionNorth)
		{
			pointPt = offsetPt = NLLocation.GetInvalidLoc();
			crossSectionEast = crossSectionNorth = 0.0;
			foreach (SCS900PLineSegment segment in GetSegments())
			{
				double length = segment.Length;
				if (length == 0 || (station < segment.m_dStartStation && !NLMath.IsZeroDistance(station - segment.m_dStartStation))
					|| (station > segment.m_dEndStation && !NLMath.IsZeroDistance(station - segment.m_dEndStation)))
					continue;
				NLLocation point = segment.LocationAt(Math.Max(0, Math.Min(length, station - segment.m_dStartStation)));
				pointPt = needElevations ? point : new NLLocation(point.x, point.y);
				double rightX = (segment.V2.y - segment.V1.y) / length, rightY = -(segment.V2.x - segment.V1.x) / length;
				offsetPt = new NLLocation(pointPt.x + rightX * offset, pointPt.y + rightY * offset, NLConstants.IsMissingValue(pointPt.z) ? pointPt.z : pointPt.z + vertOffset);
				crossSectionEast = -rightX;
				crossSectionNorth = -rightY;
				return StationLocationQuery.OnPolyline;
			}
			return default(StationLocationQuery);
		}
	}
}

namespace Brimeto.SCS900.Framework.Converter
{
	/// <summary>A value that formats its doubles its own way (an alignment, its stations).</summary>
	public interface ICustomDoubleFormatter
	{
	}

	public interface IFormatter
	{
	}
}

/*
 * Models a named survey point with a fixed location, a description and an owner document, so it
 * can be drawn and queried as a map shape object. Identity rests on the name alone: Equals and
 * GetHashCode both compare or hash only the name. The location is set once in the constructor, and
 * the bounds, distance and attribute lookups all read from it. StakeoutShapePoint reuses all of
 * this and changes only the control/stakeout flags and which map option decides visibility.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
	using System;
	using System.Drawing;
	using Brimeto.Notelib;
	using Brimeto.SCS900.Framework.Data;
	using Brimeto.SCS900.Framework.WorkflowArgs;

	public class ControlShapePoint : IGCPoint, INLPointLocation, INLFormattableSmartString
	{
		string m_Name;
		string m_Description;
		readonly NLLocation m_Location;
		IGCShapeObjectDocument m_OwnerDocument;
		int m_LoadTimePoint;
		public override string ToString()
		{
			return m_Name;
		}
		public string Name { get { return m_Name; } set { } }
		public int LoadTimePoint { get { return m_LoadTimePoint; } set { m_LoadTimePoint = value; } }

		/// <summary>
		/// Determines whether the specified name and location are a valid control point.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="loc">The loc.</param>
		/// <param name="description">The description</param>
		public static bool IsValidPoint(string name, NLLocation loc, string description)
		{
			if (!SCS900ShapeObjectDB.Instance.IsValidPointName(name, false))
				return false;

			//valid if 2D or 1D
			return (loc.IsValid() || loc.Is1d());
		}
		/// <summary>
		/// Only the name is compared, so two points with the same name and different locations are
		/// equal.
		/// </summary>
		public bool Equals(IGCShapeObject other)
		{
			if (!(other is ControlShapePoint))
				return false;
			return (((ControlShapePoint)other).Name == Name);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return base.Equals(obj);
			}
			else
			{
				if (!(obj is ControlShapePoint))
					return false;
				return Equals(obj as ControlShapePoint);
			}
		}
		/// <summary>
		/// Hashing the name keeps hash codes consistent with the name-only equality.
		/// </summary>
		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		public virtual bool IsControlPoint()
		{
			return true;
		}
		public virtual bool IsStakeoutPoint()
		{
			return false;
		}
		public virtual bool IsVisible()
		{
			// Visibility follows a single global map option, so it is the same for every control
			// point.
			return (MapOptionArgs.ShowControlPts.BoolValue);
		}
		public virtual IGCShapeLayer GetLayer()
		{
			return null;
		}
		public virtual Color GetColor()
		{
			return Color.Empty;
		}

		public NLBoundary Boundary
		{
			// Minimum and maximum are the same location, which gives a zero-size box at the point.
			get { return new NLBoundary(m_Location,m_Location); }
		}

		public double DistanceFrom(NLLocation loc)
		{
			return m_Location.Inverse(loc);
		}

		public IGCShapeObjectDocument OwnerDocument
		{
			get { return m_OwnerDocument; }
		}

		public NLLocation Location
		{
			get { return m_Location; }
			set { }
		}

		public ControlShapePoint(IGCShapeObjectDocument ownerDocument, NLLocation location, string name, string desc)
		{
			m_Name = name;
			m_OwnerDocument = ownerDocument;
			m_Location = location;
			m_Description = desc;
		}
		/// <summary>
		/// Only the Name and Description attributes give a value; any other attribute gives null.
		/// </summary>
		public virtual object this[ShapeAttribute attribute]
		{
			get
			{
				if (attribute == PointAttributes.Name)
				{
					return m_Name;
				}
				else if (attribute == PointAttributes.Description)
				{
					return m_Description;
				}
				return null;
			}
		}
		public virtual IShapeAttributeMap this[params ShapeAttribute[] atttributes]
		{
			get
			{
				return null;
			}
		}

		public NLSmartString ToSmartString()
		{
			return NLSmartString.FromFixedText(ToString());
		}
	}

	public class StakeoutShapePoint : ControlShapePoint
	{
		public StakeoutShapePoint(IGCShapeObjectDocument ownerDocument, NLLocation location, string name, string desc)
			: base(ownerDocument, location, name, desc)
		{
		}

		public override bool IsControlPoint()
		{
			return false;
		}

		public override bool IsStakeoutPoint()
		{
			return true;
		}

		public override bool IsVisible()
		{
			// Stakeout points are shown or hidden by their own map option, separate from control
			// points.
			return (MapOptionArgs.ShowStakeoutPts.BoolValue);
		}
	}
}

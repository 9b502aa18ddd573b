using System;
using System.Collections.Generic;
using System.Drawing;
using Brimeto.SCS900.Framework.Data;
using static Brimeto.SCS900.Framework.Converter.Formatters;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework.Converter;

namespace Brimeto.SCS900.Data.DataManagement.Workflows
{
	/// <summary>
	/// This class creates an IGCShapeObject-based alignment based
	/// on an input SCS900Polyline.
	/// </summary>
	public partial class SCS900PolyAlignment : IGCShapeObject, IEquatable<IGCShapeObject>, INLFormattableSmartString, IDisposable,
		IGCAlignment, ICustomDoubleFormatter, IFormatter
	{
		#region fields

		private SCS900Polyline m_PLine = new SCS900Polyline();
		private SCS900PolyAlignment m_pOffsetPolyline;
		private SCS900PolyAlignment m_pInnerPoly;
		private double m_dHorzOffset;
		private double m_dVertOffset;
		private bool m_bGenerateTangetPts = true;
		private bool m_bOptimizedForCalc;
		private bool m_bNeedsRecompute = true;
		private double m_dStationInterval = NLConstants.MissingDoubleValue;
		private bool m_bShowRoadXSections;
		private PolylineType m_ePolylineType;
		/// <summary>
		/// The dictionary to hold the station point and its corresponding alignment point type
		/// </summary>
		private Dictionary<StationPoint, AlignmentPointType> m_TangentStationsTable = new Dictionary<StationPoint, AlignmentPointType>();

		#endregion

		/// <summary>
		/// Basic C'tor initializes values
		/// </summary>
		public SCS900PolyAlignment()
		{
			PolylineType = PolylineType.Standard;
			ShouldShowRoadXSections = false;
		}

		/// <summary>
		/// C'tor makes the alignment of the given polyline
		/// </summary>
		public SCS900PolyAlignment(IGCPolyline polyline)
			: this()
		{
			m_PLine = polyline.ConvertToPolySeg();
		}

		public bool IsHClosed { get { return m_PLine.Closed; } }
		public bool IsLeftSide { get { return IsLeftHorzOffset(); } }
		public bool IsRightSide { get { return !IsLeftHorzOffset(); } }

		public bool IsLeftHorzOffset(double dOffset)
		{
			// The alignment offset and the extra offset are summed. Only a negative sum is left;
			// zero counts as right.
			return m_dHorzOffset + dOffset < 0.0;
		}

		public bool IsRightHorzOffset(double dOffset)
		{
			return !IsLeftHorzOffset(dOffset);
		}

		public bool IsLeftHorzOffset()
		{
			return IsLeftHorzOffset(0.0);
		}

		/// <summary>
		/// Get if the instance is a 2D polyline.
		/// </summary>
		public bool Is2D { get { return (PolyLine as SCS900Polyline).Is2D; } }

		/// <summary>
		/// Get/Set whether the road cross sections should be shown.
		/// </summary>
		public bool ShouldShowRoadXSections
		{
			get { return m_bShowRoadXSections; }
			set { m_bShowRoadXSections = value; }
		}

		/// <summary>
		/// Get the type of the polyline.
		/// </summary>
		public PolylineType PolylineType
		{
			get { return m_ePolylineType; }
			private set { m_ePolylineType = value; }
		}

		#region IDisposable methods

		public void Dispose()
		{
			// not needed, no managed or IDisposable resources
		}

		#endregion

		#region IGCAlignment methods

		/// <summary>
		/// Get the polyline that actually is associated with the alignment.
		/// </summary>
		public IGCPolyline PolyLine
		{
			get { return m_PLine; }
		}

		/// <summary>
		/// Get/Set the Load time point.
		/// </summary>
		public int LoadTimePoint
		{
			get
			{
				return SCS900ShapeObjectDB.Instance.GetLoadTimePoint();
			}

			set
			{
				if (m_PLine != null)
				{
					m_PLine.LoadTimePoint = value;
				}
			}
		}

		/// <summary>
		/// Copy the current alignment to an new alignment.
		/// </summary>
		/// <returns></returns>
		public SCS900PolyAlignment Copy()
		{
			SCS900PolyAlignment copy = new SCS900PolyAlignment(m_PLine);

			copy.PolylineType = PolylineType;
			copy.m_bGenerateTangetPts = m_bGenerateTangetPts;
			copy.m_dHorzOffset = m_dHorzOffset;
			copy.m_dVertOffset = m_dVertOffset;
			copy.m_dStationInterval = m_dStationInterval;

			// Tangent points are rebuilt for the copy from the copied settings. This also builds
			// its own offset polyline when the offset is not zero.
			copy.ComputeTangentPoints();

			return copy;
		}

		/// <summary>
		/// Compute how far this polyline is from the specified location
		/// </summary>
		/// <param name="loc">Location to check the distance from</param>
		/// <returns></returns>
		public double DistanceFrom(NLLocation loc)
		{
			double dRet = Double.MaxValue;

			if (m_PLine != null)
			{
				dRet = m_PLine.DistanceFrom(loc);
			}

			return dRet;
		}

		/// <summary>
		/// Compare this alignment to the specified alignment to tell if they are equal or not.
		/// </summary>
		/// <param name="other">The alignment to compare against</param>
		/// <returns>True if the alignments are equal, else false.</returns>
		public bool Equals(IGCShapeObject other)
		{
			if (!(other is SCS900PolyAlignment))
			{
				return false;
			}

			// Equality compares names only, so two alignments with the same polyline name are
			// equal regardless of geometry.
			return ((SCS900PolyAlignment)other).Name == Name;
		}

		/// <summary>
		/// Compare this alignment to the specified object to tell if they are equal or not.
		/// </summary>
		/// <param name="obj">The object to compare against</param>
		/// <returns>True if the alignments are equal, else false.</returns>
		public override bool Equals(Object obj)
		{
			if (obj == null)
			{
				// For null, this defers to object.Equals on this instance, which returns false.
				return base.Equals(obj);
			}

			if (!(obj is SCS900PolyAlignment))
			{
				return false;
			}

			return Equals(obj as SCS900PolyAlignment);
		}

		/// <summary>
		/// Get the hash code of the object.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Check whether a given location is to the left or to the right of an alignment
		/// </summary>
		/// <param name="loc"></param>
		/// <param name="eSide"></param>
		public virtual bool WhichSideOfAlignment(NLLocation loc, out NLMath.SideType eSide)
		{
			eSide = NLMath.SideType.Invalid;
			StationPoint closestLocStation;
			double offset;

			if (!GetStationOffsetOfPoint(loc, out closestLocStation, out offset, false))
			{ return false; }

			// A negative offset means left, and zero counts as right.
			if (offset < 0.0)
			{ eSide = NLMath.SideType.Left; }
			else
			{ eSide = NLMath.SideType.Right; }

			return true;
		}

		/// <summary>
		/// Get/Set whether the tangent points should be generated or not.
		/// </summary>
		public bool ShouldGenerateTangentPoints
		{
			get { return m_bGenerateTangetPts; }
			set { m_bGenerateTangetPts = value; }
		}

		/// <summary>
		/// Get the full name of the alignment.
		/// </summary>
		public string FullName
		{
			get { return m_PLine.GetName(); }
		}

		/// <summary>
		/// Get the name of the alignment.
		/// </summary>
		public string Name
		{
			get { return m_PLine.GetName(); }
		}

		/// <summary>
		/// Get the alignment as a string.
		/// </summary>
		/// <returns></returns>
		public NLSmartString ToSmartString()
		{
			return NLSmartString.FromFixedText(ToString());
		}

		/// <summary>
		/// Does this alignment have station equations defined.
		/// </summary>
		public bool HasStationEquations
		{
			get { return false; }
		}

		/// <summary>
		/// Convert a plan location to a cross section location.
		/// </summary>
		/// <param name="dStation">The station to perform the conversion at</param>
		/// <param name="mapLoc">The plan location</param>
		/// <returns></returns>
		public NLLocation ConvertPlanCoordsToXS(double dStation, NLLocation mapLoc)
		{
			return null;
		}

		/// <summary>
		/// Convert a cross section location to a plan location.
		/// </summary>
		/// <param name="dStation">The station to perform the conversion at</param>
		/// <param name="xLoc">The cross section location</param>
		/// <returns></returns>
		public NLLocation ConvertXSCoordsToPlan(double dStation, NLLocation xLoc)
		{
			return null;
		}

		/// <summary>
		/// Get/Set the starting station point.
		/// </summary>
		public StationPoint StartStationPoint
		{
			get
			{
				return new StationPoint(GetOffsetLocToOriginal(m_PLine.StationOrigin, 0.0), m_PLine.StationOrigin);
			}

			set
			{
				m_PLine.SetStationOrigin(value.Station);
			}
		}

		/// <summary>
		/// Get the ending station.
		/// </summary>
		public StationPoint EndStationPoint
		{
			get
			{
				return new StationPoint(GetOffsetLocToOriginal(m_PLine.GetStationEnd(), 0.0), m_PLine.GetStationEnd());
			}
		}

		/// <summary>
		/// Get the starting station of a horizontal alignment.
		/// </summary>
		public StationPoint HalStartStationPoint
		{
			get { return null; }
		}

		/// <summary>
		/// Get the ending station of a horizontal alignment.
		/// </summary>
		public StationPoint HalEndStationPoint
		{
			get { return null; }
		}

		/// <summary>
		/// Get the station interval between points in a vertical line.
		/// </summary>
		public double StationInterval
		{
			get { return m_dStationInterval; }
			set { m_dStationInterval = value; }
		}

		/// <summary>
		/// Is the station interval set.
		/// </summary>
		public bool StationIntervalSet
		{
			// The interval is "unset" only while it holds the exact sentinel assigned in the field
			// initializer.
			get { return m_dStationInterval != NLConstants.MissingDoubleValue; }
		}

		#endregion

		#region IGCShapeObject Methods

		/// <summary>
		/// Is the shape visible to the end user?
		/// </summary>
		/// <returns>true if visible, false if not</returns>
		public bool IsVisible()
		{
			return m_PLine.IsVisible();
		}

		/// <summary>
		/// Is the shape opened, relative to the map window?
		/// </summary>
		/// <returns>true if opened, false if not</returns>
		public bool IsOpened()
		{
			return true;
		}

		/// <summary>
		/// Get shape's layer, usually in a document
		/// </summary>
		/// <returns>a shape layer</returns>
		public virtual IGCShapeLayer GetLayer()
		{
			return null;
		}

		/// <summary>
		/// Get color this shape uses, if not overridden by the layer.
		/// </summary>
		/// <returns>a color</returns>
		public virtual Color GetColor()
		{
			return Color.Empty;
		}

		/// <summary>
		/// Get a shape's boundry
		/// </summary>
		/// <returns>NLBoundary object</returns>
		public NLBoundary Boundary
		{
			get
			{
				return m_PLine.Boundary;
			}
		}

		/// <summary>
		/// Get the shape's owner document.
		/// </summary>
		public IGCShapeObjectDocument OwnerDocument
		{
			get
			{
				return m_PLine.OwnerDocument;
			}
		}

		/// <summary>
		/// Get Object's attribute
		/// </summary>
		/// <param name="attribute"></param>
		/// <returns></returns>
		public object this[ShapeAttribute attribute]
		{
			get
			{
				return m_PLine[attribute];
			}
		}

		public IShapeAttributeMap this[params ShapeAttribute[] atttributes]
		{
			get
			{
				return m_PLine[atttributes];
			}
		}

		#endregion

		#region IGCAlignment Methods

		/// <summary>
		/// Gets the next station from the current station, which is either the next special station
		/// or the next interval station, whichever comes first.
		/// </summary>
		/// <param name="currentStationPt">The current station point</param>
		/// <param name="bUseOffsetPointForInCorner">If use the offset polyline corners</param>
		/// <returns>The next station</returns>
		public StationPoint GetNextStation(StationPoint currentStationPt, bool bUseOffsetPointForInCorner)
		{
			// If the interval is 0.0, then the increments are infinite.
			if ((m_dStationInterval == NLConstants.MissingDoubleValue) || NLMath.IsZeroDistance(m_dStationInterval))
			{ return new StationPoint(NLLocation.GetInvalidLoc(), NLConstants.MissingDoubleValue); }

			// Get the next of the special stations.
			StationPoint specialUpStation = GetNextSpecialStation(currentStationPt, true, true, bUseOffsetPointForInCorner, true);

			// Get the next interval station.
			StationPoint intervalUpStation = GetNextIntervalStation(currentStationPt);

			StationPoint returnStation;

			// The special station wins when it is not beyond the interval station, or is equal to
			// it within tolerance. A tangent point and an interval station at the same place are
			// therefore reported once, as the special one.
			if ((specialUpStation != null) && (specialUpStation.Station != NLConstants.MissingDoubleValue) &&
				(!(specialUpStation.Station > intervalUpStation.Station) ||
				NLMath.IsZeroDistance(specialUpStation.Station - intervalUpStation.Station)))
			{ returnStation = specialUpStation; }
			else
			{ returnStation = intervalUpStation; }

			// The result is clamped to the end station only when the current station is still
			// before the end. Once at or past the end, the unclamped result is returned, so
			// callers can keep stepping along the extension.
			if ((returnStation.Station > EndStationPoint.Station) &&
				!NLMath.IsZeroDistance(returnStation.Station - EndStationPoint.Station) &&
				(currentStationPt.Station < EndStationPoint.Station))
			{ return EndStationPoint; }

			return returnStation;
		}

		/// <summary>
		/// Gets the next station from the current station point based on the station interval.
		/// </summary>
		/// <param name="currentStation">The current station point</param>
		/// <returns>The next station</returns>
		protected StationPoint GetNextIntervalStation(StationPoint currentStation)
		{
			double endStation = currentStation.Station;
			double startStation = 0.0;
			// Interval stations are counted from station 0.0, not from the station origin. For
			// example, with current station 23 and interval 10, the counter starts at floor(2.3) =
			// 2. Station 20 is at or before 23, so the loop advances to 30.
			double counter = Math.Floor((endStation - startStation) / m_dStationInterval);

			while (true)
			{
				double newStation = startStation + (counter * m_dStationInterval);

				// On a closed line, stepping past the end stops at the end station. The loop never
				// wraps around to the start.
				if (m_PLine.Closed && (newStation >= EndStationPoint.Station))
				{
					newStation = EndStationPoint.Station;
					return new StationPoint(GetOffsetLocToOriginal(newStation, 0.0), newStation);
				}

				// A station equal to the current one, within station tolerance, is not "next".
				// This keeps the caller moving forward.
				if ((newStation <= endStation) || NLMath.IsZeroStationDistance(newStation - endStation))
				{
					counter++;
					continue;
				}

				// With an offset, an interval station is skipped when its location projects off
				// the offset polyline. This happens for stations swallowed inside an in corner.
				// The loop then tries the next multiple.
				if ((m_dHorzOffset != 0.0) && (m_pOffsetPolyline != null))
				{
					// Skip the interval stations that don't lie on the offset polyline.
					NLLocation loc = GetOffsetLocToOriginal(newStation, 0.0);
					StationPoint projectionPoint;
					double offset;

					if (m_pOffsetPolyline.GetStationOffsetOfPoint(loc, out projectionPoint, out offset, true) &&
						!NLMath.IsZeroDistance(offset))
					{
						counter++;
						continue;
					}
				}

				return new StationPoint(GetOffsetLocToOriginal(newStation, 0.0), newStation);
			}
		}

		/// <summary>
		/// Gets the next station containing a special condition, ie tangent point (or angle point) 
		/// from the current station point on.
		/// </summary>
		/// <param name="currentStation">The current station point</param>
		/// <param name="bUseInCorner">If use the regular corners</param>
		/// <param name="bUseOutCorner">If use the station on the offset polyline when you are in a corner</param>
		/// <param name="bUseOffsetInCorner">If use the offset polyline corners</param>
		/// <param name="bUseSharpCornerOnly">If use the sharp corners</param>
		/// <returns>The next point containing a special condition</returns>
		protected StationPoint GetNextSpecialStation(StationPoint currentStation, bool bUseInCorner,
												   bool bUseOutCorner, bool bUseOffsetInCorner,
												   bool bUseSharpCornerOnly)
		{
			List<StationPoint> tangentPoints = new List<StationPoint>(m_TangentStationsTable.Keys);

			// Step through the tangent station points.
			for (int k = 0; k < m_TangentStationsTable.Count; k++)
			{
				double stationPtr = tangentPoints[k].Station;

				// The comparison is strict, so the tangent point at the current station is still
				// examined. For corners at that station, the corner handlers may return the next
				// of the two offset corner points.
				if (currentStation.Station > stationPtr)
				{ continue; }

				CornerType cornerType;
				bool isCorner = IsCorner(stationPtr, out cornerType);

				if (isCorner)
				{
					if (!bUseInCorner && (cornerType == CornerType.InCorner))
					{ continue; }

					if (!bUseOutCorner && (cornerType == CornerType.Outcorner))
					{ continue; }
				}

				NLLocation cornerStationLoc;

				// cornerType is set by IsCorner even when it returns false (Unknown). Non-corners
				// therefore fall through to the plain tangent point branch.
				if (cornerType == CornerType.Outcorner)
				{
					if (GetNextExCornerStation(stationPtr, currentStation, out cornerStationLoc, bUseSharpCornerOnly))
					{ return new StationPoint(cornerStationLoc, stationPtr); }

					continue;
				}

				if ((cornerType == CornerType.InCorner) && bUseOffsetInCorner)
				{
					if (GetNextInCornerStation(stationPtr, currentStation, out cornerStationLoc, bUseSharpCornerOnly))
					{ return new StationPoint(cornerStationLoc, stationPtr); }

					continue;
				}

				// An ordinary tangent point at the current station is skipped so that stepping
				// always advances.
				if (NLMath.IsZeroDistance(stationPtr - currentStation.Station))
				{ continue; }

				return new StationPoint(tangentPoints[k].Point, stationPtr);
			}

			return null;
		}

		/// <summary>
		/// Find the preceding special station from the given station.
		/// </summary>
		/// <param name="currentStation">The given station to find preceding special station from.</param>
		/// <param name="bUseInCorner">If use the regular corners</param>
		/// <param name="bUseOutCorner">If use the station on the offset polyline when you are in a corner</param>
		/// <param name="bUseOffsetInCorner">If use the offset polyline corners</param>
		/// <param name="bUseSharpCornerOnly">If use the sharp corners</param>
		/// <returns>The preceding special station</returns>
		private StationPoint GetPreviousSpecialStation(StationPoint currentStation, bool bUseInCorner,
											 bool bUseOutCorner, bool bUseOffsetInCorner,
											 bool bUseSharpCornerOnly)
		{
			List<StationPoint> tangentPoints = new List<StationPoint>(m_TangentStationsTable.Keys);

			for (int k = m_TangentStationsTable.Count - 1; k >= 0; k--)
			{
				double stationPtr = tangentPoints[k].Station;

				// Skip the stations that lie past the current station.
				if ((currentStation.Station < stationPtr) && !NLMath.IsZeroDistance(stationPtr - currentStation.Station))
				{ continue; }

				CornerType cornerType;
				bool isCorner = IsCorner(stationPtr, out cornerType);

				if (isCorner)
				{
					if (!bUseInCorner && (cornerType == CornerType.InCorner))
					{ continue; }

					if (!bUseOutCorner && (cornerType == CornerType.Outcorner))
					{ continue; }
				}

				NLLocation cornerStationLoc;

				if (cornerType == CornerType.Outcorner)
				{
					if (GetPreviousExCornerStation(stationPtr, currentStation, out cornerStationLoc, bUseSharpCornerOnly))
					{ return new StationPoint(cornerStationLoc, stationPtr); }

					continue;
				}

				if ((cornerType == CornerType.InCorner) && bUseOffsetInCorner)
				{
					if (GetPreviousInCornerStation(stationPtr, currentStation, out cornerStationLoc, bUseSharpCornerOnly))
					{ return new StationPoint(cornerStationLoc, stationPtr); }

					continue;
				}

				if (NLMath.IsZeroDistance(stationPtr - currentStation.Station))
				{ continue; }

				return new StationPoint(tangentPoints[k].Point, stationPtr);
			}

			return null;
		}

		/// <summary>
		/// Gets the previous station from the current station point, which is either the previous special
		/// station or the previous interval station, whichever comes first.
		/// </summary>
		/// <param name="currentStationPt">The current station point</param>
		/// <param name="bUseOffsetPointForInCorner">If use the offset polyline corners</param>
		/// <returns>The previous station</returns>
		public StationPoint GetPreviousStation(StationPoint currentStationPt, bool bUseOffsetPointForInCorner)
		{
			// If the interval is 0.0, then the increments are infinite.
			if ((m_dStationInterval == NLConstants.MissingDoubleValue) || NLMath.IsZeroDistance(m_dStationInterval))
			{ return null; }

			// Get the previous of the special stations.
			StationPoint specialDownStationPoint = GetPreviousSpecialStation(currentStationPt, true, true, bUseOffsetPointForInCorner, true);

			// Get the previous interval station.
			StationPoint intervalDownStationPoint = GetPreviousIntervalStation(currentStationPt);

			StationPoint returnStation;

			if ((specialDownStationPoint != null) && (specialDownStationPoint.Station != NLConstants.MissingDoubleValue) &&
				(!(specialDownStationPoint.Station < intervalDownStationPoint.Station) ||
				NLMath.IsZeroDistance(specialDownStationPoint.Station - intervalDownStationPoint.Station)))
			{
				returnStation = specialDownStationPoint;
			}
			else
			{
				returnStation = intervalDownStationPoint;
			}

			// This is the same clamp at the start. It applies only while the current station is
			// still after the start.
			if ((returnStation.Station < StartStationPoint.Station) &&
				!NLMath.IsZeroDistance(returnStation.Station - StartStationPoint.Station) &&
				(currentStationPt.Station > StartStationPoint.Station))
			{
				return StartStationPoint;
			}

			return returnStation;
		}

		/// <summary>
		/// Gets the first template station.
		/// </summary>
		/// <param name="firstTemplateStationPt">If there is a starting template, the station will be stored here.</param>
		/// <param name="firstTemplateName">If there is a starting template, the name will be stored here.</param>
		/// <returns></returns>
		public bool GetFirstTemplateStation(ref StationPoint firstTemplateStationPt, ref String firstTemplateName)
		{
			return false;
		}

		// Returns the station and name of the closest template station.
		public bool GetPrevTemplateStation(StationPoint currentStationPt, ref StationPoint prevTemplateStationPt,
											ref String prevTemplateName)
		{
			return false;
		}

		/// <summary>
		/// Returns the station and name of the nearest template station.
		/// <param name="currentStationPt"></param>
		/// <param name="nextTemplateStationPt"></param>
		/// <param name="nextTemplateName"></param>
		/// </summary>
		public bool GetNextTemplateStation(StationPoint currentStationPt, ref StationPoint nextTemplateStationPt,
							ref String nextTemplateName)
		{
			return false;
		}

		public IGCPolyline GetXSectionLine(StationPoint stationPt)
		{
			return null;
		}

		public IGCXSection GetXSection(StationPoint stationPt)
		{
			return null;
		}

		public IGCXSection GetXSection(StationPoint stationPt, bool bIncludeSlopes)
		{
			return null;
		}

		public double GetSurfaceGradeFromXSection(NLLocation loc, double dSubgrade,
												   ShapeOffsetType subgradeType)
		{
			return NLConstants.MissingDoubleValue;
		}

		#region Station Equation functions

		/// <summary>
		/// Get the number of station equations in this alignment.
		/// </summary>
		/// <returns></returns>
		public int GetNumberOfStationEquations()
		{
			return 0;
		}

		/// <summary>
		/// Get the back station number at the given station equation index.
		/// </summary>
		/// <param name="ndx">The station equation index to retrieve the back station number from.</param>
		/// <param name="backStation"></param>
		/// <param name="aheadStation"></param>
		/// <returns>False is there is an error, else true.</returns>
		public bool GetStationEquation(int ndx, ref double backStation, ref double aheadStation)
		{
			return false;
		}

		#endregion

		/// <summary>
		/// Gets a readable custom formatted string representation of a double using the specified prefix, suffix and formatted unit
		/// </summary>
		/// <param name="dStation">The double to format as a string</param>
		/// <param name="forEdit">if in edit mode</param>
		/// <param name="appendUnits">whether to append the units or not</param>
		/// <param name="formatUnit">any additional string formatting information</param>
		/// <returns>a string representation of the double using the specified prefix, suffix and formatted unit</returns>
		public NLSmartString ToCustomString(double dStation, bool forEdit, bool appendUnits, object formatUnit)
		{
			return FormatX.FormatPlainStation(dStation, forEdit, (StationFormats) formatUnit);
		}

		/// <summary>
		/// Gets a readable custom formatted string representation of a double using the specified prefix, suffix, precision and formatted unit
		/// </summary>
		/// <seealso cref="ToCustomString(double,bool,bool,object)"/>
		public NLSmartString ToCustomString( double dStation, bool forEdit, bool appendUnits, int precision, object formatUnit )
		{
			return FormatX.FormatPlainStation( dStation, forEdit, (StationFormats)formatUnit );
		}

		/// <summary>
		/// Returns the station equivalent for a given string
		/// </summary>
		/// <param name="from">The string representing a station</param>
		/// <param name="formatUnit">any additional string formatting information</param>
		/// <returns>the station, in SCS900 internal units</returns>
		public double FromCustomString(string from, object formatUnit)
		{
			return NLConstants.MissingDoubleValue;
		}

		/// <summary>
		/// Is the polyline elevation defined?
		/// </summary>
		public bool IsElevationDefined
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Has the cross section line been defined?
		/// </summary>
		public bool IsXSectionDefined
		{
			get { return false; }
		}

		/// <summary>
		/// The number of cross section lines.
		/// </summary>
		public long XSectionLinesNum
		{
			get { return 0L; }
		}

		/// <summary>
		/// Get all cross section lines.
		/// </summary>
		/// <returns>all of the cross section lines</returns>
		public List<SCS900Polyline> GetXSectionLines()
		{
			return null;
		}

		#endregion

		protected bool IsCorner(double station, out CornerType eCornerType)
		{
			NLLocation loc1, loc2;
			return IsCorner(station, false, out loc1, out loc2, out eCornerType);
		}

		public bool IsCorner(StationPoint station, out CornerType eCornerType)
		{
			NLLocation loc1, loc2;
			return IsCorner(station.Station, false, out loc1, out loc2, out eCornerType);
		}

		public bool IsCorner(double dStation, bool bCreateOffsetPoints, out NLLocation loc1, out NLLocation loc2,
			out CornerType eCornerType)
		{
			double dAz1, dAz2;
			return IsCorner(dStation, bCreateOffsetPoints, true, NLConstants.MissingDoubleValue, out dAz1, out dAz2, out loc1, out loc2, out eCornerType);
		}

		public bool IsCorner(double dStation, double dHorzOffset, bool bCreateOffsetPoints, out double dAzimuth1,
			out double dAzimuth2, out CornerType eCornerType)
		{
			NLLocation loc1, loc2;
			return IsCorner(dStation, bCreateOffsetPoints, true, dHorzOffset, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out eCornerType);
		}

		public bool IsCorner(double dStation, out double dAzimuth1,
			out double dAzimuth2, out CornerType eCornerType)
		{
			NLLocation loc1, loc2;
			return IsCorner(dStation, false, true, NLConstants.MissingDoubleValue, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out eCornerType);
		}

		protected bool IsCorner(double dStation, out double dAzimuth1,
			out double dAzimuth2, out double dBisectorAzimuth, out CornerType eCornerType)
		{
			NLLocation loc1, loc2;
			dBisectorAzimuth = NLConstants.MissingDoubleValue;

			bool bRet = IsCorner(dStation, false, true, NLConstants.MissingDoubleValue, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out eCornerType);

			if (bRet)
			{
				// The bisector is the mean of the two sorted azimuths. For example, 0.2 and 1.4
				// give 0.8. When the mean points more than a right angle away from the first
				// azimuth on the wrong side for the corner type, it is flipped by PI so it points
				// outward for out corners and inward for in corners.
				dBisectorAzimuth = NLMath.Mod2PI((dAzimuth1 + dAzimuth2) / 2.0);

				bool bLessThanRightAngle = Math.Abs(dBisectorAzimuth - dAzimuth1) < Math.PI / 2.0;

				if (((eCornerType == CornerType.Outcorner) && !bLessThanRightAngle) ||
					((eCornerType == CornerType.InCorner) && bLessThanRightAngle))
				{
					dBisectorAzimuth = NLMath.Mod2PI(dBisectorAzimuth - Math.PI);
				}
			}

			return bRet;
		}

		/// <summary>
		/// Check if the given station point is located at a slope corner based on the given slope direction.
		/// </summary>
		/// <param name="stationPt">Station to check</param>
		/// <param name="slopeDirection">Slope direction</param>
		/// <param name="slopeCorner">If successful, the slope corner attribute at the station will be placed here </param>
		/// <returns>True if the slope corner check was successful, else false.</returns>
		public bool IsSlopeCorner(StationPoint stationPt, SlopeDirectionType slopeDirection, out SlopeCorner slopeCorner)
		{
			double dAzimuth1, dAzimuth2;
			CornerType eCornerType;
			slopeCorner = null;

			if (!IsCorner(stationPt.Station, out dAzimuth1, out dAzimuth2, out eCornerType))
				return false;

			// A slope corner is reported only when the station point lies on the alignment's own
			// location at that station. A point taken from the offset polyline fails this check.
			if (!stationPt.Point.IsEqual2d(GetOffsetLocToOriginal(stationPt.Station, 0.0)))
				return false;

			double dBisectorAz;
			SlopeCornerType eSlopeCornerType = SlopeCornerType.InCorner;

			// Whether a plan corner acts as a slope out corner depends on both the offset side and
			// the slope direction. For example, a left offset with a downward slope turns a plan
			// out corner into a slope out corner.
			if ((eCornerType == CornerType.Outcorner) &&
				((IsLeftHorzOffset() && (slopeDirection == SlopeDirectionType.Down)) ||
				(!IsLeftHorzOffset() && (slopeDirection == SlopeDirectionType.Up))))
			{
				eSlopeCornerType = SlopeCornerType.Outcorner;
			}

			if ((eCornerType == CornerType.InCorner) &&
				((IsLeftHorzOffset() && (slopeDirection == SlopeDirectionType.Up)) ||
				(!IsLeftHorzOffset() && (slopeDirection == SlopeDirectionType.Down))))
			{
				eSlopeCornerType = SlopeCornerType.Outcorner;
			}

			// This is the same bisector rule as the protected IsCorner overload, but it is applied
			// to the slope corner type, which can differ from the plan corner type.
			dBisectorAz = NLMath.Mod2PI((dAzimuth1 + dAzimuth2) / 2.0);

			bool bLessThanRightAngle = Math.Abs(dBisectorAz - dAzimuth1) < Math.PI / 2.0;

			if (((eSlopeCornerType == SlopeCornerType.Outcorner) && !bLessThanRightAngle) ||
				((eSlopeCornerType == SlopeCornerType.InCorner) && bLessThanRightAngle))
			{
				dBisectorAz = NLMath.Mod2PI(dBisectorAz - Math.PI);
			}

			slopeCorner = new SlopeCorner(stationPt, dAzimuth1, dAzimuth2, dBisectorAz, eSlopeCornerType);

			return true;
		}

		private static void SwapDoubles(ref double lhs, ref double rhs)
		{
			double dVal = lhs;
			lhs = rhs;
			rhs = dVal;
		}

		protected bool IsCorner(double dStation, bool bCreateOffsetPoints, bool bNeedElevations, double dHorzOffset,
			out double dAzimuth1, out double dAzimuth2, out NLLocation loc1, out NLLocation loc2,
			out CornerType eCornerType)
		{
			return IsCorner(dStation, -1, bCreateOffsetPoints, bNeedElevations, dHorzOffset, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out eCornerType);
		}

		/// <summary>
		/// Check whether the given station is a corner and returns the corner attributes 
		/// when found.
		/// </summary>
		/// <param name="dStation">The station to check corner status at</param>
		/// <param name="iTangentPointIndex">The index of the tangent point to start the search at, or -1</param>
		/// <param name="bCreateOffsetPoints">If the offset corner locations of an in corner should be computed</param>
		/// <param name="bNeedElevations">If the elevations are needed</param>
		/// <param name="dAdditionalHorzOffset">The horizontal offset added to the alignment's offset</param>
		/// <param name="dAzimuth1">The azimuth on the station line of the first corner location</param>
		/// <param name="dAzimuth2">The azimuth on the station line of the second corner location</param>
		/// <param name="loc1">The first corner location</param>
		/// <param name="loc2">The second corner location</param>
		/// <param name="eCornerType">The corner type</param>
		/// <returns></returns>
		protected bool IsCorner(double dStation, int iTangentPointIndex, bool bCreateOffsetPoints, bool bNeedElevations,
			double dAdditionalHorzOffset, out double dAzimuth1, out double dAzimuth2, out NLLocation loc1, out NLLocation loc2,
			out CornerType eCornerType)
		{
			dAzimuth1 = dAzimuth2 = NLConstants.MissingDoubleValue;
			loc2 = loc1 = null;
			eCornerType = CornerType.Unknown;

			if (dAdditionalHorzOffset == NLConstants.MissingDoubleValue)
			{
				dAdditionalHorzOffset = 0.0;
			}

			// A corner needs at least two segments, which means three tangent points. A single
			// segment, or a table cleared by ClearAlignment, never reports a corner.
			if (dStation == NLConstants.MissingDoubleValue || m_TangentStationsTable.Count < 3)
			{
				return false;
			}

			int tpCount = m_TangentStationsTable.Count;
			List<StationPoint> tpList = new List<StationPoint>(m_TangentStationsTable.Keys);
			bool bClosed = IsHClosed;

			// On an open line the origin has no previous segment, so the search starts at the
			// first interior tangent point. A closed line starts at 0 because the origin is itself
			// a join.
			int i = bClosed ? 0 : 1;
			if ((iTangentPointIndex >= 0) && (iTangentPointIndex < m_TangentStationsTable.Count))
			{
				// The hint index is used only when its station matches exactly. Otherwise the
				// search falls back to the default start, so a wrong hint costs time but never
				// gives a wrong answer.
				if (tpList[iTangentPointIndex].Station == dStation)
					i = iTangentPointIndex;
			}

			for (; i < tpCount; i++)
			{
				if (!NLMath.IsZeroDistance(tpList[i].Station - dStation))
				{
					continue;
				}

				// For a closed line the table holds one more tangent point than there are
				// segments, because the last point repeats the origin. The index therefore wraps
				// modulo tpCount - 1. With 4 segments, tpCount is 5 and i = 0 gives a previous
				// segment of (0 - 1 + 4) % 4 = 3, the last segment.
				int iPrevious = bClosed ? ((i - 1 + (tpCount - 1)) % (tpCount - 1)) : (i - 1);
				SCS900PLineSegment previousSegment = m_PLine.GetHSegment(iPrevious);

				// On a closed line the closing point, i = tpCount - 1, wraps to segment 0, so the
				// join between the last and first segments is tested as a corner. With tpCount = 5
				// and i = 4, this gives 4 % 4 = 0.
				int iNext = bClosed ? (i % (tpCount - 1)) : i;
				SCS900PLineSegment nextSegment = m_PLine.GetHSegment(iNext);

				if (previousSegment == null || nextSegment == null)
				{
					return false;
				}

				// Only line/line, arc/line and line/arc joins can form a corner.
				bool bLineLine = (previousSegment.m_type == SegmentType.Line) && (nextSegment.m_type == SegmentType.Line);
				bool bArcLine = (previousSegment.m_type == SegmentType.Arc) && (nextSegment.m_type == SegmentType.Line);
				bool bLineArc = (previousSegment.m_type == SegmentType.Line) && (nextSegment.m_type == SegmentType.Arc);

				// Arc/arc joins and joins that touch a zero-length segment are skipped. The search
				// then continues to later tangent points with the same station instead of failing.
				if ((!bLineLine && !bArcLine && !bLineArc) ||
					NLMath.IsZeroDistance(previousSegment.Length) || NLMath.IsZeroDistance(nextSegment.Length))
				{
					continue;
				}

				double dRotationAngle;

				// The turn is measured from the reversed incoming direction to the outgoing
				// direction. The sense of measurement flips with the side of the offset, so "out
				// corner" always means the corner bulges away from the offset side.
				if (IsLeftHorzOffset(dAdditionalHorzOffset))
				{
					dRotationAngle = NLMath.AngleRight(NLMath.Mod2PI(previousSegment.FinalAzimuth + Math.PI), nextSegment.InitialAzimuth);
				}
				else
				{
					dRotationAngle = NLMath.AngleRight(nextSegment.InitialAzimuth, NLMath.Mod2PI(previousSegment.FinalAzimuth + Math.PI));
				}

				dRotationAngle = NLMath.Mod2PI(dRotationAngle);

				// A turn greater than PI is an out corner. A turn of exactly PI is a straight
				// continuation and is excluded, so collinear joins count as in corners.
				bool bOutCorner = (dRotationAngle > Math.PI) && !NLMath.IsSameAngle(dRotationAngle, Math.PI);

				double dPerpendicular;

				// The perpendicular used for the offset points turns toward the offset side. An
				// out corner reverses it. An offset of exactly zero counts as the right side.
				if (IsRightHorzOffset(dAdditionalHorzOffset))
				{
					dPerpendicular = bOutCorner ? -(Math.PI / 2.0) : (Math.PI / 2.0);
				}
				else
				{
					dPerpendicular = bOutCorner ? (Math.PI / 2.0) : -(Math.PI / 2.0);
				}

				dAzimuth1 = NLMath.Mod2PI(previousSegment.FinalAzimuth + dPerpendicular);
				dAzimuth2 = NLMath.Mod2PI(nextSegment.InitialAzimuth + dPerpendicular);

				// The azimuths are kept in ascending order. Callers such as IsSharpCornerAngle and
				// the bisector code rely on dAzimuth1 <= dAzimuth2.
				if (dAzimuth1 > dAzimuth2)
				{
					SwapDoubles(ref dAzimuth1, ref dAzimuth2);
				}

				// The offset corner locations of an out corner are always computed.
				if (bOutCorner || bCreateOffsetPoints)
				{
					// Both offset corner points are traversed from the shared vertex, which is the
					// end of the previous segment. They lie at the absolute total offset and are
					// raised by the vertical offset.
					NLLocation offsetLoc = previousSegment.V2;

					loc1 = offsetLoc.Traverse3D(dAzimuth1, Math.Abs(dAdditionalHorzOffset + m_dHorzOffset), m_dVertOffset);
					loc2 = offsetLoc.Traverse3D(dAzimuth2, Math.Abs(dAdditionalHorzOffset + m_dHorzOffset), m_dVertOffset);
				}

				eCornerType = bOutCorner ? CornerType.Outcorner : CornerType.InCorner;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines if the given station is one of the tangent point station
		/// </summary>
		/// <param name="stationPoint">The station to check if it is a tangent point station</param>
		/// <returns>true if it is the tangent station</returns>
		public bool IsTangentPointStation(StationPoint stationPoint)
		{
			if (stationPoint.Station == NLConstants.MissingDoubleValue)
			{ return false; }

			foreach (StationPoint sp in m_TangentStationsTable.Keys)
			{
				if (NLMath.IsZeroDistance(sp.Station - stationPoint.Station))
				{ return true; }
			}

			return false;
		}

		/// <summary>
		/// Compute the tangent points of this alignment and, when there is a horizontal offset,
		/// the offset polyline.
		/// </summary>
		/// <returns>false if there is no polyline or the offset polyline couldn't be created, else true</returns>
		private bool ComputeTangentPoints()
		{
			if (m_PLine == null)
			{
				return false;
			}

			// Before adding more points, clear out what's there
			m_TangentStationsTable.Clear();

			if (m_bGenerateTangetPts)
			{
				// The origin is always the first tangent point. With tangent points on, every
				// segment end follows it. With them off, only the origin and the end are kept.
				AddTangentPt(GetOffsetLocToOriginal(m_PLine.StationOrigin, 0.0), m_PLine.StationOrigin);

				int count = m_PLine.GetHSegmentCount();

				for (int i = 0; i < count; i++)
				{
					SCS900PLineSegment segment = m_PLine.GetHSegment(i);
					AddTangentPt(GetOffsetLocToOriginal(segment.m_dEndStation, 0.0), segment.m_dEndStation);
				}
			}
			else
			{
				AddTangentPt(GetOffsetLocToOriginal(m_PLine.StationOrigin, 0.0), m_PLine.StationOrigin);
				AddTangentPt(GetOffsetLocToOriginal(m_PLine.GetStationEnd(), 0.0), m_PLine.GetStationEnd());
			}

			// Any previous offset polyline is dropped first. A zero offset or a failed offset
			// build then leaves no stale one behind.
			m_pOffsetPolyline = null;

			if (m_dHorzOffset == 0.0)
			{
				return true;
			}

			m_pOffsetPolyline = new SCS900PolyAlignment();
			// The offset alignment keeps a back reference to this alignment.
			m_pOffsetPolyline.m_pInnerPoly = this;

			SCS900Polyline offsetPolyline;

			if (!m_PLine.OffsetPolyRecord(out offsetPolyline, m_dHorzOffset))
			{
				m_pOffsetPolyline = null;
				return false;
			}

			m_pOffsetPolyline.m_PLine = offsetPolyline;
			// The offset alignment itself is given zero horizontal offset, so its own
			// ComputeTangentPoints returns before building another offset polyline. It keeps the
			// same vertical offset and station origin.
			m_pOffsetPolyline.SetParameters(0.0, m_dVertOffset, m_PLine.StationOrigin, ShouldGenerateTangentPoints);

			return true;
		}

		/// <summary>
		/// Adds a tangent point index to the current alignment's list of tangent points
		/// </summary>
		/// <param name="loc">The location of the point</param>
		/// <param name="dist">The location in station</param>
		protected virtual void AddTangentPt(NLLocation loc, double dist)
		{
			StationPoint stationPoint = new StationPoint(loc, dist);
			// Dictionary.Add throws on a key that is already present under StationPoint's
			// equality.
			m_TangentStationsTable.Add(stationPoint, AlignmentPointType.NormalTangentPoint);
		}

		#region Update SCS900PolyAlignment's parameters

		/// <summary>
		/// Update SCS900PolyAlignment's parameters
		/// </summary>
		/// <param name="dHorzOffset">The new horizontal offset</param>
		/// <param name="dVertOffset">The new vertical offset</param>
		/// <param name="dStartStation">The new starting station</param>
		/// <param name="bGenerateTangentPts">If to create the tangent point</param>
		/// <returns>true if update successfully, else false</returns>
		public virtual bool SetParameters(double dHorzOffset, double dVertOffset, double dStartStation,
			bool bGenerateTangentPts)
		{
			m_dHorzOffset = dHorzOffset;
			m_dVertOffset = dVertOffset;
			// Only the station is read by the StartStationPoint setter, so a null location is
			// passed here.
			StartStationPoint = new StationPoint((NLLocation)null, dStartStation);
			ShouldGenerateTangentPoints = bGenerateTangentPts;

			if (ComputeTangentPoints())
			{
				// m_bNeedsRecompute is cleared only on success. After a failed update,
				// SetParametersIfDifferent will recompute again even with identical arguments.
				m_bNeedsRecompute = false;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Update the parameters only when they differ from the current ones.
		/// </summary>
		/// <param name="dHorzOffset">The new horizontal offset</param>
		/// <param name="dVertOffset">The new vertical offset</param>
		/// <param name="dStartStation">The new starting station</param>
		/// <param name="bGenerateTangetPts">If to create the tangent point</param>
		/// <returns>true if the parameters are up to date, else false</returns>
		public bool SetParametersIfDifferent(double dHorzOffset, double dVertOffset,
			double dStartStation, bool bGenerateTangetPts)
		{
			// Check if cached up data is invalid...
			if ((m_bNeedsRecompute) ||
				(m_dHorzOffset != dHorzOffset) ||
				(m_dVertOffset != dVertOffset) ||
				(m_bGenerateTangetPts != bGenerateTangetPts) ||
				(StartStationPoint == null) ||
				(StartStationPoint.Station != dStartStation))
			{
				return SetParameters(dHorzOffset, dVertOffset, dStartStation, bGenerateTangetPts);
			}

			return true;
		}

		/// <summary>
		/// Get the current parameters.
		/// </summary>
		/// <param name="dHorzOffset">The horizontal offset</param>
		/// <param name="dVertOffset">The vertical offset</param>
		/// <param name="dStartStation">The starting station</param>
		/// <param name="bGenerateTangetPts">If the tangent points are created</param>
		public virtual void GetParameters(out double dHorzOffset, out double dVertOffset,
			out double dStartStation, out bool bGenerateTangetPts)
		{
			dHorzOffset = m_dHorzOffset;
			dVertOffset = m_dVertOffset;
			dStartStation = StartStationPoint.Station;
			bGenerateTangetPts = m_bGenerateTangetPts;
		}

		#endregion

		#region Computing offset stations

		/// <summary>
		/// Get the offset location at the given station.
		/// </summary>
		/// <param name="dStation">The station</param>
		/// <param name="dOffset">The offset added to the alignment's offset</param>
		/// <returns>The offset location</returns>
		public NLLocation GetOffsetLocToOriginal(double dStation, double dOffset)
		{
			double dXSectionAngle;
			return GetOffsetLocToOriginal(dStation, dOffset, out dXSectionAngle);
		}

		/// <summary>
		/// Calculates the points on the alignment's polyline between nodes.
		/// </summary>
		public void ComputeLinePoints(List<NLLocation> points)
		{
			if (m_PLine == null)
			{ return; }

			// Interval points start one interval past the origin and stop at or before the end.
			// The origin and the corners are added afterwards by ComputeNodePoints. An unset or
			// non-positive interval adds no interval points.
			double dCurrStation = m_PLine.StationOrigin + m_dStationInterval;

			while ((m_dStationInterval > 0.0) && !NLMath.IsZeroDistance(m_dStationInterval) &&
				(dCurrStation <= m_PLine.GetStationEnd()))
			{
				NLLocation loc = GetOffsetLocToOriginal(dCurrStation, 0.0);

				if (loc.IsValid())
				{
					points.Add(loc);
				}

				dCurrStation += m_dStationInterval;
			}

			ComputeNodePoints(points);
		}

		/// <summary>
		/// Computes the points at the nodes 
		/// </summary>
		public void ComputeNodePoints(List<NLLocation> points)
		{
			NLLocation loc1, loc2;
			CornerType cornerType;

			if (m_PLine == null)
			{ return; }

			int tpCount = m_TangentStationsTable.Count;
			List<StationPoint> tpList = new List<StationPoint>(m_TangentStationsTable.Keys);
			bool bClosed = m_PLine.Closed;
			// On a closed line the last tangent point repeats the origin and is left out, so no
			// location is added twice.
			int cnt = bClosed ? tpCount - 1 : tpCount;

			for (int i = 0; i < cnt; i++)
			{
				points.Add(tpList[i].Point);

				// The two offset corner points are added only when there is a horizontal offset,
				// because otherwise both coincide with the vertex.
				if (IsCorner(tpList[i].Station, true, out loc1, out loc2, out cornerType) && (m_dHorzOffset != 0.0))
				{
					points.Add(loc1);
					points.Add(loc2);
				}
			}
		}

		/// <summary>
		/// This will compute the plan line azimuth at a given station.
		/// </summary>
		/// <param name="dStation">The station along the alignment to evaluate the line azimuth.</param>
		/// <param name="dXSectionAngle">The computed polyline plan azimuth at the given station.</param>
		/// <returns></returns>
		public bool GetStationAzimuth(double dStation, out double dXSectionAngle)
		{
			dXSectionAngle = NLConstants.MissingDoubleValue;

			GetOffsetLocToOriginal(dStation, 0.0, out dXSectionAngle);

			return true;
		}

		/// <summary>
		/// Find the closest station and offset without projecting onto the offset polyline.
		/// </summary>
		/// <param name="loc">The location to calculate the station and offset from.</param>
		/// <param name="stationPt">The closest station.</param>
		/// <param name="dOffset">The offset of the given location to the projection point.</param>
		/// <param name="bAllowPastLineEnds">If set to true then it does continue past the ends of the polyline.</param>
		/// <returns></returns>
		public bool GetGetStationOffsetToOriginal(NLLocation loc, out StationPoint stationPt, out double dOffset,
			bool bAllowPastLineEnds)
		{
			// The flag is cleared right after the call. Any later projection uses the offset
			// polyline again.
			m_bOptimizedForCalc = true;
			bool ok = GetStationOffsetOfPoint(loc, out stationPt, out dOffset, bAllowPastLineEnds);
			m_bOptimizedForCalc = false;
			return ok;
		}

		/// <summary>
		/// Find the closest station and offset 
		/// </summary>
		/// <param name="loc">The location to calculate the station and offset from.</param>
		/// <param name="stationPt">The closest station.</param>
		/// <param name="dOffset">The offset of the given station to the projection point.</param>
		/// <param name="bAllowPastLineEnds">If set to true then it does continue past the ends of the polyline.</param>
		/// <returns></returns>
		public bool GetStationOffsetOfPoint(NLLocation loc, out StationPoint stationPt, out double dOffset, bool bAllowPastLineEnds)
		{
			dOffset = NLConstants.MissingDoubleValue;
			stationPt = null;

			if (loc == null || !loc.IsValid())
			{
				return false;
			}

			SCS900Polyline pline = m_PLine;

			if (pline == null)
			{
				return false;
			}

			NLLocation dProjection;
			double dStation;

			if (!LocateClosestPoint(loc, out dProjection, out dStation, out dOffset, true))
			{
				return false;
			}

			if (bAllowPastLineEnds == false)
			{
				// When ends may not be passed, a projection outside the start and end stations is
				// rejected and the offset set back to the sentinel.
				if ((dStation < StartStationPoint.Station) || (dStation > EndStationPoint.Station))
				{
					dOffset = NLConstants.MissingDoubleValue; // Signals a problem.
					return false;
				}
			}

			stationPt = new StationPoint(dProjection, dStation);
			return true;
		}

		#endregion

		#region Computing projections off a plane

		/// <summary>
		///	Calculates the closest perpendicular projection of the given location on the polyline. When the
		/// end of an open polyline is allowed to pass, the projection onto the extended polyline is
		/// considered too and the one with the smaller offset is used.
		/// </summary>
		/// <param name="loc"></param>
		/// <param name="projection"></param>
		/// <param name="dStation"></param>
		/// <param name="dOffset"></param>
		/// <param name="bAllowPastLineEnds"></param>
		/// <returns></returns>
		protected virtual bool LocateClosestPerpendicularPoint(NLLocation loc, out NLLocation projection, out double dStation,
			out double dOffset, bool bAllowPastLineEnds)
		{
			projection = null;
			dStation = dOffset = NLConstants.MissingDoubleValue;

			SCS900Polyline pline = m_PLine;

			if (pline == null)
			{
				return false;
			}

			SCS900PLineSegment segment = null;

			double dDistOnSegment;
			double dPerpOffset;
			double dStraightOffset;
			NLLocation perpProj;
			NLLocation straightPt;
			double dPerpStation;
			bool bPerpOnProjPt = pline.StationOffsetOfPoint(loc, out dPerpStation, out dPerpOffset, out perpProj, out segment);

			// Closed lines, or calls that forbid passing the ends, use only the perpendicular
			// projection onto the segments.
			if (!bAllowPastLineEnds || pline.Closed)
			{
				if (!bPerpOnProjPt)
				{
					return false;
				}

				projection = perpProj;
				dStation = dPerpStation;
				dOffset = dPerpOffset;
				return true;
			}

			bool bStraightOnProjPt = pline.SeekStationOffsetOfPointPastEnds(loc, out dDistOnSegment, out dStraightOffset, out straightPt);

			// A 2D projection onto the extension takes its elevation from the extended line at
			// that station, so both candidates carry a z.
			if (bStraightOnProjPt && !straightPt.Is3d())
			{
				NLLocation before, after;
				if (GetStationAndOffsetLocationsForExtensions(dDistOnSegment, out before, out after, 0.0) == true)
				{
					straightPt = new NLLocation(straightPt.x, straightPt.y, before.z);
				}
			}

			if ((bPerpOnProjPt == false) && (bStraightOnProjPt == false))
			{
				return false;
			}

			if ((bPerpOnProjPt == false) && (bStraightOnProjPt == true))
			{
				projection = straightPt;
				dStation = dDistOnSegment;
				dOffset = dStraightOffset;
				return true;
			}

			if ((bPerpOnProjPt == true) && (bStraightOnProjPt == false))
			{
				projection = perpProj;
				dStation = dPerpStation;
				dOffset = dPerpOffset;
				return true;
			}

			// When both projections exist, the one with the smaller absolute offset wins. On a tie
			// the perpendicular projection is used.
			if (Math.Abs(dPerpOffset) <= Math.Abs(dStraightOffset))
			{
				projection = perpProj;
				dStation = dPerpStation;
				dOffset = dPerpOffset;
			}
			else
			{
				projection = straightPt;
				dStation = dDistOnSegment;
				dOffset = dStraightOffset;
			}

			return true;
		}

		/// <summary>
		///	Locates the vertex of the polyline that is closest to the given location.
		/// </summary>
		/// <param name="loc">The location to project</param>
		/// <param name="projection">(returned) The closest vertex</param>
		/// <param name="dStation">(returned) Station of the closest vertex</param>
		/// <param name="dOffset">
		///	(returned) The signed distance from the vertex to the location. A negative offset is
		///	to the left when looking down the alignment in the direction of increasing stations.
		/// </param>
		/// <returns>Always true</returns>
		protected bool LocateClosestTangentPoint(NLLocation loc, out NLLocation projection, out double dStation,
			out double dOffset)
		{
			double tempOffset = 0.0;
			double tempStation = NLConstants.MissingDoubleValue;
			NLLocation tempProjection = NLLocation.GetInvalidLoc();
			projection = NLLocation.GetInvalidLoc();
			dOffset = 0.0;
			dStation = NLConstants.MissingDoubleValue;

			SCS900PLineSegment segmentUsedForCurrentClosestTP = null;
			NLMath.SideType sidePreviousPointOnSegment = NLMath.SideType.Invalid;
			NLMath.SideType sideCurrentPointOnSegment;

			// STEP 1. Loop through all the segments of the trunk of the alignment.

			foreach (SCS900PLineSegment segment in m_PLine.GetSegments())
			{
				tempStation = segment.m_dStartStation;
				tempProjection = segment.V1;
				// The offset to a vertex is the straight distance to it. It is negated when the
				// location is left of the segment, so negative means left when looking up-station.
				tempOffset = loc.Inverse(tempProjection);
				sideCurrentPointOnSegment = NLMath.GetSideOfLine(loc, segment.V1, segment.V2);

				if (segmentUsedForCurrentClosestTP == null)
				{
					// first seg
					if (sideCurrentPointOnSegment == NLMath.SideType.Left)
					{
						tempOffset = -tempOffset;
					}

					projection = tempProjection;
					dStation = tempStation;
					dOffset = tempOffset;
				}
				else
				{
					// When the side changes at the vertex, decide the side from the
					// start of the previous segment relative to the current segment
					if (sideCurrentPointOnSegment != sidePreviousPointOnSegment)
					{
						if (NLMath.GetSideOfLine(segmentUsedForCurrentClosestTP.V1, segment.V1, segment.V2) == NLMath.SideType.Left)
						{
							sideCurrentPointOnSegment = NLMath.SideType.Right;
						}
						else
						{
							sideCurrentPointOnSegment = NLMath.SideType.Left;
						}
					}

					if (sideCurrentPointOnSegment == NLMath.SideType.Left)
					{
						tempOffset = -tempOffset;
					}

					// Only a strictly smaller absolute offset replaces the best vertex, so among
					// equally distant vertices the earliest one is kept.
					if (Math.Abs(tempOffset) < Math.Abs(dOffset))
					{
						projection = tempProjection;
						dStation = tempStation;
						dOffset = tempOffset;
					}
				}

				sidePreviousPointOnSegment = sideCurrentPointOnSegment;
				segmentUsedForCurrentClosestTP = segment;
			}

			// STEP 2. The end of the last segment.
			tempStation = segmentUsedForCurrentClosestTP.m_dEndStation;
			tempProjection = segmentUsedForCurrentClosestTP.V2;

			tempOffset = loc.Inverse(tempProjection);

			if (NLMath.GetSideOfLine(loc, segmentUsedForCurrentClosestTP.V1, segmentUsedForCurrentClosestTP.V2) == NLMath.SideType.Left)
				tempOffset = -tempOffset;

			if (Math.Abs(tempOffset) < Math.Abs(dOffset))
			{
				projection = tempProjection;
				dStation = tempStation;
				dOffset = tempOffset;
			}

			return true;
		}

		/// <summary>
		/// Converts an horizontal polyline-offset station to an polyline-original station.
		/// </summary>
		/// <param name="dOffsetAlignmentStation">The offset alignment polyline station.</param>
		/// <param name="dAlignmentStation">The alignment polyline's station.</param>
		/// <returns></returns>
		protected bool OffsetAlignmentStationToOriginalAlignmentStation(double dOffsetAlignmentStation, out double dAlignmentStation)
		{
			dAlignmentStation = NLConstants.MissingDoubleValue;
			double dStation;
			double dOffset;
			NLLocation projection;
			SCS900PLineSegment segment;

			// Grab the location of the offset station on the original alignment.
			NLLocation loc = m_pOffsetPolyline.GetOffsetLocToOriginal(dOffsetAlignmentStation, -m_dHorzOffset);

			bool bOnSeg = m_PLine.StationOffsetOfPoint(loc, out dStation, out dOffset, out projection, out segment);

			if (bOnSeg && NLMath.IsZeroDistance(dOffset))
			{
				dAlignmentStation = dStation;
				return true;
			}

			bOnSeg = m_PLine.SeekStationOffsetOfPointPastEnds(loc, out dStation, out dOffset, out projection);

			if (bOnSeg && NLMath.IsZeroDistance(dOffset))
			{
				dAlignmentStation = dStation;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Computes the station and offset locations for a station before the start or after the end
		/// of the polyline.
		/// </summary>
		/// <param name="dStation"></param>
		/// <param name="stationLoc"></param>
		/// <param name="offsetLoc"></param>
		/// <param name="dOffset"></param>
		/// <returns></returns>
		protected bool GetStationAndOffsetLocationsForExtensions(double dStation, out NLLocation stationLoc, out NLLocation offsetLoc, double dOffset)
		{
			double distFromEnd;
			double elevation;
			double grade;
			double bearing;
			double zIncrement;

			stationLoc = NLLocation.GetInvalidLoc();
			offsetLoc = NLLocation.GetInvalidLoc();

			if ((dStation == NLConstants.MissingDoubleValue) || (dOffset == NLConstants.MissingDoubleValue))
			{
				return false;
			}

			// If the specified station is before the polyline origin, compute the start location to
			// the specified one and place the offset location off that.
			if (dStation < m_PLine.StationOrigin)
			{
				// Compute the distance from the origin
				distFromEnd = Math.Abs(dStation - m_PLine.StationOrigin);

				SCS900PLineSegment firstSeg = m_PLine.GetHSegment(0);
				NLLocation vertexLoc = m_PLine.InitialHLocation();
				// Before the origin, the line is extended backwards along the reversed initial
				// azimuth. The elevation change is negated to follow the start grade back. For
				// example, with grade 0.02 and 5 units before the origin, z drops by 0.1 relative
				// to the start.
				bearing = NLMath.Mod2PI(firstSeg.InitialAzimuth + Math.PI);

				firstSeg.ElevationAndGradeAtStation(m_PLine.StationOrigin, out elevation, out grade);

				zIncrement = grade * distFromEnd;

				stationLoc = vertexLoc.Traverse3D(bearing, distFromEnd, -zIncrement);

				// The bearing points backwards here, so the sides are swapped.
				if (NLMath.IsZeroDistance(m_dHorzOffset + dOffset))
				{
					offsetLoc = new NLLocation(stationLoc.x, stationLoc.y, stationLoc.z + m_dVertOffset);
				}
				else if (IsLeftHorzOffset(dOffset))
				{
					offsetLoc = stationLoc.Traverse3D(NLMath.Mod2PI(bearing - (Math.PI / 2.0)), Math.Abs(m_dHorzOffset + dOffset), m_dVertOffset);
				}
				else
				{
					offsetLoc = stationLoc.Traverse3D(NLMath.Mod2PI(bearing + (Math.PI / 2.0)), Math.Abs(m_dHorzOffset + dOffset), m_dVertOffset);
				}

				return true;
			}

			// The specified station must be after the end of the polyline
			if (!(dStation > m_PLine.GetStationEnd()))
			{
				return false;
			}

			SCS900PLineSegment lastSeg = m_PLine.GetHSegment(m_PLine.GetHSegmentCount() - 1);

			if (lastSeg == null)
			{
				return false;
			}

			bearing = lastSeg.FinalAzimuth;
			// The final azimuth can hold the sentinel. The initial azimuth of the same segment is
			// used instead.
			if (bearing == NLConstants.MissingDoubleValue)
			{
				bearing = lastSeg.InitialAzimuth;
			}

			lastSeg.ElevationAndGradeAtStation(m_PLine.GetStationEnd(), out elevation, out grade);

			distFromEnd = dStation - m_PLine.GetStationEnd();

			zIncrement = grade * distFromEnd;

			stationLoc = m_PLine.FinalHLocation().Traverse3D(bearing, distFromEnd, zIncrement);

			if (NLMath.IsZeroDistance(m_dHorzOffset + dOffset))
			{
				offsetLoc = new NLLocation(stationLoc.x, stationLoc.y, stationLoc.z + m_dVertOffset);
			}
			else if (IsLeftHorzOffset(dOffset))
			{
				offsetLoc = stationLoc.Traverse3D(NLMath.Mod2PI(bearing + (Math.PI / 2.0)), Math.Abs(m_dHorzOffset + dOffset), m_dVertOffset);
			}
			else
			{
				offsetLoc = stationLoc.Traverse3D(NLMath.Mod2PI(bearing - (Math.PI / 2.0)), Math.Abs(m_dHorzOffset + dOffset), m_dVertOffset);
			}

			return true;
		}

		/// <summary>
		/// Gets the preceding station from the current station based on the station interval.
		/// </summary>
		/// <param name="currentStation">Specifies the current station.</param>
		/// <returns>The previous station</returns>
		private StationPoint GetPreviousIntervalStation(StationPoint currentStation)
		{
			double dStation = currentStation.Station;
			double dBaseStation = 0.0;
			// This is the mirror of GetNextIntervalStation and uses the ceiling. For example,
			// current 23 with interval 10 gives counter 3. Station 30 is at or after 23, so the
			// loop steps back to 20.
			double counter = Math.Ceiling((dStation - dBaseStation) / m_dStationInterval);

			while (true)
			{
				double newStation = dBaseStation + (counter * m_dStationInterval);

				// On a closed line, stepping before the start stops at the start station.
				if (m_PLine.Closed && (newStation <= StartStationPoint.Station))
				{
					newStation = StartStationPoint.Station;
					return new StationPoint(GetOffsetLocToOriginal(newStation, 0.0), newStation);
				}

				if ((newStation >= dStation) || NLMath.IsZeroDistance(newStation - dStation))
				{
					counter--;
					continue;
				}

				if ((m_dHorzOffset != 0.0) && (m_pOffsetPolyline != null))
				{
					// Skip the interval stations that don't lie on the offset polyline.
					NLLocation loc = GetOffsetLocToOriginal(newStation, 0.0);
					StationPoint stationPt;
					double dOffset;

					if (m_pOffsetPolyline.GetStationOffsetOfPoint(loc, out stationPt, out dOffset, true) &&
						!NLMath.IsZeroDistance(dOffset))
					{
						counter--;
						continue;
					}
				}

				return new StationPoint(GetOffsetLocToOriginal(newStation, 0.0), newStation);
			}
		}

		/// <summary>
		/// Computes the offset location at the given station and outputs the cross section
		/// angle at that station.
		/// </summary>
		/// <param name="dStation"></param>
		/// <param name="dOffset"></param>
		/// <param name="pdXSectionAngle"></param>
		/// <returns></returns>
		protected NLLocation GetOffsetLocToOriginal(double dStation, double dOffset, out double pdXSectionAngle)
		{
			pdXSectionAngle = NLConstants.MissingDoubleValue;
			SCS900Polyline originalPolyline = m_PLine;

			if (originalPolyline == null)
			{
				return null;
			}

			double dAddCurve;
			double dAddOffset;

			NLLocation pointPt;
			NLLocation offsetPt;

			StationLocationQuery queryResult = originalPolyline.GetStationAndOffsetLocations(dStation, m_dHorzOffset + dOffset, m_dVertOffset, true,
				out pointPt, out offsetPt, out dAddCurve, out dAddOffset);

			// A default query result means the station lies beyond the polyline ends. The location
			// is then built on the straight extension of the first or last segment.
			if (queryResult == default(StationLocationQuery))
			{
				// The station is past the ends of the polyline, so use the extensions.
				if (!GetStationAndOffsetLocationsForExtensions(dStation, out pointPt, out offsetPt, dOffset))
				{
					return NLLocation.GetInvalidLoc();
				}

				NLLocation fromLoc;
				NLLocation toLoc;

				// The cross-section angle on an extension comes from the direction between the
				// polyline end and the extended point, always taken in the direction of increasing
				// station. Subtracting PI/2 turns that direction into the perpendicular.
				if (dStation <= originalPolyline.StationOrigin)
				{
					fromLoc = pointPt;
					toLoc = originalPolyline.InitialHLocation();
				}
				else
				{
					fromLoc = originalPolyline.FinalHLocation();
					toLoc = pointPt;
				}

				fromLoc.Inverse(toLoc, out pdXSectionAngle);

				pdXSectionAngle -= Math.PI / 2.0;
			}
			else
			{
				// Inside the polyline the angle runs from the station point toward the offset
				// direction returned by the query.
				NLLocation offLoc = new NLLocation(pointPt.x + dAddCurve, pointPt.y + dAddOffset);

				pointPt.Inverse(offLoc, out pdXSectionAngle);
			}

			pdXSectionAngle = NLMath.Mod2PI(pdXSectionAngle);

			return offsetPt;
		}

		/// <summary>
		/// Locate the closest station to the given location alone the polyline. 
		/// For an offset alignment the projection is made onto the offset polyline.
		/// </summary>
		/// <param name="loc">The location to project.</param>
		/// <param name="projection">The projected location.</param>
		/// <param name="dStation">The station value at the projected location.</param>
		/// <param name="dOffset">The offset horizontally from the projected location to loc.</param>
		/// <param name="bAllowPastLineEnds">If set to true then the projection process will 
		/// continue past either end of the polyline.</param>
		/// <returns></returns>
		protected bool LocateClosestPoint(NLLocation loc, out NLLocation projection, out double dStation,
			out double dOffset, bool bAllowPastLineEnds)
		{
			projection = null;
			dStation = dOffset = NLConstants.MissingDoubleValue;

			SCS900Polyline originalPolyline = m_PLine;

			if (originalPolyline == null)
			{
				return false;
			}

			NLLocation perpProjection = null;
			NLLocation tangentProjection = null;
			double dPerpStation;
			double dPerpOffset;
			double dTangentStation;
			double dTangentOffset;
			double dPerpElevation = NLConstants.MissingDoubleValue;
			double dTangentElevation = NLConstants.MissingDoubleValue;
			bool bUsePerp = false;
			bool bUseTangent = false;

			// STEP 1: project onto the alignment itself
			bool bOnProject = LocateClosestPerpendicularPoint(loc, out perpProjection, out dPerpStation, out dPerpOffset, bAllowPastLineEnds);
			bool bTangent = LocateClosestTangentPoint(loc, out tangentProjection, out dTangentStation, out dTangentOffset);

			// The perpendicular and vertex candidates are compared by absolute offset. On a tie
			// the perpendicular one is used.
			if (bOnProject && bTangent)
			{
				if (Math.Abs(dPerpOffset) <= Math.Abs(dTangentOffset))
					bUsePerp = true;
				else
					bUseTangent = true;
			}
			else if (bOnProject)
			{
				bUsePerp = true;
			}
			else if (bTangent)
			{
				bUseTangent = true;
			}

			// Elevations are taken from the projections onto the original line before step 2
			// replaces those projections with ones on the offset polyline.
			if (perpProjection != null)
			{
				dPerpElevation = perpProjection.z;
			}

			if (tangentProjection != null)
			{
				dTangentElevation = tangentProjection.z;
			}

			// STEP 2: for an offset alignment, project onto the offset polyline
			if ((m_dHorzOffset != 0.0) && (m_bOptimizedForCalc == false))
			{
				bool bOffsetUsePerp = false;
				bool bOffsetUseTangent = false;
				double dOffsetStation;
				double dOriginalStation = NLConstants.MissingDoubleValue;

				bOnProject = m_pOffsetPolyline.LocateClosestPerpendicularPoint(loc, out perpProjection, out dOffsetStation, out dPerpOffset, bAllowPastLineEnds);

				if (bOnProject)
				{
					if (OffsetAlignmentStationToOriginalAlignmentStation(dOffsetStation, out dOriginalStation))
					{
						dPerpStation = dOriginalStation;
					}
				}

				bTangent = m_pOffsetPolyline.LocateClosestTangentPoint(loc, out tangentProjection, out dOffsetStation, out dTangentOffset);

				if (bOnProject && bTangent)
				{
					if (Math.Abs(dPerpOffset) <= Math.Abs(dTangentOffset))
						bOffsetUsePerp = true;
					else
						bOffsetUseTangent = true;
				}
				else if (bOnProject)
				{
					bOffsetUsePerp = true;
				}
				else if (bTangent)
				{
					bOffsetUseTangent = true;
				}

				// The kind of projection found on the offset polyline decides between the two
				// original candidates. If the offset polyline prefers a vertex, the original
				// vertex is used, and the same applies to a perpendicular projection.
				if (bUsePerp && bOffsetUseTangent)
				{
					bUseTangent = true;
					bUsePerp = false;
				}
				else if (bUseTangent && bOffsetUsePerp)
				{
					bUseTangent = false;
					bUsePerp = true;

					// If the perpendicular offset station could not be mapped back to an original
					// station, the original vertex station and elevation are used instead.
					if (dOriginalStation == NLConstants.MissingDoubleValue)
					{
						dPerpStation = dTangentStation;
						dPerpElevation = dTangentElevation;
					}
				}
			}

			if (bUsePerp)
			{
				projection = new NLLocation(perpProjection.x, perpProjection.y, dPerpElevation);
				dStation = dPerpStation;
				dOffset = dPerpOffset;
			}
			else if (bUseTangent)
			{
				projection = new NLLocation(tangentProjection.x, tangentProjection.y, dTangentElevation);
				dStation = dTangentStation;
				dOffset = dTangentOffset;
			}

			// The vertical offset is added only when an elevation exists. The sentinel elevation
			// is kept as is.
			if (projection.z != NLConstants.MissingDoubleValue)
			{
				projection = new NLLocation(projection.x, projection.y, projection.z + m_dVertOffset);
			}

			return bUsePerp || bUseTangent;
		}

		/// <summary>
		///	Locates the horizontal projection of a location on the alignment. For an offset alignment the
		///	horizontal position comes from the offset polyline and the elevation from the alignment.
		/// </summary>
		/// <param name="loc">The loaction to compute a projection from</param>
		/// <param name="dXSectionAngle">The cross section angle at the projection</param>
		/// <returns>The projected location</returns>
		public NLLocation GetProjectionLoc(NLLocation loc, out double dXSectionAngle)
		{
			StationPoint stationPt;
			double dOffset;
			NLLocation projectionLocation;

			dXSectionAngle = NLConstants.MissingDoubleValue;

			if (m_dHorzOffset == 0.0)
			{
				GetStationOffsetOfPoint(loc, out stationPt, out dOffset, true);

				GetOffsetLoc(stationPt, 0.0, out projectionLocation, out dXSectionAngle);

				return projectionLocation;
			}

			NLLocation zLoc;
			GetProjectionOffPoint(loc, out zLoc);

			// The elevation is taken from the projection onto this alignment before the horizontal
			// position is replaced by the one on the offset polyline.
			double elevation = zLoc.z;

			m_pOffsetPolyline.GetStationOffsetOfPoint(loc, out stationPt, out dOffset, true);
			m_pOffsetPolyline.GetOffsetLoc(stationPt, 0.0, out projectionLocation, out dXSectionAngle);

			projectionLocation = new NLLocation(projectionLocation.x, projectionLocation.y, elevation);
			return projectionLocation;
		}

		protected bool GetProjectionOffPoint(NLLocation loc, out NLLocation projection)
		{
			projection = NLLocation.GetInvalidLoc();

			if (m_PLine == null)
			{
				return false;
			}

			double dStation, dOffset;
			return LocateClosestPoint(loc, out projection, out dStation, out dOffset, true);
		}

		#endregion

		/// <summary>
		/// Moves a station near the end of a closed alignment before its start.
		/// </summary>
		private void MoveStationNearEndBeforeStart(ref StationPoint stationPt, double dStartStation, double dEndStation)
		{
			// On a closed loop, a projection closer to the end than to the start is shifted to
			// before the start. For example, with start 0 and end 100, station 98 becomes -2. This
			// keeps the stations around a corner at the start in order.
			if (Math.Abs(stationPt.Station - dEndStation) < Math.Abs(stationPt.Station - dStartStation))
			{
				stationPt = new StationPoint(stationPt.Point, stationPt.Station - dEndStation);
			}
		}

		/// <summary>
		/// Moves a station near the start of a closed alignment past its end.
		/// </summary>
		private void MoveStationNearStartPastEnd(ref StationPoint stationPt, double dStartStation, double dEndStation)
		{
			if (Math.Abs(stationPt.Station - dStartStation) < Math.Abs(stationPt.Station - dEndStation))
			{
				// This is the opposite case. With start 0 and end 100, station 1 becomes 101, so
				// it orders after stations near the end.
				stationPt = new StationPoint(stationPt.Point, stationPt.Station + dEndStation);
			}
		}

		/// <summary>
		/// For a corner at the start or end of a closed alignment, brings the stations on the offset
		/// polyline onto the same side of the start/end point.
		/// </summary>
		private void AdjustStationsForClosedAlignment(ref StationPoint currentStation, ref StationPoint station1,
			ref StationPoint station2, ref StationPoint station3, double dCornerStation)
		{
			// Start and end come from the offset polyline, because the stations being adjusted
			// were projected onto it.
			double dStartStation = m_pOffsetPolyline.StartStationPoint.Station;
			double dEndStation = m_pOffsetPolyline.EndStationPoint.Station;

			if (!IsHClosed)
			{
				return;
			}

			if (NLMath.IsSameDistance(StartStationPoint.Station, dCornerStation))
			{
				MoveStationNearEndBeforeStart(ref station1, dStartStation, dEndStation);
				MoveStationNearEndBeforeStart(ref station2, dStartStation, dEndStation);
				MoveStationNearEndBeforeStart(ref station3, dStartStation, dEndStation);
				MoveStationNearEndBeforeStart(ref currentStation, dStartStation, dEndStation);
			}
			else if (NLMath.IsSameDistance(EndStationPoint.Station, dCornerStation))
			{
				MoveStationNearStartPastEnd(ref station1, dStartStation, dEndStation);
				MoveStationNearStartPastEnd(ref station2, dStartStation, dEndStation);
				MoveStationNearStartPastEnd(ref station3, dStartStation, dEndStation);
				MoveStationNearStartPastEnd(ref currentStation, dStartStation, dEndStation);
			}
		}

		/// <summary>
		/// Finds the next location to stop at around an out corner of an offset alignment.
		/// </summary>
		/// <param name="dCornerStation">The station of the corner</param>
		/// <param name="currentStation">The current station point</param>
		/// <param name="cornerStationLoc">The next location at the corner</param>
		/// <param name="bUseSharpCornerOnly">If use the sharp corners only</param>
		/// <returns>true if a location was found, else false</returns>
		protected bool GetNextExCornerStation(double dCornerStation, StationPoint currentStation, out NLLocation cornerStationLoc,
			bool bUseSharpCornerOnly)
		{
			cornerStationLoc = null;
			NLLocation stationLoc = GetOffsetLocToOriginal(dCornerStation, 0.0);

			if (m_dHorzOffset == 0.0)
			{
				if (NLMath.IsZeroDistance(dCornerStation - currentStation.Station))
				{
					return false;
				}

				cornerStationLoc = stationLoc;
				return true;
			}

			double dAzimuth1, dAzimuth2;
			NLLocation loc1, loc2;
			CornerType eCornerType;

			if (!IsCorner(dCornerStation, false, true, NLConstants.MissingDoubleValue, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out eCornerType) ||
				(eCornerType != CornerType.Outcorner))
			{
				return false;
			}

			// Project the corner locations and the current location onto the offset polyline
			StationPoint loc1Station, stationLocStation, loc2Station, currentOffsetStation;
			double dOffset;

			m_pOffsetPolyline.GetStationOffsetOfPoint(loc1, out loc1Station, out dOffset, true);
			m_pOffsetPolyline.GetStationOffsetOfPoint(stationLoc, out stationLocStation, out dOffset, true);
			m_pOffsetPolyline.GetStationOffsetOfPoint(loc2, out loc2Station, out dOffset, true);
			m_pOffsetPolyline.GetStationOffsetOfPoint(currentStation.Point, out currentOffsetStation, out dOffset, true);

			// The adjustment must run before the stations are compared. Otherwise a corner at the
			// closing point of a loop would see stations near 0 and near the end as far apart.
			AdjustStationsForClosedAlignment(ref currentOffsetStation, ref loc1Station, ref stationLocStation, ref loc2Station, dCornerStation);

			// When all three corner projections land on the same offset station, the corner has no
			// width on the offset polyline and is treated as a single stop at the corner.
			bool bAllSame = NLMath.IsSameDistance(loc1Station.Station, stationLocStation.Station) &&
				NLMath.IsSameDistance(loc1Station.Station, loc2Station.Station) &&
				NLMath.IsSameDistance(stationLocStation.Station, loc2Station.Station);

			if (bAllSame || (bUseSharpCornerOnly && !NLMath.IsSharpCornerAngle(dAzimuth1, dAzimuth2)))
			{
				if (NLMath.IsZeroDistance(dCornerStation - currentStation.Station))
				{
					return false;
				}

				cornerStationLoc = stationLoc;
				return true;
			}

			// The two offset corner points are put in up-station order, so loc1 always comes
			// before loc2.
			if (loc1Station.Station > loc2Station.Station)
			{
				NLLocation tempLoc = loc1;
				loc1 = loc2;
				loc2 = tempLoc;

				StationPoint tempStation = loc1Station;
				loc1Station = loc2Station;
				loc2Station = tempStation;
			}

			// Moving forward, the stops around an out corner are loc1, then the corner location,
			// then loc2. The first one strictly ahead of the current station is returned.
			if ((currentOffsetStation.Station < loc1Station.Station) &&
				!NLMath.IsZeroDistance(currentOffsetStation.Station - loc1Station.Station))
			{
				cornerStationLoc = loc1;
				return true;
			}

			if ((currentOffsetStation.Station < stationLocStation.Station) &&
				!NLMath.IsZeroDistance(currentOffsetStation.Station - stationLocStation.Station))
			{
				cornerStationLoc = stationLoc;
				return true;
			}

			if ((currentOffsetStation.Station < loc2Station.Station) &&
				!NLMath.IsZeroDistance(currentOffsetStation.Station - loc2Station.Station))
			{
				cornerStationLoc = loc2;
				return true;
			}

			// At the closing point of a loop nothing lies ahead, so loc2 is returned to finish the
			// corner.
			if (m_PLine.Closed && NLMath.IsSameDistance(dCornerStation, EndStationPoint.Station))
			{
				cornerStationLoc = loc2;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Finds the previous location to stop at around an out corner of an offset alignment.
		/// </summary>
		/// <param name="dCornerStation">The station of the corner</param>
		/// <param name="currentStation">The current station point</param>
		/// <param name="cornerStationLoc">The previous location at the corner</param>
		/// <param name="bUseSharpCornerOnly">If use the sharp corners only</param>
		/// <returns>true if a location was found, else false</returns>
		private bool GetPreviousExCornerStation(double dCornerStation, StationPoint currentStation, out NLLocation cornerStationLoc,
			bool bUseSharpCornerOnly)
		{
			cornerStationLoc = null;
			NLLocation stationLoc = GetOffsetLocToOriginal(dCornerStation, 0.0);

			if (m_dHorzOffset == 0.0)
			{
				if (NLMath.IsZeroDistance(dCornerStation - currentStation.Station))
				{
					return false;
				}

				cornerStationLoc = stationLoc;
				return true;
			}

			double dAzimuth1, dAzimuth2;
			NLLocation loc1, loc2;
			CornerType eCornerType;

			if (!IsCorner(dCornerStation, false, true, NLConstants.MissingDoubleValue, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out eCornerType) ||
				(eCornerType != CornerType.Outcorner))
			{
				return false;
			}

			// Project the corner locations and the current location onto the offset polyline
			StationPoint loc1Station, stationLocStation, loc2Station, currentOffsetStation;
			double dOffset;

			m_pOffsetPolyline.GetStationOffsetOfPoint(loc1, out loc1Station, out dOffset, true);
			m_pOffsetPolyline.GetStationOffsetOfPoint(stationLoc, out stationLocStation, out dOffset, true);
			m_pOffsetPolyline.GetStationOffsetOfPoint(loc2, out loc2Station, out dOffset, true);
			m_pOffsetPolyline.GetStationOffsetOfPoint(currentStation.Point, out currentOffsetStation, out dOffset, true);

			AdjustStationsForClosedAlignment(ref currentOffsetStation, ref loc1Station, ref stationLocStation, ref loc2Station, dCornerStation);

			bool bAllSame = NLMath.IsSameDistance(loc1Station.Station, stationLocStation.Station) &&
				NLMath.IsSameDistance(loc1Station.Station, loc2Station.Station) &&
				NLMath.IsSameDistance(stationLocStation.Station, loc2Station.Station);

			if (bAllSame || (bUseSharpCornerOnly && !NLMath.IsSharpCornerAngle(dAzimuth1, dAzimuth2)))
			{
				if (NLMath.IsZeroDistance(dCornerStation - currentStation.Station))
				{
					return false;
				}

				cornerStationLoc = stationLoc;
				return true;
			}

			if (loc1Station.Station > loc2Station.Station)
			{
				NLLocation tempLoc = loc1;
				loc1 = loc2;
				loc2 = tempLoc;

				StationPoint tempStation = loc1Station;
				loc1Station = loc2Station;
				loc2Station = tempStation;
			}

			// Moving backwards, the stops are loc2, then the corner location, then loc1. The first
			// one strictly behind the current station is returned.
			if ((currentOffsetStation.Station > loc2Station.Station) &&
				!NLMath.IsZeroDistance(currentOffsetStation.Station - loc2Station.Station))
			{
				cornerStationLoc = loc2;
				return true;
			}

			if ((currentOffsetStation.Station > stationLocStation.Station) &&
				!NLMath.IsZeroDistance(currentOffsetStation.Station - stationLocStation.Station))
			{
				cornerStationLoc = stationLoc;
				return true;
			}

			if ((currentOffsetStation.Station > loc1Station.Station) &&
				!NLMath.IsZeroDistance(currentOffsetStation.Station - loc1Station.Station))
			{
				cornerStationLoc = loc1;
				return true;
			}

			// At the start of a loop nothing lies behind, so loc1 is returned.
			if (IsHClosed && NLMath.IsSameDistance(dCornerStation, StartStationPoint.Station))
			{
				cornerStationLoc = loc1;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Finds the next location to stop at around an in corner of an offset alignment.
		/// </summary>
		/// <param name="dCornerStation">The station of the corner</param>
		/// <param name="currentStation">The current station point</param>
		/// <param name="cornerStationLoc">The next location at the corner</param>
		/// <param name="bUseSharpCornerOnly">If use the sharp corners only</param>
		/// <returns>true if a location was found, else false</returns>
		private bool GetNextInCornerStation(double dCornerStation, StationPoint currentStation, out NLLocation cornerStationLoc,
			bool bUseSharpCornerOnly)
		{
			NLLocation stationLoc = GetOffsetLocToOriginal(dCornerStation, 0.0);
			cornerStationLoc = null;

			if (m_dHorzOffset == 0.0)
			{
				if (NLMath.IsZeroDistance(dCornerStation - currentStation.Station))
				{
					return false;
				}

				cornerStationLoc = stationLoc;
				return true;
			}

			double dAzimuth1, dAzimuth2;
			NLLocation loc1, loc2;
			CornerType eCornerType;

			if (!IsCorner(dCornerStation, true, true, NLConstants.MissingDoubleValue, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out eCornerType) ||
				(eCornerType != CornerType.InCorner))
			{
				return false;
			}

			if (bUseSharpCornerOnly && !NLMath.IsSharpCornerAngle(dAzimuth1, dAzimuth2))
			{
				if (NLMath.IsZeroDistance(dCornerStation - currentStation.Station))
				{
					return false;
				}

				cornerStationLoc = stationLoc;
				return true;
			}

			NLLocation currentLoc = currentStation.Point;
			bool bFound = true;

			// Moving forward through an in corner is a fixed cycle based on where the current
			// point sits. From the corner location it goes to loc2, then to loc1, and from loc1
			// nothing further is found. Any other location goes to the corner location first.
			if (currentLoc.IsEqual2d(stationLoc) && !currentLoc.IsEqual2d(loc2))
			{
				cornerStationLoc = loc2;
			}
			else if (currentLoc.IsEqual2d(loc2) && !currentLoc.IsEqual2d(loc1))
			{
				cornerStationLoc = loc1;
			}
			else if (currentLoc.IsEqual2d(loc1))
			{
				bFound = false;
			}
			else
			{
				cornerStationLoc = stationLoc;
			}

			// At the closing point of a loop, loc1 is still returned so the walk can continue past
			// the end.
			if (!bFound && IsHClosed && NLMath.IsSameDistance(dCornerStation, EndStationPoint.Station))
			{
				cornerStationLoc = loc1;
				bFound = true;
			}

			return bFound;
		}

		/// <summary>
		/// Get the offset location at the given station point.
		/// </summary>
		/// <param name="stationPt">The station point</param>
		/// <param name="dOffset">The offset added to the alignment's offset</param>
		/// <param name="offsetLocation">The offset location</param>
		/// <param name="dXSectionAngle">The cross section angle at the station</param>
		/// <returns>true if a valid location was computed, else false</returns>
		public bool GetOffsetLoc(StationPoint stationPt, double dOffset, out NLLocation offsetLocation, out double dXSectionAngle)
		{
			if (m_dHorzOffset == 0.0)
			{
				offsetLocation = GetOffsetLocToOriginal(stationPt.Station, dOffset, out dXSectionAngle);
			}
			else
			{
				NLLocation stationLoc = GetOffsetLocToOriginal(stationPt.Station, dOffset, out dXSectionAngle);
				NLLocation offsetLoc;

				// A station point without a location is mapped by station directly on the offset
				// polyline. Otherwise its location is projected onto the offset polyline to find
				// the matching station there.
				if (stationPt.Point == null)
				{
					offsetLoc = m_pOffsetPolyline.GetOffsetLocToOriginal(stationPt.Station, dOffset, out dXSectionAngle);
				}
				else
				{
					StationPoint offsetStationPt;
					double dStationOffset;

					m_pOffsetPolyline.GetStationOffsetOfPoint(stationPt.Point, out offsetStationPt, out dStationOffset, true);
					offsetLoc = m_pOffsetPolyline.GetOffsetLocToOriginal(offsetStationPt.Station, dOffset, out dXSectionAngle);
				}

				// The horizontal position comes from the offset polyline and the elevation from
				// this alignment at the given station.
				offsetLocation = new NLLocation(offsetLoc.x, offsetLoc.y, stationLoc.z);
			}

			return (offsetLocation != null) && offsetLocation.IsValid();
		}

		/// <summary>
		/// Finds the previous location to stop at around an in corner of an offset alignment.
		/// </summary>
		/// <param name="dCornerStation">The station of the corner</param>
		/// <param name="currentStation">The current station point</param>
		/// <param name="cornerStationLoc">The previous location at the corner</param>
		/// <param name="bUseSharpCornerOnly">If use the sharp corners only</param>
		/// <returns>true if a location was found, else false</returns>
		private bool GetPreviousInCornerStation(double dCornerStation, StationPoint currentStation, out NLLocation cornerStationLoc,
			bool bUseSharpCornerOnly)
		{
			NLLocation stationLoc = GetOffsetLocToOriginal(dCornerStation, 0.0);
			cornerStationLoc = null;

			if (m_dHorzOffset == 0.0)
			{
				if (NLMath.IsZeroDistance(dCornerStation - currentStation.Station))
				{
					return false;
				}

				cornerStationLoc = stationLoc;
				return true;
			}

			double dAzimuth1, dAzimuth2;
			NLLocation loc1, loc2;
			CornerType eCornerType;

			if (!IsCorner(dCornerStation, true, true, NLConstants.MissingDoubleValue, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out eCornerType) ||
				(eCornerType != CornerType.InCorner))
			{
				return false;
			}

			if (bUseSharpCornerOnly && !NLMath.IsSharpCornerAngle(dAzimuth1, dAzimuth2))
			{
				if (NLMath.IsZeroDistance(dCornerStation - currentStation.Station))
				{
					return false;
				}

				cornerStationLoc = stationLoc;
				return true;
			}

			NLLocation currentLoc = currentStation.Point;
			bool bFound = true;

			// Moving backwards the cycle runs the other way. It goes from loc1 to loc2, from loc2
			// to the corner location, and stops at the corner location. Any other location goes to
			// loc1 first.
			if (currentLoc.IsEqual2d(loc1) && !currentLoc.IsEqual2d(loc2))
			{
				cornerStationLoc = loc2;
			}
			else if (currentLoc.IsEqual2d(loc2) && !currentLoc.IsEqual2d(stationLoc))
			{
				cornerStationLoc = stationLoc;
			}
			else if (currentLoc.IsEqual2d(stationLoc))
			{
				bFound = false;
			}
			else
			{
				cornerStationLoc = loc1;
			}

			// At the start of a loop the corner location is returned instead of stopping.
			if (!bFound && IsHClosed && NLMath.IsSameDistance(dCornerStation, StartStationPoint.Station))
			{
				cornerStationLoc = stationLoc;
				bFound = true;
			}

			return bFound;
		}

		/// <summary>
		/// Get the alignment that follows the offset polyline.
		/// </summary>
		public IGCAlignment OffsetPolyline
		{
			get { return m_pOffsetPolyline; }
		}

		#region Compute the corner locations within the polyline alignment

		/// <summary>
		/// This function will reverse the given polyline...
		/// </summary>
		public void ReversePolyline()
		{
			SCS900Polyline newPolyline = new SCS900Polyline();
			// Repeated reversals keep pointing at the first source polyline, not at an
			// intermediate reversed copy.
			newPolyline.OriginalPolyline = m_PLine.OriginalPolyline != null ? m_PLine.OriginalPolyline : m_PLine;
			// The reversed line begins at the old final location, and segments are added from last
			// to first with their ends swapped.
			newPolyline.SetPOB(m_PLine.FinalHLocation());

			int loopPtr = m_PLine.GetHSegmentCount() - 1;

			while (loopPtr >= 0)
			{
				SCS900PLineSegment originalSegment = m_PLine.GetHSegment(loopPtr);
				NLLocation point1 = ((INLPointLocation)originalSegment.Point1).Location;
				NLLocation point2 = ((INLPointLocation)originalSegment.Point2).Location;

				if (originalSegment.Type == SegmentType.Line)
				{
					NLLineSegment tempSegment = new NLLineSegment(point2, point1, false, 0.0, 0.0);
					newPolyline.AddSegment(tempSegment);
				}
				else
				{
					IGCArcSegment arcSeg = originalSegment as IGCArcSegment;
					// Reversing an arc swaps its ends and flips its turn direction. The radius
					// point stays the same.
					NLArcSegment currSegment = new NLArcSegment(point2, arcSeg.RadiusPoint, point1, !arcSeg.Left, false, 0.0, 0.0);
					newPolyline.AddSegment(currSegment);
				}

				loopPtr--;
			}

			// Stations must be rebuilt before the alignment is cleared and recomputed, because
			// ComputeTangentPoints reads segment end stations.
			newPolyline.ReStation();
			// ClearAlignment drops the old offset polyline and tangent points.
			// ComputeTangentPoints then rebuilds both from the new line using the current offsets.
			ClearAlignment();

			m_PLine = newPolyline;
			ComputeTangentPoints();
		}

		private void ClearAlignment()
		{
			m_PLine = null;
			m_pOffsetPolyline = null;
			m_TangentStationsTable.Clear();
		}

		/// <summary>
		/// Gets a dictionary of tangent stations and their corresponding alignment type, including
		/// the offset corner locations of the sharp corners
		/// </summary>
		/// <returns>The table containing the station and corresponding alignment point type</returns>
		public Dictionary<StationPoint, AlignmentPointType> GetTangentStations()
		{
			// Create the new dictionary
			Dictionary<StationPoint, AlignmentPointType> table = new Dictionary<StationPoint, AlignmentPointType>(100);
			// Copy all the tangent station table to the new dictionary
			List<StationPoint> tangentPoints =
				new List<StationPoint>(m_TangentStationsTable.Keys);

			for (int k = 0; k < m_TangentStationsTable.Count; k++)
			{
				// New StationPoint instances are built, so the returned table shares no keys with
				// the alignment's own table.
				StationPoint stationPoint = new StationPoint(tangentPoints[k].Point, tangentPoints[k].Station);

				table.Add(
					new StationPoint(stationPoint.Point, stationPoint.Station),
					AlignmentPointType.NormalTangentPoint);

				double dAzimuth1, dAzimuth2;
				NLLocation loc1, loc2;
				CornerType cornerType;

				// The loop index is passed as a hint, so IsCorner can start at this tangent point
				// instead of searching from the beginning.
				if (IsCorner(stationPoint.Station, k, true, false, NLConstants.MissingDoubleValue, out dAzimuth1, out dAzimuth2, out loc1, out loc2, out cornerType) &&
					NLMath.IsSharpCornerAngle(dAzimuth1, dAzimuth2))
				{
					table.Add(
						new StationPoint(loc1, stationPoint.Station),
						AlignmentPointType.NormalTangentPoint);

					table.Add(
						new StationPoint(loc2, stationPoint.Station),
						AlignmentPointType.NormalTangentPoint);
				}
			}

			return table;
		}

		#endregion

		/// <summary>
		/// Checks if the SCS900Polyline has a 2D vertex
		/// </summary>
		/// <returns></returns>
		public bool AlignmentHas2DPoint()
		{
			int count = m_PLine != null ? m_PLine.GetHSegmentCount() : 0;

			// An empty or missing line reports no 2D point.
			if (count == 0)
			{
				return false;
			}

			for (int i = 0; i < count; i++)
			{
				SCS900PLineSegment seg = m_PLine.GetHSegment(i);

				if ((!seg.V1.Is3d()) || (!seg.V2.Is3d()))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Checks if the surface has design underneath the alignment
		/// </summary>
		/// <param name="bAlignmentMustBeFullyOverDesign">If every location of the alignment must be over the design</param>
		/// <param name="surface">The design surface</param>
		/// <returns></returns>
		public bool HasDesignUnderneathAlignment(bool bAlignmentMustBeFullyOverDesign, IDesignSurface surface)
		{
			bool bIsOffDesign = false;
			bool bIsUnderNeath = false;

			SCS900Polyline pPoly = m_PLine;

			if (pPoly == null)
			{
				return false;
			}

			NLLocation projectLoc = null;
			int iSegmentNumber = 0;

			// Every horizontal location of the line is tested. A location off the design sets one
			// flag and a location over it sets the other, so the result depends only on the mode,
			// not on the order.
			while (m_PLine.GetNextHLocation(ref iSegmentNumber, ref projectLoc))
			{
				double dGrade = 0.0;

				if (surface.GetGradeFromSurface(projectLoc, ref dGrade))
				{
					bIsUnderNeath = true;
				}
				else
				{
					bIsOffDesign = true;
				}
			}

			// In full mode a single location off the design fails. Otherwise a single location
			// over the design is enough.
			if (bAlignmentMustBeFullyOverDesign)
			{
				return !bIsOffDesign;
			}

			return bIsUnderNeath;
		}

		#region Polyline Trimming

		public bool TrimAlignment(NLLocation startLoc, NLLocation endLoc)
		{
			double dummy;
			StationPoint sp1;
			StationPoint sp2;

			if (!GetStationOffsetOfPoint(startLoc, out sp1, out dummy, false) ||
				!GetStationOffsetOfPoint(endLoc, out sp2, out dummy, false))
			{
				return false;
			}

			// A start at or after the end is accepted only when the end projects to station zero.
			// That case is taken to mean trimming to the alignment's end. Any other reversed pair
			// leaves the alignment unchanged and returns false.
			if (sp1.Station >= sp2.Station)
			{
				if (!NLMath.IsZeroDistance(sp2.Station))
				{
					return false;
				}

				sp2 = EndStationPoint;
			}

			double currStation = sp1.Station;
			double endStation = sp2.Station;

			SCS900Polyline newPolyline = new SCS900Polyline();
			newPolyline.SetPOB(sp1.Point);

			bool found = false;

			for (int loopPtr = 0; loopPtr < m_PLine.GetHSegmentCount(); loopPtr++)
			{
				SCS900PLineSegment segment = m_PLine.GetHSegment(loopPtr);
				NLLocation dLoc = ((INLPointLocation)segment.Point1).Location;
				NLLocation eLoc = ((INLPointLocation)segment.Point2).Location;

				// When the start falls strictly inside a segment, that segment is copied from the
				// start location. When the start falls on a vertex, copying begins with that
				// segment unchanged.
				if ((segment.StartStation < currStation) && (segment.EndStation > currStation))
				{
					// The trimmed polyline starts inside this segment
					found = true;
					dLoc = startLoc;
				}
				else if (startLoc.IsEqual2d(dLoc))
				{
					found = true;
				}

				if (!found)
				{
					continue;
				}

				// The end segment is cut at the end location. Clearing found then makes the loop
				// break after that segment is added.
				if ((segment.StartStation < endStation) && (segment.EndStation > endStation))
				{
					// The trimmed polyline ends inside this segment
					found = false;
					eLoc = endLoc;
				}
				else if (endLoc.IsEqual2d(eLoc))
				{
					found = false;
				}

				if (segment.Type == SegmentType.Line)
				{
					NLLineSegment lineSeg = new NLLineSegment(dLoc, eLoc, false, 0.0, 0.0);
					newPolyline.AddSegment(lineSeg);
				}
				else
				{
					IGCArcSegment tempArc = segment as IGCArcSegment;
					NLArcSegment arcSeg = new NLArcSegment(dLoc, tempArc.RadiusPoint, eLoc, tempArc.Left, false, 0.0, 0.0);
					newPolyline.AddSegment(arcSeg);
				}

				if (!found)
				{
					break;
				}
			}

			newPolyline.ReStation();
			ClearAlignment();
			m_PLine = newPolyline;
			ComputeTangentPoints();

			return true;
		}

		#endregion

		/// <summary>
		/// Get the horizontal length of the polyline.
		/// </summary>
		/// <returns>The sum of the segment lengths</returns>
		public double GetLength()
		{
			double dLength = 0.0;

			for (int i = 0; i < m_PLine.GetHSegmentCount(); i++)
			{
				dLength += m_PLine.GetHSegment(i).Length;
			}

			return dLength;
		}
	}
}

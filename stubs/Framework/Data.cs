// Stand-in for the host's Brimeto.SCS900.Framework.Data: the shape-object model (points, polylines,
// their attributes and owner documents) and the database interfaces that the module implements.
using System;
using System.Collections.Generic;
using System.Drawing;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Framework.Data
{
	/// <summary>An attribute of a shape object; its value is of ClassType.</summary>
	public class ShapeAttribute
	{
		public ShapeAttribute(string name, Type classType)
		{
			Name = name;
			ClassType = classType;
		}

		public string Name { get; private set; }
		public Type ClassType { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}

	public static partial class PointAttributes
	{
		public static readonly ShapeAttribute Name = new ShapeAttribute("Name", typeof(string));
		public static readonly ShapeAttribute Description = new ShapeAttribute("Description", typeof(string));
		public static readonly ShapeAttribute DataGroup = new ShapeAttribute("DataGroup", typeof(jobDataGroup));
		public static readonly ShapeAttribute OperatorInfo = new ShapeAttribute("OperatorInfo", typeof(JOB_OPERATOR_INFO));
		public static readonly ShapeAttribute DesignPoint = new ShapeAttribute("DesignPoint", typeof(JOB_DESIGN_POINT));
		public static readonly ShapeAttribute TsRawData = new ShapeAttribute("TsRawData", typeof(JOB_TS_RAW_DATA));
		public static readonly ShapeAttribute GpsRawData = new ShapeAttribute("GpsRawData", typeof(JOB_GPS_RAW_DATA));
		public static readonly ShapeAttribute CutFill = new ShapeAttribute("CutFill", typeof(JOB_CUTFILL));
		public static readonly ShapeAttribute RecordType = new ShapeAttribute("RecordType", typeof(JOB_POINT_RECORD_TYPE));
		public static readonly ShapeAttribute GpsRawDopData = new ShapeAttribute("GpsRawDopData", typeof(JOB_GPS_RAW_DOP_DATA));
		public static readonly ShapeAttribute CreatedTime = new ShapeAttribute("CreatedTime", typeof(DateTime));
	}

	public static class PolylineAttributes
	{
		public static readonly ShapeAttribute Description = new ShapeAttribute("Description", typeof(string));
		public static readonly ShapeAttribute DataGroup = new ShapeAttribute("DataGroup", typeof(jobDataGroup));
		public static readonly ShapeAttribute FirstPointName = new ShapeAttribute("FirstPointName", typeof(string));
	}

	/// <summary>Attribute values by attribute.</summary>
	public interface IShapeAttributeMap
	{
		object this[ShapeAttribute attribute] { get; set; }
	}

	/// <summary>
	/// A shape object's data group. The job's line filter names the kinds of job line otherwise: Boundary
	/// the surface's break lines, AIHorn the lines not in the surface, TreeLine the volume boundaries and
	/// Trail the surface's outer boundary (as the callers' filter flags 8, 4, 2 and 1 take them).
	/// </summary>
	public enum jobDataGroup
	{
		Unset = 0, GPS = 1, Inspection = 2, Control = 3, Design = 4, AsBuilt = 5, Stakeout = 6, Map = 7,
		Background = 8, Temporary = 10, Polyline = 11, StakedLines = 12, GRP_STAKEABLE_POINT = 16, GRP_STAKEPOINT_TARGET = 17,
		GRP_TSS3_STAKEOUT = 18, GRP_LOCALGRID_PICKUP = 19, GRP_GENERAL_SURVEY_POINT = 20, GRP_TSS2_STAKEOUT_POINT = 21,
		GRP_FENCEMARKER_POINT = 22, NonSurface = 23, SurfaceBreakline = 24, VolumeBoundary = 25, SurfaceBoundary = 26,
		/// <summary>The job's line kinds under the names the job's line filters find them by (masks 8, 4, 2 and 1).</summary>
		Boundary = SurfaceBreakline, AIHorn = NonSurface, TreeLine = VolumeBoundary, Trail = SurfaceBoundary,
		eDataGroupBase = 27, eDataGroupFieldbook = 28, eDataGroupGridCoordinates = 29, eDataGroupCogo = 30,
		kGradeCheck = 31, kMarkUpIssue = 32, Component = 33, Feature = 34
	}

	/// <summary>The job's line types as the bits of the job's line filter (GetPolylines): volume boundaries and breaklines.</summary>
	public enum GCShapeType : uint
	{
		Boundary = 2, Breakline = 8,
		/// <summary>Arc polylines: the job's lines are straight, so the filter finds none.</summary>
		GCShapeType_ArcPly = 0
	}

	/// <summary>Kinds of drawing (DXF) points, as filter flags.</summary>
	[Flags]
	public enum DxfShapeObjectTypes : uint
	{
		DxfType_Null = 1,
		DxfType_GridStakeout = 2,
		DxfType_TargetStakeout = 4,
		DxfType_TSS3Stakeout = 8,
		DxfType_LOCALGRIDStakeout = 16,
		DxfType_ArbitraryPoint = 32,
		DxfType_TSS2Stakeout = 64,
		DxfType_FenceMarker = 128,
		DxfType_GridStakeoutMarkers = 256,
		DxfPointObjTypes = DxfType_GridStakeout | DxfType_TargetStakeout | DxfType_TSS3Stakeout | DxfType_LOCALGRIDStakeout
			| DxfType_ArbitraryPoint | DxfType_TSS2Stakeout | DxfType_FenceMarker
	}

	/// <summary>Kinds of job points, as filter flags: each flag names a data group of the job.</summary>
	[Flags]
	public enum PointType : uint
	{
		GpsPoints = 8,
		InspectionPoints = 16,
		StakeoutPoints = 32,
		MapPoints = 64,
		AllPoints = uint.MaxValue
	}

	public static class PointTypeExtensions
	{
		/// <summary>True when the point's data group is one that the flags name; all flags take every point.</summary>
		public static bool CheckPointType(this IGCPoint point, uint flags)
		{
			if (flags == (uint)PointType.AllPoints)
				return true;
			object group = point[PointAttributes.DataGroup];
			switch (group == null ? jobDataGroup.Unset : (jobDataGroup)group)
			{
				case jobDataGroup.GPS:
					return (flags & (uint)PointType.GpsPoints) != 0;
				case jobDataGroup.Inspection:
					return (flags & (uint)PointType.InspectionPoints) != 0;
				case jobDataGroup.Stakeout:
					return (flags & (uint)PointType.StakeoutPoints) != 0;
				case jobDataGroup.Map:
					return (flags & (uint)PointType.MapPoints) != 0;
				default:
					return false;
			}
		}
	}

	public enum GCDocumentType
	{
		Unknown, RW5, VCL, PRO, DXF, CSV, HiddenPointsDocument, ReferenceDocument,
		AttributeCsv = CSV, Csv = CSV, GCDocumentType_CSV = CSV, GCDocumentType_VCL = VCL, GCDocumentType_DXF = DXF, GCDocumentType_ProPoint = PRO,
		gcdtCTRLDocument = CSV, gcdtRoadDocument = PRO, gcdtDxfDocument = DXF, gcdtVclDocument = VCL
	}

	public enum PolylineType
	{
		LinearPolyline, Road, VerticalRoadPolyline, Line = LinearPolyline,
		Standard, AlignmentLine, RoadwayPolyline, e_Linear = LinearPolyline, e_Road = Road, SURFACE_LINE = LinearPolyline
	}

	public enum SourceFileType
	{
		Unknown, Xml, Geopak
	}

	public interface IGCShapeObject
	{
		object this[ShapeAttribute attribute] { get; }
		IGCShapeObjectDocument OwnerDocument { get; }
		int LoadTimePoint { get; set; }
		bool IsVisible();
		double DistanceFrom(NLLocation loc);
	}

	public interface IGCPoint : IGCShapeObject
	{
		string Name { get; set; }
		NLLocation Location { get; set; }
		bool IsControlPoint();
		bool IsStakeoutPoint();

		/// <summary>The map layer the point is drawn on; null: none.</summary>
		IGCShapeLayer GetLayer();
	}

	public interface IGCSegment
	{
		IGCPoint Point1 { get; }
		IGCPoint Point2 { get; }

		/// <summary>A straight segment or an arc.</summary>
		SegmentType Type { get; }
	}

	public interface IGCLineSegment : IGCSegment
	{
	}

	public interface IGCPolyline : IGCShapeObject, IGCReadonlyPolyline
	{
		/// <summary>The map layer the line is drawn on; null: none.</summary>
		IGCShapeLayer GetLayer();

		PolylineType Type { get; }
		SourceFileType FileType { get; }
		NLBoundary Boundary { get; }
		int PointCount { get; }
		int SegmentCount { get; }
		IGCPoint GetPoint(int index);
		IGCSegment GetSegment(int index);
		void AddSegment(IGCSegment segment);
		void RemoveAllSegments();
		SCS900Polyline ConvertToPolySeg();
		double StationOrigin { get; }
		bool IsSameObjectForSelection(IGCPolyline other);

		/// <summary>True when the line ends where it starts.</summary>
		bool Closed { get; }

		/// <summary>The line as the lists show it.</summary>
		NLSmartString ToSmartString();
	}

	public interface IGCDocument
	{
		GCDocumentType DocumentType { get; }
		bool OpenDocument(string fileName, bool readOnly);
		bool CloseDocument();
		object GetInternalObject();
	}

	public interface IGCShapeObjectDocument : IGCDocument
	{
		bool IsReadOnly();
		bool LoadShapeObjects(IShapeObjectStore store, IGCUIFactory uiFactory);
		IGCPoint CreatePoint(NLLocation location);
		bool DeletePoint(IGCPoint point);
		bool SavePoint(IGCPoint point);
		bool AddPolyline(IGCPolyline polyline);
		bool SavePolyline(IGCPolyline polyline, bool bSaveHeaderOnly);
		IGCPolyline CreatePolyline();
		IGCLineSegment CreateLineSegment(IGCPolyline polyline, IGCPoint pt1, IGCPoint pt2, bool bSaveToFile);
		bool DeletePolyline(IGCPolyline polyline);
		bool SetAttributeValue(IGCShapeObject shapeObj, ShapeAttribute attribute, object attrObj);
		IShapeAttributeMap CreateAttributeMap(IGCShapeObject shapeObj);
		bool SetAttributeValues(IGCShapeObject shapeObj, IShapeAttributeMap attrMap);
		bool RemoveAttribute(IGCShapeObject shapeObj, ShapeAttribute attribute);
	}

	public interface IGCShapeCsvDocument
	{
		bool IsControlDocument();
		IGCPoint AppendPoint(NLLocation loc, string name, string desc, IShapeObjectStore store);
		void StartWritingPoints();
		void WritePoint(IGCPoint point);
		IGCPoint WritePoint(NLLocation loc, string name, string desc, IShapeObjectStore store);
		void EndWritingPoints(bool bWriteToFile);
	}

	/// <summary>Where a document puts the shape objects it loads.</summary>
	public interface IShapeObjectStore
	{
		void AddPoint(IGCPoint point);
		void AddControlPoint(IGCPoint point);
		void AddStakeoutPoint(IGCPoint point);
		void AddPolyline(IGCPolyline polyline);
	}

	public interface IShapeObjectDB
	{
		IEnumerable<IGCPolyline> Polylines { get; }
		IEnumerable<IGCPolyline> PolylinesInExtents(NLExtents extents);
		IEnumerable<IGCPolyline> PolylinesInFilter(NLExtents extents, uint dataGroupMask);
		IGCAlignment GetWorkingAlignment();
	}

	/// <summary>A polyline of plan segments between locations, for extents and picking.</summary>
	public partial class SCS900Polyline : IGCPolyline, INLFormattableSmartString
	{
		/// <summary>A plan polyline is on no layer of the map.</summary>
		public IGCShapeLayer GetLayer()
		{
			return null;
		}

		private class Segment : IGCSegment
		{
			public IGCPoint Point1 { get; set; }
			public IGCPoint Point2 { get; set; }
			public SegmentType Type { get { return SegmentType.Line; } }
		}

		private readonly List<NLLineSegment> m_Segments = new List<NLLineSegment>();

		public PolylineType Type { get { return PolylineType.LinearPolyline; } }
		public SourceFileType FileType { get { return SourceFileType.Unknown; } }
		public IGCShapeObjectDocument OwnerDocument { get { return null; } }
		public int LoadTimePoint { get; set; }
		public int SegmentCount { get { return m_Segments.Count; } }
		public int PointCount { get { return m_Segments.Count == 0 ? 0 : m_Segments.Count + 1; } }

		/// <summary>A plan polyline carries no attributes.</summary>
		public object this[ShapeAttribute attribute]
		{
			get { return null; }
		}

		public NLBoundary Boundary
		{
			get
			{
				NLExtents extents = GetExtents();
				return extents.IsEmpty() ? null : new NLBoundary(new NLLocation(extents.Left, extents.Bottom), new NLLocation(extents.Right, extents.Top));
			}
		}

		public bool IsVisible()
		{
			return true;
		}

		public void AddSegment(NLLineSegment segment)
		{
			m_Segments.Add(segment);
		}

		public void AddSegment(IGCSegment segment)
		{
			m_Segments.Add(new NLLineSegment(segment.Point1.Location, segment.Point2.Location, false, 0, 0));
		}

		public void RemoveAllSegments()
		{
			m_Segments.Clear();
		}

		public IGCPoint GetPoint(int index)
		{
			return new LocationPoint(index == 0 ? m_Segments[0].Start : m_Segments[index - 1].End, null);
		}

		public IGCSegment GetSegment(int index)
		{
			return new Segment { Point1 = GetPoint(index), Point2 = GetPoint(index + 1) };
		}

		public SCS900Polyline ConvertToPolySeg()
		{
			return this;
		}

		public NLSmartString ToSmartString()
		{
			return NLSmartString.FromFixedText(ToString());
		}

		public NLExtents GetExtents()
		{
			NLExtents extents = new NLExtents();
			foreach (NLLineSegment segment in m_Segments)
			{
				extents.AddPoint(segment.Start);
				extents.AddPoint(segment.End);
			}
			return extents;
		}

		public bool IsSelected(double x, double y, double radius)
		{
			SCS900PLineSegment segment;
			return IsSelected(x, y, radius, out segment);
		}

		/// <summary>True when a segment passes within the radius of (x, y); that segment is returned.</summary>
		public bool IsSelected(double x, double y, double radius, out SCS900PLineSegment selected)
		{
			selected = null;
			foreach (NLLineSegment segment in m_Segments)
			{
				double dx = segment.End.x - segment.Start.x, dy = segment.End.y - segment.Start.y;
				double length2 = dx * dx + dy * dy;
				double t = length2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - segment.Start.x) * dx + (y - segment.Start.y) * dy) / length2));
				double px = segment.Start.x + t * dx - x, py = segment.Start.y + t * dy - y;
				if (Math.Sqrt(px * px + py * py) <= radius)
				{
					selected = new SCS900PLineSegment { V1 = segment.Start, V2 = segment.End };
					return true;
				}
			}
			return false;
		}
	}

	public partial class SCS900PLineSegment
	{
		public NLLocation V1 { get; set; }
		public NLLocation V2 { get; set; }
	}

	public interface IGCJobDocument : IGCShapeObjectDocument
	{
		int StationSetupTotalCount { get; }
		int NumberOfTsTraverseSetupGroups { get; }
		IInspectionDataManager InspectionDataManager { get; }
		bool SaveRecordsToFile(string fileName);
		ITsSetupRecord CreateTsStationSetupRecord();
		ITsSetupRecord LoadTsStationSetupRecord(int index);
		int AddTraverseSetupGroup();
		ITsSetupRecord CreateTsTraverseSetupRecord(int iSetupGroup);
		IEnumerable<ITsSetupRecord> LoadActiveTraverseSetupRecords(int iSetupGroup);
		int AddInspectionCriteriaCollection(JOB_VCL_OBJ_REF vclRef, string objType, string objSubType);
		int AddInspectionCriterion(int collectionID, Guid refCriteriaGuid, string criteria);
		void GenerateTAMIssueItems();
		IEnumerable<Brimeto.SCS900.Data.JobData.IssueReports.TAMIssueItem> GetCurrentTAMIssueItems();
		int GetNumberOfQueuedInspectionIssues();
		bool UploadIssues(Brimeto.SCS900.Data.JobData.IssueReports.IIssueDataStore store, string mediaPath, Action<int, int> progress, out bool photosSentAll);

		/// <summary>Keeps the units and formats of the site in the job.</summary>
		void SaveFileHeader(Brimeto.Notelib.Units.SurveyUnits surveyUnits, Brimeto.Notelib.Units.AngleUnits angleUnits, Brimeto.Notelib.Units.StationFormats stationFormats, Brimeto.Notelib.Units.CoordinateOrders coordinateOrder, Brimeto.Notelib.Units.AzimuthFormats azimuthFormat, Brimeto.Notelib.Units.GridCoordinate gridCoordinate);

		/// <summary>Makes the traverse file of the job from a traverse's JSON file, adjusted within the tolerance.</summary>
		bool GenerateTraverseSpjFileFromJsonFile(string jsonFileName, string tolerance, string spjFileName);
	}

	/// <summary>Why the projection engine failed: the code of the projection library, as a number.</summary>
	public enum NorlavexProjectionError
	{
		tpdError_NoError = 0
	}

	public enum jobPointSubType
	{
		jobTSP_TS_STA_STATION, jobTSP_TS_STA_BACKSIGHT, jobTSP_TS_TRAVERSE, jobTSP_TS_STA_NOT_EXPORTED,
		Curve, Area, Break, Inner, Outer,
		PlainPoint, InspectionPoint, StakedPoint, StakedAlignmentPoint, StakedLinePoint, MeasuredAlignmentPoint, MeasuredLinePoint,
		PointSubTypeCheck, PointSubTypeCheckMarking, PointSubTypeLineMarking, PointSubTypeLineOffsetMarking, PointSubTypeMarking,
		PointSubTypeNonRoadSurface, PointSubTypeOffsetMarking, PointSubTypeRoadSurface, PointSubTypeStake, PointSubTypeStationMarking,
		Point = PlainPoint,

		/// <summary>The subtypes that the record reports name (a plain point, a line's kinds, the measuring methods), and how a setup point was had.</summary>
		PNT = PlainPoint, AR = Area, BRKLN = Break, OUTBNDRY = Outer,
		VOLBNDRY = PointSubTypeStationMarking + 1, LN, CATCHPNT, REFLN, SLOPE, LOC, FEATGUIDE, SURFACE, LOCLNPNT, OFST, HVPLANE, STKPL, PROFILE,
		PSOPNT, _3DCTRLPNT, LOCREF, REFPNT, FORESITE, TUNSCAN, TUNPROFILE, TUNNEL_FLOOR, TUNNEL_PROFILE,
		jobPointSubMeasured, jobPointSubCalculated, jobPointSubStored, jobPointSubInputed, PointSubTypeManuallyEntered
	}

	public enum jobTSFaceType
	{
		jobTS_FACE1, jobTS_FACE2, TS_FACE_TYPE_1 = jobTS_FACE1, TS_FACE_TYPE_2 = jobTS_FACE2,
		jobTSReversedFace = jobTS_FACE2
	}

	public enum jobPrecisionType
	{
		jobTSP_OBSERV_PREC_THREE_FORE_THREE_BACK,
		SURVEY, SENSORLESS, DR, REPETITION, REPETITION_DR,

		/// <summary>The GNSS receiver's precisions.</summary>
		FAST_1_CM, FAST_1_CM_EX, FAST_1_PM_FL, FAST_1_PM_BROADCAST, FAST_1_PM_XFILL, FAST_2_CM, FAST_2_CM_POST, FAST_2_CM_POS_2,
		FAST_2_CM_POS_FL, FAST_2_CM_XF, FAST_4_CM, FAST_4_CM_EX, FAST_4_CM_HA, FAST_4_CM_HZ, FAST_X_CM, FAST_100_IN, FAST_50_IN,
		FAST_2_IN, FAST_1_IN, FAST_0_5_IN, FAST_0_3_IN
	}

	/// <summary>A point of a total-station setup: its design and measured position, and the mean of its shots (radians, metres).</summary>
	public struct JOB_TS_SETUP_POINT
	{
		public string wzPointName;
		public string wzPointDescription;
		public jobPointSubType ePointRecSubType;
		public jobPrecisionType ePointPrecisionType;
		public double dDesignN, dDesignE, dDesignElv;
		public double dMeasuredN, dMeasuredE, dMeasuredElv;
		public double dInstrumentHeight, dTargetHeight;
		public double dHA, dVA, dSD;
	}

	/// <summary>One of the repeated shots to a setup point.</summary>
	public struct JOB_REPETITION_SHOT
	{
		public jobTSFaceType eFaceType;
		public double dHA, dVA, dSD;
		public double dHAError, dVAError, dSDError;
		public SYSTEMTIME gpsTime;
	}

	public struct JOB_TS_SETUP_POINT_TARGET_INFO
	{
		public double dPrismConstant, dPrismOffset;
		public double dTargetHeight;
		public Brimeto.SCS900.Framework.Position.PrismTypes ePrismType;

		/// <summary>The name of a custom prism; null for one of the prism types.</summary>
		public string wzCustomPrismName;
	}

	/// <summary>How a setup's rounds of network measurements were shot: the rounds, their order and the faces.</summary>
	public struct JOB_NETWORK_MEASUREMENT_INFO
	{
		public int iNumRounds, iRoundOrder, iFaceOrder;
	}

	/// <summary>The instrument's accuracy: angles in radians, distances in millimetres.</summary>
	public struct JOB_TOTAL_STATION_ACCURACY
	{
		public double dHorzAngleAccuracy, dVertAngleAccuracy, dDRSingleEDMAccuracyMM, dPrismSingleEDMAccuracyMM;
	}

	/// <summary>A total-station setup kept in the job.</summary>
	public interface ITsSetupRecord
	{
		int SetupPointCount { get; }
		/// <summary>The setup's point at the index; shotCount takes the number of its repeated shots.</summary>
		JOB_TS_SETUP_POINT TempTsStationSetupPoint(int index, ref int shotCount);
		JOB_REPETITION_SHOT TempTsStationGetRepetitionShot(int pointIndex, int shotIndex);
		JOB_TS_SETUP_POINT_TARGET_INFO TempTsStationSetupPointTargetInfo(int index);
		JOB_TOTAL_STATION_ACCURACY TempTSAccuracy();
		void UnloadTsSetup();

		/// <summary>The target of the setup point; false when it has none.</summary>
		bool TempTsStationSetupPointTargetInfo(int index, out JOB_TS_SETUP_POINT_TARGET_INFO targetInfo);

		/// <summary>How the setup's network measurements were shot; false when it has none.</summary>
		bool TempTsStationNetworkMeasurementInfo(ref JOB_NETWORK_MEASUREMENT_INFO info);

		/// <summary>The instrument of the setup, its accuracies as text, and the weather it was set up in (the missing value when not given).</summary>
		string TempTsStationModel { get; }
		string TempTsStationSerial { get; }
		string TempTsStationFirmware { get; }
		string TempTsStationHorizAccuracy { get; }
		string TempTsStationVertAccuracy { get; }
		double TempTsStationPressure { get; }
		double TempTsStationTemperature { get; }
		double TempTsStationPPM { get; }
	}

	public struct JOB_VCL_OBJ_REF
	{
	}

	/// <summary>What a total station measured to a point.</summary>
	public struct JOB_TS_RAW_DATA
	{
		public double dTargetHeight;
		public double dHA, dVA, dSD;
	}

	/// <summary>What a GNSS receiver measured at a point.</summary>
	public struct JOB_GPS_RAW_DATA
	{
		public double dAntennaHeight;
		public double dLatitude, dLongitude, dHeight, dGpsHorzPrec, dGpsVertPrec;
	}

	/// <summary>The dilutions of precision of a GNSS position.</summary>
	public struct JOB_GPS_RAW_DOP_DATA
	{
		public double dPdop;
		public double dHdop, dVdop;
		public bool bUsedDOPs;
	}

	/// <summary>
	/// What kind of record a job point is. The k-names are the kinds of record of the job file; a
	/// measured point is saved as one of the point types (NORMAL, MAP, GRID_ON, GRID_OFF, INSPECTION),
	/// a normal one being the job file's plain point record.
	/// </summary>
	public enum jobPointRecType
	{
		NORMAL, MEAS, TOPO, SSET, ROAD, CTRL_PT, GRDR_CHK, THICK_CK, AUTOMATED, DES_REC, CUSTOM1,
		MAP, GRID_ON, GRID_OFF, kStakePointRecordType, kCheckPointRecordType, kBackSightPointRecordType, kForeSightPointRecordType,
		kCogoReportPointRecordType, kNoteRecord, kInspectionPointRecordType, kStripPointRecordType, jrtPointDesign,
		kPointRecordType = NORMAL, INSPECTION = kInspectionPointRecordType, PointRecordCheck = kCheckPointRecordType,
		jobPointRecControl = CTRL_PT, jobPointRecASCIIControlPoint = jrtPointDesign + 1
	}

	/// <summary>A point record's type, subtype and the precision it was measured with.</summary>
	public class JOB_POINT_RECORD_TYPE
	{
		public jobPointRecType ePointRecType;
		public jobPointSubType ePointRecSubType;
		public jobPrecisionType ePrecisionType;

		public jobPrecisionType ePointPrecisionType
		{
			get { return ePrecisionType; }
			set { ePrecisionType = value; }
		}

		public JOB_POINT_RECORD_TYPE()
		{
		}

		public JOB_POINT_RECORD_TYPE(jobPointRecType type, jobPointSubType subType, jobPrecisionType precision)
		{
			ePointRecType = type;
			ePointRecSubType = subType;
			ePrecisionType = precision;
		}
	}

	/// <summary>A point's cut (negative) or fill against the design.</summary>
	public struct JOB_CUTFILL
	{
		public double dCutFill;
		public double dHorzDeviation;
	}

	public interface IGCEntityPoint
	{
	}

	public interface IGCInspectionPoint : IGCPoint
	{
		bool IsInspectionPoint { get; }
		bool IsReinspection { get; }
		Guid InspectionGuid { get; }
		Guid OverriddenInspectionGuid { get; }
		Guid DesignGuid { get; }
		double GpsTime { get; }
		bool IsInspectionDesign { get; }
		bool IsInspectionAutoSaved { get; }
	}

	public interface IGCUtilityNodePoint : IGCPoint
	{
	}

	public interface IGCUtilityLinePolyline : IGCPolyline
	{
		Guid ObjectGuid { get; }
	}

	public interface IGCUtilityRunPolyline : IGCPolyline
	{
		IGCPolyline GetLineObjectByObjectId(Guid objectId);
		bool ContainsObject(IGCShapeObject shapeObject);
	}

	/// <summary>An object of a utility design.</summary>
	public interface IGCUtilityObject
	{
	}

	public enum SCS900ApplyForAllPointsEnums
	{
		Normal, ForAll
	}

	public interface IGCInspectionDesignCriterion
	{
		int Order { get; }
	}

	public enum SupportedUtilityNodeType
	{
	}

	/// <summary>The job's checkable utility objects.</summary>
	public interface IInspectionDataManager
	{
		IEnumerable<IGCUtilityRunPolyline> RunPolylines { get; }
		IEnumerable<IGCUtilityLinePolyline> UtilityPolylines { get; }
		IEnumerable<IGCUtilityNodePoint> UtilityNodes { get; }
		void AddRunPolyline(IGCUtilityRunPolyline polyline);
		void AddUtilityPolyline(IGCUtilityLinePolyline polyline);
		void AddUtilityNode(IGCUtilityNodePoint point);
		void InitRunObjects(IEnumerable<IGCPoint> points);
		bool IsDesignGuidInCurrentDesign(Guid designGuid);
		IGCPoint GetLastCheckedPointForDesign(IGCPoint designPoint);
	}

	public interface IGCDxfDocument
	{
	}

	public interface IGCShapeRoadDocument
	{
		/// <summary>True when the road's surface (TTM) is in the site's survey unit.</summary>
		bool CheckTMUnitToSiteUnit(Brimeto.Notelib.Units.SurveyUnits surveyUnit);

		/// <summary>The road engine's context that the surface library works in.</summary>
		int ContextId { get; }
	}

	/// <summary>A layer of the map's objects, shown or hidden.</summary>
	public interface IGCShapeLayer
	{
		string LayerName();
		bool Visible { get; set; }
	}

	/// <summary>A VCL design as a document of shape objects: its networks.</summary>
	public interface IGCVclDocument : IGCShapeObjectDocument
	{
		int NumberOfNetworks { get; }
	}

	/// <summary>A line to station along: stations and offsets of positions from it.</summary>
	public interface IGCAlignment
	{
		IGCPolyline PolyLine { get; }
		string Name { get; }
		string FullName { get; }

		/// <summary>The alignment that follows the offset polyline, or null when the alignment is not offset.</summary>
		IGCAlignment OffsetPolyline { get; }

		/// <summary>The station of the location's foot on the alignment and its offset (negative to the left).</summary>
		bool GetStationOffsetOfPoint(NLLocation loc, out StationPoint stationPt, out double dOffset, bool bAllowPastLineEnds);
		List<SCS900Polyline> GetXSectionLines();
		Dictionary<StationPoint, AlignmentPointType> GetTangentStations();
	}

	public interface IDesignSurface
	{
		string GetDesignName();
		bool HasDesignSurface();
		bool IsRoad();
		void Close();
		bool IsLoaded();
		bool GetGradeFromSurface(NLLocation location, ref double grade);
		bool GetGradeFromSurface(NLLocation location, SurfaceOffsetType offsetType, double dOffset, ref double grade);
		bool GetThicknessToSurface(NLLocation location, SurfaceOffsetType offsetType, ref double grade);
		double GetMinimumContourInterval();
		bool OpenDesignSurfaceFile(string fileName, object internalObject);
		bool GetDesignExtents(out NLExtents extent);

		/// <summary>The design's surface as its library holds it (a TIN file, a VCL document), or null.</summary>
		object GetInternalTinObject();
	}

	/// <summary>
	/// A control point of the office's temporary list, as the point lists show it: the stand-in keeps
	/// no such list, so a point is shown as it is.
	/// </summary>
	public class OfficeTempControlPoint
	{
		public IGCPoint Point { get; private set; }

		public static IGCPoint ConverterPointToOfficeTempPointIfNeeded(IGCPoint point)
		{
			return point;
		}
	}

	/// <summary>A named location, as a point.</summary>
	public class LocationPoint : IGCPoint, INLPointLocation, INLFormattableSmartString
	{
		public LocationPoint(NLLocation location, string name)
		{
			Location = location;
			Name = name;
		}

		public LocationPoint(NLLocation location) : this(location, null)
		{
		}

		public string Name { get; set; }
		public NLLocation Location { get; set; }
		public int LoadTimePoint { get; set; }

		/// <summary>A drawing's point is on no layer of the map.</summary>
		public IGCShapeLayer GetLayer()
		{
			return null;
		}

		public object this[ShapeAttribute attribute]
		{
			get { return attribute == PointAttributes.Name ? Name : null; }
		}

		public IGCShapeObjectDocument OwnerDocument
		{
			get { return null; }
		}

		public bool IsVisible()
		{
			return true;
		}

		public bool IsControlPoint()
		{
			return false;
		}

		public bool IsStakeoutPoint()
		{
			return false;
		}

		public override string ToString()
		{
			return Name;
		}

		public NLSmartString ToSmartString()
		{
			return NLSmartString.FromFixedText(Name);
		}

		public double DistanceFrom(NLLocation loc)
		{
			return Location.Inverse(loc);
		}
	}
}

namespace Brimeto.SCS900.Framework
{
	/// <summary>The coordinate-system engine that the module implements.</summary>
	public interface IProjectionEngine
	{
		void Initialize();
		bool IsCalibrated();
		bool LoadCalibrationFromDC(string dcFileName, out NLSmartString errorMsg);
		bool WriteCalibrationToDC(string dcFileName);
		bool PreSelectGroupAndZone(string group, string zone, string datum, string geoid, out NLSmartString errorMsg);
		bool SelectGroupAndZone(string group, string zone, string datum, string geoid, out NLSmartString errorMsg);
		bool LogDcFileInfo();
		bool SetToUseCsdFile(string csdFileName);
		void SetGeoDataDirectory();
		void GetZoneGroupNames(List<string> zoneGroups);
		void GetZoneNames(string zoneGroupName, List<string> zoneNames);
		void GetDatumNames(List<string> datumNames);
		bool GetSelectedZoneGeoidName(string pZoneGroupName, string pZoneName, out System.Text.StringBuilder geoid);
		void GetAllGgfFiles(List<string> gridNames, List<string> gridFileNames);
		bool ProjectionUsedGeoid(out string geoidFileName);

		/// <summary>Writes the job's station setups (the last, or all) into a new DC file.</summary>
		bool WriteStationSetupToDC(string dcFileName, List<string> controlPointNames, bool bCurrentTraverseDataOnly);
	}

	/// <summary>What a localisation (site calibration) point fixes: the projection library's dimensions, by the same names and values.</summary>
	public enum ProjectionLocalizationDimension
	{
		tpdLocControl = 0,
		tpdLocControl_V,
		tpdLocControl_H,
		tpdLocControl_HV
	}
}

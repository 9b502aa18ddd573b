// Stand-in for the host's job database (Brimeto.SCS900.Data.JobData): the job's point and polyline
// records with their attributes, kept in memory while the job is open and written to its file at each
// change (a plain layout of its own, read back when the job is opened), and the feature library that
// the job uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData.IssueReports;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.JobData
{
	public enum jobOperatorLevels
	{
		viewLevel, editLevel, adminLevel, SCS900
	}

	public struct JOB_OPERATOR_INFO
	{
		public string wzName;
		public jobOperatorLevels eLevel;
	}

	public struct JOB_DESIGN_POINT
	{
		public string wzDesignPointName;
		public double dDesignN, dDesignE, dDesignElv;
	}

	/// <summary>The job's feature library (FXL): codes and their attributes.</summary>
	public class FxlFile
	{
		private readonly Dictionary<string, FxlCode> m_Codes = new Dictionary<string, FxlCode>();

		public void Empty()
		{
			m_Codes.Clear();
		}

		/// <summary>The code that measured points take; none until one is chosen.</summary>
		public FxlCodeAttribute CurrentCodeAttribute { get; set; }

		public int NumberOfCodes()
		{
			return m_Codes.Count;
		}

		public bool FindCode(string name, out FxlCode code)
		{
			return m_Codes.TryGetValue(name, out code);
		}

		/// <summary>The library's groups and categories of codes.</summary>
		public readonly List<FxlGroup> m_GroupLists = new List<FxlGroup>();
		public readonly List<FxlGroup> m_CategoryGroupList = new List<FxlGroup>();

		/// <summary>The stand-in reads no feature library file (measuring with feature codes is licensed, and no licence is held): false.</summary>
		public bool LoadFromFile(string fileName)
		{
			return false;
		}
	}

	/// <summary>A named group of the library's codes.</summary>
	public class FxlGroup
	{
		private readonly string m_Name;

		public FxlGroup(string name)
		{
			m_Name = name;
		}

		public string GetGroupName()
		{
			return m_Name;
		}
	}

	/// <summary>A feature code of the library: its name, whether its lines go into the surface, and its attributes.</summary>
	public class FxlCode
	{
		private readonly string m_Name;
		private readonly bool m_InSurface;
		private readonly int m_AttributeCount;

		public FxlCode(string name, bool inSurface, int attributeCount)
		{
			m_Name = name;
			m_InSurface = inSurface;
			m_AttributeCount = attributeCount;
		}

		public string GetCodeName()
		{
			return m_Name;
		}

		public bool IsCodeInSurface()
		{
			return m_InSurface;
		}

		public int AttributeCount
		{
			get { return m_AttributeCount; }
		}
	}

	/// <summary>A feature code with its attribute values.</summary>
	public class FxlCodeAttribute
	{
		private readonly string m_Code;
		private readonly FxlCode m_FxlCode;

		public FxlCodeAttribute(string code)
		{
			m_Code = code;
		}

		public FxlCodeAttribute(FxlCode code) : this(code.GetCodeName())
		{
			m_FxlCode = code;
		}

		public FxlCode GetFxlCode()
		{
			return m_FxlCode;
		}

		/// <summary>The attributes of the code that can be edited.</summary>
		public int GetSupportedAttributeCount()
		{
			return m_FxlCode == null ? 0 : m_FxlCode.AttributeCount;
		}

		public string GetCodeName()
		{
			return m_Code;
		}

		/// <summary>True when the code names a feature.</summary>
		public bool IsDataValid()
		{
			return !string.IsNullOrEmpty(m_Code);
		}

		private readonly List<FXLAttribute> m_Attributes = new List<FXLAttribute>();

		/// <summary>The attributes the user gave values, in order.</summary>
		public int GetAttributeCount()
		{
			return m_Attributes.Count;
		}

		public bool GetAttribute(int index, out FXLAttribute attribute)
		{
			attribute = index >= 0 && index < m_Attributes.Count ? m_Attributes[index] : null;
			return attribute != null;
		}

		public void AddAttribute(FXLAttribute attribute)
		{
			m_Attributes.Add(attribute);
		}
	}

	/// <summary>The feature definitions the job's records use.</summary>
	public class FxlJobFileHandler
	{
		private readonly Dictionary<GCJobPoint, FxlCodeAttribute> m_PointCodes = new Dictionary<GCJobPoint, FxlCodeAttribute>();

		public void ClearList()
		{
		}

		/// <summary>The job keeps its records' codes itself (by record): the library's definitions need no copy in it.</summary>
		public void TransferFxlDefinitions(object job, FxlFile library)
		{
		}

		/// <summary>True when the point record carries a feature code's attribute data.</summary>
		public bool HasJobFileAttributeDataSet(GCJobPoint point)
		{
			return m_PointCodes.ContainsKey(point);
		}

		public void RemoveFxlAttributeDataFromPointRecord(GCJobPoint point)
		{
			m_PointCodes.Remove(point);
		}

		public void EditFxlCodeToPointRecord(GCJobPoint point, FxlCodeAttribute code)
		{
			m_PointCodes[point] = code;
		}

		/// <summary>
		/// The point record takes the code. A saved point takes a code only from the check-report issue it
		/// is saved with (no feature library loads: it is licensed), so the record takes the issue too.
		/// </summary>
		public void AddFxlCodeToPointRecord(GCJobPoint point, FxlCodeAttribute code)
		{
			m_PointCodes[point] = code;
			point.Owner.SetAttributeValue(point, PointAttributes.IssueReport, new JOB_ISSUE_REPORT(code));
		}

		/// <summary>The code the point record carries, or null.</summary>
		public FxlCodeAttribute ReadAttributeFromPointRecord(GCJobPoint point, ref bool completeCode, FxlFile library)
		{
			FxlCodeAttribute code;
			return m_PointCodes.TryGetValue(point, out code) ? code : null;
		}

		private readonly Dictionary<GCJobPolyline, string> m_LineCodes = new Dictionary<GCJobPolyline, string>();

		public void AddFxlCodeToPolyHeaderRecord(GCJobPolyline polyline, string codeName)
		{
			m_LineCodes[polyline] = codeName;
		}

		/// <summary>The name of the code the line's header record carries, or null.</summary>
		public string ReadCodeNameFromPolyHeaderRecord(GCJobPolyline polyline)
		{
			string codeName;
			return m_LineCodes.TryGetValue(polyline, out codeName) ? codeName : null;
		}
	}

	/// <summary>Attribute values of one shape object.</summary>
	public class ShapeAttributeMap : IShapeAttributeMap
	{
		internal readonly Dictionary<ShapeAttribute, object> Values = new Dictionary<ShapeAttribute, object>();

		public object this[ShapeAttribute attribute]
		{
			get
			{
				object value;
				return Values.TryGetValue(attribute, out value) ? value : null;
			}
			set { Values[attribute] = value; }
		}
	}

	/// <summary>A shape object of the job: its attributes and its document.</summary>
	public abstract class GCJobShape : IGCShapeObject, INLFormattableSmartString
	{
		internal readonly ShapeAttributeMap Attributes = new ShapeAttributeMap();

		protected GCJobShape(GCJobDocument owner)
		{
			Owner = owner;
		}

		internal GCJobDocument Owner { get; private set; }

		public object this[ShapeAttribute attribute]
		{
			get { return Attributes[attribute]; }
		}

		public IGCShapeObjectDocument OwnerDocument
		{
			get { return Owner; }
		}

		public int LoadTimePoint { get; set; }

		public bool IsVisible()
		{
			return true;
		}

		/// <summary>The job's records are on no layer of the map.</summary>
		public IGCShapeLayer GetLayer()
		{
			return null;
		}

		public NLSmartString ToSmartString()
		{
			return NLSmartString.FromFixedText(ToString());
		}

		/// <summary>The plan distance from the location.</summary>
		public abstract double DistanceFrom(NLLocation loc);
	}

	public class GCJobPoint : GCJobShape, IGCPoint, INLPointLocation
	{
		public GCJobPoint(GCJobDocument owner, NLLocation location) : base(owner)
		{
			Location = location;
		}

		public string Name
		{
			get { return this[PointAttributes.Name] as string; }
			set { Attributes[PointAttributes.Name] = value; }
		}

		public NLLocation Location { get; set; }

		/// <summary>A job point is measured or computed: neither a control nor a stakeout point.</summary>
		public bool IsControlPoint()
		{
			return false;
		}

		public bool IsStakeoutPoint()
		{
			return false;
		}

		/// <summary>The record's type is read again when next asked for; the stand-in keeps no copy of it.</summary>
		public void ResetPointRecTypeLoadFlag()
		{
		}

		public override string ToString()
		{
			return Name;
		}

		public override double DistanceFrom(NLLocation loc)
		{
			return Location.Inverse(loc);
		}
	}

	public class GCJobLineSegment : IGCLineSegment
	{
		public GCJobLineSegment(IGCPoint point1, IGCPoint point2)
		{
			Point1 = point1;
			Point2 = point2;
		}

		public IGCPoint Point1 { get; private set; }
		public IGCPoint Point2 { get; private set; }

		/// <summary>The job's lines are straight.</summary>
		public SegmentType Type { get { return SegmentType.Line; } }
	}

	/// <summary>A job line: connected segments between job points.</summary>
	public class GCJobPolyline : GCJobShape, IGCPolyline
	{
		private readonly List<IGCSegment> m_Segments = new List<IGCSegment>();

		public GCJobPolyline(GCJobDocument owner) : base(owner)
		{
		}

		public PolylineType Type
		{
			get { return PolylineType.LinearPolyline; }
		}

		public SourceFileType FileType
		{
			get { return SourceFileType.Unknown; }
		}

		public NLBoundary Boundary
		{
			get
			{
				NLExtents extents = ConvertToPolySeg().GetExtents();
				return extents.IsEmpty() ? null : new NLBoundary(new NLLocation(extents.Left, extents.Bottom), new NLLocation(extents.Right, extents.Top));
			}
		}

		/// <summary>The points in line order: the first segment's start, then each segment's end.</summary>
		public int PointCount
		{
			get { return m_Segments.Count == 0 ? 0 : m_Segments.Count + 1; }
		}

		public int SegmentCount
		{
			get { return m_Segments.Count; }
		}

		public IGCPoint GetPoint(int index)
		{
			return index == 0 ? m_Segments[0].Point1 : m_Segments[index - 1].Point2;
		}

		public IGCSegment GetSegment(int index)
		{
			return m_Segments[index];
		}

		public void AddSegment(IGCSegment segment)
		{
			m_Segments.Add(segment);
		}

		public void RemoveAllSegments()
		{
			m_Segments.Clear();
		}

		public SCS900Polyline ConvertToPolySeg()
		{
			SCS900Polyline polyline = new SCS900Polyline { OriginalPolyline = this };
			foreach (IGCSegment segment in m_Segments)
				polyline.AddSegment(new NLLineSegment(segment.Point1.Location, segment.Point2.Location, false, 0, 0));
			return polyline;
		}

		public override string ToString()
		{
			return this[PolylineAttributes.Description] as string;
		}

		public override double DistanceFrom(NLLocation loc)
		{
			return ConvertToPolySeg().DistanceFrom(loc);
		}

		/// <summary>A job line is stationed from 0.</summary>
		public double StationOrigin
		{
			get { return 0.0; }
		}

		public bool IsSameObjectForSelection(IGCPolyline other)
		{
			return ReferenceEquals(this, other);
		}

		/// <summary>A closed line ends where it starts.</summary>
		public bool Closed
		{
			get { return PointCount > 2 && GetPoint(0) == GetPoint(PointCount - 1); }
		}

		/// <summary>A job line holds what was measured.</summary>
		public bool IsJobSurveyData()
		{
			return true;
		}
	}

	/// <summary>A total-station setup: its points, each with its target and repeated shots, and the instrument's accuracy.</summary>
	public class TsSetupRecord : ITsSetupRecord
	{
		public readonly List<JOB_TS_SETUP_POINT> Points = new List<JOB_TS_SETUP_POINT>();
		public readonly List<JOB_TS_SETUP_POINT_TARGET_INFO> Targets = new List<JOB_TS_SETUP_POINT_TARGET_INFO>();
		public readonly List<List<JOB_REPETITION_SHOT>> Shots = new List<List<JOB_REPETITION_SHOT>>();
		public JOB_TOTAL_STATION_ACCURACY Accuracy;

		public int SetupPointCount
		{
			get { return Points.Count; }
		}

		public JOB_TS_SETUP_POINT TempTsStationSetupPoint(int index, ref int shotCount)
		{
			shotCount = index < Shots.Count ? Shots[index].Count : 0;
			return Points[index];
		}

		public JOB_REPETITION_SHOT TempTsStationGetRepetitionShot(int pointIndex, int shotIndex)
		{
			return Shots[pointIndex][shotIndex];
		}

		public JOB_TS_SETUP_POINT_TARGET_INFO TempTsStationSetupPointTargetInfo(int index)
		{
			return Targets[index];
		}

		public JOB_TOTAL_STATION_ACCURACY TempTSAccuracy()
		{
			return Accuracy;
		}

		/// <summary>The setup is kept in memory whole: nothing is loaded for a while, so nothing is let go.</summary>
		public void UnloadTsSetup()
		{
		}

		public bool TempTsStationSetupPointTargetInfo(int index, out JOB_TS_SETUP_POINT_TARGET_INFO targetInfo)
		{
			bool has = index >= 0 && index < Targets.Count;
			targetInfo = has ? Targets[index] : default(JOB_TS_SETUP_POINT_TARGET_INFO);
			return has;
		}

		/// <summary>How the network measurements were shot; null when the setup has none.</summary>
		public JOB_NETWORK_MEASUREMENT_INFO? NetworkMeasurements;

		public bool TempTsStationNetworkMeasurementInfo(ref JOB_NETWORK_MEASUREMENT_INFO info)
		{
			if (NetworkMeasurements == null)
				return false;
			info = NetworkMeasurements.Value;
			return true;
		}

		public string Model = string.Empty, Serial = string.Empty, Firmware = string.Empty;
		public double Pressure = NLConstants.MissingDoubleValue, Temperature = NLConstants.MissingDoubleValue, PPM = NLConstants.MissingDoubleValue;

		public string TempTsStationModel { get { return Model; } }
		public string TempTsStationSerial { get { return Serial; } }
		public string TempTsStationFirmware { get { return Firmware; } }
		public string TempTsStationHorizAccuracy { get { return Accuracy.dHorzAngleAccuracy.ToString("R", System.Globalization.CultureInfo.InvariantCulture); } }
		public string TempTsStationVertAccuracy { get { return Accuracy.dVertAngleAccuracy.ToString("R", System.Globalization.CultureInfo.InvariantCulture); } }
		public double TempTsStationPressure { get { return Pressure; } }
		public double TempTsStationTemperature { get { return Temperature; } }
		public double TempTsStationPPM { get { return PPM; } }
	}

	/// <summary>The job's utility objects, as a utility design hands them in.</summary>
	public class InspectionData : IInspectionDataManager
	{
		private readonly List<IGCUtilityRunPolyline> m_Runs = new List<IGCUtilityRunPolyline>();
		private readonly List<IGCUtilityLinePolyline> m_Lines = new List<IGCUtilityLinePolyline>();
		private readonly List<IGCUtilityNodePoint> m_Nodes = new List<IGCUtilityNodePoint>();

		public IEnumerable<IGCUtilityRunPolyline> RunPolylines { get { return m_Runs; } }
		public IEnumerable<IGCUtilityLinePolyline> UtilityPolylines { get { return m_Lines; } }
		public IEnumerable<IGCUtilityNodePoint> UtilityNodes { get { return m_Nodes; } }

		public void AddRunPolyline(IGCUtilityRunPolyline polyline) { m_Runs.Add(polyline); }
		public void AddUtilityPolyline(IGCUtilityLinePolyline polyline) { m_Lines.Add(polyline); }
		public void AddUtilityNode(IGCUtilityNodePoint point) { m_Nodes.Add(point); }

		public void InitRunObjects(IEnumerable<IGCPoint> points)
		{
		}

		public bool IsDesignGuidInCurrentDesign(Guid designGuid)
		{
			return false;
		}

		/// <summary>Design points are checked only in a utility design, which the stand-in has none of.</summary>
		public IGCPoint GetLastCheckedPointForDesign(IGCPoint designPoint)
		{
			return null;
		}
	}

	/// <summary>The job database: points and lines with their attributes, in memory.</summary>
	public class GCJobDocument : IGCJobDocument
	{
		private readonly List<GCJobPoint> m_Points = new List<GCJobPoint>();
		private readonly List<GCJobPolyline> m_Polylines = new List<GCJobPolyline>();
		private readonly List<ITsSetupRecord> m_StationSetups = new List<ITsSetupRecord>();
		private readonly List<List<ITsSetupRecord>> m_TraverseSetupGroups = new List<List<ITsSetupRecord>>();
		private readonly InspectionData m_Inspection = new InspectionData();

		public static bool IntializeLibrary()
		{
			return true;
		}

		public static void DestroyLibrary()
		{
		}

		public static bool UpdateLanguageStrings(string cultureName, Func<string, string> getString)
		{
			return true;
		}

		public GCDocumentType DocumentType
		{
			get { return GCDocumentType.RW5; }
		}

		public string FileName { get; private set; }

		private bool m_ReadOnly;
		private string m_Header;

		/// <summary>Opens the job file, reading back its points and lines when it exists; false when it can't be read.</summary>
		public bool OpenDocument(string fileName, bool readOnly)
		{
			FileName = fileName;
			m_ReadOnly = readOnly;
			m_Points.Clear();
			m_Polylines.Clear();
			try
			{
				if (File.Exists(fileName))
					JobFile.Read(this, fileName, m_Points, m_Polylines, out m_Header);
				return true;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is IOException)
			{
				return false;
			}
		}

		/// <summary>Writes the job to its file (unless it was opened read only).</summary>
		private bool Save()
		{
			if (!m_ReadOnly && FileName != null)
				JobFile.Write(FileName, m_Header, m_Points, m_Polylines);
			return true;
		}

		public void SaveFileHeader(Brimeto.Notelib.Units.SurveyUnits surveyUnits, Brimeto.Notelib.Units.AngleUnits angleUnits, Brimeto.Notelib.Units.StationFormats stationFormats, Brimeto.Notelib.Units.CoordinateOrders coordinateOrder, Brimeto.Notelib.Units.AzimuthFormats azimuthFormat, Brimeto.Notelib.Units.GridCoordinate gridCoordinate)
		{
			m_Header = string.Join(" ", surveyUnits, angleUnits, stationFormats, coordinateOrder, azimuthFormat, gridCoordinate);
			Save();
		}

		/// <summary>The traverse adjustment (VCL) is not rebuilt: no traverse file is made.</summary>
		public bool GenerateTraverseSpjFileFromJsonFile(string jsonFileName, string tolerance, string spjFileName)
		{
			return false;
		}

		public bool CloseDocument()
		{
			return true;
		}

		public object GetInternalObject()
		{
			return this;
		}

		public bool IsReadOnly()
		{
			return false;
		}

		/// <summary>Hands the job's points and lines to the store.</summary>
		public bool LoadShapeObjects(IShapeObjectStore store, IGCUIFactory uiFactory)
		{
			foreach (GCJobPoint point in m_Points)
				store.AddPoint(point);
			foreach (GCJobPolyline polyline in m_Polylines)
				store.AddPolyline(polyline);
			return true;
		}

		public IGCPoint CreatePoint(NLLocation location)
		{
			GCJobPoint point = new GCJobPoint(this, location);
			m_Points.Add(point);
			Save();
			return point;
		}

		public bool DeletePoint(IGCPoint point)
		{
			return m_Points.Remove(point as GCJobPoint) && Save();
		}

		public bool SavePoint(IGCPoint point)
		{
			return m_Points.Contains(point as GCJobPoint) && Save();
		}

		public IGCPolyline CreatePolyline()
		{
			return new GCJobPolyline(this);
		}

		public bool AddPolyline(IGCPolyline polyline)
		{
			GCJobPolyline line = polyline as GCJobPolyline;
			if (line == null || m_Polylines.Contains(line))
				return false;
			m_Polylines.Add(line);
			return Save();
		}

		public bool SavePolyline(IGCPolyline polyline, bool bSaveHeaderOnly)
		{
			return m_Polylines.Contains(polyline as GCJobPolyline) && Save();
		}

		public IGCLineSegment CreateLineSegment(IGCPolyline polyline, IGCPoint pt1, IGCPoint pt2, bool bSaveToFile)
		{
			return new GCJobLineSegment(pt1, pt2);
		}

		public bool DeletePolyline(IGCPolyline polyline)
		{
			return m_Polylines.Remove(polyline as GCJobPolyline) && Save();
		}

		public bool SetAttributeValue(IGCShapeObject shapeObj, ShapeAttribute attribute, object attrObj)
		{
			GCJobShape shape = shapeObj as GCJobShape;
			if (shape == null || shape.Owner != this)
				return false;
			shape.Attributes[attribute] = attrObj;
			return Save();
		}

		public IShapeAttributeMap CreateAttributeMap(IGCShapeObject shapeObj)
		{
			GCJobShape shape = shapeObj as GCJobShape;
			if (shape == null)
				return null;
			ShapeAttributeMap map = new ShapeAttributeMap();
			foreach (KeyValuePair<ShapeAttribute, object> value in shape.Attributes.Values)
				map[value.Key] = value.Value;
			return map;
		}

		public bool SetAttributeValues(IGCShapeObject shapeObj, IShapeAttributeMap attrMap)
		{
			GCJobShape shape = shapeObj as GCJobShape;
			ShapeAttributeMap map = attrMap as ShapeAttributeMap;
			if (shape == null || map == null)
				return false;
			foreach (KeyValuePair<ShapeAttribute, object> value in map.Values)
				shape.Attributes[value.Key] = value.Value;
			return Save();
		}

		public int StationSetupTotalCount
		{
			get { return m_StationSetups.Count; }
		}

		public ITsSetupRecord CreateTsStationSetupRecord()
		{
			TsSetupRecord record = new TsSetupRecord();
			m_StationSetups.Add(record);
			return record;
		}

		public ITsSetupRecord LoadTsStationSetupRecord(int index)
		{
			return index >= 0 && index < m_StationSetups.Count ? m_StationSetups[index] : null;
		}

		public int NumberOfTsTraverseSetupGroups
		{
			get { return m_TraverseSetupGroups.Count; }
		}

		public int AddTraverseSetupGroup()
		{
			m_TraverseSetupGroups.Add(new List<ITsSetupRecord>());
			return m_TraverseSetupGroups.Count - 1;
		}

		public ITsSetupRecord CreateTsTraverseSetupRecord(int iSetupGroup)
		{
			TsSetupRecord record = new TsSetupRecord();
			m_TraverseSetupGroups[iSetupGroup].Add(record);
			return record;
		}

		public IEnumerable<ITsSetupRecord> LoadActiveTraverseSetupRecords(int iSetupGroup)
		{
			return m_TraverseSetupGroups[iSetupGroup];
		}

		public IInspectionDataManager InspectionDataManager
		{
			get { return m_Inspection; }
		}

		/// <summary>Inspection criteria come from a utility (VCL) design, which the stand-in has none of.</summary>
		public int AddInspectionCriteriaCollection(JOB_VCL_OBJ_REF vclRef, string objType, string objSubType)
		{
			return -1;
		}

		public int AddInspectionCriterion(int collectionID, Guid refCriteriaGuid, string criteria)
		{
			return -1;
		}

		/// <summary>
		/// Queues the check-report issue of each point saved with one that is not sent yet: the device's and
		/// its user's, at the point's GNSS position (missing for a total station's point), its code as the
		/// subject, its notes as the content, its photos by file name.
		/// </summary>
		public void GenerateTAMIssueItems()
		{
			foreach (GCJobPoint point in m_Points)
			{
				JOB_ISSUE_REPORT report = point[PointAttributes.IssueReport] as JOB_ISSUE_REPORT;
				if (report == null || report.bSent || m_IssueItems.Exists(item => item.SyncID == report.syncId))
					continue;
				object gps = point[PointAttributes.GpsRawData];
				JOB_GPS_RAW_DATA position = gps is JOB_GPS_RAW_DATA ? (JOB_GPS_RAW_DATA)gps
					: new JOB_GPS_RAW_DATA { dLatitude = NLConstants.MissingDoubleValue, dLongitude = NLConstants.MissingDoubleValue, dHeight = NLConstants.MissingDoubleValue };
				object crew = point[PointAttributes.OperatorInfo];
				string user = Brimeto.SCS900.Framework.WorkflowArgs.TccArgs.UserName.StringValue;
				m_IssueItems.Add(new TAMIssueItem
				{
					CreatedByDeviceIdVal = Brimeto.SCS900.Framework.WorkflowArgs.TccArgs.GetDeviceId(Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.UIFactory.Application),
					CreatedByCrewNameVal = crew is JOB_OPERATOR_INFO ? ((JOB_OPERATOR_INFO)crew).wzName : string.Empty,
					CreatorVal = user, UpdaterVal = user, CreationDateVal = report.created, UpdateDateVal = report.created,
					LocationLat = position.dLatitude, LocationLong = position.dLongitude, LocationHeight = position.dHeight,
					SubjectVal = report.wzCode, ContentVal = string.Join(Environment.NewLine, report.wzNotes), Photos = report.wzPhotos,
					SyncID = report.syncId, TagsVal = new string[0]
				});
			}
		}

		private readonly List<TAMIssueItem> m_IssueItems = new List<TAMIssueItem>();

		/// <summary>The check-report issues waiting to be sent.</summary>
		public IEnumerable<TAMIssueItem> GetCurrentTAMIssueItems()
		{
			return m_IssueItems;
		}

		public int GetNumberOfQueuedInspectionIssues()
		{
			return m_IssueItems.Count;
		}

		/// <summary>
		/// Sends the waiting issues, and their photos from the media folder, through the store; a sent issue
		/// leaves the queue and its point is marked sent. False when the store refuses an issue; photosSentAll
		/// is false when a photo is missing.
		/// </summary>
		public bool UploadIssues(IIssueDataStore store, string mediaPath, Action<int, int> progress, out bool photosSentAll)
		{
			photosSentAll = true;
			int total = m_IssueItems.Count;
			for (int sent = 0; m_IssueItems.Count > 0; sent++)
			{
				progress(sent, total);
				TAMIssueItem item = m_IssueItems[0];
				Guid issueId = Guid.Empty;
				if (!store.UploadIssue(item, ref issueId))
					return false;
				JOB_ISSUE_REPORT report = m_Points.ConvertAll(p => p[PointAttributes.IssueReport] as JOB_ISSUE_REPORT).Find(r => r != null && r.syncId == item.SyncID);
				if (report != null)
				{
					report.bSent = true;
					Save();
				}
				foreach (string photo in item.Photos ?? new string[0])
				{
					Guid imageId = Guid.Empty;
					string path = Path.Combine(mediaPath, photo);
					if (!File.Exists(path) || !store.UploadAttachment(issueId, path, ref imageId))
						photosSentAll = false;
				}
				m_IssueItems.RemoveAt(0);
			}
			return true;
		}

		/// <summary>Writes the job's points, one a line: name, x, y, z and the other attributes (their values as the job file writes them).</summary>
		public bool SaveRecordsToFile(string fileName)
		{
			List<string> lines = new List<string>();
			foreach (GCJobPoint point in m_Points)
			{
				List<string> fields = new List<string> { point.Name, point.Location.x.ToString(CultureInfo.InvariantCulture), point.Location.y.ToString(CultureInfo.InvariantCulture), point.Location.z.ToString(CultureInfo.InvariantCulture) };
				foreach (KeyValuePair<ShapeAttribute, object> value in point.Attributes.Values)
					if (value.Key != PointAttributes.Name)
					{
						List<string> tokens = new List<string>();
						JobFile.Encode(value.Value, value.Value == null ? typeof(object) : value.Value.GetType(), tokens);
						fields.Add(value.Key + "=" + string.Join(" ", tokens));
					}
				lines.Add(string.Join(",", fields));
			}
			File.WriteAllLines(fileName, lines);
			return true;
		}

		public bool RemoveAttribute(IGCShapeObject shapeObj, ShapeAttribute attribute)
		{
			GCJobShape shape = shapeObj as GCJobShape;
			return shape != null && shape.Attributes.Values.Remove(attribute) && Save();
		}
	}
}

namespace Brimeto.SCS900.Data.JobData
{
	using System.Linq;
	using System.Reflection;

	/// <summary>
	/// The job file's layout: a line a record ("header" and the site's units and formats; "point x y z";
	/// "line"; "segment i j", the indexes of its points among the points), each followed by a line a
	/// value of its attributes ("&lt;tab&gt;Name value"). A value is its text; a record structure is
	/// "{" its fields "}", a list "[" its items "]", a missing one "~", all separated by spaces (a segment
	/// between points that are not the job's is not kept). Texts
	/// keep no space, comma, tab, line break, bracket, "~" or "%": those are written "%" and their hex code.
	/// </summary>
	internal static class JobFile
	{
		private static Dictionary<string, ShapeAttribute> Attributes(Type type)
		{
			return type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(ShapeAttribute))
				.Select(f => (ShapeAttribute)f.GetValue(null)).GroupBy(a => a.Name).ToDictionary(g => g.Key, g => g.First());
		}

		private static readonly Dictionary<string, ShapeAttribute> s_PointAttributes = Attributes(typeof(PointAttributes));
		private static readonly Dictionary<string, ShapeAttribute> s_LineAttributes = Attributes(typeof(PolylineAttributes));

		private const string Special = "% ,\t\r\n{}[]~";

		private static string Escape(string text)
		{
			if (text.Length == 0)
				return "%";
			System.Text.StringBuilder escaped = new System.Text.StringBuilder();
			foreach (char c in text)
				escaped.Append(Special.IndexOf(c) >= 0 ? "%" + ((int)c).ToString("X2") : c.ToString());
			return escaped.ToString();
		}

		private static string Unescape(string token)
		{
			if (token == "%")
				return string.Empty;
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			for (int i = 0; i < token.Length; i++)
			{
				if (token[i] == '%')
				{
					text.Append((char)Convert.ToInt32(token.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
					text.Append(token[i]);
			}
			return text.ToString();
		}

		private static Type ItemType(Type type)
		{
			if (type.IsArray)
				return type.GetElementType();
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		}

		private static FieldInfo[] Fields(Type type)
		{
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();
		}

		internal static void Encode(object value, Type type, List<string> tokens)
		{
			if (value == null || type == typeof(object) || type.IsInterface)
				tokens.Add("~");
			else if (type == typeof(string))
				tokens.Add(Escape((string)value));
			else if (type.IsEnum || type.IsPrimitive || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(decimal))
				tokens.Add(Escape(type == typeof(DateTime) ? ((DateTime)value).ToString("o", CultureInfo.InvariantCulture)
					: type == typeof(double) || type == typeof(float) ? ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(value, CultureInfo.InvariantCulture)));
			else if (ItemType(type) != null)
			{
				tokens.Add("[");
				foreach (object item in (System.Collections.IEnumerable)value)
					Encode(item, ItemType(type), tokens);
				tokens.Add("]");
			}
			else
			{
				tokens.Add("{");
				foreach (FieldInfo field in Fields(type))
					Encode(field.GetValue(value), field.FieldType, tokens);
				tokens.Add("}");
			}
		}

		private static object Decode(Type type, string[] tokens, ref int next)
		{
			string token = tokens[next++];
			if (token == "~")
				return null;
			if (type == typeof(string))
				return Unescape(token);
			if (type.IsEnum)
				return Enum.Parse(type, Unescape(token));
			if (type == typeof(DateTime))
				return DateTime.Parse(Unescape(token), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (type == typeof(Guid))
				return Guid.Parse(token);
			if (type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(token, type, CultureInfo.InvariantCulture);
			Type itemType = ItemType(type);
			if (itemType != null)
			{
				if (token != "[")
					throw new FormatException(token);
				System.Collections.IList items = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
				while (tokens[next] != "]")
					items.Add(Decode(itemType, tokens, ref next));
				next++;
				if (!type.IsArray)
					return items;
				Array array = Array.CreateInstance(itemType, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			if (token != "{")
				throw new FormatException(token);
			object value = Activator.CreateInstance(type);
			foreach (FieldInfo field in Fields(type))
				field.SetValue(value, Decode(field.FieldType, tokens, ref next));
			if (tokens[next++] != "}")
				throw new FormatException(type.Name);
			return value;
		}

		private static string Number(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		private static void WriteAttributes(GCJobShape shape, List<string> lines)
		{
			foreach (KeyValuePair<ShapeAttribute, object> value in shape.Attributes.Values)
			{
				if (value.Value != null && !value.Key.ClassType.IsInstanceOfType(value.Value))
					continue;
				List<string> tokens = new List<string> { "\t" + value.Key.Name };
				Encode(value.Value, value.Key.ClassType, tokens);
				lines.Add(string.Join(" ", tokens));
			}
		}

		public static void Write(string fileName, string header, List<GCJobPoint> points, List<GCJobPolyline> polylines)
		{
			List<string> lines = new List<string>();
			if (header != null)
				lines.Add("header " + header);
			foreach (GCJobPoint point in points)
			{
				lines.Add(string.Join(" ", "point", Number(point.Location.x), Number(point.Location.y), Number(point.Location.z)));
				WriteAttributes(point, lines);
			}
			foreach (GCJobPolyline polyline in polylines)
			{
				lines.Add("line");
				for (int i = 0; i < polyline.SegmentCount; i++)
				{
					int first = points.IndexOf(polyline.GetSegment(i).Point1 as GCJobPoint), second = points.IndexOf(polyline.GetSegment(i).Point2 as GCJobPoint);
					if (first >= 0 && second >= 0)
						lines.Add(string.Join(" ", "segment", first, second));
				}
				WriteAttributes(polyline, lines);
			}
			File.WriteAllLines(fileName, lines);
		}

		public static void Read(GCJobDocument job, string fileName, List<GCJobPoint> points, List<GCJobPolyline> polylines, out string header)
		{
			header = null;
			GCJobShape shape = null;
			foreach (string line in File.ReadAllLines(fileName))
			{
				string[] tokens = line.Trim().Split(' ');
				if (tokens[0] == "header")
					header = line.Substring("header ".Length);
				else if (tokens[0] == "point")
					points.Add((GCJobPoint)(shape = new GCJobPoint(job, new NLLocation(double.Parse(tokens[1], CultureInfo.InvariantCulture), double.Parse(tokens[2], CultureInfo.InvariantCulture), double.Parse(tokens[3], CultureInfo.InvariantCulture)))));
				else if (tokens[0] == "line")
					polylines.Add((GCJobPolyline)(shape = new GCJobPolyline(job)));
				else if (tokens[0] == "segment")
					((GCJobPolyline)shape).AddSegment(new GCJobLineSegment(points[int.Parse(tokens[1], CultureInfo.InvariantCulture)], points[int.Parse(tokens[2], CultureInfo.InvariantCulture)]));
				else if (tokens[0].Length > 0)
				{
					ShapeAttribute attribute;
					if (!(shape is GCJobPolyline && s_LineAttributes.TryGetValue(tokens[0], out attribute)) && !s_PointAttributes.TryGetValue(tokens[0], out attribute))
						throw new FormatException(tokens[0]);
					int next = 1;
					shape.Attributes[attribute] = Decode(attribute.ClassType, tokens, ref next);
				}
			}
		}
	}
}

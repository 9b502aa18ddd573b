// Stand-in for the host's job point records (Brimeto.SCS900.Framework.Data): the attributes that a
// saved point carries (record type, raw measurements, device, design, reference line, work order)
// and their plain record structures.
using System;
using Brimeto.SCS900.Data.JobData;

namespace Brimeto.SCS900.Framework.Data
{
	public static partial class PointAttributes
	{
		public static readonly ShapeAttribute TsReptitionShotList = new ShapeAttribute("TsReptitionShotList", typeof(System.Collections.Generic.List<JOB_REPETITION_SHOT>));
		public static readonly ShapeAttribute TsDRTargetOffset = new ShapeAttribute("TsDRTargetOffset", typeof(JOB_DRTARGET_OFFSET));
		public static readonly ShapeAttribute TSTargetInfo = new ShapeAttribute("TSTargetInfo", typeof(JOB_POINT_TARGET_INFO));
		public static readonly ShapeAttribute TSInfo = new ShapeAttribute("TSInfo", typeof(JOB_TOTAL_STATION_INFO));
		public static readonly ShapeAttribute TiltData = new ShapeAttribute("TiltData", typeof(JOB_TILT_DATA));
		public static readonly ShapeAttribute InsData = new ShapeAttribute("InsData", typeof(JOB_INS_DATA));
		public static readonly ShapeAttribute GPSTime = new ShapeAttribute("GPSTime", typeof(JOB_GPS_TIME_DATA));
		public static readonly ShapeAttribute ReceiverInfo = new ShapeAttribute("ReceiverInfo", typeof(JOB_RECEIVER_INFO));
		public static readonly ShapeAttribute BenchMyRoverOffset = new ShapeAttribute("BenchMyRoverOffset", typeof(JOB_BENCHMYROVER_OFFSET));
		public static readonly ShapeAttribute ControllerInfo = new ShapeAttribute("ControllerInfo", typeof(JOB_CONTROLLER_INFO));
		public static readonly ShapeAttribute DesignSurfaceInfo = new ShapeAttribute("DesignSurfaceInfo", typeof(JOB_DESIGN_SURFACE_INFO));
		public static readonly ShapeAttribute ReferenceLineInfo = new ShapeAttribute("ReferenceLineInfo", typeof(JOB_REFERENCE_LINE_INFO));
		public static readonly ShapeAttribute MeasuredStationOffset = new ShapeAttribute("MeasuredStationOffset", typeof(JOB_STATIONOFFSET));
		public static readonly ShapeAttribute CutFillTolerances = new ShapeAttribute("CutFillTolerances", typeof(JOB_CUTFILL_TOLERANCE));
		public static readonly ShapeAttribute ThicknessInfo = new ShapeAttribute("ThicknessInfo", typeof(double));
		public static readonly ShapeAttribute WorkOrderInfo = new ShapeAttribute("WorkOrderInfo", typeof(JOB_WORKORDER_INFO));
		public static readonly ShapeAttribute OffsetInfo = new ShapeAttribute("OffsetInfo", typeof(JOB_OFFSET_INFO));
		public static readonly ShapeAttribute InspectionResultGroup = new ShapeAttribute("InspectionResultGroup", typeof(JOB_INSPECTION_RESULT_GROUP));
		public static readonly ShapeAttribute CustomFields = new ShapeAttribute("CustomFields", typeof(string[]));
		public static readonly ShapeAttribute Curve = new ShapeAttribute("Curve", typeof(bool));
		public static readonly ShapeAttribute DesignStationOffset = new ShapeAttribute("DesignStationOffset", typeof(JOB_STATIONOFFSET));
		public static readonly ShapeAttribute UtilityLocatorData = new ShapeAttribute("UtilityLocatorData", typeof(JOB_UTILITY_LOCATOR_DATA));
		public static readonly ShapeAttribute RoadFeature = new ShapeAttribute("RoadFeature", typeof(JOB_ROADWAY_FEATURE));
	}

	/// <summary>A time as its parts, in local time.</summary>
	public struct SYSTEMTIME
	{
		public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;

		public DateTime ToDateTime()
		{
			return new DateTime(wYear, wMonth, wDay, wHour, wMinute, wSecond, wMilliseconds);
		}

		public SYSTEMTIME(DateTime time)
		{
			wYear = (ushort)time.Year;
			wMonth = (ushort)time.Month;
			wDayOfWeek = (ushort)time.DayOfWeek;
			wDay = (ushort)time.Day;
			wHour = (ushort)time.Hour;
			wMinute = (ushort)time.Minute;
			wSecond = (ushort)time.Second;
			wMilliseconds = (ushort)time.Millisecond;
		}
	}

	public enum jobReportTolerance
	{
		InTolerance, LowOutOfTolerance, HighOutOfTolerance,
		OK = InTolerance, LOW = LowOutOfTolerance, HIGH = HighOutOfTolerance, DEFAULT
	}

	/// <summary>Target kinds of a record, numbered as the host's prism types (PrismTypes): a custom prism is "other".</summary>
	public enum jobPrismType
	{
		PRISM, OTHER
	}

	public enum jobDesignOffsetType
	{
		Vertical, Perpendicular,
		VERTICAL = Vertical, RADIAL = Perpendicular
	}

	public enum jobReferenceLineType
	{
		SurfaceLine, Alignment
	}

	public struct JOB_DRTARGET_OFFSET
	{
		public double dOffset;
	}

	public struct JOB_POINT_TARGET_INFO
	{
		public double dTargetHeight, dPrismConstant, dPrismOffset;
		public jobPrismType ePrismType;
		public string wzCustomPrismName;
	}

	public struct JOB_TOTAL_STATION_INFO
	{
		public string wzSerialNumber, wzModel, wzFirmwareVersion, wzVertAngleAccuracy, wzHorzAngleAccuracy;
		public double dInstrumentHeight;
	}

	public struct JOB_TILT_DATA
	{
		public double dTiltAngleInRadians, dTiltErrorInMeters, dTiltToleranceInMeters;
	}

	public struct JOB_INS_DATA
	{
		public int ImuStatus, GpsSignalQualityIndicator;
		public bool IsDynamicMode;
	}

	public struct JOB_GPS_TIME_DATA
	{
		public SYSTEMTIME gpsTime;
	}

	public struct JOB_RECEIVER_INFO
	{
		public string wzModel, wzSerialNumber, wzFirmwareVersion;
	}

	public struct JOB_BENCHMYROVER_OFFSET
	{
		public double dNorthingOffset, dEastingOffset, dElevationOffset;
	}

	public struct JOB_CONTROLLER_INFO
	{
		public string wzControllerDeviceId;
	}

	public struct JOB_DESIGN_SURFACE_INFO
	{
		public string wzDesignName;
		public double dDesignOffset;
		public jobDesignOffsetType eDesignOffsetType;
	}

	public struct JOB_REFERENCE_LINE_INFO
	{
		public string wzLineName;
		public jobReferenceLineType eLineType;
	}

	/// <summary>The station and offset (negative to the left) of a point from the reference line.</summary>
	public struct JOB_STATIONOFFSET
	{
		public double dStation, dOffset;
	}

	public struct JOB_CUTFILL_TOLERANCE
	{
		public double dHighTolerance, dLowTolerance;
		public jobReportTolerance eTolerance;
	}

	public struct JOB_WORKORDER_INFO
	{
		public string wzWOName;
	}

	/// <summary>The offset a point was measured with (handed in by the offset measurements).</summary>
	public struct JOB_OFFSET_INFO
	{
		public jobOffsetDir eOffsetDir;
		public double dHOffset, dVOffset;

		/// <summary>The point the offset was measured from.</summary>
		public double dSourceNorthing, dSourceEasting, dSourceElevation;
	}

	public enum jobOffsetDir
	{
		LEFT, RIGHT, ABOVE, BELOW
	}

	/// <summary>What a utility locator measured at a point (handed in by the locator).</summary>
	public struct JOB_UTILITY_LOCATOR_DATA
	{
		public double dDepth, dFaultFindSignal, dLocateCurrent, dPhase, dSignalStrength, dGain, dFrequencyInHz;
		public int iCurrentDirection, iMode, iFileIndex;
		public bool bAdjustedElevation;
	}

	/// <summary>The road feature a point was staked to (handed in by the road stakeout).</summary>
	public struct JOB_ROADWAY_FEATURE
	{
		public string wzFeatureName;
		public double dFeatureElv, dHorzOffset, dVertOffset;
	}

	/// <summary>The inspection results a point was checked with (handed in by the inspections).</summary>
	public struct JOB_INSPECTION_RESULT_GROUP
	{
	}
}

namespace Brimeto.SCS900.Framework.Data
{
	using System.Collections.Generic;

	/// <summary>The fields that extension modules add to a measured point: none without such modules.</summary>
	public class CustomFields
	{
		private readonly List<string> m_Values = new List<string>();

		public int FieldCount
		{
			get { return m_Values.Count; }
		}

		public string[] GetFieldValues()
		{
			return m_Values.ToArray();
		}
	}
}

// Stand-in for the host's position types (Brimeto.SCS900.Framework.Position): the measure modes a
// workflow is started for, and the total-station target (prism) types.
namespace Brimeto.SCS900.Framework.Position
{
	public enum MEASUREMODE
	{
		MODE_STANDARD_WALK = 1,
		MODE_CONTINUOUSWALK_AVERAGE,
		MODE_INSTANT_VEHICLE,
		MM_WALKING = MODE_STANDARD_WALK,
		MM_VEHICLE = MODE_CONTINUOUSWALK_AVERAGE,
		MM_CG_DYNAMIC_VEHICLE = MODE_INSTANT_VEHICLE,
		Static_GPS,
		Walking_GPS,
		Driving_GPS,
		DrivingManual_GPS,
		Occupation,
		Autopoint, DR_AVERAGE, DR_FAST, DR_STANDARD, DirectReflex, DirectReflexAveraging, GP1200_CS35_RFRL_ANB_MODE, GP1200_CS35_RFRL_MODE, IR_STANDARD, MEASUREMODE_NONE, MODE_DR, MODE_LDR, MODE_STANDARD, Normal, Prism, Remote, SCAN_SINGLE_SHOT, SETTING_OUT, STANDARD, STANDARD_MODE, SURVEY_NOPRISM, Standard, TPS, TRACKING
	}

	public enum PrismTypes
	{
		Prism,
		CUSTOMPRISM,
		ANTTI22, ActiveTarget, ActiveTarget360, ActiveTargetLongRange, ActiveTrack, ActiveTrack360, BluetoothHuS1, CIRCULAR_PRISM, Ccs1, CookieCutter, Detail, DirectReflex, GMP111, GrZ1, LeicaTrackerSphereReflector, LowProfileTiltTarget, MT900Target, MTPrism, MachineControlTarget_EX, MachineControlTarget_LR, ManualTiltTarget, Mini360, Mini360Collinear, MultiTrack, MultiTrackTarget, NoPrism, None, OtherConstantType, PG1, Prism360, Prism360Deg, R7360, RBPrism, ROUND_MINI, ReflectiveTape, Reflectorless, ReflectorlessPrism, Robot, Robot360, Robotic, Round, RoundPrism360, SR20, SR20Latest, SURVEY_POLE, Sensor, Sokkia_Omni, Standard, StructureSensor, TileCableBucket, Tsc3, USER_PRISM, VA360, VA810, VAFrame,
		CUSTOM_PRISM = CUSTOMPRISM
	}
}

namespace Brimeto.SCS900.Framework.Position
{
	using System;
	using System.Collections.Generic;

	public enum DeviceDataType
	{
		DEVICE_DATA_TS, DEVICE_DATA_GPS
	}

	/// <summary>What a device measured for a point.</summary>
	public interface IDeviceData
	{
		DeviceDataType GetDataType();
	}

	/// <summary>A total-station shot: horizontal angle, zenith angle (radians) and slope distance.</summary>
	public struct TSShotData
	{
		public double m_dRawAngleRight;
		public double m_dRawZenithAngle;
		public double m_dRawSlopeDistance;
		public bool m_bIsInDRMode;
		public DateTime m_shotTimeInUTC;
	}

	/// <summary>One of the shots of a repeated measurement, with its deviations from their mean.</summary>
	public class TsRepetitionShot
	{
		public TSShotData m_shotData;
		public double m_dErrorHA, m_dErrorVA, m_dErrorSD;
	}

	/// <summary>What a total station measured: its shot, and the repeated shots when it took several.</summary>
	public class TsDeviceData : IDeviceData
	{
		public TsDeviceData(TSShotData shotData)
		{
			ShotData = shotData;
		}

		public TSShotData ShotData { get; private set; }
		public List<TsRepetitionShot> RepShotList { get; set; }

		public DeviceDataType GetDataType()
		{
			return DeviceDataType.DEVICE_DATA_TS;
		}
	}

	/// <summary>A GNSS position: latitude, longitude (degrees), height, their precisions, DOPs and GPS time.</summary>
	public struct GpsPositionData
	{
		public double m_dLat, m_dLng, m_dHt, m_dHRms, m_dVRms, m_dHdop, m_dVdop, m_dPdop;
		public int m_iGpsWeek;
		public long m_lGpsTime;
		public uint m_uTickCount;
		public int SolutionType;
	}

	/// <summary>What a GNSS receiver measured.</summary>
	public class GpsDeviceData : IDeviceData
	{
		public GpsPositionData GPSData;

		public DeviceDataType GetDataType()
		{
			return DeviceDataType.DEVICE_DATA_GPS;
		}
	}
}

namespace Brimeto.SCS900.Framework.Position
{
	/// <summary>What an instrument can do.</summary>
	public enum InstrumentCapabilities
	{
		ACCEPTS_NON_PRISM_REMOVABLE_LASER_POINTER, CAPEABLE_WIRELESS_STRUCTURESENSOR, DR_MODE, MD, RLC, SXMultiSensor, USING_DR_FOR_LASER_RANGING, WEAKSIGNAL_MODE
	}
}

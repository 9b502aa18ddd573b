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
		Occupation
	}

	public enum PrismTypes
	{
		Prism,
		CUSTOMPRISM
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

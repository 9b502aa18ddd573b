// Stand-in for the host's GNSS receiver driver (Brimeto.SCS900.Driver.GPS): no receiver is
// connected, so the calls that set up a receiver do nothing.
using System;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Position;

namespace Brimeto.SCS900.Driver.GPS
{
	public class GPSInterface
	{
		public static readonly GPSInterface TheReceivers = new GPSInterface();

		/// <summary>Where the map was last tapped (or centred): the position reported without a fix.</summary>
		public Brimeto.Notelib.NLLocation MouseClickedPosition { get; private set; }

		public void UpdateMouseClickedPosition(Brimeto.Notelib.NLLocation location)
		{
			MouseClickedPosition = location;
		}

		public bool IsReceiverConnected()
		{
			return false;
		}

		/// <summary>No receiver is connected to restart.</summary>
		public void ResetReceiver()
		{
		}

		public bool IsCurrentReceiverRocky()
		{
			return false;
		}

		public bool IsCurrentReceiverTennisball()
		{
			return false;
		}

		/// <summary>No receiver is connected to take the height.</summary>
		public void SetRoverAntennaHeight(double height, MEASUREMODE measureMode)
		{
		}

		public enum INSstate
		{
			INSINTERFACE_STATE_INACTIVE, INSINTERFACE_STATE_ACTIVE
		}

		/// <summary>The state of a receiver's inertial tilt sensor.</summary>
		public struct InsTiltState
		{
			public int insIMUstatus;
			public int insGPSquality;
		}

		/// <summary>No receiver: no simulated one either.</summary>
		public bool IsFakeGPS
		{
			get { return false; }
		}

		/// <summary>No receiver, so no base set up anywhere.</summary>
		public bool UsingBaseAnywhere
		{
			get { return false; }
		}

		public bool DoesReceiverSupportElectronicBubble()
		{
			return false;
		}

		public bool HasDynamicTiltOption()
		{
			return false;
		}

		public InsTiltState TiltState
		{
			get { return new InsTiltState(); }
		}

		public INSstate INSenabled()
		{
			return INSstate.INSINTERFACE_STATE_INACTIVE;
		}

		/// <summary>No receiver is connected to tell about.</summary>
		public void GetReceiverInfo(ref GpsAPIWrapper.RTK_RECEIVERINFO info)
		{
		}

		/// <summary>GPS time (week, milliseconds into it) as UTC: GPS time runs 18 leap seconds ahead.</summary>
		public DateTime ConvertGPStimetoUTC(int week, long milliseconds)
		{
			return new DateTime(1980, 1, 6, 0, 0, 0, DateTimeKind.Utc).AddDays(7.0 * week).AddMilliseconds(milliseconds).AddSeconds(-18);
		}

		/// <summary>A receiver's solution counts as survey precision: the stand-in tells no solution kinds apart.</summary>
		public jobPrecisionType GetPrecisionType(int solutionType)
		{
			return jobPrecisionType.SURVEY;
		}
	}

	public class GpsAPIWrapper
	{
		public struct RTK_RECEIVERINFO
		{
			public string strSerialNumber;
			public string strModelName;
			public string strFirmwareVersion;
		}
	}
}

namespace Brimeto.SCS900.Driver.GPS.Workflows.Tilt
{
	/// <summary>The tilt of the receiver's pole, from its sensor: none measured without a receiver.</summary>
	public static class GnssSensorTiltState
	{
		public static double TiltAngleInRadians
		{
			get { return 0.0; }
		}

		public static double TiltErrorInMeters
		{
			get { return 0.0; }
		}

		/// <summary>The angle in decimal degrees.</summary>
		public static double RadToDecimalAngle(double radians, bool withUnits, bool edit)
		{
			return radians * 180.0 / System.Math.PI;
		}
	}
}

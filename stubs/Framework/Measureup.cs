// Stand-ins for the host parts that the module's machine measure-up uses: the settings its params are
// kept in (ISettings); the instrument's target and mode settings (no instrument is connected: the
// target type set is kept, the rest changes nothing) and its working out of a measured point from a shot;
// the averaging settings panel and the instrument's target, prism and calibration workflows (panels
// with nothing to set); the on-screen keyboard (none); the host's constants the measure-up names
// (hidden texts stay empty).
namespace Brimeto.SCS900.Framework.Settings
{
	/// <summary>Settings that params are kept in (ArgSettings).</summary>
	public interface ISettings
	{
	}
}

namespace Brimeto.SCS900.Driver.Instrument
{
	using System;
	using Brimeto.Notelib;
	using Brimeto.SCS900.Framework.Position;

	public partial class InstrumentsInterface
	{
		/// <summary>How the instrument searches for and tracks its target.</summary>
		public enum PrismModes
		{
			ACQUIRE_RIGHT_PRISM, ANY, Active, Active360, ActiveLongRange, ActiveTarget, ActiveTarget360, ActiveTrack, Antti22, CLEAR_TARGET, CyclopsMode, DEFAULT, DETAIL, DefaultMode, Frame, Mini360, Mini360Collinear, MultiTrack, New360LatestMode, New360Mode, NoPrism, PCH115, Passive, Prism, Prism360, PrismLeica, SemiActive, Standard, TARGET_CROSS_HAIRS, TARGET_DEFAULT, TrackerMode
		}

		/// <summary>The instrument's station: where it stands.</summary>
		public class Station
		{
			public NLLocation Location { get; set; }
		}

		private PrismTypes m_PrismType;

		/// <summary>The shot the instrument took last.</summary>
		public TSShotData LastShot { get; set; }

		public void SetCurrentPrismType(PrismTypes prismType)
		{
			m_PrismType = prismType;
		}

		public PrismTypes GetCurrentPrismType()
		{
			return m_PrismType;
		}

		/// <summary>No station is set up: the instrument stands at the origin.</summary>
		public bool StationSetupValid
		{
			get { return false; }
		}

		public Station CurrentStation
		{
			get { return new Station { Location = NLLocation.Get3dZeroLocation() }; }
		}

		/// <summary>The point a shot from the station measured, the target height below the target, to the micrometre.</summary>
		public NLLocation CalculateNextPtFromShot(NLLocation station, TSShotData shot, double targetHeight)
		{
			double horizontal = shot.m_dRawSlopeDistance * Math.Sin(shot.m_dRawZenithAngle);
			return new NLLocation(Math.Round(station.x + horizontal * Math.Sin(shot.m_dRawAngleRight), 6), Math.Round(station.y + horizontal * Math.Cos(shot.m_dRawAngleRight), 6),
				Math.Round(station.z + shot.m_dRawSlopeDistance * Math.Cos(shot.m_dRawZenithAngle) - targetHeight, 6));
		}

		/// <summary>The shot's distances are worked out from its raw angles and distance where they are used.</summary>
		public void ComputeHdVd(ref TSShotData shot)
		{
		}

		/// <summary>No instrument: it can do nothing.</summary>
		public bool IsInstrumentCapable(InstrumentCapabilities capability)
		{
			return false;
		}

		// The settings below go to the instrument; none is connected to take them.
		public void SetInstrumentMode(MEASUREMODE mode)
		{
		}

		public void SetTargetId(int targetId, PrismModes mode)
		{
		}

		public void SetMeasureMode(bool DRMode, PrismModes mode, int searchMode)
		{
		}

		public void SetLaserPointerState(bool state)
		{
		}

		public void SetDRMode(bool state)
		{
		}

		public void SetAutolock(bool on)
		{
		}

		public void SetInstrumentPrismConstant(double constant)
		{
		}

		public void SetWeakSignalMode(bool on)
		{
		}

		public void SetDRSettings(double minimumDistance, double maximumDistance, double standardDeviation)
		{
		}
	}
}

namespace Brimeto.Notelib
{
	using System;

	public partial class NLLocation
	{
		public static NLLocation Get3dZeroLocation()
		{
			return new NLLocation(0.0, 0.0, 0.0);
		}

		/// <summary>The 3D distance to the other location; false when either is not 3D.</summary>
		public bool SlopeDistance(NLLocation other, out double distance)
		{
			distance = 0.0;
			if (!Is3d() || !other.Is3d())
				return false;
			distance = Math.Sqrt((other.x - x) * (other.x - x) + (other.y - y) * (other.y - y) + (other.z - z) * (other.z - z));
			return true;
		}

		/// <summary>The grid azimuth (from north, clockwise, radians) to the other location.</summary>
		public double Azimuth(NLLocation other)
		{
			return NLMath.Mod2PI(Math.Atan2(other.x - x, other.y - y));
		}

		public double DotProduct(NLLocation other)
		{
			return x * other.x + y * other.y + z * other.z;
		}

		public NLLocation CrossProduct(NLLocation other)
		{
			return new NLLocation(y * other.z - z * other.y, z * other.x - x * other.z, x * other.y - y * other.x);
		}
	}
}

namespace Brimeto.Notelib
{
	using System;

	public static partial class NLMath
	{
		/// <summary>True when the angles (radians) differ by less than the tolerance, either way round.</summary>
		public static bool IsSameAngle(double angle1, double angle2, double tolerance)
		{
			double difference = Mod2PI(angle1 - angle2);
			return difference < tolerance || 2 * Math.PI - difference < tolerance;
		}
	}
}

namespace Brimeto.SCS900.Framework.Workflow
{
	/// <summary>The host's hidden texts (emptied, as the module's own are).</summary>
	public static class GCConst
	{
		public const string DktcmYikgj = "";
	}

	/// <summary>The instrument client's log messages; a format shows its arguments in brackets.</summary>
	public static class TsClient
	{
		public static class LoggerMessages
		{
			public const string ComboBoxError = "ComboBoxError({0}, {1})";
		}
	}

	/// <summary>
	/// The host's averaging settings panel of the total station's measuring: the stand-in instrument's
	/// averaging takes one shot, so it has nothing to set.
	/// </summary>
	public class AveragingModeSettingsTask : WorkflowPanelTask
	{
		public AveragingModeSettingsTask(IWorkflowArgs args, bool inWizard) : base(args)
		{
		}
	}

	/// <summary>The on-screen keyboard (SOFT_KBD_WORKFLOW): the console's fields are typed into, so it shows nothing.</summary>
	public class SoftKeyboardWorkflow : IWorkflow
	{
		public SoftKeyboardWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public bool Execute()
		{
			return true;
		}
	}

	/// <summary>
	/// The instrument's target, prism, direct-reflex and calibration workflows: no instrument is
	/// connected, so each is a panel with nothing to set ("next" accepts, "cancel" cancels).
	/// </summary>
	public class InstrumentTargetWorkflow : HostWorkflow
	{
		public InstrumentTargetWorkflow(IWorkflowArgs args) : base(args)
		{
		}
	}
}

using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The GNSS receiver settings last used: the antenna heights when walking and driving, and the
	/// quick release and pole mount.
	/// </summary>
	public class ConnectGPSArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(ConnectGPSArgs) + ".";

		public static readonly Param LastAntennaHeight = new Param(Name + nameof(LastAntennaHeight), 2.0, m_dbleFormatter);
		public static readonly Param LastStaticAntennaHeight = new Param(Name + nameof(LastStaticAntennaHeight), NLConstants.MissingDoubleValue, m_dbleFormatter);
		public static readonly Param LastWalkingAntennaHeight = new Param(Name + nameof(LastWalkingAntennaHeight), 2.0, m_dbleFormatter);
		public static readonly Param LastDrivingAntennaHeight = new Param(Name + nameof(LastDrivingAntennaHeight), 2.0, m_dbleFormatter);
		public static readonly Param LastUseQuickRelease = new Param(Name + nameof(LastUseQuickRelease), 0);
		public static readonly Param LastUsePoleMount = new Param(Name + nameof(LastUsePoleMount), 0);
	}
}

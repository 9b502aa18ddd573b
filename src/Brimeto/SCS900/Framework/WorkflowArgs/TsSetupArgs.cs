using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The total station settings last used: the target heights when walking, on a vehicle and when
	/// averaging, the weak-signal mode and the direct-reflex settings.
	/// </summary>
	public class TsSetupArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(TsSetupArgs) + ".";

		public static readonly Param LastWalkingTargetHt = new Param(Name + nameof(LastWalkingTargetHt), 2.0, m_dbleFormatter);
		public static readonly Param LastVehicleTargetHt = new Param(Name + nameof(LastVehicleTargetHt), 2.0, m_dbleFormatter);
		public static readonly Param LastHI = new Param(Name + nameof(LastHI), 0.0, m_dbleFormatter);
		/// <summary>The target height of an averaged measurement.</summary>
		public static readonly Param LastAveragingModeHt = new Param(Name + nameof(LastAveragingModeHt), 0.0, m_dbleFormatter);
		public static readonly Param UseWeakSignal = new Param(Name + nameof(UseWeakSignal), false);
		/// <summary>The direct-reflex settings: the shortest and longest distance and the standard deviation accepted.</summary>
		public static readonly Param LastDrMinDist = new Param(Name + nameof(LastDrMinDist), 0.0, m_dbleFormatter);
		public static readonly Param LastDrMaxDist = new Param(Name + nameof(LastDrMaxDist), 0.0, m_dbleFormatter);
		public static readonly Param LastDrStdDev = new Param(Name + nameof(LastDrStdDev), 0.0, m_dbleFormatter);
	}
}

using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The total station settings last used: the target heights when walking and on a vehicle.
	/// </summary>
	public class TsSetupArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(TsSetupArgs) + ".";

		public static readonly Param LastWalkingTargetHt = new Param(Name + nameof(LastWalkingTargetHt), 2.0, m_dbleFormatter);
		public static readonly Param LastVehicleTargetHt = new Param(Name + nameof(LastVehicleTargetHt), 2.0, m_dbleFormatter);
		public static readonly Param LastHI = new Param(Name + nameof(LastHI), 0.0, m_dbleFormatter);
	}
}

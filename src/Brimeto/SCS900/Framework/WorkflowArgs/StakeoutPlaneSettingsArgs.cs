using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The plane stakeout settings: the offset from the plane (signed, below is negative) and its
	/// type.
	/// </summary>
	public class StakeoutPlaneSettingsArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(StakeoutPlaneSettingsArgs) + ".";

		public static readonly Param PlaneOffsetValue = new Param(Name + nameof(PlaneOffsetValue), 0.0, m_dbleFormatter);
		public static readonly Param PlaneOffsetType = new Param(Name + nameof(PlaneOffsetType), 0);
	}
}

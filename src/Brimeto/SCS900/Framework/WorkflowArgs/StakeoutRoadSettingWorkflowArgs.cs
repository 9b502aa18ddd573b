using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The road stakeout settings that the measurement settings also set: whether the measurement
	/// offset option is on, and whether a new point takes its code (else its name) first.
	/// </summary>
	public class StakeoutRoadSettingWorkflowArgs : BaseWorkflowArgs
	{
		private const string Name = nameof(StakeoutRoadSettingWorkflowArgs) + ".";

		public static readonly Param RoadIsMeasurementOffsetOptionEnabled = new Param(Name + nameof(RoadIsMeasurementOffsetOptionEnabled), 0);
		public static readonly Param RoadDefaultPointInput = new Param(Name + nameof(RoadDefaultPointInput), 0);
	}
}

// Stand-ins for the host's workflows that the settings panels' buttons start and the module does not
// hold: the help on the cut/fill display intervals, the target height's settings and the stake
// marking's diagrams. Each is a panel with its name and nothing to set: "next" accepts, "cancel"
// cancels.
namespace Brimeto.SCS900.Framework.Workflow
{
	/// <summary>WORKFLOW_TYPE.MEAS_INTERVALS_HELP.</summary>
	public class MeasureIntervalsHelpWorkflow : HostWorkflow
	{
		public MeasureIntervalsHelpWorkflow(IWorkflowArgs args) : base(args)
		{
		}
	}

	/// <summary>WORKFLOW_TYPE.WF_TARGET_HEIGHT.</summary>
	public class TargetHeightWorkflow : HostWorkflow
	{
		public TargetHeightWorkflow(IWorkflowArgs args) : base(args)
		{
		}
	}

	/// <summary>WORKFLOW_TYPE.WF_SHOW_STAKE_MARKING_DIAGRAM and WF_SETTING_STAKE_MARKING_PARAMETERS.</summary>
	public class StakeMarkingDiagramWorkflow : HostWorkflow
	{
		public StakeMarkingDiagramWorkflow(IWorkflowArgs args) : base(args)
		{
		}
	}
}

// Stand-ins for the host's workflows that the module's tap-and-hold starts but does not hold: the
// general report (of a tapped location or line) and the point manager's point information. Each is a
// panel with its name and nothing to set: "next" accepts, "cancel" cancels.
using Brimeto.Notelib;

namespace Brimeto.SCS900.Framework.Workflow
{
	public abstract class HostWorkflow : SingleTaskWorkflow
	{
		private class NothingToSet : WorkflowPanelTask
		{
			public NothingToSet(IWorkflowArgs args) : base(args)
			{
			}
		}

		protected HostWorkflow(IWorkflowArgs args) : base(args, new NothingToSet(args))
		{
		}
	}

	/// <summary>WORKFLOW_TYPE.GeneralReport.</summary>
	public class GeneralReportWorkflow : HostWorkflow
	{
		public GeneralReportWorkflow(IWorkflowArgs args) : base(args)
		{
		}
	}

	/// <summary>WORKFLOW_TYPE.PointManager.</summary>
	public class PointManagerWorkflow : HostWorkflow
	{
		public PointManagerWorkflow(IWorkflowArgs args) : base(args)
		{
		}
	}
}

/*
 * Builds the save-line workflow from three panels. The name panel starts it, a link leads to the
 * surface panel, and a second link leads to the line type panel, which is marked as final. All
 * three panels share the same Args object.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class AddLineToDBWorkflow : DataPanelBasedWorkflow
	{
		public override NLSmartString WorkflowName
		{
			get { return SCS900Strings.Workflow_SaveLine; }			
		}

		public AddLineToDBWorkflow(IWorkflowArgs args) : base(args)
		{
			// ---------------------------- Base Panel Tasks -----------------------
			LineNamePanelTask baseTask = new LineNamePanelTask(Args);
			SurfaceLinePanelTask panel2Task = new SurfaceLinePanelTask(Args);

			// ---------------------------- Define Final Task and Task Links --------------------
			LineTypePanelTask finalTask = new LineTypePanelTask(Args);

			// ---------------------------- Add Initial Tasks -----------------------
			AddInitialTask(baseTask);

			// ---------------------------- Add Task Links ----------------------
			AddTaskLink(baseTask, panel2Task);
			AddTaskLink(panel2Task, finalTask);

			// ------------------------- Set the Final Task -----------------
			SetFinalTask(finalTask);
		}

		/// <summary>
		/// Acceptance adds nothing beyond the base workflow.
		/// </summary>
		protected override bool OnWorkflowAccept()
		{
			return base.OnWorkflowAccept();
		}
	}
}

/*
 * Runs the active line selection as a one-step workflow in a transparent window with an empty
 * name. On accept, it copies the alignment found by its task into the shared
 * MapSelectActiveLineArgs, so the caller reads the result from the same args object it passed in.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement.Workflows
{
    public class MapSelectActiveLineWorkflow : PanelBasedWorkflow
    {
        /// <summary>
        /// Kept after construction so that accept can read the selected alignment.
        /// </summary>
        private MapSelectActiveLineTask lineTask;

        public override NLSmartString WorkflowName => NLSmartString.Empty;

        public override bool IsTransparentWindow => true;

        public MapSelectActiveLineWorkflow(IWorkflowArgs args)
          : base(args)
        {
            lineTask = new MapSelectActiveLineTask(Args);
            this.AddInitialTask(lineTask);
            this.SetFinalTask(lineTask);
        }

        protected override bool OnWorkflowAccept()
        {
            // If the base accept refuses, the args are left unchanged and the refusal is passed
            // on.
            if (!base.OnWorkflowAccept())
                return false;
            ((MapSelectActiveLineArgs)Args).SelectedAlignment = lineTask.SelectedAlignment;
            return true;
        }

        /// <summary>
        /// Overrides the base handler with an empty body, so the right function key does nothing
        /// here.
        /// </summary>
        protected override void OnRightfunctionKey(object sender, System.EventArgs args)
        {
        }
    }
}

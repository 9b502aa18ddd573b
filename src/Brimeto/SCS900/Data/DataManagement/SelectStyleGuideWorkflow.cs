/*
 * Wraps the style guide selection in a one-panel workflow. The constructor registers a single
 * SelectStyleGuideTask as both its first and its last task, so finishing that task finishes the
 * workflow. The init, cancel, accept and cleanup hooks add nothing to the base behaviour.
 */
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SelectStyleGuideWorkflow : DataPanelBasedWorkflow
    {
        public override NLSmartString WorkflowName
        {
            get
            {
                return SCS900Strings.Workflow_ImportPointFile;
            }
        }

        public SelectStyleGuideWorkflow(IWorkflowArgs args) :
                    base(args)
        {
            SelectStyleGuideTask styleGuideTask = new SelectStyleGuideTask(Args);

            // The same instance is passed to both calls.
            AddInitialTask(styleGuideTask);
            SetFinalTask(styleGuideTask);
        }

        protected override bool OnInit()
        {
            return true;
        }

        protected override bool OnWorkflowCancel()
        {
            return base.OnWorkflowCancel();
        }

        protected override bool OnWorkflowAccept()
        {
            return base.OnWorkflowAccept();
        }

        protected override void OnCleanUp()
        {
            base.OnCleanUp();
        }
    }
}

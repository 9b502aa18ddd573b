/*
 * Defines the save-surface settings workflow, whose single options task serves as both its first
 * and its last step. When the framework asks for the final command, the workflow wraps that task
 * in a SaveSurfaceCommand.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SaveSurfaceWorkflow : DataPanelBasedWorkflow
    {
        public override NLSmartString WorkflowName => SCS900Strings.Workflow_SaveSurfaceSettings;

        protected override WorkflowCommand OnCreateFinalCommand(WorkflowPanelTask task)
        {
            return new SaveSurfaceCommand(task);
        }

        public SaveSurfaceWorkflow(IWorkflowArgs args)
          : base(args)
        {
            // The task built from the workflow's Args is registered as both initial and final, so
            // the workflow has one step.
            SaveSurfaceOptionsTask optionsTask = new SaveSurfaceOptionsTask(Args);
            this.AddInitialTask(optionsTask);
            this.SetFinalTask(optionsTask);
        }

        /// <summary>
        /// Cancel and accept only defer to the base class.
        /// </summary>
        protected override bool OnWorkflowCancel() => base.OnWorkflowCancel();

        protected override bool OnWorkflowAccept() => base.OnWorkflowAccept();
    }
}

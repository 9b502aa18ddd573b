/*
 * Runs the edit-point panel as a one-task workflow. The same EditPointDataTask is both the initial
 * and the final task, and accepting the workflow adds nothing beyond that task's own validation.
 */
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Resources;
using Brimeto.Notelib;

namespace Brimeto.SCS900.FeatureSet
{
    public class EditPointDataWorkflow : DataPanelBasedWorkflow
    {
        protected EditPointDataTask m_InputTask;

        public override NLSmartString WorkflowName
        {
            get { return SCS900Strings.Workflow_EditData; }
        }

        public EditPointDataWorkflow(IWorkflowArgs args)
            : base(args)
        {
            m_InputTask = new EditPointDataTask(args);
            AddInitialTask(m_InputTask);
            SetFinalTask(m_InputTask);
        }

        protected override bool OnWorkflowAccept()
        {
            return true;
        }
    }
}

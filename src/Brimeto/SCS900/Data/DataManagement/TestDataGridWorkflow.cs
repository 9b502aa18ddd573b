/*
 * Single-task workflow that pairs a TestDataGridTask panel with a TestCommand as its initial
 * command, both built from the same arguments.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Workflow.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement {
    public class TestDataGridWorkflow : DataBaseSingleTaskWorkflow {
        protected override WorkflowCommand OnCreateInitialCommand(WorkflowPanelTask task) {
            return new TestCommand(task);
        }

        public TestDataGridWorkflow(IWorkflowArgs args)
            : base(args, new TestDataGridTask(args)) {
        }
    }
}

/*
 * Asynchronous test command that shows a fixed wait message, pauses, and reports success; start,
 * cancel and finish always succeed, and cancel is always enabled.
 */
using System.Threading;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Workflow.WorkflowArgs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement {
    public class TestCommand : AsynchronousCommand {
        public TestCommand(WorkflowPanelTask task)
            : base(task) {
        }

        protected override bool OnCancel() {
            return true;
        }

        protected override bool OnStart() {
            return true;
        }

        public override bool IsCancelEnabled {
            get { return true; }
        }

        protected override bool OnFinish() {
            return true;
        }

        protected override bool OnExecute() {
            NLFixedTextSmartString message = NLSmartString.FromFixedText(StringXorCodec.ApplyXor("", 62531));
            UpdateWaitMessageBox(message);
            // Blocks the executing thread for 5000 ms while the wait message is shown, then
            // returns true.
            Thread.Sleep(5000);
            return true;
        }
    }
}

// Placeholder, until the fleet-service issue brings in the module's own command (src/Brimeto/SCS900/
// Data/DataManagement/SendCheckReportIssueToServerCommand.cs, which needs the fleet-service client
// that is not in the build yet): the save-point panel runs it for a point saved with a check-report
// issue. The fleet service cannot be reached from this build, so the upload fails with the module's
// "no network" message. Only the members the panel calls.
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class SendCheckReportIssueToServerCommand : AsynchronousCommand
	{
		private NLSmartString m_LastError = NLSmartString.Empty;

		public SendCheckReportIssueToServerCommand(WorkflowPanelTask task)
			: base(task)
		{
		}

		public NLSmartString LastErrorMsg
		{
			get { return m_LastError; }
		}

		protected override bool OnExecute()
		{
			m_LastError = SCS900Strings.Err_NoNetworkAvailable;
			return false;
		}
	}
}

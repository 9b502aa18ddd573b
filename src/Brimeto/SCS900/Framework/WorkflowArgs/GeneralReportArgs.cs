using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>Arguments of the general report of a tapped location, line or check point.</summary>
	public class GeneralReportArgs : BaseWorkflowArgs
	{
		public enum eGeneralReportType
		{
			FreeTapInformation, LineInfomation, CheckPoint
		}

		/// <summary>A tapped line and where it was tapped.</summary>
		public class GeneralLineInfomation
		{
			public NLLocation m_locTap;
			public IGCPolyline m_line;
		}
	}
}

using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>The instrument setup's settings.</summary>
	public class SetupSettingArgs : BaseWorkflowArgs
	{
		/// <summary>What a record holds for an angle accuracy the instrument does not give.</summary>
		public const string ANGULAR_ACCURACY_NOT_AVAILABLE = "N/A";
	}
}

using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The arguments of the averaging settings panel that the measure-up shows (its own, apart from
	/// the measure-up's).
	/// </summary>
	public class AveragingModeSettingsArgs : BaseWorkflowArgs
	{
	}
}

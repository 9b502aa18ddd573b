using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>Arguments of the feature attribute editor: its title.</summary>
	public class FxlAttributeEditWorkflowArgs : BaseWorkflowArgs
	{
		private const string Name = nameof(FxlAttributeEditWorkflowArgs) + ".";

		public static readonly Param FxlAttributeEditTitle = new Param(Name + nameof(FxlAttributeEditTitle), string.Empty);
	}
}

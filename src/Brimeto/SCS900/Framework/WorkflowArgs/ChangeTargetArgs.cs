using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The total station target in use: its type, and the name of a custom target.
	/// </summary>
	public class ChangeTargetArgs : BaseWorkflowArgs
	{
		private const string Name = nameof(ChangeTargetArgs) + ".";

		public static readonly Param ChangeTargetType = new Param(Name + nameof(ChangeTargetType), (int)PrismTypes.Prism);
		public static readonly Param CustomTargetName = new Param(Name + nameof(CustomTargetName), string.Empty);

		public static PrismTypes GetChangeTargetType
		{
			get { return (PrismTypes)ChangeTargetType.IntValue; }
		}
	}
}

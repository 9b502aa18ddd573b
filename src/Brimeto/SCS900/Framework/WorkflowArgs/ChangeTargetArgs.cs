using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The total station target in use: its type, the name and constant of a custom target, an active
	/// target's id, and the excavator target's height in the measure-up.
	/// </summary>
	public class ChangeTargetArgs : BaseWorkflowArgs
	{
		private const string Name = nameof(ChangeTargetArgs) + ".";

		public static readonly Param ChangeTargetType = new Param(Name + nameof(ChangeTargetType), (int)PrismTypes.Prism);
		public static readonly Param CustomTargetName = new Param(Name + nameof(CustomTargetName), string.Empty);
		/// <summary>The prism constant of a custom target (millimetres).</summary>
		public static readonly Param ChangeTargetConstant = new Param(Name + nameof(ChangeTargetConstant), 0.0);
		/// <summary>The id of an active target.</summary>
		public static readonly Param TargetID = new Param(Name + nameof(TargetID), 0);
		/// <summary>The machine type the target is chosen for (the measure-up's machine combo).</summary>
		public static readonly Param IndicateMachineType = new Param(Name + nameof(IndicateMachineType), -1);

		/// <summary>The excavator's target height: the measure-up's.</summary>
		public static Param Height_of_Target_Excavator
		{
			get { return Brimeto.SCS900.Data.DataManagement.MeasureupSettings.Height_of_Target_Excavator; }
		}

		/// <summary>The vertical offset of the excavator's target: the measure-up's.</summary>
		public static Param Height_of_Vertical_Offset_Excavator
		{
			get { return Brimeto.SCS900.Data.DataManagement.MeasureupSettings.Height_of_Vertical_Offset_Excavator; }
		}

		public static PrismTypes GetChangeTargetType
		{
			get { return (PrismTypes)ChangeTargetType.IntValue; }
		}
	}
}

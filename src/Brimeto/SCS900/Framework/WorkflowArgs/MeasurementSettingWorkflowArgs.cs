using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The measurement settings: the surface offset (signed, below the surface is negative) and its
	/// type, the cut/fill tolerances and display intervals, and whether machine measure-up is on.
	/// </summary>
	public class MeasurementSettingWorkflowArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(MeasurementSettingWorkflowArgs) + ".";

		public static readonly Param SurfaceOffset = new Param(Name + nameof(SurfaceOffset), 0.0, m_dbleFormatter);
		public static readonly Param SurfaceOffsetType = new Param(Name + nameof(SurfaceOffsetType), 0);
		public static readonly Param HighTolerance = new Param(Name + nameof(HighTolerance), 0.03, m_dbleFormatter);
		public static readonly Param LowTolerance = new Param(Name + nameof(LowTolerance), 0.03, m_dbleFormatter);
		public static readonly Param CutDisplayInterval = new Param(Name + nameof(CutDisplayInterval), 0.1, m_dbleFormatter);
		public static readonly Param FillDisplayInterval = new Param(Name + nameof(FillDisplayInterval), 0.1, m_dbleFormatter);
		public static readonly Param EnableMachineMeasureup = new Param(Name + nameof(EnableMachineMeasureup), 0);
		public static readonly Param SecondSurfaceOffset = new Param(Name + nameof(SecondSurfaceOffset), 0.0, m_dbleFormatter);
		public static readonly Param SecondSurfaceOffsetType = new Param(Name + nameof(SecondSurfaceOffsetType), 0);

		/// <summary>The design whose surface is the second surface, if any.</summary>
		public static readonly Param SecondSurfaceDesign = new Param(Name + nameof(SecondSurfaceDesign), string.Empty);
	}
}

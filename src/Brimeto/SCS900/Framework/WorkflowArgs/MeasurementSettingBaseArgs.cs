using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The measurement settings shared by the measuring workflows: the coverage grid size, and the
	/// formatter that the offset fields are read with.
	/// </summary>
	public class MeasurementSettingBaseArgs : BaseWorkflowArgs
	{
		public static readonly IDoubleFormatter m_dbleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Distance);

		public static readonly Param GridSize = new Param(nameof(MeasurementSettingBaseArgs) + "." + nameof(GridSize), 1.0, m_dbleFormatter);
	}
}

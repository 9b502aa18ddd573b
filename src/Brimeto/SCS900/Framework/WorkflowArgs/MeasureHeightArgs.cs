using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The pole height last measured by the measure-height workflow.
	/// </summary>
	public class MeasureHeightArgs : MeasurementSettingBaseArgs
	{
		public static readonly Param MeasuredPoleHeightParam = new Param(nameof(MeasureHeightArgs) + "." + nameof(MeasuredPoleHeightParam), 2.0, m_dbleFormatter);
	}
}

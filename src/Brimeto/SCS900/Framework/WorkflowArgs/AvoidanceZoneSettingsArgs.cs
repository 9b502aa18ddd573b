using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The avoidance zone setting: how far from an avoidance line the warning zone reaches.
	/// </summary>
	public class AvoidanceZoneSettingsArgs : BaseWorkflowArgs
	{
		public static readonly IDoubleFormatter m_formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Distance);

		public static readonly Param Tolerance = new Param(nameof(AvoidanceZoneSettingsArgs) + "." + nameof(Tolerance), 1.0, m_formatter);
	}
}

using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>The receiver's electronic bubble settings: the tilt it tolerates.</summary>
	public class eBubbleSettingsArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(eBubbleSettingsArgs) + ".";

		public static readonly Param eBubbleTiltTolerance = new Param(Name + nameof(eBubbleTiltTolerance), 0.015, m_dbleFormatter);
	}
}

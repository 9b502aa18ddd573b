using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The reference line's settings: the station its start takes and the horizontal offset of the
	/// alignment from it (negative to the left).
	/// </summary>
	public class ReferenceLineSettingArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(ReferenceLineSettingArgs) + ".";

		public static readonly Param LineStartStation = new Param(Name + nameof(LineStartStation), 0.0, m_dbleFormatter);
		public static readonly Param LineHOffset = new Param(Name + nameof(LineHOffset), 0.0, m_dbleFormatter);
	}
}

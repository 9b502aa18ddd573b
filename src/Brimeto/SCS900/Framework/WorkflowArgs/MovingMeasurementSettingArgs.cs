using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The moving (walking / vehicle) measurement settings: a point is recorded every fixed distance
	/// (horizontal density or elevation change) or every fixed time in seconds.
	/// </summary>
	public class MovingMeasurementSettingArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(MovingMeasurementSettingArgs) + ".";

		public static readonly Param Density = new Param(Name + nameof(Density), 1.0, m_dbleFormatter);
		public static readonly Param ElevationChange = new Param(Name + nameof(ElevationChange), 0.1, m_dbleFormatter);
		public static readonly Param Time = new Param(Name + nameof(Time), 1);

		/// <summary>0: fixed distance, 1: fixed time.</summary>
		public static readonly Param RecordIntervalMode = new Param(Name + nameof(RecordIntervalMode), 0);
	}
}

using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The GNSS site-calibration (localisation) settings: whether the horizontal adjustment keeps a
	/// fixed scale, and from how many points the vertical adjustment tilts its plane (0: never).
	/// </summary>
	public class GPSSettingsArgs : BaseWorkflowArgs
	{
		private const string Name = nameof(GPSSettingsArgs) + ".";

		public static readonly Param UseFixedScale = new Param(Name + nameof(UseFixedScale), false);
		public static readonly Param NumPtTiltPlane = new Param(Name + nameof(NumPtTiltPlane), 0);
	}
}

using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The site's atmospheric-correction settings: the temperature and pressure units (as the
	/// units lists number them), the corrections applied to measured distances, and whether the
	/// user has set these options (else writing a calibration turns the scale factor off).
	/// </summary>
	public class AtmosphericCorrectionsArgs : BaseWorkflowArgs
	{
		private const string Name = nameof(AtmosphericCorrectionsArgs) + ".";

		/// <summary>0: Fahrenheit, 1: Celsius.</summary>
		public static readonly Param TemperatureUnit = new Param(Name + nameof(TemperatureUnit), 1);

		/// <summary>0: hPa, 1: mmHg, 2: mbar, 3: inHg.</summary>
		public static readonly Param PressureUnit = new Param(Name + nameof(PressureUnit), 2);

		public static readonly Param ApplyMSLCorrection = new Param(Name + nameof(ApplyMSLCorrection), false);
		public static readonly Param ApplyCnRCorrection = new Param(Name + nameof(ApplyCnRCorrection), false);
		public static readonly Param ApplyScaleFactor = new Param(Name + nameof(ApplyScaleFactor), true);
		public static readonly Param CorrectionOptionSet = new Param(Name + nameof(CorrectionOptionSet), false);

		/// <summary>The scale factor applied to measured distances.</summary>
		public static readonly Param ScaleFactor = new Param(Name + nameof(ScaleFactor), 1.0);
	}
}

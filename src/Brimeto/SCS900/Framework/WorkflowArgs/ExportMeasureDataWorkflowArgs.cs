using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The measured-data export settings: whether a DC export holds every station setup of the job
	/// or only the last one.
	/// </summary>
	public class ExportMeasureDataWorkflowArgs : BaseWorkflowArgs
	{
		private const string Name = nameof(ExportMeasureDataWorkflowArgs) + ".";

		public static readonly Param ExportAllStationsToDC = new Param(Name + nameof(ExportAllStationsToDC), false);
	}
}

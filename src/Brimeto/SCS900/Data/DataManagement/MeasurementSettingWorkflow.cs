/*
 * Provides a one-step settings workflow whose only task, SurfaceOffsetTask, is both its first and
 * its last step. When the user accepts, it refreshes the map from the new settings before the base
 * class finishes the accept.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
	using Brimeto.Notelib;
	using Brimeto.SCS900.FeatureSet;
	using Brimeto.SCS900.Framework.Map;
	using Brimeto.SCS900.Framework.Workflow;
	using Brimeto.SCS900.Framework.WorkflowArgs;
	using Brimeto.SCS900.Resources;

	public class MeasurementSettingWorkflow : DataPanelBasedWorkflow
	{
		public override NLSmartString WorkflowName
		{
			get { return SCS900Strings.Workflow_MeasurementSettings; }
		}

		public MeasurementSettingWorkflow(IWorkflowArgs args)
			: base(args)
		{
			SurfaceOffsetTask task = new SurfaceOffsetTask(Args);
			AddInitialTask(task);
			SetFinalTask(task);
		}

		protected override bool OnWorkflowAccept()
		{
			// The feature is taken from the workflow data, and the map refresh goes through the
			// feature's map manager.
			IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
			IGCMapManager mapManager = feature.MapManager;
			if (mapManager != null)
			{
				// Design elevations are updated before the redraw so that the redraw shows the new
				// values.
				mapManager.UpdateDesignElevations();
				mapManager.SetCoverageSize(MeasurementSettingBaseArgs.GridSize.DoubleValue);
				mapManager.RedrawAll();
			}

			return base.OnWorkflowAccept();
		}
	}
}

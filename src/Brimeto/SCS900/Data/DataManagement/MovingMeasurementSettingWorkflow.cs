/*
 * Provides a one-step settings workflow built around the antenna height panel. Its title comes
 * from the measure mode stored in the workflow data. On accept it updates design elevations in the
 * shared shape database, then applies the grid size to the map and redraws it.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
	using Brimeto.Notelib;
	using Brimeto.SCS900.FeatureSet;
	using Brimeto.SCS900.Framework;
	using Brimeto.SCS900.Framework.Map;
	using Brimeto.SCS900.Framework.Position;
	using Brimeto.SCS900.Framework.Workflow;
	using Brimeto.SCS900.Framework.WorkflowArgs;
	using Brimeto.SCS900.Resources;

	public class MovingMeasurementSettingWorkflow : DataPanelBasedWorkflow
	{

		public override NLSmartString WorkflowName
		{
			get
			{
				NLSmartString workflowName = SCS900Strings.Workflow_MovingMeasurementSettings;
				// With no measure mode stored, or with a mode other than the three below, the
				// default moving-measurement title is kept.
				object measureMode = Args.GetData(BaseWorkflowArgs.MeasureMode_Data);
				if (measureMode != null)
				{
					switch ((MEASUREMODE)measureMode)
					{
						case (MEASUREMODE.MODE_STANDARD_WALK):
							{
								workflowName = SCS900Strings.Lbl_WalkingModeSettings;
								break;
							}
						case (MEASUREMODE.MODE_CONTINUOUSWALK_AVERAGE):
							{
								workflowName = SCS900Strings.Lbl_VehicleModeSettings;
								break;
							}
						case (MEASUREMODE.MODE_INSTANT_VEHICLE):
							{
								workflowName = SCS900Strings.Lbl_VehicleDynamicTiltModeSettings;
								break;
							}
					}
				}

				return workflowName;
			}

		}

		public MovingMeasurementSettingWorkflow(IWorkflowArgs args)
			: base(args)
		{
			AntennaHeightPanel task = new AntennaHeightPanel(Args);
			AddInitialTask(task);
			SetFinalTask(task);
		}

		protected override bool OnWorkflowAccept()
		{
			IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
			IGCMapManager mapManager = feature.MapManager;
			// Elevations are updated through the shape database singleton, so this step runs even
			// when the feature has no map manager.
			SCS900ShapeObjectDB.Instance.UpdateDesignElevations();
			if (mapManager != null)
			{
				// The grid size setting becomes the coverage size before the redraw, so the map is
				// drawn at the new resolution.
				mapManager.SetCoverageSize(MeasurementSettingBaseArgs.GridSize.DoubleValue);
				mapManager.RedrawAll();
			}

			return base.OnWorkflowAccept();
		}
	}
}

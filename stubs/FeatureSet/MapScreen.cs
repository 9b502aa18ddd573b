// Stand-in for the host's map screen and point-managing screen. The host's features build these
// against the module, so they are compiled with it. The map screen is a map panel whose tap-and-hold
// ("hold e n") runs the module's TapHoldHelper, as the host's map screens do. The point-managing
// screen is what tap-and-hold's "Edit data" starts (WORKFLOW_TYPE.GCmanagePoint): it hands the tapped
// point to the feature set's Edit Point Data.
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.FeatureSet
{
	/// <summary>The map screen: a map panel; "hold e n" offers what can be done with the points and lines there.</summary>
	public class MapScreenWorkflow : SingleTaskWorkflow
	{
		public MapScreenWorkflow(IWorkflowArgs args)
			: base(args, new MapScreenTask(args))
		{
		}

		private class MapScreenTask : MapBasedWorkflowTask
		{
			private IGCUIFactory m_UIFactory;

			public MapScreenTask(IWorkflowArgs args)
				: base(args)
			{
			}

			protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
			{
				m_UIFactory = UIFactory;
				return true;
			}

			protected override void OnTapAndHold(NLLocation tapLoc)
			{
				TapHoldHelper.onTapAndHold(tapLoc, null, CurrentMapControl.MapFrame, m_UIFactory, ProcessTapAndHold, null);
			}

			private bool ProcessTapAndHold(int id, object obj, NLLocation tapLoc)
			{
				return TapHoldHelper.WorkflowProcessTapAndHold(id, obj, tapLoc, m_UIFactory, m_mapManager, SendCancelEvent, ExecuteWorkflow, null);
			}
		}
	}

	/// <summary>The screen that manages a tapped point: it hands the point to Edit Point Data.</summary>
	public class ManagePointWorkflow : IWorkflow
	{
		public ManagePointWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public bool Execute()
		{
			IPointManager manager = (IPointManager)Args.GetData(WorkflowTypeEnums.PointManagerData);
			IWorkflow edit = WorkflowManager.Instance.CreateWorkflow(nameof(EditPointDataWorkflow));
			edit.Args.SetData(SaveObjectWorkflowArgs.SelectedPointName, manager.GetCurrentPoint().pointRecord.Name);
			return edit.Execute();
		}
	}
}

// Stand-in for the host's map screen and point-managing screen. The host's features build these
// against the module, so they are compiled with it. The map screen is a map panel whose tap-and-hold
// ("hold e n") runs the module's TapHoldHelper, as the host's map screens do. The point-managing
// screen is what tap-and-hold's "Edit data" starts (WORKFLOW_TYPE.GCmanagePoint): a control or stakeout
// point's typed fields are saved through the point manager it is handed, as the host's screen does; a
// measured point goes to the feature set's Edit Point Data.
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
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

	/// <summary>
	/// The screen that manages a tapped point: a control or stakeout point's name, code, north, east and
	/// elevation (in the site's unit) are typed on its panel and the changed ones saved through the point
	/// manager (SavePoint); a measured point is handed to Edit Point Data.
	/// </summary>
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
			IGCPoint point = manager.GetCurrentPoint().pointRecord;
			if (point.IsControlPoint() || point.IsStakeoutPoint())
				return new PointFieldsWorkflow(Args).Execute();
			IWorkflow edit = WorkflowManager.Instance.CreateWorkflow(nameof(EditPointDataWorkflow));
			edit.Args.SetData(SaveObjectWorkflowArgs.SelectedPointName, point.Name);
			return edit.Execute();
		}

		/// <summary>The panel of a control or stakeout point's fields.</summary>
		private class PointFieldsWorkflow : SingleTaskWorkflow
		{
			public PointFieldsWorkflow(IWorkflowArgs args)
				: base(args, new PointFieldsTask(args))
			{
			}

			public override NLSmartString WorkflowName
			{
				get { return NLSmartString.FromFixedText(nameof(ManagePointWorkflow)); }
			}
		}

		private class PointFieldsTask : WorkflowPanelTask
		{
			private IPointManager m_Manager;
			private IPointItem m_Point;

			/// <summary>Each field's control and the text it was shown with.</summary>
			private readonly Dictionary<ColumnType, KeyValuePair<IGCEditableTextControl, string>> m_Fields = new Dictionary<ColumnType, KeyValuePair<IGCEditableTextControl, string>>();

			public PointFieldsTask(IWorkflowArgs args)
				: base(args)
			{
			}

			public override NLSmartString TaskName
			{
				get { return SCS900Strings.Lbl_EditData1; }
			}

			private static IDoubleFormatter Coordinate
			{
				get { return Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE); }
			}

			protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
			{
				m_Manager = (IPointManager)Args.GetData(WorkflowTypeEnums.PointManagerData);
				m_Point = m_Manager.GetCurrentPoint();
				NLLocation location = m_Point.pointRecord.Location;
				AddField(panel, UIFactory, ColumnType.PointName, SCS900Strings.Column_PointName, m_Point.pointRecord.Name);
				AddField(panel, UIFactory, ColumnType.PointCode, SCS900Strings.Column_PointCode, m_Point.PointCode ?? string.Empty);
				AddField(panel, UIFactory, ColumnType.Northing, SCS900Strings.Lbl_Northing, Coordinate.ToString(location.y).ToString());
				AddField(panel, UIFactory, ColumnType.Easting, SCS900Strings.Lbl_Easting, Coordinate.ToString(location.x).ToString());
				AddField(panel, UIFactory, ColumnType.Elevation, SCS900Strings.Lbl_Elevation, Coordinate.ToString(location.z).ToString());
				return true;
			}

			private void AddField(IGCExpandablePanel panel, IGCUIFactory UIFactory, ColumnType column, NLSmartString label, string text)
			{
				IGCEditableTextControl control = UIFactory.CreateEditableTextControl();
				control.LabelText = label;
				control.ValueText = NLSmartString.FromFixedText(text);
				panel.AddControl(control);
				m_Fields[column] = new KeyValuePair<IGCEditableTextControl, string>(control, text);
			}

			/// <summary>Saves the fields whose text was changed (a coordinate that is no number is refused by its formatter).</summary>
			protected override bool OnValidateData(out NLSmartString errorMsg)
			{
				errorMsg = NLSmartString.Empty;
				EditedPoint edited = new EditedPoint { originalPoint = m_Point };
				foreach (KeyValuePair<ColumnType, KeyValuePair<IGCEditableTextControl, string>> field in m_Fields)
				{
					string text = field.Value.Key.ValueText.ToString();
					if (text == field.Value.Value)
						continue;
					if (field.Key == ColumnType.PointName || field.Key == ColumnType.PointCode)
					{
						edited.changedFields[field.Key] = text;
						continue;
					}
					edited.changedFields[field.Key] = Coordinate.FromString(text);
				}
				if (!m_Manager.SavePoint(edited))
				{
					errorMsg = SCS900Strings.Err_FailedToSaveToFile;
					return false;
				}
				return true;
			}
		}
	}
}

/*
 * Lists the road polylines from the shape database, sorted by name, and preselects the road held
 * in the workflow's Set parameter. The action button stores object type 2, where the line task
 * stores 1 and the surface task 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.SCS900.Base;
using Brimeto.SCS900.Framework.Data;
using Brimeto.Notelib;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Data.DataManagement;

internal class RoadSelectTask : ListSelectionTask
{
	public RoadSelectTask(IWorkflowArgs workflowArgs)
			: base(workflowArgs)
	{
		base.SetActionButtonText(SCS900Strings.Btn_Select);
	}

	public override NLSmartString TaskName
	{
		get 
		{ 
			return SCS900Strings.Item_Road; 
		}
	}

	protected override bool OnAction()
	{
		// Save the last type to SDDataDoingSurvey
		this.SetIntParamValue(SelectObjectsWorkflowArgs.LastObjectType, 2);
		
		return true;
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		ListBox = UIFactory.CreateListBoxControl();

		ListBox.ColumnHeaders = new List<INLFormattableSmartString>(new NLSmartString[] { SCS900Strings.Column_RoadName } );

		// The query result is copied into a list so it can be sorted in place, ascending by text.
		List<IGCPolyline> roadCollection = new List<IGCPolyline>( ( 
			from IGCPolyline item in SCS900ShapeObjectDB.Instance.GetAllRoadPolylines() select item).ToList() );

		roadCollection.Sort(new AscendingTextComparer<IGCPolyline>());

		IGCPolyline selectedRoadPolyline = this.GetData(WorkflowArgsParamId.Set) as IGCPolyline;

		IGCPolyline defaultRoadPolyline = selectedRoadPolyline;

		for (int i = 0; i < roadCollection.Count; ++i)
		{
			IGCPolyline road = roadCollection[i];

			// The default is settled once, on the first pass. A Set value that is not a road
			// leaves nothing preselected, and an empty collection skips this step.
			if (i == 0)
			{
				defaultRoadPolyline = selectedRoadPolyline;
				if (defaultRoadPolyline != null)
				{
					if (defaultRoadPolyline.Type != PolylineType.Road)
						defaultRoadPolyline = null;
				}
			}

			if (!String.IsNullOrEmpty(road.ToString()))
			{
				ListBox.AddRow(road);

				if (defaultRoadPolyline != null
					&& road.ToString().CompareTo(defaultRoadPolyline.ToString()) == 0)
				{
					// RowCount - 1 is the row just added, not i, because roads with empty names
					// are skipped; if road 0 has no name, road 2 becomes row 1.
					ListBox.SelectedIndex = ListBox.RowCount - 1;
				}
			}
		}

		ListBox.ViewableRowCount = 10;
			panel.AddControl(ListBox);
			return true;
		}
} //Class RoadSelectTask

/*
 * Shows the project's single design surface as a one-row list for selection. The list stays empty
 * when that surface is a road, has no surface data or is a VCL surface. The action stores object
 * type 3.
 */
using System.Collections.Generic;
using Brimeto.SCS900.Framework.Data;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Data.DataManagement;

internal class SurfaceSelectTask : ListSelectionTask
{
	public SurfaceSelectTask(IWorkflowArgs workflowArgs)
			: base(workflowArgs)
	{
		base.SetActionButtonText(SCS900Strings.Btn_Select);
	}

	public override NLSmartString TaskName
	{
		get 
		{ 
			return SCS900Strings.Item_Surface; 
		}
	}

	protected override bool OnAction()
	{
		// Save the last type to SDDataDoingSurvey
		this.SetIntParamValue(SelectObjectsWorkflowArgs.LastObjectType, 3);

		return true;
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		ListBox = UIFactory.CreateListBoxControl();

		ListBox.ColumnHeaders = new List<INLFormattableSmartString>(new NLSmartString[] { SCS900Strings.Column_DesignName } );

		IDesignSurface designSurface = SCS900ShapeObjectDB.Instance.GetDesignSurface();

		// Only a plain design surface is offered; roads and VCL surfaces are left out.
		if (!designSurface.IsRoad() && designSurface.HasDesignSurface() && !(designSurface is VclDesignSurface))
		{
			// The list holds at most this one row, so no sorting or default selection is needed.
			ListBox.AddRow(designSurface);
		}

		// The line and road lists use the same ten-row height.
		ListBox.ViewableRowCount = 10;
		panel.AddControl(ListBox);
		return true;
	}
} //Class SurfaceSelectTask

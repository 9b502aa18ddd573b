/*
 * Lets the user pick a stored line by its description and records that choice in
 * SaveObjectWorkflowArgs.LastLineName. GetLineFromDBWorkflow runs SelectLineTask as its only task,
 * and the task's constructor relabels the action button. The panel fills a list box from the shape
 * database's regular polylines, and validation writes the selected row's text into the shared
 * workflow parameter.
 */
using System.Collections.Generic;

using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.WorkflowArgs.DataSaving;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Data.SURVDatabase;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.WorkflowArgs.Search;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class GetLineFromDBWorkflow : DataBaseSingleTaskWorkflow
	{
		public GetLineFromDBWorkflow( IWorkflowArgs args ) : base(args, new SelectLineTask(args))
		{
		}

	}
}

class SelectLineTask : WorkflowPanelTask
{
	public override Brimeto.Notelib.NLSmartString TaskName { get { return SCS900Strings.Task_SelectLine; } }
	/// <summary>
	/// Filled in OnCreatePanel; OnValidateData reads its selection.
	/// </summary>
	IGCListBoxControl lineDataCntrl;

	public SelectLineTask( IWorkflowArgs context ) : base(context)
	{
		base.SetActionButtonText(SCS900Strings.Btn_Select);
	}

	protected override bool OnCreatePanel( IGCExpandablePanel panel, IGCUIFactory UIFactory )
	{
		lineDataCntrl = UIFactory.CreateListBoxControl();

		List<IGCPolyline> lines = SCS900ShapeObjectDB.Instance.GetAllRegularPolylines();
		foreach (IGCPolyline line in lines)
		{
			// Polylines that are not GCJobPolyline are skipped, so the list can hold fewer rows
			// than GetAllRegularPolylines returned.
			GCJobPolyline jobPoly = line as GCJobPolyline;

			if (jobPoly != null)
			{
				// Each row shows only the description, so two lines with the same description
				// appear as identical rows.
				string name = line[PolylineAttributes.Description].ToString();
				lineDataCntrl.AddRow(Brimeto.Notelib.NLSmartString.FromFixedText(name));
			}
		}

		lineDataCntrl.ViewableRowCount = 10;
		panel.AddControl(lineDataCntrl);

		return true;
	}

	protected override bool OnValidateData(out Brimeto.Notelib.NLSmartString errorMsg) 
	{
		errorMsg = null;

		// Check if anything is chosen
		if (lineDataCntrl.SelectedItem == null)
		{
			// With no row selected, validation fails and leaves errorMsg null.
			return false;
		}

		base.SetParamValue(SaveObjectWorkflowArgs.LastLineName, lineDataCntrl.SelectedItem.ToSmartString());

		// A selected row whose text is empty still fails validation.
		if (SaveObjectWorkflowArgs.LastLineName.StringValue.Length <= 0)
			return false;
			
		return true;
	}

	protected override bool OnAction()
	{
		// The selection is recorded during validation, so the action itself does nothing.
		return true;
	}

}

using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.SCS900.Base;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.Notelib;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.UI;
using System.Windows.Forms;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Data.DataManagement;

internal class LineSelectTask : ListSelectionTask
{
	/// <summary>
	/// Select Line workflow. This also incldue ConnLine.
	/// This selects from line collection 0,4,7,9
	/// Line 0 is ShpManGInConstSrvLine
	/// Line 4 is ShpManGInConstDrainage, comes from XML.
	/// Line 7 is ShpManGInConstPipeline, comes from pipe.
	/// Line 9 is ShpManGInConstShpRgn (region polylines). 
	/// <para>
	/// GG9: Added DXF lines in the alignment active map 
	/// to this list. These are SCS900PolyLines.
	/// </para>
	/// </summary>
	/// <param name="workflowArgs"></param>
	public LineSelectTask(IWorkflowArgs workflowArgs)
			: base(workflowArgs)
	{
		base.SetActionButtonText(SCS900Strings.Btn_Select);
	}

	public override NLSmartString TaskName
	{
		get 
		{ 
			return (this.Args.GetData(WorkflowArgsParamId.LineType) as NLSmartString) ?? SCS900Strings.Value_LineType_Line; 
		}
	}

	private IEnumerable<IGCPolyline> GetLines(bool includeCurves)
	{
		// line from seriver
		if ((ObjectTypes)this.GetData(WorkflowArgsParamId.Object) == ObjectTypes.LINES)
		{
			foreach (IGCPolyline p in SCS900ShapeObjectDB.Instance.GetAllCheckablePolylines())
				yield return p;
			yield break;
		}

		if ((ObjectTypes)this.GetData(WorkflowArgsParamId.Object) == ObjectTypes.UTILITIES)
		{
			// Utilities from XML file
			foreach (IGCPolyline p in SCS900ShapeObjectDB.Instance.GetAllUtilityRunPolylines())
				yield return p;
			yield break;
		}
		else
		{
			//line segments from XML file, DXF file as well as System 10 connline type SCS900Polyline
			foreach (IGCPolyline p in SCS900ShapeObjectDB.Instance.GetAllRegularPolylines())
			{
				// ignore utility if not specify utility
				if (((ObjectTypes)this.GetData(WorkflowArgsParamId.Object) & ObjectTypes.UTILITIES) == 0 && p is IGCUtilityRunPolyline)
					continue;

				if (((ObjectTypes)this.GetData(WorkflowArgsParamId.Object) & ObjectTypes.LINES) == 0 && p is IGCUtilityLinePolyline)
					continue;
				yield return p;
			}
		}

		IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
		IGCAlignmentBasedMap activeMap = feature.MapManager.GetPlanMap() as IGCAlignmentBasedMap;
		if (!(activeMap == null))
		{
			foreach (IGCPolyline p in activeMap.GetForegroundDxfLines(false, includeCurves).Select(ConvertToIGCPolyline))
				yield return p;
		}
	} // GetLines

	/// <summary>
	/// Save the last type to SDDataDoingSurvey. 
	/// </summary>
	/// <returns></returns>
	protected override bool OnAction()
	{
		// Save the last type to SDDataDoingSurvey
		this.SetIntParamValue(SelectObjectsWorkflowArgs.LastObjectType, 1);			
		return true;
	}

	/// <summary>
	/// Destroy the panel. Remove the genericPointWorkflow argsParameter.
	/// </summary>
	protected override void OnDestroyPanel()
	{
		this.ResetParamValue(SelectObjectsWorkflowArgs.IncludeArcsCircles);

		base.OnDestroyPanel();
	}

	/// <summary>
	/// Overriden from WorkflowPanel to create the panel.  
	/// Creates the list control to display the Line/Utility polyline names.
	/// </summary>
	/// <param name="panel"></param>
	/// <param name="UIFactory"></param>
	/// <returns></returns>
	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		ListBox = UIFactory.CreateListBoxControl();

		ListBox.ColumnHeaders = new List<INLFormattableSmartString>(new NLSmartString[] { SCS900Strings.Column_LineName } );
		
		PerformCommandAction(new CommandActionHandler(LoadLines), SCS900Strings.Wait_Loading, true);
		ListBox.ViewableRowCount = 10;
		
		// Add the button... 
		panel.AddControl(ListBox);

		return true;
	}

	/// <summary>
	/// Converts a DXF polyline to the generic polyline used in the list.
	/// </summary>
	/// <param name="p"></param>
	/// <returns></returns>
	private static IGCPolyline ConvertToIGCPolyline(SCS900Polyline p)
	{
		return p;
	}

	/// <summary>
	/// Loads the list box control with the appropriate Line/Utility polyline names.
	/// </summary>
	/// <param name="command"></param>
	private void LoadLines(WorkflowCommand command)
	{
		// sort the lines by name, ignoring case
		List<IGCPolyline> lineCollection = new List<IGCPolyline>(this.GetLines(SelectObjectsWorkflowArgs.IncludeArcsCircles.BoolValue));
		lineCollection.Sort((x, y) => string.Compare(x.ToString(), y.ToString(), true));

		IGCPolyline selectedPolyline = this.GetData(WorkflowArgsParamId.Set) as IGCPolyline;
		IGCPolyline defaultPolyline = selectedPolyline;
		if (defaultPolyline != null && defaultPolyline.Type != PolylineType.Line)
			defaultPolyline = null;

		ListBox.BeginUpdate();
		int index = 0;
		foreach (IGCPolyline polyline in lineCollection)
		{
			if (String.IsNullOrEmpty(polyline.ToString())){ continue;}
			ListBox.AddRow(polyline);

			if (defaultPolyline != null && polyline.Equals(defaultPolyline))
			{
				ListBox.SelectedIndex = index;
			}
			++index;
			// Let the rest of the pump keep going
			if (index % 100 == 0)
				Application.DoEvents();
		}
		ListBox.EndUpdate();

		RefreshPanelDisplay();
		System.GC.Collect();
	}
} // class LineSelectTask

/*
 * Collects the options for saving the current surface as a new design: a design name, how linework
 * is handled, and whether the measured surface is merged in. OnCreatePanel builds the controls and
 * preselects them from the Last* values in SaveSurfaceWorkflowArgs. OnValidateData checks the
 * name, writes the choices back to those values and, when HasPolylineDescription finds nothing,
 * may run a choose-one workflow that calls back into HandleExternalTask. Chosen boundary polylines
 * are passed on through entries in Args. OnAction reads the saved merge flag and may ask the user
 * for a set of lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using System.IO;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;


internal class SaveSurfaceOptionsTask : WorkflowPanelTask
{
	IGCEditableTextControl newDesignNameCtrl;
	IGCComboBoxControl optionCtrl;
	IGCExpandablePanel _panel;
	IGCUIFactory _UIFactory;
	/// <summary>
	/// Null when the design surface had no internal TIN object at panel creation, so it is read
	/// only after checking for that object again.
	/// </summary>
	IGCCheckBoxGroupControl otherOptionsCtrl;

	public override NLSmartString TaskName 
	{
		get 
		{ 
			return SCS900Strings.Task_SaveSurfaceDesignOptions;
		}
	}

	

	public SaveSurfaceOptionsTask(IWorkflowArgs c) :base(c)
	{ 
		// Clears the stored name on each construction, so the name box that OnCreatePanel fills
		// from this value starts empty.
		SetParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastDesignName,NLSmartString.Empty);
	}


	/// <summary>
	/// Returns true as soon as the filter-1 polyline query yields any GCJobPolyline, and false for
	/// an empty query; items of other types are skipped, and the result does not depend on the
	/// description read from the match.
	/// </summary>
	protected bool HasPolylineDescription() 
	{
		object description = null;
		bool hasBoundary = false;
		NLSmartString emptyPolylineName = SCS900Strings.Lbl_EmptyNameText;
		foreach (var line in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 1u)) 
		{
			var polyline = line as GCJobPolyline;
			if (polyline != null) 
			{
				hasBoundary = true;
				description = polyline[PolylineAttributes.Description];
				if(description != null && !string.IsNullOrEmpty(description as string))
				{
					var polylineName = NLSmartString.FromFixedText(description as string);
				}
				break;
			}
		}
		return hasBoundary;
	}
	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		bool foundExistingDesignFile = false;
		this._panel = panel;

		newDesignNameCtrl = UIFactory.CreateEditableTextControl();
		panel.AddControl(newDesignNameCtrl);

		newDesignNameCtrl.LabelText = SCS900Strings.Lbl_NewDesignName;
		newDesignNameCtrl.ValueWidthType = UIControlWidthType.LabelSharingEqualWidth;
		newDesignNameCtrl.ValueText = WorkflowArgs.SaveSurfaceWorkflowArgs.LastDesignName.Value;

		this._UIFactory = UIFactory;

		optionCtrl = UIFactory.CreateComboBoxControl();
		optionCtrl.LabelText = SCS900Strings.Lbl_Linework;

		optionCtrl.WidthType = UIControlWidthType.LabelAutoWidthValueSharingRemainingSpace;
		optionCtrl.AddItem(SCS900Strings.Item_SaveLineworkMapToNewDesign);

		// The copy-design item is offered only when some design file name, upper-cased, ends with
		// the fixed suffix; the loop stops at the first match.
		if (SCS900ShapeObjectDB.Instance.GetDesignFiles().Count()>0) 
		{
			foreach (string tmp in SCS900ShapeObjectDB.Instance.GetDesignFiles()) 
			{
				if (tmp.ToUpper().EndsWith(StringXorCodec.ApplyXor("", 57364))) 
				{
					foundExistingDesignFile = true;	
				}
				if (foundExistingDesignFile) break;
			}
			if (foundExistingDesignFile) 
			{
				optionCtrl.AddItem((SCS900Strings.Item_CopyDesignMapToNewDesign));
			}
		}

		optionCtrl.AddItem(SCS900Strings.Item_NotIncludeLinework); 

		// Preselection gives LastSaveLinework priority over LastCopyDesign; with both false the
		// "not include" item is chosen.
		if (WorkflowArgs.SaveSurfaceWorkflowArgs.LastSaveLinework.BoolValue)
		{
			optionCtrl.SelectedItem = SCS900Strings.Item_SaveLineworkMapToNewDesign;
		}
		else if (WorkflowArgs.SaveSurfaceWorkflowArgs.LastCopyDesign.BoolValue)
		{
			optionCtrl.SelectedItem = SCS900Strings.Item_CopyDesignMapToNewDesign;
		}
		else 
		{
			optionCtrl.SelectedItem = SCS900Strings.Item_NotIncludeLinework;
		}
		panel.AddControl(optionCtrl);

		SetBoolParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastUseTTM,true);

		// The merge checkbox exists only when the design surface has an internal TIN object, and
		// it is index 0 of the group.
		if (SCS900ShapeObjectDB.Instance.GetDesignSurface().GetInternalTinObject() != null) 
		{
			otherOptionsCtrl = UIFactory.CreateCheckBoxGroupControl();            
			otherOptionsCtrl.AddCheckBox(SCS900Strings.Item_MergeMeasuredSurfaceIntoDesign, 100);
			otherOptionsCtrl.SetChecked(0, WorkflowArgs.SaveSurfaceWorkflowArgs.LastMergeSurface.BoolValue);

			panel.AddControl(otherOptionsCtrl);
		}
		else
		{
			otherOptionsCtrl = null;
		}			
		return true;
	}


	/// <summary>
	/// The int choice comes from the choose-one workflow; a non-int param makes the cast throw.
	/// Choice 1 returns true with no work, choice 0 creates a boundary, and any other value picks
	/// an existing boundary.
	/// </summary>
	protected bool HandleExternalTask(object param)
	{
		int choiceIndex = (int)param;
		if (choiceIndex == 1)
		{
			return true;
		}
		if (choiceIndex == 0)
		{
			IWorkflow createWf = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_CREATE_BOUNDARY_WORKFLOW);
			// The create workflow's own result is not used; success is decided by whether a
			// polyline now exists.
			bool createResult = ExecuteWorkflow(createWf);
			return HasPolylineDescription();
		}

		int colorBoundaryCount = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 2u).Count();
		int closedLineCount = 0;
		foreach (var line in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 9u))
		{
			if (line.Closed)
			{
				closedLineCount++;
			}
		}
		// With exactly one candidate no prompt is needed. For example, 0 color boundaries and 1
		// closed line stores the first closed line from the filter-9 query.
		if (colorBoundaryCount + closedLineCount == 1)
		{
			if (colorBoundaryCount == 1)
			{
				Args.SetData(StringXorCodec.ApplyXor("", 58321), SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 2u).First());
			}
			else
			{
				foreach (var line in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 9u))
				{
					if (line.Closed)
					{
						Args.SetData(StringXorCodec.ApplyXor("", 58321), line);
						break;
					}
				}
			}
			return true;
		}

		IWorkflow wf = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_SELECT_BOUNDARY_WORKFLOW);
		// Clears the result entry first, so a list left from an earlier run is not read back as
		// this run's selection.
		wf.Args.SetData(StringXorCodec.ApplyXor("", 57458), null);
		if (!ExecuteWorkflow(wf))
		{
			return false;
		}
		List<IGCPolyline> lineList = wf.Args.GetData(StringXorCodec.ApplyXor("", 57458)) as List<IGCPolyline>;
		if(lineList == null || lineList.Count == 0)
		{
			return false;
		}
		// Only the first selected line is kept as the boundary.
		Args.SetData(StringXorCodec.ApplyXor("", 58321), lineList[0]);
		return true;

	}
	/// <summary>
	/// Checks run in order: non-empty name, no invalid file-name characters, no existing design
	/// folder. Then the choices are saved, the boundary prompt may run, and the point count is
	/// checked.
	/// </summary>
	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		errorMsg = null;
		if(newDesignNameCtrl.ValueText.IsEmpty())
		{
			errorMsg = SCS900Strings.Err_ValueCannotBeEmpty;
			return false;
		}
		var filteredString = NLHelper.GetInvalidFileNameChars(newDesignNameCtrl.ValueText.ToString());
		if(filteredString.Length>0)
		{
			errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(newDesignNameCtrl.ValueText,
				NLSmartString.FromFixedText(filteredString));
			return false;
		}

		// The design path is built from the project path, the selected site and the entered name;
		// an existing directory there rejects the name.
		var design = SCS900Project.GetProject(AllSiteSettings.ProjectPath).GetDesignPath(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue, newDesignNameCtrl.ValueText.ToString());
		if(Directory.Exists(design))
		{
			errorMsg = SCS900Strings.Err_DesignAlreadyExists;
			return false;
		}

		SetParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastDesignName,newDesignNameCtrl.ValueText);
		// Without a TIN object, LastMergeSurface keeps its earlier value, which the boundary logic
		// below still reads.
		if (SCS900ShapeObjectDB.Instance.GetDesignSurface().GetInternalTinObject() != null) 
		{
			SetParamBoolValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastMergeSurface,otherOptionsCtrl.IsChecked(0));           
		
		}
		// Any selection other than the two named items is treated as saving linework to the new
		// design.
		if (optionCtrl.SelectedItem == SCS900Strings.Item_NotIncludeLinework) 
		{
			SetBoolParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastSaveLinework,false);
			SetBoolParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastCopyDesign,false);
		}
		else if (optionCtrl.SelectedItem == SCS900Strings.Item_CopyDesignMapToNewDesign)
		{
			SetBoolParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastSaveLinework,false);
			SetBoolParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastCopyDesign,true);
		}
		else 
		{
			SetBoolParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastSaveLinework,true);
			SetBoolParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastCopyDesign,false);
		}

		SetBoolParamValue(WorkflowArgs.SaveSurfaceWorkflowArgs.LastUseTTM,true);
   
		// Boundary options are built only when no polyline is found. With merge on, any candidate
		// clears the list so no prompt appears. With merge off, 2 color boundaries and 0 closed
		// lines give three options, adding "choose", while 0 and 2 keep only the two base options.
		if(!HasPolylineDescription())
		{
			var boundaryOptions = new List<NLSmartString>();
			boundaryOptions.Add(SCS900Strings.Item_CreateBoundary);
			boundaryOptions.Add(SCS900Strings.Item_LetAppFormBoundary);

			int colorBoundaryCount = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 2u).Count();
			int closedLineCount = 0;
			foreach (var line in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 9u))
			{
				if (line.Closed)
				{
					closedLineCount++;
				}
			}

			if (WorkflowArgs.SaveSurfaceWorkflowArgs.LastMergeSurface.BoolValue)
			{
				if (colorBoundaryCount + closedLineCount > 0)
				{
					boundaryOptions.Clear();
				}
			}
			else if (colorBoundaryCount + closedLineCount == 1)
			{
				boundaryOptions.Add(SCS900Strings.Item_UseVolumeBoundary);
			}
			else if (colorBoundaryCount > 1)
			{
				boundaryOptions.Add(SCS900Strings.Item_ChooseVolumeBoundary);
			}

			// Clears the chosen boundary so a value from an earlier pass is not reused.
			Args.SetData(StringXorCodec.ApplyXor("", 58321), null);

			if (boundaryOptions.Count > 0)
			{
				IWorkflow wf = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_SELECT_ONE_FROM_CHOICES_WORKFLOW);
				var y = (WorkflowArgs.SelectChoicesArgs)wf.Args;
				y.WorkflowTitle = SCS900Strings.Workflow_OuterBoundaryNeeded;
				y.SelectChoices = boundaryOptions;
				y.SelectTextLabel = SCS900Strings.Lbl_PromptToSelectBoundaryChoice;
				y.SetExternalTask(WORKFLOW_EXTERNAL_TASK_TYPE.WF_EXTERNAL_TASK_COLOR_BOUNDARY,
						HandleExternalTask);

				bool retVal = ExecuteWorkflow(wf);
				// The callback is removed after the workflow, so the handler is registered only
				// while this prompt runs.
				y.SetExternalTask(WORKFLOW_EXTERNAL_TASK_TYPE.WF_EXTERNAL_TASK_COLOR_BOUNDARY,
						null);
				y.SelectTextLabel = null;

				if (retVal == false)
				{
					// A cancel event is sent only when GlobalData.TapObject is set; validation
					// fails either way.
					if (GlobalData.TapObject != null)
					{
						SendCancelEvent();
					}
					return false;
				}
			}
		}

		// Re-checked after the prompt, since the create-boundary choice may have added a polyline.
		// Without one, at least three points from the filter-8 query are needed, so two points
		// give an error.
		if (!HasPolylineDescription()) 
		{
			if (SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8u).Count() < 3)
			{
				ShowErrorMessage(SCS900Strings.Err_TooFewPointsInGeneratingSurface);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Acts only when a TIN object exists and the merge flag is set. For example, 1 outer and 1
	/// volume boundary line (total 2) triggers the direction workflow, while 1 line in total
	/// returns true directly.
	/// </summary>
	protected override bool OnAction()
	{
		var designSurface = SCS900ShapeObjectDB.Instance.GetDesignSurface().GetInternalTinObject();
		if(designSurface!=null)
		{
			var willmergeSurafceIntoNewDesgin = WorkflowArgs.SaveSurfaceWorkflowArgs.LastMergeSurface.BoolValue;
			if (willmergeSurafceIntoNewDesgin) 
			{
				int outerBoundaryLineCount = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 1u).Count();
				int volumeBoundaryLineCount = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 2u).Count();
				if (outerBoundaryLineCount + volumeBoundaryLineCount > 1)
				{
					var wf = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_SET_CHOOSE_DIRECTION_WORKFLOW);
					wf.Args.SetData(StringXorCodec.ApplyXor("", 57458), null);
					// The workflow's return value is ignored; a set TapObject is treated as a
					// cancel, and an empty or missing line list also fails.
					ExecuteWorkflow(wf);
					if (GlobalData.TapObject != null)
					{
						SendCancelEvent();
						return false;
					}
					var lines = wf.Args.GetData(StringXorCodec.ApplyXor("", 57458)) as List<IGCPolyline>;
					if (lines == null || lines.Count == 0)
					{
						return false;
					}
					// The chosen lines are stored in this task's own Args under the same key the
					// workflow used.
					Args.SetData(StringXorCodec.ApplyXor("", 57458), lines);
				}
			}
			
		}
		return true;
	}
}

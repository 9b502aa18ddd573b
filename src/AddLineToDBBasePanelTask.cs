/*
 * Two panels of the save-line workflow that read and write shared values in
 * WorkflowArgs.SaveObjectWorkflowArgs. LineNamePanelTask proposes a line name from the shape
 * database and, on validation, rejects a name already used by a line or one the database reports
 * as invalid. SurfaceLinePanelTask shows a single surface checkbox and keeps LineDataGroup and
 * LinePointSubType consistent with it, so the later line type panel starts from matching values.
 * Both panels copy their control values into the args during validation.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

// ---------------------------- Base Panel Tasks -----------------------

/// <summary>
/// Get the name of the line to be saved
/// </summary>
internal class LineNamePanelTask : WorkflowPanelTask
{
	public override NLSmartString TaskName
	{
		// The title pairs the line name label with the current LastLineName, so it shows any name
		// that validation substituted.
		get { return GetDefaultSettingTaskName(SCS900Strings.Lbl_LineName, WorkflowArgs.SaveObjectWorkflowArgs.LastLineName); }
	}

	/// <summary>
	/// Created in OnCreatePanel and read in OnValidateData, so validation depends on the panel
	/// having been built first.
	/// </summary>
	private IGCEditableTextControl mPointNameControl;

	public LineNamePanelTask(IWorkflowArgs args) : base(args)
	{
		// Replaces the stored last name with the database's next available name derived from it,
		// so the panel opens with a fresh suggestion.
		NLSmartString nextAvailableLineName = NLSmartString.FromFixedText(
			SCS900ShapeObjectDB.Instance.GetNextAvailableLineName(WorkflowArgs.SaveObjectWorkflowArgs.LastLineName.StringValue));
		SetParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastLineName, nextAvailableLineName);
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		mPointNameControl = UIFactory.CreatePointNameEditControl();
		mPointNameControl.ValueWidthType = UIControlWidthType.Neutral;
		mPointNameControl.ValueText = WorkflowArgs.SaveObjectWorkflowArgs.LastLineName.Value;
		mPointNameControl.LabelText = NLSmartString.Empty;
		mPointNameControl.RefreshDisplay();
		panel.AddControl(mPointNameControl);
		return true;
	}

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		errorMsg = NLSmartString.Empty;

		// The typed text is stored before any check, so it stays in the args even when validation
		// fails.
		SetParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastLineName, mPointNameControl.ValueText);

		IGCPolyline existingLine = SCS900ShapeObjectDB.Instance.GetLineByName(WorkflowArgs.SaveObjectWorkflowArgs.LastLineName.StringValue);
		// A name already taken by a line fails validation. Both the args and the control switch to
		// the next available name, and the error message quotes that suggestion, so accepting
		// again uses it.
		if (existingLine != null)
		{
			// Suggest the next free line name
			string nextPointName = SCS900ShapeObjectDB.Instance.GetNextAvailableLineName(WorkflowArgs.SaveObjectWorkflowArgs.LastLineName.StringValue);
			SetParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastLineName, NLSmartString.FromFixedText(nextPointName));
			mPointNameControl.ValueText = WorkflowArgs.SaveObjectWorkflowArgs.LastLineName.Value;
			errorMsg = SCS900Strings.Err_LineNameExistNextNameFormat(mPointNameControl.ValueText);
			return false;
		}

		// Name cannot be invalid input by user
		if (!SCS900ShapeObjectDB.Instance.IsValidPointName(WorkflowArgs.SaveObjectWorkflowArgs.LastLineName.StringValue, true))
		{
			// The database builds the message around the "line" substring.
			errorMsg = SCS900ShapeObjectDB.Instance.InvalidNameMsg(SCS900Strings.Substring_line);
			return false;
		}

		return true;
	}

	protected override bool OnAction()
	{
		return true;
	}
}

// ---------------------------- Panel Base Tasks -----------------------
/// <summary>
/// Is this to be part of the Surface
/// </summary>
internal class SurfaceLinePanelTask : WorkflowPanelTask
{
	public override NLSmartString TaskName { get { return GetDefaultSettingTaskName(SCS900Strings.Lbl_IncludeInSurface, WorkflowArgs.SaveObjectWorkflowArgs.IsSurfaceLine); } }

	private IGCCheckBoxGroupControl mIncludeInSurface;

	public SurfaceLinePanelTask(IWorkflowArgs args) : base(args)
	{
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		// Surface Line
		mIncludeInSurface = UIFactory.CreateCheckBoxGroupControl();
		mIncludeInSurface.AddCheckBox(SCS900Strings.Item_IncludeInSurface);
		// Index 0 is the only box, and it starts from the stored IsSurfaceLine value.
		mIncludeInSurface.SetChecked(0, WorkflowArgs.SaveObjectWorkflowArgs.IsSurfaceLine.BoolValue);
		panel.AddControl(mIncludeInSurface);
		return true;
	}

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		errorMsg = NLSmartString.Empty;

		SetBoolParamValue(WorkflowArgs.SaveObjectWorkflowArgs.IsSurfaceLine, mIncludeInSurface.IsChecked(0));
		if (WorkflowArgs.SaveObjectWorkflowArgs.IsSurfaceLine.BoolValue)
		{
			// Surface line -- a non surface line becomes a breakline
			if (WorkflowArgs.SaveObjectWorkflowArgs.LineDataGroup.IntValue == (int) jobDataGroup.NonSurface)
			{
				SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LineDataGroup, (int) jobDataGroup.SurfaceBreakline);
				SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int) jobPointSubType.Break);
			}
			return true;
		}

		// Non Surface line
		if (WorkflowArgs.SaveObjectWorkflowArgs.LineDataGroup.IntValue != (int) jobDataGroup.NonSurface)
		{
			SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LineDataGroup, (int) jobDataGroup.NonSurface);
			if (WorkflowArgs.SaveObjectWorkflowArgs.CloseOnCompletion.BoolValue)
			{
				SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int) jobPointSubType.Area);
			}
			else
			{
				SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int) jobPointSubType.Curve);
			}
		}
		return true;
	}

	protected override bool OnAction()
	{
		return true;
	}
}

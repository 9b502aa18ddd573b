/*
 * Final panel of the save-line workflow, where the user chooses whether the line is closed and,
 * for surface lines, which of three surface groups it belongs to. LineTypePanelTask derives
 * LineDataGroup and LinePointSubType from those choices and writes them into the shared
 * WorkflowArgs.SaveObjectWorkflowArgs, which the earlier panels also set. It checks the shape
 * database's OuterBoundary both in the constructor and during validation, so a second outer
 * boundary is not saved. LineDataGroupFormatter supplies the radio button labels.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

// ---------------------------- Final Task -----------------------

/// <summary>
/// Choose whether the line is closed and, for a surface line, its type
/// </summary>
internal class LineTypePanelTask : WorkflowPanelTask
{
	#region Properties
	
	/// <summary>
	/// Maps the stored sub type to a label. Break picks the closed or open breakline text from
	/// CloseOnCompletion; any unlisted value gets the plain line label, the same as Curve.
	/// </summary>
	public NLSmartString LineTypeName
	{
		get
		{
			int selectedTypeValue = WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType.IntValue;
			switch (selectedTypeValue)
			{
				case (int) jobPointSubType.Break:
					return WorkflowArgs.SaveObjectWorkflowArgs.CloseOnCompletion.BoolValue ? SCS900Strings.Value_LineType_Breakline_Closed : SCS900Strings.Value_LineType_Breakline_Open;
				case (int) jobPointSubType.Inner:
					return SCS900Strings.Value_LineType_VolumeBndry;
				case (int) jobPointSubType.Outer:
					return SCS900Strings.Value_LineType_OuterBndry;
				case (int) jobPointSubType.Curve:
					return SCS900Strings.Value_LineType_Line;
				case (int) jobPointSubType.Area:
					return SCS900Strings.Value_LineType_Area;
				default:
					return SCS900Strings.Value_LineType_Line;
			}
		}
	}

	public override NLSmartString TaskName
	{
		get
		{
			return SCS900Strings.ValueLabelWithValueFormat(SCS900Strings.Lbl_LineType_Job, 
				LineTypeName);
		}
	}

	#endregion

	#region Private attributes

	/// <summary>
	/// The array order sets the radio button order: breakline at index 0, volume boundary at 1,
	/// surface boundary at 2.
	/// </summary>
	internal static LineDataGroupFormatter[] lineTypeFormatters =
	{
		new LineDataGroupFormatter(jobDataGroup.SurfaceBreakline),
		new LineDataGroupFormatter(jobDataGroup.VolumeBoundary),
		new LineDataGroupFormatter(jobDataGroup.SurfaceBoundary)
	};
	private IGCCheckBoxGroupControl mCheckBoxGroup;
	private IGCRadioButtonGroupControl mRadioButtonGroup;

	#endregion

	public LineTypePanelTask(IWorkflowArgs args)
		: base(args)
	{
		// The constructor runs while the workflow is being built, before any panel validates, so
		// it sees only the sub type passed in the args. An Outer sub type is turned into Break
		// when the database already holds an outer boundary.
		if ((int) jobPointSubType.Outer == WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType.IntValue)
		{
			var lexists =
				SCS900ShapeObjectDB.Instance.OuterBoundary !=
				null;
			if (lexists)
			{
				// Already exists so make a Boundary as breakline
				SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType,
					(int)jobPointSubType.Break);
			}
		}
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		mCheckBoxGroup = UIFactory.CreateCheckBoxGroupControl();

		// Closed line
		mCheckBoxGroup.AddCheckBox(SCS900Strings.Item_CloseLine);
		mCheckBoxGroup.SetChecked(0, WorkflowArgs.SaveObjectWorkflowArgs.CloseOnCompletion.BoolValue);
		panel.AddControl(mCheckBoxGroup);

		// Line type choice only for surface lines
		if (WorkflowArgs.SaveObjectWorkflowArgs.IsSurfaceLine.BoolValue)
		{
			mRadioButtonGroup = UIFactory.CreateRadioButtonGroupControl();
			foreach (LineDataGroupFormatter item in lineTypeFormatters)
			{
				int radioIndex = mRadioButtonGroup.AddRadioButton(item);
				// Preselects the button whose group matches the stored LineDataGroup; for example,
				// a stored SurfaceBoundary selects index 2.
				if ((int)item.Value == WorkflowArgs.SaveObjectWorkflowArgs.LineDataGroup.IntValue)
				{
					mRadioButtonGroup.SelectedIndex = radioIndex;
				}
			}
			// The radio group is attached to checkbox 0, the close line box.
			mCheckBoxGroup.AttachControls(0, new IGCUIControl[] { mRadioButtonGroup });
		}

		return true;
	}

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		SetBoolParamValue(WorkflowArgs.SaveObjectWorkflowArgs.CloseOnCompletion,
			mCheckBoxGroup.IsChecked(0));

		if (WorkflowArgs.SaveObjectWorkflowArgs.IsSurfaceLine.BoolValue)
		{
			// Surface lines take their group from the selected radio item. mRadioButtonGroup is
			// created only if IsSurfaceLine was set when the panel was built.
			SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LineDataGroup,
				(int)((LineDataGroupFormatter)mRadioButtonGroup.SelectedItem).Value);

			// If Closing, Open bndry and internal bndry must be fixed
			if (WorkflowArgs.SaveObjectWorkflowArgs.CloseOnCompletion.BoolValue)
			{
				var lineDataGroup = ((LineDataGroupFormatter)mRadioButtonGroup.SelectedItem).Value;
				switch ( lineDataGroup )
				{
					case jobDataGroup.SurfaceBreakline:
						SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int)jobPointSubType.Break);
						break;
					case jobDataGroup.VolumeBoundary:
						SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int)jobPointSubType.Inner);
						break;
					case jobDataGroup.SurfaceBoundary:
						SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int)jobPointSubType.Outer);
						break;
				}
			}
			else
			{
				SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int)jobPointSubType.Break);
			}
		}
		else
		{
			// Non-surface lines get NonSurface, with Area when closed and Curve when open,
			// matching SurfaceLinePanelTask.
			SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LineDataGroup, (int)jobDataGroup.NonSurface);
			if (WorkflowArgs.SaveObjectWorkflowArgs.CloseOnCompletion.BoolValue)
			{
				SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int)jobPointSubType.Area);
			}
			else
			{
				SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType, (int)jobPointSubType.Curve);
			}
		}

		// Only one outer boundary may exist
		if (WorkflowArgs.SaveObjectWorkflowArgs.LinePointSubType.IntValue == (int)jobPointSubType.Outer)
		{
			var lexists =
				SCS900ShapeObjectDB.Instance.OuterBoundary !=
				null;

			if (lexists)
			{
				// Boundary already exists so show error
				errorMsg = SCS900Strings.Err_OuterBoundaryExists;
				return false;
			}
		}

		errorMsg = NLSmartString.Empty;
		return true;
	}

	protected override bool OnAction()
	{
		return true;
	}
}

/// <summary>
/// Wraps a jobDataGroup value with a display name so it can serve as a radio button item.
/// </summary>
internal class LineDataGroupFormatter : NLEnumFormatWrapper<jobDataGroup>
{
	public LineDataGroupFormatter(jobDataGroup value) : base(value)
	{
	}

	/// <summary>
	/// SurfaceBreakline always uses the open breakline label. Any group other than the three listed
	/// shows the not-applicable label.
	/// </summary>
	protected override NLSmartString GetName(jobDataGroup value)
	{
		switch (value)
		{
			case jobDataGroup.SurfaceBreakline: //Breakline
				return SCS900Strings.Value_LineType_Breakline_Open;
			case jobDataGroup.VolumeBoundary: //Internal boundary
				return SCS900Strings.Value_LineType_VolumeBndry;
			case jobDataGroup.SurfaceBoundary: //External boundary
				return SCS900Strings.Value_LineType_OuterBndry;
			default:
				return SCS900Strings.Value_N_A;
		}
	}
}

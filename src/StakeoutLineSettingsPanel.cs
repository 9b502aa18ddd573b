/*
 * Builds the stakeout line settings panel, turns its inputs back into the shared
 * StakeoutSettingArgs parameters, logs what changed and applies the line offsets to the design
 * alignment. OnCreatePanel fills each control from the current parameter values and then snapshots
 * those values with StoreInitialSettings. OnValidateData parses the controls into the parameters,
 * returns false with an error message on bad input, and compares against the snapshot to decide
 * whether to write task log sections. OnAction reads the stored parameters and pushes the offsets,
 * start station and node setting onto the alignment, putting the old alignment values back if the
 * new ones are refused. Offsets are shown as magnitudes with a separate side combo, and the sign
 * is rebuilt on validation.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.DataManagement.Workflows;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.GeometricObjects;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using static Brimeto.SCS900.Framework.WorkflowArgs.StakeoutSettingArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class StakeoutLineSettingsPanel : WorkflowPanelTask
{
	/// <summary>
	/// Holds only the methods that pass IsElevationMethodEnabled, so a combo position need not
	/// match a method's stored value.
	/// </summary>
	private IGCComboBoxControl elevationMethodCombo;

	private IGCEditableTextControl startStationText;

	private IGCEditableTextControl stationIntervalText;

	private IGCComboBoxControl autoAdvanceCombo;

	private IGCEditableTextControl horizontalOffsetText;

	private IGCComboBoxControl horizontalSideCombo;

	private IGCEditableTextControl verticalOffsetText;

	private IGCComboBoxControl verticalSideCombo;

	private IGCComboBoxControl createNodesCombo;

	private IGCEditableTextControl lineElevationText;

	private IGCEditableTextControl surfaceOffsetText;

	private IGCComboBoxControl surfaceOffsetTypeCombo;

	private IGCComboBoxControl surfaceOffsetSideCombo;

	/// <summary>
	/// Snapshot of the parameter values taken when the panel is built, compared later by
	/// HaveSettingsChanged and by the surface offset logging in OnValidateData.
	/// </summary>
	private double initialHorizontalOffset;

	private double initialVerticalOffset;

	private double initialStartStation;

	private double initialStationInterval;

	private int initialAdvanceMethod;

	private int initialGenerateTangents;

	private int initialElevationMethod;

	private double initialSurfaceOffset;

	private int initialSurfaceOffsetType;

	private double initialLineElevation;

	public override NLSmartString TaskName => SCS900Strings.Lbl_StakeoutElev;

	public StakeoutLineSettingsPanel(IWorkflowArgs args)
		: base(args)
	{
	}

	/// <summary>
	/// Hides Tilted when there is a base line, FromLine when the alignment has 3D geometry, and
	/// both surface-offset methods when there is no usable design surface; for example a base line
	/// with a surface still allows Surface but not Tilted.
	/// </summary>
	public static bool IsElevationMethodEnabled(StakeoutSettingArgs.StakeLineElevationMethod method, bool hasBaseLine, bool has3DGeometry, bool hasDesignSurface)
	{
		if (hasBaseLine && method.Value == StakeLineElevations.Tilted)
		{
			return false;
		}
		if (has3DGeometry && method.Value == StakeLineElevations.FromLine)
		{
			return false;
		}
		if (!hasDesignSurface && UsesSurfaceOffset(method))
		{
			return false;
		}
		return true;
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		// These locals are reused for each row, so after the surface offset row is built, compound
		// refers to that row, and the elevation method loop below attaches it.
		IGCStaticTextControl label = null;
		IGCCompoundControl compound = null;
		IGCBitmapControl divider = null;
		horizontalOffsetText = UIFactory.CreateEditableTextControl(true);
		// Only the magnitude is shown; the side combo carries the sign, and OnValidateData
		// rebuilds the signed value from both.
		horizontalOffsetText.ValueText = LineHOffset.AbsValue;
		((IGCLabeledControl)horizontalOffsetText).ValueWidthType = UIControlWidthType.Percent50;
		horizontalSideCombo = UIFactory.CreateComboBoxControl();
		horizontalSideCombo.AddItem(SCS900Strings.Value_LeftOfLine);
		horizontalSideCombo.AddItem(SCS900Strings.Value_RightOfLine);
		// LineIsLeft true gives 1, which fails the "!= 1" test, so index 0 (left) is chosen; false
		// selects index 1 (right).
		horizontalSideCombo.SelectedIndex = ((LineIsLeft.BoolValue ? 1 : 0) != 1) ? 1 : 0;
		horizontalSideCombo.WidthType = UIControlWidthType.Percent50;
		label = UIFactory.CreateStaticTextControl();
		label.StaticTextLabel = SCS900Strings.Lbl_HorizontalOffset;
		compound = UIFactory.CreateCompoundControl();
		compound.AddLeftControl(label);
		compound.AddRightControl(horizontalSideCombo);
		compound.AddRightControl(horizontalOffsetText);
		panel.AddControl(compound);
		verticalOffsetText = UIFactory.CreateEditableTextControl(true);
		((IGCLabeledControl)verticalOffsetText).ValueWidthType = UIControlWidthType.Percent50;
		verticalOffsetText.ValueText = LineVOffset.AbsValue;
		verticalSideCombo = UIFactory.CreateComboBoxControl();
		verticalSideCombo.AddItem(SCS900Strings.Value_Above);
		verticalSideCombo.AddItem(SCS900Strings.Value_Below);
		// LineIsBelow true selects index 1 (below), matching the negation applied to the vertical
		// offset in OnValidateData.
		verticalSideCombo.SelectedIndex = (LineIsBelow.BoolValue ? 1 : 0) != 0 ? 1 : 0;
		verticalSideCombo.WidthType = UIControlWidthType.Percent50;
		label = UIFactory.CreateStaticTextControl();
		label.StaticTextLabel = SCS900Strings.Lbl_VerticalOffset;
		compound = UIFactory.CreateCompoundControl();
		compound.AddLeftControl(label);
		compound.AddRightControl(verticalSideCombo);
		compound.AddRightControl(verticalOffsetText);
		panel.AddControl(compound);
		divider = UIFactory.CreateBitmapControl();
		divider.SetBitmap(UIFactory.GetWorkflowDividerImage(), false, "");
		((IGCUIControl)divider).Size = divider.SmartBitmap.Size;
		panel.AddControl(divider);
		elevationMethodCombo = UIFactory.CreateComboBoxControl();
		elevationMethodCombo.LabelText = SCS900Strings.Lbl_StakeoutElev;
		elevationMethodCombo.WidthType = UIControlWidthType.Full;
		panel.AddControl(elevationMethodCombo);
		lineElevationText = UIFactory.CreateEditableTextControl(true);
		((IGCLabeledControl)lineElevationText).LabelText = SCS900Strings.Lbl_LineElevation;
		lineElevationText.ValueText = UserEnteredLineElev.ValueWithUnit;
		((IGCLabeledControl)lineElevationText).ValueWidthType = UIControlWidthType.Full;
		label = UIFactory.CreateStaticTextControl();
		label.StaticTextLabel = SCS900Strings.Lbl_SurfaceOffset;
		surfaceOffsetText = UIFactory.CreateEditableTextControl(true);
		((IGCLabeledControl)surfaceOffsetText).ValueWidthType = UIControlWidthType.Percent50;
		surfaceOffsetSideCombo = UIFactory.CreateComboBoxControl();
		surfaceOffsetSideCombo.WidthType = UIControlWidthType.FillRemainder;
		surfaceOffsetSideCombo.AddItem(SCS900Strings.Value_Above);
		surfaceOffsetSideCombo.AddItem(SCS900Strings.Value_Below);
		compound = UIFactory.CreateCompoundControl();
		compound.AddLeftControl(label);
		compound.AddRightControl(surfaceOffsetSideCombo);
		compound.AddRightControl(surfaceOffsetText);
		surfaceOffsetTypeCombo = UIFactory.CreateComboBoxControl();
		surfaceOffsetTypeCombo.LabelText = SCS900Strings.Lbl_SurfaceOffsetType;
		surfaceOffsetTypeCombo.WidthType = UIControlWidthType.Full;
		SurfaceOffsetTextType[] surfaceOffsetTypes = SurfaceOffsetTextType.SurfaceOffsetTypes;
		foreach (SurfaceOffsetTextType surfaceOffsetTextType in surfaceOffsetTypes)
		{
			surfaceOffsetTypeCombo.AddItem(surfaceOffsetTextType);
			// Selects the combo entry whose value equals the stored surface offset type; if none
			// matches, no entry is selected here.
			if (StakeoutSettingArgs.SurfaceOffsetType.IntValue == (int)surfaceOffsetTextType.Value)
			{
				surfaceOffsetTypeCombo.SelectedItem = surfaceOffsetTextType;
			}
		}
		// A negative stored offset means below, so -0.3 shows "Below" with 0.3 in the text field.
		if (StakeoutSettingArgs.SurfaceOffset.DoubleValue < 0.0)
		{
			surfaceOffsetSideCombo.SelectedIndex = 1;
		}
		else
		{
			surfaceOffsetSideCombo.SelectedIndex = 0;
		}
		surfaceOffsetText.ValueText = StakeoutSettingArgs.SurfaceOffset.AbsoluteValueWithUnit;
		StakeLineElevationMethod[] array = stakeLineElevationMethods;
		foreach (StakeLineElevationMethod method in array)
		{
			// GetData returns an object, so a missing or non-bool entry counts as false instead of
			// failing the cast.
			bool hasBaseLine = (base.GetData("SurveyMeasurementHasBaseLine") is bool && (bool)base.GetData("SurveyMeasurementHasBaseLine"));
			bool has3DGeometry = (base.GetData("DoesAlignmentHave3DGeometry") is bool && (bool)base.GetData("DoesAlignmentHave3DGeometry"));
			bool hasSurface = SCS900ShapeObjectDB.Instance.GetDesignSurface() != null;
			// The && stops HasDesignSurface from being called when GetDesignSurface returned null.
			if (IsElevationMethodEnabled(method, hasBaseLine, has3DGeometry, hasSurface && SCS900ShapeObjectDB.Instance.GetDesignSurface().HasDesignSurface()))
			{
				int index = elevationMethodCombo.AddItem(method);
				// AddItem returns the combo position, so the stored method is matched by value; if
				// that method was filtered out, nothing is selected here.
				if ((int)method.Value == StakeLineElevation.IntValue)
				{
					elevationMethodCombo.SelectedIndex = index;
				}
				if (UsesSurfaceOffset(method))
				{
					// Attached controls belong to one combo entry, so the surface offset row and
					// type combo go with both surface-offset methods and the line elevation field
					// goes only with the user-entered method.
					elevationMethodCombo.AttachControls(index, compound, surfaceOffsetTypeCombo);
				}
				else if (method.Value == StakeLineElevations.UserEntered)
				{
					elevationMethodCombo.AttachControls(index, lineElevationText);
				}
			}
		}
		divider = UIFactory.CreateBitmapControl();
		divider.SetBitmap(UIFactory.GetWorkflowDividerImage(), false, "");
		((IGCUIControl)divider).Size = divider.SmartBitmap.Size;
		panel.AddControl(divider);
		startStationText = UIFactory.CreateEditableTextControl(true);
		startStationText.ValueText = LineStartStation.ValueWithUnit;
		((IGCLabeledControl)startStationText).LabelText = SCS900Strings.Lbl_LineStartStation;
		((IGCLabeledControl)startStationText).ValueWidthType = UIControlWidthType.Full;
		panel.AddControl(startStationText);
		stationIntervalText = UIFactory.CreateEditableTextControl(true);
		stationIntervalText.ValueText = StationInterval.ValueWithUnit;
		((IGCLabeledControl)stationIntervalText).LabelText = SCS900Strings.Lbl_StationInterval;
		((IGCLabeledControl)stationIntervalText).ValueWidthType = UIControlWidthType.Full;
		panel.AddControl(stationIntervalText);
		autoAdvanceCombo = UIFactory.CreateComboBoxControl();
		autoAdvanceCombo.WidthType = UIControlWidthType.Full;
		autoAdvanceCombo.LabelText = SCS900Strings.Lbl_AutoAdvance;
		autoAdvanceCombo.AddItem(SCS900Strings.Value_No);
		autoAdvanceCombo.AddItem(SCS900Strings.Item_AutoAdvance_ToNextStation);
		autoAdvanceCombo.AddItem(SCS900Strings.Item_AutoAdvance_ToPrevStation);
		// The item order No, next, previous makes the combo index equal the stored advance value
		// 0, 1 or 2.
		autoAdvanceCombo.SelectedIndex = StationAdvanceMethod.IntValue;
		panel.AddControl(autoAdvanceCombo);
		createNodesCombo = UIFactory.CreateComboBoxControl();
		createNodesCombo.LabelText = SCS900Strings.Lbl_CreateNodes;
		createNodesCombo.AddItem(SCS900Strings.Value_Yes);
		createNodesCombo.WidthType = UIControlWidthType.FillRemainder;
		createNodesCombo.AddItem(SCS900Strings.Value_No);
		// The items are Yes then No, so a stored value of 1 selects index 0 and any other value
		// selects index 1.
		createNodesCombo.SelectedIndex = ((LineGenerateTangents.IntValue != 1) ? 1 : 0);
		panel.AddControl(createNodesCombo);
		((IGCUIControl)UIFactory.GetActiveForm()).BeginInvoke(new EventHandler(CheckLineIs3D));
		// Runs after the controls are filled, so the snapshot holds the values the user first
		// sees.
		StoreInitialSettings();
		return true;
	}

	/// <summary>
	/// True for Surface and SurfaceAlongLine only; these are the methods that need a design surface
	/// and the surface offset controls.
	/// </summary>
	private static bool UsesSurfaceOffset(StakeoutSettingArgs.StakeLineElevationMethod method)
	{
		if (method.Value != StakeLineElevations.Surface)
		{
			return method.Value == StakeLineElevations.SurfaceAlongLine;
		}
		return true;
	}

	/// <summary>
	/// Writes parameters one group at a time, so an early return leaves the groups already parsed
	/// stored.
	/// </summary>
	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		errorMsg = null;
		try
		{
			SetParamValue(LineStartStation, startStationText.ValueText);
		}
		catch (FormatException)
		{
			// Unlike the later fields, a bad start station throws instead of returning false with
			// a message.
			throw new FormatInvalidValueException();
		}
		double stationInterval;
		try
		{
			// Keeps the previous interval so it can be written back if the new one is rejected.
			stationInterval = StationInterval.DoubleValue;
			SetParamValue(StationInterval, stationIntervalText.ValueText);
			// Entering 0 or -5 puts the old interval back and reports an invalid value; 10 is
			// kept.
			if (NLMath.IsZeroDistance(StationInterval.DoubleValue) || StationInterval.DoubleValue <= 0.0)
			{
				SetParamValue(StationInterval, NLSmartString.FromFixedText(stationInterval.ToString()));
				errorMsg = SCS900Strings.Err_NotAValidValue;
				return false;
			}
		}
		catch (FormatException)
		{
			errorMsg = SCS900Strings.Err_NotAValidValue;
			return false;
		}
		// The combo index is stored directly, following the item order set up in OnCreatePanel.
		SetParamValue(StationAdvanceMethod, NLSmartString.From(autoAdvanceCombo.SelectedIndex));
		try
		{
			// The text holds only a magnitude, so the formatter takes a minimum of zero and the
			// sign comes from the side combo.
			IDoubleFormatter doubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Distance, new MinValidator<double>(0.0));
			double horizontalOffset = doubleFormatter.FromString(horizontalOffsetText.ValueText.ToString());
			// Left is stored as negative: 1.5 with "Left of line" becomes -1.5.
			if (horizontalSideCombo.SelectedIndex == 0)
			{
				horizontalOffset *= -1.0;
			}
			SetDoubleParamValue(LineHOffset, horizontalOffset);
		}
		catch (FormatException)
		{
			errorMsg = SCS900Strings.Err_NotAValidValue;
			return false;
		}
		try
		{
			IDoubleFormatter verticalFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Elevation, new MinValidator<double>(0.0));
			double verticalOffset = verticalFormatter.FromString(verticalOffsetText.ValueText.ToString());
			// Below is stored as negative: 0.2 with "Below" becomes -0.2.
			if (verticalSideCombo.SelectedIndex == 1)
			{
				verticalOffset *= -1.0;
			}
			SetDoubleParamValue(LineVOffset, verticalOffset);
		}
		catch (FormatException)
		{
			errorMsg = SCS900Strings.Err_NotAValidValue;
			return false;
		}
		SetParamBoolValue(LineIsLeft, horizontalSideCombo.SelectedIndex == 0);
		SetParamBoolValue(LineIsBelow, verticalSideCombo.SelectedIndex == 1);
		// Inverts the mapping used in OnCreatePanel: index 0 (Yes) stores 1 and index 1 (No)
		// stores 0.
		SetIntParamValue(LineGenerateTangents, (createNodesCombo.SelectedIndex == 0) ? 1 : 0);
		SetIntParamValue(StakeLineElevation, (int)((StakeLineElevationMethod)elevationMethodCombo.SelectedItem).Value);
		if (StakeLineElevation.IntValue == (int)StakeLineElevations.UserEntered)
		{
			// The text is stored before the check, so an empty elevation is already saved when the
			// error is returned.
			SetParamValue(UserEnteredLineElev, lineElevationText.ValueText);
			if (Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Elevation).FromString(lineElevationText.ValueText.ToString()) == NLConstants.MissingDoubleValue)
			{
				errorMsg = SCS900Strings.EnterLineElevation;
				return false;
			}
		}
		// Values 1 and 2 take the same surface offset branch as in LogSettingsIfChanged and
		// HaveSettingsChanged.
		if (StakeLineElevation.IntValue == 1 || StakeLineElevation.IntValue == 2)
		{
			double surfaceOffset = MeasurementSettingBaseArgs.m_dbleFormatter.FromString(surfaceOffsetText.ValueText.ToString());
			// The missing-value result is not negated, so it is stored as-is whichever side is
			// chosen.
			if (surfaceOffset != NLConstants.MissingDoubleValue && surfaceOffsetSideCombo.SelectedIndex != 0)
			{
				surfaceOffset *= -1.0;
			}
			SetDoubleParamValue(StakeoutSettingArgs.SurfaceOffset, surfaceOffset);
			SetIntParamValue(StakeoutSettingArgs.SurfaceOffsetType, (int)((SurfaceOffsetTextType)surfaceOffsetTypeCombo.SelectedItem).Value);
			// Logs the surface offset in its own section when it or its type differs from the
			// snapshot; LogSettingsIfChanged below may list it again.
			if (initialSurfaceOffset != StakeoutSettingArgs.SurfaceOffset.DoubleValue || initialSurfaceOffsetType != StakeoutSettingArgs.SurfaceOffsetType.IntValue)
			{
				IGCTaskSection section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Lbl_SurfaceOffset, LoggerFlags.Normal);
				section.AddText(((IGCLabeledControl)surfaceOffsetText).LabelText, StakeoutSettingArgs.SurfaceOffset.ValueWithUnit);
				section.Save();
			}
		}
		// Runs last so the comparison sees every parameter written above.
		LogSettingsIfChanged();
		return true;
	}

	/// <summary>
	/// Acts only when the "DesignSurface" data is a SCS900PolyAlignment; otherwise nothing is
	/// changed and true is returned.
	/// </summary>
	protected override bool OnAction()
	{
		if (base.GetData("DesignSurface") != null)
		{
			SCS900PolyAlignment alignment = (IGCAlignment)base.GetData("DesignSurface") as SCS900PolyAlignment;
			if (alignment != null)
			{
				double oldHorizontalOffset;
				double oldVerticalOffset;
				double oldStartStation;
				bool oldGenerateTangents;
				// The current alignment values are read first so they can be restored if the new
				// set is refused.
				alignment.GetParameters(out oldHorizontalOffset, out oldVerticalOffset, out oldStartStation, out oldGenerateTangents);
				double horizontalOffset = StakeoutSettingArgs.LineHOffset.DoubleValue;
				double verticalOffset = StakeoutSettingArgs.LineVOffset.DoubleValue;
				double startStation = StakeoutSettingArgs.LineStartStation.DoubleValue;
				bool result = alignment.SetParameters(horizontalOffset, verticalOffset, startStation, StakeoutSettingArgs.LineGenerateTangents.IntValue != 0);
				if (!result)
				{
					ShowErrorMessage(SCS900Strings.Msg_UnableToOffsetSegments);
					// Restores the old values so a refused offset leaves the alignment as it was
					// before this call.
					alignment.SetParameters(oldHorizontalOffset, oldVerticalOffset, oldStartStation, oldGenerateTangents);
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Runs once after panel creation and only warns; it does not stop the panel from opening.
	/// </summary>
	private void CheckLineIs3D(object sender, EventArgs e)
	{
		if (base.GetData("SurveyMeasurementLineIsFMP") is bool && (bool)base.GetData("SurveyMeasurementLineIsFMP"))
		{
			ShowErrorMessage(SCS900Strings.Msg_LineMustBe3D);
		}
	}

	private void LogSettingsIfChanged()
	{
		if (!HaveSettingsChanged())
		{
			return;
		}
		IGCTaskSection section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Workflow_StkOutLineSettings, LoggerFlags.Normal);
		section.AddText(SCS900Strings.Column_HorizOffset, LineHOffset.ValueWithUnit);
		section.AddText(SCS900Strings.Lbl_VOffset, LineVOffset.ValueWithUnit);
		// Relies on each method's position in stakeLineElevationMethods matching its stored value.
		section.AddText(SCS900Strings.Lbl_StakeoutElev, stakeLineElevationMethods[StakeLineElevation.IntValue].Name);
		// Adds only the fields of the active elevation method: surface offset and type for 1 or 2,
		// line elevation for 3, nothing else otherwise.
		switch (StakeLineElevation.IntValue)
		{
		case 1:
		case 2:
			section.AddText(SCS900Strings.Lbl_SurfaceOffset, StakeoutSettingArgs.SurfaceOffset.ValueWithUnit);
			section.AddText(SCS900Strings.Lbl_SurfaceOffsetType, (StakeoutSettingArgs.SurfaceOffsetType.IntValue == 0) ? SCS900Strings.Value_Vertical : SCS900Strings.Value_Perpendicular);
			break;
		case 3:
			section.AddText(SCS900Strings.Lbl_LineElevation, StakeoutSettingArgs.UserEnteredLineElev.ValueWithUnit);
			break;
		}
		section.AddText(SCS900Strings.Lbl_StartStation, StakeoutSettingArgs.LineStartStation.ValueWithUnit);
		section.AddText(SCS900Strings.Lbl_StationInterval, StakeoutSettingArgs.StationInterval.ValueWithUnit);
		// Values outside 0 to 2 add no auto advance line.
		switch (StationAdvanceMethod.IntValue)
		{
		case 0:
			section.AddText(SCS900Strings.Lbl_AutoAdvance, SCS900Strings.Value_No);
			break;
		case 1:
			section.AddText(SCS900Strings.Lbl_AutoAdvance, SCS900Strings.Item_AutoAdvance_ToNextStation);
			break;
		case 2:
			section.AddText(SCS900Strings.Lbl_AutoAdvance, SCS900Strings.Item_AutoAdvance_ToPrevStation);
			break;
		}
		section.AddText(SCS900Strings.Lbl_CreateNodes, (StakeoutSettingArgs.LineGenerateTangents.IntValue == 1) ? SCS900Strings.Value_Yes : SCS900Strings.Value_No);
		section.Save();
	}

	/// <summary>
	/// Compares with exact equality against the snapshot; method-specific fields count only for the
	/// active method, so a changed line elevation while method 1 is active reports no change.
	/// </summary>
	private bool HaveSettingsChanged()
	{
		if (initialHorizontalOffset != LineHOffset.DoubleValue || initialVerticalOffset != LineVOffset.DoubleValue || initialStartStation != LineStartStation.DoubleValue || initialStationInterval != StationInterval.DoubleValue || initialAdvanceMethod != StationAdvanceMethod.IntValue)
		{
			return true;
		}
		if (initialGenerateTangents != LineGenerateTangents.IntValue)
		{
			return true;
		}
		if (initialElevationMethod != StakeLineElevation.IntValue)
		{
			return true;
		}
		switch (StakeLineElevation.IntValue)
		{
		case 1:
		case 2:
			if (initialSurfaceOffset != StakeoutSettingArgs.SurfaceOffset.DoubleValue)
			{
				return true;
			}
			return initialSurfaceOffsetType != StakeoutSettingArgs.SurfaceOffsetType.IntValue;
		case 3:
			return initialLineElevation != StakeoutSettingArgs.UserEnteredLineElev.DoubleValue;
		default:
			return false;
		}
	}

	/// <summary>
	/// Captures every field, including those of inactive elevation methods, so switching methods
	/// later still has a baseline.
	/// </summary>
	private void StoreInitialSettings()
	{
		initialHorizontalOffset = LineHOffset.DoubleValue;
		initialVerticalOffset = LineVOffset.DoubleValue;
		initialStartStation = LineStartStation.DoubleValue;
		initialStationInterval = StationInterval.DoubleValue;
		initialAdvanceMethod = StationAdvanceMethod.IntValue;
		initialGenerateTangents = LineGenerateTangents.IntValue;
		initialElevationMethod = StakeLineElevation.IntValue;
		initialSurfaceOffset = StakeoutSettingArgs.SurfaceOffset.DoubleValue;
		initialSurfaceOffsetType = StakeoutSettingArgs.SurfaceOffsetType.IntValue;
		initialLineElevation = StakeoutSettingArgs.UserEnteredLineElev.DoubleValue;
	}
}

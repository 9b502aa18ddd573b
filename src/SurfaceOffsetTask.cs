/*
 * Builds the Surface Offset settings panel and saves what the user enters back into the workflow
 * settings. OnCreatePanel reads the current values from MeasurementSettingWorkflowArgs and
 * StakeoutRoadSettingWorkflowArgs and fills the controls. OnValidateData later reads those same
 * controls back, writes the settings and logs a summary section, so it depends on OnCreatePanel
 * having created every control field first. The surface offset is stored as one signed number but
 * shown as a positive magnitude with an Above/Below choice, and the two methods convert between
 * these forms.
 */
using System;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;

/// <summary>
///This class represents the settings panel for the Surface Offset section
/// </summary>
class SurfaceOffsetTask : WorkflowPanelTask
{
    #region Private Controls

    /// <summary>
    /// Shows only the magnitude of the surface offset; the sign is carried by
    /// m_ctrlApplySurfOffset.
    /// </summary>
    private IGCEditableTextControl m_ctrlSurfaceOffset;
    private IGCComboBoxControl m_ctrlSurfaceOffsetType;
    /// <summary>
    /// Index 0 is Above and index 1 is Below; OnValidateData treats any index other than 0 as
    /// Below, so the order of AddItem calls matters.
    /// </summary>
    private IGCComboBoxControl m_ctrlApplySurfOffset;
    private IGCEditableTextControl m_ctrlHighTolerance;
    private IGCEditableTextControl m_ctrlLowTolerance;
    private IGCEditableTextControl m_txtCutDisplayInterval;
    private IGCEditableTextControl m_txtFillDisplayInterval;    
    /// <summary>
    /// The cut and fill help buttons share btnHelp_ClickEvent, so both open the same help workflow.
    /// </summary>
    private IGCBitmapButtonControl m_btnInterval;
    private IGCBitmapButtonControl m_btnInterval2;
    /// <summary>
    /// Index 0 is Enabled and index 1 is Disabled, matching the boolean mapping used when the panel
    /// is built.
    /// </summary>
    private IGCComboBoxControl m_ctrlEnableMachineMeasurementOffset;   
    private IGCCheckBoxGroupControl m_ctrlGroupMeasurementOffset;
    /// <summary>
    /// Index 0 is point name and index 1 is point code; point code corresponds to
    /// RoadDefaultPointInput being true.
    /// </summary>
    private IGCComboBoxControl m_ctrlDefaultPointInput;           

    #endregion

    public SurfaceOffsetTask(IWorkflowArgs wfArgs)
            : base(wfArgs)
    {
    }

    #region WorkflowPanelTask Overrides

    // Override existing task name to include the value of the surface offset

    public override NLSmartString TaskName
    {
        get
        {
            // The base helper builds the name from the label and the stored SurfaceOffset
            // parameter, so the name follows whatever value OnValidateData last wrote, sign
            // included.
            return base.GetDefaultSettingTaskName(SCS900Strings.Lbl_SurfaceOffset, MeasurementSettingWorkflowArgs.SurfaceOffset);
        }
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        // ValueText is filled in further down, after the stored offset has been split into sign
        // and magnitude.
        m_ctrlSurfaceOffset = UIFactory.CreateEditableTextControl(true);
        m_ctrlSurfaceOffset.LabelText = SCS900Strings.Lbl_SurfaceOffset;
        m_ctrlSurfaceOffset.RefreshDisplay();
        panel.AddControl(m_ctrlSurfaceOffset);

        m_ctrlSurfaceOffsetType = UIFactory.CreateComboBoxControl();
        // Each known offset type is added, and the one whose Value equals the stored integer
        // becomes selected; if none matches, SelectedItem keeps the control's default.
        SurfaceOffsetTextType[] surfaceOffsetTypes = SurfaceOffsetTextType.SurfaceOffsetTypes;
        for (int index = 0; index < surfaceOffsetTypes.Length; index++)
        {
            SurfaceOffsetTextType offsetType = surfaceOffsetTypes[index];
            m_ctrlSurfaceOffsetType.AddItem(offsetType);
            if (MeasurementSettingWorkflowArgs.SurfaceOffsetType.IntValue == (int)offsetType.Value)
            {
                m_ctrlSurfaceOffsetType.SelectedItem = offsetType;
            }
        }
        m_ctrlSurfaceOffsetType.WidthType = UIControlWidthType.OneQuarter;
        m_ctrlSurfaceOffsetType.LabelText = SCS900Strings.Lbl_SurfaceOffsetType;
        panel.AddControl(m_ctrlSurfaceOffsetType);


        m_ctrlApplySurfOffset = UIFactory.CreateComboBoxControl();
        m_ctrlApplySurfOffset.LabelText = SCS900Strings.ApplySurfaceOffset;
        m_ctrlApplySurfOffset.WidthType = UIControlWidthType.OneQuarter;
        m_ctrlApplySurfOffset.AddItem(SCS900Strings.Value_Above);
        m_ctrlApplySurfOffset.AddItem(SCS900Strings.Value_Below);
        panel.AddControl(m_ctrlApplySurfOffset);

        // If the value is negative
        if (MeasurementSettingWorkflowArgs.SurfaceOffset.DoubleValue < 0.0)
        {
            // Apply Surface Offset - Below
            m_ctrlApplySurfOffset.SelectedIndex = 1;

            // Set the value to positive
            SetDoubleParamValue(MeasurementSettingWorkflowArgs.SurfaceOffset, MeasurementSettingWorkflowArgs.SurfaceOffset.DoubleValue * -1);
        }
        else
        {
            // Apply Surface Offset - Above
            m_ctrlApplySurfOffset.SelectedIndex = 0;
        }
        // By this point a negative stored offset has been rewritten in the args as its positive
        // value, with Below selected; for example, a stored -0.25 selects Below and displays 0.25.
        // The args are therefore changed during panel creation, before any validation.
        m_ctrlSurfaceOffset.ValueText = MeasurementSettingWorkflowArgs.SurfaceOffset.ValueWithUnit;

        m_ctrlHighTolerance = UIFactory.CreateEditableTextControl(true);
        m_ctrlHighTolerance.ValueText = MeasurementSettingWorkflowArgs.HighTolerance.ValueWithUnit;
        m_ctrlHighTolerance.LabelText = SCS900Strings.Lbl_ToleranceAbove;
        m_ctrlHighTolerance.RefreshDisplay();
        panel.AddControl(m_ctrlHighTolerance);

        m_ctrlLowTolerance = UIFactory.CreateEditableTextControl(true);
        m_ctrlLowTolerance.ValueText = MeasurementSettingWorkflowArgs.LowTolerance.ValueWithUnit;
        m_ctrlLowTolerance.LabelText = SCS900Strings.Lbl_ToleranceBelow;
        m_ctrlLowTolerance.RefreshDisplay();
        panel.AddControl(m_ctrlLowTolerance);

        m_txtCutDisplayInterval = UIFactory.CreateEditableTextControl(true);
        m_txtCutDisplayInterval.ValueText = MeasurementSettingWorkflowArgs.CutDisplayInterval.ValueWithUnit;
        m_txtCutDisplayInterval.LabelText = SCS900Strings.Lbl_CutDisplayInterval;
        m_txtCutDisplayInterval.ValueWidthType = UIControlWidthType.OneQuarter;
        m_txtCutDisplayInterval.RefreshDisplay();
        panel.AddControl(m_txtCutDisplayInterval);

        // The help icon is attached inside the cut interval text control rather than added to the
        // panel on its own.
        m_btnInterval = UIFactory.CreateBitmapButtonControl(UIBitmapButton.IconHelp,false);
        m_btnInterval.Click += new EventHandler(btnHelp_ClickEvent);
        m_txtCutDisplayInterval.AddBitmapButton(m_btnInterval);

        m_txtFillDisplayInterval = UIFactory.CreateEditableTextControl(true);        
        m_txtFillDisplayInterval.ValueText = MeasurementSettingWorkflowArgs.FillDisplayInterval.ValueWithUnit;
        m_txtFillDisplayInterval.LabelText = SCS900Strings.Lbl_FillDisplayInterval;
        m_txtFillDisplayInterval.ValueWidthType = UIControlWidthType.OneQuarter;
        m_txtFillDisplayInterval.RefreshDisplay();
        panel.AddControl(m_txtFillDisplayInterval);

        // A second button is needed because each text control carries its own bitmap button
        // instance.
        m_btnInterval2 = UIFactory.CreateBitmapButtonControl(UIBitmapButton.IconHelp,false);
        m_btnInterval2.Click += new EventHandler(btnHelp_ClickEvent);
        m_txtFillDisplayInterval.AddBitmapButton(m_btnInterval2);

        // Create the Measurement Offset option
        m_ctrlEnableMachineMeasurementOffset = UIFactory.CreateComboBoxControl();
        m_ctrlEnableMachineMeasurementOffset.WidthType = UIControlWidthType.OneQuarter;
        m_ctrlEnableMachineMeasurementOffset.LabelText = SCS900Strings.Lbl_MeasurementOffset;
        m_ctrlEnableMachineMeasurementOffset.AddItem(SCS900Strings.Value_Enabled);
        m_ctrlEnableMachineMeasurementOffset.AddItem(SCS900Strings.Value_Disabled);
        // This setting comes from StakeoutRoadSettingWorkflowArgs rather than the measurement
        // args; true selects index 0 (Enabled).
        m_ctrlEnableMachineMeasurementOffset.SelectedIndex = StakeoutRoadSettingWorkflowArgs.RoadIsMeasurementOffsetOptionEnabled.BoolValue ? 0 : 1;
        panel.AddControl(m_ctrlEnableMachineMeasurementOffset);

        // Create point name/code input option
        m_ctrlDefaultPointInput = UIFactory.CreateComboBoxControl();
        m_ctrlDefaultPointInput.WidthType = UIControlWidthType.OneQuarter;
        m_ctrlDefaultPointInput.LabelText = NLFixedTextSmartString.ConvertFixedText(StringXorCodec.ApplyXor("", 61742));
        m_ctrlDefaultPointInput.AddItem(SCS900Strings.Lbl_PointName);
        m_ctrlDefaultPointInput.AddItem(SCS900Strings.Lbl_PointCode);
        // True selects index 1 (point code) and false selects index 0 (point name).
        m_ctrlDefaultPointInput.SelectedIndex = StakeoutRoadSettingWorkflowArgs.RoadDefaultPointInput.BoolValue ? 1 : 0;
        panel.AddControl(m_ctrlDefaultPointInput);

        // Create the Machine Measurement option
        m_ctrlGroupMeasurementOffset = UIFactory.CreateCheckBoxGroupControl();
        m_ctrlGroupMeasurementOffset.AddCheckBox(SCS900Strings.Item_EnableMachineMeasureup);
        // The group holds a single check box, so index 0 is the machine measureup option.
        m_ctrlGroupMeasurementOffset.SetChecked(0, MeasurementSettingWorkflowArgs.EnableMachineMeasureup.BoolValue);
        panel.AddControl(m_ctrlGroupMeasurementOffset);

        return true;
    }

    private void btnHelp_ClickEvent(object sender, EventArgs e)
    {
        // Creates the intervals help workflow through the workflow manager singleton and runs it
        // through the base task's ExecuteWorkflow.
        IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.MEAS_INTERVALS_HELP);
        ExecuteWorkflow(workflow);
    }

    /// <summary>
    /// Returns false with an error message only when the typed offset is negative; otherwise it
    /// writes every setting, logs a section and returns true.
    /// </summary>
    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = NLSmartString.Empty;

        // Get the current surface offset value
        double dbleSurfaceOffset = MeasurementSettingBaseArgs.m_dbleFormatter.FromString(m_ctrlSurfaceOffset.ValueText.ToString());

        // Check if the value is negative
        if (dbleSurfaceOffset < 0)
        {
            // A typed negative value is rejected because the direction must come from the
            // Above/Below choice; for example, entering "-0.5" fails here.
            errorMsg = SCS900Strings.Err_TheValueCanNotBeNegative;
            return false;
        }

        // Check if the surface offset is below the surface
        if (dbleSurfaceOffset != NLConstants.MissingDoubleValue && m_ctrlApplySurfOffset.SelectedIndex != 0)
        {
            // The missing-value sentinel is left as it is instead of being negated; otherwise
            // Below flips the sign, so 0.3 with Below is stored as -0.3.
            dbleSurfaceOffset *= -1;
        }

        SetDoubleParamValue(MeasurementSettingWorkflowArgs.SurfaceOffset, dbleSurfaceOffset);

        // The cast relies on the combo items being the SurfaceOffsetTextType objects added in
        // OnCreatePanel.
        SetIntParamValue(MeasurementSettingWorkflowArgs.SurfaceOffsetType, (int)(m_ctrlSurfaceOffsetType.SelectedItem as SurfaceOffsetTextType).Value);

        // Tolerances and intervals are passed on as raw control text, so converting them to
        // numbers is left to SetParamValue.
        SetParamValue(MeasurementSettingWorkflowArgs.HighTolerance, m_ctrlHighTolerance.ValueText);
        SetParamValue(MeasurementSettingWorkflowArgs.LowTolerance, m_ctrlLowTolerance.ValueText);
        SetParamValue(MeasurementSettingWorkflowArgs.CutDisplayInterval, m_txtCutDisplayInterval.ValueText);
        SetParamValue(MeasurementSettingWorkflowArgs.FillDisplayInterval, m_txtFillDisplayInterval.ValueText);
        SetBoolParamValue(MeasurementSettingWorkflowArgs.EnableMachineMeasureup, m_ctrlGroupMeasurementOffset.IsChecked(0));

        // Settings that belong to StakeoutRoadSettingWorkflowArgs go through a quick modifier
        // created for that args type.
        WorkflowArgsQuickModifier wfArgQuickModifier = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(StakeoutRoadSettingWorkflowArgs));
        // Selecting Enabled stores true; any other selection stores false.
        if (m_ctrlEnableMachineMeasurementOffset.SelectedItem as NLSmartString == SCS900Strings.Value_Enabled)
            wfArgQuickModifier.SetBoolValue(StakeoutRoadSettingWorkflowArgs.RoadIsMeasurementOffsetOptionEnabled, true);
        else
            wfArgQuickModifier.SetBoolValue(StakeoutRoadSettingWorkflowArgs.RoadIsMeasurementOffsetOptionEnabled, false);

        // Selecting point code stores true; point name, or anything else, stores false.
        if (m_ctrlDefaultPointInput.SelectedItem as NLSmartString == SCS900Strings.Lbl_PointCode)
            wfArgQuickModifier.SetBoolValue(StakeoutRoadSettingWorkflowArgs.RoadDefaultPointInput, true);
        else
            wfArgQuickModifier.SetBoolValue(StakeoutRoadSettingWorkflowArgs.RoadDefaultPointInput, false);

        // Opens a task log section titled with the surface offset label, using file logging.
        IGCTaskSection surfaceOffsetSection = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Lbl_SurfaceOffset, LoggerFlags.OnFileLogging);

        // Logs the stored signed value rather than the control text, so a Below offset appears as
        // negative.
        surfaceOffsetSection.AddText(((IGCLabeledControl)m_ctrlSurfaceOffset).LabelText, MeasurementSettingWorkflowArgs.SurfaceOffset.ValueWithUnit);
        // Index 0 is logged as vertical and any other index as perpendicular, which assumes that
        // order in SurfaceOffsetTypes.
        surfaceOffsetSection.AddText(SCS900Strings.Lbl_SurfaceOffsetType, m_ctrlSurfaceOffsetType.SelectedIndex == 0 ? SCS900Strings.Value_Vertical : SCS900Strings.Value_Perpendicular);
        surfaceOffsetSection.AddText(((IGCLabeledControl)m_ctrlHighTolerance).LabelText, m_ctrlHighTolerance.ValueText);
        surfaceOffsetSection.AddText(((IGCLabeledControl)m_ctrlLowTolerance).LabelText, m_ctrlLowTolerance.ValueText);
        surfaceOffsetSection.AddText(((IGCLabeledControl)m_txtCutDisplayInterval).LabelText, m_txtCutDisplayInterval.ValueText);
        surfaceOffsetSection.AddText(((IGCLabeledControl)m_txtFillDisplayInterval).LabelText, m_txtFillDisplayInterval.ValueText);
        // Only the six values above are written to the section; the measurement offset, point
        // input and machine measureup settings are not logged.
        surfaceOffsetSection.Save();

        return true;
    }

    /// <summary>
    /// Nothing happens here because all values are already stored during validation.
    /// </summary>
    protected override bool OnAction()
    {
        return true;
    }
    #endregion
}

/*
 * Builds the settings panel for moving measurements, covering the antenna or target height and the
 * recording interval. When a GPS receiver is connected, the panel edits the walking or driving
 * antenna height, plus a quick-release choice on one receiver kind. Otherwise it edits a
 * total-station target height and target type. OnCreatePanel fills the controls from stored
 * workflow settings, OnValidateData parses the controls and writes them back to those settings,
 * and OnAction pushes the saved height to the receiver or instrument. Button handlers launch child
 * workflows and copy their results back into the controls.
 */
using System;
using System.Runtime.CompilerServices;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Driver.GPS;
using Brimeto.SCS900.Driver.Instrument;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

#nullable disable
namespace Brimeto.SCS900.Data.DataManagement;

/// <summary>
/// The measureMode field is the state shared across steps: it is read once in OnCreatePanel and
/// reused by validation, action and the settings button.
/// </summary>
internal class AntennaHeightPanel : WorkflowPanelTask
{
  private IGCEditableTextControl heightControl;
  private IGCClickableTextControl targetTypeControl;
  private IGCBitmapButtonControl heightSettingsButton;
  private IGCComboBoxControl recordModeComboBox;
  private IGCEditableTextControl timeIntervalControl;
  private IGCEditableTextControl horizontalIntervalControl;
  private IGCEditableTextControl verticalIntervalControl;
  private MEASUREMODE measureMode;
  protected IGCBitmapButtonControl measureHeightButton;
  private IGCComboBoxControl quickReleaseComboBox;

  public AntennaHeightPanel(IWorkflowArgs args)
    : base(args)
  {
  }

  public override NLSmartString TaskName
  {
    // The task title comes from the horizontal density setting, not from any height value.
    get => this.GetDefaultSettingTaskName(SCS900Strings.Lbl_MeasurementDensity, WorkflowArgs.MovingMeasurementSettingArgs.Density);
  }

  protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
  {
    this.heightControl = UIFactory.CreateEditableTextControl(true);
    this.heightControl.ValueWidthType = UIControlWidthType.Full;
    // Reset before reading, so a panel whose args carry no MEASUREMODE data falls back to the enum
    // default; any non-null value is cast directly and must therefore be a MEASUREMODE.
    this.measureMode = default(MEASUREMODE);
    object measureModeData = this.Args.GetData("MEASUREMODE");
    if (measureModeData != null)
      this.measureMode = (MEASUREMODE) measureModeData;
    // Receiver connectivity decides the whole layout, and OnValidateData, OnAction and
    // OnHeightSettingsClicked ask again, so they assume the same answer as at creation time.
    if (GPSInterface.TheReceivers.IsReceiverConnected())
    {
      // The quick-release combo is created only here and stays null otherwise, which is why every
      // later use sits behind the same receiver check.
      if (GPSInterface.TheReceivers.IsCurrentReceiverRocky())
      {
        this.quickReleaseComboBox = UIFactory.CreateComboBoxControl();
        this.quickReleaseComboBox.LabelText = SCS900Strings.Lbl_UsingQuickRelease;
        this.quickReleaseComboBox.WidthType = UIControlWidthType.Full;
        this.quickReleaseComboBox.AutoPopupInTask = true;
        panel.AddControl((IGCUIControl) this.quickReleaseComboBox);
        this.quickReleaseComboBox.AddItem((INLFormattableSmartString) SCS900Strings.Btn_Yes);
        this.quickReleaseComboBox.AddItem((INLFormattableSmartString) SCS900Strings.Btn_No);
        // Yes is added first, so index 0 means yes; OnValidateData relies on that order when it
        // maps SelectedIndex back to the flag.
        if (WorkflowArgs.ConnectGPSArgs.LastUseQuickRelease.BoolValue)
          this.quickReleaseComboBox.SelectedItem = (INLFormattableSmartString) SCS900Strings.Btn_Yes;
        else
          this.quickReleaseComboBox.SelectedItem = (INLFormattableSmartString) SCS900Strings.Btn_No;
      }
      this.heightControl.LabelText = SCS900Strings.Lbl_AntennaVerticalHeight;
      // Every mode other than walking, including both vehicle modes, shares the driving antenna
      // height.
      if (this.measureMode == MEASUREMODE.MM_WALKING)
        this.heightControl.ValueText = WorkflowArgs.ConnectGPSArgs.LastWalkingAntennaHeight.ValueWithUnit;
      else
        this.heightControl.ValueText = WorkflowArgs.ConnectGPSArgs.LastDrivingAntennaHeight.ValueWithUnit;
      panel.AddControl((IGCUIControl) this.heightControl);
    }
    else
    {
      // Target heights are stored as vertical heights; the walking value is used only for
      // MM_WALKING, and every other mode uses the vehicle value.
      double height = this.measureMode != MEASUREMODE.MM_WALKING ? WorkflowArgs.TsSetupArgs.LastVehicleTargetHt.DoubleValue : WorkflowArgs.TsSetupArgs.LastWalkingTargetHt.DoubleValue;
      IDoubleFormatter doubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FMT_DOUBLE_HEIGHT_ALL);
      // For target type 14 the field shows a slope height, so the stored vertical height is
      // converted for display; OnValidateData converts it back before saving.
      if (WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue == 14)
      {
        this.heightControl.LabelText = SCS900Strings.lbl_SlopeHeight;
        height = NLHelper.ConvertVerticalToSlopeHeight(height);
      }
      else
        this.heightControl.LabelText = SCS900Strings.Lbl_TargetHeight;
      this.heightControl.ValueText = doubleFormatter.ToString(height, true, true);
      panel.AddControl((IGCUIControl) this.heightControl);
      this.targetTypeControl = UIFactory.CreateClickableTextControl();
      this.targetTypeControl.LabelText = SCS900Strings.Lbl_TargetType;
      this.targetTypeControl.ValueWidthType = UIControlWidthType.Full;
      if (WorkflowArgs.ChangeTargetArgs.GetChangeTargetType == PrismTypes.CUSTOMPRISM)
        this.targetTypeControl.ValueText = WorkflowArgs.ChangeTargetArgs.CustomTargetName.Value;
      else
        this.targetTypeControl.ValueText = InstrumentsInterface.TheInstruments.GetPrismName(WorkflowArgs.ChangeTargetArgs.GetChangeTargetType);
      panel.AddControl((IGCUIControl) this.targetTypeControl);
      // Only the total-station layout creates the target type control, so OnTargetTypeClicked can
      // fire only in that layout.
      this.targetTypeControl.ButtonClicked += new EventHandler(this.OnTargetTypeClicked);
    }
    this.heightSettingsButton = UIFactory.CreateBitmapButtonControl(UIBitmapButton.Settings, false);
    this.heightSettingsButton.Click += new EventHandler(this.OnHeightSettingsClicked);
    this.heightControl.AddBitmapButton(this.heightSettingsButton);
    // The measure-height button appears only for the two vehicle modes; walking has just the
    // settings button.
    if (this.measureMode == MEASUREMODE.MM_VEHICLE || this.measureMode == MEASUREMODE.MM_CG_DYNAMIC_VEHICLE)
    {
      this.measureHeightButton = UIFactory.CreateBitmapButtonControl(UIBitmapButton.MeasureHeight, false);
      this.measureHeightButton.Click += new EventHandler(this.OnMeasureHeightClicked);
      this.heightControl.AddBitmapButton(this.measureHeightButton);
    }
    this.recordModeComboBox = UIFactory.CreateComboBoxControl();
    this.recordModeComboBox.LabelText = SCS900Strings.Lbl_RecordMode;
    this.recordModeComboBox.AddItem((INLFormattableSmartString) SCS900Strings.Item_FixedDistance);
    this.recordModeComboBox.AddItem((INLFormattableSmartString) SCS900Strings.Item_FixedTime);
    this.timeIntervalControl = UIFactory.CreateEditableTextControl(true);
    this.timeIntervalControl.ValueText = WorkflowArgs.MovingMeasurementSettingArgs.Time.Value;
    this.timeIntervalControl.ValueWidthType = UIControlWidthType.Full;
    this.timeIntervalControl.LabelText = SCS900Strings.Lbl_TimeInterval;
    this.timeIntervalControl.RefreshDisplay();
    this.horizontalIntervalControl = UIFactory.CreateEditableTextControl(true);
    this.horizontalIntervalControl.ValueText = WorkflowArgs.MovingMeasurementSettingArgs.Density.ValueWithUnit;
    this.horizontalIntervalControl.ValueWidthType = UIControlWidthType.Full;
    this.horizontalIntervalControl.LabelText = SCS900Strings.Lbl_HorizontalInterval;
    this.horizontalIntervalControl.RefreshDisplay();
    this.verticalIntervalControl = UIFactory.CreateEditableTextControl(true);
    this.verticalIntervalControl.ValueText = WorkflowArgs.MovingMeasurementSettingArgs.ElevationChange.ValueWithUnit;
    this.verticalIntervalControl.ValueWidthType = UIControlWidthType.Full;
    this.verticalIntervalControl.LabelText = SCS900Strings.Lbl_VerticalInterval;
    this.verticalIntervalControl.RefreshDisplay();
    // Index 0 (fixed distance) shows the horizontal and vertical interval controls and index 1
    // (fixed time) shows the time interval; OnValidateData branches on these same indices and
    // stores them as RecordIntervalMode.
    this.recordModeComboBox.AttachControls(0, (IGCUIControl) this.horizontalIntervalControl, (IGCUIControl) this.verticalIntervalControl);
    this.recordModeComboBox.AttachControls(1, (IGCUIControl) this.timeIntervalControl);
    // Restoring the saved index also picks which attached controls are shown.
    this.recordModeComboBox.SelectedIndex = WorkflowArgs.MovingMeasurementSettingArgs.RecordIntervalMode.IntValue;
    panel.AddControl((IGCUIControl) this.recordModeComboBox);
    return true;
  }

  protected override bool OnValidateData(out NLSmartString errorMsg)
  {
    errorMsg = NLSmartString.Empty;
    IDoubleFormatter doubleFormatter;
    // Receiver heights use the pole-mount height format; the total-station branch uses the general
    // height format and, for target type 14, adds a minimum-value validator at the slope-height
    // limit.
    if (GPSInterface.TheReceivers.IsReceiverConnected())
    {
      doubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FMT_DOUBLE_HEIGHT_POLE_MOUNT);
    }
    else
    {
      doubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FMT_DOUBLE_HEIGHT_ALL);
      if (WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue == 14)
      {
        double minSlopeHeight = NLHelper.GetMinSlopeHeight();
        doubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FMT_DOUBLE_HEIGHT_ALL, (IValidator<double>) new MinValidator<double>(minSlopeHeight));
      }
    }
    // One parse serves both branches, and nothing is saved before this line.
    double height = doubleFormatter.FromString(this.heightControl.ValueText.ToString());
    if (GPSInterface.TheReceivers.IsReceiverConnected())
    {
      if (GPSInterface.TheReceivers.IsCurrentReceiverRocky())
      {
        // Index 0 is Yes, as added in OnCreatePanel.
        if (this.quickReleaseComboBox.SelectedIndex == 0)
          this.SetBoolParamValue(WorkflowArgs.ConnectGPSArgs.LastUseQuickRelease, true);
        else
          this.SetBoolParamValue(WorkflowArgs.ConnectGPSArgs.LastUseQuickRelease, false);
      }
      if (this.measureMode == MEASUREMODE.MM_WALKING)
        this.SetDoubleParamValue(WorkflowArgs.ConnectGPSArgs.LastWalkingAntennaHeight, height);
      else
        this.SetDoubleParamValue(WorkflowArgs.ConnectGPSArgs.LastDrivingAntennaHeight, height);
    }
    else
    {
      // Undoes the display conversion, so the saved target height stays vertical for OnCreatePanel
      // and OnAction.
      if (WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue == 14)
        height = NLHelper.ConvertSlopeToVerticalHeight(height);
      if (this.measureMode == MEASUREMODE.MM_WALKING)
        this.SetDoubleParamValue(WorkflowArgs.TsSetupArgs.LastWalkingTargetHt, height);
      else
        this.SetDoubleParamValue(WorkflowArgs.TsSetupArgs.LastVehicleTargetHt, height);
    }
    // Only the controls of the selected mode are checked and saved; the other mode's edits are
    // ignored.
    if (this.recordModeComboBox.SelectedIndex == 0)
    {
      // The setting is written before the check, so a rejected value such as -0.5 is already
      // stored when false is returned. A value that IsZeroDistance treats as zero passes even if
      // slightly negative.
      this.SetParamValue(WorkflowArgs.MovingMeasurementSettingArgs.Density, this.horizontalIntervalControl.ValueText);
      if (!NLMath.IsZeroDistance(WorkflowArgs.MovingMeasurementSettingArgs.Density.DoubleValue) && WorkflowArgs.MovingMeasurementSettingArgs.Density.DoubleValue < 0.0)
      {
        errorMsg = SCS900Strings.Err_TheValueCanNotBeNegative;
        return false;
      }
      this.SetParamValue(WorkflowArgs.MovingMeasurementSettingArgs.ElevationChange, this.verticalIntervalControl.ValueText);
      if (!NLMath.IsZeroDistance(WorkflowArgs.MovingMeasurementSettingArgs.ElevationChange.DoubleValue) && WorkflowArgs.MovingMeasurementSettingArgs.ElevationChange.DoubleValue < 0.0)
      {
        errorMsg = SCS900Strings.Err_TheValueCanNotBeNegative;
        return false;
      }
    }
    else
    {
      try
      {
        // Convert.ToInt16 throws on non-numeric text and on values outside the Int16 range: "abc"
        // or "70000" lands in the catch and gives Err_NotAValidValue, "0" fails the zero check
        // below, and "-5" gives the negative-value error.
        this.SetIntParamValue(WorkflowArgs.MovingMeasurementSettingArgs.Time, (int) Convert.ToInt16(this.timeIntervalControl.ValueText.ToString()));
      }
      catch (Exception)
      {
        errorMsg = SCS900Strings.Err_NotAValidValue;
        return false;
      }
      if (WorkflowArgs.MovingMeasurementSettingArgs.Time.IntValue == 0)
      {
        errorMsg = SCS900Strings.Err_NotAValidValue;
        return false;
      }
      if (WorkflowArgs.MovingMeasurementSettingArgs.Time.IntValue < 0)
      {
        errorMsg = SCS900Strings.Err_TheValueCanNotBeNegative;
        return false;
      }
    }
    // The mode is saved only after every check in the chosen branch has passed.
    this.SetIntParamValue(WorkflowArgs.MovingMeasurementSettingArgs.RecordIntervalMode, this.recordModeComboBox.SelectedIndex);
    return true;
  }

  /// <summary>
  /// Mirrors the label choice in OnCreatePanel but only changes the label; the number in the height
  /// field is not converted.
  /// </summary>
  protected void UpdateHeightLabel()
  {
    if (WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue == 14)
      this.heightControl.LabelText = SCS900Strings.lbl_SlopeHeight;
    else
      this.heightControl.LabelText = SCS900Strings.Lbl_TargetHeight;
  }

  /// <summary>
  /// Reads the height from the stored settings, not the controls, so it acts on what OnValidateData
  /// last saved.
  /// </summary>
  protected override bool OnAction()
  {
    if (GPSInterface.TheReceivers.IsReceiverConnected())
    {
      // In the receiver case a logged task section records the applied height, mode and
      // quick-release choice; the total-station case writes no report.
      IGCTaskSection igcTaskSection = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Workflow_AntennaHeight, LoggerFlags.UITask | LoggerFlags.DocumentLogging);
      ReportGroupItem reportGroupItem = new ReportGroupItem(0U, (Brimeto.Notelib.NLSmartString) null, (Brimeto.Notelib.NLSmartString) null);
      if (this.measureMode == MEASUREMODE.MM_WALKING)
      {
        GPSInterface.TheReceivers.SetRoverAntennaHeight(WorkflowArgs.ConnectGPSArgs.LastWalkingAntennaHeight.DoubleValue, this.measureMode);
        reportGroupItem.AddItem(SCS900Strings.Lbl_MeasureMode, SCS900Strings.Menu_Walking);
        reportGroupItem.AddItem(SCS900Strings.Lbl_AntennaHeight, WorkflowArgs.ConnectGPSArgs.LastWalkingAntennaHeight.ValueWithUnit);
      }
      else
      {
        GPSInterface.TheReceivers.SetRoverAntennaHeight(WorkflowArgs.ConnectGPSArgs.LastDrivingAntennaHeight.DoubleValue, this.measureMode);
        // Both vehicle modes share the driving height but are reported under different mode names.
        if (this.measureMode != MEASUREMODE.MM_CG_DYNAMIC_VEHICLE)
          reportGroupItem.AddItem(SCS900Strings.Lbl_MeasureMode, SCS900Strings.Menu_Vehicle);
        else
          reportGroupItem.AddItem(SCS900Strings.Lbl_MeasureMode, SCS900Strings.Menu_DynamicVehicle);
        reportGroupItem.AddItem(SCS900Strings.Lbl_AntennaHeight, WorkflowArgs.ConnectGPSArgs.LastDrivingAntennaHeight.ValueWithUnit);
      }
      // The quick-release row is reported only for the receiver kind that showed the combo.
      if (GPSInterface.TheReceivers.IsCurrentReceiverRocky())
        reportGroupItem.AddItem(SCS900Strings.Lbl_UsingQuickRelease, !WorkflowArgs.ConnectGPSArgs.LastUseQuickRelease.BoolValue ? SCS900Strings.Value_No : SCS900Strings.Value_Yes);
      igcTaskSection.AddReportGroupItem(reportGroupItem);
      igcTaskSection.Save();
    }
    else if (this.measureMode == MEASUREMODE.MM_WALKING)
      InstrumentsInterface.TheInstruments.HR = WorkflowArgs.TsSetupArgs.LastWalkingTargetHt.DoubleValue;
    else
      InstrumentsInterface.TheInstruments.HR = WorkflowArgs.TsSetupArgs.LastVehicleTargetHt.DoubleValue;
    return true;
  }

  /// <summary>
  /// Runs the change-target workflow and refreshes the target name and height label only if it
  /// returns true.
  /// </summary>
  private void OnTargetTypeClicked(object sender, EventArgs e)
  {
    IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_CHANGE_TARGET);
    if (!this.ExecuteWorkflow(workflow))
      return;
    // Custom prisms show their user-entered name; all other types are named through the instrument
    // interface.
    if (WorkflowArgs.ChangeTargetArgs.GetChangeTargetType == PrismTypes.CUSTOMPRISM)
      this.targetTypeControl.ValueText = WorkflowArgs.ChangeTargetArgs.CustomTargetName.Value;
    else
      this.targetTypeControl.ValueText = InstrumentsInterface.TheInstruments.GetPrismName(WorkflowArgs.ChangeTargetArgs.GetChangeTargetType);
    // The label may switch between slope and target height, while the height text keeps its
    // previous number.
    this.UpdateHeightLabel();
    this.RefreshPanelDisplay();
  }

  private void OnMeasureHeightClicked(object sender, EventArgs e)
  {
    // If the measure-height workflow returns false, the height field is left unchanged.
    if (!this.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_MEASURE_HEIGHT)))
      return;
    // The measured pole height replaces the field text only; it is saved when OnValidateData next
    // runs.
    this.heightControl.ValueText = WorkflowArgs.MeasureHeightArgs.MeasuredPoleHeightParam.ValueWithUnit;
    this.RefreshPanelDisplay();
  }

  private void OnHeightSettingsClicked(object sender, EventArgs e)
  {
    Brimeto.SCS900.Framework.Workflow.IWorkflow workflow;
    // The receiver case opens the antenna height workflow and the total-station case opens the
    // target height workflow; each is given the current measure mode.
    if (GPSInterface.TheReceivers.IsReceiverConnected())
    {
      workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_ANTENNA_HEIGHT);
      workflow.Args.SetData(StringXorCodec.ApplyXor("", 59537), (object) this.measureMode);
      if (GPSInterface.TheReceivers.IsCurrentReceiverRocky())
      {
        // The quick-release choice made in this panel is passed on as the UsePoleMountBipodSet
        // flag, even before it has been saved.
        if (this.quickReleaseComboBox.SelectedItem == SCS900Strings.Btn_Yes)
          workflow.Args.SetData("UsePoleMountBipodSet", (object) true);
        else
          workflow.Args.SetData("UsePoleMountBipodSet", (object) false);
      }
      else if (GPSInterface.TheReceivers.IsCurrentReceiverTennisball())
        this.SetBoolParamValue(WorkflowArgs.ConnectGPSArgs.LastUsePoleMount, false);
    }
    else
    {
      workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_TARGET_HEIGHT);
      workflow.Args.SetData("MeasureModeParam", (object) this.measureMode);
    }
    // The workflow result is ignored, and this panel's controls are not refreshed afterwards.
    this.ExecuteWorkflow(workflow);
  }
}

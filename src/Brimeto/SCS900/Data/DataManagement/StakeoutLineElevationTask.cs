/*
 * Builds the settings panel for staking out a line's elevation: horizontal and vertical offsets,
 * the elevation method with its extra inputs, start station, station interval, auto-advance and
 * node creation. OnCreatePanel fills each control from the shared CheckSettingArgs parameters,
 * then snapshots those values through StoreInitialSettings. OnValidateData parses the controls
 * back into the same parameters, applying signs from the side and direction combos, and returns
 * false with an error message on bad input. LogSettings then compares the saved values with the
 * new ones through HaveSettingsChanged and writes a timestamped log section only when something
 * differs.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

#region ApplicationFiles/Workflows/SetupAlignment/StakeoutLineElevationTask.cs
namespace Brimeto.SCS900
{
	namespace Data
	{
		namespace DataManagement
		{
			/// <summary>
			/// Panel task whose controls read from and write to static CheckSettingArgs parameters
			/// rather than keeping their own copy of the settings.
			/// </summary>
			internal class StakeoutLineElevationTask : WorkflowPanelTask
			{
				/// <summary>
				/// Elevation method selector; each item is a CheckLineElevationMethod, and items
				/// for surface or user-entered methods carry extra attached controls.
				/// </summary>
				private IGCComboBoxControl elevationMethodCombo;
				private IGCEditableTextControl startStationText;
				private IGCEditableTextControl stationIntervalText;
				private IGCComboBoxControl autoAdvanceCombo;
				private IGCEditableTextControl hOffsetText;
				/// <summary>
				/// Index 0 means left of line, index 1 right; the index decides both LineIsLeft and
				/// the sign of the stored horizontal offset.
				/// </summary>
				private IGCComboBoxControl hOffsetSideCombo;
				private IGCEditableTextControl vOffsetText;
				/// <summary>
				/// Index 0 means above, index 1 below; below stores LineIsBelow true and a negated
				/// vertical offset.
				/// </summary>
				private IGCComboBoxControl vOffsetDirectionCombo;
				/// <summary>
				/// Index 0 is Yes and maps to LineGenerateTangents 1; index 1 is No and maps to 0.
				/// </summary>
				private IGCComboBoxControl createNodesCombo;
				private IGCEditableTextControl lineElevationText;
				private IGCEditableTextControl surfaceOffsetText;
				private IGCComboBoxControl surfaceOffsetTypeCombo;
				private IGCComboBoxControl surfaceOffsetDirectionCombo;
				/// <summary>
				/// The initial* fields hold the parameter values from when the panel was built, so
				/// HaveSettingsChanged can tell whether validation changed anything worth logging.
				/// </summary>
				private double initialHOffset;
				private double initialVOffset;
				private double initialStartStation;
				private double initialStationInterval;
				private int initialAdvanceMethod;
				private int initialGenerateTangents;
				private int initialElevationMethod;
				private double initialSurfaceOffset;
				private int initialSurfaceOffsetType;
				private double initialLineElevation;

				public override NLSmartString TaskName
				{
					get
					{
						return SCS900Strings.Lbl_StakeoutElev;
					}
				}

				public StakeoutLineElevationTask(IWorkflowArgs args) : base(args)
				{
				}

				/// <summary>
				/// Decides whether an elevation method is offered in the combo, returning false to
				/// leave it out. For example, with isCogo true the Line method is dropped, with
				/// hasLine3DPoints true the None method is dropped, and without a design surface
				/// both surface methods are dropped; every other case returns true.
				/// </summary>
				public static bool IsElevationRequired(CheckSettingArgs.CheckLineElevationMethod method, bool isCogo, bool hasLine3DPoints, bool hasDesignSurface)
				{
					CheckSettingArgs.CheckLineElevations elevation = ((NLEnumFormatWrapper<CheckSettingArgs.CheckLineElevations>)method).Value;
					if (isCogo && elevation == CheckSettingArgs.CheckLineElevations.Line)
					{
						return false;
					}
					if (hasLine3DPoints && elevation == CheckSettingArgs.CheckLineElevations.None)
					{
						return false;
					}
					if (!hasDesignSurface && IsSurfaceMethod(method))
					{
						return false;
					}
					return true;
				}

				protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
				{
					// Offset text boxes show only the magnitude (AbsValue); the side or direction
					// combo next to each one carries the sign.
					this.hOffsetText = UIFactory.CreateEditableTextControl(true);
					this.hOffsetText.ValueText = CheckSettingArgs.LineHOffset.AbsValue;
					((IGCLabeledControl)this.hOffsetText).ValueWidthType = UIControlWidthType.Short;
					this.hOffsetSideCombo = UIFactory.CreateComboBoxControl();
					this.hOffsetSideCombo.AddItem(SCS900Strings.Value_LeftOfLine);
					this.hOffsetSideCombo.AddItem(SCS900Strings.Value_RightOfLine);
					// LineIsLeft true selects item 0 (left), false selects item 1 (right).
					this.hOffsetSideCombo.SelectedIndex = (CheckSettingArgs.LineIsLeft.BoolValue ? 0 : 1);
					this.hOffsetSideCombo.WidthType = UIControlWidthType.Short;
					IGCStaticTextControl igcStaticTextControl = UIFactory.CreateStaticTextControl();
					igcStaticTextControl.StaticTextLabel = SCS900Strings.Lbl_HorizontalOffset;
					// Compound control puts the label on the left and the side combo plus offset
					// text on the right as a single row.
					IGCCompoundControl igcCompoundControl = UIFactory.CreateCompoundControl();
					igcCompoundControl.AddLeftControl(igcStaticTextControl);
					igcCompoundControl.AddRightControl(this.hOffsetSideCombo);
					igcCompoundControl.AddRightControl(this.hOffsetText);
					panel.AddControl(igcCompoundControl);
					this.vOffsetText = UIFactory.CreateEditableTextControl(true);
					this.vOffsetText.ValueText = CheckSettingArgs.LineVOffset.AbsValue;
					((IGCLabeledControl)this.vOffsetText).ValueWidthType = UIControlWidthType.Short;
					this.vOffsetDirectionCombo = UIFactory.CreateComboBoxControl();
					this.vOffsetDirectionCombo.AddItem(SCS900Strings.Value_Above);
					this.vOffsetDirectionCombo.AddItem(SCS900Strings.Value_Below);
					// LineIsBelow true selects item 1 (below), false selects item 0 (above).
					this.vOffsetDirectionCombo.SelectedIndex = (CheckSettingArgs.LineIsBelow.BoolValue ? 1 : 0);
					this.vOffsetDirectionCombo.WidthType = UIControlWidthType.Short;
					igcStaticTextControl = UIFactory.CreateStaticTextControl();
					igcStaticTextControl.StaticTextLabel = SCS900Strings.Lbl_VerticalOffset;
					igcCompoundControl = UIFactory.CreateCompoundControl();
					igcCompoundControl.AddLeftControl(igcStaticTextControl);
					igcCompoundControl.AddRightControl(this.vOffsetDirectionCombo);
					igcCompoundControl.AddRightControl(this.vOffsetText);
					panel.AddControl(igcCompoundControl);
					// Divider image between the offset rows and the elevation section; its size is
					// taken from the bitmap itself.
					IGCBitmapControl igcBitmapControl = UIFactory.CreateBitmapControl();
					igcBitmapControl.SetBitmap(UIFactory.GetWorkflowDividerImage(), false, "");
					igcBitmapControl.Size = igcBitmapControl.SmartBitmap.Size;
					panel.AddControl(igcBitmapControl);
					this.elevationMethodCombo = UIFactory.CreateComboBoxControl();
					this.elevationMethodCombo.LabelText = SCS900Strings.Lbl_StakeoutElev;
					this.elevationMethodCombo.WidthType = UIControlWidthType.Long;
					panel.AddControl(this.elevationMethodCombo);
					// Line elevation entry is not added to the panel directly; it is attached to
					// the User item of the elevation combo further down.
					this.lineElevationText = UIFactory.CreateEditableTextControl(true);
					((IGCLabeledControl)this.lineElevationText).LabelText = SCS900Strings.Lbl_LineElevation;
					this.lineElevationText.ValueText = CheckSettingArgs.UserEnteredLineElev.ValueWithUnit;
					((IGCLabeledControl)this.lineElevationText).ValueWidthType = UIControlWidthType.Long;
					igcStaticTextControl = UIFactory.CreateStaticTextControl();
					igcStaticTextControl.StaticTextLabel = SCS900Strings.Lbl_SurfaceOffset;
					this.surfaceOffsetText = UIFactory.CreateEditableTextControl(true);
					((IGCLabeledControl)this.surfaceOffsetText).ValueWidthType = UIControlWidthType.Short;
					this.surfaceOffsetDirectionCombo = UIFactory.CreateComboBoxControl();
					this.surfaceOffsetDirectionCombo.WidthType = UIControlWidthType.Default;
					this.surfaceOffsetDirectionCombo.AddItem(SCS900Strings.Value_Above);
					this.surfaceOffsetDirectionCombo.AddItem(SCS900Strings.Value_Below);
					// Surface offset row is built here but only attached to the surface method
					// items, not added to the panel on its own.
					igcCompoundControl = UIFactory.CreateCompoundControl();
					igcCompoundControl.AddLeftControl(igcStaticTextControl);
					igcCompoundControl.AddRightControl(this.surfaceOffsetDirectionCombo);
					igcCompoundControl.AddRightControl(this.surfaceOffsetText);
					this.surfaceOffsetTypeCombo = UIFactory.CreateComboBoxControl();
					this.surfaceOffsetTypeCombo.LabelText = SCS900Strings.Lbl_SurfaceOffsetType;
					this.surfaceOffsetTypeCombo.WidthType = UIControlWidthType.Long;
					// Adds every surface offset type and selects the one whose enum value equals
					// the stored SurfaceOffsetType integer; if none matches, no selection is set
					// here.
					SurfaceOffsetTextType[] surfaceOffsetTypes = SurfaceOffsetTextType.SurfaceOffsetTypes;
					foreach (SurfaceOffsetTextType surfaceOffsetTextType in surfaceOffsetTypes)
					{
						this.surfaceOffsetTypeCombo.AddItem(surfaceOffsetTextType);
						if (CheckSettingArgs.SurfaceOffsetType.IntValue == (int)((NLEnumFormatWrapper<SurfaceOffsetType>)surfaceOffsetTextType).Value)
						{
							this.surfaceOffsetTypeCombo.SelectedItem = surfaceOffsetTextType;
						}
					}
					// A negative stored surface offset selects Below (index 1) and zero or
					// positive selects Above; the text shows the absolute value, so -0.5 appears
					// as 0.5 with Below.
					if (CheckSettingArgs.SurfaceOffset.DoubleValue < 0.0)
					{
						this.surfaceOffsetDirectionCombo.SelectedIndex = 1;
					}
					else
					{
						this.surfaceOffsetDirectionCombo.SelectedIndex = 0;
					}
					this.surfaceOffsetText.ValueText = CheckSettingArgs.SurfaceOffset.AbsoluteValueWithUnit;
					CheckSettingArgs.CheckLineElevationMethod[] checkLineElevationMethods = CheckSettingArgs.checkLineElevationMethods;
					foreach (CheckSettingArgs.CheckLineElevationMethod checkLineElevationMethod in checkLineElevationMethods)
					{
						// GetData returns null when the key is absent, so a missing COGO or
						// 3D-points flag counts as false instead of failing the cast.
						bool flag = (base.GetData("ALIGNMENTTASK_COGO") != null) && ((bool)base.GetData("ALIGNMENTTASK_COGO"));
						bool flag2 = (base.GetData("LineHas3DPoints") != null) && ((bool)base.GetData("LineHas3DPoints"));
						// A design surface counts only when the shape database returns one and it
						// reports HasDesignSurface.
						if (IsElevationRequired(checkLineElevationMethod, flag, flag2, SCS900ShapeObjectDB.Instance.GetDesignSurface() != null && SCS900ShapeObjectDB.Instance.GetDesignSurface().HasDesignSurface()))
						{
							// AddItem returns the new item's index, which is used for selection
							// and for attaching controls, since skipped methods make combo indexes
							// differ from enum values.
							int num = this.elevationMethodCombo.AddItem(checkLineElevationMethod);
							// Selects the item whose enum value equals the stored
							// CheckLineElevation; if that method was filtered out, no item is
							// selected by this loop.
							if ((int)((NLEnumFormatWrapper<CheckSettingArgs.CheckLineElevations>)checkLineElevationMethod).Value == CheckSettingArgs.CheckLineElevation.IntValue)
							{
								this.elevationMethodCombo.SelectedIndex = num;
							}
							if (IsSurfaceMethod(checkLineElevationMethod))
							{
								// Surface methods get the surface offset row and the offset type
								// combo attached to their item.
								this.elevationMethodCombo.AttachControls(num, new IGCUIControl[] { igcCompoundControl, this.surfaceOffsetTypeCombo });
							}
							else if (((NLEnumFormatWrapper<CheckSettingArgs.CheckLineElevations>)checkLineElevationMethod).Value == CheckSettingArgs.CheckLineElevations.User)
							{
								// The User method gets the line elevation text box attached to its
								// item.
								this.elevationMethodCombo.AttachControls(num, new IGCUIControl[] { this.lineElevationText });
							}
						}
					}
					IGCBitmapControl igcBitmapControl2 = UIFactory.CreateBitmapControl();
					igcBitmapControl2.SetBitmap(UIFactory.GetWorkflowDividerImage(), false, "");
					igcBitmapControl2.Size = igcBitmapControl2.SmartBitmap.Size;
					panel.AddControl(igcBitmapControl2);
					this.startStationText = UIFactory.CreateEditableTextControl(true);
					this.startStationText.ValueText = CheckSettingArgs.LineStartStation.ValueWithUnit;
					((IGCLabeledControl)this.startStationText).LabelText = SCS900Strings.Lbl_LineStartStation;
					((IGCLabeledControl)this.startStationText).ValueWidthType = UIControlWidthType.Long;
					panel.AddControl(this.startStationText);
					this.stationIntervalText = UIFactory.CreateEditableTextControl(true);
					this.stationIntervalText.ValueText = CheckSettingArgs.StationInterval.ValueWithUnit;
					((IGCLabeledControl)this.stationIntervalText).LabelText = SCS900Strings.Lbl_StationInterval;
					((IGCLabeledControl)this.stationIntervalText).ValueWidthType = UIControlWidthType.Long;
					panel.AddControl(this.stationIntervalText);
					this.autoAdvanceCombo = UIFactory.CreateComboBoxControl();
					this.autoAdvanceCombo.WidthType = UIControlWidthType.Long;
					this.autoAdvanceCombo.LabelText = SCS900Strings.Lbl_AutoAdvance;
					this.autoAdvanceCombo.AddItem(SCS900Strings.Value_No);
					this.autoAdvanceCombo.AddItem(SCS900Strings.Item_AutoAdvance_ToNextStation);
					this.autoAdvanceCombo.AddItem(SCS900Strings.Item_AutoAdvance_ToPrevStation);
					this.autoAdvanceCombo.SelectedIndex = CheckSettingArgs.StationAdvanceMethod.IntValue;
					panel.AddControl(this.autoAdvanceCombo);
					this.createNodesCombo = UIFactory.CreateComboBoxControl();
					this.createNodesCombo.LabelText = SCS900Strings.Lbl_CreateNodes;
					this.createNodesCombo.AddItem(SCS900Strings.Value_Yes);
					this.createNodesCombo.WidthType = UIControlWidthType.Default;
					this.createNodesCombo.AddItem(SCS900Strings.Value_No);
					// Any stored value other than 1 selects No, so only 1 maps to Yes.
					this.createNodesCombo.SelectedIndex = ((CheckSettingArgs.LineGenerateTangents.IntValue != 1) ? 1 : 0);
					panel.AddControl(this.createNodesCombo);
					// BeginInvoke queues OnPanelShown on the active form's message loop, so the 3D
					// warning appears after panel creation returns instead of while the panel is
					// still being built.
					UIFactory.GetActiveForm().BeginInvoke(new EventHandler(this.OnPanelShown));
					// Must run after all controls are filled, so the snapshot matches what the
					// user first sees and later change checks compare against it.
					this.StoreInitialSettings();
					return true;
				}

				/// <summary>
				/// True for both the Surface and Design methods, the two that use the surface
				/// offset inputs.
				/// </summary>
				private static bool IsSurfaceMethod(CheckSettingArgs.CheckLineElevationMethod method)
				{
					return ((NLEnumFormatWrapper<CheckSettingArgs.CheckLineElevations>)method).Value == CheckSettingArgs.CheckLineElevations.Surface || ((NLEnumFormatWrapper<CheckSettingArgs.CheckLineElevations>)method).Value == CheckSettingArgs.CheckLineElevations.Design;
				}

				/// <summary>
				/// Writes each control back to its CheckSettingArgs parameter in order and stops at
				/// the first bad value; parameters written before the failure keep their new
				/// values.
				/// </summary>
				protected override bool OnValidateData(out NLSmartString errorMsg)
				{
					NLSmartString nLSmartString = null;
					errorMsg = nLSmartString;
					try
					{
						// A format error in the start station is rethrown as
						// FormatInvalidValueException rather than being reported through errorMsg.
						base.SetParamValue(CheckSettingArgs.LineStartStation, this.startStationText.ValueText);
					}
					catch (FormatException)
					{
						throw new FormatInvalidValueException();
					}
					try
					{
						// The current interval is saved so it can be put back if the new entry is
						// zero or negative.
						double doubleValue = CheckSettingArgs.StationInterval.DoubleValue;
						base.SetParamValue(CheckSettingArgs.StationInterval, this.stationIntervalText.ValueText);
						// Rejects an interval that is zero within distance tolerance or not
						// positive; entering 0 when the interval was 10 restores 10 and returns
						// Err_NotAValidValue.
						if (NLMath.IsZeroDistance(CheckSettingArgs.StationInterval.DoubleValue) || CheckSettingArgs.StationInterval.DoubleValue <= 0.0)
						{
							base.SetParamValue(CheckSettingArgs.StationInterval, NLSmartString.FromFixedText(doubleValue.ToString()));
							errorMsg = SCS900Strings.Err_NotAValidValue;
							return false;
						}
					}
					catch (FormatException)
					{
						errorMsg = SCS900Strings.Err_NotAValidValue;
						return false;
					}
					base.SetParamValue(CheckSettingArgs.StationAdvanceMethod, NLSmartString.From(this.autoAdvanceCombo.SelectedIndex));
					try
					{
						// The formatter is built with a minimum of 0, and the side combo applies
						// the sign: 2.5 entered with Left selected is stored as -2.5.
						IDoubleFormatter doubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.HorizontalDistance, new MinValidator<double>(0.0));
						double num = doubleFormatter.FromString(this.hOffsetText.ValueText.ToString());
						if (this.hOffsetSideCombo.SelectedIndex == 0)
						{
							num = 0.0 - num;
						}
						base.SetDoubleParamValue(CheckSettingArgs.LineHOffset, num);
					}
					catch (FormatException)
					{
						errorMsg = SCS900Strings.Err_NotAValidValue;
						return false;
					}
					try
					{
						// Same pattern for the vertical offset: 1.2 entered with Below selected is
						// stored as -1.2.
						IDoubleFormatter doubleFormatter2 = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.VerticalDistance, new MinValidator<double>(0.0));
						double num2 = doubleFormatter2.FromString(this.vOffsetText.ValueText.ToString());
						if (this.vOffsetDirectionCombo.SelectedIndex == 1)
						{
							num2 = 0.0 - num2;
						}
						base.SetDoubleParamValue(CheckSettingArgs.LineVOffset, num2);
					}
					catch (FormatException)
					{
						errorMsg = SCS900Strings.Err_NotAValidValue;
						return false;
					}
					base.SetParamBoolValue(CheckSettingArgs.LineIsLeft, this.hOffsetSideCombo.SelectedIndex == 0);
					base.SetParamBoolValue(CheckSettingArgs.LineIsBelow, this.vOffsetDirectionCombo.SelectedIndex == 1);
					base.SetIntParamValue(CheckSettingArgs.LineGenerateTangents, (this.createNodesCombo.SelectedIndex == 0) ? 1 : 0);
					// Stores the selected method's enum integer, not the combo index, because
					// filtered methods make the two differ.
					base.SetIntParamValue(CheckSettingArgs.CheckLineElevation, (int)((NLEnumFormatWrapper<CheckSettingArgs.CheckLineElevations>)(CheckSettingArgs.CheckLineElevationMethod)this.elevationMethodCombo.SelectedItem).Value);
					if (CheckSettingArgs.CheckLineElevation.IntValue == (int)CheckSettingArgs.CheckLineElevations.User)
					{
						// The user elevation text is stored before it is checked, so an empty or
						// missing entry is still saved when the error is returned.
						base.SetParamValue(CheckSettingArgs.UserEnteredLineElev, this.lineElevationText.ValueText);
						IDoubleFormatter elevationFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.VerticalDistance);
						// A text that parses to MissingDoubleValue means no elevation was entered,
						// and validation fails with EnterLineElevation.
						if (elevationFormatter.FromString(this.lineElevationText.ValueText.ToString()) == NLConstants.MissingDoubleValue)
						{
							errorMsg = SCS900Strings.EnterLineElevation;
							return false;
						}
					}
					// Surface offset inputs are read only when the stored method integer is 1 or
					// 2.
					if (CheckSettingArgs.CheckLineElevation.IntValue == 1 || CheckSettingArgs.CheckLineElevation.IntValue == 2)
					{
						double num6 = MeasurementSettingBaseArgs.m_dbleFormatter.FromString(this.surfaceOffsetText.ValueText.ToString());
						// A missing offset keeps MissingDoubleValue unchanged; any other value is
						// negated when Below (index 1) is selected, so 0.3 Below becomes -0.3.
						if (num6 != NLConstants.MissingDoubleValue)
						{
							if (this.surfaceOffsetDirectionCombo.SelectedIndex != 0)
							{
								num6 = 0.0 - num6;
							}
						}
						base.SetDoubleParamValue(CheckSettingArgs.SurfaceOffset, num6);
						base.SetIntParamValue(CheckSettingArgs.SurfaceOffsetType, (int)((NLEnumFormatWrapper<SurfaceOffsetType>)(this.surfaceOffsetTypeCombo.SelectedItem as SurfaceOffsetTextType)).Value);
						// A separate timestamped surface offset section is logged when the offset
						// or its type differs from the values seen when the panel opened.
						if (this.initialSurfaceOffset != CheckSettingArgs.SurfaceOffset.DoubleValue || this.initialSurfaceOffsetType != CheckSettingArgs.SurfaceOffsetType.IntValue)
						{
							IGCTaskSection iGCTaskSection = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Lbl_SurfaceOffset, LoggerFlags.TimeStamp);
							iGCTaskSection.AddText(((IGCLabeledControl)this.surfaceOffsetText).LabelText, CheckSettingArgs.SurfaceOffset.ValueWithUnit);
							iGCTaskSection.Save();
						}
					}
					// Runs only after every input has been stored, so the log reflects the final
					// accepted values.
					this.LogSettings();
					return true;
				}

				/// <summary>
				/// Nothing extra happens on action; all settings are applied during validation.
				/// </summary>
				protected override bool OnAction()
				{
					return true;
				}

				/// <summary>
				/// Queued from OnCreatePanel, so it runs once after the panel is built and shows
				/// Msg_LineMustBe3D when the has3DPoints flag is true.
				/// </summary>
				private void OnPanelShown(object sender, EventArgs e)
				{
					if ((bool)base.GetData("has3DPoints"))
					{
						base.ShowErrorMessage(SCS900Strings.Msg_LineMustBe3D);
					}
				}

				/// <summary>
				/// Writes one timestamped section listing all stakeout line settings, plus
				/// method-specific rows, and skips writing when HaveSettingsChanged reports no
				/// difference.
				/// </summary>
				private void LogSettings()
				{
					if (!this.HaveSettingsChanged())
					{
						return;
					}
					IGCTaskSection iGCTaskSection = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Workflow_StkOutLineSettings, LoggerFlags.TimeStamp);
					iGCTaskSection.AddText(SCS900Strings.Column_HorizOffset, CheckSettingArgs.LineHOffset.ValueWithUnit);
					iGCTaskSection.AddText(SCS900Strings.Lbl_VOffset, CheckSettingArgs.LineVOffset.ValueWithUnit);
					// The method name is taken by using the stored CheckLineElevation integer as
					// an index into checkLineElevationMethods.
					iGCTaskSection.AddText(SCS900Strings.Lbl_StakeoutElev, ((NLEnumFormatWrapper<CheckSettingArgs.CheckLineElevations>)CheckSettingArgs.checkLineElevationMethods[CheckSettingArgs.CheckLineElevation.IntValue]).Name);
					switch ((CheckSettingArgs.CheckLineElevations)CheckSettingArgs.CheckLineElevation.IntValue)
					{
					case CheckSettingArgs.CheckLineElevations.Surface:
					case CheckSettingArgs.CheckLineElevations.Design:
						iGCTaskSection.AddText(SCS900Strings.Lbl_SurfaceOffset, CheckSettingArgs.SurfaceOffset.ValueWithUnit);
						// Surface offset type 0 is logged as Vertical and any other value as
						// Perpendicular.
						iGCTaskSection.AddText(SCS900Strings.Lbl_SurfaceOffsetType, (CheckSettingArgs.SurfaceOffsetType.IntValue == 0) ? SCS900Strings.Value_Vertical : SCS900Strings.Value_Perpendicular);
						break;
					case CheckSettingArgs.CheckLineElevations.User:
						iGCTaskSection.AddText(SCS900Strings.Lbl_LineElevation, CheckSettingArgs.UserEnteredLineElev.ValueWithUnit);
						break;
					}
					iGCTaskSection.AddText(SCS900Strings.Lbl_StartStation, CheckSettingArgs.LineStartStation.ValueWithUnit);
					iGCTaskSection.AddText(SCS900Strings.Lbl_StationInterval, CheckSettingArgs.StationInterval.ValueWithUnit);
					// Auto-advance values 0, 1 and 2 match the item order added to
					// autoAdvanceCombo; any other value writes no auto-advance row.
					switch (CheckSettingArgs.StationAdvanceMethod.IntValue)
					{
					case 0:
						iGCTaskSection.AddText(SCS900Strings.Lbl_AutoAdvance, SCS900Strings.Value_No);
						break;
					case 1:
						iGCTaskSection.AddText(SCS900Strings.Lbl_AutoAdvance, SCS900Strings.Item_AutoAdvance_ToNextStation);
						break;
					case 2:
						iGCTaskSection.AddText(SCS900Strings.Lbl_AutoAdvance, SCS900Strings.Item_AutoAdvance_ToPrevStation);
						break;
					}
					iGCTaskSection.AddText(SCS900Strings.Lbl_CreateNodes, (CheckSettingArgs.LineGenerateTangents.IntValue == 1) ? SCS900Strings.Value_Yes : SCS900Strings.Value_No);
					iGCTaskSection.Save();
				}

				/// <summary>
				/// Compares the saved snapshot with the current parameters, checking the shared
				/// settings first and then only the inputs used by the selected method.
				/// </summary>
				private bool HaveSettingsChanged()
				{
					// Values are compared with exact equality, so any difference in a stored
					// double counts as a change.
					if (this.initialHOffset != CheckSettingArgs.LineHOffset.DoubleValue
						|| this.initialVOffset != CheckSettingArgs.LineVOffset.DoubleValue
						|| this.initialStartStation != CheckSettingArgs.LineStartStation.DoubleValue
						|| this.initialStationInterval != CheckSettingArgs.StationInterval.DoubleValue
						|| this.initialAdvanceMethod != CheckSettingArgs.StationAdvanceMethod.IntValue
						|| this.initialGenerateTangents != CheckSettingArgs.LineGenerateTangents.IntValue
						|| this.initialElevationMethod != CheckSettingArgs.CheckLineElevation.IntValue)
					{
						return true;
					}
					switch ((CheckSettingArgs.CheckLineElevations)CheckSettingArgs.CheckLineElevation.IntValue)
					{
					case CheckSettingArgs.CheckLineElevations.Surface:
					case CheckSettingArgs.CheckLineElevations.Design:
						// Surface offset and type changes matter only for surface methods; editing
						// them while another method is selected does not count.
						return this.initialSurfaceOffset != CheckSettingArgs.SurfaceOffset.DoubleValue || this.initialSurfaceOffsetType != CheckSettingArgs.SurfaceOffsetType.IntValue;
					case CheckSettingArgs.CheckLineElevations.User:
						// For the User method only the entered line elevation is compared.
						return this.initialLineElevation != CheckSettingArgs.UserEnteredLineElev.DoubleValue;
					default:
						// Methods without extra inputs report no change once the shared settings
						// all match.
						return false;
					}
				}

				/// <summary>
				/// Copies every parameter the change check later compares, including the surface
				/// and user elevation values whichever method is selected.
				/// </summary>
				private void StoreInitialSettings()
				{
					this.initialHOffset = CheckSettingArgs.LineHOffset.DoubleValue;
					this.initialVOffset = CheckSettingArgs.LineVOffset.DoubleValue;
					this.initialStartStation = CheckSettingArgs.LineStartStation.DoubleValue;
					this.initialStationInterval = CheckSettingArgs.StationInterval.DoubleValue;
					this.initialAdvanceMethod = CheckSettingArgs.StationAdvanceMethod.IntValue;
					this.initialGenerateTangents = CheckSettingArgs.LineGenerateTangents.IntValue;
					this.initialElevationMethod = CheckSettingArgs.CheckLineElevation.IntValue;
					this.initialSurfaceOffset = CheckSettingArgs.SurfaceOffset.DoubleValue;
					this.initialSurfaceOffsetType = CheckSettingArgs.SurfaceOffsetType.IntValue;
					this.initialLineElevation = CheckSettingArgs.UserEnteredLineElev.DoubleValue;
				}
			}
		}
	}
}
#endregion

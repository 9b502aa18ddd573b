/*
 * Lets the operator pick a machine type and then, step by step, the measure-up details for it,
 * storing each choice in MeasureupSettings and related workflow args. OnCreatePanel creates the
 * controls up front, with most combos hidden. Selection handlers then reveal them one at a time:
 * each Show method clears stored values and selections downstream of its combo, makes the combo
 * visible and opens it. For machine indices 2 and 4 a static checklist replaces the mast and
 * implement controls. OnAction reopens the first unset step, and OnValidateData writes the final
 * values and target height.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Resources;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.VclData;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// All handlers share the combo fields below, and most of them branch on
	/// machineTypeCombo.SelectedIndex. That index decides which controls exist, which are on the
	/// panel and which settings are written.
	/// </summary>
	internal class MachineTargetPanel: WorkflowPanelTask
	{
		/// <summary>
		/// Generic manufacturer list with three entries. Its index is stored in
		/// MeasureupSettings.Manufacturer for machine index 0.
		/// </summary>
		private IGCComboBoxControl manufacturerCombo;
		
		/// <summary>
		/// Created only when the stored Machine value is 2 at panel creation. It has a single
		/// entry, so its select prompt is stripped at a count of 1.
		/// </summary>
		private IGCComboBoxControl excavatorManufacturerCombo;
		
		private IGCComboBoxControl quickCouplerCombo;
		
		
		private IGCComboBoxControl systemGenerationCombo;
		
		
		private IGCComboBoxControl automationCombo;
		
		
		private IGCComboBoxControl vaBoomCombo;
		
		
		private IGCComboBoxControl laserCatcherCombo;
		
		
		private IGCComboBoxControl mountingSideCombo;
		
		
		private IGCComboBoxControl curbManufacturerCombo;
		
		
		private IGCComboBoxControl machineTypeCombo;
		
		
		/// <summary>
		/// Index 0 is the non-DBI option and 1 the DBI option. The pick is stored in
		/// MeasureupSettings.Measureup and forced to 0 for machine indices above 0.
		/// </summary>
		private IGCComboBoxControl dbiCombo;
		
		
		/// <summary>
		/// Holds items "1" to "16", so the stored ID is SelectedIndex + 1. An index of -1 means no
		/// ID.
		/// </summary>
		private IGCComboBoxControl leftTargetIdCombo;
		
		
		private IGCComboBoxControl rightTargetIdCombo;
		
		
		/// <summary>
		/// Index 0 is the PrismTypes.MT900Target entry, which needs an ID; index 1 is the mast
		/// measure-up tool, which does not.
		/// </summary>
		private IGCComboBoxControl leftTargetTypeCombo;
		
		
		private IGCComboBoxControl rightTargetTypeCombo;
		
		
		/// <summary>
		/// Created hidden. Its text goes to MeasureupSettings.Description on focus loss and again
		/// in OnValidateData.
		/// </summary>
		private IGCEditableTextControl descriptionText;
		
		/// <summary>
		/// The panel for extra parameter settings
		/// </summary>
		private IGCExpandablePanel expandablePanel;
		
		
		/// <summary>
		/// Reassigned in OnCreatePanel: first it is the description field's button, then the height
		/// field's button. Both instances open the soft keyboard workflow.
		/// </summary>
		private IGCBitmapButtonControl targetCenterButton;
		
		
		/// <summary>
		/// Shows the vertical target height, or the slope height when ChangeTargetType equals 14.
		/// It is parsed back in OnValidateData even when it is not on the panel.
		/// </summary>
		private IGCEditableTextControl targetHeightText;
		
		
		private IGCClickableTextControl targetTypeText;
		
		
		/// <summary>
		/// Clickable text naming the left target's prism. OnValidateData maps this name, not
		/// leftTargetTypeCombo, to the stored LeftTargetType.
		/// </summary>
		private IGCClickableTextControl leftTargetText;
		
		
		private IGCClickableTextControl rightTargetText;
		
		
		private IGCStaticTextControl mastTargetsLabel;
		
		
		private IGCStaticTextControl implementTargetsLabel;
		
		
		private IGCStaticNewLineControl newLine;
		
		
		/// <summary>
		/// Static checklist lines shown only for machine index 2. They are null for any other
		/// index.
		/// </summary>
		private IGCStaticTextControl excavatorChecklist1;
		
		
		private IGCStaticTextControl excavatorChecklist2;
		
		
		private IGCStaticTextControl excavatorChecklist2_5;
		
		
		private IGCStaticTextControl excavatorChecklist3;
		
		
		private IGCStaticTextControl excavatorChecklist4;
		
		
		private IGCStaticTextControl excavatorChecklist5;
		
		
		/// <summary>
		/// Static checklist lines shown only for machine index 4. They are null for any other
		/// index.
		/// </summary>
		private IGCStaticTextControl dozerChecklist1;
		
		
		private IGCStaticTextControl dozerChecklist2;
		
		
		private IGCStaticTextControl dozerChecklist3;
		
		
		private IGCStaticTextControl dozerChecklist4;
		
		
		private IGCStaticTextControl dozerChecklist5;
		
		
		private IGCStaticTextControl dozerChecklist6;
		
		
		private IGCStaticTextControl dozerChecklist5_5;
		
		
		private IGCStaticTextControl dozerChecklist6_6;
		
		
		private IGCStaticTextControl dozerChecklist5_5_5;
		
		
		private IGCStaticTextControl dozerChecklist7;
		
		
		private IGCStaticTextControl dozerChecklist8;
		
		/// <summary>
		/// task name
		/// </summary>
		public override NLSmartString TaskName
{
// Reads machineTypeCombo, so it works only after OnCreatePanel has created that combo. Index 2
// gives the excavator checklist title, 4 the dozer checklist title, and any other index the
// target-type task title.
get { return (((this.machineTypeCombo.SelectedIndex == 2) ? Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Excavator_Best_Practice : ((this.machineTypeCombo.SelectedIndex == 4) ? Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice : Brimeto.SCS900.Resources.SCS900Strings.Task_MeasureupTargetType))); }
		}
		
		public MachineTargetPanel(IWorkflowArgs wfArgs): base(wfArgs)
		{
		}
		
		/// <summary>
		/// The creation order matters. CreateMachineTypeCombo must run before any index check
		/// below, because every branch reads machineTypeCombo.SelectedIndex, which holds the stored
		/// Machine value, 0, or the prompt index 5 at this point. Every path returns true.
		/// </summary>
		protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
		{
			this.expandablePanel = panel;
			// The description is added to the panel first. It stays hidden from the layout, so it
			// is edited only through its stored value and focus events.
			this.CreateDescription(panel, UIFactory);
			this.CreateMachineTypeCombo(panel, UIFactory);
			this.CreateManufacturerCombos(panel, UIFactory);
			this.CreateDbiCombo(panel, UIFactory);
			// Both target-type combos are created for every machine type. The handlers and
			// OnValidateData read their SelectedIndex regardless of type.
			this.CreateLeftTargetTypeCombo(panel, UIFactory);
			this.CreateRightTargetTypeCombo(panel, UIFactory);
			// The mast section header is built and added only for indices other than 2 and 4, that
			// is paver, placer/spreader, curb and gutter, or the select prompt.
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				this.mastTargetsLabel = UIFactory.CreateStaticTextControl();
				this.mastTargetsLabel.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_MeasureupMastTargets;
				this.mastTargetsLabel.TextColor = Color.Black;
				this.mastTargetsLabel.TextFontType = UIFontType.Bold;
				this.mastTargetsLabel.VisibleInLayout = true;
			}
			if ((((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4)))) {
				panel.AddControl(this.mastTargetsLabel);
			}
			
			// leftTargetText is created for every index except 2, so it also exists for the dozer
			// index 4. It is added to the panel only further down, for indices other than 2 and 4.
			if ((this.machineTypeCombo.SelectedIndex != 2)) {
				this.leftTargetText = UIFactory.CreateClickableTextControl();
				this.leftTargetText.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_LeftTargetType;
				this.leftTargetText.ValueWidthType = UIControlWidthType.Long;
				// The placer/spreader index 1 starts with the StructureSensor prism name; every
				// other index starts with the PrismTypes.MT900Target name.
				if ((this.machineTypeCombo.SelectedIndex == 1)) {
					this.leftTargetText.ValueText = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.StructureSensor);
				} else {
					this.leftTargetText.ValueText = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.MT900Target);
				}
			}
			
			// For the excavator index 2, six bold static lines are created and then added in the
			// order written here. The AddControl sequence sets the display order, with 2_5 shown
			// between 2 and 3.
			if ((this.machineTypeCombo.SelectedIndex == 2)) {
				this.excavatorChecklist1 = UIFactory.CreateStaticTextControl();
				this.excavatorChecklist1.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Excavator_Best_Practice_Checklist1;
				this.excavatorChecklist1.TextColor = Color.Black;
				this.excavatorChecklist1.TextFontType = UIFontType.Bold;
				this.excavatorChecklist1.VisibleInLayout = true;
				
				this.excavatorChecklist2 = UIFactory.CreateStaticTextControl();
				this.excavatorChecklist2.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Excavator_Best_Practice_Checklist2;
				this.excavatorChecklist2.TextColor = Color.Black;
				this.excavatorChecklist2.TextFontType = UIFontType.Bold;
				this.excavatorChecklist2.VisibleInLayout = true;
				
				this.excavatorChecklist2_5 = UIFactory.CreateStaticTextControl();
				this.excavatorChecklist2_5.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Excavator_Best_Practice_Checklist2_5;
				this.excavatorChecklist2_5.TextColor = Color.Black;
				this.excavatorChecklist2_5.TextFontType = UIFontType.Bold;
				this.excavatorChecklist2_5.VisibleInLayout = true;
				
				this.excavatorChecklist3 = UIFactory.CreateStaticTextControl();
				this.excavatorChecklist3.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Excavator_Best_Practice_Checklist3;
				this.excavatorChecklist3.TextColor = Color.Black;
				this.excavatorChecklist3.TextFontType = UIFontType.Bold;
				this.excavatorChecklist3.VisibleInLayout = true;
				
				this.excavatorChecklist4 = UIFactory.CreateStaticTextControl();
				this.excavatorChecklist4.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Excavator_Best_Practice_Checklist4;
				this.excavatorChecklist4.TextColor = Color.Black;
				this.excavatorChecklist4.TextFontType = UIFontType.Bold;
				this.excavatorChecklist4.VisibleInLayout = true;
				
				this.excavatorChecklist5 = UIFactory.CreateStaticTextControl();
				this.excavatorChecklist5.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Excavator_Best_Practice_Checklist5;
				this.excavatorChecklist5.TextColor = Color.Black;
				this.excavatorChecklist5.TextFontType = UIFontType.Bold;
				this.excavatorChecklist5.VisibleInLayout = true;
				
				panel.AddControl(this.excavatorChecklist1);
				panel.AddControl(this.excavatorChecklist2);
				panel.AddControl(this.excavatorChecklist2_5);
				panel.AddControl(this.excavatorChecklist3);
				panel.AddControl(this.excavatorChecklist4);
				panel.AddControl(this.excavatorChecklist5);
			}
			
			// For the dozer index 4, eleven bold lines are created. They are added in the sequence
			// 1, 2, 3, 4, 5, 5_5, 5_5_5, 6, 6_6, 7, 8, so the AddControl calls, not the field
			// names, fix the order on screen.
			if ((this.machineTypeCombo.SelectedIndex == 4)) {
				this.dozerChecklist1 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist1.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist1;
				this.dozerChecklist1.TextColor = Color.Black;
				this.dozerChecklist1.TextFontType = UIFontType.Bold;
				this.dozerChecklist1.VisibleInLayout = true;
				
				this.dozerChecklist2 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist2.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist2;
				this.dozerChecklist2.TextColor = Color.Black;
				this.dozerChecklist2.TextFontType = UIFontType.Bold;
				this.dozerChecklist2.VisibleInLayout = true;
				
				this.dozerChecklist3 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist3.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist3;
				this.dozerChecklist3.TextColor = Color.Black;
				this.dozerChecklist3.TextFontType = UIFontType.Bold;
				this.dozerChecklist3.VisibleInLayout = true;
				
				this.dozerChecklist4 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist4.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist4;
				this.dozerChecklist4.TextColor = Color.Black;
				this.dozerChecklist4.TextFontType = UIFontType.Bold;
				this.dozerChecklist4.VisibleInLayout = true;
				
				this.dozerChecklist5 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist5.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist5;
				this.dozerChecklist5.TextColor = Color.Black;
				this.dozerChecklist5.TextFontType = UIFontType.Bold;
				this.dozerChecklist5.VisibleInLayout = true;
				
				this.dozerChecklist5_5 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist5_5.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist5_5;
				this.dozerChecklist5_5.TextColor = Color.Black;
				this.dozerChecklist5_5.TextFontType = UIFontType.Bold;
				this.dozerChecklist5_5.VisibleInLayout = true;
				
				this.dozerChecklist5_5_5 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist5_5_5.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist5_5_5;
				this.dozerChecklist5_5_5.TextColor = Color.Black;
				this.dozerChecklist5_5_5.TextFontType = UIFontType.Bold;
				this.dozerChecklist5_5_5.VisibleInLayout = true;
				
				this.dozerChecklist6 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist6.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist6;
				this.dozerChecklist6.TextColor = Color.Black;
				this.dozerChecklist6.TextFontType = UIFontType.Bold;
				this.dozerChecklist6.VisibleInLayout = true;
				
				this.dozerChecklist6_6 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist6_6.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist6_6;
				this.dozerChecklist6_6.TextColor = Color.Black;
				this.dozerChecklist6_6.TextFontType = UIFontType.Bold;
				this.dozerChecklist6_6.VisibleInLayout = true;
				
				this.dozerChecklist7 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist7.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist7;
				this.dozerChecklist7.TextColor = Color.Black;
				this.dozerChecklist7.TextFontType = UIFontType.Bold;
				this.dozerChecklist7.VisibleInLayout = true;
				
				this.dozerChecklist8 = UIFactory.CreateStaticTextControl();
				this.dozerChecklist8.StaticText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Title_Dozer_Best_Practice_Checklist8;
				this.dozerChecklist8.TextColor = Color.Black;
				this.dozerChecklist8.TextFontType = UIFontType.Bold;
				this.dozerChecklist8.VisibleInLayout = true;
				
				panel.AddControl(this.dozerChecklist1);
				panel.AddControl(this.dozerChecklist2);
				panel.AddControl(this.dozerChecklist3);
				panel.AddControl(this.dozerChecklist4);
				panel.AddControl(this.dozerChecklist5);
				panel.AddControl(this.dozerChecklist5_5);
				panel.AddControl(this.dozerChecklist5_5_5);
				panel.AddControl(this.dozerChecklist6);
				panel.AddControl(this.dozerChecklist6_6);
				panel.AddControl(this.dozerChecklist7);
				panel.AddControl(this.dozerChecklist8);
			}
			
			// The left target text is added first and its hidden ID combo right after it. The ID
			// combo is shown only when the text names PrismTypes.MT900Target, because
			// OnValidateData stores ID 0 for the other target types.
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				panel.AddControl(this.leftTargetText);
				this.CreateLeftTargetIdCombo(panel, UIFactory);
				if ((this.leftTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.MT900Target))) {
					this.ShowLeftTargetId();
				}
				
				// The click handler is wired only in this block, so for indices 2 and 4
				// leftTargetText never receives a handler.
				this.leftTargetText.ButtonClicked += this.OnLeftTargetClicked;
			}
			
			// Mirrors the left block. rightTargetText is created, valued and wired only for
			// indices other than 2 and 4, so it is null for the excavator and dozer.
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				this.rightTargetText = UIFactory.CreateClickableTextControl();
				this.rightTargetText.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_RightTargetType;
				this.rightTargetText.ValueWidthType = UIControlWidthType.Long;
				if ((this.machineTypeCombo.SelectedIndex == 1)) {
					this.rightTargetText.ValueText = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.StructureSensor);
				} else {
					this.rightTargetText.ValueText = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.MT900Target);
				}
				
				if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
					panel.AddControl(this.rightTargetText);
				}
				
				// The right ID combo is created after the text is added, which places it below the
				// right target text on the panel.
				this.CreateRightTargetIdCombo(panel, UIFactory);
				if ((this.rightTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.MT900Target))) {
					this.ShowRightTargetId();
				}
				
				this.rightTargetText.ButtonClicked += this.OnRightTargetClicked;
			}
			
			// A spacer line separates the mast controls from the implement controls. It is built
			// and added only when the mast section is shown.
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				this.newLine = UIFactory.CreateStaticNewLineControl();
				this.newLine.VisibleInLayout = true;
			}
			
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				panel.AddControl(this.newLine);
			}
			
			// The implement header is created for every index but added only for indices other
			// than 2 and 4.
			this.implementTargetsLabel = UIFactory.CreateTitleTextControl();
			this.implementTargetsLabel.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_MeasureupImplementTargets;
			this.implementTargetsLabel.VisibleInLayout = true;
			this.implementTargetsLabel.TextColor = Color.Black;
			this.implementTargetsLabel.TextFontType = UIFontType.Bold;
			
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				panel.AddControl(this.implementTargetsLabel);
			}
			
			// targetHeightText is created for every index. The target-centre button is attached to
			// it, and OnValidateData parses its text even when the field is not on the panel.
			this.targetHeightText = UIFactory.CreateEditableTextControl(true);
			
			this.targetHeightText.ValueWidthType = UIControlWidthType.Long;
			// The stored LastAveragingModeHt is a vertical height. When ChangeTargetType equals
			// 14, the label switches to slope height and the value is converted with
			// ConvertVerticalToSlopeHeight before formatting. OnValidateData applies
			// ConvertSlopeToVerticalHeight to the parsed text, so the two conversions must stay
			// paired.
			double doubleValue = Brimeto.SCS900.Framework.WorkflowArgs.TsSetupArgs.LastAveragingModeHt.DoubleValue;
			IDoubleFormatter formatter = Brimeto.SCS900.Framework.Converter.Formatters.Instance.GetDoubleFormatter(Brimeto.SCS900.Framework.Converter.DoubleFormatTypes.AbsoluteHorizontalDistance);
			if ((Brimeto.SCS900.Framework.WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue == 14)) {
				this.targetHeightText.LabelText = Brimeto.SCS900.Resources.SCS900Strings.lbl_SlopeHeight;
				doubleValue = NLHelper.ConvertVerticalToSlopeHeight(doubleValue);
			} else {
				this.targetHeightText.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_TargetHeight;
			}

			this.targetHeightText.ValueText = formatter.ToString(doubleValue, true, true);
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				panel.AddControl(this.targetHeightText);
			}
			
			this.targetTypeText = UIFactory.CreateClickableTextControl();
			this.targetTypeText.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_TargetType;
			this.targetTypeText.ValueWidthType = UIControlWidthType.Long;
			// The first branch applies when the change-target type is OtherConstantType, or the
			// instrument accepts a removable non-prism laser pointer, or it lacks wireless
			// structure sensor capability. In that case the custom target name is shown and the
			// instrument is not reconfigured here.
			if (((ChangeTargetArgs.GetChangeTargetType == Brimeto.SCS900.Framework.Position.PrismTypes.OtherConstantType) || InstrumentsInterface.TheInstruments.IsInstrumentCapable(Brimeto.SCS900.Framework.Position.InstrumentCapabilities.ACCEPTS_NON_PRISM_REMOVABLE_LASER_POINTER) || !InstrumentsInterface.TheInstruments.IsInstrumentCapable(Brimeto.SCS900.Framework.Position.InstrumentCapabilities.CAPEABLE_WIRELESS_STRUCTURESENSOR))) {
				this.targetTypeText.ValueText = ChangeTargetArgs.CustomTargetName.Value;
			} else if ((this.machineTypeCombo.SelectedIndex == 2) || (this.machineTypeCombo.SelectedIndex == 4)) {
				// Reached only for indices 2 and 4 on an instrument with wireless structure sensor
				// capability. The instrument is switched to a 360-degree prism, single-shot scan
				// mode, DR mode on and laser pointer off, then weak-signal and DR settings are
				// pushed where supported.
				InstrumentsInterface.TheInstruments.SetCurrentPrismType(Brimeto.SCS900.Framework.Position.PrismTypes.Prism360Deg);
				InstrumentsInterface.TheInstruments.SetInstrumentMode(Brimeto.SCS900.Framework.Position.MEASUREMODE.SCAN_SINGLE_SHOT);
				InstrumentsInterface.TheInstruments.SetDRMode(true);
				InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
				if (InstrumentsInterface.TheInstruments.IsInstrumentCapable(Brimeto.SCS900.Framework.Position.InstrumentCapabilities.WEAKSIGNAL_MODE)) {
					InstrumentsInterface.TheInstruments.SetWeakSignalMode(Brimeto.SCS900.Framework.WorkflowArgs.TsSetupArgs.UseWeakSignal.BoolValue);
				}
				
				// set DR setting
				if ((InstrumentsInterface.TheInstruments.IsInstrumentCapable(Brimeto.SCS900.Framework.Position.InstrumentCapabilities.DR_MODE) || InstrumentsInterface.TheInstruments.IsInstrumentCapable(Brimeto.SCS900.Framework.Position.InstrumentCapabilities.USING_DR_FOR_LASER_RANGING))) {
					// The DR limits come from the last setup args in argument order: minimum
					// distance, maximum distance, then standard deviation.
					InstrumentsInterface.TheInstruments.SetDRSettings(Brimeto.SCS900.Framework.WorkflowArgs.TsSetupArgs.LastDrMinDist.DoubleValue, Brimeto.SCS900.Framework.WorkflowArgs.TsSetupArgs.LastDrMaxDist.DoubleValue, Brimeto.SCS900.Framework.WorkflowArgs.TsSetupArgs.LastDrStdDev.DoubleValue);
				}
				
				this.targetTypeText.ValueText = ChangeTargetArgs.CustomTargetName.Value;
			} else {
				// For the remaining indices the standard prism name is shown, and a
				// change-target-type workflow is created through WorkflowManager.
				this.targetTypeText.ValueText = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.Standard);
				Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.CHANGE_TARGET_TYPE_WORKFLOW);
			}
			
			// The target type row appears only in the mast and implement layout. Its click handler
			// below is still attached for every index.
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				panel.AddControl(this.targetTypeText);
			}
			
			this.targetTypeText.ButtonClicked += this.OnTargetTypeClicked;
			// This second target-centre button replaces the description's button in the field and
			// goes on the height field. The description's button keeps its own Click subscription.
			this.targetCenterButton = UIFactory.CreateBitmapButtonControl(UIBitmapButton.TargetCenter, false);
			this.targetCenterButton.Click += this.OnTargetCenterClicked;
			this.targetHeightText.AddBitmapButton(this.targetCenterButton);
			return true;
		}

		/// <summary>
		/// Runs the target types workflow. Nothing changes if ExecuteWorkflow returns false. On
		/// success the text shows the custom name for OtherConstantType, or the prism name of the
		/// chosen type, and any non-standard pick sets DefaultPrismType to 0 before the height
		/// label and panel refresh.
		/// </summary>
		private void OnTargetTypeClicked(object sender, EventArgs e)
		{
			IWorkflow workflow = Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.TARGET_TYPES_WORKFLOW);
			if (ExecuteWorkflow(workflow)) {
				if ((ChangeTargetArgs.GetChangeTargetType == Brimeto.SCS900.Framework.Position.PrismTypes.OtherConstantType)) {
					this.targetTypeText.ValueText = ChangeTargetArgs.CustomTargetName.Value;
				} else {
					this.targetTypeText.ValueText = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(ChangeTargetArgs.GetChangeTargetType);
				}
				
				if ((this.targetTypeText.ValueText != Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.Standard))) {
					this.SetIntParamValue(MeasureupSettings.DefaultPrismType, 0);
				}
				
				this.UpdateHeightLabel();
				base.RefreshPanelDisplay();
			}
		}
		
		/// <summary>
		/// Index 1 opens the measure-up target-type selection and index 2 the excavator workflow.
		/// Every other index, including 0 and 3, opens the dozer workflow. A false result returns
		/// before any text or instrument state changes.
		/// </summary>
		private void OnLeftTargetClicked(object sender, EventArgs e)
		{
			IWorkflow workflow;
			if ((this.machineTypeCombo.SelectedIndex == 1)) {
				workflow = Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.MEASUREUP_TARGETTYPE_SELECTION);
			} else if ((this.machineTypeCombo.SelectedIndex == 2)) {
				workflow = Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.EXCAVATOR_SELECTION_CHANGE_TARGET);
			} else {
				workflow = Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.DOZER_SELECTION_CHANGE_TARGET);
			}
			
			if (!ExecuteWorkflow(workflow)) {
				return;
			}
			
			// The text takes the name of the instrument's current prism type, then the instrument
			// is set to the type held in ChangeTargetArgs. StructureSensor and Prism360Deg names
			// hide the ID combo and clear it to -1; any other name shows it, defaulting to ID 9.
			this.leftTargetText.ValueText = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetCurrentPrismType());
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(Brimeto.SCS900.Framework.WorkflowArgs.ChangeTargetArgs.GetChangeTargetType);
			if ((this.leftTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.StructureSensor)) || (this.leftTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.Prism360Deg))) {
				this.HideLeftTargetId();
			} else {
				this.ShowLeftTargetId();
			}
			
			this.UpdateHeightLabel();
			base.RefreshPanelDisplay();
		}
		
		/// <summary>
		/// Right-hand copy of OnLeftTargetClicked, so the two must change together. The only
		/// difference is that ShowRightTargetId defaults to index 9, which is ID 10.
		/// </summary>
		private void OnRightTargetClicked(object sender, EventArgs e)
		{
			IWorkflow workflow;
			if ((this.machineTypeCombo.SelectedIndex == 1)) {
				workflow = Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.MEASUREUP_TARGETTYPE_SELECTION);
			} else if ((this.machineTypeCombo.SelectedIndex == 2)) {
				workflow = Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.EXCAVATOR_SELECTION_CHANGE_TARGET);
			} else {
				workflow = Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.DOZER_SELECTION_CHANGE_TARGET);
			}
			
			if (!ExecuteWorkflow(workflow)) {
				return;
			}
			
			this.rightTargetText.ValueText = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetCurrentPrismType());
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(Brimeto.SCS900.Framework.WorkflowArgs.ChangeTargetArgs.GetChangeTargetType);
			if ((this.rightTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.StructureSensor)) || (this.rightTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.Prism360Deg))) {
				this.HideRightTargetId();
			} else {
				this.ShowRightTargetId();
			}
			
			this.UpdateHeightLabel();
			base.RefreshPanelDisplay();
		}
		
		/// <summary>
		/// Only the label is switched here. The height text keeps whatever value it holds, so
		/// switching to or from type 14 after creation does not reconvert the number.
		/// </summary>
		protected void UpdateHeightLabel()
		{
			if ((Brimeto.SCS900.Framework.WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue == 14)) {
				this.targetHeightText.LabelText = Brimeto.SCS900.Resources.SCS900Strings.lbl_SlopeHeight;
			} else {
				this.targetHeightText.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_TargetHeight;
			}
		}
		
		/// <summary>
		/// Builds the hidden description field from MeasureupSettings.Description and saves edits
		/// on focus loss. It adds the field to expandablePanel rather than the panel parameter;
		/// OnCreatePanel sets both to the same object beforehand, so this must run after that
		/// assignment.
		/// </summary>
		private void CreateDescription(IGCExpandablePanel panel, IGCUIFactory factory)
		{
			this.descriptionText = factory.CreateEditableTextControl();
			this.descriptionText.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Description;
			this.descriptionText.ValueText = MeasureupSettings.Description.Value;
			this.descriptionText.ValueWidthType = UIControlWidthType.Long;
			this.descriptionText.VisibleInLayout = false;
			this.descriptionText.LostTextFocus += this.OnDescriptionLostFocus;
			this.expandablePanel.AddControl(this.descriptionText);
			this.targetCenterButton = factory.CreateBitmapButtonControl(UIBitmapButton.TargetCenter, false);
			this.targetCenterButton.Click += this.OnTargetCenterClicked;
			this.descriptionText.AddBitmapButton(this.targetCenterButton);
		}
		
		/// <summary>
		/// The AddItem order defines the machine indices used across the class: 0 concrete paver, 1
		/// placer/spreader, 2 excavator, 3 curb and gutter, 4 dozer. Reordering these items changes
		/// the meaning of every index test.
		/// </summary>
		private void CreateMachineTypeCombo(IGCExpandablePanel panel, IGCUIFactory factory)
		{
			this.machineTypeCombo = factory.CreateComboBoxControl();
			this.machineTypeCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_MachineType;
			this.machineTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_ConcretePaver);
			this.machineTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_PlacerSpreader);
			this.machineTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator);
			this.machineTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_CurbandGutter);
			this.machineTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Dozer);
			
			this.machineTypeCombo.SelectedIndex = MeasureupSettings.Machine.IntValue;
			this.machineTypeCombo.VisibleInLayout = false;
			// A negative stored Machine means no machine was chosen. If Manufacturer is also
			// negative, a select prompt is appended as index 5 and selected, which OnAction treats
			// as incomplete; otherwise index 0 is picked. Example: Machine -1 and Manufacturer 2
			// give index 0.
			if ((MeasureupSettings.Machine.IntValue < 0)) {
				if ((MeasureupSettings.Manufacturer.IntValue < 0)) {
					this.machineTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_SelectType);
					this.machineTypeCombo.SelectedIndex = 5;
				} else {
					this.machineTypeCombo.SelectedIndex = 0;
				}
			}
			
			this.machineTypeCombo.OnSelectedItemChanged += this.OnMachineTypeChanged;
			this.machineTypeCombo.OnBeforeShowDropDown += this.OnMachineTypeDropDown;
			panel.AddControl(this.machineTypeCombo);
		}
		
		/// <summary>
		/// The generic manufacturer combo always exists. The curb combos exist only when the stored
		/// Machine at creation is 3, and the six excavator combos only when it is 2, so any code
		/// touching them depends on that stored value.
		/// </summary>
		private void CreateManufacturerCombos(IGCExpandablePanel panel, IGCUIFactory factory)
		{
			this.manufacturerCombo = factory.CreateComboBoxControl();
			this.manufacturerCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Manufacturer;
			this.manufacturerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Gomaco);
			this.manufacturerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_GuntertAndZimmerman);
			this.manufacturerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Wirtgen);
			// Curb and gutter gets its own two-entry manufacturer combo and a left/right
			// mounting-side combo. Both are hidden and added before the generic manufacturer
			// combo.
			if ((MeasureupSettings.Machine.IntValue == 3)) {
				this.curbManufacturerCombo = factory.CreateComboBoxControl();
				this.curbManufacturerCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_manufacturer_excavator;
				this.curbManufacturerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Gomaco);
				this.curbManufacturerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Wirtgen);
				this.curbManufacturerCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
				this.curbManufacturerCombo.VisibleInLayout = false;
				this.curbManufacturerCombo.OnSelectedItemChanged += this.OnManufacturerChanged;
				this.curbManufacturerCombo.OnBeforeShowDropDown += this.OnManufacturerDropDown;
				this.mountingSideCombo = factory.CreateComboBoxControl();
				this.mountingSideCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Curb_n_Gutter_Mounting_Side;
				this.mountingSideCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Left);
				this.mountingSideCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Right);
				this.mountingSideCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
				this.mountingSideCombo.VisibleInLayout = false;
				this.mountingSideCombo.OnSelectedItemChanged += this.OnMountingSideChanged;
				this.mountingSideCombo.OnBeforeShowDropDown += this.OnMountingSideDropDown;
				panel.AddControl(this.mountingSideCombo);
				panel.AddControl(this.curbManufacturerCombo);
			}
			
			// The excavator combos are added in the order manufacturer, quick coupler, system
			// generation, automation, VaBoom, laser catcher. The Show methods reveal them
			// cumulatively in that same order.
			if ((MeasureupSettings.Machine.IntValue == 2)) {
				this.excavatorManufacturerCombo = factory.CreateComboBoxControl();
				this.excavatorManufacturerCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_manufacturer_excavator;
				this.excavatorManufacturerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_generic);
				this.excavatorManufacturerCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
				this.excavatorManufacturerCombo.VisibleInLayout = false;
				this.excavatorManufacturerCombo.OnSelectedItemChanged += this.OnManufacturerChanged;
				this.excavatorManufacturerCombo.OnBeforeShowDropDown += this.OnManufacturerDropDown;
				this.quickCouplerCombo = factory.CreateComboBoxControl();
				this.quickCouplerCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Quick_Cuppler;
				this.quickCouplerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Yes);
				this.quickCouplerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_No);
				this.quickCouplerCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
				this.quickCouplerCombo.VisibleInLayout = false;
				this.quickCouplerCombo.OnSelectedItemChanged += this.OnQuickCouplerChanged;
				this.quickCouplerCombo.OnBeforeShowDropDown += this.OnQuickCouplerDropDown;
				this.systemGenerationCombo = factory.CreateComboBoxControl();
				this.systemGenerationCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_System_Generation;
				this.systemGenerationCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_System_Generation_GCS900);
				this.systemGenerationCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_System_Generation_EarthWork);
				this.systemGenerationCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
				this.systemGenerationCombo.VisibleInLayout = false;
				this.systemGenerationCombo.OnSelectedItemChanged += this.OnSystemGenerationChanged;
				this.systemGenerationCombo.OnBeforeShowDropDown += this.OnSystemGenerationDropDown;
				this.automationCombo = factory.CreateComboBoxControl();
				this.automationCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Automation;
				this.automationCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Yes);
				this.automationCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_No);
				this.automationCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
				this.automationCombo.VisibleInLayout = false;
				this.automationCombo.OnSelectedItemChanged += this.OnAutomationChanged;
				this.automationCombo.OnBeforeShowDropDown += this.OnAutomationDropDown;
				this.vaBoomCombo = factory.CreateComboBoxControl();
				this.vaBoomCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_VAboom;
				this.vaBoomCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Yes);
				this.vaBoomCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_No);
				this.vaBoomCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
				this.vaBoomCombo.VisibleInLayout = false;
				this.vaBoomCombo.OnSelectedItemChanged += this.OnVaBoomChanged;
				this.vaBoomCombo.OnBeforeShowDropDown += this.OnSystemGenerationDropDown;
				this.laserCatcherCombo = factory.CreateComboBoxControl();
				this.laserCatcherCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Laser_Catcher;
				this.laserCatcherCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_Yes);
				this.laserCatcherCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_No);
				this.laserCatcherCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
				this.laserCatcherCombo.VisibleInLayout = false;
				this.laserCatcherCombo.OnSelectedItemChanged += this.OnLaserCatcherChanged;
				this.laserCatcherCombo.OnBeforeShowDropDown += this.OnLaserCatcherDropDown;
				panel.AddControl(this.excavatorManufacturerCombo);
				panel.AddControl(this.quickCouplerCombo);
				panel.AddControl(this.systemGenerationCombo);
				panel.AddControl(this.automationCombo);
				panel.AddControl(this.vaBoomCombo);
				panel.AddControl(this.laserCatcherCombo);
			}
			
			// A stored -1 leaves the combo with no selection. For machine index 0, OnAction reads
			// that as a missing manufacturer and reopens this combo through ShowManufacturer.
			this.manufacturerCombo.SelectedIndex = MeasureupSettings.Manufacturer.IntValue;
			this.manufacturerCombo.VisibleInLayout = false;
			if (((this.manufacturerCombo.VisibleInLayout) && (MeasureupSettings.Manufacturer.IntValue < 0))) {
				this.manufacturerCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_SelectType);
				this.manufacturerCombo.SelectedIndex = 3;
			}
			
			this.manufacturerCombo.OnSelectedItemChanged += this.OnManufacturerChanged;
			this.manufacturerCombo.OnBeforeShowDropDown += this.OnManufacturerDropDown;
			panel.AddControl(this.manufacturerCombo);
		}
		
		/// <summary>
		/// Two entries: index 0 non-DBI, index 1 DBI. The selection is taken from
		/// MeasureupSettings.Measureup, so a stored -1 starts it unselected.
		/// </summary>
		private void CreateDbiCombo(IGCExpandablePanel panel, IGCUIFactory factory)
		{
			this.dbiCombo = factory.CreateComboBoxControl();
			this.dbiCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_DBI;
			this.dbiCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_NonDBIOption);
			this.dbiCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_DBIOption);
			this.dbiCombo.SelectedIndex = MeasureupSettings.Measureup.IntValue;
			this.dbiCombo.VisibleInLayout = false;
			if (((this.dbiCombo.VisibleInLayout) && (MeasureupSettings.Measureup.IntValue < 0))) {
				this.dbiCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_SelectType);
				this.dbiCombo.SelectedIndex = 2;
			}
			
			this.dbiCombo.OnBeforeShowDropDown += this.OnDbiDropDown;
			this.dbiCombo.OnSelectedItemChanged += this.OnDbiChanged;
			panel.AddControl(this.dbiCombo);
		}
		
		/// <summary>
		/// For the excavator index 2, the stored LeftTargetType is cleared to -1 before it is read,
		/// so the combo starts unselected and the excavator flow does not inherit a paver target
		/// type.
		/// </summary>
		private void CreateLeftTargetTypeCombo(IGCExpandablePanel panel, IGCUIFactory factory)
		{
			this.leftTargetTypeCombo = factory.CreateComboBoxControl();
			this.leftTargetTypeCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_LeftTargetType;
			this.leftTargetTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_MT900Target);
			this.leftTargetTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_MastMeasureupTool);
			if ((MeasureupSettings.Machine.IntValue == 2)) {
				this.SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
			}
			
			this.leftTargetTypeCombo.SelectedIndex = MeasureupSettings.LeftTargetType.IntValue;
			this.leftTargetTypeCombo.VisibleInLayout = false;
			if (((this.leftTargetTypeCombo.VisibleInLayout) && (MeasureupSettings.LeftTargetType.IntValue < 0))) {
				this.leftTargetTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_SelectType);
				this.leftTargetTypeCombo.SelectedIndex = 3;
			}
			
			this.leftTargetTypeCombo.OnSelectedItemChanged += this.OnLeftTargetTypeChanged;
			this.leftTargetTypeCombo.OnBeforeShowDropDown += this.OnLeftTargetTypeDropDown;
			panel.AddControl(this.leftTargetTypeCombo);
		}
		
		/// <summary>
		/// Sixteen items "1" to "16" map stored IDs to index ID - 1, so a stored 9 becomes index 8.
		/// The combo is forced hidden; ShowLeftTargetId reveals it and picks index 8 when nothing
		/// is selected.
		/// </summary>
		private void CreateLeftTargetIdCombo(IGCExpandablePanel panel, IGCUIFactory factory)
		{
			this.leftTargetIdCombo = factory.CreateComboBoxControl();
			this.leftTargetIdCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_LeftTargetID;
			for (int i = 1; (i <= 16); i++) {
				this.leftTargetIdCombo.AddItem(NLSmartString.From(i));
			}
			
			if ((this.leftTargetIdCombo.VisibleInLayout)) {
				if ((MeasureupSettings.LeftTargetId.IntValue < 0)) {
					this.leftTargetIdCombo.SelectedIndex = 8;
				} else {
					this.leftTargetIdCombo.SelectedIndex = (MeasureupSettings.LeftTargetId.IntValue - 1);
				}
			}
			
			this.leftTargetIdCombo.VisibleInLayout = false;
			this.leftTargetIdCombo.OnSelectedItemChanged += this.OnLeftTargetIdChanged;
			panel.AddControl(this.leftTargetIdCombo);
		}
		
		/// <summary>
		/// Same layout as the left combo. For index 2 it also clears the stored RightTargetType to
		/// -1 before reading it.
		/// </summary>
		private void CreateRightTargetTypeCombo(IGCExpandablePanel panel, IGCUIFactory factory)
		{
			this.rightTargetTypeCombo = factory.CreateComboBoxControl();
			this.rightTargetTypeCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_RightTargetType;
			this.rightTargetTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_MT900Target);
			this.rightTargetTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_MastMeasureupTool);
			if ((MeasureupSettings.Machine.IntValue == 2)) {
				this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			}
			
			this.rightTargetTypeCombo.SelectedIndex = MeasureupSettings.RightTargetType.IntValue;
			this.rightTargetTypeCombo.VisibleInLayout = false;
			if (((this.rightTargetTypeCombo.VisibleInLayout) && (MeasureupSettings.RightTargetType.IntValue < 0))) {
				this.rightTargetTypeCombo.AddItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_SelectType);
				this.rightTargetTypeCombo.SelectedIndex = 3;
			}
			
			this.rightTargetTypeCombo.OnSelectedItemChanged += this.OnRightTargetTypeChanged;
			this.rightTargetTypeCombo.OnBeforeShowDropDown += this.OnRightTargetTypeDropDown;
			panel.AddControl(this.rightTargetTypeCombo);
		}
		
		/// <summary>
		/// Same mapping as the left ID combo, but ShowRightTargetId defaults to index 9, that is ID
		/// 10, so the two sides start on different IDs.
		/// </summary>
		private void CreateRightTargetIdCombo(IGCExpandablePanel panel, IGCUIFactory factory)
		{
			this.rightTargetIdCombo = factory.CreateComboBoxControl();
			this.rightTargetIdCombo.LabelText = Brimeto.SCS900.Resources.SCS900Strings.Lbl_RightTargetID;
			for (int i = 1; (i <= 16); i++) {
				this.rightTargetIdCombo.AddItem(NLSmartString.From(i));
			}
			
			if ((this.rightTargetIdCombo.VisibleInLayout)) {
				if ((MeasureupSettings.RightTargetId.IntValue < 0)) {
					this.rightTargetIdCombo.SelectedIndex = 9;
				} else {
					this.rightTargetIdCombo.SelectedIndex = (MeasureupSettings.RightTargetId.IntValue - 1);
				}
			}
			
			this.rightTargetIdCombo.VisibleInLayout = false;
			this.rightTargetIdCombo.OnSelectedItemChanged += this.OnRightTargetIdChanged;
			panel.AddControl(this.rightTargetIdCombo);
		}
		
		/// <summary>
		/// The excavator handlers form a chain. Each stores its combo's index and then reveals the
		/// next combo: quick coupler leads to system generation, system generation to automation,
		/// automation to VaBoom, and VaBoom to laser catcher. Laser catcher ends the chain.
		/// </summary>
		private void OnQuickCouplerChanged(object sender, EventArgs e)
		{
			bool changed = (MeasureupSettings.QuickCuppler.IntValue != this.quickCouplerCombo.SelectedIndex);
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.QuickCuppler, this.quickCouplerCombo.SelectedIndex);
				if ((this.quickCouplerCombo.SelectedIndex == -1)) {
					this.ShowSystemGeneration();
				}
			}
			
			this.SetIntParamValue(MeasureupSettings.QuickCuppler, this.quickCouplerCombo.SelectedIndex);
			this.ShowSystemGeneration();
		}
		
		/// <summary>
		/// Strips a select prompt from the quick coupler list before it opens. Because that list
		/// has two real items, a threshold of 3 means a prompt is removed only if more than three
		/// items are present.
		/// </summary>
		private void OnQuickCouplerDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.quickCouplerCombo, 3);
		}
		
		private void OnSystemGenerationChanged(object sender, EventArgs e)
		{
			bool changed = (MeasureupSettings.Current_or_NextGen_system.IntValue != this.systemGenerationCombo.SelectedIndex);
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.Current_or_NextGen_system, this.systemGenerationCombo.SelectedIndex);
				if ((this.systemGenerationCombo.SelectedIndex == -1)) {
					this.ShowAutomation();
				}
			}
			
			this.SetIntParamValue(MeasureupSettings.Current_or_NextGen_system, this.systemGenerationCombo.SelectedIndex);
			this.ShowAutomation();
		}
		
		private void OnSystemGenerationDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.systemGenerationCombo, 3);
		}
		
		private void OnAutomationChanged(object sender, EventArgs e)
		{
			bool changed = (MeasureupSettings.Excavator_Automation_Indicator.IntValue != this.automationCombo.SelectedIndex);
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.Excavator_Automation_Indicator, this.automationCombo.SelectedIndex);
				if ((this.automationCombo.SelectedIndex == -1)) {
					this.ShowVaBoom();
				}
			}
			
			this.SetIntParamValue(MeasureupSettings.Excavator_Automation_Indicator, this.automationCombo.SelectedIndex);
			this.ShowVaBoom();
		}
		
		private void OnAutomationDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.automationCombo, 3);
		}
		
		/// <summary>
		/// Stores the VaBoom pick and reveals the laser catcher. ShowLaserCatcher resets Measureup
		/// and the target settings again before opening its list.
		/// </summary>
		private void OnVaBoomChanged(object sender, EventArgs e)
		{
			this.SetIntParamValue(MeasureupSettings.Excavator_VAboom_indicator, this.vaBoomCombo.SelectedIndex);
			this.ShowLaserCatcher();
		}
		
		private void OnLaserCatcherChanged(object sender, EventArgs e)
		{
			this.SetIntParamValue(MeasureupSettings.Excavator_Laser_Catcher_indicator, this.laserCatcherCombo.SelectedIndex);
		}
		
		private void OnLaserCatcherDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.laserCatcherCombo, 3);
		}
		
		/// <summary>
		/// Stores the mounting side index: 0 left, 1 right, matching the AddItem order in
		/// CreateManufacturerCombos.
		/// </summary>
		private void OnMountingSideChanged(object sender, EventArgs e)
		{
			this.SetIntParamValue(MeasureupSettings.Curb_n_Gutter_Mounting_side, this.mountingSideCombo.SelectedIndex);
		}
		
		private void OnMountingSideDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.mountingSideCombo, 2);
		}
		
		/// <summary>
		/// Opens the soft keyboard workflow and passes MEASUREMODE.TRACKING under the
		/// SOFTKBD_CONTROL_ID key of its args. Both target-centre buttons use this handler.
		/// </summary>
		private void OnTargetCenterClicked(object sender, EventArgs e)
		{
			// Launch soft keyboard
			IWorkflow createdWorkflow = Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflow(Brimeto.SCS900.Framework.Workflow.WORKFLOW_TYPE.SOFT_KBD_WORKFLOW);
			
			createdWorkflow.Args.SetData("SOFTKBD_CONTROL_ID", Brimeto.SCS900.Framework.Position.MEASUREMODE.TRACKING);
			
			// Execute the WF
			base.ExecuteWorkflow(createdWorkflow);
		}
		
		/// <summary>
		/// Before a list opens, its select prompt is stripped if the item count exceeds the number
		/// given. Example: the manufacturer combo with three names plus a prompt holds four items;
		/// 4 &gt; 3, so the prompt goes and index 0 is selected.
		/// </summary>
		private void OnMachineTypeDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.machineTypeCombo, 3);
		}
		
		private void OnManufacturerDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.manufacturerCombo, 3);
		}
		
		private void OnDbiDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.dbiCombo, 2);
		}
		
		private void OnLeftTargetTypeDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.leftTargetTypeCombo, 2);
		}
		
		private void OnRightTargetTypeDropDown(object sender, EventArgs e)
		{
			this.RemoveSelectPrompt(this.rightTargetTypeCombo, 2);
		}
		
		/// <summary>
		/// Selecting index 0 first moves the selection onto a real entry before the prompt is
		/// removed by its text, and Update redraws the list. When the count is at or below
		/// itemCount, nothing happens, so calling this on a combo without a prompt changes nothing.
		/// </summary>
		private void RemoveSelectPrompt(IGCComboBoxControl combo, int itemCount)
		{
			if ((combo.Items.Count() > itemCount)) {
				combo.SelectedIndex = 0;
				combo.RemoveItem(Brimeto.SCS900.Resources.SCS900Strings.Lbl_SelectType);
				combo.Update();
			}
		}
		
		/// <summary>
		/// Writes the description as typed. OnValidateData writes it again, so an edit made without
		/// leaving the field is still saved.
		/// </summary>
		private void OnDescriptionLostFocus(object sender, EventArgs e)
		{
			this.SetParamValue(MeasureupSettings.Description, this.descriptionText.ValueText);
		}
		
		/// <summary>
		/// Stores the one-based ID. Example: index 9 stores 10, and a cleared selection of -1
		/// stores 0, the same value the Show methods use for "no ID".
		/// </summary>
		private void OnRightTargetIdChanged(object sender, EventArgs e)
		{
			this.SetIntParamValue(MeasureupSettings.RightTargetId, (this.rightTargetIdCombo.SelectedIndex + 1));
		}
		
		/// <summary>
		/// When the type really changed, type 0 shows the ID combo and any other type hides it.
		/// When the type is unchanged, type 0 with no ID reopens the ID combo, and type 1 hides it.
		/// </summary>
		private void OnRightTargetTypeChanged(object sender, EventArgs e)
		{
			bool changed = (MeasureupSettings.RightTargetType.IntValue != this.rightTargetTypeCombo.SelectedIndex);
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.RightTargetType, this.rightTargetTypeCombo.SelectedIndex);
				if ((0 == MeasureupSettings.RightTargetType.IntValue)) {
					this.ShowRightTargetId();
				} else {
					this.HideRightTargetId();
				}
				
				return;
			}
			
			if (((0 == MeasureupSettings.RightTargetType.IntValue) && (this.rightTargetIdCombo.SelectedIndex < 0))) {
				this.ShowRightTargetId();
				return;
			}
			
			if ((1 == MeasureupSettings.RightTargetType.IntValue)) {
				this.HideRightTargetId();
			}
		}
		
		/// <summary>
		/// Writes only when the one-based ID differs. Example: stored 9 with index 8 selected
		/// writes nothing.
		/// </summary>
		private void OnLeftTargetIdChanged(object sender, EventArgs e)
		{
			bool changed = (MeasureupSettings.LeftTargetId.IntValue != (this.leftTargetIdCombo.SelectedIndex + 1));
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.LeftTargetId, (this.leftTargetIdCombo.SelectedIndex + 1));
			}
		}
		
		/// <summary>
		/// On a real change, type 0 shows the ID combo and stops there; type 1 hides it and moves
		/// on to the right target type. When unchanged, the checks fill the first gap: type 1 with
		/// no right type advances, type 0 with no ID shows it, and type 1 hides the ID.
		/// </summary>
		private void OnLeftTargetTypeChanged(object sender, EventArgs e)
		{
			bool changed = (MeasureupSettings.LeftTargetType.IntValue != this.leftTargetTypeCombo.SelectedIndex);
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.LeftTargetType, this.leftTargetTypeCombo.SelectedIndex);
				if ((0 == MeasureupSettings.LeftTargetType.IntValue)) {
					this.ShowLeftTargetId();
					return;
				}
				
				this.HideLeftTargetId();
				this.ShowRightTargetType();
				return;
			}
			
			if (((1 == MeasureupSettings.LeftTargetType.IntValue) && (this.rightTargetTypeCombo.SelectedIndex < 0))) {
				this.HideLeftTargetId();
				this.ShowRightTargetType();
				return;
			}
			
			if (((0 == MeasureupSettings.LeftTargetType.IntValue) && (this.leftTargetIdCombo.SelectedIndex < 0))) {
				this.ShowLeftTargetId();
				return;
			}
			
			if ((1 == MeasureupSettings.LeftTargetType.IntValue)) {
				this.HideLeftTargetId();
			}
		}
		
		/// <summary>
		/// Any machine index above 0 forces the stored value to 0 whatever the combo shows.
		/// Example: placer/spreader (1) with DBI (1) selected stores 0. A real change restarts the
		/// target steps via ShowLeftTargetType; otherwise the first unset target field is reopened.
		/// </summary>
		private void OnDbiChanged(object sender, EventArgs e)
		{
			int systemIndex = ((this.machineTypeCombo.SelectedIndex > 0) ? 0 : this.dbiCombo.SelectedIndex);
			bool changed = (MeasureupSettings.Measureup.IntValue != systemIndex);
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.Measureup, systemIndex);
				this.ShowLeftTargetType();
				return;
			}
			
			if (((this.leftTargetTypeCombo.SelectedIndex == 0) && (this.leftTargetIdCombo.SelectedIndex < 0))) {
				this.ShowLeftTargetId();
				return;
			}
			
			if ((this.rightTargetTypeCombo.SelectedIndex < 0)) {
				this.ShowRightTargetType();
				return;
			}
			
			if (((this.rightTargetTypeCombo.SelectedIndex == 0) && (this.rightTargetIdCombo.SelectedIndex < 0))) {
				this.ShowRightTargetId();
			}
		}
		
		/// <summary>
		/// Compares against manufacturerCombo even though the curb and excavator manufacturer
		/// combos also raise this handler. A real change moves on to ShowDbi; otherwise the first
		/// unset field after manufacturer is reopened, in the order DBI, left ID, right type, right
		/// ID.
		/// </summary>
		private void OnManufacturerChanged(object sender, EventArgs e)
		{
			bool changed = (MeasureupSettings.Manufacturer.IntValue != this.manufacturerCombo.SelectedIndex);
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.Manufacturer, this.manufacturerCombo.SelectedIndex);
				this.ShowDbi();
				return;
			}
			
			if ((this.dbiCombo.SelectedIndex < 0)) {
				this.ShowDbi();
				return;
			}
			
			if (((this.leftTargetTypeCombo.SelectedIndex == 0) && (this.leftTargetIdCombo.SelectedIndex < 0))) {
				this.ShowLeftTargetId();
				return;
			}
			
			if ((this.rightTargetTypeCombo.SelectedIndex < 0)) {
				this.ShowRightTargetType();
				return;
			}
			
			if (((this.rightTargetTypeCombo.SelectedIndex == 0) && (this.rightTargetIdCombo.SelectedIndex < 0))) {
				this.ShowRightTargetId();
			}
		}
		
		/// <summary>
		/// A real change stores both MeasureupSettings.Machine and
		/// ChangeTargetArgs.IndicateMachineType, so target workflows see the new machine. Index 0
		/// starts the manufacturer step, 2 the excavator step, 3 the manufacturer step, 4 hides
		/// everything, and the remaining index goes straight to the left target type.
		/// </summary>
		private void OnMachineTypeChanged(object sender, EventArgs e)
		{
			bool changed = (MeasureupSettings.Machine.IntValue != this.machineTypeCombo.SelectedIndex);
			if (changed) {
				this.SetIntParamValue(MeasureupSettings.Machine, this.machineTypeCombo.SelectedIndex);
				this.SetIntParamValue(ChangeTargetArgs.IndicateMachineType, this.machineTypeCombo.SelectedIndex);
				
				if ((this.machineTypeCombo.SelectedIndex == 0)) {
					this.ShowManufacturer();
					this.HideExcavatorOptions();
					return;
				}
				
				if ((2 == this.machineTypeCombo.SelectedIndex)) {
					this.ShowExcavatorManufacturer();
					this.HideManufacturerAndDbi();
					return;
				}
				
				if ((MeasureupSettings.Machine.IntValue == 3)) {
					this.ShowManufacturer();
					this.HideExcavatorOptions();
					return;
				}
				
				if ((MeasureupSettings.Machine.IntValue == 4)) {
					this.HideExcavatorOptions();
					this.HideManufacturerAndDbi();
					return;
				}
				
				this.HideManufacturerAndDbi();
				this.HideExcavatorOptions();
				this.ShowLeftTargetType();
				return;
			}
			
			// For an unchanged index 0, the first unset step is reopened in the order
			// manufacturer, DBI, left type, left ID, right type, right ID. Any other unchanged
			// index skips manufacturer and DBI, hiding them, and checks only the target fields.
			if ((this.machineTypeCombo.SelectedIndex == 0)) {
				if ((this.manufacturerCombo.SelectedIndex < 0)) {
					this.ShowManufacturer();
				} else if ((this.dbiCombo.SelectedIndex < 0)) {
					this.ShowDbi();
				} else if ((this.leftTargetTypeCombo.SelectedIndex < 0)) {
					this.ShowLeftTargetType();
				} else if (((this.leftTargetTypeCombo.SelectedIndex == 0) && (this.leftTargetIdCombo.SelectedIndex < 0))) {
					this.ShowLeftTargetId();
				} else if ((this.rightTargetTypeCombo.SelectedIndex < 0)) {
					this.ShowRightTargetType();
				} else if (((this.rightTargetTypeCombo.SelectedIndex == 0) && (this.rightTargetIdCombo.SelectedIndex < 0))) {
					this.ShowRightTargetId();
				}
			} else {
				this.HideManufacturerAndDbi();
				if (((this.leftTargetTypeCombo.SelectedIndex == 0) && (this.leftTargetIdCombo.SelectedIndex < 0))) {
					this.ShowLeftTargetId();
				} else if ((this.rightTargetTypeCombo.SelectedIndex < 0)) {
					this.ShowRightTargetType();
				} else if (((this.rightTargetTypeCombo.SelectedIndex == 0) && (this.rightTargetIdCombo.SelectedIndex < 0))) {
					this.ShowRightTargetId();
				}
			}
		}
		
		/// <summary>
		/// Hiding sets both VisibleInLayout and Visible and clears the selection to -1. OnAction
		/// and the handlers' gap checks then treat the ID as missing only where its target type is
		/// 0.
		/// </summary>
		private void HideLeftTargetId()
		{
			this.leftTargetIdCombo.VisibleInLayout = this.leftTargetIdCombo.Visible = false;
			this.leftTargetIdCombo.SelectedIndex = -1;
		}
		
		private void HideRightTargetId()
		{
			this.rightTargetIdCombo.VisibleInLayout = this.rightTargetIdCombo.Visible = false;
			this.rightTargetIdCombo.SelectedIndex = -1;
		}
		
		/// <summary>
		/// Clears both selections to -1. For machine index 0 this makes OnAction send the user back
		/// to ShowManufacturer on the next action.
		/// </summary>
		private void HideManufacturerAndDbi()
		{
			this.manufacturerCombo.VisibleInLayout = this.manufacturerCombo.Visible = false;
			
			this.dbiCombo.VisibleInLayout = this.dbiCombo.Visible = false;
			
			this.manufacturerCombo.SelectedIndex = -1;
			
			this.dbiCombo.SelectedIndex = -1;
			
		}
		
		/// <summary>
		/// Hides the generic manufacturer and DBI combos along with the excavator manufacturer.
		/// Only the excavator manufacturer and DBI selections are cleared; the generic manufacturer
		/// keeps its index.
		/// </summary>
		private void HideExcavatorOptions()
		{
			this.excavatorManufacturerCombo.VisibleInLayout = this.excavatorManufacturerCombo.Visible = false;
			this.manufacturerCombo.VisibleInLayout = this.manufacturerCombo.Visible = false;
			this.dbiCombo.VisibleInLayout = this.dbiCombo.Visible = false;
			this.excavatorManufacturerCombo.SelectedIndex = -1;
			this.dbiCombo.SelectedIndex = -1;
		}
		
		/// <summary>
		/// Entering the excavator flow resets Measureup and both target types to -1 and both IDs to
		/// 0, then hides the generic chain and opens the excavator manufacturer. The prompt
		/// threshold is 1 because this combo has a single real entry.
		/// </summary>
		private void ShowExcavatorManufacturer()
		{
			this.SetIntParamValue(MeasureupSettings.Measureup, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
			this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.excavatorManufacturerCombo.VisibleInLayout = this.excavatorManufacturerCombo.Visible = true;
			this.manufacturerCombo.VisibleInLayout = this.manufacturerCombo.Visible = false;
			this.dbiCombo.VisibleInLayout = this.dbiCombo.Visible = false;
			this.leftTargetTypeCombo.VisibleInLayout = this.leftTargetTypeCombo.Visible = false;
			this.leftTargetIdCombo.VisibleInLayout = this.leftTargetIdCombo.Visible = false;
			this.rightTargetTypeCombo.VisibleInLayout = this.rightTargetTypeCombo.Visible = false;
			this.rightTargetIdCombo.VisibleInLayout = this.rightTargetIdCombo.Visible = false;
			this.leftTargetTypeCombo.SelectedIndex = -1;
			this.leftTargetIdCombo.SelectedIndex = -1;
			this.rightTargetTypeCombo.SelectedIndex = -1;
			this.rightTargetIdCombo.SelectedIndex = -1;
			this.dbiCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.excavatorManufacturerCombo, 1);
			this.expandablePanel.RefreshDisplay();
			this.excavatorManufacturerCombo.SelectedIndex = this.excavatorManufacturerCombo.SelectedIndex;
			this.excavatorManufacturerCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Unlike the other excavator steps, it selects index 0 after the refresh, so the list
		/// opens on its first entry instead of on no selection.
		/// </summary>
		private void ShowQuickCoupler()
		{
			this.SetIntParamValue(MeasureupSettings.Measureup, -1);
			this.quickCouplerCombo.VisibleInLayout = this.quickCouplerCombo.Visible = true;
			this.excavatorManufacturerCombo.VisibleInLayout = this.excavatorManufacturerCombo.Visible = true;
			this.quickCouplerCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.quickCouplerCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.quickCouplerCombo.SelectedIndex = 0;
			this.quickCouplerCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Each excavator Show method also makes every earlier excavator combo visible again. The
		/// panel therefore shows the whole chain up to the current step, whatever was hidden
		/// before.
		/// </summary>
		private void ShowSystemGeneration()
		{
			this.SetIntParamValue(MeasureupSettings.Measureup, -1);
			this.systemGenerationCombo.VisibleInLayout = this.systemGenerationCombo.Visible = true;
			this.quickCouplerCombo.VisibleInLayout = this.quickCouplerCombo.Visible = true;
			this.excavatorManufacturerCombo.VisibleInLayout = this.excavatorManufacturerCombo.Visible = true;
			this.systemGenerationCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.systemGenerationCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.systemGenerationCombo.SelectedIndex = this.systemGenerationCombo.SelectedIndex;
			this.systemGenerationCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Resets Measureup, target types and IDs on every reveal, so the excavator chain leaves no
		/// target settings from an earlier machine type.
		/// </summary>
		private void ShowAutomation()
		{
			this.SetIntParamValue(MeasureupSettings.Measureup, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
			this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.automationCombo.VisibleInLayout = this.automationCombo.Visible = true;
			this.systemGenerationCombo.VisibleInLayout = this.systemGenerationCombo.Visible = true;
			this.quickCouplerCombo.VisibleInLayout = this.quickCouplerCombo.Visible = true;
			this.excavatorManufacturerCombo.VisibleInLayout = this.excavatorManufacturerCombo.Visible = true;
			this.automationCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.automationCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.automationCombo.OpenComboBox();
		}
		
		private void ShowVaBoom()
		{
			this.SetIntParamValue(MeasureupSettings.Measureup, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
			this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.vaBoomCombo.VisibleInLayout = this.vaBoomCombo.Visible = true;
			this.automationCombo.VisibleInLayout = this.automationCombo.Visible = true;
			this.systemGenerationCombo.VisibleInLayout = this.systemGenerationCombo.Visible = true;
			this.quickCouplerCombo.VisibleInLayout = this.quickCouplerCombo.Visible = true;
			this.excavatorManufacturerCombo.VisibleInLayout = this.excavatorManufacturerCombo.Visible = true;
			this.vaBoomCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.vaBoomCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.vaBoomCombo.OpenComboBox();
		}
		
		private void ShowLaserCatcher()
		{
			this.SetIntParamValue(MeasureupSettings.Measureup, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
			this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.laserCatcherCombo.VisibleInLayout = this.laserCatcherCombo.Visible = true;
			this.vaBoomCombo.VisibleInLayout = this.vaBoomCombo.Visible = true;
			this.automationCombo.VisibleInLayout = this.automationCombo.Visible = true;
			this.systemGenerationCombo.VisibleInLayout = this.systemGenerationCombo.Visible = true;
			this.quickCouplerCombo.VisibleInLayout = this.quickCouplerCombo.Visible = true;
			this.excavatorManufacturerCombo.VisibleInLayout = this.excavatorManufacturerCombo.Visible = true;
			this.laserCatcherCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.laserCatcherCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.laserCatcherCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Full reset: Machine and Measureup to -1, target types to -1, IDs to 0. All dependent
		/// combos are hidden and cleared before the machine list is reopened on index 0.
		/// </summary>
		private void ShowMachineType()
		{
			this.SetIntParamValue(MeasureupSettings.Machine, -1);
			this.SetIntParamValue(MeasureupSettings.Measureup, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
			this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.machineTypeCombo.VisibleInLayout = this.machineTypeCombo.Visible = true;
			this.manufacturerCombo.VisibleInLayout = this.manufacturerCombo.Visible = false;
			this.dbiCombo.VisibleInLayout = this.dbiCombo.Visible = false;
			this.leftTargetTypeCombo.VisibleInLayout = this.leftTargetTypeCombo.Visible = false;
			this.leftTargetIdCombo.VisibleInLayout = this.leftTargetIdCombo.Visible = false;
			this.rightTargetTypeCombo.VisibleInLayout = this.rightTargetTypeCombo.Visible = false;
			this.rightTargetIdCombo.VisibleInLayout = this.rightTargetIdCombo.Visible = false;
			this.manufacturerCombo.SelectedIndex = -1;
			this.dbiCombo.SelectedIndex = -1;
			this.leftTargetTypeCombo.SelectedIndex = -1;
			this.leftTargetIdCombo.SelectedIndex = -1;
			this.rightTargetTypeCombo.SelectedIndex = -1;
			this.rightTargetIdCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.machineTypeCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.machineTypeCombo.SelectedIndex = 0;
			this.machineTypeCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Clears every step after manufacturer, including the stored DBI and target values, and
		/// also hides the mounting-side combo. The list then opens with index 0 preselected as the
		/// default.
		/// </summary>
		private void ShowManufacturer()
		{
			this.SetIntParamValue(MeasureupSettings.Measureup, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
			this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.manufacturerCombo.VisibleInLayout = this.manufacturerCombo.Visible = true;
			this.dbiCombo.VisibleInLayout = this.dbiCombo.Visible = false;
			this.leftTargetTypeCombo.VisibleInLayout = this.leftTargetTypeCombo.Visible = false;
			this.leftTargetIdCombo.VisibleInLayout = this.leftTargetIdCombo.Visible = false;
			this.rightTargetTypeCombo.VisibleInLayout = this.rightTargetTypeCombo.Visible = false;
			this.rightTargetIdCombo.VisibleInLayout = this.rightTargetIdCombo.Visible = false;
			this.mountingSideCombo.VisibleInLayout = this.mountingSideCombo.Visible = false;
			this.dbiCombo.SelectedIndex = -1;
			this.leftTargetTypeCombo.SelectedIndex = -1;
			this.leftTargetIdCombo.SelectedIndex = -1;
			this.rightTargetTypeCombo.SelectedIndex = -1;
			this.rightTargetIdCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.manufacturerCombo, 3);
			this.expandablePanel.RefreshDisplay();
			// select the first item as default
			this.manufacturerCombo.SelectedIndex = 0;
			this.manufacturerCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Leaves the stored Measureup untouched and clears only the target settings. DBI index 0,
		/// the non-DBI option, is preselected before the list opens.
		/// </summary>
		private void ShowDbi()
		{
			this.SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
			this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.dbiCombo.VisibleInLayout = this.dbiCombo.Visible = true;
			this.leftTargetTypeCombo.VisibleInLayout = this.leftTargetTypeCombo.Visible = false;
			this.leftTargetIdCombo.VisibleInLayout = this.leftTargetIdCombo.Visible = false;
			this.rightTargetTypeCombo.VisibleInLayout = this.rightTargetTypeCombo.Visible = false;
			this.rightTargetIdCombo.VisibleInLayout = this.rightTargetIdCombo.Visible = false;
			this.dbiCombo.SelectedIndex = 0;
			this.leftTargetTypeCombo.SelectedIndex = -1;
			this.leftTargetIdCombo.SelectedIndex = -1;
			this.rightTargetTypeCombo.SelectedIndex = -1;
			this.rightTargetIdCombo.SelectedIndex = -1;
			// The layout is refreshed after the visibility changes and before OpenComboBox, the
			// same order every Show method uses.
			this.RemoveSelectPrompt(this.dbiCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.dbiCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Keeps the stored LeftTargetType but resets the left ID and everything on the right side.
		/// The list opens with index 0, the entry that needs an ID.
		/// </summary>
		private void ShowLeftTargetType()
		{
			this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
			this.SetIntParamValue(MeasureupSettings.RightTargetType, -1);
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.leftTargetTypeCombo.VisibleInLayout = this.leftTargetTypeCombo.Visible = true;
			this.leftTargetIdCombo.VisibleInLayout = this.leftTargetIdCombo.Visible = false;
			this.rightTargetTypeCombo.VisibleInLayout = this.rightTargetTypeCombo.Visible = false;
			this.rightTargetIdCombo.VisibleInLayout = this.rightTargetIdCombo.Visible = false;
			this.leftTargetTypeCombo.SelectedIndex = 0;
			this.leftTargetIdCombo.SelectedIndex = -1;
			this.rightTargetTypeCombo.SelectedIndex = -1;
			this.rightTargetIdCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.leftTargetTypeCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.leftTargetTypeCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Changes no stored value. It reveals the ID combo and picks index 8 (ID 9) only when
		/// nothing is selected, so an existing ID survives repeated calls.
		/// </summary>
		private void ShowLeftTargetId()
		{
			this.leftTargetIdCombo.VisibleInLayout = this.leftTargetIdCombo.Visible = true;
			if ((this.leftTargetIdCombo.SelectedIndex < 0)) {
				this.leftTargetIdCombo.SelectedIndex = 8;
			}
			this.expandablePanel.RefreshDisplay();
		}
		
		/// <summary>
		/// Resets only the right ID. The right type list opens on index 0, and the right ID combo
		/// stays hidden until a type 0 pick reveals it.
		/// </summary>
		private void ShowRightTargetType()
		{
			this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			this.rightTargetTypeCombo.VisibleInLayout = this.rightTargetTypeCombo.Visible = true;
			this.rightTargetIdCombo.VisibleInLayout = this.rightTargetIdCombo.Visible = false;
			this.rightTargetTypeCombo.SelectedIndex = 0;
			this.rightTargetIdCombo.SelectedIndex = -1;
			this.RemoveSelectPrompt(this.rightTargetTypeCombo, 2);
			this.expandablePanel.RefreshDisplay();
			this.rightTargetTypeCombo.OpenComboBox();
		}
		
		/// <summary>
		/// Right counterpart of ShowLeftTargetId, with default index 9 (ID 10) when no ID is
		/// selected.
		/// </summary>
		private void ShowRightTargetId()
		{
			this.rightTargetIdCombo.VisibleInLayout = this.rightTargetIdCombo.Visible = true;
			if ((this.rightTargetIdCombo.SelectedIndex < 0)) {
				this.rightTargetIdCombo.SelectedIndex = 9;
			}
			this.expandablePanel.RefreshDisplay();
		}

		/// <summary>
		/// Writes the panel's state back to the settings and always returns true, leaving errorMsg
		/// null. The step checks that can keep the panel open are in OnAction.
		/// </summary>
		protected override bool OnValidateData(out NLSmartString errorMsg)
		{
			errorMsg = null;
			double doubleValue = NLConstants.MissingDoubleValue;
			IDoubleFormatter formatter = Brimeto.SCS900.Framework.Converter.Formatters.Instance.GetDoubleFormatter(Brimeto.SCS900.Framework.Converter.DoubleFormatTypes.AbsoluteHorizontalDistance);
			// For change-target type 14, the formatter gets a MinValidator built from
			// NLHelper.GetMinSlopeHeight, so slope heights below that minimum are checked when
			// parsing. Other types use the plain distance formatter.
			if ((Brimeto.SCS900.Framework.WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue == 14)) {
				doubleValue = NLHelper.GetMinSlopeHeight();
				formatter = Brimeto.SCS900.Framework.Converter.Formatters.Instance.GetDoubleFormatter(Brimeto.SCS900.Framework.Converter.DoubleFormatTypes.AbsoluteHorizontalDistance, new MinValidator<double>(doubleValue));
			}

			// The text is parsed in display units. For type 14 the parsed slope height is
			// converted back to vertical, reversing the conversion done in OnCreatePanel, before
			// it is stored as LastAveragingModeHt.
			double num = formatter.FromString(this.targetHeightText.ValueText.ToString());
			if ((Brimeto.SCS900.Framework.WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue == 14)) {
				num = NLHelper.ConvertSlopeToVerticalHeight(num);
			}

			base.SetDoubleParamValue(Brimeto.SCS900.Framework.WorkflowArgs.TsSetupArgs.LastAveragingModeHt, num);
			// Save the description
			this.SetParamValue(MeasureupSettings.Description, this.descriptionText.ValueText);
			this.SetIntParamValue(MeasureupSettings.Machine, this.machineTypeCombo.SelectedIndex);
			// Paver (0) stores the combo picks. Placer/spreader (1) stores manufacturer -1 and
			// Measureup 0 because its index is above 0. The dozer branch (4) always takes the same
			// -1 and 0 path.
			if (((this.machineTypeCombo.SelectedIndex == 0) || (this.machineTypeCombo.SelectedIndex == 1))) {
				this.SetIntParamValue(MeasureupSettings.Manufacturer, ((this.machineTypeCombo.SelectedIndex > 0) ? -1 : this.manufacturerCombo.SelectedIndex));
				this.SetIntParamValue(MeasureupSettings.Measureup, ((this.machineTypeCombo.SelectedIndex > 0) ? 0 : this.dbiCombo.SelectedIndex));
			} else if ((this.machineTypeCombo.SelectedIndex == 2)) {
				this.SetIntParamValue(MeasureupSettings.Manufacturer, this.excavatorManufacturerCombo.SelectedIndex);
				this.SetIntParamValue(MeasureupSettings.Measureup, this.dbiCombo.SelectedIndex);
			} else if ((this.machineTypeCombo.SelectedIndex == 3)) {
				this.SetIntParamValue(MeasureupSettings.Manufacturer, this.curbManufacturerCombo.SelectedIndex);
				this.SetIntParamValue(MeasureupSettings.Measureup, this.dbiCombo.SelectedIndex);
			} else if ((this.machineTypeCombo.SelectedIndex == 4)) {
				this.SetIntParamValue(MeasureupSettings.Manufacturer, ((this.machineTypeCombo.SelectedIndex > 0) ? -1 : this.manufacturerCombo.SelectedIndex));
				this.SetIntParamValue(MeasureupSettings.Measureup, ((this.machineTypeCombo.SelectedIndex > 0) ? 0 : this.dbiCombo.SelectedIndex));
			}
			
			// Target types are derived from the clickable texts, not from the type combos. The
			// PrismTypes.MT900Target name maps to type 0, and any other name, including
			// Prism360Deg, maps to type 1.
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				if ((this.leftTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.MT900Target))) {
					this.leftTargetTypeCombo.SelectedIndex = 0;
				} else if ((this.leftTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.Prism360Deg))) {
					this.leftTargetTypeCombo.SelectedIndex = 1;
				} else {
					this.leftTargetTypeCombo.SelectedIndex = 1;
				}
				
				this.SetIntParamValue(MeasureupSettings.LeftTargetType, this.leftTargetTypeCombo.SelectedIndex);
				// Type 1 stores ID 0. Type 0 stores the combo index + 1; example: index 8 selected
				// gives LeftTargetId 9, and a cleared -1 gives 0.
				this.SetIntParamValue(MeasureupSettings.LeftTargetId, ((this.leftTargetTypeCombo.SelectedIndex > 0) ? 0 : (this.leftTargetIdCombo.SelectedIndex + 1)));
				if ((this.rightTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.MT900Target))) {
					this.rightTargetTypeCombo.SelectedIndex = 0;
				} else if ((this.rightTargetText.ValueText == Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetPrismName(Brimeto.SCS900.Framework.Position.PrismTypes.Prism360Deg))) {
					this.rightTargetTypeCombo.SelectedIndex = 1;
				} else {
					this.rightTargetTypeCombo.SelectedIndex = 1;
				}
				
				this.SetIntParamValue(MeasureupSettings.RightTargetType, this.rightTargetTypeCombo.SelectedIndex);
				this.SetIntParamValue(MeasureupSettings.RightTargetId, ((this.rightTargetTypeCombo.SelectedIndex > 0) ? 0 : (this.rightTargetIdCombo.SelectedIndex + 1)));
			} else {
				
				// Excavator and dozer have no mast target controls, so all four target values are
				// written as 0.
				this.SetIntParamValue(MeasureupSettings.LeftTargetType, 0);
				this.SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
				this.SetIntParamValue(MeasureupSettings.RightTargetType, 0);
				this.SetIntParamValue(MeasureupSettings.RightTargetId, 0);
			}
			
			return true;
		}
		
		/// <summary>
		/// Decides whether the panel may proceed. Each flag marks one step as complete. The first
		/// incomplete step in a fixed order is focused and reopened through its Show method, and
		/// the return is true only when every flag holds.
		/// </summary>
		protected override bool OnAction()
		{
			int machineIndex = this.machineTypeCombo.SelectedIndex;
			// Only indices 0 to 4 count as a machine. The select prompt at index 5, or -1 after
			// ShowMachineType clears the selection, fails this check.
			bool nextIsMachineType = (machineIndex == 0) || (machineIndex == 1) || (machineIndex == 2) || (machineIndex == 3) || (machineIndex == 4);
			// Manufacturer and DBI pass automatically for any machine index above 0. Example:
			// paver (0) with manufacturer -1 fails here, so ShowManufacturer runs and false is
			// returned.
			bool nextIsManufacturerType = ((this.manufacturerCombo.SelectedIndex >= 0) && (this.manufacturerCombo.SelectedIndex < 3)) || (this.machineTypeCombo.SelectedIndex > 0);
			bool nextIsMeasureupControllerType = ((this.dbiCombo.SelectedIndex >= 0) && (this.dbiCombo.SelectedIndex < 2)) || (this.machineTypeCombo.SelectedIndex > 0);
			bool nextIsQuickCoupler = true;
			bool nextIsSystemGeneration = true;
			bool nextIsAutomation = true;
			bool nextIsVaBoom = true;
			bool nextIsLaserCatcher = true;
			bool nextIsLeftTargetType = true;
			bool nextIsLeftTargetID = true;
			bool nextIsRightTargetType = true;
			bool nextIsRightTargetID = true;
			
			// Only the excavator requires all five excavator combos to hold a selection. For other
			// indices these flags stay true.
			if ((this.machineTypeCombo.SelectedIndex == 2)) {
				nextIsQuickCoupler = (this.quickCouplerCombo.SelectedIndex >= 0);
				nextIsSystemGeneration = (this.systemGenerationCombo.SelectedIndex >= 0);
				nextIsAutomation = (this.automationCombo.SelectedIndex >= 0);
				nextIsVaBoom = (this.vaBoomCombo.SelectedIndex >= 0);
				nextIsLaserCatcher = (this.laserCatcherCombo.SelectedIndex >= 0);
			}
			
			// Target checks apply only outside indices 2 and 4. Types must be 0 to 2, and IDs 0 to
			// 15 unless the type is above 0, which needs no ID. Example: left type 0 with ID index
			// -1 fails and reopens the left ID combo.
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				nextIsLeftTargetType = ((this.leftTargetTypeCombo.SelectedIndex >= 0) && (this.leftTargetTypeCombo.SelectedIndex <= 2));
				nextIsLeftTargetID = ((this.leftTargetIdCombo.SelectedIndex >= 0) && (this.leftTargetIdCombo.SelectedIndex < 16)) || (this.leftTargetTypeCombo.SelectedIndex > 0);
				nextIsRightTargetType = ((this.rightTargetTypeCombo.SelectedIndex >= 0) && (this.rightTargetTypeCombo.SelectedIndex <= 2));
				nextIsRightTargetID = ((this.rightTargetIdCombo.SelectedIndex >= 0) && (this.rightTargetIdCombo.SelectedIndex < 16)) || (this.rightTargetTypeCombo.SelectedIndex > 0);
				nextIsQuickCoupler = true;
				nextIsSystemGeneration = true;
				nextIsAutomation = true;
			}
			
			// The else-if order sets which step is reopened when several are missing: machine,
			// manufacturer, DBI, left type, left ID, right type, right ID, then the excavator
			// combos in chain order.
			if (nextIsMachineType == false) {
				this.manufacturerCombo.Focus();
				this.ShowMachineType();
			} else if (nextIsManufacturerType == false) {
				this.manufacturerCombo.Focus();
				this.ShowManufacturer();
			} else if (nextIsMeasureupControllerType == false) {
				this.dbiCombo.Focus();
				this.ShowDbi();
			} else if (nextIsLeftTargetType == false) {
				this.leftTargetTypeCombo.Focus();
				this.ShowLeftTargetType();
			} else if (nextIsLeftTargetID == false) {
				this.leftTargetIdCombo.Focus();
				this.ShowLeftTargetId();
			} else if (nextIsRightTargetType == false) {
				this.rightTargetTypeCombo.Focus();
				this.ShowRightTargetType();
			} else if (nextIsRightTargetID == false) {
				this.rightTargetIdCombo.Focus();
				this.ShowRightTargetId();
			} else if (nextIsQuickCoupler == false) {
				this.quickCouplerCombo.Focus();
				this.ShowQuickCoupler();
			} else if (nextIsSystemGeneration == false) {
				this.systemGenerationCombo.Focus();
				this.ShowSystemGeneration();
			} else if (nextIsAutomation == false) {
				this.automationCombo.Focus();
				this.ShowAutomation();
			} else if (nextIsVaBoom == false) {
				this.vaBoomCombo.Focus();
				this.ShowVaBoom();
			} else if (nextIsLaserCatcher == false) {
				this.laserCatcherCombo.Focus();
				this.ShowLaserCatcher();
			}
			
			// All twelve flags must hold. The dozer index 4 passes as soon as a machine is
			// selected, since every other flag is true or bypassed for it.
			return nextIsMachineType && nextIsManufacturerType && nextIsMeasureupControllerType
				&& nextIsLeftTargetType && nextIsLeftTargetID && nextIsRightTargetType && nextIsRightTargetID
				&& nextIsQuickCoupler && nextIsSystemGeneration && nextIsAutomation && nextIsVaBoom && nextIsLaserCatcher;
		}
		
		/// <summary>
		/// Unsubscribes the description and the always-present combos. The target combo handlers
		/// are detached only for indices other than 2 and 4, using the machine index current at
		/// destruction rather than the one at creation.
		/// </summary>
		protected override void OnDestroyPanel()
		{
			this.descriptionText.LostTextFocus -= this.OnDescriptionLostFocus;
			this.machineTypeCombo.OnSelectedItemChanged -= this.OnMachineTypeChanged;
			this.machineTypeCombo.OnBeforeShowDropDown -= this.OnMachineTypeDropDown;
			this.manufacturerCombo.OnSelectedItemChanged -= this.OnManufacturerChanged;
			this.manufacturerCombo.OnBeforeShowDropDown -= this.OnManufacturerDropDown;
			this.dbiCombo.OnSelectedItemChanged -= this.OnDbiChanged;
			this.dbiCombo.OnBeforeShowDropDown -= this.OnDbiDropDown;
			if (((this.machineTypeCombo.SelectedIndex != 2) && (this.machineTypeCombo.SelectedIndex != 4))) {
				this.leftTargetTypeCombo.OnSelectedItemChanged -= this.OnLeftTargetTypeChanged;
				this.leftTargetTypeCombo.OnBeforeShowDropDown -= this.OnLeftTargetTypeDropDown;
				this.leftTargetIdCombo.OnSelectedItemChanged -= this.OnLeftTargetIdChanged;
				this.rightTargetTypeCombo.OnSelectedItemChanged -= this.OnRightTargetTypeChanged;
				this.rightTargetTypeCombo.OnBeforeShowDropDown -= this.OnRightTargetTypeDropDown;
				this.rightTargetIdCombo.OnSelectedItemChanged -= this.OnRightTargetIdChanged;
			}
		}
	}
}

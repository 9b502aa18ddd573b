/*
 * Builds a settings panel made of a description field and a chain of combo boxes, and writes the
 * choices into MeasureupSettings parameters. OnCreatePanel creates the controls from the stored
 * settings. Most selection handlers then store the new index and call a Setup_*_screen method,
 * which clears the target settings, shows the next combo and opens its dropdown. An added
 * Lbl_SelectType item marks a combo with no choice, and ToggleComboBoxOptions strips it before a
 * dropdown opens. OnValidateData copies the control state back into the settings, and OnAction
 * reports whether the required choices are made, reopening the first missing one.
 */
using System;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class MeasureupPanelTask : WorkflowPanelTask
{
    /// <summary>
    /// Machine-specific combos. For each one, the selected index is the value written to its
    /// MeasureupSettings parameter, and -1 is treated as no choice.
    /// </summary>
    private IGCComboBoxControl m_PaverManufacturer;
    private IGCComboBoxControl m_ExcavatorManufacturer;
    private IGCComboBoxControl m_QuickCuppler;
    private IGCComboBoxControl m_Current_or_NextGen_system;
    private IGCComboBoxControl m_ExcavatorAutomation;
    private IGCComboBoxControl m_Excavator_VA_boom;
    private IGCComboBoxControl m_Excavator_Laser_Catcher_Indicator;
    private IGCComboBoxControl m_CurbMountingSide;
    private IGCComboBoxControl m_CurbManufacturer;
    /// <summary>
    /// Its index is stored in MeasureupSettings.Machine and decides which of the other combos are
    /// shown.
    /// </summary>
    private IGCComboBoxControl m_ComboBoxMachineType;
    /// <summary>
    /// Index 0 is the non-DBI entry and 1 the DBI entry. The stored value is only taken from this
    /// combo when the machine index is 0; otherwise 0 is stored.
    /// </summary>
    private IGCComboBoxControl m_MeasureupOption;
    /// <summary>
    /// Saved to the Description setting on focus loss and again in OnValidateData.
    /// </summary>
    private IGCEditableTextControl m_Description;

    /// <summary>
    /// Kept from OnCreatePanel so that AddDescriptionControls and the Setup_* methods can add
    /// controls and call RefreshDisplay.
    /// </summary>
    private IGCExpandablePanel m_panel;
    /// <summary>
    /// Help button placed inside the description field.
    /// </summary>
    private IGCBitmapButtonControl m_btnErrorInfo;

    public override NLSmartString TaskName
    {
        get { return SCS900Strings.Task_MeasureupSystem; }
    }

    public MeasureupPanelTask(IWorkflowArgs wfArgs)
        : base(wfArgs)
    {
    }

#pragma warning disable 1591

    /// <summary>
    /// The panel is stored first because AddDescriptionControls adds through m_panel, not through
    /// its parameter. The builders must run in this order: AddMachinePropControls reads the machine
    /// type combo, and AddMeasureupOptionControl reads both the machine type and paver manufacturer
    /// combos.
    /// </summary>
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        m_panel = panel;

        // Written as 1 on every panel creation, whatever was stored before.
        SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 1);

        AddDescriptionControls(panel, UIFactory);
        AddMachineTypeControl(panel, UIFactory);
        AddMachinePropControls(panel, UIFactory);
        AddMeasureupOptionControl(panel, UIFactory);

        return true;
    }

    #region Description Panel

    /// <summary>
    /// Fills the field from the stored Description and hooks the focus-loss save. The help button
    /// is attached to the text control itself rather than to the panel.
    /// </summary>
    private void AddDescriptionControls(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        m_Description = UIFactory.CreateEditableTextControl();

        m_Description.LostTextFocus += lbl_description_OnLostTextFocus;
        m_Description.LabelText = SCS900Strings.Lbl_Description;
        m_Description.ValueText = MeasureupSettings.Description.Value;
        m_Description.ValueWidthType = UIControlWidthType.Small;

        m_panel.AddControl(m_Description);

        // Clicking it runs the MeasureUp_Options workflow through btnErrorInfo_OnClick.
        m_btnErrorInfo = UIFactory.CreateBitmapButtonControl(UIBitmapButton.ShowHelp, false);
        m_btnErrorInfo.Click += btnErrorInfo_OnClick;

        m_Description.AddBitmapButton(m_btnErrorInfo);
    }

    #endregion

    #region Screen Reload Options

    /// <summary>
    /// Index 2 is the position of the excavator entry in the machine type combo.
    /// </summary>
    internal bool IsExcavatorSelected()
    {
        return MeasureupSettings.Machine.IntValue == 2;
    }

    /// <summary>
    /// Excludes -1 (no machine stored) and 2. Any other stored value, including other negative
    /// numbers, counts as true.
    /// </summary>
    internal bool HasNonExcavatorMachine()
    {
        return MeasureupSettings.Machine.IntValue != -1
               && MeasureupSettings.Machine.IntValue != 2;
    }

    /// <summary>
    /// Pattern shared by the four queries up to IsAutomationLaserCatcherOff. A negative system
    /// generation setting is first written as 0, so calling the query persists that default. The
    /// result then needs Machine 2, system generation 0, and the given VA boom and laser catcher
    /// indices; here both must be 1.
    /// </summary>
    internal bool IsLaserCatcherActive()
    {
        if (MeasureupSettings.Current_or_NextGen_system.IntValue < 0)
        {
            SetIntParamValue(MeasureupSettings.Current_or_NextGen_system, 0);
        }

        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 0 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 1;
    }

    /// <summary>
    /// Same check but with laser catcher index 0. Example: Machine 2, system -1 (rewritten to 0),
    /// VA boom 1 and laser catcher 0 gives true.
    /// </summary>
    internal bool IsLaserCatcherInactive()
    {
        if (MeasureupSettings.Current_or_NextGen_system.IntValue < 0)
        {
            SetIntParamValue(MeasureupSettings.Current_or_NextGen_system, 0);
        }

        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 0 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0;
    }

    /// <summary>
    /// VA boom 0 with laser catcher 1.
    /// </summary>
    internal bool IsAutomationLaserCatcherOn()
    {
        if (MeasureupSettings.Current_or_NextGen_system.IntValue < 0)
        {
            SetIntParamValue(MeasureupSettings.Current_or_NextGen_system, 0);
        }

        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 0 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 1;
    }

    /// <summary>
    /// VA boom 0 and laser catcher 0. Together with the three queries above, this covers all four
    /// VA boom and laser catcher pairs for system generation 0.
    /// </summary>
    internal bool IsAutomationLaserCatcherOff()
    {
        if (MeasureupSettings.Current_or_NextGen_system.IntValue < 0)
        {
            SetIntParamValue(MeasureupSettings.Current_or_NextGen_system, 0);
        }

        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 0 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0;
    }

    /// <summary>
    /// The eight queries from here on need system generation 1 and do not rewrite a negative value,
    /// so with system -1 they return false. They split on the automation, VA boom and laser catcher
    /// indices, each 0 or 1; this one needs all three to be 1.
    /// </summary>
    internal bool IsExcavatorLaserCatcherOn()
    {
        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 1 &&
               MeasureupSettings.Excavator_Automation_Indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 1;
    }

    /// <summary>
    /// Automation 1, VA boom 1, laser catcher 0.
    /// </summary>
    internal bool IsExcavatorLaserCatcherOff()
    {
        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 1 &&
               MeasureupSettings.Excavator_Automation_Indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0;
    }

    /// <summary>
    /// Automation 1, VA boom 0, laser catcher 1.
    /// </summary>
    internal bool IsExcavatorNextGenLaserOn()
    {
        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 1 &&
               MeasureupSettings.Excavator_Automation_Indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 1;
    }

    /// <summary>
    /// Automation 1, VA boom 0, laser catcher 0.
    /// </summary>
    internal bool IsExcavatorNextGenLaserOff()
    {
        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 1 &&
               MeasureupSettings.Excavator_Automation_Indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0;
    }

    /// <summary>
    /// Automation 0 from here on; here VA boom 1 and laser catcher 1.
    /// </summary>
    internal bool IsMachineTwoAutomationOn()
    {
        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 1 &&
               MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 1;
    }

    /// <summary>
    /// Automation 0, VA boom 1, laser catcher 0.
    /// </summary>
    internal bool IsMachineTwoAutomationOff()
    {
        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 1 &&
               MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0;
    }

    /// <summary>
    /// Automation 0, VA boom 0, laser catcher 1.
    /// </summary>
    internal bool IsMachineTwoVAboomLaserOn()
    {
        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 1 &&
               MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 1;
    }

    /// <summary>
    /// All three flags 0. With Machine 2, system 1 and each flag 0 or 1, exactly one of these eight
    /// queries is true.
    /// </summary>
    internal bool IsMachineTwoVAboomLaserOff()
    {
        return MeasureupSettings.Machine.IntValue == 2 &&
               MeasureupSettings.Current_or_NextGen_system.IntValue == 1 &&
               MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0 &&
               MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0;
    }

    /// <summary>
    /// This and the next three each compare the stored Machine index with a single constant and
    /// read no control.
    /// </summary>
    internal bool IsPaverSelected()
    {
        return MeasureupSettings.Machine.IntValue == 3;
    }

    internal bool IsPlacerSpreaderSelected()
    {
        return MeasureupSettings.Machine.IntValue == 0;
    }

    internal bool IsConcretePaverSelected()
    {
        return MeasureupSettings.Machine.IntValue == 1;
    }

    internal bool IsDozerSelected()
    {
        return MeasureupSettings.Machine.IntValue == 4;
    }

    #endregion

    #region Device Add

    /// <summary>
    /// Items are added in the order concrete paver, placer spreader, excavator, curb and gutter,
    /// dozer, so the indices 0 to 4 are the values stored in Machine.
    /// </summary>
    void AddMachineTypeControl(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        m_ComboBoxMachineType = UIFactory.CreateComboBoxControl();

        m_ComboBoxMachineType.LabelText = SCS900Strings.Lbl_MachineType;

        m_ComboBoxMachineType.AddItem(SCS900Strings.Lbl_ConcretePaver);
        m_ComboBoxMachineType.AddItem(SCS900Strings.Lbl_PlacerSpreader);
        m_ComboBoxMachineType.AddItem(SCS900Strings.Lbl_Excavator);
        m_ComboBoxMachineType.AddItem(SCS900Strings.Lbl_CurbandGutter);
        m_ComboBoxMachineType.AddItem(SCS900Strings.Lbl_Dozer);

        // Set falls back to index 0 when the stored value is rejected. The next line stores
        // whatever index resulted, so the setting and the combo agree.
        Set(m_ComboBoxMachineType, MeasureupSettings.Machine.IntValue);
        SetIntParamValue(MeasureupSettings.Machine, m_ComboBoxMachineType.SelectedIndex);
        m_ComboBoxMachineType.VisibleInLayout = true;

        // With no machine stored, a placeholder becomes the sixth item (index 5) if no
        // manufacturer is stored either. If a manufacturer is stored, the first entry is selected
        // instead. Machine itself stays negative until a handler or OnValidateData writes it.
        if (MeasureupSettings.Machine.IntValue < 0)
        {
            if (MeasureupSettings.Manufacturer.IntValue < 0)
            {
                m_ComboBoxMachineType.AddItem(SCS900Strings.Lbl_SelectType);
                m_ComboBoxMachineType.SelectedIndex = 5;
            }
            else
            {
                m_ComboBoxMachineType.SelectedIndex = 0;
            }
        }

        // The handlers are attached only after the initial selection, so the selections made above
        // do not run OnMachineChange.
        m_ComboBoxMachineType.OnSelectedItemChanged += OnMachineChange;
        m_ComboBoxMachineType.OnBeforeShowDropDown += cbMachineType_OnBeforeShowDropDown;

        panel.AddControl(m_ComboBoxMachineType);
    }

    /// <summary>
    /// The paver, excavator and curb manufacturer combos all share the single Manufacturer setting.
    /// Each combo starts from its stored index and is shown only for its machine index: 0 for
    /// paver, 2 for excavator, 3 for curb.
    /// </summary>
    void AddMachinePropControls(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        m_PaverManufacturer = UIFactory.CreateComboBoxControl();
        m_PaverManufacturer.LabelText = SCS900Strings.Lbl_Manufacturer;
        m_PaverManufacturer.AddItem(SCS900Strings.Lbl_Gomaco);
        m_PaverManufacturer.AddItem(SCS900Strings.Lbl_GuntertAndZimmerman);
        m_PaverManufacturer.AddItem(SCS900Strings.Lbl_Wirtgen);

        m_ExcavatorManufacturer = UIFactory.CreateComboBoxControl();
        m_ExcavatorManufacturer.LabelText = SCS900Strings.Lbl_manufacturer_excavator;
        m_ExcavatorManufacturer.AddItem(SCS900Strings.Lbl_generic);

        m_CurbManufacturer = UIFactory.CreateComboBoxControl();
        m_CurbManufacturer.LabelText = SCS900Strings.Lbl_Manufacturer;
        m_CurbManufacturer.AddItem(SCS900Strings.Lbl_Gomaco);
        m_CurbManufacturer.AddItem(SCS900Strings.Lbl_Wirtgen);

        // The shared Manufacturer value is written back only from the combo of the current machine
        // type. Example: with Manufacturer 2 and machine 0, the two-item curb combo may reject 2
        // and fall back to 0, but that 0 is not stored.
        Set(m_CurbManufacturer, MeasureupSettings.Manufacturer.IntValue);
        if (m_ComboBoxMachineType.SelectedIndex == 3)
            SetIntParamValue(MeasureupSettings.Manufacturer, m_CurbManufacturer.SelectedIndex);
        m_CurbManufacturer.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 3;
        // All three manufacturer combos share this handler pair.
        m_CurbManufacturer.OnSelectedItemChanged += cbManufacturer_OnSelectedItemChanged;
        m_CurbManufacturer.OnBeforeShowDropDown += cbManufacturer_OnBeforeShowDropDown;

        Set(m_ExcavatorManufacturer, MeasureupSettings.Manufacturer.IntValue);
        if (m_ComboBoxMachineType.SelectedIndex == 2)
            SetIntParamValue(MeasureupSettings.Manufacturer, m_ExcavatorManufacturer.SelectedIndex);
        m_ExcavatorManufacturer.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 2;
        m_ExcavatorManufacturer.OnSelectedItemChanged += cbManufacturer_OnSelectedItemChanged;
        m_ExcavatorManufacturer.OnBeforeShowDropDown += cbManufacturer_OnBeforeShowDropDown;

        // Two entries, indices 0 and 1, which the Is* queries compare against.
        m_Current_or_NextGen_system = UIFactory.CreateComboBoxControl();
        m_Current_or_NextGen_system.LabelText = SCS900Strings.Lbl_System_Generation;
        m_Current_or_NextGen_system.AddItem(SCS900Strings.Lbl_System_Generation_GCS900);
        m_Current_or_NextGen_system.AddItem(SCS900Strings.Lbl_System_Generation_EarthWork);

        Set(m_Current_or_NextGen_system, MeasureupSettings.Current_or_NextGen_system.IntValue);
        m_Current_or_NextGen_system.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 2;
        m_Current_or_NextGen_system.OnSelectedItemChanged += System_OnSelectedItemChanged;
        m_Current_or_NextGen_system.OnBeforeShowDropDown += cbSystem_OnBeforeShowDropDown;

        m_QuickCuppler = UIFactory.CreateComboBoxControl();

        m_QuickCuppler.LabelText = SCS900Strings.Lbl_Excavator_Quick_Cuppler;
        // Yes is index 0 and No is index 1, here and in the other Yes/No combos below.
        m_QuickCuppler.AddItem(SCS900Strings.Lbl_Yes);
        m_QuickCuppler.AddItem(SCS900Strings.Lbl_No);

        Set(m_QuickCuppler, MeasureupSettings.QuickCuppler.IntValue);
        m_QuickCuppler.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 2;
        m_QuickCuppler.OnSelectedItemChanged += QA_OnSelectedItemChanged;
        m_QuickCuppler.OnBeforeShowDropDown += cbQuickCuppler_OnBeforeShowDropDown;

        m_ExcavatorAutomation = UIFactory.CreateComboBoxControl();

        m_ExcavatorAutomation.LabelText = SCS900Strings.Lbl_Excavator_Automation;
        m_ExcavatorAutomation.AddItem(SCS900Strings.Lbl_Yes);
        m_ExcavatorAutomation.AddItem(SCS900Strings.Lbl_No);

        Set(m_ExcavatorAutomation, MeasureupSettings.Excavator_Automation_Indicator.IntValue);
        m_ExcavatorAutomation.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 2;
        m_ExcavatorAutomation.OnSelectedItemChanged += Automation_OnSelectedItemChanged;
        m_ExcavatorAutomation.OnBeforeShowDropDown += cbAutomation_OnBeforeShowDropDown;

        m_Excavator_VA_boom = UIFactory.CreateComboBoxControl();

        m_Excavator_VA_boom.LabelText = SCS900Strings.Lbl_Excavator_VAboom;
        m_Excavator_VA_boom.AddItem(SCS900Strings.Lbl_Yes);
        m_Excavator_VA_boom.AddItem(SCS900Strings.Lbl_No);

        Set(m_Excavator_VA_boom, MeasureupSettings.Excavator_VAboom_indicator.IntValue);
        m_Excavator_VA_boom.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 2;
        m_Excavator_VA_boom.OnSelectedItemChanged += VAboom_OnSelectedItemChanged;
        m_Excavator_VA_boom.OnBeforeShowDropDown += cbVAboom_OnBeforeShowDropDown;

        m_Excavator_Laser_Catcher_Indicator = UIFactory.CreateComboBoxControl();

        m_Excavator_Laser_Catcher_Indicator.LabelText = SCS900Strings.Lbl_Excavator_Laser_Catcher;
        m_Excavator_Laser_Catcher_Indicator.AddItem(SCS900Strings.Lbl_Yes);
        m_Excavator_Laser_Catcher_Indicator.AddItem(SCS900Strings.Lbl_No);

        Set(m_Excavator_Laser_Catcher_Indicator,
             MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue);
        m_Excavator_Laser_Catcher_Indicator.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 2;
        m_Excavator_Laser_Catcher_Indicator.OnSelectedItemChanged += LaserCatchers_OnSelected;
        m_Excavator_Laser_Catcher_Indicator.OnBeforeShowDropDown += cbLaserCatcher_OnBeforeShowDropDown;

        m_CurbMountingSide = UIFactory.CreateComboBoxControl();

        m_CurbMountingSide.LabelText = SCS900Strings.Lbl_Curb_n_Gutter_Mounting_Side;
        m_CurbMountingSide.AddItem(SCS900Strings.Lbl_Left);
        m_CurbMountingSide.AddItem(SCS900Strings.Lbl_Right);

        // Left is index 0 and right is index 1; the combo is shown only for machine index 3.
        Set(m_CurbMountingSide, MeasureupSettings.Curb_n_Gutter_Mounting_side.IntValue);
        m_CurbMountingSide.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 3;
        m_CurbMountingSide.OnSelectedItemChanged += cbMountingSide_OnSelectedItemChanged;
        m_CurbMountingSide.OnBeforeShowDropDown += cbMountingSide_OnBeforeShowDropDown;

        Set(m_PaverManufacturer, MeasureupSettings.Manufacturer.IntValue);
        m_PaverManufacturer.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 0;

        // The placeholder is added as index 3 only when the combo is visible and no manufacturer
        // is stored. AddMeasureupOptionControl then treats index 3 as no choice.
        if (m_PaverManufacturer.VisibleInLayout && MeasureupSettings.Manufacturer.IntValue < 0)
        {
            m_PaverManufacturer.AddItem(SCS900Strings.Lbl_SelectType);
            m_PaverManufacturer.SelectedIndex = 3;
        }

        m_PaverManufacturer.OnSelectedItemChanged += cbManufacturer_OnSelectedItemChanged;
        m_PaverManufacturer.OnBeforeShowDropDown += cbManufacturer_OnBeforeShowDropDown;

        panel.AddControl(m_PaverManufacturer);
        panel.AddControl(m_ExcavatorManufacturer);
        panel.AddControl(m_QuickCuppler);
        panel.AddControl(m_Current_or_NextGen_system);
        panel.AddControl(m_ExcavatorAutomation);
        panel.AddControl(m_Excavator_VA_boom);
        panel.AddControl(m_Excavator_Laser_Catcher_Indicator);
        panel.AddControl(m_CurbManufacturer);
        panel.AddControl(m_CurbMountingSide);
    }

    #endregion

    #region DBI Panel

    /// <summary>
    /// Must run after the machine type and paver manufacturer combos exist, because its visibility
    /// reads both.
    /// </summary>
    void AddMeasureupOptionControl(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        m_MeasureupOption = UIFactory.CreateComboBoxControl();
        m_MeasureupOption.LabelText = SCS900Strings.Lbl_DBI;
        m_MeasureupOption.AddItem(SCS900Strings.Lbl_NonDBIOption);
        m_MeasureupOption.AddItem(SCS900Strings.Lbl_DBIOption);

        Set(m_MeasureupOption, MeasureupSettings.Measureup.IntValue);
        // Stores back the index Set ended on, as is done for Machine.
        SetIntParamValue(MeasureupSettings.Measureup, m_MeasureupOption.SelectedIndex);

        // Shown only for machine index 0 together with a real paver manufacturer at index 0 to 2.
        // The placeholder at 3, or -1, keeps it hidden.
        m_MeasureupOption.VisibleInLayout = m_ComboBoxMachineType.SelectedIndex == 0
                                        && m_PaverManufacturer.SelectedIndex >= 0
                                        && m_PaverManufacturer.SelectedIndex < 3;

        // A stored negative value gets a placeholder at index 2, after the two real entries.
        if (m_MeasureupOption.VisibleInLayout && MeasureupSettings.Measureup.IntValue < 0)
        {
            m_MeasureupOption.AddItem(SCS900Strings.Lbl_SelectType);
            m_MeasureupOption.SelectedIndex = 2;
        }

        m_MeasureupOption.OnSelectedItemChanged += cbMeasureupOption_OnSelectedItemChanged;
        m_MeasureupOption.OnBeforeShowDropDown += cbMMO_OnBeforeShowDropDown;

        panel.AddControl(m_MeasureupOption);
    }

    #endregion

    #region Common

    /// <summary>
    /// Ignores a null combo. If the control throws ArgumentOutOfRangeException, a warning naming
    /// the label and index is logged and index 0 is tried once. A failure at 0 does not retry, so
    /// the recursion runs at most twice. Example: index 4 on a two-item combo logs once and ends on
    /// index 0.
    /// </summary>
    private void Set(IGCComboBoxControl comboBox, int index)
    {
        if (comboBox == null) return;
        try
        {
            comboBox.SelectedIndex = index;
        }
        catch (ArgumentOutOfRangeException)
        {
            // Logging is skipped when no Logger is set, but the fallback to 0 still happens.
            if (Logger != null)
                Logger.Log(LoggingLevels.WARNING, string.Format(TsClient.LoggerMessages.ComboBoxError, comboBox.LabelText, index));

            if (index != 0) Set(comboBox, 0);
        }
    }

    /// <summary>
    /// Runs the options workflow from the description field's help button.
    /// </summary>
    private void btnErrorInfo_OnClick(object sender, EventArgs e)
    {
        var workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.MeasureUp_Options);
        ExecuteWorkflow(workflow);
    }

    /// <summary>
    /// Strips the machine type placeholder before the list opens. With five real items, a count
    /// above 5 means the placeholder is present.
    /// </summary>
    void cbMachineType_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_ComboBoxMachineType, 5);
    }

    /// <summary>
    /// Shared by all three manufacturer combos, but it always acts on the paver combo, whichever
    /// combo raised the event.
    /// </summary>
    void cbManufacturer_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_PaverManufacturer, 3);
    }

    void cbMMO_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_MeasureupOption, 2);
    }

    void cbQuickCuppler_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_QuickCuppler, 3);
    }

    void cbAutomation_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_ExcavatorAutomation, 3);
    }

    void cbVAboom_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_Excavator_VA_boom, 3);
    }

    void cbLaserCatcher_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_Excavator_Laser_Catcher_Indicator, 3);
    }

    void cbSystem_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_Current_or_NextGen_system, 3);
    }

    void cbMountingSide_OnBeforeShowDropDown(object sender, EventArgs e)
    {
        ToggleComboBoxOptions(m_CurbMountingSide, 2);
    }

    /// <summary>
    /// When the combo holds more than itemCount items, it selects index 0, removes the
    /// Lbl_SelectType entry and updates the control. Example: the machine type combo with its
    /// placeholder has six items, which is above 5, so the placeholder goes and the first machine
    /// is selected. At five items nothing changes.
    /// </summary>
    void ToggleComboBoxOptions(IGCComboBoxControl comboBox, int itemCount)
    {
        if (comboBox.Items.Count() > itemCount)
        {
            comboBox.SelectedIndex = 0;
            comboBox.RemoveItem(SCS900Strings.Lbl_SelectType);
            comboBox.Update();
        }
    }

    /// <summary>
    /// Writes the text to the Description setting each time the field loses focus.
    /// </summary>
    void lbl_description_OnLostTextFocus(object sender, EventArgs e)
    {
        SetParamValue(MeasureupSettings.Description, m_Description.ValueText);
    }

    #endregion

    #region Selection Changes

    /// <summary>
    /// Handles a change to the measure-up option combo.
    /// </summary>
    void cbMeasureupOption_OnSelectedItemChanged(object sender, EventArgs e)
    {
        // Gives 0 whenever the machine type index is above 0, including the placeholder 5,
        // regardless of what the option combo shows. Example: machine 2 with option 1 shown stores
        // 0; machine 0 with option 1 stores 1.
        int dbi = m_ComboBoxMachineType.SelectedIndex > 0 ? 0 : m_MeasureupOption.SelectedIndex;

        // Writes only when the value differs from the stored one.
        bool change = MeasureupSettings.Measureup.IntValue != dbi;

        if (change)
            SetIntParamValue(MeasureupSettings.Measureup, dbi);
    }

    void QA_OnSelectedItemChanged(object sender, EventArgs e)
    {
        SaveQA();
    }

    void VAboom_OnSelectedItemChanged(object sender, EventArgs e)
    {
        SaveVABoom();
    }

    /// <summary>
    /// Stores the index directly and opens no further screen, since the laser catcher is the last
    /// step of the excavator chain.
    /// </summary>
    void LaserCatchers_OnSelected(object sender, EventArgs e)
    {
        SetIntParamValue(MeasureupSettings.Excavator_Laser_Catcher_indicator, m_Excavator_Laser_Catcher_Indicator.SelectedIndex);
    }

    void System_OnSelectedItemChanged(object sender, EventArgs e)
    {
        SaveCurrentSystem();
    }

    void Automation_OnSelectedItemChanged(object sender, EventArgs e)
    {
        SaveAutomation();
    }

    /// <summary>
    /// Stores the mounting side index directly; no further screen follows.
    /// </summary>
    private void cbMountingSide_OnSelectedItemChanged(object sender, EventArgs e)
    {
        SetIntParamValue(MeasureupSettings.Curb_n_Gutter_Mounting_side, m_CurbMountingSide.SelectedIndex);
    }

    /// <summary>
    /// Whether or not the value changed, this ends with the quick cuppler index stored and the
    /// system generation step shown and opened.
    /// </summary>
    void SaveQA()
    {
        bool change = (MeasureupSettings.QuickCuppler.IntValue !=
                        m_QuickCuppler.SelectedIndex);

        if (change)
        {
            SetIntParamValue(
            MeasureupSettings.QuickCuppler, m_QuickCuppler.SelectedIndex);

            if (-1 == m_QuickCuppler.SelectedIndex)
                Setup_SystemGeneration_screen();
        }

        SetIntParamValue(
             MeasureupSettings.QuickCuppler, m_QuickCuppler.SelectedIndex);
        Setup_SystemGeneration_screen();
    }

    /// <summary>
    /// Same shape as SaveQA: after any selection change the VA boom index is stored and the laser
    /// catcher step is opened.
    /// </summary>
    void SaveVABoom()
    {
        bool change = (MeasureupSettings.Excavator_VAboom_indicator.IntValue !=
                        m_Excavator_VA_boom.SelectedIndex);

        if (change)
        {
            SetIntParamValue(
            MeasureupSettings.Excavator_VAboom_indicator,
             m_Excavator_VA_boom.SelectedIndex);

            if (-1 == m_Excavator_VA_boom.SelectedIndex)
                Setup_LaserCatcher_screen();
        }

        SetIntParamValue(
             MeasureupSettings.Excavator_VAboom_indicator,
            m_Excavator_VA_boom.SelectedIndex);
        Setup_LaserCatcher_screen();
    }

    /// <summary>
    /// Same shape: stores the automation index and opens the VA boom step.
    /// </summary>
    void SaveAutomation()
    {
        bool change = (MeasureupSettings.Excavator_Automation_Indicator.IntValue !=
                        m_ExcavatorAutomation.SelectedIndex);

        if (change)
        {
            SetIntParamValue(
            MeasureupSettings.Excavator_Automation_Indicator, m_ExcavatorAutomation.SelectedIndex);

            if (-1 == m_ExcavatorAutomation.SelectedIndex)
                Setup_VAboom_screen();
        }

        SetIntParamValue(
             MeasureupSettings.Excavator_Automation_Indicator, m_ExcavatorAutomation.SelectedIndex);
        Setup_VAboom_screen();
    }

    /// <summary>
    /// A changed value opens the automation step only if the automation combo is still -1, while an
    /// unchanged value always reopens it. Example: switching the system from 0 to 1 with automation
    /// already chosen stores 1 and leaves the screen unchanged.
    /// </summary>
    void SaveCurrentSystem()
    {
        bool change = (MeasureupSettings.Current_or_NextGen_system.IntValue !=
                        m_Current_or_NextGen_system.SelectedIndex);

        if (change)
        {
            SetIntParamValue(MeasureupSettings.Current_or_NextGen_system,
                m_Current_or_NextGen_system.SelectedIndex);

            if (-1 == m_ExcavatorAutomation.SelectedIndex) Setup_Automation_screen();
        }
        else
        {
            SetIntParamValue(MeasureupSettings.Current_or_NextGen_system,
                            m_Current_or_NextGen_system.SelectedIndex);
            Setup_Automation_screen();
        }
    }

    /// <summary>
    /// Branches on the stored Machine, not on which combo raised the event, and reads the combo of
    /// the current machine type. Machine is not written here, so at most one of the three blocks
    /// runs.
    /// </summary>
    void cbManufacturer_OnSelectedItemChanged(object sender, EventArgs e)
    {
        // Paver: a new index of 0, or an unchanged index with no measure-up option chosen, opens
        // the DBI step.
        if (MeasureupSettings.Machine.IntValue == 0)
        {
            if (MeasureupSettings.Manufacturer.IntValue != m_PaverManufacturer.SelectedIndex)
            {
                SetIntParamValue(MeasureupSettings.Manufacturer, m_PaverManufacturer.SelectedIndex);

                if (m_PaverManufacturer.SelectedIndex == 0)
                    Setup_DBI_screen();
            }
            else
            {
                SetIntParamValue(MeasureupSettings.Manufacturer, m_PaverManufacturer.SelectedIndex);

                if (m_MeasureupOption.SelectedIndex < 0)
                    Setup_DBI_screen();
            }
        }

        // Excavator: the index is stored and the quick cuppler step is opened on any change. A
        // combo cleared to -1 also hides the excavator controls first.
        if (MeasureupSettings.Machine.IntValue == 2)
        {
            if (MeasureupSettings.Manufacturer.IntValue != m_ExcavatorManufacturer.SelectedIndex)
            {
                SetIntParamValue(MeasureupSettings.Manufacturer, m_ExcavatorManufacturer.SelectedIndex);

                if (m_ExcavatorManufacturer.SelectedIndex == -1)
                {
                    HideExcavatorControls();
                    Setup_QuickCuppler_screen();
                }
            }

            SetIntParamValue(MeasureupSettings.Manufacturer, m_ExcavatorManufacturer.SelectedIndex);
            Setup_QuickCuppler_screen();
        }

        // Curb: the index is stored and the mounting side step is opened on any change.
        if (MeasureupSettings.Machine.IntValue == 3)
        {
            if (MeasureupSettings.Manufacturer.IntValue != m_CurbManufacturer.SelectedIndex)
            {
                SetIntParamValue(MeasureupSettings.Manufacturer, m_CurbManufacturer.SelectedIndex);

                if (3 == m_CurbManufacturer.SelectedIndex)
                    Setup_MountingSide_screen();
            }

            SetIntParamValue(MeasureupSettings.Manufacturer, m_CurbManufacturer.SelectedIndex);
            Setup_MountingSide_screen();
        }
    }

    /// <summary>
    /// A changed machine index is stored and opens the manufacturer step for its type: 0 paver, 3
    /// curb, 2 excavator. Any other index, such as 1, 4 or the placeholder 5, hides the paver and
    /// excavator controls instead.
    /// </summary>
    void OnMachineChange(object sender, EventArgs e)
    {
        bool change = (MeasureupSettings.Machine.IntValue != m_ComboBoxMachineType.SelectedIndex);

        if (change)
        {
            SetIntParamValue(MeasureupSettings.Machine, m_ComboBoxMachineType.SelectedIndex);

            if (m_ComboBoxMachineType.SelectedIndex == 0)
            {
                Setup_PaverManufacturer_screen();
                return;
            }

            if (m_ComboBoxMachineType.SelectedIndex == 3)
            {
                Setup_CurbManufacturer_screen();
                return;
            }

            if (m_ComboBoxMachineType.SelectedIndex == 2)
            {
                Setup_ExcavatorManufacturer_screen();
                return;
            }

            HidePaverControls();
            HideExcavatorControls();
            return;
        }

        // When the index is unchanged, reselecting the current type reopens its first missing step
        // instead of restarting the chain.
        if (m_ComboBoxMachineType.SelectedIndex == 0)
        {
            // For machine 0 the index is also written into ChangeTargetArgs.IndicateMachineType.
            SetIntParamValue(ChangeTargetArgs.IndicateMachineType, m_ComboBoxMachineType.SelectedIndex);

            // A missing paver manufacturer is handled before a missing measure-up option.
            if (m_PaverManufacturer.SelectedIndex < 0)
            {
                Setup_PaverManufacturer_screen();
                HideExcavatorControls();
                return;
            }

            if (m_MeasureupOption.SelectedIndex < 0)
            {
                Setup_DBI_screen();
                HideExcavatorControls();
            }
            return;
        }

        if (m_ComboBoxMachineType.SelectedIndex == 2)
        {
            if (m_PaverManufacturer.SelectedIndex < 0 || m_PaverManufacturer.SelectedIndex == 0)
            {
                Setup_ExcavatorManufacturer_screen();
                HidePaverControls();
            }
            return;
        }

        if (m_ComboBoxMachineType.SelectedIndex == 3)
        {
            if (m_PaverManufacturer.SelectedIndex < 0 || m_MeasureupOption.SelectedIndex < 0)
            {
                Setup_CurbManufacturer_screen();
                HideExcavatorControls();
            }
            return;
        }

        if (m_ComboBoxMachineType.SelectedIndex == 4)
        {
            if (m_PaverManufacturer.SelectedIndex < 0 || m_PaverManufacturer.SelectedIndex == 0)
            {
                HideExcavatorControls();
                HidePaverControls();
            }
            return;
        }

        HideExcavatorControls();
        HidePaverControls();
    }

    #endregion

    #region Screen Setup

    /// <summary>
    /// Every Setup_* method calls this, so any change along a chain discards the chosen left and
    /// right targets: the types reset to -1 and the ids to 0.
    /// </summary>
    void ClearTargetSettings()
    {
        SetIntParamValue(MeasureupSettings.LeftTargetType, -1);
        SetIntParamValue(MeasureupSettings.LeftTargetId, 0);
        SetIntParamValue(MeasureupSettings.RightTargetType, -1);
        SetIntParamValue(MeasureupSettings.RightTargetId, 0);
    }

    /// <summary>
    /// Besides the paver controls, this hides the excavator manufacturer and both curb combos, then
    /// clears the paver manufacturer and measure-up option selections to -1.
    /// </summary>
    void HidePaverControls()
    {
        m_PaverManufacturer.VisibleInLayout = m_PaverManufacturer.Visible = false;
        m_MeasureupOption.VisibleInLayout = m_MeasureupOption.Visible = false;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = false;
        m_CurbMountingSide.VisibleInLayout = m_CurbMountingSide.Visible = false;
        m_CurbManufacturer.VisibleInLayout = m_CurbManufacturer.Visible = false;

        m_PaverManufacturer.SelectedIndex = -1;
        m_MeasureupOption.SelectedIndex = -1;
    }

    /// <summary>
    /// Hides all six excavator combos plus the measure-up option, and clears only the excavator
    /// manufacturer and option to -1. The quick cuppler and later flags keep their selections.
    /// </summary>
    void HideExcavatorControls()
    {
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = false;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = false;
        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = false;
        m_ExcavatorAutomation.VisibleInLayout = m_ExcavatorAutomation.Visible = false;
        m_Excavator_VA_boom.VisibleInLayout = m_Excavator_VA_boom.Visible = false;
        m_Excavator_Laser_Catcher_Indicator.VisibleInLayout = m_Excavator_Laser_Catcher_Indicator.Visible = false;
        m_MeasureupOption.VisibleInLayout = m_MeasureupOption.Visible = false;

        m_ExcavatorManufacturer.SelectedIndex = -1;
        m_MeasureupOption.SelectedIndex = -1;
    }

    /// <summary>
    /// Resets Machine and Measureup to -1, hides the paver manufacturer and option combos, then
    /// selects the first machine and opens the dropdown. OnAction calls it when no machine index
    /// from 0 to 4 is chosen.
    /// </summary>
    void Setup_MachineType_screen()
    {
        SetIntParamValue(MeasureupSettings.Machine, -1);
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_ComboBoxMachineType.VisibleInLayout = m_ComboBoxMachineType.Visible = true;
        m_PaverManufacturer.VisibleInLayout = m_PaverManufacturer.Visible = false;
        m_MeasureupOption.VisibleInLayout = m_MeasureupOption.Visible = false;

        m_PaverManufacturer.SelectedIndex = -1;
        m_MeasureupOption.SelectedIndex = -1;
        ToggleComboBoxOptions(m_ComboBoxMachineType, 2);

        m_panel.RefreshDisplay();

        m_ComboBoxMachineType.SelectedIndex = 0;
        m_ComboBoxMachineType.OpenComboBox();
    }

    /// <summary>
    /// Most Setup_* methods follow this order: store Measureup as -1, clear the targets, set
    /// visibility, reset this step's selection, strip the placeholder, refresh the panel, then open
    /// the dropdown. The excavator manufacturer list has one real entry, hence the threshold of 1.
    /// </summary>
    void Setup_ExcavatorManufacturer_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = true;
        m_CurbMountingSide.VisibleInLayout = m_CurbMountingSide.Visible = false;
        m_CurbManufacturer.VisibleInLayout = m_CurbManufacturer.Visible = false;
        m_PaverManufacturer.VisibleInLayout = m_PaverManufacturer.Visible = false;
        m_MeasureupOption.VisibleInLayout = m_MeasureupOption.Visible = false;

        m_MeasureupOption.SelectedIndex = -1;
        ToggleComboBoxOptions(m_ExcavatorManufacturer, 1);

        m_panel.RefreshDisplay();

        m_ExcavatorManufacturer.SelectedIndex = m_ExcavatorManufacturer.SelectedIndex;
        m_ExcavatorManufacturer.OpenComboBox();
    }

    /// <summary>
    /// The excavator steps reveal cumulatively. Each shows its own combo and all earlier ones from
    /// the manufacturer on, but does not hide later ones.
    /// </summary>
    void Setup_QuickCuppler_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = true;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = true;

        // Cleared to -1 so this step counts as unchosen in OnAction until the user picks an entry.
        m_QuickCuppler.SelectedIndex = -1;
        ToggleComboBoxOptions(m_QuickCuppler, 2);

        m_panel.RefreshDisplay();

        m_QuickCuppler.OpenComboBox();
    }

    /// <summary>
    /// Shows the system generation combo after the quick cuppler and manufacturer combos and clears
    /// its selection before opening it.
    /// </summary>
    void Setup_SystemGeneration_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = true;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = true;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = true;

        m_Current_or_NextGen_system.SelectedIndex = -1;
        ToggleComboBoxOptions(m_Current_or_NextGen_system, 2);

        m_panel.RefreshDisplay();

        m_Current_or_NextGen_system.SelectedIndex = m_Current_or_NextGen_system.SelectedIndex;
        m_Current_or_NextGen_system.OpenComboBox();
    }

    /// <summary>
    /// Adds the automation combo to the steps already shown and clears its selection.
    /// </summary>
    void Setup_Automation_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_ExcavatorAutomation.VisibleInLayout = m_ExcavatorAutomation.Visible = true;
        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = true;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = true;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = true;

        m_ExcavatorAutomation.SelectedIndex = -1;
        ToggleComboBoxOptions(m_ExcavatorAutomation, 2);

        m_panel.RefreshDisplay();

        m_ExcavatorAutomation.OpenComboBox();
    }

    /// <summary>
    /// Adds the VA boom combo to the steps already shown and clears its selection.
    /// </summary>
    void Setup_VAboom_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_Excavator_VA_boom.VisibleInLayout = m_Excavator_VA_boom.Visible = true;
        m_ExcavatorAutomation.VisibleInLayout = m_ExcavatorAutomation.Visible = true;
        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = true;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = true;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = true;

        m_Excavator_VA_boom.SelectedIndex = -1;
        ToggleComboBoxOptions(m_Excavator_VA_boom, 2);

        m_panel.RefreshDisplay();

        m_Excavator_VA_boom.OpenComboBox();
    }

    /// <summary>
    /// Last excavator step: adds the laser catcher combo and clears its selection.
    /// </summary>
    void Setup_LaserCatcher_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_Excavator_Laser_Catcher_Indicator.VisibleInLayout = m_Excavator_Laser_Catcher_Indicator.Visible = true;
        m_Excavator_VA_boom.VisibleInLayout = m_Excavator_VA_boom.Visible = true;
        m_ExcavatorAutomation.VisibleInLayout = m_ExcavatorAutomation.Visible = true;
        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = true;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = true;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = true;

        m_Excavator_Laser_Catcher_Indicator.SelectedIndex = -1;
        ToggleComboBoxOptions(m_Excavator_Laser_Catcher_Indicator, 2);

        m_panel.RefreshDisplay();

        m_Excavator_Laser_Catcher_Indicator.OpenComboBox();
    }

    /// <summary>
    /// Hides all excavator combos, the paver combo and the option combo, then preselects the first
    /// curb manufacturer.
    /// </summary>
    void Setup_CurbManufacturer_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_CurbManufacturer.VisibleInLayout = m_CurbManufacturer.Visible = true;
        m_MeasureupOption.VisibleInLayout = m_MeasureupOption.Visible = false;
        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = false;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = false;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = false;
        m_ExcavatorAutomation.VisibleInLayout = m_ExcavatorAutomation.Visible = false;
        m_Excavator_VA_boom.VisibleInLayout = m_Excavator_VA_boom.Visible = false;
        m_Excavator_Laser_Catcher_Indicator.VisibleInLayout = m_Excavator_Laser_Catcher_Indicator.Visible = false;
        m_PaverManufacturer.VisibleInLayout = m_PaverManufacturer.Visible = false;

        m_MeasureupOption.SelectedIndex = -1;
        ToggleComboBoxOptions(m_CurbManufacturer, 2);

        m_panel.RefreshDisplay();

        m_CurbManufacturer.SelectedIndex = 0;
        m_CurbManufacturer.OpenComboBox();
    }

    /// <summary>
    /// Shows the curb manufacturer next to the mounting side and preselects the first side.
    /// </summary>
    void Setup_MountingSide_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_CurbManufacturer.VisibleInLayout = m_CurbManufacturer.Visible = true;
        m_CurbMountingSide.VisibleInLayout = m_CurbMountingSide.Visible = true;
        m_MeasureupOption.VisibleInLayout = m_MeasureupOption.Visible = false;
        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = false;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = false;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = false;
        m_ExcavatorAutomation.VisibleInLayout = m_ExcavatorAutomation.Visible = false;
        m_Excavator_VA_boom.VisibleInLayout = m_Excavator_VA_boom.Visible = false;
        m_Excavator_Laser_Catcher_Indicator.VisibleInLayout = m_Excavator_Laser_Catcher_Indicator.Visible = false;

        m_MeasureupOption.SelectedIndex = -1;
        ToggleComboBoxOptions(m_CurbMountingSide, 2);

        m_panel.RefreshDisplay();

        m_CurbMountingSide.SelectedIndex = 0;
        m_CurbMountingSide.OpenComboBox();
    }

    /// <summary>
    /// Hides every machine-specific combo except the paver manufacturer, then preselects its first
    /// entry and opens it.
    /// </summary>
    void Setup_PaverManufacturer_screen()
    {
        SetIntParamValue(MeasureupSettings.Measureup, -1);
        ClearTargetSettings();

        m_PaverManufacturer.VisibleInLayout = m_PaverManufacturer.Visible = true;
        m_MeasureupOption.VisibleInLayout = m_MeasureupOption.Visible = false;
        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = false;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = false;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = false;
        m_ExcavatorAutomation.VisibleInLayout = m_ExcavatorAutomation.Visible = false;
        m_Excavator_VA_boom.VisibleInLayout = m_Excavator_VA_boom.Visible = false;
        m_Excavator_Laser_Catcher_Indicator.VisibleInLayout = m_Excavator_Laser_Catcher_Indicator.Visible = false;
        m_CurbMountingSide.VisibleInLayout = m_CurbMountingSide.Visible = false;
        m_CurbManufacturer.VisibleInLayout = m_CurbManufacturer.Visible = false;

        m_MeasureupOption.SelectedIndex = -1;
        ToggleComboBoxOptions(m_PaverManufacturer, 3);

        m_panel.RefreshDisplay();

        m_PaverManufacturer.SelectedIndex = 0;
        m_PaverManufacturer.OpenComboBox();
    }

    /// <summary>
    /// Unlike the other steps, this leaves the stored Measureup as is. The option combo is
    /// preselected at 0 and the excavator combos are hidden.
    /// </summary>
    void Setup_DBI_screen()
    {
        ClearTargetSettings();

        m_MeasureupOption.VisibleInLayout = m_MeasureupOption.Visible = true;
        m_Current_or_NextGen_system.VisibleInLayout = m_Current_or_NextGen_system.Visible = false;
        m_QuickCuppler.VisibleInLayout = m_QuickCuppler.Visible = false;
        m_ExcavatorManufacturer.VisibleInLayout = m_ExcavatorManufacturer.Visible = false;
        m_Excavator_VA_boom.VisibleInLayout = m_Excavator_VA_boom.Visible = false;
        m_ExcavatorAutomation.VisibleInLayout = m_ExcavatorAutomation.Visible = false;
        m_Excavator_Laser_Catcher_Indicator.VisibleInLayout = m_Excavator_Laser_Catcher_Indicator.Visible = false;

        m_MeasureupOption.SelectedIndex = 0;
        ToggleComboBoxOptions(m_MeasureupOption, 2);

        m_panel.RefreshDisplay();

        m_MeasureupOption.OpenComboBox();
    }

    #endregion

    #region Validation

    /// <summary>
    /// Copies the description and machine type into the settings, then sets Manufacturer from the
    /// combo that matches the machine: 0 paver, 2 excavator, 3 curb, anything else -1. Example:
    /// with no machine (-1), the last branch stores Manufacturer -1 and the option index as
    /// Measureup, since -1 is not above 0. The method returns true with a null message in every
    /// case.
    /// </summary>
    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = null;

        bool result = true;

        SetParamValue(MeasureupSettings.Description, m_Description.ValueText);
        SetIntParamValue(MeasureupSettings.Machine, m_ComboBoxMachineType.SelectedIndex);

        if (MeasureupSettings.Machine.IntValue == 0)
        {
            SetIntParamValue(MeasureupSettings.Manufacturer, m_PaverManufacturer.SelectedIndex);
            // Machine was just set from the combo, so in this branch the condition is false and
            // the option index is stored.
            SetIntParamValue(MeasureupSettings.Measureup,
            m_ComboBoxMachineType.SelectedIndex > 0 ? 0 : m_MeasureupOption.SelectedIndex);
        }
        else if (MeasureupSettings.Machine.IntValue == 2)
        {
            SetIntParamValue(MeasureupSettings.Manufacturer, m_ExcavatorManufacturer.SelectedIndex);

            SetIntParamValue(MeasureupSettings.Measureup,
            m_ComboBoxMachineType.SelectedIndex > 0 ? 0 : m_MeasureupOption.SelectedIndex);
        }
        else if (MeasureupSettings.Machine.IntValue == 3)
        {
            SetIntParamValue(MeasureupSettings.Manufacturer, m_CurbManufacturer.SelectedIndex);

            SetIntParamValue(MeasureupSettings.Measureup,
            m_ComboBoxMachineType.SelectedIndex > 0 ? 0 : m_MeasureupOption.SelectedIndex);
        }
        else
        {
            SetIntParamValue(MeasureupSettings.Manufacturer, -1);

            SetIntParamValue(MeasureupSettings.Measureup,
            m_ComboBoxMachineType.SelectedIndex > 0 ? 0 : m_MeasureupOption.SelectedIndex);
        }

        return result;
    }

    /// <summary>
    /// Same test as IsExcavatorSelected.
    /// </summary>
    internal bool HasExcavatorMachine()
    {
        return MeasureupSettings.Machine.IntValue == 2;
    }

    /// <summary>
    /// Machine needs an index from 0 to 4, so -1 and the placeholder 5 fail. The manufacturer and
    /// option checks need a real entry only when the machine index is 0; for any higher index they
    /// pass.
    /// </summary>
    protected override bool OnAction()
    {
        bool machineSelected = m_ComboBoxMachineType.SelectedIndex == 0 ||
                               m_ComboBoxMachineType.SelectedIndex == 1 ||
                               m_ComboBoxMachineType.SelectedIndex == 2 ||
                               m_ComboBoxMachineType.SelectedIndex == 3 ||
                               m_ComboBoxMachineType.SelectedIndex == 4;

        bool manufacturerSelected =
            (m_PaverManufacturer.SelectedIndex >= 0 && m_PaverManufacturer.SelectedIndex < 3) ||
            m_ComboBoxMachineType.SelectedIndex > 0;

        bool dbiSelected =
            (m_MeasureupOption.SelectedIndex >= 0 && m_MeasureupOption.SelectedIndex < 2) ||
            m_ComboBoxMachineType.SelectedIndex > 0;

        bool quickCupplerSelected = true;
        bool systemSelected = true;
        bool automationSelected = true;
        bool vaBoomSelected = true;
        bool laserCatcherSelected = true;

        // Reads the stored Machine rather than the combo, so the five excavator checks apply only
        // when the machine last written is 2.
        if (MeasureupSettings.Machine.IntValue == 2)
        {
            quickCupplerSelected = m_QuickCuppler.SelectedIndex >= 0;
            systemSelected = m_Current_or_NextGen_system.SelectedIndex >= 0;
            automationSelected = m_ExcavatorAutomation.SelectedIndex >= 0;
            vaBoomSelected = m_Excavator_VA_boom.SelectedIndex >= 0;
            laserCatcherSelected = m_Excavator_Laser_Catcher_Indicator.SelectedIndex >= 0;
        }

        // For Machine 3 the option check passes even when the combo index and the stored value
        // differ.
        if (MeasureupSettings.Machine.IntValue == 3)
        {
            dbiSelected = true;
        }

        //focus and open the first setting that is still missing
        if (!machineSelected)
        {
            m_PaverManufacturer.Focus();
            Setup_MachineType_screen();
        }
        else if (!manufacturerSelected)
        {
            m_PaverManufacturer.Focus();
            Setup_PaverManufacturer_screen();
        }
        else if (!dbiSelected)
        {
            m_MeasureupOption.Focus();
            Setup_DBI_screen();
        }
        else if (!quickCupplerSelected)
        {
            m_QuickCuppler.Focus();
            Setup_QuickCuppler_screen();
        }
        else if (!systemSelected)
        {
            m_Current_or_NextGen_system.Focus();
            Setup_SystemGeneration_screen();
        }
        else if (!automationSelected)
        {
            m_ExcavatorAutomation.Focus();
            Setup_Automation_screen();
        }
        else if (!vaBoomSelected)
        {
            m_Excavator_VA_boom.Focus();
            Setup_VAboom_screen();
        }
        else if (!laserCatcherSelected)
        {
            m_Excavator_Laser_Catcher_Indicator.Focus();
            Setup_LaserCatcher_screen();
        }

        // Example: machine 2 with the quick cuppler chosen and the system at -1 opens the system
        // generation step above and returns false.
        return machineSelected && manufacturerSelected && dbiSelected && quickCupplerSelected &&
               systemSelected && automationSelected && vaBoomSelected && laserCatcherSelected;
    }

    /// <summary>
    /// Detaches the handlers on the description, machine type, paver manufacturer and measure-up
    /// option controls.
    /// </summary>
    protected override void OnDestroyPanel()
    {
        m_Description.LostTextFocus -= lbl_description_OnLostTextFocus;

        m_ComboBoxMachineType.OnSelectedItemChanged -= OnMachineChange;
        m_ComboBoxMachineType.OnBeforeShowDropDown -= cbMachineType_OnBeforeShowDropDown;
        m_PaverManufacturer.OnSelectedItemChanged -= cbManufacturer_OnSelectedItemChanged;
        m_PaverManufacturer.OnBeforeShowDropDown -= cbManufacturer_OnBeforeShowDropDown;
        m_MeasureupOption.OnSelectedItemChanged -= cbMeasureupOption_OnSelectedItemChanged;
        m_MeasureupOption.OnBeforeShowDropDown -= cbMMO_OnBeforeShowDropDown;
    }

#pragma warning restore 1591

    #endregion
}

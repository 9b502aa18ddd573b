/*
 * Builds and validates the panel that picks a second-surface design and its offset, keeping the
 * choices in MeasurementSettingWorkflowArgs. OnCreatePanel fills the controls from the stored
 * parameters. OnValidateData writes the user's choices back and logs them, and OnAction closes the
 * secondary surface when no design is chosen. The sign of the offset carries its direction: a
 * negative stored value means Below, so the panel shows the magnitude with Below selected, and
 * validation negates the entered value again for Below.
 */
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.WorkflowArgs;

internal class SecondSurfaceSettingTask : WorkflowPanelTask
{
    private IGCComboBoxControl DesignCombo;
    private IGCEditableTextControl OffsetText;
    private Brimeto.SCS900.UI.IGCComboBoxControl OffsetTypeCombo;
    private Brimeto.SCS900.UI.IGCComboBoxControl OffsetDirectionCombo;

    public override NLSmartString TaskName => SCS900Strings.Workflow_SecondSurfaceSettings;

    public SecondSurfaceSettingTask(IWorkflowArgs args) : base(args)
    {
    }

    /// <summary>
    /// Uses the same case-sensitive .ttm suffix test that the workflow command uses to pick a file,
    /// so every listed folder holds a file it can open. The project is looked up again on each
    /// call.
    /// </summary>
    protected bool HasDesignFiles(string folder)
    {
        var Project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
        string site = OpenWOWorkflowArgs.SelectedSite.StringValue;
        string[] designFiles = Project.GetDesignFiles(site, folder);
        return designFiles.Any(d => d.EndsWith(".ttm"));
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        DesignCombo = UIFactory.CreateComboBoxControl();
        DesignCombo.LabelText = SCS900Strings.Lbl_SecondSurfaceDesign;
        DesignCombo.WidthType = UIControlWidthType.Long;

        var Project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
        string site = OpenWOWorkflowArgs.SelectedSite.StringValue;
        var designs = Project.GetDesigns(site);
        // The no-design entry is added first, so it sits at index 0 and is the fallback selection
        // when the stored folder is not listed.
        DesignCombo.AddItem(SCS900Strings.Value_NoDesignNeeded);
        var selectedIndex = -1;
        for (var i = 0; i < designs.Length; i++)
        {
            SCS900Design Design = designs[i];
            string folder = Design.Folder;
            // Folders without a .ttm file are left out, so a stored folder that no longer has
            // surface files falls back to the no-design entry.
            if (HasDesignFiles(folder))
            {
                int index = DesignCombo.AddItem(NLSmartString.FromFixedText(folder));
                if (MeasurementSettingWorkflowArgs.SecondSurfaceDesign.StringValue == folder)
                {
                    selectedIndex = index;
                }
            }
        }
        if (selectedIndex >= 0)
            DesignCombo.SelectedIndex = selectedIndex;
        else
            DesignCombo.SelectedIndex = 0;

        panel.AddControl(DesignCombo);

        OffsetText = UIFactory.CreateEditableTextControl(true);
        OffsetText.LabelText = SCS900Strings.Lbl_SurfaceOffset;
        OffsetText.RefreshDisplay();
        panel.AddControl(OffsetText);

        OffsetTypeCombo = UIFactory.CreateComboBoxControl();
        OffsetTypeCombo.LabelText = SCS900Strings.Lbl_SurfaceOffsetType;
        OffsetTypeCombo.WidthType = UIControlWidthType.Long;
        SurfaceOffsetTextType[] OffsetTypes = SurfaceOffsetTextType.SurfaceOffsetTypes;
        for (var i = 0; i < OffsetTypes.Length; i++)
        {
            SurfaceOffsetTextType T = OffsetTypes[i];
            OffsetTypeCombo.AddItem(T);
            // When no type matches the stored integer, nothing is selected here. When several
            // match, the last one stays selected.
            if (MeasurementSettingWorkflowArgs.SecondSurfaceOffsetType.IntValue == (int)T.Value)
                OffsetTypeCombo.SelectedItem = T;
        }
        panel.AddControl(OffsetTypeCombo);

        OffsetDirectionCombo = UIFactory.CreateComboBoxControl();
        OffsetDirectionCombo.LabelText = SCS900Strings.ApplySurfaceOffset;
        OffsetDirectionCombo.WidthType = UIControlWidthType.Long;
        OffsetDirectionCombo.AddItem(SCS900Strings.Value_Above);
        OffsetDirectionCombo.AddItem(SCS900Strings.Value_Below);
        panel.AddControl(OffsetDirectionCombo);

        // Example: a stored offset of -0.25 selects Below (index 1) and writes 0.25 back to the
        // parameter, so the text control shows the positive magnitude.
        if (MeasurementSettingWorkflowArgs.SecondSurfaceOffset.DoubleValue < 0)
        {
            OffsetDirectionCombo.SelectedIndex = 1;
            SetDoubleParamValue(MeasurementSettingWorkflowArgs.SecondSurfaceOffset, MeasurementSettingWorkflowArgs.SecondSurfaceOffset.DoubleValue * -1);
        }
        else
            OffsetDirectionCombo.SelectedIndex = 0;

        OffsetText.ValueText = MeasurementSettingWorkflowArgs.SecondSurfaceOffset.ValueWithUnit;

        return true;
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = NLSmartString.Empty;

        NLSmartString design = NLSmartString.Empty;
        if (DesignCombo.SelectedItem == SCS900Strings.Value_NoDesignNeeded)
            SetParamValue(MeasurementSettingWorkflowArgs.SecondSurfaceDesign, design);
        else
        {
            design = DesignCombo.SelectedItem.ToSmartString();
            SetParamValue(MeasurementSettingWorkflowArgs.SecondSurfaceDesign, design);
        }

        // The typed value must not be negative, because direction comes only from the combo.
        // Entering 0.25 with Below selected stores -0.25.
        var offset = MeasurementSettingBaseArgs.m_dbleFormatter.FromString(OffsetText.ValueText.ToString());
        if (offset < 0)
        {
            errorMsg = SCS900Strings.Err_TheValueCanNotBeNegative;
            return false;
        }
        // The missing-value marker, when it reaches here, is stored unchanged instead of being
        // negated.
        if (offset != NLConstants.MissingDoubleValue)
        {
            if (OffsetDirectionCombo.SelectedIndex != 0)
            {
                offset *= -1;
            }
        }
        SetDoubleParamValue(MeasurementSettingWorkflowArgs.SecondSurfaceOffset, offset);
        SetIntParamValue(MeasurementSettingWorkflowArgs.SecondSurfaceOffsetType, (int)((SurfaceOffsetTextType)OffsetTypeCombo.SelectedItem).Value);

        using (IGCTaskSection section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Workflow_SecondSurfaceSettings, LoggerFlags.Global))
        {
            if (design.IsEmpty())
            {
                section.AddText(DesignCombo.LabelText, SCS900Strings.Value_NoDesignNeeded);
            }
            else
                section.AddText(DesignCombo.LabelText, design);
            // The parameter now holds the signed value, so a Below offset is logged as negative.
            section.AddText(OffsetText.LabelText, MeasurementSettingWorkflowArgs.SecondSurfaceOffset.ValueWithUnit);
            // The type label is chosen by position: index 0 logs Vertical and any other index logs
            // Perpendicular.
            section.AddText(OffsetTypeCombo.LabelText, OffsetTypeCombo.SelectedIndex == 0 ? SCS900Strings.Value_Vertical : SCS900Strings.Value_Perpendicular);
            section.Save();
        }

        return true;
    }

    protected override bool OnAction()
    {
        // An empty design, which is what the no-design entry stores, closes the secondary surface
        // here. A chosen design is opened later by the workflow's final command.
        if (MeasurementSettingWorkflowArgs.SecondSurfaceDesign.Value.IsEmpty())
        {
            SCS900ShapeObjectDB.Instance.CloseSecondaryDesignSurface();
        }
        return true;
    }
}

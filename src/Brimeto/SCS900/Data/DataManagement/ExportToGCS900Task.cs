/*
 * Drives a workflow panel that exports to a GCS900 target, showing or hiding its controls by the
 * chosen export option and target device. A change of option runs UpdateOptionControls, which sets
 * visibility, refills the device list, resets it to the first device and then calls
 * UpdateDeviceOptionControls; that method refines the visibility and refills the linework choices.
 * A change of device runs only the device step, and both handlers refresh the panel afterwards.
 * The site and design combos are filled from the project at AllSiteSettings.ProjectPath, and the
 * active site and design from the open workflow arguments are preselected when they appear.
 */
using System;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Settings.Data;
using Brimeto.SCS900.Framework.Units;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class ExportToGCS900Task : WorkflowPanelTask
    {
        public IGCComboBoxControl OptionControl;
        public IGCEditableTextControl m_textBoxDesignNameControl;
        public IGCEditableTextControl m_textExportFileNameControl;
        private IGCCompoundControl DesignCompoundControl;
        private IGCStaticTextControl DescriptionLabel;
        private IGCStaticTextControl NoDesignSelectedLabel;
        public IGCComboBoxControl m_comboBoxLineworkControl;
        public IGCComboBoxControl SitesComboControl;
        public IGCComboBoxControl DesignsComboControl;
        public IGCComboBoxControl m_DevicesControl;
        public IGCExpandablePanel m_panel;
        public IGCComboBoxControl m_surfaceTypeControl;
        public string m_strTargetPath;
        public string m_fileName;
        private IGCUIFactory uiFactory;
        private FileStream ExportFileStream;

        public override NLSmartString TaskName
        {
            get
            {
                return SCS900Strings.Workflow_ExportToGCS900;
            }
        }

        public ExportToGCS900Task.Options SelectedOption
        {
            // Casts the selected entry to OptionItem, so the option combo must hold only
            // OptionItem entries and have one selected.
            get { return ((OptionItem)OptionControl.SelectedItem).Value; }
        }

        public DeviceOptions SelectedDeviceOption
        {
            // The device combo is filled only with DeviceOptionItem entries by
            // UpdateOptionControls, so the cast holds once that method has run.
            get { return ((DeviceOptionItem)m_DevicesControl.SelectedItem).Value; }
        }

        /// <summary>
        /// Target boundary Name
        /// </summary>
        public NLSmartString m_sBoundaryName = SCS900Strings.Lbl_EmptyNameText;
        private FileStream ReportFileStream;

        public ExportToGCS900Task(IWorkflowArgs args)
            : base(args)
        {
        }

        /// <summary>
        /// Sets visibility from the export option alone; UpdateDeviceOptionControls, called at the
        /// end, then overrides the surface type, sites, designs and design compound controls.
        /// </summary>
        protected void UpdateOptionControls(ExportToGCS900Task.Options option)
        {
            m_textBoxDesignNameControl.VisibleInLayout = option == Options.SaveMeasureSurface;
            m_comboBoxLineworkControl.VisibleInLayout = option == Options.SaveMeasureSurface;
            SitesComboControl.VisibleInLayout = option == Options.CopyDesign;
            DesignsComboControl.VisibleInLayout = option == Options.CopyDesign;
            DesignCompoundControl.VisibleInLayout = option == Options.CopyDesign;
            // The export file name box is shown only for MeasuredLinework.
            m_textExportFileNameControl.VisibleInLayout = (option == Options.MeasuredLinework);
            m_surfaceTypeControl.VisibleInLayout = option == Options.SaveMeasureSurface;

            // The device list is rebuilt on every option change, so any earlier device choice is
            // discarded.
            m_DevicesControl.RemoveAll();
            m_DevicesControl.AddItem(new DeviceOptionItem(ExportToGCS900Task.DeviceOptions.CB430CD700));
            m_DevicesControl.AddItem(new DeviceOptionItem(ExportToGCS900Task.DeviceOptions.CB450CB460));
            m_DevicesControl.AddItem(new DeviceOptionItem(ExportToGCS900Task.DeviceOptions.Earthworks));

            // Index 0 is always CB430CD700, the first item added, so each option change starts
            // from that device.
            m_DevicesControl.SelectedIndex = 0;

            ExportToGCS900Task.DeviceOptions prevDevice = SelectedDeviceOption;
            UpdateDeviceOptionControls(prevDevice);
        }

        protected void OnOptionChanged()
        {
            UpdateOptionControls(SelectedOption);
            m_panel.RefreshDisplay();
        }

        protected void UpdateDeviceOptionControls(DeviceOptions option)
        {
            // The surface type, site and design controls depend on both choices. Surface type
            // shows only for SaveMeasureSurface on a device other than Earthworks, and sites and
            // designs show only for CopyDesign on a device other than Earthworks.
            m_surfaceTypeControl.VisibleInLayout = SelectedOption == ExportToGCS900Task.Options.SaveMeasureSurface && option != ExportToGCS900Task.DeviceOptions.Earthworks;
            SitesComboControl.VisibleInLayout = SelectedOption == ExportToGCS900Task.Options.CopyDesign && option != ExportToGCS900Task.DeviceOptions.Earthworks;
            DesignsComboControl.VisibleInLayout = SelectedOption == ExportToGCS900Task.Options.CopyDesign && option != ExportToGCS900Task.DeviceOptions.Earthworks;
            // For Earthworks, the design compound takes the place of the site and design combos.
            DesignCompoundControl.VisibleInLayout = SelectedOption == ExportToGCS900Task.Options.CopyDesign && option == ExportToGCS900Task.DeviceOptions.Earthworks;
            switch (option)
            {
                case ExportToGCS900Task.DeviceOptions.Earthworks:
                    {
                        m_comboBoxLineworkControl.RemoveAll();
                        m_comboBoxLineworkControl.AddItem(SCS900Strings.Item_SaveLineworkMapToNewDesign);
                        m_comboBoxLineworkControl.AddItem(SCS900Strings.Item_NotIncludeLinework);
                        m_comboBoxLineworkControl.SelectedItem = SCS900Strings.Item_SaveLineworkMapToNewDesign;

                        // Shows the design selected in the open workflow, or the "no design
                        // selected" text when its value is empty.
                        NoDesignSelectedLabel.StaticText = WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value.IsEmpty() ? SCS900Strings.Lbl_NoDesignSelected : WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value;
                        break;
                    }
                default:
                    {
                        // The save choice is always added first; the copy choice is added only
                        // when a design file qualifies.
                        m_comboBoxLineworkControl.RemoveAll();
                        m_comboBoxLineworkControl.AddItem(SCS900Strings.Item_SaveLineworkMapToNewDesign);
                        bool hasEarthworksLinework = false;
                        // A design file qualifies when its name ends in .DSG in any letter case,
                        // because the name is upper-cased before the test; the loop stops at the
                        // first match.
                        if (SCS900ShapeObjectDB.Instance.GetDesignFiles().Count() > 0)
                        {
                            foreach (string designFile in SCS900ShapeObjectDB.Instance.GetDesignFiles())
                            {
                                if (designFile.ToUpper().EndsWith(".DSG"))
                                {
                                    hasEarthworksLinework = true;
                                    break;
                                }
                            }
                        }
                        if (hasEarthworksLinework)
                            m_comboBoxLineworkControl.AddItem(SCS900Strings.Item_CopyDesignMapToNewDesign);
                        m_comboBoxLineworkControl.AddItem(SCS900Strings.Item_NotIncludeLinework);
                        // Counts polylines over an empty NLExtents using the mask 13u; only
                        // whether any are returned matters here.
                        bool hasLinework = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 13u).Count() > 0;
                        // Copying is preselected only when a .DSG design exists and there is no
                        // such linework. For example, design files {"site.dsg"} with no polylines
                        // select the copy choice; with one polyline, the save choice is selected.
                        if (hasEarthworksLinework && !hasLinework)
                        {
                            m_comboBoxLineworkControl.SelectedItem = SCS900Strings.Item_CopyDesignMapToNewDesign;
                        }
                        else
                        {
                            m_comboBoxLineworkControl.SelectedItem = SCS900Strings.Item_SaveLineworkMapToNewDesign;
                        }
                        break;
                    }
            }
        }

        protected void OnDeviceOptionChanged()
        {
            UpdateDeviceOptionControls(SelectedDeviceOption);
            m_panel.RefreshDisplay();
        }

        /// <summary>
        /// Needs a selected site; if SelectedItem is null, the ToString call throws.
        /// </summary>
        protected void GetSelectedSite(out string selectedSiteName)
        {
            selectedSiteName = SitesComboControl.SelectedItem.ToString();
        }

        public bool GetSelectedDesign(out string selectedSiteName, out string selectedDesignName)
        {
            GetSelectedSite(out selectedSiteName);
            // Returns false when the design combo is empty or has nothing selected, and
            // selectedDesignName is then null.
            selectedDesignName = DesignsComboControl.SelectedIndex >= 0 ? DesignsComboControl.SelectedItem.ToString() : null;
            return !string.IsNullOrEmpty(selectedDesignName);
        }

        protected bool IsUsableDesign(string siteName, string designName)
        {
            var project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
            string[] designFiles = project.GetDesignFiles(siteName, designName);
            // Usable when at least one of the design's files satisfies EndsWithSuffixA; a design
            // with no files is not usable.
            return designFiles.Any(EndsWithSuffixA);
        }

        protected void LoadSitesCombo()
        {
            SitesComboControl.RemoveAll();

            var project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
            string activeSite = WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue;
            string[] sites = project.GetSiteNames();
            // Sorting here makes the combo list sites in alphabetical order, with each site at the
            // index where it was added.
            Array.Sort(sites);
            for (int i = 0; i < sites.Length; i++)
            {
                int nIndex = SitesComboControl.AddItem(NLSmartString.FromFixedText(sites[i]));
                if (activeSite == sites[i])
                    SitesComboControl.SelectedIndex = nIndex;
            }
            // With no sites, the combo is left empty and unselected.
            if (SitesComboControl.Items.Count() <= 0)
            {
                return;
            }
            // Falls back to the first site when the active site is not in the project.
            if (SitesComboControl.SelectedIndex < 0)
            {
                SitesComboControl.SelectedIndex = 0;
            }
        }

        protected void OnSiteChanged()
        {
            DesignsComboControl.RemoveAll();
            // Clearing the selection lets the check after the loop tell whether the active design
            // was found.
            DesignsComboControl.SelectedIndex = -1;

            var project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
            string activeSite = WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue;
            string activeDesign = WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.StringValue;

            string selectedSiteName;
            GetSelectedSite(out selectedSiteName);
            SCS900Design[] designs = null;
            designs = project.GetDesigns(selectedSiteName);
            for (int i = 0; i < designs.Length; i++)
            {
                SCS900Design design = designs[i];
                // The design's folder serves as its name for both the usability check and the
                // combo entry.
                string fileName = design.Folder;
                if (!IsUsableDesign(selectedSiteName, fileName))
                    continue;
                int nIndex = DesignsComboControl.AddItem(NLSmartString.FromFixedText(fileName));
                // The active design is preselected only while the active site itself is the one
                // selected; a design of the same name in another site is not matched.
                if (activeSite == selectedSiteName && activeDesign == fileName)
                    DesignsComboControl.SelectedIndex = nIndex;
            }

            // When nothing was preselected, the first usable design is chosen; if the site has
            // none, the combo stays at -1.
            if (DesignsComboControl.SelectedIndex < 0)
            {
                if (DesignsComboControl.Items.Count() > 0)
                {
                    DesignsComboControl.SelectedIndex = 0;
                }
            }
        }

        protected bool FoundBoundary()
        {
            bool bRet = false;
            // Checks the polylines returned for mask 1u and returns true at the first one that is
            // a GCJobPolyline; entries of other types are skipped, and an empty set gives false.
            foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 1u))
            {
                GCJobPolyline plLine = polyline as GCJobPolyline;
                if (plLine == null)
                    continue;
                bRet = true;
                object oObject = plLine[PolylineAttributes.Description];
                if (oObject != null)
                {
                    if (!string.IsNullOrEmpty(oObject as string))
                    {
                        NLSmartString rbSmart = NLSmartString.FromFixedText(oObject as string);
                    }
                }
                // Only the first GCJobPolyline is examined; the loop always ends here.
                break;
            }
            return bRet;
        }
    }
}

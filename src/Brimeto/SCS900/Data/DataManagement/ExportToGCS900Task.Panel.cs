/*
 * Builds the export panel's controls and maps conversion result codes to error messages.
 * OnCreatePanel creates the option, device, design-name, linework, site, design, active-design,
 * file-name and file-format controls and adds them to the panel in that order. It sets each
 * combo's initial selection before attaching its change handler, so the handlers do not run for
 * those initial values. Instead, OnSiteChanged and the two update methods run at the end, once
 * every control exists, to apply the initial state. GetDcCfgConversionError is independent of the
 * panel and turns a DC-to-CFG conversion code into localized text.
 */
using System;
using System.Linq;
using ConstProjectionNS;

using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.Data;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;


namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class ExportToGCS900Task : WorkflowPanelTask
    {

        /// <summary>
        /// Creates every control, fills its items and default values, and returns true once all of
        /// them have been added to the panel.
        /// </summary>
        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            m_panel = panel;

            uiFactory = UIFactory;
            OptionControl = UIFactory.CreateComboBoxControl();
            OptionControl.LabelText = SCS900Strings.Lbl_OptionForGCS900;
            OptionControl.WidthType = UIControlWidthType.Double;
            OptionControl.AddItem(new OptionItem(Options.SaveMeasureSurface));
            OptionControl.AddItem(new OptionItem(Options.MeasuredLinework));
            OptionControl.AddItem(new OptionItem(Options.CopyDesign));

            OptionControl.AddItem(new OptionItem(Options.WriteCalibration));
            // Index 0 is SaveMeasureSurface, the first item added, so that option is the default.
            OptionControl.SelectedIndex = 0;
            // The handler is subscribed after the default index is set, so the initial selection
            // does not reach it; it is applied later by UpdateOptionControls.
            OptionControl.OnSelectedItemChanged += new EventHandler(HandleOptionChanged);
            panel.AddControl(OptionControl);

            m_DevicesControl = UIFactory.CreateComboBoxControl();
            m_DevicesControl.AddItem(new DeviceOptionItem(DeviceOptions.CB430CD700));
            m_DevicesControl.AddItem(new DeviceOptionItem(DeviceOptions.CB450CB460));
            m_DevicesControl.AddItem(new DeviceOptionItem(DeviceOptions.Earthworks));
            m_DevicesControl.LabelText = SCS900Strings.Lbl_MachineControlDeviceType;
            m_DevicesControl.WidthType = UIControlWidthType.Double;
            m_DevicesControl.SelectedIndex = 0;
            m_DevicesControl.OnSelectedItemChanged += new EventHandler(HandleDeviceOptionChanged);
            panel.AddControl(m_DevicesControl);

            m_textBoxDesignNameControl = UIFactory.CreateEditableTextControl();
            m_textBoxDesignNameControl.ValueWidthType = UIControlWidthType.Double;
            m_textBoxDesignNameControl.LabelText = SCS900Strings.Lbl_DesignNameOnMemoryCard;
            panel.AddControl(m_textBoxDesignNameControl);

            m_comboBoxLineworkControl = UIFactory.CreateComboBoxControl();
            m_comboBoxLineworkControl.WidthType = UIControlWidthType.Quadruple;
            m_comboBoxLineworkControl.LabelText = SCS900Strings.Lbl_Linework;
            m_comboBoxLineworkControl.AddItem(SCS900Strings.Item_SaveLineworkMapToNewDesign);

            // Scans the design files for one ending in ".DC", comparing in upper case; "site.dc"
            // becomes "SITE.DC" and matches, and the loop stops at the first match.
            bool DesignHasPolys = false;
            foreach (string i in SCS900ShapeObjectDB.Instance.GetDesignFiles())
            {
                if (i.ToUpper().EndsWith(".DC") == true)
                {
                    DesignHasPolys = true;
                }
                if (DesignHasPolys == true)
                {
                    break;
                }
            }

            if (DesignHasPolys == true)
            {
                // Copying the design map is only offered when at least one .DC design file exists.
                m_comboBoxLineworkControl.AddItem(SCS900Strings.Item_CopyDesignMapToNewDesign);
            }
            m_comboBoxLineworkControl.AddItem(SCS900Strings.Item_NotIncludeLinework);
            // HasLinework is true when the polyline query returns at least one item.
            bool HasLinework = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 13).Count() > 0;

            // Picks the default linework choice: a .DC design plus existing linework selects
            // saving linework, a .DC design without linework selects copying the design map, and
            // no .DC design always selects saving linework.
            if (DesignHasPolys == true)
            {
                if (HasLinework == true)
                {
                    m_comboBoxLineworkControl.SelectedItem = SCS900Strings.Item_SaveLineworkMapToNewDesign;
                }
                else
                {
                    m_comboBoxLineworkControl.SelectedItem = SCS900Strings.Item_CopyDesignMapToNewDesign;
                }
            }
            else
            {
                m_comboBoxLineworkControl.SelectedItem = SCS900Strings.Item_SaveLineworkMapToNewDesign;
            }
            
            panel.AddControl(m_comboBoxLineworkControl);

            SitesComboControl = UIFactory.CreateComboBoxControl();
            SitesComboControl.LabelText = SCS900Strings.Lbl_SelectSite;
            // Sites are loaded before HandleSiteChanged is attached, so filling the combo does not
            // trigger it.
            LoadSitesCombo();
            SitesComboControl.OnSelectedItemChanged += new EventHandler(HandleSiteChanged);
            panel.AddControl(SitesComboControl);

            DesignsComboControl = UIFactory.CreateComboBoxControl();
            DesignsComboControl.LabelText = SCS900Strings.Lbl_SelectDesign;
            // The design combo gets no items here.
            panel.AddControl(DesignsComboControl);

            DesignCompoundControl = UIFactory.CreateCompoundControl();
            DescriptionLabel = UIFactory.CreateStaticTextControl();
            DescriptionLabel.StaticTextLabel = SCS900Strings.Lbl_ActiveDesign;
            DesignCompoundControl.AddLeftControl(DescriptionLabel);

            NoDesignSelectedLabel = UIFactory.CreateStaticTextControl();
            // Shows the selected design name, or the no-design text when that value is empty.
            NoDesignSelectedLabel.StaticText = WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value.IsEmpty() ? SCS900Strings.Lbl_NoDesignSelected : WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value;
            DesignCompoundControl.AddRightControl(NoDesignSelectedLabel);

            panel.AddControl(DesignCompoundControl);

            m_textExportFileNameControl = UIFactory.CreateEditableTextControl();
            m_textExportFileNameControl.ValueWidthType = UIControlWidthType.Double;
            m_textExportFileNameControl.LabelText = SCS900Strings.Lbl_FileName;
            // The export file name starts as the selected work order value.
            m_textExportFileNameControl.ValueText = WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.Value;
            panel.AddControl(m_textExportFileNameControl);

            m_surfaceTypeControl = UIFactory.CreateComboBoxControl();
            m_surfaceTypeControl.LabelText = SCS900Strings.Label_FileFormat;
            m_surfaceTypeControl.AddItem(SCS900Strings.Item_SvdSvl);
            m_surfaceTypeControl.AddItem(SCS900Strings.Item_TtmDxf);
            m_surfaceTypeControl.SelectedIndex = 0;
            // The format combo starts hidden, with the SVD/SVL item (index 0) selected.
            m_surfaceTypeControl.VisibleInLayout = false;
            panel.AddControl(m_surfaceTypeControl);

            // Runs only after all controls exist, because the site handler was not triggered while
            // the sites were loaded.
            OnSiteChanged();

            // Applies the default option and device selections explicitly, since their handlers
            // were attached after those selections were set.
            UpdateOptionControls(SelectedOption);
            UpdateDeviceOptionControls(SelectedDeviceOption);

            return true;
        }


        /// <summary>
        /// Maps each listed conversion result to its localized error string. Any code not listed,
        /// including any success value, yields NLSmartString.Empty, so callers can treat an empty
        /// result as "no message".
        /// </summary>
        public NLSmartString GetDcCfgConversionError(NorlavexDCToCFGResult result)
        {
            switch (result)
            {
                case NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_GEOID:
                    return SCS900Strings.Err_CFG_UnsupportedGeoid;
                case NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_PROJECTION_TYPE:
                    return SCS900Strings.Err_CFG_UnsupportedProjectionType;
                case NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_DATUM_TYPE:
                    return SCS900Strings.Err_CFG_UnsupportedDatumType;
                case NorlavexDCToCFGResult.tpdCfgCALIBRATION_NOT_BY_SCS900:
                    return SCS900Strings.Err_CFG_CalibrationNotBySCS900;
                case NorlavexDCToCFGResult.tpdCfgCONVERSION_ERROR:
                    return SCS900Strings.Err_CFG_UnableConvertError;
                case NorlavexDCToCFGResult.tpdCfgFILE_IO_ERROR:
                    return SCS900Strings.Err_CFG_FileIOError;
                case NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_SHIFTGRID:
                    return SCS900Strings.Err_CFG_UnsupportedShiftGrid;
                case NorlavexDCToCFGResult.tpdCfgCALIBRATION_BY_LOCATIONGPS:
                    return SCS900Strings.Err_CFG_CalibrationByLocationGPS;
                case NorlavexDCToCFGResult.tpdCfgGEODETICS_LIBRARY_INSTALL_ERROR:
                    return SCS900Strings.Err_CFG_GeodeticLibraryInstallError;
                case NorlavexDCToCFGResult.tpdCfgWGS84_FILENOTFOUND:
                    return SCS900Strings.Err_CFG_WGS84FileNotFound;
                // Unlisted codes fall out of the switch and return the empty string below.
                default:
                    break;
            }
            return NLSmartString.Empty;
        }

    }
}

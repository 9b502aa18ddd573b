/*
 * Builds and drives the export-settings panel of a workflow. OnCreatePanel creates every control
 * up front, seeds each from saved workflow parameters, and ShowFormatControls with
 * RefreshFileControls then shows only the controls for the selected export format. Changing the
 * format re-runs that layout; changing a file location is queued through SafeInvoker and may open
 * a folder dialog whose result is kept in m_pathDevice and m_userOverwriteYes. OnValidateData
 * writes the choices back to parameters and resolves the output path into EXPORT_FILE_NAME, and
 * OnAction then runs ExportMeasureDataCommand, unless the style guide combo's create/edit item was
 * picked, in which case it only sets IsEditingStyleGuide and skips the export.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.DataModel.PointImportExport;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Data.DataManagement;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Panel task whose control fields are all assigned in OnCreatePanel; the layout, validation
    /// and action methods dereference them without null checks, so they may only run after the
    /// panel has been created.
    /// </summary>
    class ExportMeasureDataTask : WorkflowPanelTask
    {
        private const string GEODATA_EXPORT = "Brimeto GeoData";
        /// <summary>
        /// Holds one ExportFormatItem per offered format; SelectedExportFormat casts its selected
        /// item back to the enum value.
        /// </summary>
        private IGCComboBoxControl m_exportTypeControl;
        private IGCComboBoxControl m_exportCoordinateOrderControl;
        private IGCComboBoxControl m_exportIncludeQADataControl;
        private IGCComboBoxControl m_exportIncludeFXLAttributesControl;
        private IGCSelectFileControl m_exportSelectFileControl;
        private IGCEditableTextControl m_exportFileNameControl;
        /// <summary>
        /// Shared by the CSV and CsvWithCtrlPts formats; both persist it to
        /// ExportPointsToCSVIncludeCtrlPts.
        /// </summary>
        private IGCComboBoxControl m_exportIncludeCtrlPts;

        private IGCComboBoxControl m_exportIncludeDesignPts;
        private IGCComboBoxControl m_exportIncludeMeasuredPts;
        /// <summary>
        /// Built by CreateExportFormatComboBoxControl without the device entry, so it holds only
        /// memory-card FileLocationItem entries; it is empty when no removable path existed at
        /// panel creation, and OnValidateData fills it later for EltezaDesign.
        /// </summary>
        private IGCComboBoxControl m_exportDataFormat;
        /// <summary>
        /// For DXF, RefreshFileControls shows this browse control when the device location is
        /// chosen (index 0) and the plain name control below otherwise.
        /// </summary>
        private IGCSelectFileControl m_exportDXFSelectFileControl;
        private IGCEditableTextControl m_exportDXFFileNameControl;
        private IGCComboBoxControl m_includeCtrlPointsControl;
        /// <summary>
        /// File location combo with the device entry at index 0 followed by one entry per removable
        /// path; index 0 is read everywhere as "export to device".
        /// </summary>
        private IGCComboBoxControl m_exportDeviceFileLocatioinControl;
        /// <summary>
        /// Selects DXF content rather than a location: index 0, 1 and 2 map to linework, surface
        /// and both, stored as the two DXF bool parameters.
        /// </summary>
        private IGCComboBoxControl m_exportDXFFileLocationControl;
        /// <summary>
        /// Used by the CSVRaw text export, not by DXF; its SelectedFilePath supplies the folder and
        /// the name control below supplies the file name.
        /// </summary>
        private IGCSelectFileControl m_exportDXFPointsSelectFileControl;
        private IGCEditableTextControl m_exportDXFPointsFileNameControl;
        /// <summary>
        /// Items are the precisions 1, 2 and 3, so the stored parameter is always SelectedIndex +
        /// 1.
        /// </summary>
        private IGCComboBoxControl m_dxfPointPrecisionControl;

        // DC export
        private IGCCheckBoxGroupControl m_exportDCOptionsControl;

        // Custom report
        private IGCComboBoxControl m_exportCustomReportControl;

        /// <summary>
        /// Shared by the Report and DC formats; both DetermineFileNameControl(extension) overload
        /// calls read the name from here.
        /// </summary>
        private IGCEditableTextControl m_exportCustomReportFileNameControl;
        private IGCExpandablePanel m_panel;
        private IGCUIFactory m_UIFactory;
        /// <summary>
        /// Index of the last style guide combo item confirmed in OnValidateData; when it equals
        /// m_createStyleItemIndex, OnAction sets IsEditingStyleGuide and skips the export.
        /// </summary>
        private int m_lastStyleItemIndex = -1;
        /// <summary>
        /// Index returned when the create/edit item is added to StyleGuideCombo; -1 until
        /// OnCreatePanel runs.
        /// </summary>
        private int m_createStyleItemIndex = -1;
        /// <summary>
        /// Style guide currently chosen for CsvWithCtrlPts; starts as the manager's default guide
        /// and is replaced when a guide from the manager is picked.
        /// </summary>
        private StyleGuide m_tempStyleGuide;
        /// <summary>
        /// Loaded from the project's style guide file in OnCreatePanel and published to the task
        /// data under STYLE_GUID_MANAGER for the export command side.
        /// </summary>
        private IStyleGuideManager m_tempStyleGuideManager;

        protected IGCComboBoxControl StyleGuideCombo;
        protected IGCBitmapButtonControl BitmapButton;

        /// <summary>
        /// Set only after the CSV folder dialog returns a folder; while true, OnValidateData
        /// rebuilds the CSV path from m_pathDevice. RunExportWorkflow and OnAction clear it.
        /// </summary>
        private bool m_userOverwriteYes = false;
        /// <summary>
        /// Folder chosen in the last successful CSV folder dialog; only read while
        /// m_userOverwriteYes is true.
        /// </summary>
        private string m_pathDevice;
        /// <summary>
        /// Set by the style guide change handler so the next OnValidateData treats the call as a
        /// style guide pick instead of a submission.
        /// </summary>
        private bool m_selectedCreateGuide = false;
        /// <summary>
        /// Resolved once when the task object is constructed, from the project path current at that
        /// moment.
        /// </summary>
        private SCS900Project project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
        /// <summary>
        /// Work order folder used as the prefix of default file paths; empty until OnCreatePanel
        /// assigns it, so RefreshFileControls must not run earlier.
        /// </summary>
        private string m_workOrderPath = string.Empty;

        public override Brimeto.Notelib.NLSmartString TaskName
        {
            get
            {
                return SCS900Strings.Task_ExportSettings;
            }
        }

        /// <summary>
        /// Both indices start at -1; OnCreatePanel later replaces m_createStyleItemIndex with the
        /// real index of the create/edit item.
        /// </summary>
        public ExportMeasureDataTask(IWorkflowArgs args)
            : base(args)
        {
            m_lastStyleItemIndex = -1;
            m_createStyleItemIndex = -1;
        }

        /// <summary>
        /// Reads the shared workflow flag that OnAction sets when the user chose to create or edit
        /// a style guide, so a re-created panel can restore the previous selection.
        /// </summary>
        internal bool IsStyleGuideBeingEdited()
        {
            return ImportPointsWorkflowArgs.IsEditingStyleGuide.BoolValue;
        }

        #region Control Logics

        /// <summary>
        /// Change control visibility base on exporttype
        /// </summary>
        protected void ShowFormatControls(ExportMeasureDataWorkflowArgs.ExportFormat type)
        {
            // Every option control is hidden first and each case re-shows only its own, so a
            // control left out of a case stays hidden; a new option control must be added to this
            // reset list as well.
            m_exportCoordinateOrderControl.VisibleInLayout = false;
            m_exportIncludeQADataControl.VisibleInLayout = false;
            m_exportIncludeCtrlPts.VisibleInLayout = false;
            m_exportIncludeFXLAttributesControl.VisibleInLayout = false;
            m_exportDeviceFileLocatioinControl.VisibleInLayout = false;
            m_exportDXFFileLocationControl.VisibleInLayout = false;
            m_dxfPointPrecisionControl.VisibleInLayout = false;
            m_exportCustomReportControl.VisibleInLayout = false;
            m_exportCustomReportFileNameControl.VisibleInLayout = false;
            m_exportDCOptionsControl.VisibleInLayout = false;
            m_includeCtrlPointsControl.VisibleInLayout = false;
            m_exportIncludeDesignPts.VisibleInLayout = false;
            m_exportIncludeMeasuredPts.VisibleInLayout = false;
            m_exportDataFormat.VisibleInLayout = false;
            StyleGuideCombo.VisibleInLayout = false;
            switch (type)
            {
                case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
                    m_exportCoordinateOrderControl.VisibleInLayout = true;
                    m_exportIncludeQADataControl.VisibleInLayout = true;
                    m_exportIncludeCtrlPts.VisibleInLayout = true;
                    m_exportIncludeFXLAttributesControl.VisibleInLayout = true;
                    m_exportDeviceFileLocatioinControl.VisibleInLayout = true;
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign:
                    m_includeCtrlPointsControl.VisibleInLayout = true;
                    m_exportIncludeDesignPts.VisibleInLayout = true;
                    m_exportIncludeMeasuredPts.VisibleInLayout = true;
                    // The EltezaDesign location combo is shown only when it has memory-card
                    // entries; if none existed at creation it stays hidden until OnValidateData
                    // fills it.
                    if (m_exportDataFormat.Items.Any())
                    {
                        m_exportDataFormat.VisibleInLayout = true;
                    }
                    break;
                // The device location combo is shown for DXF so that RefreshFileControls, which
                // checks its visibility, can choose between the browse control and the name
                // control.
                case ExportMeasureDataWorkflowArgs.ExportFormat.DXF:
                    m_exportDXFFileLocationControl.VisibleInLayout = true;
                    m_dxfPointPrecisionControl.VisibleInLayout = true;
                    m_exportDeviceFileLocatioinControl.VisibleInLayout = true;
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.Report:
                    m_exportCustomReportControl.VisibleInLayout = true;
                    m_exportCustomReportFileNameControl.VisibleInLayout = true;
                    // Prefills only the file-name part of the last recorded EXPORT_FILE_NAME; for
                    // example a stored value of D:\out\run1 shows run1.
                    m_exportCustomReportFileNameControl.ValueText = Path.GetFileName(this.Args.GetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME) as string).ToSmartString();
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.DC:
                    m_exportCustomReportFileNameControl.VisibleInLayout = true;
                    m_exportDCOptionsControl.VisibleInLayout = true;
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.CsvWithCtrlPts:
                    m_exportIncludeCtrlPts.VisibleInLayout = true;
                    StyleGuideCombo.VisibleInLayout = true;
                    m_exportDeviceFileLocatioinControl.VisibleInLayout = true;
                    break;
                // CSVRaw has no option controls; its file controls are shown by
                // RefreshFileControls.
                case ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw:
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.Automator:
                    break;
            }
            // Must run after the switch because its DXF case reads the visibility of the device
            // location combo that was just set above.
            RefreshFileControls(type);
        }

        /// <summary>
        /// Hides all six file controls, then shows the name control for the format and resets its
        /// text to the selected work order name, so any name typed earlier is replaced on each
        /// call.
        /// </summary>
        protected void RefreshFileControls(ExportMeasureDataWorkflowArgs.ExportFormat type)
        {
            m_exportSelectFileControl.VisibleInLayout = false;
            m_exportFileNameControl.VisibleInLayout = false;
            m_exportDXFPointsSelectFileControl.VisibleInLayout = false;
            m_exportDXFPointsFileNameControl.VisibleInLayout = false;
            m_exportDXFSelectFileControl.VisibleInLayout = false;
            m_exportDXFFileNameControl.VisibleInLayout = false;
            switch (type)
            {
                case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
                    m_exportFileNameControl.VisibleInLayout = true;
                    m_exportFileNameControl.Enabled = true;
                    m_exportFileNameControl.ValueText = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue.ToSmartString();
                    // The browse control stays hidden for CSV, but its SelectedFilePath is still
                    // set because DetermineFileLocationControl takes the folder from it; the path
                    // is m_workOrderPath, a separator, Value_WorkOrder, then the work order name.
                    m_exportSelectFileControl.SelectedFilePath = m_workOrderPath + Path.DirectorySeparatorChar + SCS900Strings.Value_WorkOrder + OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign:
                    m_exportFileNameControl.VisibleInLayout = true;
                    m_exportFileNameControl.Enabled = true;
                    // The EltezaDesign default name is the work order name followed by a suffix
                    // returned by StringXorCodec.ApplyXor, the same call RunExportWorkflow appends
                    // to the CSV device path.
                    m_exportFileNameControl.ValueText = (OpenWOWorkflowArgs.SelectedWorkOrder.StringValue + StringXorCodec.ApplyXor("", 57439)).ToSmartString();
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw:
                    m_exportDXFPointsFileNameControl.VisibleInLayout = true;
                    m_exportDXFPointsFileNameControl.Enabled = true;
                    m_exportDXFPointsFileNameControl.ValueText = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue.ToSmartString();
                    // Same default path shape as the CSV case, built for the raw text browse
                    // control with a literal backslash separator.
                    m_exportDXFPointsSelectFileControl.SelectedFilePath = m_workOrderPath + "\\" + SCS900Strings.Value_WorkOrder + OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.DXF:
                    // Only reached with the device combo visible, which ShowFormatControls ensures
                    // for DXF; index 0 gives a browse control for a device path, any card entry
                    // gives a plain name that is later combined with the card path.
                    if (m_exportDeviceFileLocatioinControl.VisibleInLayout == true)
                    {
                        if (m_exportDeviceFileLocatioinControl.SelectedIndex == 0)
                        {
                            m_exportDXFSelectFileControl.VisibleInLayout = true;
                        }
                        else
                        {
                            m_exportDXFFileNameControl.VisibleInLayout = true;
                        }
                    }
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.CsvWithCtrlPts:
                    m_exportFileNameControl.VisibleInLayout = true;
                    m_exportFileNameControl.Enabled = true;
                    m_exportFileNameControl.ValueText = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue.ToSmartString();
                    m_exportSelectFileControl.SelectedFilePath = m_workOrderPath + Path.DirectorySeparatorChar + SCS900Strings.Value_WorkOrder + OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
                    break;
                // Report and DC use the custom report name control, which ShowFormatControls
                // already shows, so nothing is changed here.
                case ExportMeasureDataWorkflowArgs.ExportFormat.Report:
                    break;
                case ExportMeasureDataWorkflowArgs.ExportFormat.DC:
                    break;
            }
        }

        /// <summary>
        /// Requires a selected ExportFormatItem; with no selection the cast yields null and reading
        /// Value throws.
        /// </summary>
        protected ExportMeasureDataWorkflowArgs.ExportFormat SelectedExportFormat
        {
            get
            {
                return ((ExportFormatItem)(m_exportTypeControl.SelectedItem)).Value;
            }
        }

        /// <summary>
        /// Automator returns early and leaves the previous layout; every other format re-runs the
        /// visibility rules and refreshes the panel.
        /// </summary>
        protected void ApplyExportFormat()
        {
            if (SelectedExportFormat == ExportMeasureDataWorkflowArgs.ExportFormat.Automator)
                return;
            ShowFormatControls(SelectedExportFormat);
            m_panel.RefreshDisplay();
        }

        /// <summary>
        /// Runs after a file location change: updates the file controls for the new location,
        /// redraws, and then may open the CSV folder dialog through RunExportWorkflow.
        /// </summary>
        protected void RefreshFormatPanel()
        {
            RefreshFileControls(SelectedExportFormat);
            m_panel.RefreshDisplay();
            RunExportWorkflow(SelectedExportFormat);
        }

        /// <summary>
        /// Clearing the flag first means any format other than CSV, a card location, or a cancelled
        /// dialog leaves OnValidateData using the control paths instead of a picked folder.
        /// </summary>
        protected void RunExportWorkflow(ExportMeasureDataWorkflowArgs.ExportFormat type)
        {
            m_userOverwriteYes = false;
            if (type != ExportMeasureDataWorkflowArgs.ExportFormat.CSV)
                return;
            if (m_exportDeviceFileLocatioinControl.SelectedIndex != 0)
                return;

            // The dialog starts in the folder of the current CSV browse path, which
            // RefreshFileControls set to the work order folder.
            var folder = Path.GetDirectoryName(m_exportSelectFileControl.SelectedFilePath);
            var wfSelectFolder = WorkflowManager.Instance.CreateWorkflow(Framework.Workflow.WORKFLOW_TYPE.WF_SelectFolderDialog);
            wfSelectFolder.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_FOLDER_STR, folder);
            // The start folder is also stored under the key that the result is read back from, so
            // the key holds a folder even before the dialog changes it.
            wfSelectFolder.Args.SetData(StringXorCodec.ApplyXor("", 58692), folder);
            this.ExecuteWorkflow(wfSelectFolder);

            var selectedFolder = wfSelectFolder.Args.GetData(StringXorCodec.ApplyXor("", 58692)) as string;
            // A null or empty result counts as cancelled: the previous path is kept and
            // m_userOverwriteYes stays false.
            if (string.IsNullOrEmpty(selectedFolder))
                return;

            m_pathDevice = selectedFolder;
            m_userOverwriteYes = true;
            // For a picked folder D:\exp and work order A1 the path becomes D:\exp\A1 followed by
            // the ApplyXor suffix; ExportFilePathInDevice is updated so later browse dialogs start
            // in that folder.
            m_exportSelectFileControl.SelectedFilePath = selectedFolder + "\\" + OpenWOWorkflowArgs.SelectedWorkOrder.StringValue + StringXorCodec.ApplyXor("", 57439);
            ((ExportMeasureDataWorkflowArgs)this.Args).ExportFilePathInDevice = selectedFolder;
        }

        /// <summary>
        /// A getter with side effects: each read creates the report folders if needed and copies
        /// matching files into them. ProjectPath must end in one separator and contain at least one
        /// more, otherwise Substring throws.
        /// </summary>
        private string StyleSheetFolder
        {
            get
            {
                string projectPath = AllSiteSettings.ProjectPath;
                // Dropping the last character removes the trailing separator; for C:\Data\Proj\
                // this gives C:\Data\Proj, and cutting at its last separator gives C:\Data, to
                // which the ApplyXor folder name is appended.
                string parentPath = projectPath.Substring(0, projectPath.Length - 1);
                int index = parentPath.LastIndexOf(Path.DirectorySeparatorChar);
                string rootPath = parentPath.Substring(0, index) + StringXorCodec.ApplyXor("", 59089);
                if (!Directory.Exists(rootPath))
                {
                    Directory.CreateDirectory(rootPath);
                }
                string styleSheetPath = rootPath + StringXorCodec.ApplyXor("", 58216);
                if (!Directory.Exists(styleSheetPath))
                {
                    Directory.CreateDirectory(styleSheetPath);
                }

                // copy the matching files from the executable folder
                var executableFolder = new DirectoryInfo(NLHelpers.GetExecutableFolder());
                foreach (var file in executableFolder.GetFiles())
                {
                    // Keeps files whose FileInfo.Extension, which includes the leading dot, equals
                    // either ApplyXor value exactly; the comparison is case-sensitive.
                    if (file.Extension != StringXorCodec.ApplyXor("", 62420) && file.Extension != StringXorCodec.ApplyXor("", 59702))
                        continue;
                    // Files already in the folder are never replaced, so copies there keep any
                    // changes made to them.
                    if (!File.Exists(styleSheetPath + "\\" + file.Name))
                    {
                        File.Copy(file.FullName, styleSheetPath + "\\" + file.Name);
                    }
                }
                return styleSheetPath;
            }
        }

        /// <summary>
        /// Fills the style sheet combo with the names of files having the first ApplyXor extension;
        /// files copied with the second extension are not listed. The guard skips the work if the
        /// combo has not been created yet.
        /// </summary>
        private void LoadStyleSheets()
        {
            if (m_exportCustomReportControl == null)
                return;

            var styleSheetFolder = new DirectoryInfo(StyleSheetFolder);
            // Items appear in the order GetFiles returns them, which the file system does not
            // guarantee to be sorted.
            foreach (var file in styleSheetFolder.GetFiles())
            {
                var extension = StringXorCodec.ApplyXor("", 62420);
                if (file.Extension != extension)
                    continue;
                // Strips the extension by length, so a file named Summary plus that extension is
                // listed as Summary; DetermineStyleSheet later stores this text as
                // ExportStyleSheet.
                m_exportCustomReportControl.AddItem(file.Name.Substring(0, file.Name.Length - extension.Length).ToSmartString());
            }
        }

        /// <summary>
        /// Yes is always index 0 and No index 1, which is why callers read SelectedIndex == 0 as
        /// true; the control is added to the panel immediately, so call order sets the layout
        /// order.
        /// </summary>
        private IGCComboBoxControl AddYesNoControl(IGCExpandablePanel panel, IGCUIFactory UIFactory, NLSmartString label, bool value)
        {
            var control = UIFactory.CreateComboBoxControl();
            control.LabelText = label;
            control.WidthType = UIControlWidthType.Large;
            control.AddItem(SCS900Strings.Value_Yes);
            control.AddItem(SCS900Strings.Value_No);
            control.SelectedIndex = value ? 0 : 1;
            panel.AddControl(control);
            return control;
        }

        /// <summary>
        /// Builds a file location combo: an optional device entry with an empty path first, then
        /// one memory-card entry per removable path, all as FileLocationItem whose path
        /// DetermineFileLocationControl later reads.
        /// </summary>
        private IGCComboBoxControl CreateExportFormatComboBoxControl(IGCExpandablePanel panel, IGCUIFactory UIFactory, bool includeDevice)
        {
            var comboBox = UIFactory.CreateComboBoxControl();
            comboBox.LabelText = SCS900Strings.Lbl_FileLocation;
            comboBox.WidthType = UIControlWidthType.Large;
            if (includeDevice)
            {
                comboBox.AddItem(new FileLocationItem(SCS900Strings.Item_ExportToDevice, NLSmartString.Empty));
            }
            // Reads the removable paths through m_UIFactory rather than the UIFactory parameter,
            // so OnCreatePanel must assign m_UIFactory before calling this.
            var removablePaths = m_UIFactory.GetRemovablePaths();
            foreach (var removablePath in removablePaths)
            {
                comboBox.AddItem(new FileLocationItem(SCS900Strings.Item_ExportToMemoryCard, removablePath.ToSmartString()));
            }
            if (comboBox.Items.Any())
            {
                comboBox.SelectedIndex = 0;
            }
            comboBox.OnSelectedItemChanged += FileLocation_OnChanged;
            // When the saved setting is not "in device", the first card is preselected; the count
            // of at least 2 means the device entry plus at least one card, e.g. device and two
            // cards selects index 1, the first card.
            if (includeDevice && ExportMeasureDataWorkflowArgs.ExportFileLocationInDevice.BoolValue == false && comboBox.Items.Count() >= 2)
            {
                comboBox.SelectedIndex = 1;
            }
            panel.AddControl(comboBox);
            return comboBox;
        }

        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            m_panel = panel;
            m_UIFactory = UIFactory;
            StyleGuideErrors error = StyleGuideErrors.NoError;
            // The manager is created with the work order's coordinate order and loaded from the
            // style guide file inside the project folder.
            m_tempStyleGuideManager = new StyleGuideManager((CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue);
            string guid_path = Path.Combine(AllSiteSettings.ProjectPath, Constants.STYLEGUIDEFILENAME);
            m_tempStyleGuideManager.LoadStyleGuidesFromFile(guid_path, out error);
            this.SetData(StyleGuide.STYLE_GUID_MANAGER, m_tempStyleGuideManager);
            // Reset so a panel shown again does not carry a create/edit choice from an earlier
            // pass into OnAction.
            m_lastStyleItemIndex = -1;

            // file type
            m_exportTypeControl = UIFactory.CreateComboBoxControl();
            m_exportTypeControl.LabelText = SCS900Strings.Lbl_ExportType;
            m_exportTypeControl.WidthType = UIControlWidthType.Large;

            // Offered order is CSV, CsvWithCtrlPts, Report, DC, DXF, CSVRaw, then EltezaDesign
            // only when licensed; Automator is never offered here.
            m_exportTypeControl.AddItem(new ExportFormatItem(ExportMeasureDataWorkflowArgs.ExportFormat.CSV));
            m_exportTypeControl.AddItem(new ExportFormatItem(ExportMeasureDataWorkflowArgs.ExportFormat.CsvWithCtrlPts));
            m_exportTypeControl.AddItem(new ExportFormatItem(ExportMeasureDataWorkflowArgs.ExportFormat.Report));
            m_exportTypeControl.AddItem(new ExportFormatItem(ExportMeasureDataWorkflowArgs.ExportFormat.DC));
            m_exportTypeControl.AddItem(new ExportFormatItem(ExportMeasureDataWorkflowArgs.ExportFormat.DXF));
            m_exportTypeControl.AddItem(new ExportFormatItem(ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw));
            // A saved EltezaDesign type without the license falls back to CSV, because that item
            // is not in the combo and could not be selected.
            var type = (ExportMeasureDataWorkflowArgs.ExportFormat)(ExportMeasureDataWorkflowArgs.ExportDataType.IntValue);
            if (UIFactory.Application.VerifyLicensedForModule(SCS900AppModules.Elteza))
            {
                m_exportTypeControl.AddItem(new ExportFormatItem(ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign));
            }
            else if (type == ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign)
            {
                type = ExportMeasureDataWorkflowArgs.ExportFormat.CSV;
            }
            m_exportTypeControl.SelectedItem = new ExportFormatItem(type);
            // Subscribed after the initial selection, so setting it above cannot run
            // ApplyExportFormat; the layout is applied instead by the ShowFormatControls call at
            // the end of this method.
            m_exportTypeControl.OnSelectedItemChanged += ExportType_OnChanged;
            panel.AddControl(m_exportTypeControl);

            // style guide control selection
            StyleGuideCombo = UIFactory.CreateComboBoxControl();
            StyleGuideCombo.LabelText = SCS900Strings.Lbl_StyleGuide;

            StyleGuideCombo.FavoriteEnabled = true;

            StyleGuideCombo.LinkEnabled = true;
            StyleGuideCombo.OnSelectedItemChanged += OnStyleGuideSelectedChanged;

            // use none, we show this item only when link button is pressed
            m_createStyleItemIndex = StyleGuideCombo.AddItem(SCS900Strings.Item_CreateEditStyleGuide, true, true, true);

            // add Default guide
            StyleGuideCombo.AddItem(m_tempStyleGuideManager.SCS900DefaultStyleGuide, true, false);
            // Selects the default guide at index 1 first; the loop below moves the selection to
            // the guide whose Name matches the saved SelectedStyleGuideName, and with duplicate
            // names the last match wins.
            StyleGuideCombo.SelectedIndex = 1;
            m_tempStyleGuide = m_tempStyleGuideManager.SCS900DefaultStyleGuide;

            // populate from file
            foreach (var sg in m_tempStyleGuideManager.StyleGuides)
            {
                StyleGuideCombo.AddItem(sg);
                if (sg.Name == ImportPointsWorkflowArgs.SelectedStyleGuideName.StringValue)
                {
                    m_tempStyleGuide = sg;
                    StyleGuideCombo.SelectedItem = m_tempStyleGuide;
                }
            }
            // When coming back from style guide editing, the flag is cleared at once and the
            // remembered guide is selected again.
            if (IsStyleGuideBeingEdited())
            {
                ResetParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuide);
                StyleGuideCombo.SelectedItem = m_tempStyleGuide;
            }

            panel.AddControl(StyleGuideCombo);

            // export custom report
            m_exportCustomReportControl = UIFactory.CreateComboBoxControl();
            m_exportCustomReportControl.LabelText = SCS900Strings.Lbl_StyleSheet;
            m_exportCustomReportControl.WidthType = UIControlWidthType.Large;
            panel.AddControl(m_exportCustomReportControl);
            // Called after the combo is assigned, since LoadStyleSheets returns early while the
            // combo is null.
            LoadStyleSheets();

            m_exportCustomReportFileNameControl = UIFactory.CreateEditableTextControl();
            m_exportCustomReportFileNameControl.LabelText = SCS900Strings.Lbl_FileName;
            m_exportCustomReportFileNameControl.ValueWidthType = UIControlWidthType.Large;
            panel.AddControl(m_exportCustomReportFileNameControl);

            // DC export options
            m_exportDCOptionsControl = UIFactory.CreateCheckBoxGroupControl();
            m_exportDCOptionsControl.AddCheckBox(SCS900Strings.Lbl_ExportAllStationSetups);
            // Checkbox index 0 is the only option and maps to ExportAllStationsToDC, which
            // OnValidateData writes back for DC.
            m_exportDCOptionsControl.SetChecked(0, ExportMeasureDataWorkflowArgs.ExportAllStationsToDC.BoolValue);
            panel.AddControl(m_exportDCOptionsControl);

            // coordinate order control
            m_exportCoordinateOrderControl = UIFactory.CreateComboBoxControl();
            m_exportCoordinateOrderControl.LabelText = SCS900Strings.Lbl_CoordinateOrder;
            m_exportCoordinateOrderControl.WidthType = UIControlWidthType.Large;
            m_exportCoordinateOrderControl.AddItem(SCS900Strings.Unit_CoordOrder_NE);
            m_exportCoordinateOrderControl.AddItem(SCS900Strings.Unit_CoordOrder_EN);
            m_exportCoordinateOrderControl.SelectedIndex = 0;
            // The default comes from the work order: NEZ gives index 0 (NE) and any other order
            // gives index 1 (EN); a valid saved ExportPointsToCSVCoordinateOrderNEZ then overrides
            // it.
            var coordinateOrder = (CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue;
            if (coordinateOrder != CoordinateOrders.NEZ)
            {
                m_exportCoordinateOrderControl.SelectedIndex = 1;
            }
            else
            {
                m_exportCoordinateOrderControl.SelectedIndex = 0;
            }
            if (ExportMeasureDataWorkflowArgs.ExportPointsToCSVCoordinateOrderNEZ.IsValid)
            {
                if (ExportMeasureDataWorkflowArgs.ExportPointsToCSVCoordinateOrderNEZ.BoolValue)
                {
                    m_exportCoordinateOrderControl.SelectedIndex = 0;
                }
                else
                {
                    m_exportCoordinateOrderControl.SelectedIndex = 1;
                }
            }
            panel.AddControl(m_exportCoordinateOrderControl);

            // include QA data control
            m_exportIncludeQADataControl = UIFactory.CreateComboBoxControl();

            // This control and the two that follow use the same rule: Yes unless the saved CSV
            // parameter is false, so a parameter never saved still reads as whatever its BoolValue
            // returns.
            m_exportIncludeQADataControl.LabelText = SCS900Strings.Lbl_IncludeQAData;
            m_exportIncludeQADataControl.WidthType = UIControlWidthType.Large;
            m_exportIncludeQADataControl.AddItem(SCS900Strings.Value_Yes);
            m_exportIncludeQADataControl.AddItem(SCS900Strings.Value_No);
            m_exportIncludeQADataControl.SelectedIndex = 0;
            if (ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeQAData.BoolValue == false)
            {
                m_exportIncludeQADataControl.SelectedIndex = 1;
            }
            panel.AddControl(m_exportIncludeQADataControl);

            // include control points control
            m_exportIncludeCtrlPts = UIFactory.CreateComboBoxControl();

            m_exportIncludeCtrlPts.LabelText = SCS900Strings.Lbl_IncludeCtrlPts;
            m_exportIncludeCtrlPts.WidthType = UIControlWidthType.Large;
            m_exportIncludeCtrlPts.AddItem(SCS900Strings.Value_Yes);
            m_exportIncludeCtrlPts.AddItem(SCS900Strings.Value_No);
            m_exportIncludeCtrlPts.SelectedIndex = 0;
            if (ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeCtrlPts.BoolValue == false)
            {
                m_exportIncludeCtrlPts.SelectedIndex = 1;
            }
            panel.AddControl(m_exportIncludeCtrlPts);

            // include FXL data control
            m_exportIncludeFXLAttributesControl = UIFactory.CreateComboBoxControl();

            m_exportIncludeFXLAttributesControl.LabelText = SCS900Strings.Lbl_IncludeFXLAttributes;
            m_exportIncludeFXLAttributesControl.WidthType = UIControlWidthType.Large;
            m_exportIncludeFXLAttributesControl.AddItem(SCS900Strings.Value_Yes);
            m_exportIncludeFXLAttributesControl.AddItem(SCS900Strings.Value_No);
            m_exportIncludeFXLAttributesControl.SelectedIndex = 0;
            if (ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeFXLData.BoolValue == false)
            {
                m_exportIncludeFXLAttributesControl.SelectedIndex = 1;
            }
            panel.AddControl(m_exportIncludeFXLAttributesControl);

            // Elteza design control
            m_includeCtrlPointsControl = AddYesNoControl(panel, UIFactory, SCS900Strings.Lbl_IncludeCtrlPts, ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeCtrlPts.BoolValue);

            // These yes/no controls are only shown for EltezaDesign and are written back only in
            // that case of OnValidateData.
            m_exportIncludeDesignPts = AddYesNoControl(panel, UIFactory, SCS900Strings.Lbl_IncludeStakeoutPts, ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeDesignPts.BoolValue);

            m_exportIncludeMeasuredPts = AddYesNoControl(panel, UIFactory, SCS900Strings.Lbl_IncludeMeasuredPts, ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeMeasuredPts.BoolValue);

            // Created without the device entry, so the EltezaDesign export can only target a
            // memory card.
            m_exportDataFormat = CreateExportFormatComboBoxControl(panel, UIFactory, false);

            // DXF form control
            m_exportDXFFileLocationControl = UIFactory.CreateComboBoxControl();
            m_exportDXFFileLocationControl.LabelText = SCS900Strings.Lbl_DxfExportFormat;
            m_exportDXFFileLocationControl.WidthType = UIControlWidthType.Large;
            m_exportDXFFileLocationControl.AddItem(SCS900Strings.Item_DXFLineworks);
            m_exportDXFFileLocationControl.AddItem(SCS900Strings.Item_DXFSurface);
            m_exportDXFFileLocationControl.AddItem(SCS900Strings.Item_DXFLinesworksAndSurface);
            m_exportDXFFileLocationControl.SelectedIndex = 0;
            // Both flags give index 2, surface alone gives 1, and anything else gives 0; so saved
            // flags that are both false show as linework and are saved back as linework only.
            if (ExportMeasureDataWorkflowArgs.ExportPointAndLineworkInDXF.BoolValue && ExportMeasureDataWorkflowArgs.ExportSurfaceInDXF.BoolValue)
            {
                m_exportDXFFileLocationControl.SelectedIndex = 2;
            }
            else if (ExportMeasureDataWorkflowArgs.ExportSurfaceInDXF.BoolValue)
            {
                m_exportDXFFileLocationControl.SelectedIndex = 1;
            }
            else
            {
                m_exportDXFFileLocationControl.SelectedIndex = 0;
            }
            panel.AddControl(m_exportDXFFileLocationControl);

            m_dxfPointPrecisionControl = UIFactory.CreateComboBoxControl();
            m_dxfPointPrecisionControl.LabelText = SCS900Strings.Lbl_DataOutputDecPrecision;
            m_dxfPointPrecisionControl.WidthType = UIControlWidthType.Large;
            m_dxfPointPrecisionControl.AddItem(1.ToSmartString());
            m_dxfPointPrecisionControl.AddItem(2.ToSmartString());
            m_dxfPointPrecisionControl.AddItem(3.ToSmartString());
            // Assumes the saved precision is 1, 2 or 3, which maps to indices 0 to 2.
            m_dxfPointPrecisionControl.SelectedIndex = ExportMeasureDataWorkflowArgs.ExportDXFPrecision.IntValue - 1;
            panel.AddControl(m_dxfPointPrecisionControl);

            // The single device-or-card location combo that CSV, CsvWithCtrlPts and DXF share and
            // that OnValidateData finally resolves with auto set to true.
            m_exportDeviceFileLocatioinControl = CreateExportFormatComboBoxControl(panel, UIFactory, true);

            // export point file
            m_exportSelectFileControl = UIFactory.CreateSelectFileControl();
            m_exportSelectFileControl.AddFilter(SCS900Strings.Filter_PointTextFile, "*.csv");
            m_exportSelectFileControl.PromptOverwriting = true;
            m_exportSelectFileControl.LabelText = SCS900Strings.Lbl_FileName;
            m_exportSelectFileControl.BrowseHandler += WorkOrderSelectFileControl_BrowseHandler;
            m_exportSelectFileControl.Enabled = true;
            // Assigned here before its first use; RefreshFileControls and the CSVRaw validation
            // build their default paths from it.
            m_workOrderPath = project.GetWorkOrderPath(OpenWOWorkflowArgs.SelectedSite.StringValue, OpenWOWorkflowArgs.SelectedWorkOrder.StringValue);
            m_exportSelectFileControl.SelectedFilePath = m_workOrderPath + "\\" + SCS900Strings.Value_WorkOrder + OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
            panel.AddControl(m_exportSelectFileControl);

            // ----------------------  DXF export format
            m_exportDXFSelectFileControl = UIFactory.CreateSelectFileControl();
            m_exportDXFSelectFileControl.AddFilter(SCS900Strings.Filter_DXFFile, "*.dxf");
            m_exportDXFSelectFileControl.PromptOverwriting = true;
            m_exportDXFSelectFileControl.LabelText = SCS900Strings.Lbl_FileName;
            m_exportDXFSelectFileControl.BrowseHandler += ExportDXFFileSelect_BrowseHandler;
            panel.AddControl(m_exportDXFSelectFileControl);

            // -----------------------  export raw text file
            m_exportDXFPointsSelectFileControl = UIFactory.CreateSelectFileControl();
            m_exportDXFPointsSelectFileControl.AddFilter(SCS900Strings.Filter_PointTextFile, "*.txt");
            m_exportDXFPointsSelectFileControl.PromptOverwriting = true;
            m_exportDXFPointsSelectFileControl.LabelText = SCS900Strings.Lbl_FileName;
            // The raw text browse control uses the third browse handler, whose body matches the
            // other two.
            m_exportDXFPointsSelectFileControl.BrowseHandler += CustomReprotSelectFileControl_BrowseHandler;
            m_exportDXFPointsSelectFileControl.Enabled = true;
            m_workOrderPath = project.GetWorkOrderPath(OpenWOWorkflowArgs.SelectedSite.StringValue, OpenWOWorkflowArgs.SelectedWorkOrder.StringValue);
            m_exportDXFPointsSelectFileControl.SelectedFilePath = m_workOrderPath + "\\" + SCS900Strings.Value_WorkOrder + OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
            panel.AddControl(m_exportDXFPointsSelectFileControl);

            m_exportDXFPointsFileNameControl = UIFactory.CreateEditableTextControl();
            m_exportDXFPointsFileNameControl.ValueWidthType = UIControlWidthType.Large;
            m_exportDXFPointsFileNameControl.LabelText = SCS900Strings.Lbl_FileName;
            m_exportDXFPointsFileNameControl.Enabled = true;
            m_exportDXFPointsFileNameControl.ValueText = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue.ToSmartString();
            panel.AddControl(m_exportDXFPointsFileNameControl);

            m_exportFileNameControl = UIFactory.CreateEditableTextControl();
            m_exportFileNameControl.ValueWidthType = UIControlWidthType.Large;
            m_exportFileNameControl.LabelText = SCS900Strings.Lbl_FileName;
            m_exportFileNameControl.Enabled = true;
            m_exportFileNameControl.ValueText = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue.ToSmartString();
            panel.AddControl(m_exportFileNameControl);

            m_exportDXFFileNameControl = UIFactory.CreateEditableTextControl();
            m_exportDXFFileNameControl.ValueWidthType = UIControlWidthType.Large;
            m_exportDXFFileNameControl.LabelText = SCS900Strings.Lbl_FileName;
            panel.AddControl(m_exportDXFFileNameControl);

            // Applies the layout for the initial format; it must run last because
            // ShowFormatControls and RefreshFileControls touch every control created above.
            ShowFormatControls(SelectedExportFormat);

            return true;
        }

        /// <summary>
        /// Marks the change as a style guide pick and asks for an OK, so the resulting
        /// OnValidateData records the pick and stops before the export settings.
        /// </summary>
        private void OnStyleGuideSelectedChanged(object sender, EventArgs e)
        {
            m_selectedCreateGuide = true;
            SendOKEvent();
        }

        /// <summary>
        /// Rebuilds the CSV browse path with the chosen guide's file extension; for work order A1
        /// and extension csv the path ends in Value_WorkOrder followed by A1.csv.
        /// </summary>
        private void UpdateDefualtCtrlTemp()
        {
            var workOrderProject = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
            string temp_path = workOrderProject.GetWorkOrderPath(OpenWOWorkflowArgs.SelectedSite.StringValue, OpenWOWorkflowArgs.SelectedWorkOrder.StringValue);
            m_exportSelectFileControl.SelectedFilePath = temp_path + "\\" + SCS900Strings.Value_WorkOrder
                + OpenWOWorkflowArgs.SelectedWorkOrder.StringValue
                + "." + m_tempStyleGuide.FileExtension;
        }

        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            errorMsg = null;

            // check if user adding new style guide, if so show styleguide control
            if (StyleGuideCombo.SelectedIndex == m_createStyleItemIndex)
            {
                SetIntParamValue(ExportMeasureDataWorkflowArgs.ExportDataType, (int)SelectedExportFormat);
                m_lastStyleItemIndex = StyleGuideCombo.SelectedIndex;
                m_selectedCreateGuide = false;
                return true;
            }
            // When user open create style guide, and then select from combo box
            // we should record the last select
            if (m_selectedCreateGuide == true)
            {
                // The chosen index is recorded so a later OnAction compares against the real pick;
                // the default guide is matched by reference and is not saved to
                // SelectedStyleGuideName here.
                m_lastStyleItemIndex = StyleGuideCombo.SelectedIndex;
                if (StyleGuideCombo.SelectedIndex != m_createStyleItemIndex)
                {
                    if (StyleGuideCombo.SelectedItem == m_tempStyleGuideManager.SCS900DefaultStyleGuide)
                    {
                        // set to default
                        m_tempStyleGuide = m_tempStyleGuideManager.SCS900DefaultStyleGuide;
                    }
                    else
                    {
                        foreach (var sg in m_tempStyleGuideManager.StyleGuides)
                        {
                            if (sg == StyleGuideCombo.SelectedItem)
                            {
                                // pick the newly created style guide
                                m_tempStyleGuide = sg;
                                SetParamValue(ImportPointsWorkflowArgs.SelectedStyleGuideName, m_tempStyleGuide.ToSmartString());
                                break;
                            }
                        }
                    }
                }
                m_selectedCreateGuide = false;
                // Returns false with a null errorMsg after refreshing, so a style guide pick never
                // runs the format handling and path checks below.
                RefreshFileControls(SelectedExportFormat);
                RefreshPanelDisplay();
                return false;
            }
            // Every remaining path saves the format, so the panel reopens with the format last
            // validated.
            SetIntParamValue(ExportMeasureDataWorkflowArgs.ExportDataType, (int)SelectedExportFormat);

            switch (SelectedExportFormat)
            {
                case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointsToCSVCoordinateOrderNEZ, m_exportCoordinateOrderControl.SelectedIndex == 0);
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeQAData, m_exportIncludeQADataControl.SelectedIndex == 0);
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeCtrlPts, m_exportIncludeCtrlPts.SelectedIndex == 0);
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeFXLData, m_exportIncludeFXLAttributesControl.SelectedIndex == 0);
                    break;

                case ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw:
                    // Only while the raw name control is shown and enabled, the raw browse path is
                    // rebuilt from the work order folder, Value_WorkOrder and the typed name.
                    if (m_exportDXFPointsFileNameControl.VisibleInLayout && m_exportDXFPointsFileNameControl.Enabled)
                        if (m_exportDXFPointsSelectFileControl != null)
                        {
                            m_exportDXFPointsSelectFileControl.SelectedFilePath = m_workOrderPath + Path.DirectorySeparatorChar + SCS900Strings.Value_WorkOrder + m_exportDXFPointsFileNameControl.ValueText.ToString();
                        }
                    break;

                case ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign:
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeCtrlPts, m_includeCtrlPointsControl.SelectedIndex == 0);
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeDesignPts, m_exportIncludeDesignPts.SelectedIndex == 0);
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeMeasuredPts, m_exportIncludeMeasuredPts.SelectedIndex == 0);
                    break;

                case ExportMeasureDataWorkflowArgs.ExportFormat.DXF:
                    switch (m_exportDXFFileLocationControl.SelectedIndex)
                    {
                        case 0:
                            base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointAndLineworkInDXF, true);
                            base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportSurfaceInDXF, false);
                            break;

                        case 1:
                            base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointAndLineworkInDXF, false);
                            base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportSurfaceInDXF, true);
                            break;

                        default:
                            base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointAndLineworkInDXF, true);
                            base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportSurfaceInDXF, true);
                            break;
                    }
                    base.SetIntParamValue(ExportMeasureDataWorkflowArgs.ExportDXFPrecision, m_dxfPointPrecisionControl.SelectedIndex + 1);
                    break;

                case ExportMeasureDataWorkflowArgs.ExportFormat.CsvWithCtrlPts:
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeCtrlPts, m_exportIncludeCtrlPts.SelectedIndex == 0);
                    SetParamValue(ImportPointsWorkflowArgs.SelectedStyleGuideName, m_tempStyleGuide.ToSmartString());
                    this.SetData(StyleGuide.STYLE_GUID_MANAGER, m_tempStyleGuideManager);
                    break;

                case ExportMeasureDataWorkflowArgs.ExportFormat.Report:
                    // --------------Output File Name--------------
                    return DetermineFileNameControl(StringXorCodec.ApplyXor("", 62524), out errorMsg) && DetermineStyleSheet(out errorMsg);

                case ExportMeasureDataWorkflowArgs.ExportFormat.DC:
                    // --------------Others--------------
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportAllStationsToDC, m_exportDCOptionsControl.IsChecked(0));
                    // --------------Output File Name--------------
                    return DetermineFileNameControl(StringXorCodec.ApplyXor("", 59238), out errorMsg);
            }

            if (SelectedExportFormat == ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign)
            {
                // With no cards known at creation, the cards are read again now: none gives the
                // connect-card error, otherwise they are added and the first is selected.
                if (m_exportDataFormat.Items.Any() == false)
                {
                    var removablePaths = this.m_UIFactory.GetRemovablePaths();
                    if (removablePaths.Count == 0)
                    {
                        // No memory card
                        errorMsg = SCS900Strings.Msg_ConnectMemoryCard;
                        return false;
                    }
                    else
                    {
                        foreach (var removablePath in removablePaths)
                        {
                            m_exportDataFormat.AddItem((new FileLocationItem(SCS900Strings.Item_ExportToMemoryCard, removablePath.ToSmartString())));
                        }
                        m_exportDataFormat.SelectedIndex = 0;
                        m_exportDataFormat.VisibleInLayout = true;
                    }
                }
            }

            if (SelectedExportFormat == ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign)
            {
                // EltezaDesign is resolved only through its card combo with auto false, so it
                // always takes the card branch and never changes ExportFileLocationInDevice.
                if (DetermineFileLocationControl(m_exportDataFormat, false, out errorMsg) == false)
                    return false;
                return true;
            }
            switch (this.SelectedExportFormat)
            {
                case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
                case ExportMeasureDataWorkflowArgs.ExportFormat.CsvWithCtrlPts:
                    if (m_userOverwriteYes == true)
                    {
                        // After a folder pick, the checked path becomes that folder plus the typed
                        // name, e.g. D:\exp and A1 give D:\exp\A1; otherwise the browse path set
                        // by RefreshFileControls is checked.
                        m_exportSelectFileControl.SelectedFilePath = m_pathDevice + Path.DirectorySeparatorChar + m_exportFileNameControl.ValueText.ToString();
                    }
                    //Determine that file name is valid.
                    if (!DetermineFileNameControl(m_exportFileNameControl.ValueText.ToString(), m_exportSelectFileControl.SelectedFilePath, out errorMsg))
                        return false;
                    break;

                case ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw:
                    if (!DetermineFileNameControl(m_exportDXFPointsFileNameControl.ValueText.ToString(), m_exportDXFPointsSelectFileControl.SelectedFilePath, out errorMsg))
                        return false;
                    break;
            }

            // Final step for CSV, CsvWithCtrlPts, CSVRaw and DXF: resolves the full output path
            // and records it in EXPORT_FILE_NAME.
            if (!DetermineFileLocationControl(m_exportDeviceFileLocatioinControl, true, out errorMsg))
                return false;

            return true;
        }

        /// <summary>
        /// Stores the selected style sheet name as ExportStyleSheet; it always succeeds.
        /// </summary>
        private bool DetermineStyleSheet(out NLSmartString errorMsg)
        {
            errorMsg = null;
            SetParamValue(ExportMeasureDataWorkflowArgs.ExportStyleSheet, m_exportCustomReportControl.SelectedItem.ToSmartString());
            return true;
        }

        /// <summary>
        /// Validates the Report or DC name from the custom report name control and checks for an
        /// existing file at OutputPath, the trimmed name and the extension, asking before an
        /// overwrite.
        /// </summary>
        private bool DetermineFileNameControl(string extension, out NLSmartString errorMsg)
        {
            errorMsg = null;
            var name = m_exportCustomReportFileNameControl.ValueText.ToString();
            if (string.IsNullOrEmpty(name))
            {
                errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                return false;
            }
            // The empty check runs before and after trimming so a name of only spaces, which
            // passes the first check, is still rejected.
            name = name.Trim();

            var path = WOSettings.Instance.OutputPath;
            if (name.Length <= 0)
            {
                errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                return false;
            }

            // check invalid filename characters
            var invalidChars = NLHelper.GetInvalidFileNameChars(name);
            if (invalidChars.Length > 0)
            {
                errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(name.ToSmartString(), invalidChars.ToSmartString());
                return false;
            }

            path = System.IO.Path.Combine(path, name) + extension;

            if (File.Exists(path) == false)
            {
                // ok, it doesn't exists yet
            }
            else if (this.ShowMessageBox(SCS900Strings.Msg_OverwriteFilePrompt, MessageBoxType.YesNo) != MessageBoxResultType.Yes)
            {
                // Declining the overwrite returns false with no errorMsg, and nothing is recorded.
                return false;
            }

            // record the file name
            this.Args.SetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME, name);
            return true;
        }

        /// <summary>
        /// Same name checks as the other overload, but the overwrite check uses the given path,
        /// which is not rebuilt from the trimmed name, and nothing is recorded on success.
        /// </summary>
        private bool DetermineFileNameControl(string name, string path, out NLSmartString errorMsg)
        {
            errorMsg = null;
            if (string.IsNullOrEmpty(name))
            {
                errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                return false;
            }
            name = name.Trim();

            if (name.Length <= 0)
            {
                errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                return false;
            }

            // check invalid filename characters
            var invalidChars = NLHelper.GetInvalidFileNameChars(name);
            if (invalidChars.Length > 0)
            {
                errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(name.ToSmartString(), invalidChars.ToSmartString());
                return false;
            }

            if (File.Exists(path) == false)
            {
                // ok, it doesn't exists yet
            }
            else if (this.ShowMessageBox(SCS900Strings.Msg_OverwriteFilePrompt, MessageBoxType.YesNo) != MessageBoxResultType.Yes)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves the output path: the device branch takes the folder from a browse control, the
        /// card branch combines the card path with a validated typed name, and both record the
        /// result in EXPORT_FILE_NAME.
        /// </summary>
        private bool DetermineFileLocationControl(IGCComboBoxControl comboBox, bool auto, out NLSmartString errorMsg)
        {
            errorMsg = null;
            // A hidden location combo is accepted only for DXF, which returns without recording a
            // path.
            if (!comboBox.VisibleInLayout && SelectedExportFormat == ExportMeasureDataWorkflowArgs.ExportFormat.DXF)
                return true;

            String fileName = String.Empty;
            // CSVRaw always takes the device branch whatever the combo shows; other formats take
            // it only when auto is true and the device entry is selected.
            if ((auto && comboBox.SelectedIndex == 0) ||
                SelectedExportFormat == ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw)
            {
                switch (SelectedExportFormat)
                {
                    case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
                        fileName = m_exportSelectFileControl.SelectedFilePath;
                        // Keeps the folder of the browse path and swaps in the typed name; for
                        // D:\exp\WOA1 and name A1 the result is D:\exp\A1, with no extension
                        // added.
                        fileName = Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar + m_exportFileNameControl.ValueText.ToString();
                        break;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw:
                        fileName = m_exportDXFPointsSelectFileControl.SelectedFilePath;
                        fileName = Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar + m_exportDXFPointsFileNameControl.ValueText.ToString();
                        break;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.DXF:
                        // DXF uses the browsed path as it is; the ApplyXor suffix is appended
                        // below if the path does not already end with it.
                        fileName = m_exportDXFSelectFileControl.SelectedFilePath;
                        break;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.CsvWithCtrlPts:
                        fileName = m_exportSelectFileControl.SelectedFilePath;
                        fileName = Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar + m_exportFileNameControl.ValueText.ToString();
                        break;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.Report:
                        break;
                }

                // Formats with no case above, such as Report, leave the name empty and fail with
                // the no-file-name error.
                if (string.IsNullOrEmpty(fileName))
                {
                    errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                    return false;
                }

                ((ExportMeasureDataWorkflowArgs)this.Args).ExportFilePathInDevice = Path.GetDirectoryName(fileName);
                // Records the folder and the "in device" flag before the name, so
                // CreateExportFormatComboBoxControl selects the device entry next time.
                base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportFileLocationInDevice, true);
                if (SelectedExportFormat == ExportMeasureDataWorkflowArgs.ExportFormat.DXF)
                {
                    // The suffix check ignores case, so a path already ending with it in any case
                    // is left unchanged.
                    if (!fileName.EndsWith(StringXorCodec.ApplyXor("", 60909), StringComparison.InvariantCultureIgnoreCase))
                    {
                        fileName += StringXorCodec.ApplyXor("", 60909);
                    }
                }
                this.Args.SetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME, fileName);
            }
            else
            {
                switch (SelectedExportFormat)
                {
                    case ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw:
                        if (m_exportDXFPointsFileNameControl.ValueText.IsEmpty())
                        {
                            errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                            return false;
                        }
                        // Each case below checks its name for emptiness, trims it, checks again
                        // and rejects invalid file name characters.
                        fileName = m_exportDXFPointsFileNameControl.ValueText.ToString().Trim();
                        if (string.IsNullOrEmpty(fileName))
                        {
                            errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                            return false;
                        }
                        var invalidCharsRaw = NLHelper.GetInvalidFileNameChars(fileName);
                        if (invalidCharsRaw.Length > 0)
                        {
                            errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(fileName.ToSmartString(), invalidCharsRaw.ToSmartString());
                            return false;
                        }
                        break;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
                    case ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign:
                    case ExportMeasureDataWorkflowArgs.ExportFormat.CsvWithCtrlPts:
                        if (m_exportFileNameControl.ValueText.IsEmpty())
                        {
                            errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                            return false;
                        }
                        fileName = m_exportFileNameControl.ValueText.ToString().Trim();
                        if (string.IsNullOrEmpty(fileName))
                        {
                            errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                            return false;
                        }
                        var invalidChars = NLHelper.GetInvalidFileNameChars(fileName);
                        if (invalidChars.Length > 0)
                        {
                            errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(fileName.ToSmartString(), invalidChars.ToSmartString());
                            return false;
                        }
                        break;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.DXF:
                        if (m_exportDXFFileNameControl.ValueText.IsEmpty())
                        {
                            errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                            return false;
                        }
                        fileName = m_exportDXFFileNameControl.ValueText.ToString().Trim();
                        if (string.IsNullOrEmpty(fileName))
                        {
                            errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                            return false;
                        }
                        var invalidCharsDXF = NLHelper.GetInvalidFileNameChars(fileName);
                        if (invalidCharsDXF.Length > 0)
                        {
                            errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(fileName.ToSmartString(), invalidCharsDXF.ToSmartString());
                            return false;
                        }

                        var dxfExtension = "dxf";
                        var CurrentSelectFileExtension = Path.GetExtension(fileName);
                        if (!string.IsNullOrEmpty(CurrentSelectFileExtension))
                            CurrentSelectFileExtension = CurrentSelectFileExtension.Remove(0, 1);
                        // For DXF, pts.DXF keeps its name because the extension check ignores
                        // case, while pts becomes pts.dxf.
                        if (CurrentSelectFileExtension.ToUpper() != dxfExtension.ToUpper())
                            fileName = fileName + "." + dxfExtension;
                        break;
                }

                // Requires the combo's selected item to be a FileLocationItem; with none selected
                // the as cast gives null and the next line throws.
                var fileLocationItem = (comboBox.SelectedItem as FileLocationItem);
                var pathName = fileLocationItem.m_pathItem.ToString();
                if (SelectedExportFormat == ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign)
                {
                    // EltezaDesign files go into the Folder_EltezaUpload subfolder of the card
                    // path.
                    pathName = Path.Combine(pathName, SCS900Strings.Folder_EltezaUpload);
                }
                switch (SelectedExportFormat)
                {
                    case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
                    case ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign:
                        const string csvExtension1 = "csv";
                        var CurrentSelectFileExtension2 = Path.GetExtension(fileName);
                        if (!string.IsNullOrEmpty(CurrentSelectFileExtension2))
                            CurrentSelectFileExtension2 = CurrentSelectFileExtension2.Remove(0, 1);
                        // The extension is compared without its dot and ignoring case: pts.CSV is
                        // kept, pts becomes pts.csv, and pts.txt becomes pts.txt.csv;
                        // CsvWithCtrlPts matches no case and gets no extension.
                        if (CurrentSelectFileExtension2.ToUpper() != csvExtension1.ToUpper())
                            fileName = fileName + "." + csvExtension1;
                        break;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw:
                        const string txtExtension1 = "txt";
                        var currentSelectFileExtension2 = Path.GetExtension(fileName);
                        if (!string.IsNullOrEmpty(currentSelectFileExtension2))
                            currentSelectFileExtension2 = currentSelectFileExtension2.Remove(0, 1);
                        if (currentSelectFileExtension2.ToUpper() != txtExtension1.ToUpper())
                            fileName = fileName + "." + txtExtension1;
                        break;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.DXF:
                        const string dxfExtension1 = "dxf";
                        var CurrentSelectFileExtension3 = Path.GetExtension(fileName);
                        if (!string.IsNullOrEmpty(CurrentSelectFileExtension3))
                            CurrentSelectFileExtension3 = CurrentSelectFileExtension3.Remove(0, 1);
                        // DXF names already end in .dxf after the earlier check, so this case
                        // leaves them unchanged.
                        if (CurrentSelectFileExtension3.ToUpper() != dxfExtension1.ToUpper())
                            fileName = fileName + "." + dxfExtension1;
                        break;
                }

                // The target folder, including the EltezaDesign subfolder, is created if it does
                // not exist before the path is recorded.
                if (!Directory.Exists(pathName))
                {
                    Directory.CreateDirectory(pathName);
                }
                fileName = System.IO.Path.Combine(pathName, fileName);
                this.Args.SetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME, fileName);
                // Only the shared location combo updates the saved location flag; the EltezaDesign
                // card combo passes auto false and leaves it unchanged.
                if (auto)
                    base.SetBoolParamValue(ExportMeasureDataWorkflowArgs.ExportFileLocationInDevice, false);
            }
            return true;
        }

        #endregion Data Logic

        /// <summary>
        /// Do action when next button is pressed.
        /// </summary>
        protected override bool OnAction()
        {
            // record style given
            var isActiveGuide = ImportPointsWorkflowArgs.IsEditingStyleGuide;
            // The flag is true only when the last style pick was the create/edit item; in that
            // case the method returns true without running the export command.
            var isActiveGuideValue = (m_createStyleItemIndex == m_lastStyleItemIndex);
            this.SetBoolParamValue(isActiveGuide, isActiveGuideValue);
            if (m_lastStyleItemIndex == m_createStyleItemIndex)
                return true;

            // check overwrite specified file name
            if (SelectedExportFormat == ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign)
            {
                // EltezaDesign is asked about overwriting only here, at the card path recorded by
                // validation; declining returns false and nothing is exported.
                var oriFileName = this.Args.GetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME) as string;
                if (System.IO.File.Exists(oriFileName))
                {
                    if (this.ShowYesNoMessage(SCS900Strings.Query_OverwriteFileOnMemCardFormat(System.IO.Path.GetFileName(oriFileName).ToSmartString()), SCS900Strings.Btn_Yes, SCS900Strings.Btn_No) != MessageBoxResultType.Yes)
                    {
                        return false;
                    }
                }
            }
            // Cleared so a later validation does not reuse the picked folder unless
            // RunExportWorkflow picks one again.
            m_userOverwriteYes = false;

            // start workflow
            ExportMeasureDataCommand command = new ExportMeasureDataCommand(this);
            // The command receives this task and runs until it finishes before the method returns
            // true.
            this.RunCommandUntilFinish(command);

            return true;
        }

        protected override void OnDestroyPanel()
        {
            // Clears the editing flag whenever the panel is destroyed, before the base cleanup.
            this.ResetParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuide);
            base.OnDestroyPanel();
        }

        private void FileLocation_OnChanged(object sender, EventArgs e)
        {
            // Queues OnFileLocationChanged through SafeInvoker.BeginInvoke instead of calling it
            // directly from the combo's change event.
            SafeInvoker.BeginInvoke(new EventHandler(OnFileLocationChanged));
        }

        private void OnFileLocationChanged(object sender, EventArgs e)
        {
            RefreshFormatPanel();
        }

        private void ExportType_OnChanged(object sender, EventArgs e)
        {
            // Only relayouts the panel; unlike a location change it does not run
            // RunExportWorkflow, so switching to CSV does not open the folder dialog.
            ApplyExportFormat();
        }

        private void WorkOrderSelectFileControl_BrowseHandler(IGCSelectFileControl fileControl)
        {
            // Opens the select-file workflow starting in ExportFilePathInDevice, passing the
            // control's filter descriptions as the caption and its PromptOverwriting value under
            // WF_SELECT_FILE_TITLE.
            var wfExportFile = WorkflowManager.Instance.CreateWorkflow(Framework.Workflow.WORKFLOW_TYPE.WF_SelectFileDialog);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH, "");
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_CAPTION, fileControl.FilterDescriptions);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_FILTER, fileControl.FilterExtensions);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_FOLDER_STR, ((ExportMeasureDataWorkflowArgs)this.Args).ExportFilePathInDevice);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_TITLE, fileControl.PromptOverwriting);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_REQ_FILE_EXIST, fileControl.VerifyExisting);

            // The empty start path set above is replaced by the control's current path when it has
            // one.
            if (!string.IsNullOrEmpty(fileControl.SelectedFilePath))
            {
                wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH, fileControl.SelectedFilePath);
            }

            this.ExecuteWorkflow(wfExportFile);

            var originalNewFileName = wfExportFile.Args.GetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH) as string;
            // A null or empty result is treated as cancelled and leaves the control and
            // ExportFilePathInDevice unchanged.
            if (!(string.IsNullOrEmpty(originalNewFileName) == true))
            {
                fileControl.SelectedFilePath = originalNewFileName;
                ((ExportMeasureDataWorkflowArgs)this.Args).ExportFilePathInDevice = Path.GetDirectoryName(originalNewFileName);
            }
        }

        /// <summary>
        /// Same steps as the work order browse handler, used by the DXF browse control.
        /// </summary>
        private void ExportDXFFileSelect_BrowseHandler(IGCSelectFileControl fileControl)
        {
            var wfExportFile = WorkflowManager.Instance.CreateWorkflow(Framework.Workflow.WORKFLOW_TYPE.WF_SelectFileDialog);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH, "");
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_CAPTION, fileControl.FilterDescriptions);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_FILTER, fileControl.FilterExtensions);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_FOLDER_STR, ((ExportMeasureDataWorkflowArgs)this.Args).ExportFilePathInDevice);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_TITLE, fileControl.PromptOverwriting);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_REQ_FILE_EXIST, fileControl.VerifyExisting);

            if (!string.IsNullOrEmpty(fileControl.SelectedFilePath))
            {
                wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH, fileControl.SelectedFilePath);
            }

            this.ExecuteWorkflow(wfExportFile);

            var originalNewFileName = wfExportFile.Args.GetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH) as string;
            if (!(string.IsNullOrEmpty(originalNewFileName) == true))
            {
                fileControl.SelectedFilePath = originalNewFileName;
                ((ExportMeasureDataWorkflowArgs)this.Args).ExportFilePathInDevice = Path.GetDirectoryName(originalNewFileName);
            }
        }

        /// <summary>
        /// Same steps again, used by the raw text browse control.
        /// </summary>
        private void CustomReprotSelectFileControl_BrowseHandler(IGCSelectFileControl fileControl)
        {
            var wfExportFile = WorkflowManager.Instance.CreateWorkflow(Framework.Workflow.WORKFLOW_TYPE.WF_SelectFileDialog);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH, "");
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_CAPTION, fileControl.FilterDescriptions);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_FILTER, fileControl.FilterExtensions);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_FOLDER_STR, ((ExportMeasureDataWorkflowArgs)this.Args).ExportFilePathInDevice);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_TITLE, fileControl.PromptOverwriting);
            wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_REQ_FILE_EXIST, fileControl.VerifyExisting);

            if (!string.IsNullOrEmpty(fileControl.SelectedFilePath))
            {
                wfExportFile.Args.SetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH, fileControl.SelectedFilePath);
            }

            this.ExecuteWorkflow(wfExportFile);

            var originalNewFileName = wfExportFile.Args.GetData(Framework.WorkflowArgs.WorkflowArgs.TASK.WF_SELECT_FILE_PATH) as string;
            if (!(string.IsNullOrEmpty(originalNewFileName) == true))
            {
                fileControl.SelectedFilePath = originalNewFileName;
                ((ExportMeasureDataWorkflowArgs)this.Args).ExportFilePathInDevice = Path.GetDirectoryName(originalNewFileName);
            }
        }

        /// <summary>
        /// Wraps an ExportFormat value so the combo box shows a display name while
        /// SelectedExportFormat reads the value back.
        /// </summary>
        private class ExportFormatItem : NLEnumFormatWrapper<ExportMeasureDataWorkflowArgs.ExportFormat>
        {
            public ExportFormatItem(ExportMeasureDataWorkflowArgs.ExportFormat val)
                : base(val)
            {
            }
            /// <summary>
            /// Maps each format to its display string; a value without a case shows as an empty
            /// string.
            /// </summary>
            protected override NLSmartString GetName(ExportMeasureDataWorkflowArgs.ExportFormat value)
            {
                switch (value)
                {
                    case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
                        return SCS900Strings.Item_ExportCsv;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.DXF:
                        return SCS900Strings.Item_ExportDxf;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.Report:
                        return SCS900Strings.Item_ExportCustomReport;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.CSVRaw:
                        return SCS900Strings.Item_ExportRecordTxt;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.DC:
                        return SCS900Strings.Item_ExportDC;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign:
                        return SCS900Strings.Item_ExportEltezaDesign;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.Automator:
                        return SCS900Strings.Item_PointFile;

                    case ExportMeasureDataWorkflowArgs.ExportFormat.CsvWithCtrlPts:
                        return SCS900Strings.Item_CustomPointFile;

                    default:
                        return NLSmartString.Empty;
                }
            }
        }
    }
}

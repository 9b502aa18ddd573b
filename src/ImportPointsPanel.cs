/*
 * Builds and runs the workflow step where a new site is set up. The user can pick a site map, a
 * calibration file, a control point file read through a chosen style guide, a field data file and
 * a coordinate system. OnCreatePanel restores the last coordinate system defaults, loads the style
 * guides and builds the controls, and the browse handlers fill the file controls and may also fill
 * the control point file from a file beside the chosen one. OnValidateData copies the choices into
 * workflow parameters and imports the control points into m_NewControlPointList. When the style
 * guide selection has just changed, it returns false so the panel stays open. OnAction then
 * creates the site, copies the chosen files into it, applies the coordinate system and
 * calibration, and saves the coordinate system choices back as defaults for the next run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib.Config;
using System.Globalization;

using Brimeto.Notelib;
using Brimeto.Notelib.Config.Xml;
using Brimeto.Notelib.Units;

using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.DataModel.PointImportExport;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.UI;
using System.IO;
using System.Windows.Forms;
using Brimeto.SCS900.Framework;

/// <summary>
/// A WorkflowStep whose controls are built in OnCreatePanel, checked and turned into parameters in
/// OnValidateData, and applied in OnAction; fields carry state between those three calls.
/// </summary>
class ImportPointsPanel : WorkflowStep
{
    #region Member data
    /// <summary>
    /// Site map file picker; its path becomes OpenWOWorkflowArgs.SiteMapFile during validation.
    /// </summary>
    IGCSelectFileControl m_SiteMapFile;
    /// <summary>
    /// Calibration file picker; checking it clears the coordinate system checkbox, and checking
    /// that checkbox clears this one, so at most one of the two stays selected.
    /// </summary>
    IGCSelectFileControl m_SiteCalFile;
    /// <summary>
    /// Holds the default style guide and the style guides loaded from the project folder; the combo
    /// box items are the objects it returns, which OnValidateData compares by reference.
    /// </summary>
    IStyleGuideManager m_StyleGuideEncapsulator;
    /// <summary>
    /// Style guide whose file extension drives the control point file label and filters and which
    /// is passed to ImportPointsCommand.
    /// </summary>
    StyleGuide m_CurrentStyleGuide;
    /// <summary>
    /// Index returned by AddCheckBox for the control point option, used for every
    /// IsChecked/SetChecked call on m_ControlPtControl.
    /// </summary>
    int m_ControlPointFileOption;
    /// <summary>
    /// Combo index of the Create/Edit Style Guide item; -1 until CreateStyleGuideControl adds it.
    /// </summary>
    int m_NewStyleGuideCmbIndex;
    /// <summary>
    /// Combo index recorded by the last validation that handled a style guide selection; OnAction
    /// compares it with m_NewStyleGuideCmbIndex to tell whether the user asked to create or edit a
    /// style guide.
    /// </summary>
    int m_PreviousCmbIndex;
    /// <summary>
    /// Checkbox group whose single option shows or hides the style guide combo and control point
    /// file picker attached to it.
    /// </summary>
    IGCCheckBoxGroupControl m_ControlPtControl;
    IGCComboBoxControl m_StyleGuideControl;
    IGCSelectFileControl m_ControlPtFile;
    IGCSelectFileControl m_SiteFxlFile;
    IGCCheckBoxGroupControl m_CoordSysControl;
    IGCButtonGroupControl m_CoordSysBtnCtrls;
    /// <summary>
    /// Row placing the coordinate system checkbox on the left and the Coordinate System button on
    /// the right.
    /// </summary>
    IGCCompoundControl m_FixedControl;
    /// <summary>
    /// Despite its name, this row holds the coordinate system group label, not a site map control.
    /// </summary>
    IGCCompoundControl m_SiteMapControl;
    /// <summary>
    /// Despite its name, this row holds the coordinate system zone label.
    /// </summary>
    IGCCompoundControl m_SiteCalControl;
    /// <summary>
    /// Despite its name, this row holds the coordinate system datum label.
    /// </summary>
    IGCCompoundControl m_DocumentControl;
    IGCCompoundControl m_GeoidControl;

    IGCStaticTextControl m_CoordSysGroupLabel;
    IGCStaticTextControl m_CoordSysZoneLabel;
    IGCStaticTextControl m_CoordSysDatumLabel;
    IGCStaticTextControl m_CoordSysGeoidLabel;

    IGCUIFactory m_UIFactory;
    IGCExpandablePanel m_ExpandablePanel;

    /// <summary>
    /// Points read by ImportPointsCommand during validation; OnAction hands them to AddCSVCtrl when
    /// it is not null or empty.
    /// </summary>
    List<CsvLineEntry> m_NewControlPointList ;

    /// <summary>
    /// Set when the style guide selection changes so that the next validation updates the file
    /// control and returns false instead of moving on.
    /// </summary>
    private bool m_ReloadStyleGuides;
    #endregion

    #region Methods
    /// <summary>
    /// Title shown for this step, a fixed localized string.
    /// </summary>
    public override NLSmartString TaskName
    {
        get
        {
            return SCS900Strings.Task_SiteCreationOpts;
        }
    }
    /// <summary>
    /// True while the step was left to create or edit a style guide, as recorded by OnAction;
    /// IsEditingStyleGuideClear returns the opposite for the same argument.
    /// </summary>
    internal bool IsEditingStyleGuideSet()
    {
        return ImportPointsWorkflowArgs.IsEditingStyleGuide.BoolValue;
    }
    internal bool IsEditingStyleGuideClear()
    {
        return !ImportPointsWorkflowArgs.IsEditingStyleGuide.BoolValue;
    }

    /// <summary>
    /// Both combo indices start at -1, meaning nothing has been recorded; OnCreatePanel sets the
    /// create item's index before any validation or action compares them.
    /// </summary>
    public ImportPointsPanel(IWorkflowArgs args)
        :base(args)
    {
        m_PreviousCmbIndex = -1;
        m_NewStyleGuideCmbIndex = -1;
    }

    /// <summary>
    /// Browse handler used for the control point file when the Elteza module is licensed: it first
    /// asks whether to pick a file on the controller or a job from the USB stick.
    /// </summary>
    protected void BrowseImportSource(IGCSelectFileControl pFileCtrl)
    {
        // Choice IDs 1 and 2 are passed explicitly and the returned IDs are compared with ChoiceID
        // below, so the order of AddChoice calls does not matter.
        IGCSimpleChoiceDialog importFileChoiceDialog = GetUIFactory().CreateSimpleChoiceDialog();
        int importFileChoice = importFileChoiceDialog.AddChoice(SCS900Strings.Item_ImportFileOnController, 1);
        int selectJobFromStickChoice = importFileChoiceDialog.AddChoice(SCS900Strings.Item_ImportEltezaJobFromStick, 2);
        DialogResult resultsOfChoice = importFileChoiceDialog.ShowDialog(GetUIFactory().GetActiveForm().WinForm);

        // Cancelling the first dialog does nothing and leaves the file control unchanged.
        if (resultsOfChoice == DialogResult.OK)
        {
            if (importFileChoiceDialog.ChoiceID == importFileChoice)
            {
                //If the user chose 'Import file on controller' simply browse for a file on the controller
                BrowseForPointFile(pFileCtrl);
                return;
            }
            else
            {
                //If not then check to see if the required Elteza directory is available and list the individual jobs.

                //  1. First locate the JOB folder
                String strUSBPath;
                // The manager signals a missing stick with DirectoryNotFoundException and a stick
                // without the job folder with FileNotFoundException; each is shown as its own
                // message and ends the browse.
                try
                {
                    strUSBPath = EltezaDocumentManager.Instance.GetJobPathOnUSBStick();
                }
                catch (DirectoryNotFoundException)
                {
                    ShowErrorMessage(SCS900Strings.Err_InsertStickWithEltezaData);
                    return;
                }
                catch (System.IO.FileNotFoundException)
                {
                    ShowErrorMessage(SCS900Strings.Err_MissingEltezaJobFolderFormat(NLSmartString.FromFixedText(SCS900Strings.EltezaJobStick_DirName)));
                    return;
                }

                //  2. list the individual jobs
                List<string> importFileSelectionList = new List<string>();

                // Only the top level of the job folder is searched; files matching either pattern
                // are gathered into one list.
                string[] files = Directory.GetFiles(strUSBPath, SCS900Strings.Filter_Txt_Files);
                importFileSelectionList.AddRange(files);

                //Collect the .csv files
                files = Directory.GetFiles(strUSBPath, SCS900Strings.Filter_Csv_Files);
                importFileSelectionList.AddRange(files);

                // Sorting gives the user a stable, alphabetical list; since all paths share the
                // same folder, the order follows the file names.
                importFileSelectionList.Sort();

                //If there are no files, show an error message, otherwise populate the dialog
                if (importFileSelectionList.Count == 0)
                {
                    // An empty job folder ends the browse with an error and leaves the control
                    // unchanged.
                    ShowErrorMessage(SCS900Strings.Err_ImportNoPointsFound);
                    return;
                }

                String fileToBrowse;

                //Add the files to the dialog, or if there is only one file, choose that one
                if (importFileSelectionList.Count > 1)
                {
                    // A fresh dialog replaces the source dialog; its choices are bare file names,
                    // with no IDs needed because only the chosen text is read back.
                    importFileChoiceDialog = GetUIFactory().CreateSimpleChoiceDialog();
                    foreach (var eltezaFile in importFileSelectionList)
                    {
                        importFileChoiceDialog.AddChoice(NLSmartString.FromFixedText(Path.GetFileName(eltezaFile)));
                    }

                    // Cancelling the job list calls this method again, so the user goes back to
                    // the source choice rather than out of the browse; each cancel adds one level
                    // of recursion.
                    if (importFileChoiceDialog.ShowDialog(GetUIFactory().GetActiveForm().WinForm) != DialogResult.OK)
                    {
                        BrowseImportSource(pFileCtrl);
                        return;   //The user cancelled, so ask again for the import source.
                    }

                    // The choice holds only the file name, so the stick's job path is joined back
                    // on; for example a choice of pts.csv becomes the job path plus pts.csv.
                    fileToBrowse = Path.Combine(strUSBPath, importFileChoiceDialog.Choice.ToString());
                }
                else
                {
                    // With exactly one file the list dialog is skipped and that file is used
                    // directly.
                    fileToBrowse = importFileSelectionList[0];
                }

                // The result always goes to m_ControlPtFile, whichever control was passed in, and
                // its option is checked so the attached controls are shown.
                m_ControlPtFile.SelectedFilePath = fileToBrowse;
                m_ControlPtControl.SetChecked(m_ControlPointFileOption, true);
            }
        }
    }

    #region methods to browse controller for file
    /// <summary>
    /// Runs the file select workflow for pFileCtrl, remembers the chosen folder, and, when the
    /// chosen file has a given suffix, looks in the same folder for a companion file to fill an
    /// empty control point file.
    /// </summary>
    protected void BrowseForPointFile(IGCSelectFileControl pFileCtrl)
    {
        String sFileName = null;
        String strControlFile = null;
        String strExt;
        // The file select workflow receives its filters, start folder, prompt and verify flags,
        // and initial selection through its Args before it runs.
        IWorkflow FileSelctWF = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_FILE_SELECT);

        FileSelctWF.Args.SetData(BaseWorkflowArgs.FileSelectFilters, pFileCtrl.FilterDescriptions);
        FileSelctWF.Args.SetData(StringXorCodec.ApplyXor("", 58955), pFileCtrl.FilterExtensions);

        // The last folder used is reused as the start folder; if none is stored, browsing starts
        // in the project folder.
        String strInitialDirectory = OpenWOWorkflowArgs.InitialFilePath.StringValue;
        if (string.IsNullOrEmpty(strInitialDirectory))
            strInitialDirectory = AllSiteSettings.ProjectPath;

        FileSelctWF.Args.SetData(BaseWorkflowArgs.FileSelectDirectory, strInitialDirectory);

        FileSelctWF.Args.SetData(BaseWorkflowArgs.FileSelectPrompt, pFileCtrl.PromptOverwriting);
        FileSelctWF.Args.SetData(BaseWorkflowArgs.FileSelectVerify, pFileCtrl.VerifyExisting);

        // add the current selection as the initial selection
        if (!string.IsNullOrEmpty(pFileCtrl.SelectedFilePath))
        {
            FileSelctWF.Args.SetData(BaseWorkflowArgs.FileSelectInitial, pFileCtrl.SelectedFilePath);
        }

        //execute the file browse workflow
        IFeature objFeature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
        // The workflow runs through the feature stored in this step's args, so Feature_Data must
        // already be set when a browse button is pressed.
        objFeature.ExecuteWorkflow(FileSelctWF);

        // The chosen file is read back through the same key used to pass in the initial selection.
        sFileName = (string)FileSelctWF.Args.GetData(BaseWorkflowArgs.FileSelectInitial);

        // An empty result leaves the control's current path untouched.
        if (string.IsNullOrEmpty(sFileName))                        //check sFile for null.
        {
            return;                        //no filename so close dialog
        }
        else
            pFileCtrl.SelectedFilePath = sFileName;

        // The chosen file's folder is stored so the next browse from any control in this step
        // starts there.
        SetParamValue(OpenWOWorkflowArgs.InitialFilePath, NLSmartString.FromFixedText(Path.GetDirectoryName(sFileName)));

        String strDir = Path.GetDirectoryName(sFileName);
        strExt = Path.GetExtension(sFileName);

        // The companion search below runs only for this one suffix, the same suffix OnAction
        // appends to the site name for the coordinate system calibration file.
        if (strExt != StringXorCodec.ApplyXor("", 59238))
            return;

        String[] files = System.IO.Directory.GetFiles(strDir, SCS900Strings.Filter_Txt_Files);//need to get all the .txt files in the directory otherwise an empty array is returned
        if (files == null)
            return;
        if (files.Count() == 0)
            return;

        //This for loop tries to check if it is a Elteza descriptor file.
        bool EltezaDescriptFile = false;
        bool EltezaAssociatedFile = false;
        // Three passes run over the folder's matching files in priority order: a file with the
        // first suffix, then the second, then the third; each pass stops at its first hit, and a
        // later pass runs only if the earlier ones found nothing.
        foreach (var file in files)
        {
            FileInfo fi = new FileInfo(file);

            // The match is done on the lower-cased path, so the suffix test ignores case.
            if (file.ToLower().EndsWith(StringXorCodec.ApplyXor("", 58409)))
            {
                // Stripping two extensions takes off the suffix and one inner extension; for a
                // file named job.x followed by the suffix, the control file becomes job plus the
                // suffix.
                String strEltezaFileNoExt = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(file));
                strControlFile = Path.Combine(fi.DirectoryName, strEltezaFileNoExt + StringXorCodec.ApplyXor("", 58409));
                EltezaDescriptFile = true;
                break;
            }
        }
        // The second pass uses the same two-step stripping as the first, but with the second
        // suffix.
        if (EltezaDescriptFile == false)
            foreach (var file in files)
            {
                FileInfo fi = new FileInfo(file);

                if (file.ToLower().EndsWith(StringXorCodec.ApplyXor("", 63387)))
                {
                    String strEltezaFileNoExt = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(file));
                    strControlFile = Path.Combine(fi.DirectoryName, strEltezaFileNoExt + StringXorCodec.ApplyXor("", 63387));
                    EltezaAssociatedFile = true;
                    break;
                }
            }
        if (EltezaDescriptFile == false && EltezaAssociatedFile == false)
            foreach (var file in files)
            {
                FileInfo fi = new FileInfo(file);

                // The third pass strips only one extension, so the control file name rebuilt here
                // is the matched file's own name.
                if (file.ToLower().EndsWith(StringXorCodec.ApplyXor("", 57439)))
                {
                    String strEltezaFileNoExt = Path.GetFileNameWithoutExtension(file);
                    strControlFile = Path.Combine(fi.DirectoryName, strEltezaFileNoExt + StringXorCodec.ApplyXor("", 57439));
                    EltezaAssociatedFile = true;
                    break;
                }
            }

        // An existing control point file is never overwritten. When pFileCtrl is m_ControlPtFile
        // itself, the path set above makes this return, so only browses from other controls fill
        // it this way.
        if (!string.IsNullOrEmpty(m_ControlPtFile.SelectedFilePath))
            return;

        // If no pass found a file, the control point file stays empty.
        if (string.IsNullOrEmpty(strControlFile))
            return;

        m_ControlPtFile.SelectedFilePath = strControlFile;

        // Update the 'Control points from file' checkbox to the checked state
        m_ControlPtControl.SetChecked(m_ControlPointFileOption, true);
    }
    #endregion

    /// <summary>
    /// Builds the panel in display order: site map, calibration, control point group, the field
    /// data file when licensed, the coordinate system row, and four label rows.
    /// </summary>
    protected override  Boolean OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        // Style guides are created for the work order's coordinate order, so point columns are
        // read in that order.
        m_StyleGuideEncapsulator = new StyleGuideManager((CoordinateOrders)(int)OpenWOWorkflowArgs.CoordinateOrder.IntValue);
        StyleGuideErrors ErrMsg;
        string foldPath = Path.Combine(AllSiteSettings.ProjectPath, StringXorCodec.ApplyXor("", 61377));

        // Style guides are loaded from a folder under the project path; the error output is not
        // checked, so the combo box simply lists whatever loaded.
        m_StyleGuideEncapsulator.LoadStyleGuidesFromFile(foldPath, out ErrMsg);

        // The manager is stored in the step data under a fixed key, so code reading that key can
        // reach the same instance.
        SetData(StringXorCodec.ApplyXor("", 59602), m_StyleGuideEncapsulator);

        m_UIFactory = UIFactory;
        m_ExpandablePanel = panel;
        // Rebuilding the panel forgets any earlier style guide selection, so OnAction cannot see a
        // stale create/edit request.
        m_PreviousCmbIndex = -1;

        // Each saved default that is valid is copied into its matching current coordinate system
        // value, so the panel starts with the choices OnAction saved last time; invalid defaults
        // leave the current values as they are.
        WorkflowArgsQuickModifier ModCSWFArg = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(CoordinateSystemArgs));
        if (((Param)CoordinateSystemArgs.DefaultLastGroupName).IsValid)
            ModCSWFArg.SetValue(CoordinateSystemArgs.LastGroupName, ((Param)CoordinateSystemArgs.DefaultLastGroupName).Value);

        if (((Param)CoordinateSystemArgs.DefaultLastZoneName).IsValid)
            ModCSWFArg.SetValue(CoordinateSystemArgs.LastZoneName, ((Param)CoordinateSystemArgs.DefaultLastZoneName).Value);

        if (((Param)CoordinateSystemArgs.DefaultLastDatumName).IsValid)
            ModCSWFArg.SetValue(CoordinateSystemArgs.LastDatumName, ((Param)CoordinateSystemArgs.DefaultLastDatumName).Value);

        if (((Param)CoordinateSystemArgs.DefaultLastGeoidFileName).IsValid)
            ModCSWFArg.SetValue(CoordinateSystemArgs.LastGeoidFileName, ((Param)CoordinateSystemArgs.DefaultLastGeoidFileName).Value);

        if (((Param)CoordinateSystemArgs.DefaultLastGeoidName).IsValid)
            ModCSWFArg.SetValue(CoordinateSystemArgs.LastGeoidName, ((Param)CoordinateSystemArgs.DefaultLastGeoidName).Value);

        if (((Param)CoordinateSystemArgs.DefaultHasBeenSelected).IsValid)
            ModCSWFArg.SetBoolValue(CoordinateSystemArgs.HasBeenSelected, CoordinateSystemArgs.DefaultHasBeenSelected.BoolValue);
        // Persists the copied values before the controls below read
        // CoordinateSystemArgs.HasBeenSelected and the Last* names.
        ModCSWFArg.QuickSaveSetting();

        // All UI controls are defined here 
        #region CS & SG control config
        m_SiteMapFile = UIFactory.CreateSelectFileControl();
        m_SiteMapFile.ShowCheckBox = true;
        m_SiteMapFile.SetCheckBoxText(SCS900Strings.Task_SelectXFormat(SCS900Strings.Lbl_SiteMap), true);
        m_SiteMapFile.AddFilter(SCS900Strings.Filter_DXFFile, SCS900Strings.Filter_Dxf_Files);
        m_SiteMapFile.VerifyExisting = true;
        // The site map, calibration and field data pickers all use BrowseForPointFile, so any of
        // them can also fill an empty control point file.
        m_SiteMapFile.BrowseHandler += BrowseForPointFile;
        panel.AddControl(m_SiteMapFile);

        //Add the calibration file control
        m_SiteCalFile = UIFactory.CreateSelectFileControl();
        m_SiteCalFile.ShowCheckBox = true;
        m_SiteCalFile.SetCheckBoxText(SCS900Strings.Task_SelectXFormat(SCS900Strings.Lbl_CalibFile), true);
        m_SiteCalFile.AddFilter(SCS900Strings.Lbl_CalibDCFile, SCS900Strings.Filter_Dc_File);
        m_SiteCalFile.VerifyExisting = true;
        m_SiteCalFile.BrowseHandler += BrowseForPointFile;
        // ItemHandler fires when the calibration checkbox is clicked and keeps it exclusive with
        // the coordinate system checkbox.
        m_SiteCalFile.ItemHandler += OnCalibrationItemClicked;
        panel.AddControl(m_SiteCalFile);

        // Called with false, so a saved style guide name is not selected here; the control point
        // option is checked only when IsEditingStyleGuide is set.
        CreateStyleGuideControl(false);
        // Only the checkbox group is added to the panel; the combo and file picker show through
        // AttachControls.
        panel.AddControl(m_ControlPtControl);

        m_SiteFxlFile = UIFactory.CreateSelectFileControl();
        m_SiteFxlFile.ShowCheckBox = true;
        m_SiteFxlFile.SetCheckBoxText(SCS900Strings.Task_SelectXFormat(SCS900Strings.Lbl_FxlFile), true);
        m_SiteFxlFile.AddFilter(SCS900Strings.Lbl_FxlFile, StringXorCodec.ApplyXor("", 58302));
        m_SiteFxlFile.VerifyExisting = true;
        // The field data file defaults to a fixed file name in the executable's folder.
        m_SiteFxlFile.SelectedFilePath = Path.Combine(NLHelpers.GetExecutableFolder(), StringXorCodec.ApplyXor("", 60448));
        m_SiteFxlFile.BrowseHandler += BrowseForPointFile;

        //Only show the field data file control when licensed for measuring.
        if(GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.AdvancedMeasurement) ||
           GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Measure))
            panel.AddControl(m_SiteFxlFile);

        m_CoordSysControl = UIFactory.CreateCheckBoxGroupControl();
        m_CoordSysControl.AddCheckBox(SCS900Strings.ValueLabelFormat(SCS900Strings.Item_SelectFromCSD));
        // The checkbox starts checked only if a coordinate system was marked as selected, which
        // the restored default may have set.
        m_CoordSysControl.SetChecked(0, CoordinateSystemArgs.HasBeenSelected.BoolValue);
        m_CoordSysControl.ItemClick += OnCoordinateSystemCheckChanged;

        m_CoordSysBtnCtrls = UIFactory.CreateButtonGroupControl();
        m_CoordSysBtnCtrls.AddButton(SCS900Strings.Btn_CoordinateSystem, BtnChangeCS_Click);
        // The Coordinate System button is usable only while the checkbox is checked, and the check
        // handler keeps the two in step.
        m_CoordSysBtnCtrls.EnableButton(0, m_CoordSysControl.IsChecked(0));

        m_FixedControl = UIFactory.CreateCompoundControl();
        m_FixedControl.AddLeftControl(m_CoordSysControl);
        m_FixedControl.AddRightControl(m_CoordSysBtnCtrls);
        panel.AddControl(m_FixedControl);

        // Each row is created with empty text; ResetCoordSysLabels fills it or hides it.
        m_SiteMapControl = base.CreateLabeledTextControl(SCS900Strings.Lbl_CoordSysGroup, NLSmartString.Empty, out m_CoordSysGroupLabel);
        m_SiteCalControl = base.CreateLabeledTextControl(SCS900Strings.Lbl_CoordSysZone, NLSmartString.Empty, out m_CoordSysZoneLabel);
        m_DocumentControl = base.CreateLabeledTextControl(SCS900Strings.Lbl_Datum, NLSmartString.Empty, out m_CoordSysDatumLabel);
        m_GeoidControl = base.CreateLabeledTextControl(SCS900Strings.Lbl_CoordSysGeoid, NLSmartString.Empty, out m_CoordSysGeoidLabel);

        panel.AddControl(m_SiteMapControl);
        panel.AddControl(m_SiteCalControl);
        panel.AddControl(m_DocumentControl);
        panel.AddControl(m_GeoidControl);

        // Must run after all four label rows and the checkbox exist, since it reads the checkbox
        // and writes every row.
        ResetCoordSysLabels();
        #endregion

        // Always reports success.
        return true;
    }

    /// <summary>
    /// Called when the user selects an item in the style guide combo box
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RebuildStyleGuide(Object sender, EventArgs e)
    {
        // OnValidateData reads this flag, updates the file control for the new style guide, and
        // returns false so the panel stays open.
        m_ReloadStyleGuides = true;
        SendOKEvent();
    }

    /// <summary>
    /// Builds the control point checkbox with its attached style guide combo and file picker. The
    /// combo order is fixed: the Create/Edit item, then the default style guide, then each loaded
    /// style guide.
    /// </summary>
    private void CreateStyleGuideControl( bool editingStyleGuide )
    {
        m_ControlPtControl = m_UIFactory.CreateCheckBoxGroupControl();
        m_ControlPointFileOption = m_ControlPtControl.AddCheckBox(SCS900Strings.Task_SelectXFormat(SCS900Strings.Lbl_ControlPointFile));
        // editingStyleGuide decides the initial check state; the IsEditingStyleGuide argument
        // below can still check it.
        m_ControlPtControl.SetChecked(m_ControlPointFileOption, editingStyleGuide);

        m_StyleGuideControl = m_UIFactory.CreateComboBoxControl();
        m_StyleGuideControl.LabelText = SCS900Strings.Lbl_StyleGuide;
        m_StyleGuideControl.FavoriteEnabled = true;
        m_StyleGuideControl.LinkEnabled = true;

        // The handler is attached before any item is added or selected.
        m_StyleGuideControl.OnSelectedItemChanged += RebuildStyleGuide;

        m_NewStyleGuideCmbIndex = m_StyleGuideControl.AddItem(SCS900Strings.Item_CreateEditStyleGuide, true, true, true);
        m_StyleGuideControl.AddItem(m_StyleGuideEncapsulator.SCS900DefaultStyleGuide, true, false);
        // Index 1 is the default style guide, added just above, so it is selected unless a saved
        // style guide replaces it below.
        m_StyleGuideControl.SelectedIndex = 1;
        m_CurrentStyleGuide = m_StyleGuideEncapsulator.SCS900DefaultStyleGuide;

        foreach (StyleGuide styleGuide in m_StyleGuideEncapsulator.StyleGuides)
        {
            m_StyleGuideControl.AddItem(styleGuide);

            // The saved name selects its style guide only when editingStyleGuide is true;
            // otherwise the default stays selected.
            if (styleGuide.Name == ImportPointsWorkflowArgs.SelectedStyleGuideName.StringValue)
            {
                if (editingStyleGuide)
                {
                    m_CurrentStyleGuide = styleGuide;
                    m_StyleGuideControl.SelectedItem = m_CurrentStyleGuide;
                }
            }
        }

        // Returning from style guide editing checks the control point option again and reselects
        // the current style guide; the argument is reset so this happens only once.
        if (ImportPointsWorkflowArgs.IsEditingStyleGuide.BoolValue)
        {
            ResetParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuide);
            m_ControlPtControl.SetChecked(m_ControlPointFileOption, true);
            m_StyleGuideControl.SelectedItem = m_CurrentStyleGuide;
        }

        m_ControlPtFile = m_UIFactory.CreateSelectFileControl();
        // The label shows a sample name built from the style guide's extension, for example
        // SCS900_Import.csv for an extension of csv.
        m_ControlPtFile.LabelText = SCS900Strings.Lbl_FileNameWithExtensionFormat(NLFixedTextSmartString.ConvertFixedText("SCS900_Import." + m_CurrentStyleGuide.FileExtension));
        // The first filter is built from the current style guide's extension; the second accepts
        // all data files.
        m_ControlPtFile.AddFilter(SCS900Strings.Filter_XFileTypeFormat(NLFixedTextSmartString.ConvertFixedText(m_CurrentStyleGuide.FileExtension)), SCS900Strings.Filter_Salesfiles + m_CurrentStyleGuide.FileExtension);
        m_ControlPtFile.AddFilter(SCS900Strings.Filter_All_Files, SCS900Strings.Filter_AllData_Files);
        m_ControlPtFile.VerifyExisting = true;

        // With the Elteza module licensed, browsing first offers the USB stick job list; otherwise
        // it goes straight to the controller file browse.
        if (m_UIFactory.Application.VerifyLicensedForModule(SCS900AppModules.Elteza))
            m_ControlPtFile.BrowseHandler += BrowseImportSource;
        else
            m_ControlPtFile.BrowseHandler += BrowseForPointFile;

        // The combo and file picker are shown only while the control point option is checked.
        m_ControlPtControl.AttachControls(m_ControlPointFileOption, new IGCUIControl[] { m_StyleGuideControl, m_ControlPtFile });
    }

    /// <summary>
    /// Rebuilds the label and filters for m_CurrentStyleGuide after the style guide changes; it
    /// must be called after m_CurrentStyleGuide is updated.
    /// </summary>
    private void OnImportPointsFileChanged()
    {
        m_ControlPtFile.LabelText = SCS900Strings.Lbl_FileNameWithExtensionFormat(NLFixedTextSmartString.ConvertFixedText("SCS900_Import." + m_CurrentStyleGuide.FileExtension));
        // Clearing first keeps filters from the previous style guide from piling up.
        m_ControlPtFile.ClearFilters();
        m_ControlPtFile.AddFilter(SCS900Strings.Filter_XFileTypeFormat(NLFixedTextSmartString.ConvertFixedText(m_CurrentStyleGuide.FileExtension)), SCS900Strings.Filter_Salesfiles + m_CurrentStyleGuide.FileExtension);
        m_ControlPtFile.AddFilter(SCS900Strings.Filter_All_Files, SCS900Strings.Filter_AllData_Files);
    }

    /// <summary>
    /// Shows a coordinate system row with the given text, or hides it when the text is empty.
    /// </summary>
    private void SetCoordSysLabel(IGCCompoundControl pControl, IGCStaticTextControl pStaticText, NLSmartString TextStr)
    {
        bool TextStrHasText = NLSmartString.HasText(TextStr);
        if (TextStrHasText)
        {
            pStaticText.StaticText = TextStr;
            pControl.Visible = true;
            // Setting VisibleInLayout along with Visible makes a hidden row take no space in the
            // panel layout.
            pControl.VisibleInLayout = true;
        }
        else
        {
            pControl.Visible = false;
            pControl.VisibleInLayout = false;
        }
    }

    /// <summary>
    /// The labels show the stored coordinate system only when one has been selected and the
    /// checkbox is checked; in every other case all four rows are hidden.
    /// </summary>
    private void ResetCoordSysLabels()
    {
        if (CoordinateSystemArgs.HasBeenSelected.BoolValue && m_CoordSysControl.IsChecked(0))
        {
            SetCoordSysLabel(m_SiteMapControl, m_CoordSysGroupLabel, ((Param)CoordinateSystemArgs.LastGroupName).Value);
            SetCoordSysLabel(m_SiteCalControl, m_CoordSysZoneLabel, ((Param)CoordinateSystemArgs.LastZoneName).Value);
            SetCoordSysLabel(m_DocumentControl, m_CoordSysDatumLabel, ((Param)CoordinateSystemArgs.LastDatumName).Value);
            SetCoordSysLabel(m_GeoidControl, m_CoordSysGeoidLabel, ((Param)CoordinateSystemArgs.LastGeoidName).Value);
        }
        else
        {
            SetCoordSysLabel(m_SiteMapControl, m_CoordSysGroupLabel, NLSmartString.Empty);
            SetCoordSysLabel(m_SiteCalControl, m_CoordSysZoneLabel, NLSmartString.Empty);
            SetCoordSysLabel(m_DocumentControl, m_CoordSysDatumLabel, NLSmartString.Empty);
            SetCoordSysLabel(m_GeoidControl, m_CoordSysGeoidLabel, NLSmartString.Empty);
        }
        // The panel layout is refreshed so rows that were hidden or shown take effect.
        RefreshPanelDisplay();
    }

    /// <summary>
    /// Returns false to keep the panel open, either with errorMsg set or, after a style guide
    /// change, with errorMsg null. On success every file choice is written to or cleared from the
    /// workflow arguments.
    /// </summary>
    protected override Boolean OnValidateData(out NLSmartString errorMsg)
    {
        ImportPointsCommand ImportCommand;

        // Stays null on the style guide paths, so a false return there shows no message.
        errorMsg = null;

        #region check the styleguide selection
        if (m_ControlPtControl.IsChecked(m_ControlPointFileOption))
        {
            // Choosing Create/Edit passes validation at once and records the index, so OnAction
            // sees the request and returns before any site is created.
            if (m_StyleGuideControl.SelectedIndex == m_NewStyleGuideCmbIndex)
            {
                //the 'Create/Edit Style Guide' item is selected in the combo box
                m_PreviousCmbIndex = m_StyleGuideControl.SelectedIndex;
                m_ReloadStyleGuides = false;
                return true;
            }

            // The reload branch runs only once per selection change and always returns false, so
            // the user sees the updated file control before moving on.
            if (m_ReloadStyleGuides)
            {
                //the user selected a style guide in the combo box, so update the file control
                m_PreviousCmbIndex = m_StyleGuideControl.SelectedIndex;

                // The default style guide is matched by reference, and choosing it does not change
                // the saved SelectedStyleGuideName.
                if (m_StyleGuideControl.SelectedItem == m_StyleGuideEncapsulator.SCS900DefaultStyleGuide)
                {
                    m_CurrentStyleGuide = m_StyleGuideEncapsulator.SCS900DefaultStyleGuide;
                }
                else
                {
                    foreach (StyleGuide styleGuide in m_StyleGuideEncapsulator.StyleGuides)
                    {
                        if (styleGuide == m_StyleGuideControl.SelectedItem)
                        {
                            m_CurrentStyleGuide = styleGuide;
                            // Only a loaded style guide is saved by name, so
                            // CreateStyleGuideControl can find it again when editing.
                            SetParamValue(ImportPointsWorkflowArgs.SelectedStyleGuideName, m_CurrentStyleGuide.ToSmartString());
                            break;
                        }
                    }
                }

                // Cleared before returning, so the next OK press runs the full validation below.
                m_ReloadStyleGuides = false;
                OnImportPointsFileChanged();
                RefreshPanelDisplay();
                return false;
            }
        }
        #endregion

        #region check that every checked file control has a file
        // Any checked file control with an empty path stops validation with one shared message.
        if ((m_SiteMapFile.IsChecked() && m_SiteMapFile.SelectedFilePath.Length == 0) ||
            (m_SiteCalFile.IsChecked() && m_SiteCalFile.SelectedFilePath.Length == 0) ||
            (m_ControlPtFile.IsChecked() && m_ControlPtFile.SelectedFilePath.Length == 0) ||
            (m_SiteFxlFile.IsChecked() && m_SiteFxlFile.SelectedFilePath.Length == 0))
        {
            errorMsg = SCS900Strings.Err_NoFileSelected;
            return false;
        }
        #endregion

        #region check site map file
        // Unchecked controls reset their argument, so OnAction's IsValid checks copy only the
        // files that are selected now.
        if (m_SiteMapFile.IsChecked() == true && (m_SiteMapFile.SelectedFilePath.Length) > 0)
        {
            SetParamValue(OpenWOWorkflowArgs.SiteMapFile, NLSmartString.FromFixedText(m_SiteMapFile.SelectedFilePath));
        }
        else
        {
            ResetParamValue(OpenWOWorkflowArgs.SiteMapFile);
        }
        #endregion

        #region assign calibration file pathes
        // Besides the calibration file itself, the first matching calibration file and the first
        // .ini-pattern file in the same folder are also passed on, taking the first match in
        // whatever order GetFiles returns.
        if (m_SiteCalFile.IsChecked() == true && (m_SiteCalFile.SelectedFilePath.Length) > 0)
        {
            SetParamValue(OpenWOWorkflowArgs.SiteCalibrationFile, NLSmartString.FromFixedText(m_SiteCalFile.SelectedFilePath));

            string[] files;
            string strDir = Path.GetDirectoryName(m_SiteCalFile.SelectedFilePath);

            // If no matching file exists, SiteCalFile keeps any value it had before.
            files = System.IO.Directory.GetFiles(strDir, SCS900Strings.Filter_Calib_Files);
            if (files.Count() > 0)
            {
                String strCalTextFile = files[0];
                SetParamValue(OpenWOWorkflowArgs.SiteCalFile, NLSmartString.FromFixedText(strCalTextFile));
            }

            //identify the site .ini file path to pass for the import process
            files = System.IO.Directory.GetFiles(strDir, SCS900Strings.Filter_Ini_Files);
            if (files.Count() > 0)
            {
                String strSiteIniFile = files[0];
                SetParamValue(OpenWOWorkflowArgs.SiteIniFile, NLSmartString.FromFixedText(strSiteIniFile));
            }
        }
        else
        {
            ResetParamValue(OpenWOWorkflowArgs.SiteCalibrationFile);
            ResetParamValue(OpenWOWorkflowArgs.SiteCalFile);
            ResetParamValue(OpenWOWorkflowArgs.SiteIniFile);
        }
        #endregion

        #region check control point file

        //  Assign the control pt file path.
        if (m_ControlPtControl.IsChecked(m_ControlPointFileOption) == true && (m_ControlPtFile.SelectedFilePath.Length) > 0)
        {
            // The path is stored first because ImportPointsCommand reads it back from the
            // argument.
            SetParamValue(OpenWOWorkflowArgs.SiteControlPtFile, NLSmartString.FromFixedText(m_ControlPtFile.SelectedFilePath));

            // The import runs here, not in OnAction, so a file that fails to parse keeps the panel
            // open.
            ImportCommand = new ImportPointsCommand(this, OpenWOWorkflowArgs.SiteControlPtFile.StringValue, m_CurrentStyleGuide, false);
            RunCommandUntilFinish(ImportCommand);
            // A failed import returns false with errorMsg null; any message comes from the
            // command.
            if (!ImportCommand.IsSuccess)
            {
                return false;         // abort get out.
            }
            // The parsed lines are kept for OnAction, which writes or copies them into the new
            // site.
            m_NewControlPointList = ImportCommand.lines;
        }
        else
        {
            // An unchecked control point option clears the path, so OnAction skips the import.
            ResetParamValue(OpenWOWorkflowArgs.SiteControlPtFile);
        }
        #endregion

        #region check fxl file
        if (m_SiteFxlFile.IsChecked() == true && (m_SiteFxlFile.SelectedFilePath.Length) > 0)
        {
            SetParamValue(OpenWOWorkflowArgs.SiteFxlFile, NLSmartString.FromFixedText(m_SiteFxlFile.SelectedFilePath));
        }
        else
        {
            ResetParamValue(OpenWOWorkflowArgs.SiteFxlFile);
        }
        #endregion

        #region check that coor system group has been selected before leaving this config panel
        // A checked coordinate system needs a group name; the engine is then set up and asked to
        // preselect the stored group, zone, datum and geoid, and its error text is returned on
        // failure.
        if (m_CoordSysControl.IsChecked(0))
        {
            if (CoordinateSystemArgs.LastGroupName.StringValue.Length == 0)
            {
                errorMsg = SCS900Strings.Err_NeedToSelectCSFormat(SCS900Strings.Btn_CoordinateSystem);
                return false;
            }

            // The projection engine is initialized and the coordinate system database opened
            // before preselection, because PreSelectGroupAndZone works on that loaded data.
            SCS900ShapeObjectDB.Instance.GetProjectionEngine().Initialize();

            OpenCsdCommand openCsd = new OpenCsdCommand(this);
            RunCommandUntilFinish(openCsd);

            if (!SCS900ShapeObjectDB.Instance.GetProjectionEngine().PreSelectGroupAndZone(CoordinateSystemArgs.LastGroupName.StringValue,
                CoordinateSystemArgs.LastZoneName.StringValue,
                CoordinateSystemArgs.LastDatumName.StringValue,
                CoordinateSystemArgs.LastGeoidName.StringValue, out errorMsg))
                return false;
        }
        #endregion

        // Reached only when all checks passed and every argument was written.
        return true;        //pass this verification
    }

    /// <summary>
    /// Runs the change coordinate system workflow and then redraws the label rows from whatever
    /// coordinate system values it left.
    /// </summary>
    protected void RunCoordinateSystemSetup()
    {
        IWorkflow wf;

        // The engine is initialized before the workflow runs, just as OnValidateData does before
        // preselection.
        SCS900ShapeObjectDB.Instance.GetProjectionEngine().Initialize();

        wf = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_CHANGE_CS);
        // The flag is passed under a fixed string key in the workflow's args.
        wf.Args.SetData("SCS900_CS_AUTOMATIC", true);

        ExecuteWorkflow(wf);

        ResetCoordSysLabels();
    }

    /// <summary>
    /// Keeps the Coordinate System button and label rows in step with the checkbox, and clears the
    /// calibration file when the checkbox is checked.
    /// </summary>
    protected void OnCoordinateSystemCheckChanged(Int32 index)
    {
        bool enable = m_CoordSysControl.IsChecked(0);  //it should be the first check box

        if (enable)
        {
            // Choosing a coordinate system unchecks the calibration file, which is the other half
            // of the exclusion in OnCalibrationItemClicked.
            m_SiteCalFile.SetCheck(false);
            m_CoordSysBtnCtrls.EnableButton(0, true);
        }
        else
        {
            m_CoordSysBtnCtrls.EnableButton(0, false);
        }
        ResetCoordSysLabels();
    }

    /// <summary>
    /// Checking the calibration file unchecks the coordinate system and disables its button;
    /// unchecking it changes nothing else.
    /// </summary>
    protected void OnCalibrationItemClicked(Int32 index)
    {
        bool enable = m_SiteCalFile.IsChecked();
        if (enable)
        {
            //  If the site cal file is selected, then de-select the coordinate system selection.
            m_CoordSysControl.SetChecked(0, false);
            // The label rows are not redrawn here.
            m_CoordSysBtnCtrls.EnableButton(0, false);
        }
    }

    /// <summary>
    /// Returns true without creating a site when the Create/Edit Style Guide item was chosen;
    /// otherwise it checks the coordinate system, creates the site, copies the chosen files and
    /// saves the coordinate system defaults.
    /// </summary>
    protected override Boolean OnAction()
    {
        bool editingStyleGuide = m_ControlPtControl.IsChecked(m_ControlPointFileOption);
        if (editingStyleGuide)
        {
            // IsEditingStyleGuide records whether the last handled selection was the Create/Edit
            // item; CreateStyleGuideControl reads and clears it when the panel is rebuilt.
            SetBoolParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuide, m_NewStyleGuideCmbIndex == m_PreviousCmbIndex);
            if (m_PreviousCmbIndex == m_NewStyleGuideCmbIndex)
                return true;
        }
        else
        {
            ResetParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuide);
        }

        // Unlike the preselection in validation, SelectGroupAndZone applies the stored coordinate
        // system, and a failure shows the engine's message and stops the action.
        if (m_CoordSysControl.IsChecked(0))
        {
            if (!CoordinateSystemArgs.HasBeenSelected.BoolValue)
            {
                ShowErrorMessage(SCS900Strings.Err_NeedToSelectCSFormat(SCS900Strings.Btn_CoordinateSystem));
                return false;
            }

            NLSmartString errorMsg;
            if (!SCS900ShapeObjectDB.Instance.GetProjectionEngine().SelectGroupAndZone(CoordinateSystemArgs.LastGroupName.StringValue,
                    CoordinateSystemArgs.LastZoneName.StringValue,
                    CoordinateSystemArgs.LastDatumName.StringValue,
                    CoordinateSystemArgs.LastGeoidName.StringValue, out errorMsg))
            {
                ShowErrorMessage(errorMsg);
                return false;
            }
        }

        #region create the new site
        // The site is created from the NewSite name and its folder path is returned; every file
        // copy below targets that folder.
        string sitePath = SCS900Project.GetProject(Project).CreateSite(OpenWOWorkflowArgs.NewSite.StringValue);

        // The new site becomes the selected site; the later SetSiteName call and the calibration
        // file name both use this value.
        SetParamValue(OpenWOWorkflowArgs.SelectedSite, OpenWOWorkflowArgs.NewSite.Value);

        // Unit, coordinate order and format settings are saved into the new site's settings under
        // the site name.
        SiteSettings.SaveSiteSettings(OpenWOWorkflowArgs.NewSite.StringValue, new Param[]
        {
            OpenWOWorkflowArgs.SurveyUnit,
            OpenWOWorkflowArgs.AngleUnit,
            OpenWOWorkflowArgs.CoordinateOrder,
            OpenWOWorkflowArgs.GridCoord,
            OpenWOWorkflowArgs.AzimuthFormat,
            OpenWOWorkflowArgs.StationFormat
        });
        #endregion

        #region copy the selected files to the new site
        // Each copy keeps the source file name; File.Copy without overwrite throws if the target
        // already exists in the new site.
        if (OpenWOWorkflowArgs.SiteMapFile.IsValid)
        {
            File.Copy(OpenWOWorkflowArgs.SiteMapFile.StringValue, Path.Combine(sitePath, Path.GetFileName(OpenWOWorkflowArgs.SiteMapFile.StringValue)));
        }

        // These hold what is read from the calibration folder's settings, so it can be written
        // after the current site has been switched below.
        string SiteCalibrationPoints = string.Empty;
        IEnumerable<KeyValuePair<string, object>> calibrationSection = null;
        bool calibrationSettingsRead = false;

        if (OpenWOWorkflowArgs.SiteCalibrationFile.IsValid)
        {
            File.Copy(OpenWOWorkflowArgs.SiteCalibrationFile.StringValue, Path.Combine(sitePath, Path.GetFileName(OpenWOWorkflowArgs.SiteCalibrationFile.StringValue)));

            if (OpenWOWorkflowArgs.SiteCalFile.IsValid)
                File.Copy(OpenWOWorkflowArgs.SiteCalFile.StringValue, Path.Combine(sitePath, Path.GetFileName(OpenWOWorkflowArgs.SiteCalFile.StringValue)));

            if (OpenWOWorkflowArgs.SiteIniFile.IsValid)
                File.Copy(OpenWOWorkflowArgs.SiteIniFile.StringValue, Path.Combine(sitePath, Path.GetFileName(OpenWOWorkflowArgs.SiteIniFile.StringValue)));

            String strDir = Path.GetDirectoryName(OpenWOWorkflowArgs.SiteCalibrationFile.StringValue);

            // A settings object is pointed at the calibration file's folder to read values from
            // that folder's settings.
            SiteSettings calibrationSettings = new SiteSettings(null);
            calibrationSettings.SetSiteName(strDir);
            if (calibrationSettings.IsValid)
            {
                // The calibration points string is read only when the folder's settings are valid;
                // calibrationSettingsRead records that.
                calibrationSettings.ReadSetting(StringXorCodec.ApplyXor("", 59255), StringXorCodec.ApplyXor("", 63024), ref SiteCalibrationPoints);
                calibrationSettingsRead = true;

                // The extra settings section is read only with the Elteza module licensed; it is
                // saved into the new site further down.
                if (GetUIFactory().Application.VerifyLicensedForModule(SCS900AppModules.Elteza))
                    calibrationSection = calibrationSettings.ReadSettingsBySection(StringXorCodec.ApplyXor("", 60564));
            }
        }

        //Only if the user has selected a control point file we assign the list of points to import.
        if (OpenWOWorkflowArgs.SiteControlPtFile.IsValid)
        {
            // The copy or conversion into the site folder is done by AddCSVCtrl; an empty point
            // list skips it entirely.
            if (m_NewControlPointList != null && m_NewControlPointList.Count > 0)
                AddCSVCtrl(sitePath, OpenWOWorkflowArgs.SiteControlPtFile.StringValue, m_NewControlPointList);  //this function will copy it to the destination
        }

        if (OpenWOWorkflowArgs.SiteFxlFile.IsValid)
        {
            File.Copy(OpenWOWorkflowArgs.SiteFxlFile.StringValue, Path.Combine(sitePath, Path.GetFileName(OpenWOWorkflowArgs.SiteFxlFile.StringValue)));
        }
        #endregion

        // The one-run arguments are cleared so the next new site does not reuse these files.
        ResetParamValue(OpenWOWorkflowArgs.NewSite);

        ResetParamValue(OpenWOWorkflowArgs.SiteMapFile);
        ResetParamValue(OpenWOWorkflowArgs.SiteControlPtFile);
        ResetParamValue(OpenWOWorkflowArgs.SiteControlPtFile);
        ResetParamValue(OpenWOWorkflowArgs.SiteFxlFile);
        ResetParamValue(OpenWOWorkflowArgs.ShowDesignUnitWarning);

        // From here on, SiteSettings.Instance refers to the new site, so the calls below write
        // into it.
        SiteSettings.Instance.SetSiteName(OpenWOWorkflowArgs.SelectedSite.StringValue);

        // The section read from the calibration folder is saved only now, after the switch, so it
        // lands in the new site's settings.
        if (calibrationSettingsRead && calibrationSection != null)
            SiteSettings.Instance.SaveSectionToCurrentSite(StringXorCodec.ApplyXor("", 60564), calibrationSection);

        // Reloads the selected work order parameter from the now-current site's settings.
        WorkflowManager.Instance.ReloadParams(SiteSettings.Instance, new Param[] { OpenWOWorkflowArgs.SelectedWorkOrder });

        if ((m_CoordSysControl.IsChecked(0)) == true)
        {
            // With a coordinate system chosen, the engine's calibration is written to a file named
            // after the selected site plus a fixed suffix, inside the new site's folder.
            string csName = string.Concat(OpenWOWorkflowArgs.SelectedSite.Value, StringXorCodec.ApplyXor("", 59238));
            string filename = Path.Combine(SiteSettings.Instance.FilePath, csName);
            SCS900ShapeObjectDB.Instance.GetProjectionEngine().WriteCalibrationToDC(filename);
        }

        // Calibration points from the calibration folder's settings are passed on only when some
        // were read.
        if (calibrationSettingsRead)
        {
            if (SiteCalibrationPoints.Length > 0)
            {
                WorkflowArgsQuickModifier ModCalFileName = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(CalibrationArgs));
                ModCalFileName.SetValue(CalibrationArgs.CalibrationPoints, NLSmartString.FromFixedText(SiteCalibrationPoints));
            }
        }

        #region SET THE ARGUMENT FOR ATMOSPHERIC CORRECTION SYSTEM
        // Atmospheric corrections are marked as not set for the new site.
        WorkflowArgsQuickModifier ModAtCorrectArg = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(AtmosphericCorrectionsArgs));
        ModAtCorrectArg.SetBoolValue(AtmosphericCorrectionsArgs.CorrectionOptionSet, false);
        #endregion

        #region SET THE ARGUMENT FOR SELECTED COORDINATE SYSTEM
        // The current coordinate system choices are saved as the defaults that OnCreatePanel
        // copies back on the next run.
        WorkflowArgsQuickModifier ModCSWFArg = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(CoordinateSystemArgs));
        ModCSWFArg.SetBoolValue(CoordinateSystemArgs.HasBeenSelected, m_CoordSysControl.IsChecked(0));
        // Each Default* value mirrors its Last* value, so the next panel starts with this site's
        // coordinate system.
        ModCSWFArg.SetValue(CoordinateSystemArgs.DefaultLastGroupName, ((Param)CoordinateSystemArgs.LastGroupName).Value);
        ModCSWFArg.SetValue(CoordinateSystemArgs.DefaultLastZoneName, ((Param)CoordinateSystemArgs.LastZoneName).Value);
        ModCSWFArg.SetValue(CoordinateSystemArgs.DefaultLastDatumName, ((Param)CoordinateSystemArgs.LastDatumName).Value);
        ModCSWFArg.SetValue(CoordinateSystemArgs.DefaultLastGeoidFileName, ((Param)CoordinateSystemArgs.LastGeoidFileName).Value);
        ModCSWFArg.SetValue(CoordinateSystemArgs.DefaultLastGeoidName, ((Param)CoordinateSystemArgs.LastGeoidName).Value);
        //the same args with different names, so save current with both names
        ModCSWFArg.SetBoolValue(CoordinateSystemArgs.DefaultHasBeenSelected, CoordinateSystemArgs.HasBeenSelected.BoolValue);
        #endregion

        // In this build, report resources are copied into the new site; French display uses its
        // own source folder and every other language uses a second fixed folder.
        if (GCDocumentManager.Instance.IsBNABuild)
        {
            String Source;
            if ((GetUIFactory().Application.LanguageController.ActiveDisplayLanguage.CultureName) == "fr-FR")
            {
                Source = GetUIFactory().Application.ProgramPath + "ReportResources\\fr\\";
            }
            else
            {
                Source = GetUIFactory().Application.ProgramPath + StringXorCodec.ApplyXor("", 59106);
            }

            // The folder suffix is joined to the site path by plain concatenation, not
            // Path.Combine.
            String Destination = sitePath + StringXorCodec.ApplyXor("", 61951);

            // Any exception while copying resources is caught and ignored, so site creation still
            // ends with success.
            try
            {
                // No copy happens if the source folder is missing; the destination is created when
                // needed.
                if (Directory.Exists(Source))
                {
                    if (!Directory.Exists(Destination))
                    {       //Create directory if it does not exist
                        Directory.CreateDirectory(Destination);
                    }
                    String[] Files = Directory.GetFiles(Source);
                    foreach (String sourceFile in Files)
                    {
                        // Overwrite is true, so files already in the destination are replaced.
                        File.Copy(sourceFile, Path.Combine(Destination, Path.GetFileName(sourceFile)), true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        //Reset the Workflow arg indicating a new site is no longer being created.
        SetBoolParamValue(OpenWOWorkflowArgs.IsCreatingNewSite, false);
        // The site is finished and IsCreatingNewSite has been cleared just above.
        return true;
    }

    /// <summary>
    /// Puts the control points into the site folder. Files from the Elteza job folder are converted
    /// by the manager, files with either suffix are copied as they are, and any other file is
    /// rewritten from pLineList into a new control file.
    /// </summary>
    private void AddCSVCtrl(String path, String fileName, List<CsvLineEntry> pLineList)
    {
        String folderSeparator = StringXorCodec.ApplyXor("", 58255);
        // The path is lower-cased with the current culture and the folder name with the invariant
        // culture, then checked for that folder name with a separator on both sides.
        bool isInJobFolder = fileName.ToLower(System.Globalization.CultureInfo.CurrentCulture).Contains(folderSeparator + SCS900Strings.EltezaJobStick_DirName.ToLower(System.Globalization.CultureInfo.InvariantCulture) + folderSeparator);
        bool lastdotendswithcsv, lastdotendswithtxt;

        String convertedFile;
        CsvDocument tmpCsvDoc;
        WritePointsCommand writePoints;

        if (isInJobFolder)
        {
            try
            {
                // Each known parse failure is shown as its own message; the method returns either
                // way, so OnAction goes on with the site.
                EltezaDocumentManager.Instance.ConvertAndCopyCsvToNewSite(path, fileName, GetUIFactory(), (CoordinateOrders)(int)OpenWOWorkflowArgs.CoordinateOrder.IntValue);
            }
            catch (FormatException)
            {
                ShowErrorMessage(SCS900Strings.Err_ControlPtDataNotFormattedOK);
            }
            catch (OverflowException)
            {
                ShowErrorMessage(SCS900Strings.Err_ControlPtNumberNotValid);
            }
            catch (MissingFieldException)
            {
                ShowErrorMessage(SCS900Strings.Err_ImportRequiredFieldMissingData);
            }
            catch (NotSupportedException)
            {
                ShowErrorMessage(SCS900Strings.Err_ImportCouldNotDetectFormat);
            }
            return;
        }

        // Both suffix tests work on the lower-cased file name, so case is ignored.
        lastdotendswithcsv = fileName.ToLower().EndsWith(StringXorCodec.ApplyXor("", 63387));
        lastdotendswithtxt = fileName.ToLower().EndsWith(StringXorCodec.ApplyXor("", 58409));

        if (lastdotendswithcsv || lastdotendswithtxt)  //Copy the file as it is
        {
            // Matching files are copied without overwrite under their own name; pLineList is not
            // used on this path.
            System.IO.File.Copy(fileName, System.IO.Path.Combine(path, System.IO.Path.GetFileName(fileName)));
            return;
        }

        //Write the imported points into a new control file in the site folder.
        convertedFile = System.IO.Path.Combine(path, System.IO.Path.GetFileNameWithoutExtension(fileName) + StringXorCodec.ApplyXor("", 63387));

        // The converted file keeps the source file's base name with the second suffix.
        tmpCsvDoc = GCDocumentManager.Instance.CreateDocument(GCDocumentType.Csv) as CsvDocument;
        // The document is marked as a control file before it is opened.
        tmpCsvDoc.m_IsControlFile = true;
        tmpCsvDoc.OpenDocument(convertedFile, false);

        // The imported lines are written with an empty point list; the document is closed only
        // after the command has finished.
        writePoints = new WritePointsCommand(this, tmpCsvDoc, pLineList, new List<IGCPoint>(), true);
        RunCommandUntilFinish(writePoints);

        tmpCsvDoc.CloseDocument();
    }

    /// <summary>
    /// Coordinate System button handler, which runs the coordinate system setup.
    /// </summary>
    private void BtnChangeCS_Click(Object sender, EventArgs e)
    {
        RunCoordinateSystemSetup();
    }

    #endregion
}

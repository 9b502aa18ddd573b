/*
 * Two workflow steps for opening a work order. The first fills a combo box in this order: a "new
 * work order" entry, then up to three remembered work orders that still exist for the selected
 * site, then the site's remaining work orders sorted. During validation it writes the choice into
 * OpenWOWorkflowArgs.SelectedWorkOrder, and on accept it loads a chosen existing work order into
 * WOSettings and reloads workflow parameters. The second step finds an instructions file among the
 * selected work order's files, first by name and then by text extension, and shows the file's
 * non-blank lines. HasInstructionFile runs the same search without reading the file.
 */
using System;
using System.Collections.Generic;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.Notelib;
using System.IO;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.DataManagement.Liveview;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Definition;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Testing.API;
using Brimeto.SCS900.Utility;

/// <summary>
/// Work order selector of Open Work Order Page
/// </summary>
internal class WorkOrderSelectionTask : WorkflowStep
{
    #region Members

    /// <summary>
    /// Combo index of the "new work order" item, set when the panel is built; comparing it with
    /// selectedWOIndex tells creating apart from opening.
    /// </summary>
    private int newWOIndex;
    private IGCComboBoxControl workOrderCombo;
    /// <summary>
    /// A value of -1 means no selection has been recorded; it is reset on every panel build and
    /// refreshed in OnValidateData.
    /// </summary>
    private int selectedWOIndex = -1;

    #endregion Members

    #region Construction
    public WorkOrderSelectionTask(IWorkflowArgs args)
        : base(args)
    {
    }
    #endregion Construction

    #region Override Methods

    /// <summary>
    /// Task Name
    /// </summary>
    public override Brimeto.Notelib.NLSmartString TaskName
    {
        get
        {
            return GetDefaultSettingTaskName(SCS900Strings.Lbl_WorkOrderName, OpenWOWorkflowArgs.SelectedWorkOrder);
        }
    }
    #endregion Override Methods

    #region Implementation of AbstractUIProvider

    /// <summary>
    /// Create Panel
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="UIFactory"></param>
    protected override Boolean OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        if (OpenWOWorkflowArgs.HideCancelButton.BoolValue)
            ShowCancelButton(false);
        // Clearing here keeps a rebuilt panel from reporting an index taken from an earlier combo.
        selectedWOIndex = -1;

        workOrderCombo = UIFactory.CreateComboBoxControl();
        workOrderCombo.FavoriteEnabled = true;
        workOrderCombo.LinkEnabled = true;
        workOrderCombo.WidthType = UIControlWidthType.Fill;
        workOrderCombo.LabelText = SCS900Strings.Lbl_WorkOrderName;
        panel.AddControl(workOrderCombo);
        // create a new workorder item
        newWOIndex = workOrderCombo.AddItem(SCS900Strings.Item_NewWorkOrder, true, true);

        // Full paths of the site's work orders; only the file-name part of each is shown in the
        // combo.
        String[] workOrderPaths = SCS900Project.GetProject(AllSiteSettings.ProjectPath)
            .GetWorkOrderPaths(OpenWOWorkflowArgs.SelectedSite.StringValue);

        // With no paths, the combo holds only the new item and the remembered list is not checked,
        // so stale remembered entries are not reset.
        if (workOrderPaths.Length > 0)
        {
            // sort the List
            Array.Sort(workOrderPaths);
            // create a sorted string list for the files first
            List<String> sortedWOList = new List<String>();
            for (int i = 0; i < workOrderPaths.Length; i++)
            {
                sortedWOList.Add(Path.GetFileName(workOrderPaths[i]));
            }
            // add the filenames to the combo box
            for (int i = 0; i < OpenWOWorkflowArgs.OldSelectedWorkOrders.Count && i < 3; i++)
            {
                // Only the first three remembered entries are considered, and each is placed ahead
                // of the sorted names; with remembered [B, Z] and site files [A, B, C], the combo
                // reads New, B, A, C.
                StringParam LastSelectWorkOrder = OpenWOWorkflowArgs.OldSelectedWorkOrders[i];
                if (LastSelectWorkOrder != null && LastSelectWorkOrder.IsValid)
                {
                    // A remembered name that no longer matches a site file is cleared; in the
                    // example above, Z is reset.
                    if (sortedWOList.Contains(LastSelectWorkOrder.StringValue))
                    {
                        // Removing the name keeps it from appearing a second time among the sorted
                        // names.
                        sortedWOList.Remove(LastSelectWorkOrder.StringValue);
                        workOrderCombo.AddItem(LastSelectWorkOrder.Value, true, false);
                    }
                    else
                        ResetParamValue(LastSelectWorkOrder);
                }
            }
            for (int i = 0; i < sortedWOList.Count; i++)
            {
                workOrderCombo.AddItem(NLSmartString.FromFixedText(sortedWOList[i]));
            }

            //only when there are work orders for a site
            if (Args.AutoAccept && sortedWOList.Count > 0 && !OpenWOWorkflowArgs.SelectedWorkOrder.IsValid)
            {
                // Auto-accept is switched off only when no work order is selected yet and at least
                // one non-remembered work order remains, so the user must choose; if every site
                // file was remembered, auto-accept stays on.
                Args.AutoAccept = false;
            }
        }
        // once the panel loaded check for an previous wo selection check for new or old wo selection
        if (OpenWOWorkflowArgs.SelectedWorkOrder.IsValid)
        {
            // Selecting by value and then reading SelectedIndex back records where the stored name
            // ended up in the list.
            workOrderCombo.SelectedItem = OpenWOWorkflowArgs.SelectedWorkOrder.Value;
            this.selectedWOIndex = workOrderCombo.SelectedIndex;
        }
        else
        {
            // With no stored work order, the new item is the default selection.
            workOrderCombo.SelectedIndex = newWOIndex;
            this.selectedWOIndex = newWOIndex;
        }
        return true;
    }

    /// <summary>
    /// Validate Data
    /// </summary>
    /// <param name="errorMsg"></param>
    /// <returns></returns>
    protected override Boolean OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = null;

        // The index is read at validation time, so IsNewItemSelected and HasValidSelectionChange
        // reflect the last validated choice.
        this.selectedWOIndex = workOrderCombo.SelectedIndex;
        if (this.newWOIndex == this.selectedWOIndex)
        {
            // Choosing the new item clears SelectedWorkOrder, which makes OnAction skip loading.
            ResetParamValue(OpenWOWorkflowArgs.SelectedWorkOrder);
            return true;
        }
        // The displayed item text is stored as the work order name.
        SetParamValue(OpenWOWorkflowArgs.SelectedWorkOrder, workOrderCombo.SelectedItem.ToSmartString());
        return true;
    }

    /// <summary>
    /// when user click the [Accept] button,it will be invoked
    /// </summary>
    protected override Boolean OnAction()
    {
        // Only an existing, selected work order is loaded; for the new-item case accept returns
        // true without touching WOSettings.
        if (OpenWOWorkflowArgs.SelectedWorkOrder.IsValid)
        {
            // If WOSettings cannot switch to the named work order, an error naming it is shown and
            // false is returned before any parameters are reloaded.
            if (!WOSettings.Instance.SetWOName(OpenWOWorkflowArgs.SelectedWorkOrder.StringValue))
            {
                ShowErrorMessage(SCS900Strings.Err_FailedToOpenWorkOrderXMLFileFormat(OpenWOWorkflowArgs.SelectedWorkOrder.Value));
                return false;
            }

            // Runs after WOSettings points at the new work order, reloading parameters together
            // with the selected design and the measurement settings.
            WorkflowManager.Instance.ReloadParams(WOSettings.Instance,OpenWOWorkflowArgs.SelectedDesign,
                MeasurementSettingWorkflowArgs.SecondSurfaceDesign, MeasurementSettingWorkflowArgs.SurfaceOffset, MeasurementSettingWorkflowArgs.SurfaceOffsetType);
        }
        return true;
    }
    #endregion Implementation of AbstractUIProvider
    #region internal methods
    /// <summary>
    /// Before any panel is built, newWOIndex is 0 and selectedWOIndex is -1, so this returns false.
    /// </summary>
    internal bool IsNewItemSelected()
    {
        return this.newWOIndex == this.selectedWOIndex;
    }
    internal bool HasValidSelectionChange()
    {
        // True only when a selection has been recorded, it is not the new item, and
        // SelectedWorkOrder holds a valid value.
        return (this.newWOIndex != this.selectedWOIndex && this.selectedWOIndex != -1 && OpenWOWorkflowArgs.SelectedWorkOrder.IsValid);
    }
    #endregion internal methods
}

/// <summary>
/// Instructions of Open Work Order Page
/// </summary>
internal class InstructionsTask : WorkflowStep
{
    #region Members

    private IGCEditableTextControl instructionsTextControl;

    #endregion Members

    #region Construction
    public InstructionsTask(IWorkflowArgs args)
        : base(args)
    {
    }
    #endregion Construction

    #region Override Methods

    /// <summary>
    /// Task Name
    /// </summary>
    public override Brimeto.Notelib.NLSmartString TaskName
    {
        get
        {
            return GetDefaultSettingTaskName(SCS900Strings.Lbl_Instructions, OpenWOWorkflowArgs.SelectedWorkOrder);
        }
    }
    #endregion Override Methods

    #region Implementation of AbstractUIProvider
    /// <summary>
    /// Create Panel
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="UIFactory"></param>
    protected override Boolean OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        SCS900Project project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
        String siteName = OpenWOWorkflowArgs.SelectedSite.StringValue;
        String workOrderName = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
        String[] filenames = null;
        // A null result leaves theChosenFile empty, so the name search and the extension search
        // are both skipped.
        filenames = project.GetWorkOrderFiles(siteName, workOrderName);
        String theChosenFile = String.Empty;
        if (filenames != null)
        {
            String[] sortFiles = filenames;
            for (Int32 i = 0; i < sortFiles.Length; i++)
            {
                // The whole path is lowercased before searching for the instructions word, so a
                // match anywhere in it, including a folder name, selects the file; the first match
                // wins.
                if (sortFiles[i].ToLower().IndexOf(SCS900Strings.ItemWord_Instructions) >= 0)
                {
                    theChosenFile = sortFiles[i];
                    break;
                }
            }
        }
        // Fallback: the first file whose extension equals the text extension, compared without
        // regard to case.
        if (String.IsNullOrEmpty(theChosenFile))
        {
            filenames = project.GetWorkOrderFiles(siteName, workOrderName);
            if (filenames != null)
            {
                String selectedInstructionFile = null;
                String[] tempFile = filenames;
                String ext = SCS900Strings.TextExtensionName;
                for (Int32 i = 0; i < tempFile.Length; i++)
                {
                    selectedInstructionFile = tempFile[i];
                    if (String.Compare(ext, Path.GetExtension(selectedInstructionFile), true) == 0)
                    {
                        theChosenFile = selectedInstructionFile;
                        break;
                    }
                }
            }
        }

        // File.Exists returns false for an empty path, so when nothing is found no control is
        // added and the step still returns true.
        if (File.Exists(theChosenFile))
        {
            instructionsTextControl = UIFactory.CreateTaskLogTextBox(SCS900Strings.Lbl_Instructions);
            String textOfInstructions = String.Empty;
            // FileShare.ReadWrite lets the file be opened while another process has it open for
            // writing.
            using (FileStream fsInstructions = new FileStream(theChosenFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {

                // The text is decoded with the encoding of the active display language, reached
                // through a cast to ITestLanguage.
                using (StreamReader srInstructions = new StreamReader(fsInstructions, ((ITestLanguage)GCDocumentManager.Instance.Application.LanguageController.ActiveDisplayLanguage).TextEncoding))
                {

                    while (!srInstructions.EndOfStream)
                    {
                        String instructionLine = srInstructions.ReadLine();

                        // Blank lines are dropped and each kept line ends with a carriage return;
                        // "Dig\n\nFill" becomes "Dig\rFill\r".
                        if (String.IsNullOrEmpty(instructionLine))
                            continue;
                        textOfInstructions += instructionLine +"\r";
                    }
                }
            }
            instructionsTextControl.ValueText = NLSmartString.FromFixedText(textOfInstructions);
            panel.AddControl(instructionsTextControl);
            panel.SetMainControl(instructionsTextControl, false, 2);
        }
        return true;
    }

    /// <summary>
    /// Validate Data
    /// </summary>
    /// <param name="errorMsg"></param>
    /// <returns></returns>
    protected override Boolean OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = null;

        // The step takes no input, so there is nothing to check.
        return true;
    }

    /// <summary>
    /// when user click the [Accept] button,it will be invoked
    /// </summary>
    protected override Boolean OnAction()
    {
        // Accepting changes no state; the step only displays text.
        return true;
    }
    #endregion Implementation of AbstractUIProvider
    #region Internal Methodes
    internal Boolean HasInstructionFile()
    {
        SCS900Project project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
        String siteName = OpenWOWorkflowArgs.SelectedSite.StringValue;
        String workOrderName = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
        // An empty site or work order name means no search is made.
        if (siteName.Length == 0 || workOrderName.Length == 0)
            return false;
        String[] filenames = project.GetWorkOrderFiles(siteName, workOrderName);
        if (filenames == null)
            return false;
        String[] tempFile = filenames;
        // Uses the same name rule as OnCreatePanel, so both agree on which files count as
        // instructions.
        foreach (String file in tempFile)
        {
            if (file.ToLower().IndexOf(SCS900Strings.ItemWord_Instructions) >= 0)
            {
                return true;
            }
        }
        // get instructions files
        filenames = project.GetWorkOrderFiles(siteName, workOrderName);
        // Same extension fallback as the panel; any text-extension file is enough to report true.
        foreach (String file in filenames)
        {
            string ext = SCS900Strings.TextExtensionName;
            if (String.Compare(ext, Path.GetExtension(file), true) == 0)
            {
                return true;
            }
        }
        return false;
    }
    #endregion Internal Methodes
}

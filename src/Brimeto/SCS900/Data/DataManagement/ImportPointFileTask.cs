/*
 * Runs a workflow panel that imports a point file into the shape object database, either as
 * control points or as stakeout points written to a stakeout CSV document. The panel offers a
 * point type combo box, a style guide combo box whose create/edit entry switches to style guide
 * editing, and a file selector whose filters follow the chosen style guide's file extension.
 * Picking a style guide raises an OK event, and OnValidateData then consumes the change flag,
 * refreshes the filters and returns false so the panel stays open. A later OK with no pending
 * change lets OnAction run PointImportCommand, which parses and filters the file's entries, after
 * which OnAction reports counts or writes stakeout points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Notelib;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.DataModel.PointImportExport;
using Brimeto.SCS900.Framework.Converter;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class ImportPointFileTask : WorkflowPanelTask
    {
        #region Fields

        /// <summary>
        /// Index that AddItem returned for the create/edit style guide entry. It is compared
        /// against selections to tell editing apart from importing, and stays -1 until the panel is
        /// built.
        /// </summary>
        private int m_createStyleItemId;
        /// <summary>
        /// Combo index last accepted by OnValidateData. It starts at -1 so it cannot match the
        /// create/edit entry before any validation has run.
        /// </summary>
        private int m_prevSelectedStyleGuideIndex;
        /// <summary>
        /// Style guide the import and the file filters use; it starts as the default guide and is
        /// replaced only when a managed guide is matched by reference.
        /// </summary>
        private StyleGuide m_prevSelectedStyleGuide;
        private IGCUIFactory m_uiFactory;
        private IGCExpandablePanel m_filePanel;
        private IStyleGuideManager m_styleGuideManager;
        private IGCComboBoxControl m_pointFileTypeComboBox;
        private IGCSelectFileControl m_selectPointFileControl;
        protected IGCComboBoxControl m_styleGuideComboBox;
        protected IGCBitmapButtonControl m_previewBitmapButton;
        /// <summary>
        /// Set by the selection-changed handler and cleared by OnValidateData, so one selection
        /// change causes exactly one filter refresh instead of an import.
        /// </summary>
        private bool m_selectedSGChanged;

        #endregion

        #region Workflow Task

        #region Internal Framework methods and properties

        public override NLSmartString TaskName
        {
            get
            {
                return SCS900Strings.Workflow_ImportPointFile;
            }
        }
        #endregion
      
        #endregion

        #region Functions

        #region Constructor

        /// <summary>
        /// Both ids start at -1 so OnAction cannot treat an unbuilt panel as being in editing mode.
        /// </summary>
        public ImportPointFileTask(IWorkflowArgs args)
            : base(args)
        {
            m_createStyleItemId = -1;
            m_prevSelectedStyleGuideIndex = -1;
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// Reads a workflow parameter that OnAction sets when the user chose the create/edit entry,
        /// which lets the panel restore its state when the workflow returns here.
        /// </summary>
        internal bool IsEditingStyleGuide()
        {
            return ImportPointsWorkflowArgs.IsEditingStyleGuide.BoolValue;
        }

        #endregion

        #region Overridden Functions

        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            // The manager supplies the default guide and the list of user style guides; the combo
            // box and CreateSelectPointFileControl both depend on it being present.
            m_styleGuideManager = GetData(StrConst.IGSmartSiteWorkflow_StyleGuideManagerDataKey) as IStyleGuideManager;

            m_uiFactory = UIFactory;
            m_filePanel = panel;
            // Clears the accepted index on every rebuild, so a create/edit choice from a previous
            // pass is not treated as current.
            m_prevSelectedStyleGuideIndex = -1;

            // Index 0 means control points and index 1 means stakeout points; OnAction tests
            // SelectedIndex == 1 to pick the stakeout path.
            m_pointFileTypeComboBox = UIFactory.CreateComboBoxControl();
            m_pointFileTypeComboBox.LabelText = SCS900Strings.Lbl_PointType;
            m_pointFileTypeComboBox.AddItem(SCS900Strings.Item_ControlPoints);
            m_pointFileTypeComboBox.AddItem(SCS900Strings.Item_StakeoutPoints);
            panel.AddControl(m_pointFileTypeComboBox);

            m_styleGuideComboBox = UIFactory.CreateComboBoxControl();
            m_styleGuideComboBox.LabelText = SCS900Strings.Lbl_StyleGuide;

            m_styleGuideComboBox.FavoriteEnabled = true;

            m_styleGuideComboBox.LinkEnabled = true;

            // Every selection change goes through the validate step via SendOKEvent rather than
            // being applied directly here.
            m_styleGuideComboBox.OnSelectedItemChanged += new EventHandler(OnSelectedSGItemChanged);

            // The create/edit entry is added first, and its returned index is what OnValidateData
            // and OnAction compare against.
            m_createStyleItemId = m_styleGuideComboBox.AddItem(SCS900Strings.Item_CreateEditStyleGuide, true, true, true);

            // The default guide comes right after the create/edit entry, which is why index 1 is
            // selected as the fallback here and again after each import.
            m_styleGuideComboBox.AddItem(m_styleGuideManager.SCS900DefaultStyleGuide, true, false);

            m_styleGuideComboBox.SelectedIndex = 1;

            m_prevSelectedStyleGuide = m_styleGuideManager.SCS900DefaultStyleGuide;

            // Adds each user guide. The one whose name matches the saved SelectedStyleGuideName
            // becomes both the selection and the guide used for filters; if several share that
            // name, the last one wins.
            foreach (StyleGuide styleGuide in m_styleGuideManager.StyleGuides)
            {
                m_styleGuideComboBox.AddItem(styleGuide);
                if (styleGuide.Name == ImportPointsWorkflowArgs.SelectedStyleGuideName.StringValue)
                {
                    m_prevSelectedStyleGuide = styleGuide;

                    m_styleGuideComboBox.SelectedItem = m_prevSelectedStyleGuide;
                }
            }
            // On return from style guide editing, the flag is cleared so the next pass imports
            // normally, and the previously chosen guide is reselected in place of the create/edit
            // entry.
            if (IsEditingStyleGuide())
            {
                ResetParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuide);
                m_styleGuideComboBox.SelectedItem = m_prevSelectedStyleGuide;
            }

            panel.AddControl(m_styleGuideComboBox);

            // Must run after m_prevSelectedStyleGuide is settled, because the label and first
            // filter are built from that guide's FileExtension.
            CreateSelectPointFileControl();

            panel.AddControl(m_selectPointFileControl);

            // The preview button gets a click handler but is not added to the panel here.
            m_previewBitmapButton = UIFactory.CreateBitmapButtonControl(UIBitmapButton.GCU_NODE_RENAME);

            m_previewBitmapButton.Click += new EventHandler(OnPreviewButtonClicked);

            return true;
        }

        /// <summary>
        /// Builds the file selector with a filter for the current guide's extension, for example
        /// "*.csv" when FileExtension is ".csv", followed by an all-files filter. VerifyExisting
        /// requires the chosen file to exist.
        /// </summary>
        private void CreateSelectPointFileControl()
        {
            m_selectPointFileControl = m_uiFactory.CreateSelectFileControl();
            m_selectPointFileControl.LabelText = SCS900Strings.Lbl_FileNameWithExtensionFormat(
                                                        NLFixedTextSmartString.ConvertFixedText(
                                                            StrConst.Symbol_Asterisk + m_prevSelectedStyleGuide.FileExtension));
            m_selectPointFileControl.AddFilter(SCS900Strings.Filter_XFileTypeFormat(
                                               NLFixedTextSmartString.ConvertFixedText(m_prevSelectedStyleGuide.FileExtension)),
                                           StrConst.Symbol_Asterisk + m_prevSelectedStyleGuide.FileExtension);
            m_selectPointFileControl.AddFilter(SCS900Strings.Filter_All_Files, StrConst.Filter_AllFiles);
            m_selectPointFileControl.VerifyExisting = true;
            m_selectPointFileControl.BrowseHandler += new SelectFileBrowse(SelectFile);
        }

        /// <summary>
        /// Same label and filters as CreateSelectPointFileControl, with ClearFilters first so the
        /// old extension filter is not left behind when the guide changes.
        /// </summary>
        private void UpdateSelectPointFileControlFilter()
        {
            m_selectPointFileControl.LabelText = SCS900Strings.Lbl_FileNameWithExtensionFormat(
                                            NLFixedTextSmartString.ConvertFixedText(
                                                StrConst.Symbol_Asterisk + m_prevSelectedStyleGuide.FileExtension));
            m_selectPointFileControl.ClearFilters();
            m_selectPointFileControl.AddFilter(SCS900Strings.Filter_XFileTypeFormat(
                                            NLFixedTextSmartString.ConvertFixedText(m_prevSelectedStyleGuide.FileExtension)),
                                        StrConst.Symbol_Asterisk + m_prevSelectedStyleGuide.FileExtension);
            m_selectPointFileControl.AddFilter(SCS900Strings.Filter_All_Files, StrConst.Filter_AllFiles);
        }

        /// <summary>
        /// Only marks the change and asks the workflow to validate. The real guide switch happens
        /// in OnValidateData, which returns false so this OK does not start an import.
        /// </summary>
        private void OnSelectedSGItemChanged(Object sender, EventArgs e)
        {
            m_selectedSGChanged = true;

            SendOKEvent();
        }

        /// <summary>
        /// Browse handler: runs the file selection workflow with this control's filters and flags,
        /// then copies the chosen path back into the control.
        /// </summary>
        protected void SelectFile(IGCSelectFileControl selectFileControl)
        {
            IWorkflow w = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_SELECT_FILE);
            w.Args.SetData(StrConst.IGSmartSiteWorkflow_FileExtExtractor, selectFileControl.FilterExtensions);
            w.Args.SetData(StrConst.IGSmartSiteWorkflow_FilterDescriptions, selectFileControl.FilterDescriptions);

            // Starts browsing in the directory remembered from the last successful pick; if none
            // is stored yet, it falls back to the project path.
            string initialPath = ImportPointsWorkflowArgs.ImportFilePath.StringValue;
            if (string.IsNullOrEmpty(initialPath))
                initialPath = AllSiteSettings.ProjectPath;
            w.Args.SetData(StrConst.SmartSiteWorkflow_InitialAbsolutePath, initialPath);

            w.Args.SetData(StrConst.IGSmartSiteWorkflow_PromptOverwriting, selectFileControl.PromptOverwriting);
            w.Args.SetData(StrConst.IGSmartSiteWorkflow_VerifyExisting, selectFileControl.VerifyExisting);
            // A path that is already selected is passed on so the browse workflow can start from
            // it.
            if (string.IsNullOrEmpty(selectFileControl.SelectedFilePath) == false)
                w.Args.SetData(StrConst.IGSmartSiteWorkflow_SelectedFilePath, selectFileControl.SelectedFilePath);
            
            IFeature workflowFeature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);

            // Runs synchronously; the chosen path is read from the same args object afterwards.
            workflowFeature.ExecuteWorkflow(w);

            string filePath = (string)w.Args.GetData(StrConst.IGSmartSiteWorkflow_SelectedFilePath);
            // An empty result means nothing was picked, so the control and the remembered
            // directory stay unchanged.
            if (!string.IsNullOrEmpty(filePath))
            {
                selectFileControl.SelectedFilePath = filePath;

                // Only the directory is stored, for example "C:\\Jobs\\Site" for
                // "C:\\Jobs\\Site\\pts.csv", and it becomes initialPath on the next browse.
                SetParamValue(ImportPointsWorkflowArgs.ImportFilePath, 
                              NLSmartString.FromFixedText(Path.GetDirectoryName(filePath)));
            }
        }

        private void OnPreviewButtonClicked(Object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Runs after OnValidateData returns true. It either hands off to style guide editing or
        /// imports the file, and for control points it reports how many entries were processed.
        /// </summary>
        protected override bool OnAction()
        {
            BoolParam previewChecked = ImportPointsWorkflowArgs.IsEditingStyleGuide;

            // True only when the last validated selection was the create/edit entry; the parameter
            // lets the workflow and the next OnCreatePanel detect the editing hand-off.
            bool editingStyleGuide = (m_createStyleItemId == m_prevSelectedStyleGuideIndex);

            SetBoolParamValue(previewChecked, editingStyleGuide);

            // In editing mode nothing is imported; returning true lets the workflow move on with
            // IsEditingStyleGuide set.
            if (m_prevSelectedStyleGuideIndex == m_createStyleItemId)
            {
                return true;
            }

            // Ignored and duplicate-ignored lists are cleared before the import, so the counts
            // read later on the control path cover only this file.
            SCS900ShapeObjectDB.Instance.ClearIgnoredPoints();

            SCS900ShapeObjectDB.Instance.ClearDuplicateIgnoredPoints();

            // The last argument is true for stakeout points; PointImportCommand uses it as the
            // reset-if-illegal flag for point names and then skips appending control points.
            PointImportCommand command = new PointImportCommand(this, m_selectPointFileControl.SelectedFilePath, m_prevSelectedStyleGuide, m_pointFileTypeComboBox.SelectedIndex == 1);
            RunCommandUntilFinish(command);
            // A failed import (error dialog, cancel or NO on a wrong-extension warning) ends the
            // action with false and leaves the panel in place.
            if (!command.IsSuccess)
            {
                return false;
            }

            bool doAsStakeoutPoints = (m_pointFileTypeComboBox.SelectedIndex == 1);

            if (doAsStakeoutPoints)
            {
                List<IGCPoint> importedStakeoutPoints = new List<IGCPoint>();
                // Collects every point in the database that reports itself as a stakeout point;
                // these are passed to WritePointsCommand together with the parsed entries.
                foreach (IGCPoint igcPoint in SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents()))
                {
                    if (igcPoint.IsStakeoutPoint())
                    {
                        importedStakeoutPoints.Add(igcPoint);
                    }
                }


                IGCShapeCsvDocument stakeoutDoc = SCS900ShapeObjectDB.Instance.GetStakeoutDoc();


                // With no stakeout document loaded, one has to be created in the current design
                // folder, and a design has to exist first.
                if (stakeoutDoc == null)
                {
                    // An empty selected design name means no design is open, so a design is
                    // created first; cancelling that workflow aborts the import.
                    if (OpenWOWorkflowArgs.SelectedDesign.StringValue.Length == 0)
                    {
                        IWorkflow createDesignFileWorkflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_CREATE_DESIGN_FILE);
                        createDesignFileWorkflow.Args.SetData(StrConst.CreateDesignFileWorkflow_CreateReason, SCS900Strings.Lbl_CreateNewDesignForStakeoutPoint);

                        if (!ExecuteWorkflow(createDesignFileWorkflow))
                        {
                            return false;
                        }
                    }

                    CsvDocument stakeoutFile = GCDocumentManager.Instance.CreateDocument(GCDocumentType.Csv
                        ) as CsvDocument;

                    SCS900Project project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);

                    // The design path is read after the optional create-design workflow, so it
                    // uses whichever design is selected at that point.
                    string designPath = project.GetDesignPath(OpenWOWorkflowArgs.SelectedSite.StringValue, OpenWOWorkflowArgs.SelectedDesign.StringValue);

                    string stakeoutFilePath = Path.Combine(designPath, StrConst.SCS900Settings_StakeFile);

                    stakeoutFile.OpenDocument(stakeoutFilePath, false);

                    // The new CSV document is registered with the database so it is the target
                    // that WritePointsCommand writes into.
                    SCS900ShapeObjectDB.Instance.AddDocument(stakeoutFile, GetUIFactory());

                    stakeoutDoc = stakeoutFile;
                }

                WritePointsCommand command1 = new WritePointsCommand(this, stakeoutDoc, command.Entries, importedStakeoutPoints, false);
                RunCommandUntilFinish(command1);
            }
            else
            {
                // Each count is read before its list is cleared; reversing the order would always
                // yield zero.
                int ignoredCount = SCS900ShapeObjectDB.Instance.GetIgnoredPointCount();

                SCS900ShapeObjectDB.Instance.ClearIgnoredPoints();

                int duplicatedIgnoredCount = SCS900ShapeObjectDB.Instance.GetDuplicateIgnoredPointCount();

                SCS900ShapeObjectDB.Instance.ClearDuplicateIgnoredPoints();

                int duplicatedCount = SCS900ShapeObjectDB.Instance.GetDuplicatePointCount();

                // Duplicates found after the import lead to a prompt: YES renames them and keeps
                // them in the count, any other answer ignores them and subtracts them.
                if (duplicatedCount > 0)
                {
                    NLSmartString message = SCS900Strings.Err_DuplicatePointsFormat(NLSmartString.FromFixedText(duplicatedCount.ToString()));

                    if (ShowMessageBox(message, MessageBoxType.MB_YESNO_RESULT_YES) == MessageBoxResultType.YES)
                    {
                        SCS900ShapeObjectDB.Instance.RenameDuplicatePoints();

                        // Example: 100 entries, 3 ignored, 2 duplicate-ignored and 5 duplicates
                        // gives 100 - 3 - 2 = 95 when the duplicates are renamed.
                        int count = command.Entries.Count - ignoredCount - duplicatedIgnoredCount;

                        ShowInfoMessage(SCS900Strings.Info_XImportPointsProcessedFormat(NLFixedTextSmartString.ConvertFixedText(count.ToString())));
                    }
                    else
                    {
                        SCS900ShapeObjectDB.Instance.IgnoreDuplicatePoints();

                        // With the same numbers, ignoring the duplicates gives 100 - 3 - 2 - 5 =
                        // 90.
                        int count = command.Entries.Count - ignoredCount - duplicatedIgnoredCount - duplicatedCount;

                        ShowInfoMessage(SCS900Strings.Info_XImportPointsProcessedFormat(NLFixedTextSmartString.ConvertFixedText(count.ToString())));
                    }
                }
                else
                {
                    // Entries.Count already excludes the entries PointImportCommand removed for
                    // invalid names or for an unchanged existing location.
                    int count = command.Entries.Count - ignoredCount - duplicatedIgnoredCount;

                    ShowInfoMessage(SCS900Strings.Info_XImportPointsProcessedFormat(NLFixedTextSmartString.ConvertFixedText(count.ToString())));
                }
            }

            // Puts the combo box back on the default guide after a completed import.
            m_styleGuideComboBox.SelectedIndex = 1;

            return true;
        }


        /// <summary>
        /// Clears the editing flag whenever the panel is torn down, so a stale value cannot send
        /// the next panel into the editing hand-off.
        /// </summary>
        protected override void OnDestroyPanel()
        {
            ResetParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuide);
        }

        /// <summary>
        /// Decides whether OK proceeds to OnAction (true) or only applies a style guide change and
        /// stays on the panel (false).
        /// </summary>
        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            errorMsg = null;

            // The create/edit entry is accepted at once so OnAction sees matching indexes and
            // hands off to editing.
            if (m_styleGuideComboBox.SelectedIndex == m_createStyleItemId)
            {
                m_prevSelectedStyleGuideIndex = m_styleGuideComboBox.SelectedIndex;

                m_selectedSGChanged = false;

                return true;
            }

            // With no pending selection change this OK comes from the user, so the import may
            // proceed.
            if (!m_selectedSGChanged)
            {
                m_selectedSGChanged = false;

                return true;
            }

            // Records the new selection; from here on OnAction no longer treats the panel as being
            // in editing mode.
            m_prevSelectedStyleGuideIndex = m_styleGuideComboBox.SelectedIndex;

            if (m_styleGuideComboBox.SelectedIndex != m_createStyleItemId)
            {
                // Reference comparison tells the default guide apart from a user guide that
                // happens to share its name.
                if (object.ReferenceEquals(m_styleGuideComboBox.SelectedItem, m_styleGuideManager.SCS900DefaultStyleGuide))
                {
                    m_prevSelectedStyleGuide = m_styleGuideManager.SCS900DefaultStyleGuide;
                }
                else
                {
                    foreach (StyleGuide styleGuide in m_styleGuideManager.StyleGuides)
                    {
                        if (object.ReferenceEquals(styleGuide, m_styleGuideComboBox.SelectedItem))
                        {
                            m_prevSelectedStyleGuide = styleGuide;
                            // Only user guides are saved as the selected name, which is what
                            // OnCreatePanel matches against on the next visit.
                            SetParamValue(ImportPointsWorkflowArgs.SelectedStyleGuideName, m_prevSelectedStyleGuide.ToSmartString());
                            break;
                        }
                    }
                }
            }

            m_selectedSGChanged = false;

            // Filters must follow the new guide's extension before the panel is redrawn.
            UpdateSelectPointFileControlFilter();

            RefreshPanelDisplay();

            // Returning false keeps the panel open, so changing the style guide never starts an
            // import by itself.
            return false;
        }

        #endregion
        #endregion
        #region Implementation

        /// <summary>
        /// Background command that parses the file with the given style guide, handles errors and
        /// warnings with dialogs, drops unwanted entries and appends control points. Entries and
        /// ErrorInfo are filled by OnExecute.
        /// </summary>
        private class PointImportCommand : AsynchronousCommand
        {
            /// <summary>
            /// The import cannot be cancelled from the wait dialog; stopping it is only possible
            /// through the NO or cancel answers in its own message boxes.
            /// </summary>
            public override bool IsCancelEnabled
            {
                get
                {
                    return false;
                }
            }

            public override bool HideCancelButton
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Parsed entries left after the name and location filtering in OnExecute; OnAction
            /// uses the count and WritePointsCommand uses the list.
            /// </summary>
            public List<CsvLineEntry> Entries
            {
                get
                {
                    return m_importedPointInfos;
                }
            }

            public PointImportErrorInfo ErrorInfo
            {
                get
                {
                    return m_errorInfo;
                }
            }

            private string m_filePath;
            private StyleGuide m_styleGuide;
            private bool m_resetPointName;
            private List<CsvLineEntry> m_importedPointInfos;
            private PointImportErrorInfo m_errorInfo;

            public PointImportCommand(WorkflowPanelTask task, string filePath, StyleGuide styleGuide, bool resetPointName) :
                base(task)
            {
                m_filePath = filePath;
                m_styleGuide = styleGuide;
                m_resetPointName = resetPointName;
            }

            protected override bool OnStart()
            {
                UpdateWaitMessageBox(SCS900Strings.Wait_ImportingPoints);

                return true;
            }

            /// <summary>
            /// Parses with the display language's text encoding and English-format number
            /// formatters, so decimal values are read the same way whatever the regional settings.
            /// </summary>
            protected override bool OnExecute()
            {
                PointImporterExporter pointExporterImporter = new PointImporterExporter(GCDocumentManager.Instance.Application.LanguageController.ActiveDisplayLanguage.TextEncoding, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.EnglishLocationFormat), Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.EnglishLocationFormat), Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.EnglishElevationFormat));

                bool ret = pointExporterImporter.ImportFile(m_filePath, m_styleGuide, m_resetPointName, out m_importedPointInfos, out m_errorInfo);

                // An error is reported only when the import failed and gave a concrete error code;
                // codes with no case here show an empty message.
                if (!ret && ErrorInfo != null && ErrorInfo.Error != PointImportErrors.Noerror)
                {
                    NLSmartString message = NLSmartString.Empty;
                    switch (ErrorInfo.Error)
                    {
                        case PointImportErrors.StyleGuideEmpty:
                            message = SCS900Strings.Error_StyleGuideEmpty;
                            break;
                        case PointImportErrors.FileNotExist:
                            message = SCS900Strings.Err_FileDoesNotExist;
                            break;
                        // All three missing-column errors share one message because in each case
                        // the style guide does not fit the file's columns.
                        case PointImportErrors.NumberColumnsMissing:
                        case PointImportErrors.XColumnMissing:
                        case PointImportErrors.YColumnMissing:
                            message = SCS900Strings.Error_StyleGuideImportColumnMissing;
                            break;
                        case PointImportErrors.EncodingError:
                            message = SCS900Strings.Err_FailedLoadingFileFormat(NLFixedTextSmartString.ConvertFixedText(Path.GetFileName(m_filePath)));
                            break;
                        case PointImportErrors.FormatError:
                            message = SCS900Strings.Error_RegionalSeparatorError;
                            break;
                        default:
                            break;
                    }

                    ShowErrorMessage(message);
                    return false;
                }

                // Warnings are shown one at a time, and the answer to each box controls whether
                // the loop goes on, stops or aborts the import.
                if (ErrorInfo != null && ErrorInfo.Error == PointImportErrors.Noerror && ErrorInfo.Warnings != null)
                {
                    NLSmartString message = NLSmartString.Empty;

                    NLSmartString columnName = NLSmartString.Empty;

                    foreach (PointImportWarningInfo info in ErrorInfo.Warnings)
                    {
                        columnName = StyleGuideDataType.GetStringFromType(info.Type);
                        int rowNumber = info.RowNumber;
                        PointImportWarnings warningType = info.Warning;

                        switch (warningType)
                        {
                            case PointImportWarnings.WrongFileExtension:
                                message = SCS900Strings.Warn_StyleGuideMisMatchExtension;
                                break;
                            case PointImportWarnings.NumberOfColumnsNotMached:
                            case PointImportWarnings.DuplicatedPointName:
                                message = SCS900Strings.Warn_NotEnoughFieldsInRowFormat(NLFixedTextSmartString.ConvertFixedText(rowNumber.ToString()));
                                break;
                            case PointImportWarnings.IncorrectColumnNameUsage:
                            case PointImportWarnings.IncorrectColumnNameTypeUsage:
                                message = SCS900Strings.Warn_ColumnXPrefixSuffixErrorFormat(columnName, NLFixedTextSmartString.ConvertFixedText(rowNumber.ToString()));
                                break;
                            default:
                                message = SCS900Strings.Warn_ColumnXFormatErrorFormat(columnName, NLFixedTextSmartString.ConvertFixedText(rowNumber.ToString()));
                                break;
                        }

                        // A wrong extension asks YES/NO: any answer other than NO goes on to the
                        // next warning, while NO aborts the import.
                        if (info.Warning == PointImportWarnings.WrongFileExtension)
                        {
                            MessageBoxResultType returnmessage = ShowMessageBox(message, MessageBoxType.MB_YESNO_RESULT_YES);
                            if (returnmessage != MessageBoxResultType.NO)
                            {
                                continue;
                            }

                            return false;
                        }

                        // For the other warnings, YES skips all remaining warnings, NO moves to
                        // the next warning and any other answer, such as Cancel, aborts.
                        MessageBoxResultType returnmessage1 = ShowMessageBox(message, MessageBoxType.MB_YESNOCANCEL_RESULT_YES);

                        if (returnmessage1 != MessageBoxResultType.NO)
                        {
                            if (returnmessage1 == MessageBoxResultType.YES)
                            {
                                break;
                            }

                            return false;
                        }
                    }
                }

                // For stakeout imports, illegal names are reset by the name check, and the
                // control-point append at the end is skipped.
                bool resetIfIllegal = m_resetPointName;

                List<CsvLineEntry> removeItems = new List<CsvLineEntry>();

                NLSmartString invalidPointNameMessage = NLSmartString.Empty;

                MessageBoxResultType overridePointResult = MessageBoxResultType.NO;

                bool applyToAll = false;

                // Each entry with an invalid name is removed. YES removes it and every later
                // invalid one without asking again, NO removes only this one, and Cancel aborts
                // the whole import.
                foreach(CsvLineEntry csvLineEntry in m_importedPointInfos)
                {
                    if (csvLineEntry != null)
                    {
                        if (SCS900ShapeObjectDB.Instance.IsValidPointName(csvLineEntry.PointName, resetIfIllegal) == false)
                        {
                            if (applyToAll == false)
                            {
                                invalidPointNameMessage = SCS900Strings.Err_InvalidPointNameInFileFormat(NLSmartString.FromFixedText(csvLineEntry.PointName), NLSmartString.FromFixedText(Path.GetFileName(m_filePath)));

                                overridePointResult = ShowMessageBox(invalidPointNameMessage, MessageBoxType.MB_YESNOCANCEL_RESULT_YES);

                                if (overridePointResult == MessageBoxResultType.YES)
                                {
                                    applyToAll = true;
                                }
                                else if (overridePointResult != MessageBoxResultType.NO)
                                {
                                    return false;
                                }

                                removeItems.Add(csvLineEntry);
                            }
                            else
                            {
                                removeItems.Add(csvLineEntry);
                            }
                        }

                        // An entry whose name already exists at exactly the same location is also
                        // dropped, since importing it would change nothing; an entry can be listed
                        // twice if it also failed the name check.
                        if (SCS900ShapeObjectDB.Instance.GetPointByName(csvLineEntry.PointName) != null && (csvLineEntry.Location == SCS900ShapeObjectDB.Instance.GetPointByName(csvLineEntry.PointName).Location))
                        {
                            removeItems.Add(csvLineEntry);
                        }
                    }
                }

                // Removal happens after the loop because the list cannot be changed while it is
                // being enumerated.
                foreach (CsvLineEntry csvLineEntry in removeItems)
                {
                    m_importedPointInfos.Remove(csvLineEntry);
                }

                // Only control-point imports append to the database here; stakeout entries are
                // written later by WritePointsCommand in OnAction.
                if (!resetIfIllegal)
                {
                    foreach (CsvLineEntry csvLineEntry in m_importedPointInfos)
                    {
                        if (csvLineEntry != null)
                        {
                            SCS900ShapeObjectDB.Instance.AppendControlPoint(csvLineEntry.Location, csvLineEntry.PointName, csvLineEntry.PointCode);
                        }
                    }
                }

                return true;
            }


            /// <summary>
            /// Reports the result of OnExecute as the outcome of the command.
            /// </summary>
            protected override bool OnFinish()
            {
                if (IsSuccess == false)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Nothing needs to be undone when the command is cancelled.
            /// </summary>
            protected override bool OnCancel()
            {
                return true;
            }
        }


    }

    #endregion

}

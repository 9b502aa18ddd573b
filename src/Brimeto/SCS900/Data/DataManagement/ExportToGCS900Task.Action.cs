/*
 * Checks the user's choices for exporting to GCS900 and runs the checks that come before the
 * export. OnValidateData checks the input for the chosen Options value. For MeasuredLinework it
 * also stores the trimmed export name in m_fileName. OnAction first fills m_strTargetPath through
 * GetDestRootPath, then calls CheckCalibrationExport and ConfirmDesignFolderOverwrite, and both of
 * those build their destination paths from that root. Any failed check, or a Cancel answer to a
 * prompt, stops the action by returning false. Some branches also depend on the selected
 * DeviceOptions value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.GPS;
using Brimeto.SCS900.Framework.ObjectDB;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.ShapeObj;
using Brimeto.SCS900.Framework.UI;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class ExportToGCS900Task : WorkflowPanelTask
    {
        #region declarations
        /// <summary>
        /// Device choices offered for the export. The explicit values 0 to 2 fix each member's
        /// underlying number.
        /// </summary>
        public enum DeviceOptions
        {
            CB430CD700 = 0,
            CB450CB460 = 1,
            Earthworks = 2
        }

        private class DeviceOptionItem : NLEnumFormatWrapper<DeviceOptions>
        {
            public DeviceOptionItem(DeviceOptions e)
            : base(e)
            {
            }

            /// <summary>
            /// Maps each device to its display text. A value outside the three members falls to the
            /// default case and gets an empty string.
            /// </summary>
            protected override NLSmartString GetName(DeviceOptions value)
            {
                switch (value)
                {
                    case DeviceOptions.CB430CD700:
                        return NLSmartString.FromFixedText("CB430/CD700");
                    case DeviceOptions.CB450CB460:
                        return NLSmartString.FromFixedText("CB450/CB460");
                    case DeviceOptions.Earthworks:
                        return NLFixedTextSmartString.ConvertFixedText("Earthworks");
                    default:
                        break;
                }
                return NLSmartString.Empty;
            }
        }
        #endregion

        #region Exporte to GCS Workflow

        /// <summary>
        /// SaveMeasureSurface through WriteCalibration take the implicit values 0 to 3. CopySurface
        /// is set to SaveMeasureSurface, so it is the same value 0, and every comparison or switch
        /// on one matches the other.
        /// </summary>
        public enum Options
        {
            SaveMeasureSurface,
            MeasuredLinework,
            CopyDesign,
            WriteCalibration,
            CopySurface = SaveMeasureSurface
        }
        private class OptionItem : NLEnumFormatWrapper<Options>
        {
            public OptionItem(Options e)
            : base(e)
            {
            }

            /// <summary>
            /// A CopySurface value also lands in the SaveMeasureSurface case, because both are 0.
            /// </summary>
            protected override NLSmartString GetName(Options value)
            {
                switch (value)
                {
                    case Options.SaveMeasureSurface:
                        return SCS900Strings.Item_SaveSurfaceForGCS900;
                    case Options.MeasuredLinework:
                        return SCS900Strings.Item_MeasuredLineworkForGSC900;
                    case Options.CopyDesign:
                        return SCS900Strings.Item_CopyDesignForGCS900;
                    case Options.WriteCalibration:
                        return SCS900Strings.Item_WriteCalibrationToMemoryCard;
                    default:
                        break;
                }

                return NLSmartString.Empty;
            }
        }

        /// <summary>
        /// Returns false with errorMsg set when the current choices can't be exported. One
        /// exception: if the user cancels the boundary workflow, it returns false while errorMsg
        /// stays empty. The CopyDesign block is a separate if, so after it passes, the method
        /// reaches the final return true. WriteCalibration has no checks here.
        /// </summary>
        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            errorMsg = NLSmartString.Empty;

            if (SelectedOption == Options.CopyDesign)
            {
                if (SelectedDeviceOption == DeviceOptions.Earthworks)
                {
                    // For Earthworks the design comes from the open work order's selected design,
                    // not from GetSelectedDesign's result.
                    if (OpenWOWorkflowArgs.SelectedDesign.Value.IsEmpty())
                    {
                        errorMsg = SCS900Strings.Err_NoActiveDesign;
                        return false;
                    }
                    string designFolder;
                    string designName;
                    GetSelectedDesign(out designFolder, out designName);

                    string siteName = OpenWOWorkflowArgs.SelectedDesign.StringValue;
                    SCS900Project item = SCS900Project.GetProject(AllSiteSettings.ProjectPath);

                    // If the design has .tsv files, the user is told, and GetDXFFile is called
                    // with the same folder and site. The file list is then read again, and the
                    // check passes only if a .dxf file is now there.
                    if (item.GetDesignFiles(designFolder, siteName).Any(c => c.EndsWith(".tsv")))
                    {
                        ShowMessageBox(SCS900Strings.Msg_ProDataNoExport, MessageBoxType.OK);
                        GetDXFFile(designFolder, siteName);
                        if (!item.GetDesignFiles(designFolder, siteName).Any(c => c.EndsWith(".dxf")))
                        {
                            errorMsg = SCS900Strings.Err_NoDataToExport;
                            return false;
                        }
                    }
                }
                else
                {
                    string designFolder;
                    string designName;
                    // For other devices a design must be found by GetSelectedDesign, which reports
                    // failure through its return value.
                    if (!GetSelectedDesign(out designFolder, out designName))
                    {
                        errorMsg = SCS900Strings.Err_NoDesignSelectedForSite;
                        return false;
                    }
                }
            }
            if (SelectedOption == Options.SaveMeasureSurface)
            {
                // The name is trimmed before the empty check, so a name of only spaces counts as
                // missing.
                string designName = m_textBoxDesignNameControl.ValueText.ToString().Trim();
                if (string.IsNullOrEmpty(designName))
                {
                    errorMsg = SCS900Strings.Msg_EnterDesignName;
                    return false;
                }
                // The returned string holds the characters not allowed in a file name. An empty
                // result means the name is valid.
                string invalidChar = NLHelper.GetInvalidFileNameChars(designName);
                if (invalidChar.Length > 0)
                {
                    errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(
                        NLSmartString.FromFixedText(designName),
                        NLSmartString.FromFixedText(invalidChar));
                    return false;
                }

                // This only shows a notice and never fails validation.
                if (m_comboBoxLineworkControl.SelectedItem == SCS900Strings.Item_CopyDesignMapToNewDesign)
                {
                    if (m_surfaceTypeControl.SelectedIndex == 0)
                    {
                        ShowInfoMessage(SCS900Strings.Info_DesignLineworkExportDXFOnly);
                    }
                }

                // When there is no boundary, a choice workflow lets the user create one or let the
                // app form one. CheckBoundaryOption is attached as the PCCMap external task while
                // the workflow runs, and it is removed again afterwards.
                if (!FoundBoundary())
                {
                    IWorkflow boundaryChoices =
                        WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.Workflow_BoundaryChoices);
                    SelectChoicesArgs boundaryChoicesArgs;
                    List<NLSmartString> boundaryChoice;
                    boundaryChoicesArgs = (SelectChoicesArgs)boundaryChoices.Args;
                    boundaryChoice = new List<NLSmartString>();
                    boundaryChoicesArgs.WorkflowTitle = SCS900Strings.Workflow_OuterBoundaryNeeded;
                    boundaryChoice.Add(SCS900Strings.Item_CreateBoundary);
                    boundaryChoice.Add(SCS900Strings.Item_LetAppFormBoundary);
                    boundaryChoicesArgs.SelectChoices = boundaryChoice;
                    boundaryChoicesArgs.SelectTextLabel = SCS900Strings.Lbl_PromptToSelectBoundaryChoice;

                    boundaryChoicesArgs.SetExternalTask(WORKFLOW_EXTERNAL_TASK_TYPE.PCCMap, CheckBoundaryOption);
                    bool selectChoice = ExecuteWorkflow(boundaryChoices);
                    boundaryChoicesArgs.SetExternalTask(WORKFLOW_EXTERNAL_TASK_TYPE.PCCMap, null);
                    boundaryChoicesArgs.SelectTextLabel = null;
                    if (!selectChoice)
                    {
                        return false;
                    }

                    // If the user's choice still left no boundary, a surface can only be generated
                    // from points. Fewer than three Point geometries is an error.
                    if (!FoundBoundary())
                    {
                        if (SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), (uint)GeomType.Point).Count() < 3)
                        {
                            errorMsg = SCS900Strings.Err_TooFewPointsInGeneratingSurface;
                            return false;
                        }
                    }
                }

            }
            else if (SelectedOption == Options.MeasuredLinework)
            {
                // The field is cleared first so that a failed check never leaves an earlier name
                // in place. It is set only once both checks pass.
                m_fileName = string.Empty;
                string fileName = m_textExportFileNameControl.ValueText.ToString().Trim();
                if (string.IsNullOrEmpty(fileName))
                {
                    errorMsg = SCS900Strings.Err_NoFileNameSpecified;
                    return false;
                }

                string invalidChar = NLHelper.GetInvalidFileNameChars(fileName);
                if (invalidChar.Length > 0)
                {
                    errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(
                        NLSmartString.FromFixedText(fileName),
                        NLSmartString.FromFixedText(invalidChar));
                    return false;
                }
                m_fileName = fileName;
            }
            return true;
        }

        /// <summary>
        /// 1. check if there are design file(s) with same name in destination project
        /// 2. prompt user if he wants overwrite it.
        /// </summary>
        protected bool ConfirmDesignFolderOverwrite()
        {
            // m_strTargetPath must already be set by GetDestRootPath. OnAction does this first.
            string drive = m_strTargetPath;

            // Design folder check: for example, root "E:\" and design "Road" give "E:\Road". If
            // that folder exists, the user must confirm with OK to overwrite it.
            if (SelectedOption == Options.CopyDesign || SelectedOption == Options.SaveMeasureSurface)
            {
                string designName;

                if (SelectedOption == Options.CopyDesign && SelectedDeviceOption == DeviceOptions.Earthworks)
                {
                    // Uses the same design name source as OnValidateData for each device, so the
                    // folder checked matches the design that was validated.
                    designName = OpenWOWorkflowArgs.SelectedDesign.StringValue;
                }
                else
                {
                    if (SelectedOption == Options.CopyDesign)
                    {
                        string designFolder;
                        GetSelectedDesign(out designFolder, out designName);
                    }
                    else
                    {
                        designName = m_textBoxDesignNameControl.ValueText.ToString().Trim();
                    }
                }

                string targetFolder = Path.Combine(drive, designName);
                if (Directory.Exists(targetFolder))
                {
                    if (ShowMessageBox(SCS900Strings.Msg_OverwriteDesignInMemoryCard, MessageBoxType.OKCancel) !=
                        MessageBoxResultType.OK)
                    {
                        return false;
                    }
                }
            }

            // Linework goes to root\name\name.dxf. For example, m_fileName "Lines" gives
            // "E:\Lines\Lines.dxf". The prompt is shown only if that file exists. WriteCalibration
            // skips both checks and returns true.
            if (SelectedOption == Options.MeasuredLinework)
            {
                string desName = Path.Combine(drive, m_fileName);
                string newFile = Path.Combine(desName, string.Concat(m_fileName, ".dxf"));

                if (File.Exists(newFile) && ShowMessageBox(
                    SCS900Strings.Msg_OverwriteDesignInMemoryCard, MessageBoxType.OKCancel) != MessageBoxResultType.OK)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks that calibration data can go with the export, and returns false if the user
        /// cancels or no calibration exists for WriteCalibration. It then asks before overwriting
        /// an existing calibration file at the destination.
        /// </summary>
        protected bool CheckCalibrationExport()
        {
            string siteName = OpenWOWorkflowArgs.SelectedSite.StringValue;
            string dcFile = GetDCFile(siteName);
            // For a measured surface, a missing calibration is a warning the user may accept.
            if (SelectedOption == Options.SaveMeasureSurface)
            {
                if (!SCS900ShapeObjectDB.Instance.GetProjectionEngine().IsCalibrated())
                {
                    if (ShowMessageBox(
                        SCS900Strings.Msg_NoCalibrationFileInExportingGCS, MessageBoxType.OKCancel) != MessageBoxResultType.OK)
                    {
                        return false;
                    }
                }
            }
            else if (SelectedOption == Options.CopyDesign)
            {
                // Any site chosen in the combo other than index 0 replaces the work order's site.
                // The DC file is then looked up again for that site.
                if (SitesComboControl.SelectedIndex != 0)
                {
                    siteName = SitesComboControl.SelectedItem.ToString();
                }
                dcFile = GetDCFile(siteName);
                if (string.IsNullOrEmpty(dcFile))
                {
                    if (ShowMessageBox(
                        SCS900Strings.Msg_NoCalibrationFileInExportingGCS, MessageBoxType.OKCancel) != MessageBoxResultType.OK)
                    {
                        return false;
                    }
                }
            }
            else if (SelectedOption == Options.WriteCalibration)
            {
                // Writing calibration without a calibration is a hard error, with no option to go
                // on.
                if (!SCS900ShapeObjectDB.Instance.GetProjectionEngine().IsCalibrated())
                {
                    ShowErrorMessage(SCS900Strings.Err_NoCalibrationInExportingGCS);
                    return false;
                }
            }

            // The geoid notice is only informational and is skipped for Earthworks.
            if (SCS900ShapeObjectDB.Instance.GetProjectionEngine().IsCalibrated() &&
                (SelectedDeviceOption != DeviceOptions.Earthworks))
            {
                string used;
                if (SCS900ShapeObjectDB.Instance.GetProjectionEngine().ProjectionUsedGeoid(out used))
                {
                    ShowInfoMessage(SCS900Strings.Warning_GeoidCannotBeExported);
                }
            }

            string drive = m_strTargetPath;
            string targetFolder = "";

            // Builds the same destination folder as ConfirmDesignFolderOverwrite. For
            // WriteCalibration it stays empty, so the file goes in the root.
            if (SelectedOption == Options.CopyDesign || SelectedOption == Options.SaveMeasureSurface)
            {
                string designName;
                if (SelectedOption == Options.CopyDesign && SelectedDeviceOption == DeviceOptions.Earthworks)
                {
                    designName = OpenWOWorkflowArgs.SelectedDesign.StringValue;
                }
                else if (SelectedOption == Options.CopyDesign)
                {
                    string designFolder;
                    GetSelectedDesign(out designFolder, out designName);
                }
                else
                {
                    designName = m_textBoxDesignNameControl.ValueText.ToString().Trim();
                }

                targetFolder = Path.Combine(drive, designName);
            }
            else if (SelectedOption == Options.MeasuredLinework)
            {
                targetFolder = Path.Combine(drive, m_fileName);
            }

            // Earthworks takes a .cal file and the other devices a .cfg file. For example, site
            // "Site1" with CB450CB460 and WriteCalibration at root "E:\" gives "E:\Site1.cfg".
            string fileExt = SelectedDeviceOption == 
                DeviceOptions.Earthworks ? ".cal" : ".cfg";

            // Path.GetTempFileName creates an empty file with a unique name. The extension is then
            // added to the returned path string.
            string tempDriveFullName = Path.GetTempFileName();
            tempDriveFullName += fileExt;
            string targetFile = Path.Combine(targetFolder.Length > 0 ? targetFolder : drive, siteName + fileExt);

            // The overwrite prompt shows only when a source DC file exists on disk and the target
            // file already exists. The message text depends on the device.
            if (!string.IsNullOrEmpty(dcFile)
                && File.Exists(dcFile)
                && File.Exists(targetFile))
            {
                if (ShowMessageBox(SelectedDeviceOption == DeviceOptions.Earthworks ?
                    SCS900Strings.Msg_OverwriteCalFile : SCS900Strings.Msg_OverwriteCFGFile, MessageBoxType.OKCancel) != MessageBoxResultType.OK)
                {
                    File.Delete(tempDriveFullName);
                    return false;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// The order matters: the root path must be known before the other two checks build their
        /// paths from it. A false result at any step ends the action. The shown code writes no
        /// export files here.
        /// </summary>
        protected override bool OnAction()
        {
            //Check folder location first.
            if (!GetDestRootPath(out m_strTargetPath))
            {
                return false;
            }

            if (!CheckCalibrationExport())
            {
                return false;
            }

            if (!ConfirmDesignFolderOverwrite())
            {
                return false;
            }

            return true;
        }
    }
}

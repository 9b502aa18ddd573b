/*
 * Collects a name for a new work order and optional instruction text, then creates the work order
 * under the selected site. OnValidateData rejects a name that is empty, contains characters
 * invalid in a file name, or matches an existing work order folder ignoring case; it stores an
 * accepted name in NewWorkOrder. OnAction acts only when NewWorkOrder is valid. It creates the
 * folder, writes any instructions to a text file, moves the name into SelectedWorkOrder, clears
 * NewWorkOrder, and saves the name through WOSettings. If that save fails it returns false;
 * otherwise it reloads the design parameters and, on a calibrated projection, flags DC-file
 * logging.
 */
using System;
using System.IO;
using System.Text;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class NewWorkOrderWorkflow : WorkflowStep
{
    private IGCEditableTextControl m_txtWorkOrderName;

    public NewWorkOrderWorkflow(IWorkflowArgs args)
        : base(args)
    {
    }
    /// <summary>
    /// Optional instruction text, written to a file in OnAction only when it is not empty.
    /// </summary>
    private IGCEditableTextControl m_txtWOTaskLog;

    public override NLSmartString TaskName
    {
        get { return SCS900Strings.Task_NewWorkOrder; }
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        this.m_txtWorkOrderName = UIFactory.CreateEditableTextControl();
        this.m_txtWOTaskLog = UIFactory.CreateTaskLogTextBox(SCS900Strings.Lbl_Instruction_optional, false);
        this.m_txtWorkOrderName.ValueWidthType = UIControlWidthType.ExtraWide;
        this.m_txtWorkOrderName.LabelText = SCS900Strings.Lbl_WorkOrderName;
        panel.AddControl(this.m_txtWorkOrderName);
        panel.AddControl(this.m_txtWOTaskLog);
        // The instruction box is made the panel's main control, not the name box.
        panel.SetMainControl(this.m_txtWOTaskLog, false, 1);
        return true;
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        // The loop body returns on its first pass, so it acts as a single check. When
        // IsAcceptingData is false, validation succeeds without any checks and leaves NewWorkOrder
        // unchanged.
        while (IsAcceptingData)
        {
            string workOrderName = m_txtWorkOrderName.ValueText.ToString();

            if (string.IsNullOrEmpty(workOrderName))
            {
                errorMsg = SCS900Strings.Err_ValueCannotBeEmpty;
                return false;
            }

            // Returns the offending characters; any result at all rejects the name and lists those
            // characters in the error.
            string invalidChars = NLHelper.GetInvalidFileNameChars(workOrderName);

            if (invalidChars.Length > 0)
            {
                errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(
                    NLSmartString.FromFixedText(workOrderName),
                    NLSmartString.FromFixedText(invalidChars));

                return false;
            }

            var validWorkOrders = SCS900Project.GetProject(Project).GetWorkOrderPaths(OpenWOWorkflowArgs.SelectedSite.StringValue);

            for (int i = 0; i < validWorkOrders.Length;)
            {
                string validPath = validWorkOrders[i];

                // Only the last path component is compared, ignoring case, so the name "pit a"
                // collides with an existing folder ending in "Pit A".
                if (Path.GetFileName(validPath).Equals(workOrderName, StringComparison.OrdinalIgnoreCase))
                {
                    errorMsg = SCS900Strings.Err_WorkOrderAlreadyExists;
                    return false;
                }
                ++i;
            }

            // NewWorkOrder is set only after every check passes, because OnAction keys on its
            // validity.
            SetParamValue(OpenWOWorkflowArgs.NewWorkOrder, NLSmartString.FromFixedText(workOrderName));

            errorMsg = null;
            return true;
        }

        errorMsg = null;
        return true;
    }

    protected override bool OnAction()
    {
        // With no pending name, the step succeeds without creating anything or reloading
        // parameters.
        if (OpenWOWorkflowArgs.NewWorkOrder.IsValid)
        {
            string folderPath = SCS900Project.GetProject(Project).CreateWorkOrder(
                OpenWOWorkflowArgs.SelectedSite.StringValue,
                OpenWOWorkflowArgs.NewWorkOrder.StringValue);

            if (!m_txtWOTaskLog.ValueText.IsEmpty())
            {
                string wotaskLogFolder = SCS900Project.GetProject(Project).GetWorkOrderPath(
                    OpenWOWorkflowArgs.SelectedSite.StringValue,
                    OpenWOWorkflowArgs.NewWorkOrder.StringValue);

                // The target path is the work order folder, the separator, the work order name,
                // and the task-log file-name suffix.
                string filePath = wotaskLogFolder + SCS900Strings.PlainText_PathSeparator
                    + OpenWOWorkflowArgs.NewWorkOrder.StringValue + SCS900Strings.PlainText_FileNameForWOTaskLog;

                bool isNewFile;

                // An existing task-log file is deleted and rewritten at the same path.
                if (!File.Exists(filePath))
                {
                    isNewFile = true;
                }
                else
                {
                    File.Delete(filePath);
                    isNewFile = false;
                }

                // When no task-log file exists yet, the first work order file whose extension
                // matches PlainText_FileExtensionWithDot (compared ignoring case) is deleted, and
                // its path is reused for the instructions.
                if (isNewFile)
                {
                    string[] existingFiles = SCS900Project.GetProject(Project).GetWorkOrderFiles(
                        OpenWOWorkflowArgs.SelectedSite.StringValue,
                        OpenWOWorkflowArgs.NewWorkOrder.StringValue);

                    int j = 0;

                    while (j < existingFiles.Length)
                    {
                        string existingFile = existingFiles[j];

                        if (string.Compare(
                            SCS900Strings.PlainText_FileExtensionWithDot, Path.GetExtension(existingFile), true) == 0)
                        {
                            File.Delete(existingFile);
                            filePath = existingFile;
                            break;
                        }
                        ++j;
                    }
                }

                // FileMode.Create creates or truncates the file, FileShare.None keeps it exclusive
                // while writing, and Encoding.UTF8 makes StreamWriter write a byte-order mark.
                using (var stream = File.Open(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
                {
                    writer.WriteLine(this.m_txtWOTaskLog.ValueText.ToString());
                }
            }

            // The name is copied first and NewWorkOrder is reset afterwards, so a later pass
            // through OnAction does not create the work order again.
            SetParamValue(OpenWOWorkflowArgs.SelectedWorkOrder, OpenWOWorkflowArgs.NewWorkOrder.Value);

            ResetParamValue(OpenWOWorkflowArgs.NewWorkOrder);

            // If saving the name fails, the step fails before the design parameters are reloaded.
            if (!WOSettings.Instance.SetWOName(OpenWOWorkflowArgs.SelectedWorkOrder.StringValue))
            {
                return false;
            }
        }
        else
        {
            return true;
        }

        // Reloads the selected design and the second surface design from WOSettings now that the
        // active work order has changed.
        WorkflowManager.Instance.ReloadParams(WOSettings.Instance, OpenWOWorkflowArgs.SelectedDesign, MeasurementSettingWorkflowArgs.SecondSurfaceDesign);

        if (SCS900ShapeObjectDB.Instance.GetProjectionEngine().IsCalibrated())
        {
            SetParamBoolValue(OpenWOWorkflowArgs.NeedToLogDcFile, true);
        }

        return true;
    }
}

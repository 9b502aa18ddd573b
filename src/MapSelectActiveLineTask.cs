/*
 * A panel-less task that exists only to run a SelectWorkingAlignmentCommand as its post command.
 * It shows nothing, always validates and acts successfully, and exposes the command's result as
 * its own SelectedAlignment.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;

internal class MapSelectActiveLineTask : WorkflowPanelTask
{
    private SelectWorkingAlignmentCommand command;

    /// <summary>
    /// The command is created in the constructor, so this is never read through a null field.
    /// </summary>
    public IGCAlignment SelectedAlignment => command.SelectedAlignment;

    public override NLSmartString TaskName => NLSmartString.Empty;

    public MapSelectActiveLineTask(IWorkflowArgs c)
      : base(c)
    {
        // Set before the post command is attached, marking the task as run only through that
        // command.
        PostCommandOnly = true;
        command = new SelectWorkingAlignmentCommand(this);
        SetPostCommand(command);
    }

    /// <summary>
    /// Returns true without adding anything to the panel.
    /// </summary>
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory) => true;

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = null;
        return true;
    }

    protected override bool OnAction() => true;
}

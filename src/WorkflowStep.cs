using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Data.DataManagement;

#region WorkflowStep
internal abstract class WorkflowStep : WorkflowPanelTask
{

    protected string DataString
    {
        get { return GetData(WorkflowDataKeys.InputFileName).ToString(); }
    }
    public WorkflowStep(IWorkflowArgs workflowArgs) : base(workflowArgs)
    {

    }
}
#endregion

/*
 * Base for workflow panel steps that gives subclasses the input file name from workflow data and
 * the current project from the site settings' project path.
 */
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Settings;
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

    /// <summary>The project (root data) folder.</summary>
    protected string Project
    {
        get { return AllSiteSettings.ProjectPath; }
    }

    protected SCS900Project GetProject()
    {
        return SCS900Project.GetProject(Project);
    }
}
#endregion

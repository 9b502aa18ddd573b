using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Data.DataManagement
{
    // This workflow allows the user to select a boundary
    public class SelectOneBoundaryWorkflow : DataBaseSingleTaskWorkflow
    {
        public SelectOneBoundaryWorkflow(IWorkflowArgs args)
            : base(args, new SelectOneBoundaryTask(args))
        {

        }
    }
}

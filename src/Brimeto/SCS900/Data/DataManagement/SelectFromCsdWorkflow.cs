/*
 * Defines a data-panel workflow named from the select-from-CSD resource string, built from one
 * coordinate system task that it registers as both its first and its last step.
 */
using System.Windows.Forms;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Framework.Diagnostics;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SelectFromCsdWorkflow : DataPanelBasedWorkflow
    {
        #region Properties

        public override NLSmartString WorkflowName =>
            SCS900Strings.Workflow_SelectFromCSD;

        #endregion

        public SelectFromCsdWorkflow( IWorkflowArgs args )
            : base( args )
        {
            // The task is built from the workflow's own Args, so it sees the arguments passed to
            // this workflow.
            var coordinateSystemTask = new CoordinateSystemTask( Args );
            AddInitialTask( coordinateSystemTask );
            // Passing the same instance to both calls means the workflow starts and ends on this
            // one task, with no other step between.
            SetFinalTask( coordinateSystemTask );
        }
    }
}

/*
 * Runs the avoidance-zone settings as a one-step workflow whose only task is the tolerance panel,
 * which gets this workflow's arguments.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Base;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class AvoidanceZoneSettingsWorkflow : DataPanelBasedWorkflow
    {
        #region properties
        public override NLSmartString WorkflowName
        {
            get
            {
                return SCS900Strings.Title_AvoidanceZoneSettings;
            }
        }
        #endregion

        public AvoidanceZoneSettingsWorkflow(IWorkflowArgs args)
            : base(args)
        {
            // The same instance is both the initial and the final task, so validating that one
            // panel completes the workflow.
            AvoidanceZoneToleranceTask m_taskPanel = new AvoidanceZoneToleranceTask(this.Args);
            AddInitialTask(m_taskPanel);
            SetFinalTask(m_taskPanel);
        }
    }
}

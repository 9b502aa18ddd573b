/*
 * Sets up a workflow whose first and final task is the export task, with a branch to the style
 * guide definition task whenever that task's IsStyleGuideBeingEdited condition holds. After the
 * style guide task finishes, control always returns to the export task. Cancel and accept add
 * nothing beyond the base class behaviour.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.ErrorLogging;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class ExportMeasuredDataWorkflow : DataPanelBasedWorkflow
    {
        #region IWorkflow Overrides

        public override NLSmartString WorkflowName => SCS900Strings.Workflow_ExportMeasuredData;

        #endregion //IWorkflow Overrides

        #region Constructor
        public ExportMeasuredDataWorkflow(IWorkflowArgs args) :
            base(args)
        {
            // The variable named exportMeasuredDataTask holds the style guide definition task, and
            // conditionTask holds the export task; the links below rely on that pairing.
            StyleGuideDefinitionTask exportMeasuredDataTask = new StyleGuideDefinitionTask(Args);
            ExportMeasureDataTask conditionTask = new ExportMeasureDataTask(Args);

            AddInitialTask(conditionTask);
            // This link is followed only when IsStyleGuideBeingEdited holds, so the style guide
            // task is a side step rather than a required stage.
            AddTaskLink(conditionTask, conditionTask.IsStyleGuideBeingEdited, exportMeasuredDataTask);
            // This is an unconditional return link, so editing a style guide always leads back to
            // the export task and the workflow can end there.
            AddTaskLink(exportMeasuredDataTask, conditionTask);
            SetFinalTask(conditionTask);
        }
        #endregion //Constructor

        #region WorkFlow State Handling

        /// <summary>
        /// Cancel and accept defer fully to the base class; the overrides are hooks for
        /// workflow-specific handling.
        /// </summary>
        protected override bool OnWorkflowCancel()
        {
            return base.OnWorkflowCancel();
        }

        protected override bool OnWorkflowAccept()
        {
            return base.OnWorkflowAccept();
        }

        #endregion //WorkFlow State Handling
    }
}

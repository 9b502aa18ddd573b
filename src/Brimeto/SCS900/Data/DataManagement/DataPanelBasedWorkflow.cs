/*
 * Makes the right function key of panel-based data workflows open the instrument configuration
 * workflow, but only while an S-series instrument is connected and the connection has not been
 * lost.
 */
using System;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.Notelib;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    public abstract class DataPanelBasedWorkflow : PanelBasedWorkflow
    {
        public DataPanelBasedWorkflow(IWorkflowArgs args) : base(args)
        {
        }

        protected override void OnRightfunctionKey(object sender, EventArgs args)
        {
            // When any of the three checks fails, the key press is silently ignored.
            if (InstrumentsInterface.TheInstruments.ConnectedToInstrument && InstrumentsInterface.TheInstruments.IsBrimetoSSeriesInstrument() && !InstrumentsInterface.TheInstruments.IsConnectionLost())
            {
                IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.CS900_INSTRUMENT_CONFIGURATION);
                // The configuration workflow is run from within this workflow.
                ExecuteWorkflow(workflow);
            }

        }
    }
}

using System;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Base class of the Data workflows.  It catches the viewport right-click function key.
	/// </summary>
	public abstract class DataBaseSingleTaskWorkflow : SingleTaskWorkflow
	{
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="args">Workflow args.</param>
		/// <param name="task">Default task.</param>
		public DataBaseSingleTaskWorkflow(IWorkflowArgs args, WorkflowPanelTask task)
            : base(args, task)
        {
        }

		/// <summary>
		/// This overrides the method in Workflow base class and
		/// start the instrument workflow when right clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		protected override void OnRightfunctionKey(object sender, EventArgs args)
		{
			if (!InstrumentsInterface.TheInstruments.ConnectedToInstrument)
				return;
			else if (!InstrumentsInterface.TheInstruments.IsBrimetoSSeriesInstrument())
				return;
			else if (InstrumentsInterface.TheInstruments.IsConnectionLost())
				return;
			else
			{
				// Kick off the instrument workflow when right function key pushed
				IWorkflow instrumentWorkflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.INSTRUMENT_WIZARD);
				this.ExecuteWorkflow(instrumentWorkflow);
			}
		}
	} // class DataBaseSingleTaskWorkflow
}

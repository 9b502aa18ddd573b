/*
 * Runs a GPS receiver reset as an asynchronous, cancellable command for the antenna height panel.
 * It shows a connecting message first, then sends the reset and waits a fixed time before it
 * finishes: 50000 tick-count units for a real receiver, 5000 for a fake one.
 */
using System.Threading;
using Brimeto.Notelib;
using Brimeto.SCS900.Driver.GPS;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

internal class ReceiverResetCommand : AsynchronousCommand
{
	private AntennaHeightPanel mPanel;

	public override bool IsCancelEnabled
	{
		get { return true; }
	}

	public ReceiverResetCommand(AntennaHeightPanel panel)
		: base(panel)
	{
		mPanel = panel;
	}

	protected override bool OnStart()
	{
		base.UpdateWaitMessageBox(SCS900Strings.Wait_Connecting);
		return true;
	}

	protected override bool OnExecute()
	{
		GPSInterface.TheReceivers.ResetReceiver();

		// Elapsed time is measured from this tick count, taken right after the reset call returns.
		uint currentTime = NLHelpers.SafeGetTickCount();
		int delay = 50000;

		if (GPSInterface.TheReceivers.IsFakeGPS)
		{
			delay = 5000;
		}

		// Unsigned subtraction keeps the elapsed value correct across tick-counter wraparound, and
		// the wait can overrun the delay by up to one sleep interval.
		while (NLHelpers.SafeGetTickCount() - currentTime < delay)
		{
			Thread.Sleep(1000);
		}

		return true;
	}

	protected override bool OnFinish()
	{
		return true;
	}

	protected override bool OnCancel()
	{
		return true;
	}
}

/*
 * Workflow panel task whose panel shows a single multi-line prompt asking for a USB device to be
 * inserted, and whose action step returns true without further work.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;


internal class MeasureUsbPanelTask : WorkflowPanelTask
{
	public override NLSmartString TaskName
	{
		get
		{
			return SCS900Strings.Task_MeasureupUSB;
		}
	}
	
	public MeasureUsbPanelTask(IWorkflowArgs workflowArgs) : 
		base(workflowArgs)
	{
	}
	
	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		IGCStaticTextControl iGCStaticTextControl = UIFactory.CreateStaticTextControl();
		// Set before the text is assigned so the prompt can span several lines.
		iGCStaticTextControl.IsMultiLine = true;
		iGCStaticTextControl.StaticText = SCS900Strings.Msg_InsertUSB;
		panel.AddControl(iGCStaticTextControl);
		return true;
	}
	
	/// <summary>
	/// Only returns true.
	/// </summary>
	protected override bool OnAction()
	{
		return true;
	}
}

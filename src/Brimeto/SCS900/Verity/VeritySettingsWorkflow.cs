/*
 * Sets up a settings workflow whose only task is a login panel for the Verity connection. The task
 * shows editable URL, user name and password fields filled in from VerityArgs. On validation it
 * writes the edited text back into those arguments. The same task object is registered as both the
 * initial and the final task, so the workflow consists of this one panel.
 */
using System;

using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Application;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Verity
{
    public class VeritySettingsWorkflow : PanelBasedWorkflow
    {
        public VeritySettingsWorkflow(IWorkflowArgs args)
            : base(args)
        {
            VerityLoginTask task = new VerityLoginTask(Args);
            base.AddInitialTask(task);
            base.SetFinalTask(task);
        }

        public override NLSmartString WorkflowName
        {
            get 
            {
                // Uses the same settings title format as the task's TaskName.
                return SCS900Strings.Task_EZ_Level_SettingsFormat(SCS900Strings.Lbl_Verity);
            }
        }

        /// <summary>
        /// Empty override, so the base class's right function key handling does not run for this
        /// workflow.
        /// </summary>
        protected override void OnRightfunctionKey(object sender, EventArgs args)
        {
        }
    }
}

class VerityLoginTask : WorkflowPanelTask
{
    /// <summary>
    /// These controls are created in OnCreatePanel and read in OnValidateData, so validation
    /// depends on the panel having been created first.
    /// </summary>
    private IGCEditableTextControl mUrl;
    private IGCEditableTextControl mUserName;
    private IGCEditableTextControl mPassword;

    public VerityLoginTask(IWorkflowArgs wArgs)
        : base(wArgs)
    {
    }

    public override NLSmartString TaskName
    {
        get
        {
            return SCS900Strings.Task_EZ_Level_SettingsFormat(SCS900Strings.Lbl_Verity);
        }
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        
        mUrl = UIFactory.CreateEditableTextControl();
        // The URL label is fixed text rather than a resource string.
        mUrl.LabelText = NLSmartString.FromFixedText("URL");
        mUrl.ValueWidthType = UIControlWidthType.DoubleWidth;
        mUrl.ValueText = VerityArgs.URL.Value;

        mUserName = UIFactory.CreateEditableTextControl();
        mUserName.LabelText = SCS900Strings.Lbl_InternetServerUserName;
        mUserName.ValueWidthType = UIControlWidthType.DoubleWidth;
        mUserName.ValueText = VerityArgs.Username.Value;

        mPassword = UIFactory.CreateEditableTextControl();
        mPassword.LabelText = SCS900Strings.Lbl_Password;
        mPassword.ValueWidthType = UIControlWidthType.DoubleWidth;
        // The mask applies to this control, but its ValueText is still what OnValidateData saves
        // to VerityArgs.Password.
        mPassword.UsePasswordMask = true;
        mPassword.ValueText = VerityArgs.Password.Value;

        panel.AddControl(mUrl);
        panel.AddControl(mUserName);
        panel.AddControl(mPassword);

        return true;
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        // No checks are made: whatever the three fields hold, empty included, is stored, and
        // validation always succeeds with an empty message.
        base.SetParamValue(VerityArgs.URL, mUrl.ValueText);
        base.SetParamValue(VerityArgs.Username, mUserName.ValueText);
        base.SetParamValue(VerityArgs.Password, mPassword.ValueText);
        errorMsg = NLSmartString.Empty;
        return true;
    }

    /// <summary>
    /// Nothing is done on action; the values were already stored during validation.
    /// </summary>
    protected override bool OnAction()
    {
        return true;
    }
}

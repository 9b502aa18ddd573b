/*
 * Shows a read-only description page inside a one-step workflow. The workflow constructor
 * registers one DescriptionHelpTask as both its initial and its final task. That task's panel
 * holds a single multi-line static text on a white background. The panel hides the OK button and
 * relabels the cancel button as close. DescHelpArgs adds nothing to BaseWorkflowArgs.
 */
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;
using System.Drawing;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Coplanar descriptions workflow
    /// </summary>
    public class MeasureupDescriptionHelpWorkflow : DataPanelBasedWorkflow
    {
        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public MeasureupDescriptionHelpWorkflow(IWorkflowArgs args)
            : base(args)
        {
            DescriptionHelpTask task = new DescriptionHelpTask(args);
            
            AddInitialTask(task);
            SetFinalTask(task);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns the name of this workflow
        /// </summary>
        public override NLSmartString WorkflowName
        {
            get
            {
                return SCS900Strings.Lbl_Description;
            }
        }
        #endregion
    }

    /// <summary>
    /// Arguments for the description help workflow
    /// </summary>
    public class DescHelpArgs : BaseWorkflowArgs
    {
        /// <summary>
        /// Adds no members, so it carries only what BaseWorkflowArgs provides.
        /// </summary>
        public DescHelpArgs()
        {
        }
    }
}

/// <summary>
/// Description task reports coplanar descriptions
/// </summary>
internal class DescriptionHelpTask : WorkflowPanelTask
{
    #region Construction/Destruction

    /// <summary>
    /// Constructor
    /// </summary>
    public DescriptionHelpTask(IWorkflowArgs args)
        : base(args)
    {
    }
    #endregion

    #region Properties
    public override NLSmartString TaskName
    {
        get
        {
            return SCS900Strings.Lbl_Description;
        }
    }
    #endregion

    #region Workflow Overrides
    
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {

        // Static text
        IGCStaticTextControl staticText = UIFactory.CreateStaticTextControl();
        staticText.StaticText = SCS900Strings.Msg_MeasureUpDescription;
        staticText.BackColor = Color.White;

        staticText.IsMultiLine = true;
        // Once OK is hidden, the relabelled cancel button is the only button this panel sets up
        // for leaving the page.
        SetCancelButtonText(SCS900Strings.Btn_Close);
        ShowOkButton(false);
        
        panel.AddControl(staticText);

        return true;
    }

    /// <summary>
    /// No data is collected on this page, so the action always succeeds.
    /// </summary>
    protected override bool OnAction()
    {
        return true;
    }

    #endregion
}

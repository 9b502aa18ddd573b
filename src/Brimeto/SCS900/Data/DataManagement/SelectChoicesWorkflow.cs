/*
 * Shows the choices stored in SelectChoicesArgs as a list and writes the user's pick back into
 * those same args. The workflow's constructor creates one SelectChoicesPanelTask and registers it
 * as both the initial and the final task. When its panel is created, the task fills a list control
 * and a parallel name list in the same order. On validation it copies the first selected name and
 * index into the args, or returns an error message when nothing is selected. OnAction has no work
 * left to do and simply succeeds.
 */
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.Notelib.Resources;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.GPSDataService;
using Brimeto.SCS900.Framework.InstrumentDataService;
using Brimeto.SCS900.Framework.SESSION;
using Brimeto.SCS900.Framework.Utils;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Resources.Bitmaps;
using Brimeto.SCS900.Resources.Strings;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.UI.Gizmo;

internal class SelectChoicesPanelTask : WorkflowPanelTask
{
    public override NLSmartString TaskName
    {
        get { return ((SelectChoicesArgs)Args).WorkflowTitle; }
    }
    protected IGCListViewControl choiceListControl;
    /// <summary>
    /// Filled in step with the list control's items, so a selected index in the control is also a
    /// valid index here.
    /// </summary>
    protected List<NLSmartString> choiceNames = new List<NLSmartString>();
    public SelectChoicesPanelTask(IWorkflowArgs args) : base(args) { }
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        List<NLSmartString> choices = ((SelectChoicesArgs)Args).SelectChoices;
        choiceListControl = UIFactory.CreateSelectChoicesListControl();
        foreach (NLSmartString choice in choices) {
            choiceListControl.AddItem(choice);
            // Adding to both collections in the same loop keeps positions aligned; for example,
            // the third choice is item 2 in the control and choiceNames[2].
            choiceNames.Add(choice);
        }
        panel.AddControl(choiceListControl);
        return true;
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = null;
        // Only the first selected index is used, even if the control reports several; with an
        // empty selection the method sets the error text and returns false.
        if (choiceListControl.SelectedIndices.Count > 0) {
            SelectChoicesArgs choiceArgs = (SelectChoicesArgs)Args;
            choiceArgs.SelectedChoiceName = choiceNames[choiceListControl.SelectedIndices[0]];
            choiceArgs.SelectedChoiceIndex = choiceListControl.SelectedIndices[0];
            return true;
        }
        errorMsg = SCS900Strings.Err_SelectOneChoice;
        return false;
    }

    /// <summary>
    /// Returns true without further work because validation has already stored the selection in the
    /// args.
    /// </summary>
    protected override bool OnAction()
    {
        return true;
    }
}

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SelectChoicesWorkflow : DataPanelBasedWorkflow
    {
        public override NLSmartString WorkflowName
        {
            get { return ((SelectChoicesArgs)Args).WorkflowTitle; }
        }

        public SelectChoicesWorkflow(IWorkflowArgs args) : base(args)
        {
            // Using the same task object as both initial and final task gives this workflow
            // exactly one panel.
            var cr = new SelectChoicesPanelTask(Args);
            AddInitialTask(cr);
            SetFinalTask(cr);
        }
    }
}

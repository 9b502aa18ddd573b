/*
 * Synchronously looks up the working alignment for a polyline. It reads the polyline from the
 * MapSelectActiveLineArgs, shows a wait message, and asks the shape object database to pick the
 * alignment. It stores the result where the owning task can read it.
 */
using System;
using System.Windows.Forms;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.DataManagement.Workflows;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class SelectWorkingAlignmentCommand : SynchronousCommand
{
    private IGCPolyline polylineToSelect;
    private IGCAlignment selectedAlignment;
    /// <summary>
    /// Static and created lazily, so every instance shares one delegate that wraps
    /// Application.DoEvents.
    /// </summary>
    private static System.Action doEventsCallback;

    public IGCPolyline PolylineToSelect
    {
        get => polylineToSelect;
        private set => polylineToSelect = value;
    }

    public IGCAlignment SelectedAlignment
    {
        get => selectedAlignment;
        private set => selectedAlignment = value;
    }

    public override bool HideCancelButton => true;

    public override bool IsCancelEnabled => true;

    public SelectWorkingAlignmentCommand(WorkflowPanelTask c)
      : base(c)
    {
    }

    /// <summary>
    /// The order matters: the polyline is captured and the wait message is shown before the
    /// blocking lookup starts. Success is reported regardless of whether an alignment was found.
    /// </summary>
    protected override bool OnExecute()
    {
        PolylineToSelect = ((MapSelectActiveLineArgs)Args).PolylineToSelect;
        UpdateWaitMessageBox(SCS900Strings.Wait_GeneratingXSectionLines);
        SelectAlignment();
        return true;
    }

    protected override bool OnFinish() => true;

    private void SelectAlignment()
    {
        SCS900ShapeObjectDB instance = SCS900ShapeObjectDB.Instance;
        IGCPolyline polyline = PolylineToSelect;
        // Not locked, so two threads could each create a delegate. Either delegate has the same
        // effect.
        if (doEventsCallback == null)
            doEventsCallback = new System.Action(DoEvents);
        // Passes the polyline together with a callback that pumps the Windows Forms message queue
        // whenever the database invokes it.
        SelectedAlignment = instance.SelectWorkingAlignment(polyline, doEventsCallback);
    }

    private static void DoEvents() => Application.DoEvents();
}

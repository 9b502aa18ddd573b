using System;

using Brimeto.Notelib;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

/// <summary>
/// Task that measures the three points needed for the excavator center of rotation (COR)
/// </summary>
internal class ExcavatorCorWorkflow : PointMeasureTask
{
    private IGCClickableBitmapControl m_ctrlClickOnPanel;

    /// <summary>
    /// Returns the Task Name
    /// </summary>
    public override NLSmartString TaskName
    {
        get
        {
            return SCS900Strings.Lbl_Excavator_COR;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExcavatorCorWorkflow"/> class.
    /// </summary>
    /// <param name="workflowArgs">The workflow args.</param>
    public ExcavatorCorWorkflow(IWorkflowArgs workflowArgs)
        : base(workflowArgs)
    {
    }

    #region TaskBase Members

    /// <summary>
    /// Called when [create panel].
    /// </summary>
    /// <param name="panel">The panel.</param>
    /// <param name="UIFactory">The UI factory.</param>
    /// <returns></returns>
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        // this task has a click map
        m_ctrlClickOnPanel = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Excavator_COR_Final, "");

        // regions 0 to 2 measure the points, region 3 selects DR and region 4 the prism target
        m_ctrlClickOnPanel.SetRegionClickEventHandler(0, new EventHandler(OnFirstPointClick));
        m_ctrlClickOnPanel.SetRegionClickEventHandler(1, new EventHandler(OnSecondPointClick));
        m_ctrlClickOnPanel.SetRegionClickEventHandler(2, new EventHandler(OnThirdPointClick));
        m_ctrlClickOnPanel.SetRegionClickEventHandler(3, new EventHandler(OnDirectReflexClick));
        m_ctrlClickOnPanel.SetRegionClickEventHandler(4, new EventHandler(OnPrismClick));

        // display in the workflow panel
        panel.AddControl(m_ctrlClickOnPanel);

        ResetClickMap();
        ApplyPrismSettings();

        System.Threading.Thread.Sleep(500);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        return true;
    }


    /// <summary>
    /// Called when [validate data].
    /// </summary>
    /// <param name="errorMsg">The error MSG.</param>
    /// <returns></returns>
    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        if ((StoredPoint32 == null) || (StoredPoint33 == null) || (StoredPoint34 == null))
        {
            errorMsg = SCS900Strings.Err_NeedAllPoints;
            return false;
        }
        errorMsg = null;
        return true;
    }

    #endregion

    /// <summary>
    /// Sets all click map regions to the unselected state and clears the measured points
    /// </summary>
    private void ResetClickMap()
    {
        m_ctrlClickOnPanel.SetRegionBitmapIndex(0, 0);
        m_ctrlClickOnPanel.SetRegionBitmapIndex(1, 0);
        m_ctrlClickOnPanel.SetRegionBitmapIndex(2, 0);
        m_ctrlClickOnPanel.SetRegionBitmapIndex(3, 0);
        m_ctrlClickOnPanel.SetRegionBitmapIndex(4, 0);

        StoredPoint32 = null;
        StoredPoint33 = null;
        StoredPoint34 = null;
    }

    /// <summary>
    /// Selects the click map region and measures a point; the region is unselected again if the measurement fails
    /// </summary>
    private void MeasurePointFromRegion(int region, out NLLocation location, string pointName)
    {
        m_ctrlClickOnPanel.SetRegionBitmapIndex(region, 1);

        if (!TryMeasurePoint(out location, pointName))
        {
            m_ctrlClickOnPanel.SetRegionBitmapIndex(region, 0);
        }
    }

    /// <summary>
    /// Switches the instrument to direct reflex (reflectorless) measurement
    /// </summary>
    private void SelectDirectReflex(int selectedRegion, int deselectedRegion)
    {
        m_ctrlClickOnPanel.SetRegionBitmapIndex(selectedRegion, 1);
        m_ctrlClickOnPanel.SetRegionBitmapIndex(deselectedRegion, 0);

        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.DirectReflex);
        InstrumentsInterface.TheInstruments.SetDRMode(true);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(true);
        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.DirectReflex);

        ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.DR_TARGET_WORKFLOW));
    }

    /// <summary>
    /// Switches the instrument back to prism measurement and lets the user choose the target
    /// </summary>
    private void SelectPrismTarget(int deselectedRegion, int selectedRegion)
    {
        m_ctrlClickOnPanel.SetRegionBitmapIndex(selectedRegion, 1);
        m_ctrlClickOnPanel.SetRegionBitmapIndex(deselectedRegion, 0);

        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
        InstrumentsInterface.TheInstruments.SetDRMode(false);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        InstrumentsInterface.TheInstruments.SetAutolock(true);

        if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.CHANGE_TARGET_WORKFLOW)))
        {
            return;
        }

        PrismTypes prismType = InstrumentsInterface.TheInstruments.GetCurrentPrismType();

        if (prismType == PrismTypes.ActiveTarget)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.ActiveTarget, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveTarget);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget);
        }
        else if (prismType == PrismTypes.MultiTrack)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.MultiTrack, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.MultiTrack);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.MultiTrack);
        }
        else if (prismType == PrismTypes.ActiveTrack)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.ActiveTrack, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveTrack);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTrack);
        }
        else if (prismType == PrismTypes.Round)
        {
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Round);
        }
        else if (prismType == PrismTypes.ReflectiveTape)
        {
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ReflectiveTape);
            InstrumentsInterface.TheInstruments.SetAutolock(false);
        }
        else
        {
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
        }
    }

    #region ClickMap Handlers

    /// <summary>
    /// Handles the first point Click Map Event
    /// </summary>
    private void OnFirstPointClick(object sender, EventArgs eventArgs)
    {
        MeasurePointFromRegion(0, out StoredPoint32, "");
    }

    /// <summary>
    /// Handles the second point Click Map Event
    /// </summary>
    private void OnSecondPointClick(object sender, EventArgs eventArgs)
    {
        MeasurePointFromRegion(1, out StoredPoint33, "");
    }

    /// <summary>
    /// Handles the third point Click Map Event
    /// </summary>
    private void OnThirdPointClick(object sender, EventArgs eventArgs)
    {
        MeasurePointFromRegion(2, out StoredPoint34, "");
    }

    /// <summary>
    /// Handles the DR Click Map Event
    /// </summary>
    private void OnDirectReflexClick(object sender, EventArgs eventArgs)
    {
        SelectDirectReflex(3, 4);
    }

    /// <summary>
    /// Handles the prism Click Map Event
    /// </summary>
    private void OnPrismClick(object sender, EventArgs eventArgs)
    {
        SelectPrismTarget(3, 4);
    }
    #endregion
}

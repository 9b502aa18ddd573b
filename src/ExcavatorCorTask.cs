/*
 * Runs a task screen built around a clickable excavator picture with four regions: the first two
 * measure points into StoredPoint37 and StoredPoint38, and the last two switch the instrument
 * between laser pointer and prism measuring. OnCreatePanel creates the picture, wires a handler to
 * each region, clears any stored points and applies the prism settings. A region's bitmap index is
 * 1 while it is highlighted and 0 when it is not, so the highlights show which points are measured
 * and which mode is active. Validation fails until both points are stored.
 */
using System;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;
using System.Windows.Forms;
using Brimeto.SCS900.Resources;
using InstrumentsInterface = Brimeto.SCS900.Driver.Instrument.InstrumentsInterface;
using PrismTypes = Brimeto.SCS900.Framework.Position.PrismTypes;
using MEASUREMODE = Brimeto.SCS900.Framework.Position.MEASUREMODE;
using ChangeTargetArgs = Brimeto.SCS900.Framework.WorkflowArgs.ChangeTargetArgs;

internal class ExcavatorCorTask : PointMeasureTask
{
    /// <summary>
    /// Created in OnCreatePanel and used by every other method here, so the click handlers and
    /// ResetPoints must not run before the panel exists.
    /// </summary>
    private IGCClickableBitmapControl bitmapControl;

    public override NLSmartString TaskName
    {
        get { return SCS900Strings.Lbl_Excavator_COR; }
    }

    public ExcavatorCorTask(IWorkflowArgs args) : base(args) { }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        bitmapControl = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Excavator_COR_Final_Rotate_240, "");
        // Regions 0 and 1 measure the two points, region 2 selects laser mode and region 3 selects
        // prism mode.
        bitmapControl.SetRegionClickEventHandler(0, new EventHandler(OnFirstPointClick));
        bitmapControl.SetRegionClickEventHandler(1, new EventHandler(OnSecondPointClick));
        bitmapControl.SetRegionClickEventHandler(2, new EventHandler(OnLaserModeClick));
        bitmapControl.SetRegionClickEventHandler(3, new EventHandler(OnPrismModeClick));
        panel.AddControl(bitmapControl);
        // Each time the panel is built, both highlights and both stored points are cleared, so a
        // rebuilt panel never shows an earlier point.
        ResetPoints();
        ApplyPrismSettings();
        return true;
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        // Verify user got point(s).
        if (StoredPoint37 == null || StoredPoint38 == null)
        {
            // Missing either point is enough to fail.
            errorMsg = SCS900Strings.Err_NeedAllPoints;
            return false;
        }

        errorMsg = null;
        return true;
    }

    private void MeasurePoint(int region, out NLLocation location, string message)
    {
        // The region is highlighted before measuring, so the highlight only stays on if
        // TryMeasurePoint succeeds.
        bitmapControl.SetRegionBitmapIndex(region, 1);
        // Clear the highlight again if no point was measured.
        if (!TryMeasurePoint(out location, message))
        {
            bitmapControl.SetRegionBitmapIndex(region, 0);
        }
    }

    private void MeasurePointWithReticle(int region, int target, out NLLocation location, string message)
    {
        // Same as MeasurePoint, but the given target is applied only while measuring.
        bitmapControl.SetRegionBitmapIndex(region, 1);
        // Show the reticle
        ApplyTargetSettings(target);
        // Clear the highlight again if no point was measured.
        if (!TryMeasurePoint(out location, message))
        {
            bitmapControl.SetRegionBitmapIndex(region, 0);
        }

        // Then hide the reticle
        ApplyTargetSettings(0);
    }

    #region EDM and Reticle Selection

    void OnFirstPointClick(object sender, EventArgs e)
    {
        // The field is passed as an out argument, so it always takes whatever value
        // TryMeasurePoint assigns, even on failure.
        MeasurePoint(0, out StoredPoint37, "");
    }

    void OnSecondPointClick(object sender, EventArgs e)
    {
        MeasurePoint(1, out StoredPoint38, "");
    }

    void OnLaserModeClick(object sender, EventArgs e)
    {
        // Arguments are (active, inactive), so region 2 is highlighted and region 3 is cleared.
        SwitchToLaserMode(2, 3);
    }

    void OnPrismModeClick(object sender, EventArgs e)
    {
        // Arguments are (inactive, active), so region 3 is highlighted and region 2 is cleared.
        SwitchToPrismMode(2, 3);
    }

    #endregion

    private void SwitchToPrismMode(int inactiveRegion, int activeRegion)
    {
        // Highlights are swapped before the Compass Rule runs, so they change even if that
        // workflow is cancelled.
        bitmapControl.SetRegionBitmapIndex(activeRegion, 1);
        bitmapControl.SetRegionBitmapIndex(inactiveRegion, 0);
        // Back to standard measuring with the laser pointer off and autolock on
        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD_MODE);
        InstrumentsInterface.TheInstruments.SetDRMode(false);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        InstrumentsInterface.TheInstruments.SetAutolock(true);

        // Proceed only if the Compass Rule did not get cancelled.
        if (!base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.COMPASS_RULE)))
        {
            // If cancelled, the instrument keeps standard mode, laser pointer off and autolock on,
            // and the prism type is not reapplied.
            return;
        }

        // The 360, sensor and detail prisms each get the matching PrismModes value in both the
        // measure mode and the target id. The type is then set again to its own value.
        if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.RoundPrism360)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.DEFAULT, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.DEFAULT);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.RoundPrism360);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Sensor)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.ANY, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ANY);
            // Reset to sensor prism and constant
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Sensor);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Detail)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.DETAIL, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.DETAIL);
            // Reset to small prism and constant
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Detail);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Robotic)
        {
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD_MODE);
            // Reset to robotic prism and constant
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Robotic);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Reflectorless)
        {
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD_MODE);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Reflectorless);
            // Reflectorless is the only branch that turns off the autolock set above.
            InstrumentsInterface.TheInstruments.SetAutolock(false);
        }
        else
        {
            // Any other prism type is replaced by the type from ChangeTargetArgs.
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
        }
    }

    private void SwitchToLaserMode(int activeRegion, int inactiveRegion)
    {
        bitmapControl.SetRegionBitmapIndex(activeRegion, 1);
        bitmapControl.SetRegionBitmapIndex(inactiveRegion, 0);
        // The prism type is set before DR mode and the laser pointer are turned on.
        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.TileCableBucket);
        // Turn on dr mode and the laser pointer.
        InstrumentsInterface.TheInstruments.SetDRMode(true);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(true);
        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.SETTING_OUT);
        // The result is ignored, so the laser settings stay even if Configure is cancelled.
        base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.CONFIGURE));
    }

    private void ResetPoints()
    {
        // Only the point regions are cleared. The mode highlights in regions 2 and 3 are left as
        // they are.
        bitmapControl.SetRegionBitmapIndex(0, 0);
        bitmapControl.SetRegionBitmapIndex(1, 0);
        StoredPoint37 = null;
        StoredPoint38 = null;
    }
}

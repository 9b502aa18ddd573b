/*
 * Runs the excavator bucket step of a point measurement task. It builds a clickable bucket image
 * whose seven regions do one of two things: measure one of three points, or switch the instrument
 * between target and direct-reflex measurement, each in standard or averaged form. The three
 * measured locations are kept in static fields of PointMeasureTask. They are cleared when the
 * panel is created and filled by the region handlers through TryMeasurePoint. Mode handlers
 * highlight their own region, clear the other three mode regions, store an averaging flag in the
 * task settings, configure the instrument and then run a workflow.
 */
using System;
using System.Threading;
using Brimeto.Notelib;
using Brimeto.SCS900.Base;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Driver.Instrument;

/// <summary>
/// Data structure and processing for Excavator bucket measurement.
/// </summary>
internal class ExcavatorBucketMeasurement : PointMeasureTask
{
    public override NLSmartString TaskName
    {
        get
        {
            return SCS900Strings.Task_Excavator_bucket_measurement;
        }
    }

    /// <summary>
    /// Holds all seven clickable regions. It is created in OnCreatePanel, so every other method
    /// that touches it relies on the panel having been created first.
    /// </summary>
    private IGCClickableBitmapControl bucketBitmap;

    public ExcavatorBucketMeasurement(IWorkflowArgs args)
        : base(args)
    {
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        bucketBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Excavator_Bucket_3, StringXorCodec.ApplyXor("", 60316));
        // Region indices map to handlers. Regions 0, 3 and 4 measure points; regions 1, 2, 5 and 6
        // select direct-reflex, target, averaged direct-reflex and averaged target modes, the same
        // numbers the mode handlers pass as arguments.
        bucketBitmap.SetRegionClickEventHandler(0, new EventHandler(OnCheckPointTwentyFourClick));
        bucketBitmap.SetRegionClickEventHandler(1, new EventHandler(OnDirectReflexClick));
        bucketBitmap.SetRegionClickEventHandler(2, new EventHandler(OnTargetClick));
        bucketBitmap.SetRegionClickEventHandler(3, new EventHandler(OnStoredPointClick));
        bucketBitmap.SetRegionClickEventHandler(4, new EventHandler(OnCheckPointTwentyFiveClick));
        bucketBitmap.SetRegionClickEventHandler(5, new EventHandler(OnDirectReflexAveragedClick));
        bucketBitmap.SetRegionClickEventHandler(6, new EventHandler(OnTargetAveragedClick));
        panel.AddControl(bucketBitmap);
        // Must run after the control exists, because it resets the point regions on bucketBitmap.
        // It also discards any points left in the static fields by an earlier run of the task.
        ResetMeasuredPoints();
        ApplyPrismSettings();
        // Blocks the calling thread for 500 ms between applying prism settings and switching the
        // laser pointer off.
        Thread.Sleep(500);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        return true;
    }

    /// <summary>
    /// The target region gets bitmap index 1 and the other three mode regions get 0, and
    /// Target_AVG_Indicator is stored as 0. The instrument is put in standard, non-DR mode with the
    /// laser off and autolock on before the change-target workflow runs. If ExecuteWorkflow returns
    /// false, the method stops there and leaves those settings in place.
    /// </summary>
    private void SelectTargetMeasurement(int directReflexRegion, int targetRegion, int directReflexAverageRegion, int targetAverageRegion)
    {
        bucketBitmap.SetRegionBitmapIndex(targetRegion, 1);
        bucketBitmap.SetRegionBitmapIndex(directReflexRegion, 0);
        bucketBitmap.SetRegionBitmapIndex(directReflexAverageRegion, 0);
        bucketBitmap.SetRegionBitmapIndex(targetAverageRegion, 0);
        base.SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 0);
        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD);
        InstrumentsInterface.TheInstruments.SetDRMode(false);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        InstrumentsInterface.TheInstruments.SetAutolock(true);
        if (!base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.CHANGE_TARGET)))
        {
            return;
        }
        // The prism type read after the workflow returns decides the remaining setup. Example: for
        // ActiveTarget, measure mode uses PrismModes.Standard while the target ID from
        // ChangeTargetArgs is bound to PrismModes.ActiveTarget; ActiveTarget360 and MultiTrack use
        // their own mode for both calls.
        if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Standard, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveTarget);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget360)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.ActiveTarget360, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveTarget360);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget360);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.MultiTrack)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.MultiTrack, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.MultiTrack);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.MultiTrack);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Prism360)
        {
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Prism360);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ReflectiveTape)
        {
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ReflectiveTape);
            // Reflective tape is the only type here that turns autolock off again after it was
            // enabled above.
            InstrumentsInterface.TheInstruments.SetAutolock(false);
        }
        else
        {
            // Any other type is taken from ChangeTargetArgs rather than from the instrument's
            // current value.
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
        }
    }

    /// <summary>
    /// Follows the same sequence as SelectTargetMeasurement with two differences: the averaged
    /// target region gets index 1, and Target_AVG_Indicator is stored as 1. The prism-type branches
    /// below match that method's branches.
    /// </summary>
    private void SelectTargetAveragedMeasurement(int directReflexRegion, int targetRegion, int directReflexAverageRegion, int targetAverageRegion)
    {
        bucketBitmap.SetRegionBitmapIndex(targetAverageRegion, 1);
        bucketBitmap.SetRegionBitmapIndex(targetRegion, 0);
        bucketBitmap.SetRegionBitmapIndex(directReflexRegion, 0);
        bucketBitmap.SetRegionBitmapIndex(directReflexAverageRegion, 0);
        base.SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 1);
        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD);
        InstrumentsInterface.TheInstruments.SetDRMode(false);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        InstrumentsInterface.TheInstruments.SetAutolock(true);
        if (!base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.CHANGE_TARGET)))
        {
            return;
        }
        if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Standard, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveTarget);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget360)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.ActiveTarget360, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveTarget360);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget360);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.MultiTrack)
        {
            InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.MultiTrack, 4);
            InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.MultiTrack);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.MultiTrack);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Prism360)
        {
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Prism360);
        }
        else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ReflectiveTape)
        {
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ReflectiveTape);
            InstrumentsInterface.TheInstruments.SetAutolock(false);
        }
        else
        {
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
        }
    }

    /// <summary>
    /// Sets prism type DirectReflex, DR_STANDARD mode and DR mode on, with DR_AVG_Indicator stored
    /// as 0, then runs the DR_MEASURE workflow. The laser pointer is switched off only when the
    /// workflow returns true; on false nothing further is changed.
    /// </summary>
    private void SelectDirectReflexMeasurement(int directReflexRegion, int targetRegion, int directReflexAverageRegion, int targetAverageRegion)
    {
        bucketBitmap.SetRegionBitmapIndex(directReflexRegion, 1);
        bucketBitmap.SetRegionBitmapIndex(targetRegion, 0);
        bucketBitmap.SetRegionBitmapIndex(directReflexAverageRegion, 0);
        bucketBitmap.SetRegionBitmapIndex(targetAverageRegion, 0);
        base.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.DirectReflex);
        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.DR_STANDARD);
        InstrumentsInterface.TheInstruments.SetDRMode(true);
        if (base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.DR_MEASURE)))
        {
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        }
    }

    /// <summary>
    /// Averaged counterpart of SelectDirectReflexMeasurement. It stores DR_AVG_Indicator as 1 and
    /// uses DR_AVERAGE mode with the DR_AVERAGE_MEASURE workflow. It also enables DR mode before
    /// setting the prism type rather than after.
    /// </summary>
    private void SelectDirectReflexAveragedMeasurement(int directReflexRegion, int targetRegion, int directReflexAverageRegion, int targetAverageRegion)
    {
        bucketBitmap.SetRegionBitmapIndex(directReflexAverageRegion, 1);
        bucketBitmap.SetRegionBitmapIndex(directReflexRegion, 0);
        bucketBitmap.SetRegionBitmapIndex(targetRegion, 0);
        bucketBitmap.SetRegionBitmapIndex(targetAverageRegion, 0);
        base.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 1);
        InstrumentsInterface.TheInstruments.SetDRMode(true);
        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.DirectReflex);
        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.DR_AVERAGE);
        if (base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.DR_AVERAGE_MEASURE)))
        {
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        }
    }

    /// <summary>
    /// Clears the bitmap index of the three point regions (0, 3, 4) and nulls the matching static
    /// points, so OnValidateData treats them as missing until they are measured again. Mode regions
    /// keep their current index.
    /// </summary>
    private void ResetMeasuredPoints()
    {
        bucketBitmap.SetRegionBitmapIndex(0, 0);
        bucketBitmap.SetRegionBitmapIndex(3, 0);
        bucketBitmap.SetRegionBitmapIndex(4, 0);
        PointMeasureTask.CheckPointTwentyFour = null;
        PointMeasureTask.StoredPoint01 = null;
        PointMeasureTask.CheckPointTwentyFive = null;
    }

    /// <summary>
    /// Highlights the region first, then measures. On failure only the highlight is cleared, and
    /// location keeps whatever TryMeasurePoint assigned to it. Because callers pass a static field
    /// as the out argument, that field is written directly.
    /// </summary>
    private void MeasureRegionPoint(int region, out NLLocation location, string pointName)
    {
        bucketBitmap.SetRegionBitmapIndex(region, 1);
        if (!TryMeasurePoint(out location, pointName))
        {
            bucketBitmap.SetRegionBitmapIndex(region, 0);
        }
    }

    /// <summary>
    /// Works like MeasureRegionPoint but applies targetSetting before measuring. It always calls
    /// ApplyTargetSettings(0) afterwards, whether or not the measurement succeeded.
    /// </summary>
    private void MeasureRegionPointWithTarget(int region, int targetSetting, out NLLocation location, string pointName)
    {
        bucketBitmap.SetRegionBitmapIndex(region, 1);
        ApplyTargetSettings(targetSetting);
        if (!TryMeasurePoint(out location, pointName))
        {
            bucketBitmap.SetRegionBitmapIndex(region, 0);
        }
        ApplyTargetSettings(0);
    }

    private void OnCheckPointTwentyFourClick(object sender, EventArgs e)
    {
        // Region 0 fills CheckPointTwentyFour; clicking again measures anew and overwrites the
        // earlier value.
        MeasureRegionPoint(0, out PointMeasureTask.CheckPointTwentyFour, StringXorCodec.ApplyXor("", 62633));
    }

    private void OnDirectReflexClick(object sender, EventArgs e)
    {
        // The four arguments are the mode regions in the order direct reflex, target, averaged
        // direct reflex, averaged target, which are 1, 2, 5 and 6; every mode handler passes the
        // same set.
        SelectDirectReflexMeasurement(1, 2, 5, 6);
    }

    private void OnTargetClick(object sender, EventArgs e)
    {
        SelectTargetMeasurement(1, 2, 5, 6);
    }

    private void OnStoredPointClick(object sender, EventArgs e)
    {
        // Region 3 fills StoredPoint01 through the same highlight-then-measure path as the
        // checkpoints.
        MeasureRegionPoint(3, out PointMeasureTask.StoredPoint01, StringXorCodec.ApplyXor("", 62490));
    }

    private void OnCheckPointTwentyFiveClick(object sender, EventArgs e)
    {
        // Region 4 fills CheckPointTwentyFive; together with regions 0 and 3 it completes the
        // three points that OnValidateData checks.
        MeasureRegionPoint(4, out PointMeasureTask.CheckPointTwentyFive, StringXorCodec.ApplyXor("", 57889));
    }

    private void OnDirectReflexAveragedClick(object sender, EventArgs e)
    {
        SelectDirectReflexAveragedMeasurement(1, 2, 5, 6);
    }

    private void OnTargetAveragedClick(object sender, EventArgs e)
    {
        SelectTargetAveragedMeasurement(1, 2, 5, 6);
    }

    /// <summary>
    /// Validation never rejects the data, since both paths return true. If any of the three points
    /// is null, errorMsg carries the skipping message and auto-record is enabled. When all three
    /// exist, errorMsg is null and auto-record is disabled. Either way DR_AVG_Indicator is reset to
    /// 0.
    /// </summary>
    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        if (PointMeasureTask.CheckPointTwentyFour == null || PointMeasureTask.StoredPoint01 == null || PointMeasureTask.CheckPointTwentyFive == null)
        {
            PointMeasureTask.IsAutoRecordEnabled = true;
            errorMsg = SCS900Strings.Err_Skipping_Bucket_Measurement_Excavator;
            base.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
            return true;
        }
        PointMeasureTask.IsAutoRecordEnabled = false;
        base.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
        errorMsg = null;
        return true;
    }
}

using System;

using Brimeto.Notelib;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Workflow;
//This class is used to measure the second round of linkage in the Real Time Excavator calibration workflow,
//as ExcavatorThirdCalibrationWorkflow measures the third

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Measures the second round of linkage (StoredPoint16 to StoredPoint23, StoredPoint18 on a VA
    /// boom only). The round may be skipped, or measured in part: its points are then cleared and the
    /// reviews leave its values out (IsWeakSignalEnabled).
    /// </summary>
    class SecondCalibrationLinkage : PointMeasureTask
    {
        private IGCClickableBitmapControl bitmapControl;

        public override NLSmartString TaskName
        {
            get { return SCS900Strings.Lbl_Excavator_Measure_Linkage_for_Second_Calibration; }
        }

        public SecondCalibrationLinkage(IWorkflowArgs args) : base(args)
        {
        }

        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            // A value of 0 selects the VA boom picture and also enables region 11 below.
            bool vaBoom = MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0;
            bitmapControl = UIFactory.CreateClickableBitmapControl(vaBoom ? SCS900Bitmaps.VAboomThirdCAL : SCS900Bitmaps.Excavator_Third_Round, "");

            // Each region writes straight into its own stored point through the out argument.
            // Region numbers follow the bitmap's regions, not the point numbers (region 2 is
            // StoredPoint22).
            bitmapControl.SetRegionClickEventHandler(0, delegate { MeasureRegionPoint(0, out StoredPoint16); });
            bitmapControl.SetRegionClickEventHandler(1, delegate { MeasureRegionPoint(1, out StoredPoint17); });
            bitmapControl.SetRegionClickEventHandler(2, delegate { MeasureRegionPoint(2, out StoredPoint22); });
            bitmapControl.SetRegionClickEventHandler(3, delegate { MeasureRegionPoint(3, out StoredPoint23); });
            bitmapControl.SetRegionClickEventHandler(4, delegate { MeasureRegionPoint(4, out StoredPoint19); });
            bitmapControl.SetRegionClickEventHandler(5, delegate { MeasureRegionPoint(5, out StoredPoint20); });
            bitmapControl.SetRegionClickEventHandler(6, delegate { MeasureRegionPoint(6, out StoredPoint21); });
            if (vaBoom)
            {
                bitmapControl.SetRegionClickEventHandler(11, delegate { MeasureRegionPoint(11, out StoredPoint18); });
            }

            panel.AddControl(bitmapControl);

            // All eight points are cleared after the panel is built, so reopening the task never
            // keeps values from an earlier pass.
            StoredPoint16 = StoredPoint17 = StoredPoint18 = StoredPoint19 = StoredPoint20 = StoredPoint21 = StoredPoint22 = StoredPoint23 = null;
            ApplyPrismSettings();
            return true;
        }

        /// <summary>
        /// The region shows bitmap 1 while measuring and goes back to 0 when the measurement fails,
        /// so only measured points stay marked.
        /// </summary>
        private void MeasureRegionPoint(int region, out NLLocation location)
        {
            bitmapControl.SetRegionBitmapIndex(region, 1);

            if (!TryMeasurePoint(out location, ""))
            {
                bitmapControl.SetRegionBitmapIndex(region, 0);
            }
        }

        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            // StoredPoint18 is left out of this check because it has a region only on a VA boom.
            // Missing any of the other seven points marks the round as skipped.
            IsWeakSignalEnabled = StoredPoint16 == null || StoredPoint17 == null || StoredPoint19 == null || StoredPoint20 == null ||
                StoredPoint21 == null || StoredPoint22 == null || StoredPoint23 == null;
            if (IsWeakSignalEnabled)
            {
                // A partly measured round is cleared in full, so the reviews never get half of it.
                StoredPoint16 = StoredPoint17 = StoredPoint18 = StoredPoint19 = StoredPoint20 = StoredPoint21 = StoredPoint22 = StoredPoint23 = null;
            }
            // Validation always returns true. A skipped round is reported through errorMsg, not by
            // failing.
            errorMsg = IsWeakSignalEnabled ? SCS900Strings.Err_Skipping_Bucket_Measurement_Excavator : null;

            SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
            return true;
        }
    }
}

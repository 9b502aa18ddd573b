/*
 * Runs the third linkage measurement step of the excavator calibration as a point-measure task
 * whose whole interface is one clickable bitmap. OnCreatePanel picks the diagram from the VAboom
 * indicator, wires each bitmap region to a handler, then clears the measured points and applies
 * the prism settings. Regions 0 to 6, plus region 11 on one diagram, each capture one stored point
 * through MeasureRegionPoint. Regions 7 to 10 switch the instrument between prism, direct reflex
 * and their averaging variants. OnValidateData then checks that the seven main points were
 * captured, and every handler relies on the bitmap control built in OnCreatePanel.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Brimeto.Notelib;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
//This class is used to measure the third round of linkage in the Real Time Excavator calibration workflow
//It's used for VAboom and other boom types

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Measurement task built on PointMeasureTask; the StoredPoint fields, TryMeasurePoint,
    /// ExecuteWorkflow and SetIntParamValue it uses are not declared in this class, so they come
    /// from the base type.
    /// </summary>
    class ExcavatorThirdCalibrationWorkflow : PointMeasureTask
    {
        /// <summary>
        /// Stays null until OnCreatePanel runs, so ResetMeasurements and every click handler must
        /// only run after the panel exists.
        /// </summary>
        private IGCClickableBitmapControl bitmapControl;

        /// <summary>
        /// Marks the prism region with bitmap index 1 and the other three mode regions with index
        /// 0, so only one mode appears selected. It then turns off averaging, direct reflex and the
        /// laser pointer and enables autolock before searching for the prism. The per-prism setup
        /// below runs only after the search workflow succeeds.
        /// </summary>
        private void SelectPrismMode(int drRegion, int prismRegion, int drAverageRegion, int prismAverageRegion)
        {
            bitmapControl.SetRegionBitmapIndex(prismRegion, 1);
            bitmapControl.SetRegionBitmapIndex(drRegion, 0);
            bitmapControl.SetRegionBitmapIndex(drAverageRegion, 0);
            bitmapControl.SetRegionBitmapIndex(prismAverageRegion, 0);

            // Index 0 on the target averaging parameter selects single prism measurement;
            // SelectPrismAverageMode writes 1 to the same parameter.
            base.SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 0);

            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MODE_STANDARD);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);

            // If the prism search fails or is cancelled, the method stops here, leaving the
            // standard mode, autolock and the highlighted region already set but the prism type
            // untouched.
            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.eLSearchPrism)))
            {
                return;
            }

            // Each branch reads the prism type the instrument reports after the search and writes
            // it back with matching measure and target-id modes. The three 360-style types return
            // early, but since nothing follows the chain, MTPrism and RBPrism end the same way.
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.SR20)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.DefaultMode, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.New360Mode);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.SR20);
                return;
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.SR20Latest)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.New360LatestMode, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.New360LatestMode);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.SR20Latest);
                return;
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.R7360)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.CyclopsMode, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.CyclopsMode);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.R7360);
                return;
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.MTPrism)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MODE_STANDARD);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.MTPrism);
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.RBPrism)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MODE_STANDARD);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.RBPrism);
                // RBPrism is the only branch that reverses the autolock enabled before the search.
                InstrumentsInterface.TheInstruments.SetAutolock(false);
            }
            else
            {
                // Any other prism type is replaced by the type held in ChangeTargetArgs rather
                // than kept as reported.
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
            }
        }

        /// <summary>
        /// Same sequence as SelectPrismMode except that the prism average region is marked and the
        /// target averaging parameter is set to 1. The per-prism branches are identical, so a
        /// change to one method's prism handling usually needs the same change in the other.
        /// </summary>
        private void SelectPrismAverageMode(int drRegion, int prismRegion, int drAverageRegion, int prismAverageRegion)
        {
            bitmapControl.SetRegionBitmapIndex(prismAverageRegion, 1);
            bitmapControl.SetRegionBitmapIndex(prismRegion, 0);
            bitmapControl.SetRegionBitmapIndex(drRegion, 0);
            bitmapControl.SetRegionBitmapIndex(drAverageRegion, 0);

            base.SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 1);

            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MODE_STANDARD);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);

            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.eLSearchPrism)))
            {
                return;
            }

            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.SR20)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.DefaultMode, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.New360Mode);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.SR20);
                return;
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.SR20Latest)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.New360LatestMode, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.New360LatestMode);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.SR20Latest);
                return;
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.R7360)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.CyclopsMode, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.CyclopsMode);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.R7360);
                return;
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.MTPrism)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MODE_STANDARD);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.MTPrism);
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.RBPrism)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MODE_STANDARD);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.RBPrism);
                InstrumentsInterface.TheInstruments.SetAutolock(false);
            }
            else
            {
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
            }
        }

        /// <summary>
        /// Selects single direct reflex measurement by switching to the reflectorless prism, LDR
        /// instrument mode and direct reflex mode, with the DR averaging parameter at 0. The laser
        /// pointer is switched off only when the DR measurement workflow succeeds, so a failed or
        /// cancelled workflow leaves it in whatever state the workflow left.
        /// </summary>
        private void SelectDirectReflexMode(int drRegion, int prismRegion, int drAverageRegion, int prismAverageRegion)
        {
            bitmapControl.SetRegionBitmapIndex(drRegion, 1);
            bitmapControl.SetRegionBitmapIndex(prismRegion, 0);
            bitmapControl.SetRegionBitmapIndex(drAverageRegion, 0);
            bitmapControl.SetRegionBitmapIndex(prismAverageRegion, 0);

            base.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);

            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ReflectorlessPrism);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MODE_LDR);
            InstrumentsInterface.TheInstruments.SetDRMode(true);

            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.eLDRMeasurement)))
            {
                return;
            }

            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        }

        /// <summary>
        /// Averaging counterpart of SelectDirectReflexMode that sets the DR averaging parameter to
        /// 1, uses MODE_DR instead of MODE_LDR and runs the automatic scanner LDR round workflow.
        /// Direct reflex mode is enabled here before the prism type, the reverse of the single mode
        /// order.
        /// </summary>
        private void SelectDirectReflexAverageMode(int drRegion, int prismRegion, int drAverageRegion, int prismAverageRegion)
        {
            bitmapControl.SetRegionBitmapIndex(drAverageRegion, 1);
            bitmapControl.SetRegionBitmapIndex(drRegion, 0);
            bitmapControl.SetRegionBitmapIndex(prismRegion, 0);
            bitmapControl.SetRegionBitmapIndex(prismAverageRegion, 0);

            base.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 1);

            InstrumentsInterface.TheInstruments.SetDRMode(true);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ReflectorlessPrism);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MODE_DR);

            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.eLAutoMeasureScannerLDRRound)))
            {
                return;
            }

            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
        }

        /// <summary>
        /// Clears bitmap regions 0 to 6 and the seven points OnValidateData checks. Region 11 and
        /// StoredPoint26 are not part of this reset.
        /// </summary>
        private void ResetMeasurements()
        {
            bitmapControl.SetRegionBitmapIndex(0, 0);
            bitmapControl.SetRegionBitmapIndex(1, 0);
            bitmapControl.SetRegionBitmapIndex(2, 0);
            bitmapControl.SetRegionBitmapIndex(3, 0);
            bitmapControl.SetRegionBitmapIndex(4, 0);
            bitmapControl.SetRegionBitmapIndex(5, 0);
            bitmapControl.SetRegionBitmapIndex(6, 0);

            StoredPoint24 = null;
            StoredPoint25 = null;
            StoredPoint27 = null;
            StoredPoint28 = null;
            StoredPoint29 = null;
            StoredPoint30 = null;
            StoredPoint31 = null;
        }

        /// <summary>
        /// Highlights the region before measuring so the operator sees which point is in progress.
        /// A successful measurement leaves the region at index 1 as a captured marker, and a failed
        /// one reverts it to 0. The out parameter receives whatever TryMeasurePoint assigns, so a
        /// failed attempt can still overwrite a previously stored point.
        /// </summary>
        private void MeasureRegionPoint(int region, out NLLocation location, string pointName)
        {
            bitmapControl.SetRegionBitmapIndex(region, 1);

            if (TryMeasurePoint(out location, pointName))
            {
                return;
            }

            bitmapControl.SetRegionBitmapIndex(region, 0);
        }

        public override NLSmartString TaskName
        {
            get { return SCS900Strings.Lbl_Excavator_Measure_Linkage_for_Third_Calibration; }
        }

        public ExcavatorThirdCalibrationWorkflow(IWorkflowArgs args) : base(args)
        {
        }

        /// <summary>
        /// Builds the panel: a VAboom indicator of 0 selects the VAboomThirdCAL diagram, which also
        /// gets region 11, and any other value selects the standard third round diagram. The rest
        /// of the class depends on the region numbers wired here.
        /// </summary>
        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {

            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                bitmapControl = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.VAboomThirdCAL, "");
            }
            else
            {
                bitmapControl = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Excavator_Third_Round, "");
            }

            // Region numbers do not follow point numbers. Regions 0 and 1 map to points 24 and 25,
            // regions 2 and 3 to points 30 and 31, and regions 4 to 6 to points 27 to 29.
            bitmapControl.SetRegionClickEventHandler(0, this.OnStoredPoint24Clicked);
            bitmapControl.SetRegionClickEventHandler(1, this.OnStoredPoint25Clicked);
            bitmapControl.SetRegionClickEventHandler(2, this.OnStoredPoint30Clicked);
            bitmapControl.SetRegionClickEventHandler(3, this.OnStoredPoint31Clicked);
            bitmapControl.SetRegionClickEventHandler(4, this.OnStoredPoint27Clicked);
            bitmapControl.SetRegionClickEventHandler(5, this.OnStoredPoint28Clicked);
            bitmapControl.SetRegionClickEventHandler(6, this.OnStoredPoint29Clicked);
            // Regions 7 to 10 are the mode selectors; their order must match the drRegion,
            // prismRegion, drAverageRegion, prismAverageRegion arguments the four mode handlers
            // pass.
            bitmapControl.SetRegionClickEventHandler(7, this.OnDirectReflexClicked);
            bitmapControl.SetRegionClickEventHandler(8, this.OnPrismClicked);
            bitmapControl.SetRegionClickEventHandler(9, this.OnDirectReflexAverageClicked);
            bitmapControl.SetRegionClickEventHandler(10, this.OnPrismAverageClicked);
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                bitmapControl.SetRegionClickEventHandler(11, this.OnStoredPoint26Clicked);
            }

            panel.AddControl(bitmapControl);

            // Must follow creation of bitmapControl, because ResetMeasurements writes to its
            // regions.
            ResetMeasurements();
            ApplyPrismSettings();
            // Blocks the calling thread for 500 ms after the prism settings are applied and before
            // the laser pointer is switched off.
            Thread.Sleep(500);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);

            return true;
        }

        /// <summary>
        /// Always returns true. When any of the seven main points is still null, it sets the
        /// skipped bucket measurement message and turns the laser pointer flag on; otherwise it
        /// clears the message and the flag. StoredPoint26 takes no part in this check.
        /// </summary>
        protected override bool OnValidateData(out NLSmartString errorMsg)
        {

            if (StoredPoint24 == null || StoredPoint25 == null || StoredPoint27 == null || StoredPoint28 == null || StoredPoint29 == null ||
                StoredPoint30 == null || StoredPoint31 == null)
            {
                IsLaserPointerOn = true;
                errorMsg = SCS900Strings.Err_Skipping_Bucket_Measurement_Excavator;
            }
            else
            {
                IsLaserPointerOn = false;
                errorMsg = null;
            }

            // Runs on both branches, so leaving this step always returns the DR averaging
            // parameter to single measurement.
            base.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);

            return true;

        }

        /// <summary>
        /// Region 0 handler; each point handler passes an empty point name to MeasureRegionPoint.
        /// </summary>
        private void OnStoredPoint24Clicked(object sender, EventArgs e)
        {
            MeasureRegionPoint(0, out StoredPoint24, "");
        }

        private void OnStoredPoint25Clicked(object sender, EventArgs e)
        {
            MeasureRegionPoint(1, out StoredPoint25, "");
        }

        private void OnStoredPoint30Clicked(object sender, EventArgs e)
        {
            MeasureRegionPoint(2, out StoredPoint30, "");
        }

        private void OnStoredPoint31Clicked(object sender, EventArgs e)
        {
            MeasureRegionPoint(3, out StoredPoint31, "");
        }

        private void OnStoredPoint27Clicked(object sender, EventArgs e)
        {
            MeasureRegionPoint(4, out StoredPoint27, "");
        }

        private void OnStoredPoint28Clicked(object sender, EventArgs e)
        {
            MeasureRegionPoint(5, out StoredPoint28, "");
        }

        private void OnStoredPoint29Clicked(object sender, EventArgs e)
        {
            MeasureRegionPoint(6, out StoredPoint29, "");
        }

        /// <summary>
        /// Each mode handler passes the same region set: 7 for direct reflex, 8 for prism, 9 for
        /// direct reflex average and 10 for prism average.
        /// </summary>
        private void OnDirectReflexClicked(object sender, EventArgs e)
        {
            SelectDirectReflexMode(7, 8, 9, 10);
        }

        private void OnPrismClicked(object sender, EventArgs e)
        {
            SelectPrismMode(7, 8, 9, 10);
        }

        private void OnDirectReflexAverageClicked(object sender, EventArgs e)
        {
            SelectDirectReflexAverageMode(7, 8, 9, 10);
        }

        private void OnPrismAverageClicked(object sender, EventArgs e)
        {
            SelectPrismAverageMode(7, 8, 9, 10);
        }

        /// <summary>
        /// Only reachable on the VAboomThirdCAL diagram, since region 11 is wired only when the
        /// VAboom indicator is 0.
        /// </summary>
        private void OnStoredPoint26Clicked(object sender, EventArgs e)
        {
            MeasureRegionPoint(11, out StoredPoint26, "");
        }


    }
}

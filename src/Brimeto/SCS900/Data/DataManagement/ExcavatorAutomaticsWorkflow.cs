/*
 * Runs an excavator measure-up task from one clickable bitmap with nine regions: five point cells
 * and four mode cells that pair DR or target with multiple or single observations. A point click
 * highlights its cell and measures into one of the inherited StoredPoint10–14 fields through
 * TryMeasurePoint, and unhighlights the cell if the measurement fails. A mode click lights its own
 * cell, clears the other three mode cells, sets an averaging indicator and the instrument modes,
 * then runs a sub-workflow. After a successful target change, ApplyExcavatorTarget configures the
 * instrument for whichever prism is current. OnCreatePanel must run before any handler, since it
 * creates the bitmap control they all use.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Managers;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Driver.GPS;
using System.Threading;
using Brimeto.SCS900.Framework.Events;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.WorkflowArgs.StakingArgs;
using TSVxLib;
using TTMLib;


namespace Brimeto.SCS900.Data.DataManagement
{
    class ExcavatorAutomaticsWorkflow : PointMeasureTask
    {
        /// <summary>
        /// Null until OnCreatePanel creates it; every handler, ResetPoints and each Execute helper
        /// dereference it without a check.
        /// </summary>
        private IGCClickableBitmapControl _bitmapControl;

        public override NLSmartString TaskName
        {
            get
            {
                return SCS900Strings.Task_Measure_Excavator_Automatics;
            }
        }

        public ExcavatorAutomaticsWorkflow(IWorkflowArgs argsInput)
            : base(argsInput)
        {
        }

        /// <summary>
        /// Creates the bitmap, wires all nine regions, and adds the control to the panel. It then
        /// resets the point state and applies prism settings before switching the laser pointer
        /// off, and always returns true.
        /// </summary>
        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            _bitmapControl = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Excavator_Automatics, "");

            // Regions 0–4 are the point cells and 5–8 are the mode cells. These indices must match
            // the regions of the bitmap and the cell numbers passed to the Execute helpers below.
            _bitmapControl.SetRegionClickEventHandler(0, Point1_Btn_Clicked);
            _bitmapControl.SetRegionClickEventHandler(1, Point2_Btn_Clicked);
            _bitmapControl.SetRegionClickEventHandler(2, Point3_Btn_Clicked);
            _bitmapControl.SetRegionClickEventHandler(3, Point4_Btn_Clicked);
            _bitmapControl.SetRegionClickEventHandler(4, Point5_Btn_Clicked);
            _bitmapControl.SetRegionClickEventHandler(5, DRMultipleObservation_Btn_Clicked);
            _bitmapControl.SetRegionClickEventHandler(6, TargetMultipleObservation_Btn_Clicked);
            _bitmapControl.SetRegionClickEventHandler(7, DRSingleObservation_Btn_Clicked);
            _bitmapControl.SetRegionClickEventHandler(8, TargetSingleObservation_Btn_Clicked);


            panel.AddControl((IGCUIControl)_bitmapControl);
            // Must follow the control's creation above. It clears every point cell and stored
            // point, so each new panel starts with validation failing until all five points are
            // measured again.
            ResetPoints();
            ApplyPrismSettings();
            // Blocks the UI thread for 500 ms between applying prism settings and turning the
            // laser pointer off.
            Thread.Sleep(500);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            return true;
        }

        /// <summary>
        /// Passes only when all five stored points are non-null. On success it resets
        /// DR_AVG_Indicator to 0 and returns a null message; if any point is missing it returns
        /// false with Err_NeedAllPoints and leaves the indicator untouched.
        /// </summary>
        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            if (StoredPoint10 != null && StoredPoint11 != null && StoredPoint12 != null && StoredPoint13 != null &&
                StoredPoint14 != null)
            {
                SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
                errorMsg = null;
                return true;
            }
            errorMsg = SCS900Strings.Err_NeedAllPoints;
            return false;
        }        

        #region Event Handlers

        void Point1_Btn_Clicked(object sender, EventArgs e)
        {
            // The out argument lets TryMeasurePoint write straight into StoredPoint10, and the key
            // string is passed through to it unchanged.
            ExecutePointsRegionClick(0,
                out StoredPoint10, "EAPoint1");
        }

        void Point2_Btn_Clicked(object sender, EventArgs e)
        {
            ExecutePointsRegionClick(1,
                out StoredPoint11, "EAPoint2");
        }

        void Point3_Btn_Clicked(object sender, EventArgs e)
        {
            ExecutePointsRegionClick(2,
                out StoredPoint12, "EAPoint3");
        }

        void Point4_Btn_Clicked(object sender, EventArgs e)
        {
            ExecutePointsRegionClick(3,
                out StoredPoint13, "EAPoint4");
        }

        void Point5_Btn_Clicked(object sender, EventArgs e)
        {
            ExecutePointsRegionClick(4,
                out StoredPoint14, "EAPoint5");
        }

        void DRMultipleObservation_Btn_Clicked(object sender, EventArgs e)
        {
            // All four mode handlers pass the cell numbers in the same order (DR multiple 5,
            // target multiple 6, DR single 7, target single 8). Each helper lights its own cell
            // and clears the other three, so after any mode click exactly one of cells 5–8 shows
            // bitmap index 1.
            ExecuteDRMultipleObservationRegionClick(5, 6, 7, 8);
        }

        void TargetMultipleObservation_Btn_Clicked(object sender, EventArgs e)
        {
            ExecuteTargetMultipleObservationRegionClick(5, 6, 7, 8);
        }

        void DRSingleObservation_Btn_Clicked(object sender, EventArgs e)
        {
            ExecuteDRSingleObservationRegionClick(5, 6, 7, 8);
        }

        void TargetSingleObservation_Btn_Clicked(object sender, EventArgs e)
        {
            ExecuteTargetSingleObservationRegionClick(5, 6, 7, 8);
        }

        /// <summary>
        /// Touches only point cells 0–4 and their stored points; the highlight on mode cells 5–8 is
        /// left as it was.
        /// </summary>
        private void ResetPoints()
        {
            _bitmapControl.SetRegionBitmapIndex(0, 0);
            _bitmapControl.SetRegionBitmapIndex(1, 0);
            _bitmapControl.SetRegionBitmapIndex(2, 0);
            _bitmapControl.SetRegionBitmapIndex(3, 0);
            _bitmapControl.SetRegionBitmapIndex(4, 0);
            StoredPoint10 = null;
            StoredPoint11 = null;
            StoredPoint12 = null;
            StoredPoint13 = null;
            StoredPoint14 = null;
        }

        /// <summary>
        /// The cell shows index 1 while measuring. When TryMeasurePoint returns false the cell
        /// reverts to 0, but the out field still holds whatever TryMeasurePoint assigned, so a
        /// failed retry can overwrite a previously stored point.
        /// </summary>
        private void ExecutePointsRegionClick(int cellIndex, out NLLocation point, string key)
        {
            _bitmapControl.SetRegionBitmapIndex(cellIndex, 1);
            if (!TryMeasurePoint(out point, key))
            {
                _bitmapControl.SetRegionBitmapIndex(cellIndex, 0);
            }
        }

        private void ExecutePointsRegionClickWithTarget(int cellIndex, int target, out NLLocation point, string key)
        {
            _bitmapControl.SetRegionBitmapIndex(cellIndex, 1);
            ApplyTargetSettings(target);
            if (!TryMeasurePoint(out point, key))
            {
                _bitmapControl.SetRegionBitmapIndex(cellIndex, 0);
            }
            ApplyTargetSettings(0);
        }

        /// <summary>
        /// Sets DR_AVG_Indicator to 0, selects the Omni prism with DR_STANDARD mode and DR enabled,
        /// then runs the multiple-observation DR workflow. The laser pointer is switched off only
        /// if that workflow returns true; otherwise it keeps its current state.
        /// </summary>
        private void ExecuteDRMultipleObservationRegionClick(int drMultipleCell, int targetMultipleCell, int drSingleCell, int targetSingleCell)
        {
            _bitmapControl.SetRegionBitmapIndex(drMultipleCell, 1);
            _bitmapControl.SetRegionBitmapIndex(targetMultipleCell, 0);
            _bitmapControl.SetRegionBitmapIndex(drSingleCell, 0);
            _bitmapControl.SetRegionBitmapIndex(targetSingleCell, 0);

            SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Sokkia_Omni);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.DR_STANDARD);
            InstrumentsInterface.TheInstruments.SetDRMode(true);

            if (ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.MeasureDRMultipleObservations)))
            {
                InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            }
        }

        /// <summary>
        /// Same sequence as the DR multiple-observation helper, but sets the indicator to 1 and
        /// uses DR_FAST. DR mode is enabled here before the prism type is set, the reverse of the
        /// order in the multiple-observation helper.
        /// </summary>
        private void ExecuteDRSingleObservationRegionClick(int drMultipleCell, int targetMultipleCell, int drSingleCell, int targetSingleCell)
        {
            _bitmapControl.SetRegionBitmapIndex(drSingleCell, 1);
            _bitmapControl.SetRegionBitmapIndex(drMultipleCell, 0);
            _bitmapControl.SetRegionBitmapIndex(targetMultipleCell, 0);
            _bitmapControl.SetRegionBitmapIndex(targetSingleCell, 0);

            SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 1);
            InstrumentsInterface.TheInstruments.SetDRMode(true);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Sokkia_Omni);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.DR_FAST);

            if (ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.MeasureDRSingleObservation)))
            {
                InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            }
        }

        /// <summary>
        /// Sets Target_AVG_Indicator to 0 and puts the instrument into IR_STANDARD with DR off, the
        /// laser off and autolock on. It then runs the ChangeTarget workflow and, only on success,
        /// applies the excavator target.
        /// </summary>
        private void ExecuteTargetMultipleObservationRegionClick(int drMultipleCell, int targetMultipleCell, int drSingleCell, int targetSingleCell)
        {
            _bitmapControl.SetRegionBitmapIndex(targetMultipleCell, 1);
            _bitmapControl.SetRegionBitmapIndex(drMultipleCell, 0);
            _bitmapControl.SetRegionBitmapIndex(drSingleCell, 0);
            _bitmapControl.SetRegionBitmapIndex(targetSingleCell, 0);

            SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 0);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.IR_STANDARD);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);

            if (ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.ChangeTarget)))
            {
                ApplyExcavatorTarget();
            }
        }

        /// <summary>
        /// Identical to the target multiple-observation helper except that Target_AVG_Indicator is
        /// set to 1.
        /// </summary>
        private void ExecuteTargetSingleObservationRegionClick(int drMultipleCell, int targetMultipleCell, int drSingleCell, int targetSingleCell)
        {
            _bitmapControl.SetRegionBitmapIndex(targetSingleCell, 1);
            _bitmapControl.SetRegionBitmapIndex(targetMultipleCell, 0);
            _bitmapControl.SetRegionBitmapIndex(drMultipleCell, 0);
            _bitmapControl.SetRegionBitmapIndex(drSingleCell, 0);

            SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 1);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.IR_STANDARD);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);

            // If ChangeTarget does not return true, the instrument stays in IR_STANDARD with
            // autolock on and no target-specific configuration.
            if (ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.ChangeTarget)))
            {
                ApplyExcavatorTarget();
            }
        }

        /// <summary>
        /// Branches on the prism type current after ChangeTarget. Tracker sphere, EX and LR targets
        /// get a measure mode and a target ID from ChangeTargetArgs.TargetID, followed by a re-set
        /// of the same prism type.
        /// </summary>
        private void ApplyExcavatorTarget()
        {
            double excavatorTargetHeight = ChangeTargetArgs.Height_of_Target_Excavator.DoubleValue;

            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.LeicaTrackerSphereReflector)
            {      
                // The tracker sphere uses the Standard prism mode for the measure mode but
                // TrackerMode for the target ID; the EX and LR branches use one prism mode for
                // both calls.
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Standard, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.TrackerMode);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.LeicaTrackerSphereReflector);
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.MachineControlTarget_EX)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Prism360, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Prism360);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.MachineControlTarget_EX);
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.MachineControlTarget_LR)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.PrismLeica, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.PrismLeica);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.MachineControlTarget_LR);
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ManualTiltTarget)
            {
                // Tilt targets get only IR_STANDARD and their own prism type again, with no target
                // ID set.
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.IR_STANDARD);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ManualTiltTarget);
            }
            else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.LowProfileTiltTarget)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.IR_STANDARD);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.LowProfileTiltTarget);
                // Autolock is turned off only for the low-profile tilt target, undoing the
                // SetAutolock(true) made by the calling helper.
                InstrumentsInterface.TheInstruments.SetAutolock(false);
            }
            else
            {
                // Any other prism type is replaced by the type chosen in ChangeTargetArgs, with no
                // measure mode or target ID set.
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
            }
        }
        

        #endregion        
    }
}

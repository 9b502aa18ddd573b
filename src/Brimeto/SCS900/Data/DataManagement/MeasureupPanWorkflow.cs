/*
 * Runs a measure-up task for one of several machine types. OnCreatePanel picks a clickable machine
 * picture from MeasureupSettings.Machine and binds each picture region to a handler. Clicking a
 * point region measures that point through MeasureRegionPoint, which stores it in a static field
 * of PointMeasureTask and marks the region; the excavator handlers also copy the coordinates into
 * saved settings. Calibration and target regions instead switch instrument modes and run nested
 * workflows. OnValidateData then checks that every point the machine needs was measured, passes
 * the points through IsNearKnownPoint and, for the paver, checks squareness and parallelism,
 * calling ResetPoints whenever a uniqueness or geometry check makes it return false.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Point-measuring task whose measured points live in static fields of PointMeasureTask, so
    /// they outlive one instance until ResetPoints clears them. The region numbers passed around
    /// below are indices into machineBitmap's picture regions, and what each index means depends on
    /// which picture OnCreatePanel chose.
    /// </summary>
    class MeasureupPanWorkflow : PointMeasureTask
    {
        /// <summary>
        /// Picture control created in OnCreatePanel; every other method in this class writes to it
        /// and so needs OnCreatePanel to have run first. Region bitmap index 1 marks a region as
        /// measured or active, index 0 clears the mark.
        /// </summary>
        IGCClickableBitmapControl machineBitmap;
        public override NLSmartString TaskName
        {
            get { return SCS900Strings.Task_MeasureupPan; }
        }
        public MeasureupPanWorkflow(IWorkflowArgs args)
   : base(args)
        {
        }
        /// <summary>
        /// Marks the region before measuring and clears the mark again if TryMeasurePoint reports
        /// failure, so a marked point region means a successful measurement. Because point is an
        /// out parameter handed straight to TryMeasurePoint, callers that pass a static
        /// PointMeasureTask field get that field written in place; the excavator and mould handlers
        /// test the field for null afterwards. pointName is passed through unchanged.
        /// </summary>
        void MeasureRegionPoint(int region, out NLLocation point, string pointName)
        {
            machineBitmap.SetRegionBitmapIndex(region, 1);
            if (!TryMeasurePoint(out point, pointName))
            {
                machineBitmap.SetRegionBitmapIndex(region, 0);
            }
        }
        /// <summary>
        /// Marks targetRegion as the only active one of the four instrument regions, records the
        /// non-averaged choice in Target_AVG_Indicator and prepares the instrument before running
        /// the SetupInstrumentTarget workflow. Callers pass their picture's regions in the fixed
        /// order calibration, target, averaged calibration, averaged target; the dozer passes 8, 9,
        /// 10, 11 and the excavator 9, 10, 12, 13.
        /// </summary>
        void SetupTarget(int calibrationRegion, int targetRegion, int averagedCalibrationRegion, int averagedTargetRegion)
        {
            machineBitmap.SetRegionBitmapIndex(targetRegion, 1);
            machineBitmap.SetRegionBitmapIndex(calibrationRegion, 0);
            machineBitmap.SetRegionBitmapIndex(averagedCalibrationRegion, 0);
            machineBitmap.SetRegionBitmapIndex(averagedTargetRegion, 0);
            SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 0);
            // Instrument state before the workflow: Autopoint mode, DR mode off, laser pointer
            // off, autolock on. The calibration helpers switch DR mode on, so whichever step ran
            // last decides the DR state.
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Autopoint);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);
            // If the nested workflow returns false nothing more is changed, so the instrument
            // keeps the modes set above and the target region stays marked.
            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.SetupInstrumentTarget)))
            { }
            else
            {
                // After a successful setup the prism type the instrument reports selects the
                // follow-up. Each listed type returns early; the three prism-based types get
                // measure mode, then target id from ChangeTargetArgs, then their prism type
                // applied again.
                if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Mini360)
                {
                    InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Mini360, 4);
                    InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.PCH115);
                    InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Mini360);
                    return;
                }
                else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Mini360Collinear)
                {
                    {
                        InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Mini360Collinear, 4);
                        InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Mini360Collinear);
                        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Mini360Collinear);
                        return;
                    }
                }
                else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ANTTI22)
                {
                    InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Antti22, 4);
                    InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Antti22);
                    InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ANTTI22);
                    return;
                }
                else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Robot)
                {
                    // Robot prisms get Autopoint again and keep autolock on as set before the
                    // workflow.
                    InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Autopoint);
                    InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Robot);
                    return;
                }
                else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Robot360)
                {
                    InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Autopoint);
                    InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Robot360);
                    // Robot360 is the only branch that turns autolock back off after it was
                    // switched on before the workflow.
                    InstrumentsInterface.TheInstruments.SetAutolock(false);
                    return;
                }
                // Reached only when the reported prism type matches none of the branches above;
                // the type held in ChangeTargetArgs is applied instead.
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
            }
        }
        /// <summary>
        /// Same sequence as SetupTarget, differing only in marking averagedTargetRegion and writing
        /// 1 instead of 0 to Target_AVG_Indicator. The two methods carry identical prism branches,
        /// so they stay consistent only if edited together.
        /// </summary>
        void SetupAveragedTarget(int calibrationRegion, int targetRegion, int averagedCalibrationRegion, int averagedTargetRegion)
        {
            machineBitmap.SetRegionBitmapIndex(averagedTargetRegion, 1);
            machineBitmap.SetRegionBitmapIndex(targetRegion, 0);
            machineBitmap.SetRegionBitmapIndex(calibrationRegion, 0);
            machineBitmap.SetRegionBitmapIndex(averagedCalibrationRegion, 0);
            // 1 here versus 0 in SetupTarget records which of the two target setups ran last.
            SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 1);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Autopoint);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);
            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.SetupInstrumentTarget)))
            { }
            else
            {
                if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Mini360)
                {
                    InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Mini360, 4);
                    InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.PCH115);
                    InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Mini360);
                    return;
                }
                else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Mini360Collinear)
                {
                    {
                        InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Mini360Collinear, 4);
                        InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Mini360Collinear);
                        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Mini360Collinear);
                        return;
                    }
                }
                else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ANTTI22)
                {
                    InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Antti22, 4);
                    InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Antti22);
                    InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ANTTI22);
                    return;
                }
                else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Robot)
                {
                    InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Autopoint);
                    InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Robot);
                    return;
                }
                else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Robot360)
                {
                    InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Autopoint);
                    InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Robot360);
                    InstrumentsInterface.TheInstruments.SetAutolock(false);
                    return;
                }
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
            }
        }
        /// <summary>
        /// Marks calibrationRegion, writes 0 to DR_AVG_Indicator, then switches DR mode on with the
        /// BluetoothHuS1 prism type and TPS instrument mode before running the
        /// InstrumentCalibration workflow. All of these are applied before the workflow starts, so
        /// the workflow runs with them; the laser pointer is switched off only when the workflow
        /// returns true.
        /// </summary>
        void CalibrateInstrument(int calibrationRegion, int targetRegion, int averagedCalibrationRegion, int averagedTargetRegion)
        {
            machineBitmap.SetRegionBitmapIndex(calibrationRegion, 1);
            machineBitmap.SetRegionBitmapIndex(targetRegion, 0);
            machineBitmap.SetRegionBitmapIndex(averagedCalibrationRegion, 0);
            machineBitmap.SetRegionBitmapIndex(averagedTargetRegion, 0);
            SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
            InstrumentsInterface.TheInstruments.SetDRMode(true);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.BluetoothHuS1);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.TPS);
            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.InstrumentCalibration)))
            { }
            else
            {
                InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            }
        }
        /// <summary>
        /// Averaged counterpart of CalibrateInstrument: marks averagedCalibrationRegion, writes 1
        /// to DR_AVG_Indicator, selects Remote instead of TPS mode and runs the
        /// Sec_MTCalibrationFlow workflow. As there, a false result from the workflow leaves every
        /// mode as set here and the laser pointer untouched.
        /// </summary>
        void CalibrateAveragedInstrument(int calibrationRegion, int targetRegion, int averagedCalibrationRegion, int averagedTargetRegion)
        {
            machineBitmap.SetRegionBitmapIndex(averagedCalibrationRegion, 1);
            machineBitmap.SetRegionBitmapIndex(calibrationRegion, 0);
            machineBitmap.SetRegionBitmapIndex(targetRegion, 0);
            machineBitmap.SetRegionBitmapIndex(averagedTargetRegion, 0);
            SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 1);
            InstrumentsInterface.TheInstruments.SetDRMode(true);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.BluetoothHuS1);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Remote);
            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.Sec_MTCalibrationFlow)))
            { }
            else
            {
                InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            }
        }
        /// <summary>
        /// Builds the picture for MeasureupSettings.Machine: 0 paver, 2 excavator, 3 mould, 4
        /// dozer, and any other value, 1 included, the PlacerSpreader picture. Handlers are bound
        /// by region index, so each index must match the region layout of the chosen bitmap. After
        /// adding the control it clears the points, applies prism settings, waits 500 ms and
        /// switches the laser pointer off; it always returns true.
        /// </summary>
        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            if (MeasureupSettings.Machine.IntValue == 0)
            {
                // When Measureup is 1 the paver picture follows Manufacturer: 0 gives
                // ConcretePaverFinishing, 1 ConcretePaverOCB, anything else ConcretePaver. When
                // Measureup is not 1 the plain ConcretePaver picture is used; the same Machine 0
                // and Measureup 1 condition is what IsPaverMeasureupEnabled returns.
                if (MeasureupSettings.Measureup.IntValue == 1)
                {
                    if (MeasureupSettings.Manufacturer.IntValue == 0)
                    {
                        // The second argument comes from StringXorCodec.ApplyXor applied to
                        // GCConst.DktcmYikgj with a per-picture key and is handed to the control
                        // unchanged.
                        machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.ConcretePaverFinishing, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58519));
                    }
                    else if (MeasureupSettings.Manufacturer.IntValue == 1)
                    {
                        machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.ConcretePaverOCB, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 57510));
                    }
                    else
                    {
                        machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.ConcretePaver, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58120));
                    }
                }
                else
                {
                    machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.ConcretePaver, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58120));
                }
                // All three paver pictures share this region layout: 0 check point two, 1 check
                // point three, 2 reference point, 3 check point one. OnValidateData's squareness
                // and parallelism tests depend on which field each region fills.
                machineBitmap.SetRegionClickEventHandler(0, new EventHandler(OnPaverCheckPointTwoClick));
                machineBitmap.SetRegionClickEventHandler(1, new EventHandler(OnPaverCheckPointThreeClick));
                machineBitmap.SetRegionClickEventHandler(2, new EventHandler(OnPaverReferencePointClick));
                machineBitmap.SetRegionClickEventHandler(3, new EventHandler(OnPaverCheckPointOneClick));
            }
            else if (MeasureupSettings.Machine.IntValue == 2)
            {
                // The excavator picture and its handlers are set up only when Manufacturer is 0.
                // Excavator_VAboom_indicator chooses the picture, and the same flag later decides
                // whether region 11 stores CheckPointEighteen or StoredPoint15.
                if (MeasureupSettings.Manufacturer.IntValue == 0)
                {
                    if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                    {
                        machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.VAboomPoints, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58227));
                    }
                    else
                    {
                        machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Excavator_Linkage, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58027));
                    }
                    // Regions 0 to 8 measure points A, B, D, F, G, H, J, CT1 and CT2; 9 and 10 are
                    // calibration and target, 11 boom or track, 12 and 13 averaged calibration and
                    // averaged target, matching the 9, 10, 12, 13 argument order used by the
                    // excavator instrument handlers.
                    machineBitmap.SetRegionClickEventHandler(0, new EventHandler(OnExcavatorPointAClick));
                    machineBitmap.SetRegionClickEventHandler(1, new EventHandler(OnExcavatorPointBClick));
                    machineBitmap.SetRegionClickEventHandler(2, new EventHandler(OnExcavatorPointDClick));
                    machineBitmap.SetRegionClickEventHandler(3, new EventHandler(OnExcavatorPointFClick));
                    machineBitmap.SetRegionClickEventHandler(4, new EventHandler(OnExcavatorPointGClick));
                    machineBitmap.SetRegionClickEventHandler(5, new EventHandler(OnExcavatorPointHClick));
                    machineBitmap.SetRegionClickEventHandler(6, new EventHandler(OnExcavatorPointJClick));
                    machineBitmap.SetRegionClickEventHandler(7, new EventHandler(OnExcavatorPointCT1Click));
                    machineBitmap.SetRegionClickEventHandler(8, new EventHandler(OnExcavatorPointCT2Click));
                    machineBitmap.SetRegionClickEventHandler(10, new EventHandler(OnExcavatorTargetClick));
                    machineBitmap.SetRegionClickEventHandler(9, new EventHandler(OnExcavatorCalibrationClick));
                    machineBitmap.SetRegionClickEventHandler(11, new EventHandler(OnExcavatorBoomOrTrackClick));
                    machineBitmap.SetRegionClickEventHandler(12, new EventHandler(OnExcavatorAveragedCalibrationClick));
                    machineBitmap.SetRegionClickEventHandler(13, new EventHandler(OnExcavatorAveragedTargetClick));
                }
            }
            else if (MeasureupSettings.Machine.IntValue == 3)
            {
                // Mould picture with four point regions, filling StoredPoint39 to StoredPoint42 in
                // region order.
                machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Mould_Right_CnG_Machine, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 62420));
                machineBitmap.SetRegionClickEventHandler(0, new EventHandler(OnMouldPointOneClick));
                machineBitmap.SetRegionClickEventHandler(1, new EventHandler(OnMouldPointTwoClick));
                machineBitmap.SetRegionClickEventHandler(2, new EventHandler(OnMouldPointThreeClick));
                machineBitmap.SetRegionClickEventHandler(3, new EventHandler(OnMouldPointFourClick));
            }
            else if (MeasureupSettings.Machine.IntValue == 4)
            {
                // Dozer picture: regions 0 to 7 are points, 8 to 11 calibration, target, averaged
                // calibration and averaged target, which is why the dozer instrument handlers pass
                // 8, 9, 10, 11.
                machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Dozer_Final, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 62749));
                machineBitmap.SetRegionClickEventHandler(0, new EventHandler(OnDozerPointOneClick));
                machineBitmap.SetRegionClickEventHandler(1, new EventHandler(OnDozerPointTwoClick));
                machineBitmap.SetRegionClickEventHandler(2, new EventHandler(OnDozerPointThreeClick));
                machineBitmap.SetRegionClickEventHandler(3, new EventHandler(OnDozerPointFourClick));
                machineBitmap.SetRegionClickEventHandler(4, new EventHandler(OnDozerPointFiveClick));
                machineBitmap.SetRegionClickEventHandler(5, new EventHandler(OnDozerPointSixClick));
                machineBitmap.SetRegionClickEventHandler(6, new EventHandler(OnDozerPointSevenClick));
                machineBitmap.SetRegionClickEventHandler(7, new EventHandler(OnDozerPointEightClick));
                machineBitmap.SetRegionClickEventHandler(8, new EventHandler(OnDozerCalibrationClick));
                machineBitmap.SetRegionClickEventHandler(9, new EventHandler(OnDozerTargetClick));
                machineBitmap.SetRegionClickEventHandler(10, new EventHandler(OnDozerAveragedCalibrationClick));
                machineBitmap.SetRegionClickEventHandler(11, new EventHandler(OnDozerAveragedTargetClick));
            }
            else
            {
                // Picture for every Machine value not handled above; its two regions fill
                // ReferencePoint and CheckPointOne, the pair OnValidateData demands for machine 1.
                machineBitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.PlacerSpreader, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 57831));
                machineBitmap.SetRegionClickEventHandler(0, new EventHandler(OnPlacerReferencePointClick));
                machineBitmap.SetRegionClickEventHandler(1, new EventHandler(OnPlacerCheckPointOneClick));
            }
            machineBitmap.SetOnlyNotify(true);
            panel.AddControl(machineBitmap);
            // ResetPoints runs only after the control exists because it writes region marks
            // through machineBitmap; it also clears the shared static points left by an earlier
            // run.
            ResetPoints();
            ApplyPrismSettings();
            System.Threading.Thread.Sleep(500);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            return true;
        }
        /// <summary>
        /// True only for the paver with Measureup set to 1.
        /// </summary>
        internal bool IsPaverMeasureupEnabled()
        {
            return MeasureupSettings.Machine.IntValue == 0 && MeasureupSettings.Measureup.IntValue == 1;
        }
        /// <summary>
        /// The four quick-coupler predicates are all false unless Machine is 2; they then split on
        /// QuickCuppler 0 or 1 and Current_or_NextGen_system 0 or 1, so at most one of them is true
        /// for given settings, and a value other than 0 or 1 in either setting makes all four
        /// false.
        /// </summary>
        internal bool HasCurrentSystemNoQuickCuppler()
        {
            if (MeasureupSettings.Machine.IntValue == 2 && MeasureupSettings.QuickCuppler.IntValue == 0)
            {
                return MeasureupSettings.Current_or_NextGen_system.IntValue == 0;
            }
            return false;
        }
        internal bool HasNextGenSystemNoQuickCuppler()
        {
            if (MeasureupSettings.Machine.IntValue == 2 && MeasureupSettings.QuickCuppler.IntValue == 0)
            {
                return MeasureupSettings.Current_or_NextGen_system.IntValue == 1;
            }
            return false;
        }
        internal bool HasCurrentSystemQuickCuppler()
        {
            if (MeasureupSettings.Machine.IntValue == 2 && MeasureupSettings.QuickCuppler.IntValue == 1)
            {
                return MeasureupSettings.Current_or_NextGen_system.IntValue == 0;
            }
            return false;
        }
        internal bool HasNextGenSystemQuickCuppler()
        {
            if (MeasureupSettings.Machine.IntValue == 2 && MeasureupSettings.QuickCuppler.IntValue == 1)
            {
                return MeasureupSettings.Current_or_NextGen_system.IntValue == 1;
            }
            return false;
        }
        /// <summary>
        /// Unlike the quick-coupler predicates this ignores QuickCuppler and checks only Machine 2
        /// with Current_or_NextGen_system 0.
        /// </summary>
        internal bool IsCurrentExcavator()
        {
            return MeasureupSettings.Machine.IntValue == 2 && MeasureupSettings.Current_or_NextGen_system.IntValue == 0;
        }
        /// <summary>
        /// IsExcavatorAutomated and IsExcavatorManual apply only when Current_or_NextGen_system is
        /// 1 and split on Excavator_Automation_Indicator being 1 or 0; with system value 0 both
        /// return false.
        /// </summary>
        internal bool IsExcavatorAutomated()
        {
            if (MeasureupSettings.Machine.IntValue == 2 && MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                return MeasureupSettings.Excavator_Automation_Indicator.IntValue == 1;
            }
            return false;
        }
        internal bool IsExcavatorManual()
        {
            if (MeasureupSettings.Machine.IntValue == 2 && MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                return MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0;
            }
            return false;
        }
        /// <summary>
        /// The machine-type predicates read the setting on every call, so they follow changes made
        /// after the panel was built: 0 paver, 1 second paver, 2 excavator, 3 mould, 4 dozer.
        /// </summary>
        internal bool IsExcavatorMachine()
        {
            return MeasureupSettings.Machine.IntValue == 2;
        }
        internal bool IsMouldMachine()
        {
            return MeasureupSettings.Machine.IntValue == 3;
        }
        internal bool IsPaverMachine()
        {
            return MeasureupSettings.Machine.IntValue == 0;
        }
        internal bool IsSecondPaverMachine()
        {
            return MeasureupSettings.Machine.IntValue == 1;
        }
        internal bool IsDozerMachine()
        {
            return MeasureupSettings.Machine.IntValue == 4;
        }
        /// <summary>
        /// Clears the shared static points and region marks for the current machine type so a fresh
        /// measure-up starts with nothing recorded. Called when the panel is built and whenever
        /// OnValidateData rejects points for uniqueness or geometry.
        /// </summary>
        void ResetPoints()
        {
            int machine = MeasureupSettings.Machine.IntValue;
            // Paver: clears all four picture regions and the four points they fill.
            if ((machine == 0))
            {
                machineBitmap.SetRegionBitmapIndex(0, 0);
                machineBitmap.SetRegionBitmapIndex(1, 0);
                machineBitmap.SetRegionBitmapIndex(2, 0);
                machineBitmap.SetRegionBitmapIndex(3, 0);
                PointMeasureTask.CheckPointTwo = null;
                PointMeasureTask.ReferencePoint = null;
                PointMeasureTask.CheckPointThree = null;
                PointMeasureTask.CheckPointOne = null;
            }
            else if (MeasureupSettings.Machine.IntValue == 2)
            {
                // Excavator: clears the marks of point regions 0 to 8 and sets region 9, the
                // calibration region, to 1; regions 10 to 13 are left as they were.
                machineBitmap.SetRegionBitmapIndex(0, 0);
                machineBitmap.SetRegionBitmapIndex(1, 0);
                machineBitmap.SetRegionBitmapIndex(2, 0);
                machineBitmap.SetRegionBitmapIndex(3, 0);
                machineBitmap.SetRegionBitmapIndex(4, 0);
                machineBitmap.SetRegionBitmapIndex(5, 0);
                machineBitmap.SetRegionBitmapIndex(6, 0);
                machineBitmap.SetRegionBitmapIndex(7, 0);
                machineBitmap.SetRegionBitmapIndex(8, 0);
                machineBitmap.SetRegionBitmapIndex(9, 1);
                // Clears the seven lettered points, CT1 and CT2 (StoredPoint02, StoredPoint03) and
                // StoredPoint04. CheckPointEighteen and StoredPoint15 from region 11 are not
                // cleared here, and coordinates already copied into the SavePoint settings stay in
                // MeasureupSettings.
                PointMeasureTask.CheckPointSixteen = null;
                PointMeasureTask.CheckPointSeventeen = null;
                PointMeasureTask.CheckPointNineteen = null;
                PointMeasureTask.CheckPointTwenty = null;
                PointMeasureTask.CheckPointTwentyOne = null;
                PointMeasureTask.CheckPointTwentyTwo = null;
                PointMeasureTask.CheckPointTwentyThree = null;
                PointMeasureTask.StoredPoint02 = null;
                PointMeasureTask.StoredPoint03 = null;
                PointMeasureTask.StoredPoint04 = null;
            }
            else if (MeasureupSettings.Machine.IntValue == 3)
            {
                // Mould: each of the four regions is cleared together with the point it fills.
                machineBitmap.SetRegionBitmapIndex(0, 0);
                PointMeasureTask.StoredPoint39 = null;
                machineBitmap.SetRegionBitmapIndex(1, 0);
                PointMeasureTask.StoredPoint40 = null;
                machineBitmap.SetRegionBitmapIndex(2, 0);
                PointMeasureTask.StoredPoint41 = null;
                machineBitmap.SetRegionBitmapIndex(3, 0);
                PointMeasureTask.StoredPoint42 = null;
            }
            else
            {
                // Every other Machine value, including 1 and the dozer value 4, takes this branch,
                // which clears only regions 0 and 1 with ReferencePoint and CheckPointOne.
                machineBitmap.SetRegionBitmapIndex(0, 0);
                PointMeasureTask.ReferencePoint = null;
                machineBitmap.SetRegionBitmapIndex(1, 0);
                PointMeasureTask.CheckPointOne = null;
            }
        }
        /// <summary>
        /// Checks run in order: required points present for the machine, then IsNearKnownPoint on
        /// the measured points, then, for machine 0 only, squareness and parallelism. A false
        /// return with errorMsg set reports that message; choosing Retry in the parallelism prompt
        /// returns false with errorMsg null.
        /// </summary>
        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            // Machine 1 is tested twice: here for its two points, and again in the final else
            // branch below, where the inner guard keeps it from also needing the four paver
            // points.
            bool isSecondPaver = MeasureupSettings.Machine.IntValue == 1;
            if (isSecondPaver)
            {
                if (((PointMeasureTask.ReferencePoint == null) || (PointMeasureTask.CheckPointOne == null)))
                {
                    errorMsg = SCS900Strings.Err_NeedAllPoints;
                    return false;
                }
            }
            if (MeasureupSettings.Machine.IntValue == 2)
            {
                // The excavator needs points A to J and CT1/CT2; StoredPoint04 is not part of this
                // check.
                if (((PointMeasureTask.CheckPointSixteen == null) || (PointMeasureTask.CheckPointSeventeen == null) || (PointMeasureTask.CheckPointNineteen == null) || (PointMeasureTask.CheckPointTwenty == null) || (PointMeasureTask.CheckPointTwentyOne == null) || (PointMeasureTask.CheckPointTwentyTwo == null) || (PointMeasureTask.CheckPointTwentyThree == null) || (PointMeasureTask.StoredPoint02 == null) || (PointMeasureTask.StoredPoint03 == null)))
                {
                    errorMsg = SCS900Strings.Err_NeedAllPoints;
                    return false;
                }
                // The boom-or-track point required follows Excavator_VAboom_indicator, the same
                // flag OnExcavatorBoomOrTrackClick uses to pick the field it fills.
                if ((MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0))
                {
                    if ((PointMeasureTask.CheckPointEighteen == null))
                    {
                        errorMsg = SCS900Strings.Err_NeedAllPoints;
                        return false;
                    }
                }
                else
                {
                    if ((PointMeasureTask.StoredPoint15 == null))
                    {
                        errorMsg = SCS900Strings.Err_NeedAllPoints;
                        return false;
                    }
                }
                // With every excavator point present, DR_AVG_Indicator is set back to 0 before the
                // remaining checks, whatever the averaged calibration wrote.
                SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
            }
            else if (MeasureupSettings.Machine.IntValue == 3)
            {
                if (((PointMeasureTask.StoredPoint39 == null) || (PointMeasureTask.StoredPoint40 == null) || (PointMeasureTask.StoredPoint41 == null) || (PointMeasureTask.StoredPoint42 == null)))
                {
                    errorMsg = SCS900Strings.Err_NeedAllPoints;
                    return false;
                }
            }
            else if (MeasureupSettings.Machine.IntValue == 4)
            {
                // Dozer: all eight fields filled by regions 0 to 7 must be present.
                if (((PointMeasureTask.CheckPointFifteen == null) || (PointMeasureTask.CheckPointTwelve == null) || (PointMeasureTask.CheckPointThirteen == null) || (PointMeasureTask.CheckPointFourteen == null) || (PointMeasureTask.CheckPointEleven == null) || (PointMeasureTask.CheckPointEight == null) || (PointMeasureTask.CheckPointNine == null) || (PointMeasureTask.CheckPointTen == null)))
                {
                    errorMsg = SCS900Strings.Err_NeedAllPoints;
                    return false;
                }
            }
            else
            {
                // Reached by every Machine value except 2, 3 and 4. The inner guard exempts
                // machine 1, whose two points were checked above; for all other values here the
                // four paver points are required.
                if (((PointMeasureTask.ReferencePoint == null) || (PointMeasureTask.CheckPointTwo == null) || (PointMeasureTask.CheckPointOne == null) || (PointMeasureTask.CheckPointThree == null)))
                {
                    if (!isSecondPaver && (MeasureupSettings.Machine.IntValue != 2))
                    {
                        errorMsg = SCS900Strings.Err_NeedAllPoints;
                        return false;
                    }
                }
            }
            if (isSecondPaver)
            {
                // For machine 1 only its two points go through IsNearKnownPoint; a false result
                // clears the points and reports Err_NonUniquePoints.
                if ((!IsNearKnownPoint(PointMeasureTask.ReferencePoint) || !IsNearKnownPoint(PointMeasureTask.CheckPointOne)))
                {
                    ResetPoints();
                    errorMsg = SCS900Strings.Err_NonUniquePoints;
                    return false;
                }
            }
            if (!isSecondPaver)
            {
                // Every Machine value other than 1 sends the four paver fields through
                // IsNearKnownPoint, whichever picture was measured; a false result clears the
                // points and reports Err_NonUniquePoints.
                if ((!IsNearKnownPoint(PointMeasureTask.CheckPointTwo) || !IsNearKnownPoint(PointMeasureTask.ReferencePoint) || !IsNearKnownPoint(PointMeasureTask.CheckPointThree) || !IsNearKnownPoint(PointMeasureTask.CheckPointOne)))
                {
                    ResetPoints();
                    errorMsg = SCS900Strings.Err_NonUniquePoints;
                    return false;
                }
            }
            // Geometry checks apply to Machine 0 only. Vectors and azimuths run from the reference
            // point to check points one and two, and from check point one to check point three.
            if ((MeasureupSettings.Machine.IntValue == 0))
            {
                NLLocation referenceToFirst = PointMeasureTask.CheckPointOne - PointMeasureTask.ReferencePoint;
                NLLocation firstToThird = PointMeasureTask.CheckPointThree - PointMeasureTask.CheckPointOne;
                NLLocation referenceToSecond = PointMeasureTask.CheckPointTwo - PointMeasureTask.ReferencePoint;
                double referenceToSecondAzimuth = PointMeasureTask.ReferencePoint.Azimuth(PointMeasureTask.CheckPointTwo);
                double firstToThirdAzimuth = PointMeasureTask.CheckPointOne.Azimuth(PointMeasureTask.CheckPointThree);
                double referenceToFirstAzimuth = PointMeasureTask.ReferencePoint.Azimuth(PointMeasureTask.CheckPointOne);
                IDoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Distance);
                // Squareness: the azimuth to check point two must equal the azimuth to check point
                // one plus π/2, within π/180 radians, which is one degree.
                if ((Brimeto.Notelib.NLMath.IsSameAngle(referenceToFirstAzimuth + System.Math.PI / 2, referenceToSecondAzimuth, System.Math.PI / 180) == false))
                {
                    ResetPoints();
                    // squareFactor is sin(π/2 − d) = cos d, where d is the azimuth difference, so
                    // it is 0 for an exact right angle. Example: d = 92° gives cos 92° ≈ −0.0349;
                    // a reference-to-first length of 2.0 then reports about −0.070 as firstOffset.
                    double squareFactor = System.Math.Sin(System.Math.PI / 2 - (referenceToSecondAzimuth - referenceToFirstAzimuth));
                    NLSmartString firstOffset = formatter.ToString(squareFactor * referenceToFirst.Length, false, true);
                    NLSmartString secondOffset = formatter.ToString(squareFactor * referenceToSecond.Length, false, true);
                    errorMsg = SCS900Strings.Err_LeftNotSquareFormat(firstOffset, secondOffset);
                    return false;
                }
                // Parallelism: the reference-to-second and first-to-third azimuths must agree
                // within π/720, a quarter degree. Between a quarter and half a degree (π/360) the
                // user chooses Retry or Ignore; beyond half a degree the points are cleared and
                // rejected.
                if ((Brimeto.Notelib.NLMath.IsSameAngle(referenceToSecondAzimuth, firstToThirdAzimuth, System.Math.PI / 720) == false))
                {
                    // parallelOffset is sin of the azimuth difference times the first-to-third
                    // length; a 0.3° difference (about 0.00524 rad) over a length of 10.0 gives
                    // about 0.052.
                    NLSmartString parallelOffset = formatter.ToString(System.Math.Sin(referenceToSecondAzimuth - firstToThirdAzimuth) * firstToThird.Length, false, true);
                    if (Brimeto.Notelib.NLMath.IsSameAngle(referenceToSecondAzimuth, firstToThirdAzimuth, System.Math.PI / 360))
                    {
                        // Yes (Retry) clears the points and fails with no message; Ignore falls
                        // through to the success return with the points kept.
                        if (base.ShowYesNoMessage(SCS900Strings.Err_LeftRightNotParallelFormat(parallelOffset), SCS900Strings.Btn_Retry, SCS900Strings.Btn_Ignore) == MessageBoxResultType.Yes)
                        {
                            ResetPoints();
                            errorMsg = null;
                            return false;
                        }
                    }
                    else
                    {
                        ResetPoints();
                        errorMsg = SCS900Strings.Err_LeftRightNotParallelFormat(parallelOffset);
                        return false;
                    }
                }
            }
            errorMsg = null;
            return true;
        }
        void OnPaverCheckPointTwoClick(object sender, EventArgs e)
        {
            // Region 0 of the paver picture fills CheckPointTwo; OnCreatePanel lists the full
            // region layout.
            MeasureRegionPoint(0, out PointMeasureTask.CheckPointTwo, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61620));
        }
        void OnPaverCheckPointThreeClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(1, out PointMeasureTask.CheckPointThree, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58388));
        }
        void OnPaverReferencePointClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(2, out PointMeasureTask.ReferencePoint, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61480));
        }
        void OnPaverCheckPointOneClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(3, out PointMeasureTask.CheckPointOne, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58296));
        }
        /// <summary>
        /// Each excavator point handler measures into its shared field and, only when the field is
        /// non-null afterwards, copies x, y and z into the matching SavePoint settings, so a failed
        /// measurement leaves the previously saved coordinates in place.
        /// </summary>
        void OnExcavatorPointAClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(0, out PointMeasureTask.CheckPointSixteen, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61034));
            if (PointMeasureTask.CheckPointSixteen == null)
            { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointAx, PointMeasureTask.CheckPointSixteen.x);
                SetDoubleParamValue(MeasureupSettings.SavePointAy, PointMeasureTask.CheckPointSixteen.y);
                SetDoubleParamValue(MeasureupSettings.SavePointAz, PointMeasureTask.CheckPointSixteen.z);
            }
        }
        void OnExcavatorPointBClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(1, out PointMeasureTask.CheckPointSeventeen, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 59133));
            if (PointMeasureTask.CheckPointSeventeen == null)
            { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointBx, PointMeasureTask.CheckPointSeventeen.x);
                SetDoubleParamValue(MeasureupSettings.SavePointBy, PointMeasureTask.CheckPointSeventeen.y);
                SetDoubleParamValue(MeasureupSettings.SavePointBz, PointMeasureTask.CheckPointSeventeen.z);
            }
        }
        void OnExcavatorPointDClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(2, out PointMeasureTask.CheckPointNineteen, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 63432));
            if (PointMeasureTask.CheckPointNineteen == null)
            { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointDx, PointMeasureTask.CheckPointNineteen.x);
                SetDoubleParamValue(MeasureupSettings.SavePointDy, PointMeasureTask.CheckPointNineteen.y);
                SetDoubleParamValue(MeasureupSettings.SavePointDz, PointMeasureTask.CheckPointNineteen.z);
            }
        }
        void OnExcavatorPointFClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(3, out PointMeasureTask.CheckPointTwenty, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 60144));
            if (PointMeasureTask.CheckPointTwenty == null)
            { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointFx, PointMeasureTask.CheckPointTwenty.x);
                SetDoubleParamValue(MeasureupSettings.SavePointFy, PointMeasureTask.CheckPointTwenty.y);
                SetDoubleParamValue(MeasureupSettings.SavePointFz, PointMeasureTask.CheckPointTwenty.z);
            }
        }
        void OnExcavatorPointGClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(4, out PointMeasureTask.CheckPointTwentyOne, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 63376));
            if (PointMeasureTask.CheckPointTwentyOne == null)
            { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointGx, PointMeasureTask.CheckPointTwentyOne.x);
                SetDoubleParamValue(MeasureupSettings.SavePointGy, PointMeasureTask.CheckPointTwentyOne.y);
                SetDoubleParamValue(MeasureupSettings.SavePointGz, PointMeasureTask.CheckPointTwentyOne.z);
            }
        }
        void OnExcavatorPointHClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(5, out PointMeasureTask.CheckPointTwentyTwo, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58526));
            if (PointMeasureTask.CheckPointTwentyTwo == null)
            { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointHx, PointMeasureTask.CheckPointTwentyTwo.x);
                SetDoubleParamValue(MeasureupSettings.SavePointHy, PointMeasureTask.CheckPointTwentyTwo.y);
                SetDoubleParamValue(MeasureupSettings.SavePointHz, PointMeasureTask.CheckPointTwentyTwo.z);
            }
        }
        void OnExcavatorPointJClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(6, out PointMeasureTask.CheckPointTwentyThree, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 59478));
            if (PointMeasureTask.CheckPointTwentyThree == null)
            { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointJx, PointMeasureTask.CheckPointTwentyThree.x);
                SetDoubleParamValue(MeasureupSettings.SavePointJy, PointMeasureTask.CheckPointTwentyThree.y);
                SetDoubleParamValue(MeasureupSettings.SavePointJz, PointMeasureTask.CheckPointTwentyThree.z);
            }
        }
        void OnExcavatorPointCT1Click(object sender, EventArgs e)
        {
            // CT1 is stored in StoredPoint02, the field OnValidateData and ResetPoints use for it.
            MeasureRegionPoint(7, out PointMeasureTask.StoredPoint02, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58594));
            if (PointMeasureTask.StoredPoint02 == null) { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointCT1x, PointMeasureTask.StoredPoint02.x);
                SetDoubleParamValue(MeasureupSettings.SavePointCT1y, PointMeasureTask.StoredPoint02.y);
                SetDoubleParamValue(MeasureupSettings.SavePointCT1z, PointMeasureTask.StoredPoint02.z);
            }
        }
        void OnExcavatorPointCT2Click(object sender, EventArgs e)
        {
            // CT2 is stored in StoredPoint03, the field OnValidateData and ResetPoints use for it.
            MeasureRegionPoint(8, out PointMeasureTask.StoredPoint03, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61288));
            if (PointMeasureTask.StoredPoint03 == null)
            { }
            else
            {
                SetDoubleParamValue(MeasureupSettings.SavePointCT2x, PointMeasureTask.StoredPoint03.x);
                SetDoubleParamValue(MeasureupSettings.SavePointCT2y, PointMeasureTask.StoredPoint03.y);
                SetDoubleParamValue(MeasureupSettings.SavePointCT2z, PointMeasureTask.StoredPoint03.z);
            }
        }
        void OnExcavatorTargetClick(object sender, EventArgs e)
        {
            // Arguments are the excavator's calibration, target, averaged calibration and averaged
            // target regions; region 11 between them is the boom-or-track point.
            SetupTarget(9, 10, 12, 13);
        }
        void OnExcavatorCalibrationClick(object sender, EventArgs e)
        {
            CalibrateInstrument(9, 10, 12, 13);
        }
        void OnExcavatorBoomOrTrackClick(object sender, EventArgs e)
        {
            // Region 11 stores CheckPointEighteen with its SavePointVAboomb1 settings when
            // Excavator_VAboom_indicator is 0, otherwise StoredPoint15 with its SavePointTrack
            // settings.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                MeasureRegionPoint(11, out PointMeasureTask.CheckPointEighteen, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 60150));
                if (PointMeasureTask.CheckPointEighteen != null)
                {
                    SetDoubleParamValue(MeasureupSettings.SavePointVAboomb1x, PointMeasureTask.CheckPointEighteen.x);
                    SetDoubleParamValue(MeasureupSettings.SavePointVAboomb1y, PointMeasureTask.CheckPointEighteen.y);
                    SetDoubleParamValue(MeasureupSettings.SavePointVAboomb1z, PointMeasureTask.CheckPointEighteen.z);
                }
            }
            else
            {
                MeasureRegionPoint(11, out PointMeasureTask.StoredPoint15, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58636));
                if (PointMeasureTask.StoredPoint15 != null)
                {
                    SetDoubleParamValue(MeasureupSettings.SavePointTrackx, PointMeasureTask.StoredPoint15.x);
                    SetDoubleParamValue(MeasureupSettings.SavePointTracky, PointMeasureTask.StoredPoint15.y);
                    SetDoubleParamValue(MeasureupSettings.SavePointTrackz, PointMeasureTask.StoredPoint15.z);
                }
            }
        }
        void OnExcavatorAveragedCalibrationClick(object sender, EventArgs e)
        {
            CalibrateAveragedInstrument(9, 10, 12, 13);
        }
        void OnExcavatorAveragedTargetClick(object sender, EventArgs e)
        {
            SetupAveragedTarget(9, 10, 12, 13);
        }
        void OnMouldPointOneClick(object sender, EventArgs e)
        {
            // The mould handlers repeat the measurement of their region for as long as the field
            // stays null, so each handler returns only after a point has been stored.
            MeasureRegionPoint(0, out PointMeasureTask.StoredPoint39, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61961));
            while ((PointMeasureTask.StoredPoint39 == null))
            {
                // Each retry calls MeasureRegionPoint again with the same region and name, which
                // marks the region again before measuring.
                MeasureRegionPoint(0, out PointMeasureTask.StoredPoint39, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61961));
                continue;
            }
        }
        void OnMouldPointTwoClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(1, out PointMeasureTask.StoredPoint40, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 59220));
            while ((PointMeasureTask.StoredPoint40 == null))
            {
                MeasureRegionPoint(1, out PointMeasureTask.StoredPoint40, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 59220));
                continue;
            }
        }
        void OnMouldPointThreeClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(2, out PointMeasureTask.StoredPoint41, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61542));
            while ((PointMeasureTask.StoredPoint41 == null))
            {
                MeasureRegionPoint(2, out PointMeasureTask.StoredPoint41, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61542));
                continue;
            }
        }
        void OnMouldPointFourClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(3, out PointMeasureTask.StoredPoint42, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 57548));
            while ((PointMeasureTask.StoredPoint42 == null))
            {
                MeasureRegionPoint(3, out PointMeasureTask.StoredPoint42, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 57548));
                continue;
            }
        }
        void OnDozerPointOneClick(object sender, EventArgs e)
        {
            // Dozer regions 0 to 7 fill, in order, CheckPointTen, Eight, Nine, Thirteen, Twelve,
            // Fourteen, Fifteen and Eleven; OnValidateData requires all eight.
            MeasureRegionPoint(0, out PointMeasureTask.CheckPointTen, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61586));
        }
        void OnDozerPointTwoClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(1, out PointMeasureTask.CheckPointEight, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 59328));
        }
        void OnDozerPointThreeClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(2, out PointMeasureTask.CheckPointNine, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 58957));
        }
        void OnDozerPointFourClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(3, out PointMeasureTask.CheckPointThirteen, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 61988));
        }
        void OnDozerPointFiveClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(4, out PointMeasureTask.CheckPointTwelve, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 59328));
        }
        void OnDozerPointSixClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(5, out PointMeasureTask.CheckPointFourteen, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 60817));
        }
        void OnDozerPointSevenClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(6, out PointMeasureTask.CheckPointFifteen, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 62290));
        }
        void OnDozerPointEightClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(7, out PointMeasureTask.CheckPointEleven, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 60121));
        }
        void OnDozerCalibrationClick(object sender, EventArgs e)
        {
            // Dozer instrument regions are 8 calibration, 9 target, 10 averaged calibration, 11
            // averaged target, passed in that fixed order to all four helpers.
            CalibrateInstrument(8, 9, 10, 11);
        }
        void OnDozerTargetClick(object sender, EventArgs e)
        {
            SetupTarget(8, 9, 10, 11);
        }
        void OnDozerAveragedCalibrationClick(object sender, EventArgs e)
        {
            CalibrateAveragedInstrument(8, 9, 10, 11);
        }
        void OnDozerAveragedTargetClick(object sender, EventArgs e)
        {
            SetupAveragedTarget(8, 9, 10, 11);
        }
        void OnPlacerReferencePointClick(object sender, EventArgs e)
        {
            // The PlacerSpreader picture fills the same ReferencePoint and CheckPointOne fields
            // the paver handlers use.
            MeasureRegionPoint(0, out PointMeasureTask.ReferencePoint, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 59887));
        }
        void OnPlacerCheckPointOneClick(object sender, EventArgs e)
        {
            MeasureRegionPoint(1, out PointMeasureTask.CheckPointOne, StringXorCodec.ApplyXor(GCConst.DktcmYikgj, 60816));
        }
    }
}

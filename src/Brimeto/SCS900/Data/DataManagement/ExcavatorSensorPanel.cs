using System;
using System.Threading;

using Brimeto.SensorLib;
using Brimeto.Notelib;

using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.IPC;

namespace Brimeto.SCS900.Data.DataManagement
{
    class ExcavatorSensorPanel : PointMeasureTask
    {
        IGCClickableBitmapControl m_measureExcavAbmControl;
        #region ExcavatorClickHandler
        /**
        * @fn         _ExcavatorSensor_Clicked
        * @brief      Evt handler when pressed
        * @param      None
        * @return     None
        */
        void _ExcavatorSensor_Clicked(object sender, EventArgs e)
        {
            // VA boom, go to boom point
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                SetSelectedPointFromGPS(0, out StoredPoint08, SCS900Strings.Instruct_AcqBoomPivot);
            }
            // Else, go to stick point
            else
            {
                SetSelectedPointFromGPS(0, out StoredPoint05, SCS900Strings.Instruct_AcqStickPoint);
            }
        }
        //---------------------------------------------------------------------------------------
        /**
       * @fn         _SelectSensor1_Clicked
       * @brief      Evt handler when pressed
       * @param      None
       * @return     None
       */
        void _SelectSensor1_Clicked(object sender, EventArgs e)
        {
            SetSelectedPointFromGPS(1, out StoredPoint06, SCS900Strings.Instruct_AcqMachineLocation);
        }

        /**
         * @fn         _SelectSensor2_Clicked
         * @brief      Evt handler when pressed
         * @param      None
         * @return     None
         */
        void _SelectSensor2_Clicked(object sender, EventArgs e)
        {
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                SetSelectedPointFromGPS(2, out StoredPoint05, SCS900Strings.Instruct_AcqStickPoint);
                return;
            }
            SetSelectedPointFromGPS(2, out StoredPoint07, SCS900Strings.Instruct_AcqBlade1Bucket);
        }

        /**
         * @fn         _SelectSensor3_Clicked
         * @brief      Evt handler when pressed
         * @param      None
         * @return     None
         */
        void _SelectSensor3_Clicked(object sender, EventArgs e)
        {
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                SetSelectedPointFromGPS(3, out StoredPoint07, SCS900Strings.Instruct_AcqBlade1Bucket);
                return;
            }
            SetModeANBPos(3, 4, 5, 6);
        }

        /**
         * @fn         _DrModeControl_Clicked
         * @brief      Evt handler when pressed
         * @param      None
         * @return     None
         */
        void _DrModeControl_Clicked(object sender, EventArgs e)
        {
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                SetModeANBPos(4, 5, 6, 7);
                return;
            }
            SetModeVclNormal(3, 4, 5, 6);
        }

        /**
         * @fn         _PrismTypeControl_Clicked
         * @brief      Evt handler when pressed
         * @param      None
         * @return     None
         */
        void _PrismTypeControl_Clicked(object sender, EventArgs e)
        {
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                SetModeVclNormal(4, 5, 6, 7);
                return;
            }
            SetModeANBCor(3, 4, 5, 6);
        }

        /**
         * @fn         _PTConfigControl_Clicked
         * @brief      Evt handler when pressed
         * @param      None
         * @return     None
         */
        void _PTConfigControl_Clicked(object sender, EventArgs e)
        {
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                SetModeANBCor(4, 5, 6, 7);
                return;
            }
            SetModeVclCorrection(3, 4, 5, 6);
        }

        /**
         * @fn         _IndicatorConfigControl_Clicked
         * @brief      Evt handler when pressed
         * @param      None
         * @return     None
         */
        void _IndicatorConfigControl_Clicked(object sender, EventArgs e)
        {
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                SetModeVclCorrection(4, 5, 6, 7);
            }
        }
        #endregion

        #region Prism Mode Changer
        /**
        * @fn         SetModeVclNormal
        * @brief      sets VCL normal mode
        * @param        
        *             anbPosControl = ANB position mode control
        *             vclNormalControl = VCL normal mode control
        *             anbCorControl = ANB correction mode control
        *             vclCorControl = VCL correction mode control
        * @return     None
        */
        private void SetModeVclNormal(int anbPosControl, int vclNormalControl, int anbCorControl, int vclCorControl)
        {
            m_measureExcavAbmControl.SetRegionBitmapIndex(vclNormalControl, 1);
            m_measureExcavAbmControl.SetRegionBitmapIndex(anbPosControl, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(anbCorControl, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(vclCorControl, 0);

            SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 0);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MEASUREMODE_NONE);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);

            IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.ABM_REFLECTORLESS);
            if (ExecuteWorkflow(workflow) == false)
                return;

            // reapply vca810 prism settings
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.VA810)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Prism, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Active);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.VA810);
                return;
            }
            // reapply vca360 prism settings
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.VA360)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Prism360, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Prism360);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.VA360);
                return;
            }
            // reapply va frame prism settings
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.VAFrame)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Frame, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Frame);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.VAFrame);
                return;
            }
            //if none prism type 
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.None)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MEASUREMODE_NONE);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.None);
                return;
            }
            // if reflextorless prism type 
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Reflectorless)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MEASUREMODE_NONE);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Reflectorless);
                InstrumentsInterface.TheInstruments.SetAutolock(false);
                return;
            }

            InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
        }
        //---------------------------------------------------------------------------------------
        /**
        * @fn         SetModeVclCorrection
        * @brief      sets VCL correction mode
        * Parameters: anbPosControl = ANB position mode control
        *             vclNormalControl = VCL normal mode control
        *             anbCorControl = ANB correction mode control
        *             vclCorControl = VCL correction mode control
        * @return     None
        */
        private void SetModeVclCorrection(int anbPosControl, int vclNormalControl, int anbCorControl, int vclCorControl)
        {
            m_measureExcavAbmControl.SetRegionBitmapIndex(vclCorControl, 1);
            m_measureExcavAbmControl.SetRegionBitmapIndex(vclNormalControl, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(anbPosControl, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(anbCorControl, 0);

            SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 1);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MEASUREMODE_NONE);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);

            IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.ABM_REFLECTORLESS);
            if (ExecuteWorkflow(workflow) == false)
                return;

            // reapply vca810 prism settings
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.VA810)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Prism, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Active);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.VA810);
                return;
            }
            // reapply vca360 prism settings
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.VA360)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Prism360, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Prism360);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.VA360);
                return;
            }
            // reapply va frame prism settings
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.VAFrame)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Frame, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Frame);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.VAFrame);
                return;
            }
            //if none prism type 
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.None)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MEASUREMODE_NONE);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.None);
                return;
            }
            // if reflextorless prism type 
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Reflectorless)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.MEASUREMODE_NONE);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Reflectorless);
                InstrumentsInterface.TheInstruments.SetAutolock(false);
                return;
            }

            InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);

        }
        //---------------------------------------------------------------------------------------
        /**
        * @fn         SetModeANBPos
        * @brief      sets ANBPos mode.
        * @param        anbPosControl = ANB position mode control
        *               vclNormalControl = VCL normal mode control
        *               anbCorControl = ANB correction mode control
        *               vclCorControl = VCL correction mode control
        * @return     None
        */
        private void SetModeANBPos(int anbPosControl, int vclNormalControl, int anbCorControl, int vclCorControl)
        {
            m_measureExcavAbmControl.SetRegionBitmapIndex(anbPosControl, 1);
            m_measureExcavAbmControl.SetRegionBitmapIndex(vclNormalControl, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(anbCorControl, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(vclCorControl, 0);
            SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.NoPrism);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.GP1200_CS35_RFRL_MODE);
            InstrumentsInterface.TheInstruments.SetDRMode(true);
            if (ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.ANB)))
            {
                InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            }
        }
        //---------------------------------------------------------------------------------------
        /**
        * @fn         SetModeANBCor
        * @brief      sets ANBCor mode
        * @param        anbPosControl = ANB position mode control
        *               vclNormalControl = VCL normal mode control
        *               anbCorControl = ANB correction mode control
        *               vclCorControl = VCL correction mode control
        * @return     None
        */
        private void SetModeANBCor(int anbPosControl, int vclNormalControl, int anbCorControl, int vclCorControl)
        {
            m_measureExcavAbmControl.SetRegionBitmapIndex(anbCorControl, 1);
            m_measureExcavAbmControl.SetRegionBitmapIndex(anbPosControl, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(vclNormalControl, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(vclCorControl, 0);
            SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 1);
            InstrumentsInterface.TheInstruments.SetDRMode(true);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.NoPrism);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.GP1200_CS35_RFRL_ANB_MODE);
            if (ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.ANB_AVG)))
            {
                InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            }
        }
        #endregion
        //---------------------------------------------------------------------------------------
        /**
        * @fn         ResetSelectSensorControls
        * @brief      Resets static data of points after returning to task page
        * @param        None
        * @return     None
        */
        private void ResetSelectSensorControls()
        {
            // Excav buttons
            m_measureExcavAbmControl.SetRegionBitmapIndex(0, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(1, 0);
            m_measureExcavAbmControl.SetRegionBitmapIndex(2, 0);
            StoredPoint05 = null;
            StoredPoint06 = null;
            StoredPoint07 = null;
            StoredPoint08 = null;
        }
        //---------------------------------------------------------------------------------------
        /**
         * @fn         SetSelectedPointFromGPS
         * @brief      excavator control
         * @param      control and point for measure
         * @return     None
         */
        private void SetSelectedPointFromGPS(int control, out NLLocation point, string instruction)
        {
            m_measureExcavAbmControl.SetRegionBitmapIndex(control, 1);
            if (TryMeasurePoint(out point, instruction) == false)
                m_measureExcavAbmControl.SetRegionBitmapIndex(control, 0);
        }
        //---------------------------------------------------------------------------------------
        /**
         * @fn         SetSelectedPointWithTarget
         * @brief      measures a point for a control with the given target settings
         * @param      control, target and point for measure
         * @return     None
         */
        private void SetSelectedPointWithTarget(int control, int target, out NLLocation point, string instruction)
        {
            m_measureExcavAbmControl.SetRegionBitmapIndex(control, 1);
            ApplyTargetSettings(target);
            if (TryMeasurePoint(out point, instruction) == false)
                m_measureExcavAbmControl.SetRegionBitmapIndex(control, 0);
            ApplyTargetSettings(0);
        }

        #region Overrides
        /**
         * @fn         TaskName
         * @brief      returns the name of task
         * @param      None
         * @return     None
         */
        public override NLSmartString TaskName
        {
            get { return SCS900Strings.Task_Measure_Excavator_with_Sensor_Side; }
        }
        //---------------------------------------------------------------------------------------
        /**
         * @fn         Ctor
         * @brief      sets the workflow arguments
         * @param      args
         * @return     None
         */
        public ExcavatorSensorPanel(IWorkflowArgs args)
            : base(args)
        {

        }
        //---------------------------------------------------------------------------------------
        /**
         * @fn         OnCreatePanel
         * @brief      Virtual method used to create controls in the default panel for a specific 
         *             task.
         * @param      panel =  a reference to the expandable panel where the client can place controls
         * @return     None
         */
        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            m_measureExcavAbmControl = UIFactory.CreateClickableBitmapControl
                                    (
                                          (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                                                ? SCS900Bitmaps.VAboomSensor
                                                : SCS900Bitmaps.Excavator_Sensor,
                                        SCS900Strings.Instruct_ExcavatorSensor
                                    );

            m_measureExcavAbmControl.SetRegionClickEventHandler(0, new System.EventHandler(_ExcavatorSensor_Clicked));
            m_measureExcavAbmControl.SetRegionClickEventHandler(1, new System.EventHandler(_SelectSensor1_Clicked));
            m_measureExcavAbmControl.SetRegionClickEventHandler(2, new System.EventHandler(_SelectSensor2_Clicked));
            m_measureExcavAbmControl.SetRegionClickEventHandler(3, new System.EventHandler(_SelectSensor3_Clicked));
            m_measureExcavAbmControl.SetRegionClickEventHandler(4, new System.EventHandler(_DrModeControl_Clicked));
            m_measureExcavAbmControl.SetRegionClickEventHandler(5, new System.EventHandler(_PrismTypeControl_Clicked));
            m_measureExcavAbmControl.SetRegionClickEventHandler(6, new System.EventHandler(_PTConfigControl_Clicked));

            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            m_measureExcavAbmControl.SetRegionClickEventHandler(7, new System.EventHandler(_IndicatorConfigControl_Clicked));

            panel.AddControl(m_measureExcavAbmControl);

            ResetSelectSensorControls();
            ApplyPrismSettings();
            Thread.Sleep(500);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);

            return true;
        }
        //---------------------------------------------------------------------------------------
        /**
         * @fn         OnValidateData
         * @brief      validates data collected by task
         * @param      Errmsg = returns the message if not all the controls are labeled
         * @return     ref = bool variable for all the controls has been labeled or not
         */
        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            if (StoredPoint05 == null || StoredPoint06 == null || StoredPoint07 == null || (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0 && StoredPoint08 == null))
            {
                errorMsg = SCS900Strings.Err_NeedAllPoints;
                return false;
            }

            //ANB-cor is not supported and if it was set to ANB cor must be switched to ANB pos
            SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);

            errorMsg = null;
            return true;
        }
        #endregion
    }
}

/*
 * Presents a curb mold measurement page as a point-measure task, built around a clickable bitmap
 * chosen by the configured mounting side. The bitmap's three regions measure a point, switch the
 * instrument to direct reflex, or run the change-target workflow and reconfigure the prism. The
 * bitmap is created in OnCreatePanel, so every click handler relies on that call having run first.
 * Each handler highlights its region by setting its bitmap index to 1 and resets another region to
 * 0. Validation passes only once the region 0 measurement has stored a location, and going back
 * reapplies the prism settings.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

using Brimeto.SCS900.Base;
using Brimeto.SCS900.Data;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Helper;
using Brimeto.SCS900.Framework.Logger;
using Brimeto.SCS900.Framework.HardwareManager;
using Brimeto.SCS900.Framework.Language;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Processes;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.UINavigation;
using Brimeto.SCS900.Framework.UIState;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Testing;
using Brimeto.SCS900.Framework.Configuration;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Resources;
using SCS_Common;
using Brimeto.ExceptionHandler;
using Brimeto.Notelib.Settings;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Driver.GPS;
using TSVxLib;

using TTMLib;
using TsvXmlConverter;
using Brimeto.Notelib.Util;
using TS4Y09;
using Brimeto.SCS900.Framework.Utility;
using TSVxFileLib;
using Brimeto.SCS900.Data.ScsData;
using Brimeto.Notelib;
using Brimeto.SCS900.Resources.Strings;
using Brimeto.SCS900.VclData.IPC.Client;
using Brimeto.SCS900.ProData.IPC.Client;

namespace Brimeto.SCS900.Data.DataManagement
{
    class CurbMoldMeasurementPage : PointMeasureTask
    {

        /// <summary>
        /// Created in OnCreatePanel and null until then; every click handler dereferences it.
        /// </summary>
        private IGCClickableBitmapControl m_bitmap;
        /// <summary>
        /// Assigned through the out parameter when region 0 is clicked; OnValidateData only checks
        /// it for null.
        /// </summary>
        private NLLocation m_pMeasureupLocation;

        public override NLSmartString TaskName
        { get { return SCS900Strings.Task_MeasureupTarget; } }

        public CurbMoldMeasurementPage(IWorkflowArgs args)
            : base(args)
        {

        }

        /// <summary>
        /// The argument order differs from SelectDirectReflexMode: the caller passes (1, 2), so
        /// region 2 is highlighted and region 1 is reset.
        /// </summary>
        private void RestoreTargetMode(int previousRegion, int selectedRegion)
        {
            m_bitmap.SetRegionBitmapIndex(selectedRegion, 1);
            m_bitmap.SetRegionBitmapIndex(previousRegion, 0);
            // The instrument is set to standard mode with DR off, the laser pointer off and
            // autolock on before the workflow runs. These settings and the highlight stay in place
            // even when the workflow returns false and the method exits early.
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD);
            InstrumentsInterface.TheInstruments.SetDRMode(false);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
            InstrumentsInterface.TheInstruments.SetAutolock(true);
            if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.CHANGE_TARGET)))
                return;

            // After the workflow, the instrument's current prism type picks the branch. Each
            // tracked type gets a measure mode and the target ID from the change-target arguments,
            // and then the same prism type is set again.
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.MultiTrackTarget)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Passive, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(Framework.WorkflowArgs.ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.SemiActive);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.MultiTrackTarget);
                return;
            }
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTrack360)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.ActiveTrack, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(Framework.WorkflowArgs.ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveTrack);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTrack360);
                return;
            }
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget)
            {
                InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Active, 4);
                InstrumentsInterface.TheInstruments.SetTargetId(Framework.WorkflowArgs.ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Active);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget);
                return;
            }
            if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Prism360)
            {
                InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.STANDARD);
                InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Prism360);
                return;
            }
            // Any other prism type is replaced by the type held in the change-target workflow
            // arguments.
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(Framework.WorkflowArgs.ChangeTargetArgs.GetChangeTargetType);
        }

        /// <summary>
        /// With the caller's (1, 2), region 1 is highlighted and region 2 is reset.
        /// </summary>
        private void SelectDirectReflexMode(int selectedRegion, int previousRegion)
        {
            m_bitmap.SetRegionBitmapIndex(selectedRegion, 1);
            m_bitmap.SetRegionBitmapIndex(previousRegion, 0);
            InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.DirectReflex);
            InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.DR_STANDARD);
            InstrumentsInterface.TheInstruments.SetDRMode(true);
            InstrumentsInterface.TheInstruments.SetLaserPointerState(true);
            // The workflow's result is not checked, so the DR settings above remain whatever it
            // returns.
            ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.DR_MEASUREMENT));
        }

        /// <summary>
        /// The region stays highlighted only when TryMeasurePoint succeeds; on failure its index
        /// goes back to 0. The out location is whatever TryMeasurePoint assigned, in either case.
        /// </summary>
        private void GetAndSaveMeasureLocation(int region, out NLLocation location, string pointName)
        {
            m_bitmap.SetRegionBitmapIndex(region, 1);
            if (!TryMeasurePoint(out location, pointName))
            {
                m_bitmap.SetRegionBitmapIndex(region, 0);
            }
        }

        /// <summary>
        /// Reapplies the prism settings when leaving the page, then returns true.
        /// </summary>
        protected override bool OnBack()
        {
            ApplyPrismSettings();
            return true;
        }

        protected override bool OnCreatePanel(IGCExpandablePanel panel,
                                              IGCUIFactory UIFactory)
        {
            // A mounting side of 0 selects the left bitmap and any other value selects the right
            // one. Both branches register the same three handlers on regions 0, 1 and 2, so only
            // the image differs.
            int mountingside = MeasureupSettings.Curb_n_Gutter_Mounting_side.IntValue;
            if (mountingside == 0)
            {
                m_bitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Curb_Mold_Measurements___LEFT, "");
                m_bitmap.SetRegionClickEventHandler(0, ButtonBottomLeft_Clicked);
                m_bitmap.SetRegionClickEventHandler(1, ButtonTopRight_Clicked);
                m_bitmap.SetRegionClickEventHandler(2, ButtonTopLeft_Clicked);
            }
            else
            {
                m_bitmap = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.Curb_Mold_Measurements_RIGHT, "");
                m_bitmap.SetRegionClickEventHandler(0, ButtonBottomLeft_Clicked);
                m_bitmap.SetRegionClickEventHandler(1, ButtonTopRight_Clicked);
                m_bitmap.SetRegionClickEventHandler(2, ButtonTopLeft_Clicked);
            }
            panel.AddControl(m_bitmap);
            return true;
        }

        private void ButtonBottomLeft_Clicked(object sender, EventArgs ex)
        {
            // Measures with an empty point name and stores the result in the field that validation
            // checks.
            GetAndSaveMeasureLocation(0, out m_pMeasureupLocation, "");
        }
        private void ButtonTopRight_Clicked(object sender, EventArgs ex)
        {
            SelectDirectReflexMode(1, 2);
        }
        private void ButtonTopLeft_Clicked(object sender, EventArgs ex)
        {
            RestoreTargetMode(1, 2);
        }
        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            if (m_pMeasureupLocation != null)
            {
                errorMsg = null;
                return true;
            }


            // Fails with the need-all-points message while no location has been measured.
            errorMsg = SCS900Strings.Err_NeedAllPoints;
            return false;
        }
    }
}

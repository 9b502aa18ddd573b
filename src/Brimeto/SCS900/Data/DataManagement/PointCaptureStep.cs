/*
 * Builds a measure-up panel with a clickable machine picture whose regions 4 and 5 each capture
 * one point through TryMeasurePoint, into CheckPointSix or CheckPointSeven. The task name and the
 * panel exist only when Machine is 0 and Measureup is 1, and Manufacturer picks the title and the
 * picture. Validation needs both points and checks each with IsNearKnownPoint, clearing both if
 * either check fails. It then runs a checklist workflow whose result decides success.
 * OnCreatePanel creates the bitmap control, so it must run before any click or marker reset.
 */
using System;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    class PointCaptureStep : PointMeasureTask
    {
        public override NLSmartString TaskName
        {
            get
            {
                // An empty name is returned outside the Machine 0 and Measureup 1 case, matching
                // OnCreatePanel declining to build a panel.
                if (MeasureupSettings.Machine.IntValue != 0) return NLSmartString.Empty;
                if (MeasureupSettings.Measureup.IntValue != 1) return NLSmartString.Empty;
                if (MeasureupSettings.Manufacturer.IntValue == 0)
                    return SCS900Strings.Task_MeasureupFinishingPan;
                // Manufacturer 1 gets the OCB name, and any value other than 0 or 1, such as 2,
                // falls through to the beam name.
                return MeasureupSettings.Manufacturer.IntValue == 1 ? SCS900Strings.Task_MeasureupOCB : SCS900Strings.Task_MeasureupBeam;
            }
        }

        // Screen layout elements
        IGCClickableBitmapControl bmp;

        public PointCaptureStep(IWorkflowArgs parent)
            : base(parent)
        {
        }

        /// <summary>
        /// The region's marker switches to bitmap index 1 before measuring and returns to 0 only if
        /// the measurement fails, so a marker left at 1 shows a captured point.
        /// </summary>
        private void entryPointClicked(int region, out NLLocation target, string pointName)
        {
            bmp.SetRegionBitmapIndex(region, 1);
            
            if (!TryMeasurePoint(out target, pointName))
                bmp.SetRegionBitmapIndex(region, 0);
        }

        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            if (MeasureupSettings.Machine.IntValue != 0 || MeasureupSettings.Measureup.IntValue != 1)
                return false;

            if (MeasureupSettings.Manufacturer.IntValue == 0)
                bmp = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.ConcretePaverFinishingStage2, SCS900Strings.TF_MachineDirection);
            else if (MeasureupSettings.Manufacturer.IntValue == 1)
                bmp = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.ConcretePaverOCBStage2, SCS900Strings.TF_MachineDirection);
            else
                bmp = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.ConcretePaver, SCS900Strings.TF_MachineDirection);

            // Regions 4 and 5 are the left and right points, and resetPoints and the click
            // handlers use the same numbers.
            bmp.SetRegionClickEventHandler(4, LPoint_RegionClick);
            bmp.SetRegionClickEventHandler(5, RPoint_RegionClick);
            bmp.SetOnlyNotify(true);

            panel.AddControl(bmp);
            // Resetting here clears points from any earlier visit so the markers start at index 0.
            resetPoints();
            ApplyPrismSettings();

            return true;
        }

        /// <summary>
        /// Clear the measured points and reset their markers on the picture.
        /// </summary>
        private void resetPoints()
        {
            // For any other Machine value the points are left as they are.
            if (MeasureupSettings.Machine.IntValue != 0)
                return;

            CheckPointSix = null;
            CheckPointSeven = null;

            // Markers are touched only when Measureup is 1, the only case in which OnCreatePanel
            // assigns bmp.
            if (MeasureupSettings.Measureup.IntValue == 1)
            {
                bmp.SetRegionBitmapIndex(4, 0);
                bmp.SetRegionBitmapIndex(5, 0);
            }
        }

        protected override bool OnValidateData(out Brimeto.Notelib.NLSmartString errorMsg)
        {
            if (CheckPointSeven == null || CheckPointSix == null)
            {
                errorMsg = SCS900Strings.Err_NeedAllPoints;
                return false;
            }

            // Both points are cleared on this failure, so the user must measure both again.
            if (!IsNearKnownPoint(CheckPointSix) || !IsNearKnownPoint(CheckPointSeven))
            {
                resetPoints();
                errorMsg = SCS900Strings.Err_NonUniquePoints;
                return false;
            }

            var checklistWorkflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_CHECKLIST);

            // A failed checklist workflow rejects the step without an error message.
            if (!ExecuteWorkflow(checklistWorkflow))
            {
                errorMsg = null;
                return false;
            }

            errorMsg = null;
            return true;
        }

        void LPoint_RegionClick(object sender, EventArgs e)
        {
            // The out argument writes the measured location straight into CheckPointSix.
            entryPointClicked(4, out CheckPointSix, SCS900Strings.Text_LeftPoint);
        }

        void RPoint_RegionClick(object sender, EventArgs e)
        {
            entryPointClicked(5, out CheckPointSeven, SCS900Strings.Text_RightPoint);
        }
    }
}

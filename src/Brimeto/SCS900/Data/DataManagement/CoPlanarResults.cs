/*
 * Checks whether six measured points held on PointMeasureTask lie in the expected planes, and
 * shows the outcome in a one-step workflow. The workflow constructor makes a single
 * CoplanarResultsTask both its initial and its final task, so opening the workflow goes straight
 * to that task's panel. OnCreatePanel derives four signed plane offsets from the reference and
 * check points and compares each against one fixed tolerance. It then adds, in this order, a
 * pass/fail row, a summary, a two-group report and instructions. FormatDeviationLabel turns each
 * offset's sign into raise or lower wording, while the report value shows only the magnitude.
 */
using System;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Workflow.Tasks;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.SystemObjects;
using Brimeto.SCS900.Framework.Threadings;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.VclData.IntraProcessCalls;
using Brimeto.SCS900.Testing.Interface;
using Brimeto.SCS900.Framework.Navigation;

using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Framework.Application.IoCManagement;
using Brimeto.SCS900.Framework.Diagnostics;


namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Coplanar results workflow
    /// </summary>
    public class MeasureupDBIResultsWorkflow : DataPanelBasedWorkflow
    {
        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public MeasureupDBIResultsWorkflow(IWorkflowArgs args)
            : base(args)
        {
            // One task instance serves as both the initial and the final task, so this workflow
            // has a single step and finishes when that task does.
            CoplanarResultsTask reports = new CoplanarResultsTask(args);
            AddInitialTask(reports);
            SetFinalTask(reports);
        }

        #endregion
        
        #region Properties
        /// <summary>
        /// Returns the name of this workflow
        /// </summary>
        public override NLSmartString WorkflowName
        {
            get
            {
                return SCS900Strings.Task_CoplanarResults;
            }
        }

        #endregion


    }
}

/// <summary>
/// Planar results task reports coplanar measurements completed by user
/// </summary>
internal class CoplanarResultsTask : WorkflowPanelTask
{
    #region Construction/Destruction

    /// <summary>
    /// Constructor
    /// </summary>
    public CoplanarResultsTask(IWorkflowArgs args)
        : base(args)
    {
    }

    #endregion

    #region Properties

    public override NLSmartString TaskName
    {
        get
        {
            return SCS900Strings.Task_CoplanarResults;
        }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Chooses the wording from the sign alone: a zero or positive distance gives the raise format
    /// and a negative one gives the lower format, so an offset of exactly 0 reads as a raise.
    /// Callers pass the absolute value separately, so this label is the only place the direction
    /// shows.
    /// </summary>
    public NLSmartString FormatDeviationLabel(string label, double distance)
    {
        if (distance >= 0)
            return SCS900Strings.Lbl_RaiseFormat(NLSmartString.FromFixedText(label));
        else
            return SCS900Strings.Lbl_LowerFormat(NLSmartString.FromFixedText(label));
    }
    #endregion

    #region Workflow overrides

    /// <summary>
    /// Build up the UI
    /// </summary>
    /// <returns>true</returns>
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        // Every vector is built from points held on PointMeasureTask, so those points must already
        // be measured before this panel is created.
        NLLocation pan = PointMeasureTask.CheckPointOne - PointMeasureTask.ReferencePoint;
        NLLocation K = PointMeasureTask.CheckPointTwo - PointMeasureTask.ReferencePoint;
        NLLocation leftHoriz = PointMeasureTask.CheckPointThree - PointMeasureTask.CheckPointOne;
        NLLocation ocbFirst = PointMeasureTask.ReferencePoint - PointMeasureTask.CheckPointSix;
        NLLocation ocbSecond = PointMeasureTask.CheckPointOne - PointMeasureTask.CheckPointSeven;
        // Each normal is pan crossed with one other vector, so it is perpendicular to a plane
        // through the reference point and check point one. B is the plane that also holds point
        // two, panNormal point three, firstNormal point six and secondNormal point seven.
        NLLocation firstNormal = pan.CrossProduct(ocbFirst).GetNormal();
        NLLocation secondNormal = pan.CrossProduct(ocbSecond).GetNormal();
        NLLocation B = pan.CrossProduct(K).GetNormal();
        NLLocation panNormal = pan.CrossProduct(leftHoriz).GetNormal();

        // Each offset projects a vector onto a normal it was not built from, which gives how far
        // one point sits off the plane of three others. Point six is measured against the
        // reference/one/two plane, point seven against reference/one/three, point two against
        // reference/one/six and point three against reference/one/seven.
        double ocbFirstOffset = ocbFirst.DotProduct(B);
        double ocbSecondOffset = ocbSecond.DotProduct(panNormal);
        double panOffset = K.DotProduct(firstNormal);
        double leftOffset = leftHoriz.DotProduct(secondNormal);
        double noTol = 0.006;

        // The comparison is strict and all four offsets must pass. With offsets of 0.002, -0.004,
        // 0.005 and 0.0059 the result is true, but a single offset of exactly 0.006 or -0.006
        // makes it false.
        bool result = Math.Abs(panOffset) < noTol
            && Math.Abs(leftOffset) < noTol
            && Math.Abs(ocbFirstOffset) < noTol
            && Math.Abs(ocbSecondOffset) < noTol;

        //Toggle green/red check icon
        IGCBitmapControl bmp = UIFactory.CreateBitmapControl();
        // The same result flag drives both the icon and the message beside it, so the two always
        // agree.
        bmp.SetBitmap(result ? SCS900Bitmaps.In_Tolerance : SCS900Bitmaps.Out_Of_Tolerance, true, "");

        IGCStaticTextControl textSummary = UIFactory.CreateStaticTextControl();

        textSummary.StaticText = result ? SCS900Strings.Msg_MeasurementsInTolerance : SCS900Strings.Msg_MeasuresOutOfTolerance;

        IGCCompoundControl resultControl = UIFactory.CreateCompoundControl();
        resultControl.AddLeftControl(bmp);
        resultControl.AddLeftControl(textSummary);
        panel.AddControl(resultControl);

        //Set summary
        IGCStaticTextControl textSummaryOCB = UIFactory.CreateStaticTextControl();
        textSummaryOCB.StaticText = SCS900Strings.Msg_CoplanarSummary;
        textSummaryOCB.IsMultiLine = true;
        panel.AddControl(textSummaryOCB);

        //Create Heading
        ReportGroupItem ocbItem = new ReportGroupItem(0, SCS900Strings.Lbl_CoplanarOCBHeading, null);

        //Set data in report and populate report line items
        ocbItem.AddItem(FormatDeviationLabel(@"B", ocbFirstOffset), Brimeto.SCS900.Framework.Converter.Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FixedPointAbsoluteUnits).ToString(Math.Abs(ocbFirstOffset), false, true));
        // The value column always gets the absolute offset, so the direction comes only from
        // FormatDeviationLabel. For example, an ocbSecond offset of -0.003 is shown with the lower
        // wording for A and a magnitude of 0.003.
        ocbItem.AddItem(FormatDeviationLabel(@"A", ocbSecondOffset), Brimeto.SCS900.Framework.Converter.Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FixedPointAbsoluteUnits).ToString(Math.Abs(ocbSecondOffset), false, true));

        // The second group reuses the labels B and A, so only its heading tells its rows apart
        // from those of the first group.
        ReportGroupItem panItem = new ReportGroupItem(0, SCS900Strings.Lbl_CoplanarPanHeading, null);
        panItem.AddItem(FormatDeviationLabel(@"B", panOffset), Brimeto.SCS900.Framework.Converter.Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FixedPointAbsoluteUnits).ToString(Math.Abs(panOffset), false, true));
        panItem.AddItem(FormatDeviationLabel(@"A", leftOffset), Brimeto.SCS900.Framework.Converter.Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FixedPointAbsoluteUnits).ToString(Math.Abs(leftOffset), false, true));

        //Create reports
        IGCReportControl report = UIFactory.CreateReportControl();
        report.AddReportItem(ocbItem);
        report.AddReportItem(panItem);
        panel.AddControl(report);

        // Static text
        IGCStaticTextControl staticText = UIFactory.CreateStaticTextControl();
        staticText.IsMultiLine = true;
        staticText.StaticText = SCS900Strings.Msg_CoplanarInstructions;
        panel.AddControl(staticText);

        return true;
    }

    /// <summary>
    /// Validation for the task
    /// </summary>
    /// <param name="errorMsg">Error message.</param>
    /// <returns>true if valid; false if invalid</returns>
    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        // Nothing on this panel is editable, so validation always succeeds with no message, and
        // OnAction likewise always reports success.
        errorMsg = null;
        return true;
    }

    /// <summary>
    /// Task doesn't need to perform any action, default to true.
    /// </summary>
    /// <returns>true</returns>
    protected override bool OnAction()
    {
        return true;
    }
    #endregion

}

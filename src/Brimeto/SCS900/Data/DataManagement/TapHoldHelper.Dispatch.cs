/*
 * Turns a tap-and-hold menu choice on a map object into an action. WorkflowProcessTapAndHold
 * compares the chosen id with the id fields set in the static constructor. Some choices create and
 * run a workflow at once; some queue a method of a TapHoldContext on the active form; the stake
 * and check choices store a TapHoldHelper in GlobalData and raise a cancel event. The report
 * helpers create the workflow, put their data into its Args under string keys, and hand it to the
 * caller's execWorkflow delegate, which runs it.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class TapHoldHelper
    {
        /// <summary>
        /// Gives each menu id its integer value. WorkflowProcessTapAndHold compares its id argument
        /// with these fields. No two ids share a value, so with these values any id matches at most
        /// one branch there.
        /// </summary>
        static TapHoldHelper()
        {
            constFreeTapInformation = 0;
            constPointInformation = 1;
            constSelectFeatureCode = 2;
            constEditAttributes = 3;
            constEditData = 4;
            constDeletePoint = 5;
            constDeleteLine = 6;
            constStakePoint = 7;
            constMakePointCurve = 8;
            constMakeLinePoint = 9;
            constStakeoutReport = 10;
            constLineInformation = 11;
            constContinueMeasuring = 12;
            constStakeLine = 13;
            constSelectAsReferenceLine = 14;
            constEditControlOrStakeData = 15;
            constStakeoutRoadway = 16;
            constStakeoutDesignData = 17;
            constStakeoutData = 18;
            constStakeRoadSurface = 19;
            constStakeNonRoadSurface = 20;
            constNone = 21;
            constCheckPoint = 22;
            constCheckLine = 23;
            constUnselectRefLine = 24;
            constMarkUpIssue = 25;
            constReinspection = 26;
            constRecheckLine = 29;
            constDisplayMarkUpIssue = 30;
        }
        /// <summary>
        /// Opens the point manager on the point info view for one point and always returns true,
        /// whatever execWorkflow returns. The two flags are set on the PointManagerWorkflowArgs
        /// type before the workflow is created and run. They are reset after execWorkflow returns,
        /// so they don't stay set for later point manager launches.
        /// </summary>
        public static bool ShowPointInformation(IGCPoint point, Func<IWorkflow, bool> execWorkflow)
        {
            WorkflowArgsQuickModifier workflowArgsQuickModifier = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(PointManagerWorkflowArgs));
            workflowArgsQuickModifier.SetBoolValue(PointManagerWorkflowArgs.AccessFromTapHold, true);
            workflowArgsQuickModifier.SetBoolValue(PointManagerWorkflowArgs.ShowPointInfoFirst, true);
            IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.PointManager);
            // The point is wrapped in an SCS900PointManager and stored in the workflow Args under
            // a key, so the workflow works on this point.
            IPointManager value = new SCS900PointManager(point);
            workflow.Args.SetData(StringXorCodec.ApplyXor("", 59474), value);
            execWorkflow(workflow);
            workflowArgsQuickModifier.ResetParamValue(PointManagerWorkflowArgs.AccessFromTapHold);
            workflowArgsQuickModifier.ResetParamValue(PointManagerWorkflowArgs.ShowPointInfoFirst);
            return true;
        }
        /// <summary>
        /// Maps the point's record type to a report type and a title, then runs the stake marking
        /// workflow. It returns false only for a check sub type whose record type is not
        /// PointRecordCheck, and then runs nothing.
        /// </summary>
        public static bool ShowStakeoutReport(IGCPoint point, Func<IWorkflow, bool> execWorkflow)
        {
            IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.TapHoldStakeMarking);
            // The cast needs a record type on the point. Before queuing this report,
            // WorkflowProcessTapAndHold shows an error instead when the record type is null.
            JOB_POINT_RECORD_TYPE recordType = (JOB_POINT_RECORD_TYPE)point[PointAttributes.RecordType];
            // Any sub type not listed below keeps this Point default, and so gets the point
            // marking title.
            TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.Point;
            switch (recordType.ePointRecSubType)
            {
                case jobPointSubType.PointSubTypeRoadSurface:
                    reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.RoadSurfacePoint;
                    break;
                case jobPointSubType.PointSubTypeMarking:
                case jobPointSubType.PointSubTypeOffsetMarking:
                case jobPointSubType.PointSubTypeStationMarking:
                    reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.PointForMarking;
                    break;
                case jobPointSubType.PointSubTypeCheck:
                    if (recordType.ePointRecType != jobPointRecType.PointRecordCheck)
                    {
                        return false;
                    }
                    reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.CheckPointForRecord;
                    break;
                case jobPointSubType.PointSubTypeCheckMarking:
                    reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.CheckPointForMarking;
                    break;
                case jobPointSubType.PointSubTypeStake:
                    // Example: a Stake sub type with record type PointRecordCheck gets
                    // CheckPointForRecord, which falls to the default point marking title. Any
                    // other record type gets StakeReport and the stake report title.
                    if (recordType.ePointRecType == jobPointRecType.PointRecordCheck)
                    {
                        reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.CheckPointForRecord;
                    }
                    else
                    {
                        reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.StakeReport;
                    }
                    break;
                case jobPointSubType.PointSubTypeLineMarking:
                case jobPointSubType.PointSubTypeLineOffsetMarking:
                    reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.LineOutForMarking;
                    break;
                case jobPointSubType.PointSubTypeNonRoadSurface:
                    reportType = TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.NonRoadSurfacePoint;
                    break;
            }
            // Only LineOutForMarking and StakeReport have their own titles. Every other report
            // type uses the point marking title.
            switch (reportType)
            {
                case TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.LineOutForMarking:
                    ((TapHoldStakeMarkingWorkflowArgs)workflow.Args).StakeReportTitle = SCS900Strings.TapMenu_StakeLineMarking;
                    break;
                case TapHoldStakeMarkingWorkflowArgs.eTapHoldStakeReportType.StakeReport:
                    ((TapHoldStakeMarkingWorkflowArgs)workflow.Args).StakeReportTitle = SCS900Strings.TapMenu_StakeReport;
                    break;
                default:
                    ((TapHoldStakeMarkingWorkflowArgs)workflow.Args).StakeReportTitle = SCS900Strings.TapMenu_StakePointMarking;
                    break;
            }
            ((TapHoldStakeMarkingWorkflowArgs)workflow.Args).StakedPointName = NLSmartString.FromFixedText(point.Name);
            // The report type is also stored in Args under a key, next to the title and the point
            // name set above.
            workflow.Args.SetData(StringXorCodec.ApplyXor("", 60811), reportType);
            execWorkflow(workflow);
            return true;
        }
        /// <summary>
        /// Runs the general report as a CheckPoint report for the given point. It is used when the
        /// markup issue display is chosen.
        /// </summary>
        private static bool ShowGeneralReport(IGCPoint point, Func<IWorkflow, bool> execWorkflow)
        {
            IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.GeneralReport);
            workflow.Args.SetData(StringXorCodec.ApplyXor("", 60550), GeneralReportArgs.eGeneralReportType.CheckPoint);
            workflow.Args.SetData(StringXorCodec.ApplyXor("", 61352), point);
            execWorkflow(workflow);
            return true;
        }
        /// <summary>
        /// Handles one menu choice and returns true on every path that doesn't throw. The checks
        /// are separate ifs, not else-ifs, but the ids differ, so only one branch acts. Branches
        /// that run at once call FollowAction, if there is one, after their work. Branches that
        /// queue work through BeginInvoke don't call it here.
        /// </summary>
        public static bool WorkflowProcessTapAndHold(int id, object obj, NLLocation locTap, IGCUIFactory uiFactory, IGCMapManager mapManager, Action sendCancelEvent, Func<IWorkflow, bool> execWorkflow, Action followAction = null)
        {
            // The context gathers the arguments so the deferred instance methods can still read
            // them after this method returns.
            TapHoldHelper.TapHoldContext context = new TapHoldHelper.TapHoldContext();
            context.TapTarget = obj;
            context.UiFactory = uiFactory;
            context.MapManager = mapManager;
            context.ExecuteWorkflow = execWorkflow;
            context.FollowAction = followAction;
            // A target that is not a point is ignored here, and this branch never calls
            // FollowAction.
            if (id == TapHoldHelper.constDisplayMarkUpIssue)
            {
                IGCPoint iGCPoint = context.TapTarget as IGCPoint;
                if (iGCPoint != null)
                {
                    TapHoldHelper.ShowGeneralReport(iGCPoint, context.ExecuteWorkflow);
                }
            }
            // The free tap report gets the raw tap target, whatever its type.
            if (id == TapHoldHelper.constFreeTapInformation)
            {
                IWorkflow freeTapWorkflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.GeneralReport);
                freeTapWorkflow.Args.SetData(StringXorCodec.ApplyXor("", 60550), GeneralReportArgs.eGeneralReportType.FreeTapInformation);
                freeTapWorkflow.Args.SetData(StringXorCodec.ApplyXor("", 61352), context.TapTarget);
                context.ExecuteWorkflow(freeTapWorkflow);
                if (context.FollowAction != null)
                {
                    context.FollowAction.Invoke();
                }
            }
            if (id == TapHoldHelper.constLineInformation)
            {
                IWorkflow iWorkflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.GeneralReport);
                iWorkflow.Args.SetData(StringXorCodec.ApplyXor("", 60550), GeneralReportArgs.eGeneralReportType.LineInfomation);
                // The tap location goes into the report with the line. m_line is null when the
                // target is not a polyline.
                GeneralReportArgs.GeneralLineInfomation generalLineInfomation = new GeneralReportArgs.GeneralLineInfomation();
                generalLineInfomation.m_locTap = locTap;
                generalLineInfomation.m_line = (context.TapTarget as IGCPolyline);
                iWorkflow.Args.SetData(StringXorCodec.ApplyXor("", 61352), generalLineInfomation);
                context.ExecuteWorkflow(iWorkflow);
                if (context.FollowAction != null)
                {
                    context.FollowAction.Invoke();
                }
            }
            // The stake, continue measuring, roadway and check choices don't run a workflow here.
            // A new helper holding the target and the id is stored in GlobalData.TapObject before
            // the cancel event is raised, so it is already set when that event goes out.
            if (id == TapHoldHelper.constStakePoint || id == TapHoldHelper.constStakeLine || id == TapHoldHelper.constContinueMeasuring || id == TapHoldHelper.constStakeoutRoadway || id == TapHoldHelper.constCheckLine || id == TapHoldHelper.constCheckPoint)
            {
                TapHoldHelper tapHoldHelper = new TapHoldHelper();
                tapHoldHelper.m_tapObject = context.TapTarget;
                tapHoldHelper.m_tapID = id;
                GlobalData.TapObject = tapHoldHelper;
                sendCancelEvent();
            }
            if (id == TapHoldHelper.constSelectAsReferenceLine || id == TapHoldHelper.constUnselectRefLine)
            {
                // Selecting passes the tapped polyline. Unselecting passes null, which makes
                // SelectReferenceLine clear the reference line.
                IGCPolyline referenceLine = (id == TapHoldHelper.constSelectAsReferenceLine) ? (context.TapTarget as IGCPolyline) : null;
                TapHoldHelper.SelectReferenceLine(context.MapManager, referenceLine, context.ExecuteWorkflow, true, context.UiFactory);
                if (context.FollowAction != null)
                {
                    context.FollowAction.Invoke();
                }
            }
            // Deleting, choosing a feature code, editing data, point information and the stakeout
            // report are queued through the active form's BeginInvoke. They don't run inside this
            // call.
            if (id == TapHoldHelper.constDeletePoint)
            {
                IGCForm activeForm = context.UiFactory.GetActiveForm();
                activeForm.BeginInvoke(new Action(context.ConfirmDeletePoint));
            }
            if (id == TapHoldHelper.constDeleteLine)
            {
                IGCForm activeForm = context.UiFactory.GetActiveForm();
                activeForm.BeginInvoke(new Action(context.ConfirmDeleteLine));
            }
            if (id == TapHoldHelper.constSelectFeatureCode)
            {
                IGCForm activeForm = context.UiFactory.GetActiveForm();
                activeForm.BeginInvoke(new Action(context.RunSelectFeatureCode));
            }
            if (id == TapHoldHelper.constEditAttributes)
            {
                // A target that is not a shape object is passed on as null.
                TapHoldHelper.EditFeatureAttributes(context.TapTarget as IGCShapeObject, context.ExecuteWorkflow);
                if (context.FollowAction != null)
                {
                    context.FollowAction.Invoke();
                }
            }
            // Both edit choices queue the same RunEditObjectData method.
            if (id == TapHoldHelper.constEditData || id == TapHoldHelper.constEditControlOrStakeData)
            {
                IGCForm activeForm = context.UiFactory.GetActiveForm();
                activeForm.BeginInvoke(new Action(context.RunEditObjectData));
            }
            if (id == TapHoldHelper.constPointInformation)
            {
                IGCForm activeForm = context.UiFactory.GetActiveForm();
                activeForm.BeginInvoke(new Action(context.RunShowPointInformation));
            }
            if (id == TapHoldHelper.constStakeoutReport)
            {
                IGCPoint iGCPoint2 = context.TapTarget as IGCPoint;
                // A point with no record type can't be mapped to a report type. It gets an error
                // box and FollowAction at once, and nothing is queued.
                if (iGCPoint2[PointAttributes.RecordType] == null)
                {
                    context.UiFactory.ShowMessageBox(SCS900Strings.Warning_Unable_Generate_StakeReport, MessageBoxType.Error);
                    if (context.FollowAction != null)
                    {
                        context.FollowAction.Invoke();
                    }
                }
                else
                {
                    IGCForm activeForm = context.UiFactory.GetActiveForm();
                    activeForm.BeginInvoke(new Action(context.RunShowStakeoutReport));
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the shape as a polyline, or null when it is some other shape.
        /// </summary>
        private static IGCPolyline AsPolyline(IGCShapeObject shape)
        {
            return shape as IGCPolyline;
        }
        /// <summary>
        /// Behaves exactly like AsPolyline: a polyline or null.
        /// </summary>
        private static IGCPolyline AsPolylineDuplicate(IGCShapeObject shape)
        {
            return shape as IGCPolyline;
        }
        private sealed partial class TapHoldContext
        {
            /// <summary>
            /// The tapped object. Its type varies with the branch: point, polyline or shape object.
            /// </summary>
            public object TapTarget;
            public IGCUIFactory UiFactory;
            public IGCMapManager MapManager;
            /// <summary>
            /// The caller's delegate that runs a workflow. All workflows started here go through
            /// it.
            /// </summary>
            public Func<IWorkflow, bool> ExecuteWorkflow;
            /// <summary>
            /// Optional. It is null when the caller passed no follow-up action, which is why every
            /// branch checks it before invoking.
            /// </summary>
            public Action FollowAction;
        }
    }
}

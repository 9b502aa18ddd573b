/*
 * Implements the tap-and-hold edit actions on job shape objects: assigning a feature code to a
 * point or polyline, opening the point manager, and editing a code's attributes. Each method
 * builds a workflow, passes values in through its Args store, runs it with the caller's
 * execWorkflow delegate, and reads results back from the same Args afterwards. Changes are written
 * into point records and polyline header records through the job's FXL file handler.
 * SelectFeatureCode wraps its writes in one batched plan-map drawing update.
 */
using System;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
    using Brimeto.SCS900.Data.JobData;

    public partial class TapHoldHelper
    {
        /// <summary>
        /// Prefills the picker with the object's current code, runs it, and returns without changes
        /// on cancel, an empty choice or a code missing from the job FXL file. A point that belongs
        /// to a polyline gets a this-point or all-points choice. A polyline gets an OK/Cancel
        /// prompt on whether to apply the code to all its points.
        /// </summary>
        public static void SelectFeatureCode(IGCShapeObject obj, IGCUIFactory uiFactory, IGCMapManager mapManager, Func<IWorkflow, bool> execWorkflow)
        {
            // The as cast gives null if the job handler is of another type; only the single-point
            // update below tests handler for null.
            FxlJobFileHandler handler = SCS900ShapeObjectDB.Instance.GetJobFxlHandler() as FxlJobFileHandler;
            IWorkflow wf = WorkflowManager.Instance.CreateWorkflow((WORKFLOW_TYPE)WorkflowTypeEnums.QuickPickFxl);
            wf.Args.SetData(WorkflowTypeEnums.EnableRelatedPoints, true);

            string codeStr = string.Empty;
            IGCPolyline optpolyline = null;
            if (obj is IGCPolyline)
            {
                codeStr = handler.ReadCodeNameFromPolyHeaderRecord((GCJobPolyline)obj);
            }
            else
            {
                // Finds a polyline containing the tapped point by reference comparison. The break
                // leaves only the inner loop, so the scan goes on and the last matching polyline
                // wins: a point shared by A and then B gives optpolyline = B.
                IEnumerator<IGCPolyline> iter = SCS900ShapeObjectDB.Instance.GetAllPolylines().GetEnumerator();
                while (iter.MoveNext())
                {
                    for (int i = 0; i < iter.Current.PointCount; i++)
                    {
                        if (iter.Current.GetPoint(i) == obj)
                        {
                            optpolyline = iter.Current;
                            break;
                        }
                    }
                }
                // For a point, the current code comes from its Description attribute instead of a
                // header record.
                codeStr = (string)obj[PointAttributes.Description];
            }

            wf.Args.SetData(WorkflowTypeEnums.SelectFeatureCodeValue, codeStr);

            wf.Args.SetData(WorkflowTypeEnums.SelectFeatureCodeForPolyline, obj is IGCPolyline);
            wf.Args.SetData(WorkflowTypeEnums.SelectFeatureCodeFromTapHold, true);
            bool reseult = execWorkflow(wf);
            // Both flags are reset to null as soon as the workflow returns, whether or not it
            // succeeded.
            wf.Args.SetData(WorkflowTypeEnums.SelectFeatureCodeForPolyline, null);
            wf.Args.SetData(WorkflowTypeEnums.SelectFeatureCodeFromTapHold, null);
            if (!reseult)
            {
                return;
            }
            // The picker writes its choice back into the same SelectFeatureCodeValue key that was
            // prefilled above.
            object objCode = wf.Args.GetData(WorkflowTypeEnums.SelectFeatureCodeValue);
            NLSmartString smartString = NLSmartString.Empty;
            if (objCode != null)
            {
                string strCode = (string)objCode;
                smartString = NLSmartString.FromFixedText(strCode);
            }
            if (smartString.IsEmpty())
            {
                return;
            }
            FxlCode fxlCode;
            if (!SCS900ShapeObjectDB.Instance.GetFxlFile().FindCode(smartString.ToString(), out fxlCode))
            {
                return;
            }
            // The workflow may hand back an attribute set with entered values; otherwise a fresh
            // one is built from the bare code definition.
            FxlCodeAttribute fxlCodeAttribute = (FxlCodeAttribute)wf.Args.GetData(WorkflowTypeEnums.FxlCodeAttribute);
            if (fxlCodeAttribute == null)
            {
                fxlCodeAttribute = new FxlCodeAttribute(fxlCode);
            }

            if (obj is GCJobPolyline)
            {
                GCJobPolyline polyline = (GCJobPolyline)obj;
                if (polyline.IsJobSurveyData())
                {
                    // Surface codes on survey polylines are refused when any segment crosses other
                    // lines or another segment of the same polyline. The first crossing shows a
                    // warning and returns before any record is written.
                    if (fxlCodeAttribute.GetFxlCode().IsCodeInSurface())
                    {
                        int count = polyline.SegmentCount;
                        for (int i = 0; i < count; i++)
                        {
                            IGCSegment segment = polyline.GetSegment(i);
                            if (!SCS900ShapeObjectDB.Instance.SegmentLinesCrossed(segment.Point1.Location, segment.Point2.Location) &&
                                !SCS900ShapeObjectDB.Instance.SegmentSelfLinesCrossed(segment.Point1.Location, segment.Point2.Location, polyline))
                            {
                                continue;
                            }
                            uiFactory.ShowInfoMessage(SCS900Strings.Wanrning_LineXLine_bad_For_FXL);
                            return;
                        }
                    }
                }
            }

            //IGCPoint starts
            bool applyForAll = false;
            if (obj is IGCPoint)
            {
                // A point found on no polyline skips the prompt and gets the single-point update.
                // Closing the dialog with anything but OK aborts without changes.
                if (null != optpolyline)
                {
                    IGCSimpleChoiceDialog dialog = uiFactory.CreateSimpleChoiceDialog();
                    dialog.AddChoice(SCS900Strings.Item_ApplyForThisPoint, (int)SCS900ApplyForAllPointsEnums.Normal);
                    dialog.AddChoice(SCS900Strings.Item_ApplyForAllPoints, (int)SCS900ApplyForAllPointsEnums.ForAll);
                    dialog.ShowCloseButton = false;
                    if (dialog.ShowDialog(uiFactory.GetActiveForm().WinForm) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    if (dialog.ChoiceID == (int)SCS900ApplyForAllPointsEnums.ForAll)
                    {
                        applyForAll = true;
                    }
                }
            }
            //IGCPoint ends
            else
            {
                // This branch runs for every non-point object. OK points optpolyline at the
                // polyline itself so its vertices are recoded too. Cancel still updates the header
                // record below.
                MessageBoxResultType resultType = uiFactory.ShowMessageBox(
                    SCS900Strings.Warning_ApplyCodeToAllPointsFormat(smartString),
                    MessageBoxType.OKCancel);
                if (resultType == MessageBoxResultType.OK)
                {
                    applyForAll = true;
                    optpolyline = obj as IGCPolyline;
                }
            }

            // StartUpdateDrawing precedes all record edits and FinishUpdateDrawing follows them.
            // The finally block disposes the updator even if an edit throws, though Finish is then
            // skipped.
            IGCMapBatchedUpdateDrawing jobBatchedDrawing = mapManager.GetPlanMap().CreateJobUpdator();
            try
            {
                jobBatchedDrawing.StartUpdateDrawing(null);

                // With applyForAll set, the tapped point is updated by the loop below along with
                // the rest of its polyline, so it is not edited twice.
                if ((obj is IGCPoint) && !applyForAll)
                {
                    if (null != handler)
                    {
                        GCJobPoint gCPoint = obj as GCJobPoint;
                        //update the point record
                        handler.EditFxlCodeToPointRecord(gCPoint, fxlCodeAttribute);
                        gCPoint.ResetPointRecTypeLoadFlag();
                    }
                }

                if (obj is IGCPolyline) //update the polyline header record
                {
                    GCJobPolyline polyline = obj as GCJobPolyline;
                    handler.AddFxlCodeToPolyHeaderRecord(polyline, fxlCode.GetCodeName());
                    var item = polyline[PolylineAttributes.DataGroup];
                    jobDataGroup dataGroup = item != null ? (jobDataGroup)item : jobDataGroup.Component;
                    // The data group follows the new code: a surface code makes an open polyline
                    // Stakeout and a closed one Feature; any other code makes it Polyline.
                    if (fxlCode.IsCodeInSurface())
                    {
                        dataGroup = !polyline.Closed ? jobDataGroup.Stakeout : jobDataGroup.Feature;
                    }
                    else
                    {
                        dataGroup = jobDataGroup.Polyline;
                    }
                    SCS900ShapeObjectDB.Instance.SetAttributeValue(polyline, PolylineAttributes.DataGroup, dataGroup);
                }

                if (applyForAll)//update the point records for the relevant points.
                {
                    IGCPolyline polyline = optpolyline;
                    for (int i = 0; i < polyline.PointCount; i++)
                    {
                        var point = polyline.GetPoint(i) as GCJobPoint;
                        handler.EditFxlCodeToPointRecord(point, fxlCodeAttribute);
                        // Each point's record-type load flag is reset after its record is
                        // rewritten, as in the single-point branch.
                        point.ResetPointRecTypeLoadFlag();
                    }
                }

                jobBatchedDrawing.FinishUpdateDrawing();
            }
            finally
            {
                if (jobBatchedDrawing != null)
                {
                    jobBatchedDrawing.Dispose();
                }
            }

        }

        /// <summary>
        /// Only points are handled; any other object returns true immediately. The result is true
        /// on every path, regardless of what the workflow returns.
        /// </summary>
        public static bool EditObjectData(IGCShapeObject obj, IGCMapManager mapManager, Func<IWorkflow, bool> execWorkflow)
        {
            if (!(obj is IGCPoint))
            {
                return true; // shapeObject is not supported for manage function
            }
            // AccessFromTapHold is set on PointManagerWorkflowArgs for this run and reset at the
            // end. If execWorkflow throws, the reset is not reached.
            WorkflowArgsQuickModifier codeWorkflowArgs = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(PointManagerWorkflowArgs));
            codeWorkflowArgs.SetBoolValue(PointManagerWorkflowArgs.AccessFromTapHold, true);
            IWorkflow manageWorkflow = WorkflowManager.Instance.CreateWorkflow((WORKFLOW_TYPE)WorkflowTypeEnums.GCmanagePoint);
            IPointManager imanager = new SCS900PointManager(obj as IGCPoint);
            manageWorkflow.Args.SetData(WorkflowTypeEnums.PointManagerData, imanager);

            execWorkflow(manageWorkflow);
            // The plan map is redrawn with its coverage map after the workflow, whether or not it
            // succeeded.
            if (mapManager != null && mapManager.GetPlanMap() != null)
            {
                mapManager.GetPlanMap().RedrawWithUpdatedCoverageMap();
            }
            codeWorkflowArgs.ResetParamValue(PointManagerWorkflowArgs.AccessFromTapHold);
            return true;
        }

        /// <summary>
        /// Edits the attribute values of the code already stored on a point or polyline and returns
        /// true on every path. Nothing happens without a handler, without a stored code, or when
        /// the code supports no attributes.
        /// </summary>
        public static bool EditFeatureAttributes(IGCShapeObject obj, Func<IWorkflow, bool> execWorkflow)
        {
            FxlJobFileHandler handler = SCS900ShapeObjectDB.Instance.GetJobFxlHandler() as FxlJobFileHandler;
            if (handler == null)
            {
                return true;
            }
            IGCPoint point = obj as IGCPoint;
            if (point != null)
            {
                bool completeCode = true;
                // The point's attribute set is read from its own record and checked against the
                // job FXL file.
                FxlCodeAttribute fxlCodeAttribute = handler.ReadAttributeFromPointRecord((GCJobPoint)obj, ref completeCode, SCS900ShapeObjectDB.Instance.GetFxlFile());

                if (fxlCodeAttribute == null)
                {
                    return true;
                }
                if (fxlCodeAttribute.GetSupportedAttributeCount() <= 0)
                {
                    return true;
                }

                IWorkflow editfxl = WorkflowManager.Instance.CreateWorkflow((WORKFLOW_TYPE)WorkflowTypeEnums.CodeEdit);
                WorkflowArgsQuickModifier modifier = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(FxlAttributeEditWorkflowArgs));
                modifier.SetValue(FxlAttributeEditWorkflowArgs.FxlAttributeEditTitle, SCS900Strings.Workflow_Attributes);
                // After a successful run, the same attribute object passed in here is written back
                // to the point record.
                editfxl.Args.SetData(WorkflowTypeEnums.FxlCodeAttribute, fxlCodeAttribute);
                editfxl.Args.SetData(WorkflowTypeEnums.EnableRelatedPoints, true);
                if (!execWorkflow(editfxl))
                {
                    return true;
                }

                //update the job data file system here!
                handler.EditFxlCodeToPointRecord((GCJobPoint)obj, fxlCodeAttribute);
                return true;
            }

            //polyline
            if ((obj is IGCPolyline))
            {
                // A polyline's attributes are not read from records; a fresh attribute set is
                // built from the code named in its header record.
                string codeName = handler.ReadCodeNameFromPolyHeaderRecord((GCJobPolyline)obj);
                FxlCode fxlCode;
                if (!SCS900ShapeObjectDB.Instance.GetFxlFile().FindCode(codeName, out fxlCode))
                {
                    return true;
                }
                FxlCodeAttribute fxlCodeAttribute = new FxlCodeAttribute(fxlCode);
                if (fxlCodeAttribute.GetSupportedAttributeCount() <= 0)//not supported, no need to edit
                {
                    return true;
                }

                IWorkflow editfxlPL = WorkflowManager.Instance.CreateWorkflow((WORKFLOW_TYPE)WorkflowTypeEnums.CodeEdit);
                WorkflowArgsQuickModifier modifierPL = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(FxlAttributeEditWorkflowArgs));
                modifierPL.SetValue(FxlAttributeEditWorkflowArgs.FxlAttributeEditTitle, SCS900Strings.Workflow_Attributes);
                editfxlPL.Args.SetData(WorkflowTypeEnums.FxlCodeAttribute, fxlCodeAttribute);
                editfxlPL.Args.SetData(WorkflowTypeEnums.EnableRelatedPoints, true);
                if (!execWorkflow(editfxlPL))
                {
                    return true;
                }

                IGCPolyline polyline = obj as IGCPolyline;
                // On success, the header is rewritten with the same code name and every vertex's
                // point record receives the edited attribute set.
                handler.AddFxlCodeToPolyHeaderRecord((GCJobPolyline)polyline, fxlCode.GetCodeName());
                for (int index = 0; index < polyline.PointCount; index++)
                {
                    IGCPoint polyPoint = polyline.GetPoint(index);
                    handler.EditFxlCodeToPointRecord((GCJobPoint)polyPoint, fxlCodeAttribute);
                }
            }
            return true;
        }

    }
}

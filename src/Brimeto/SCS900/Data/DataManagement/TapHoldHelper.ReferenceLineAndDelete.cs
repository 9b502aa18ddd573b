/*
 * Sets or clears the active reference line, and deletes points and lines from the plan map.
 * Selecting a line first resolves an alignment for it. The alignment comes from the database or a
 * select-alignment workflow; failing that, a new SCS900PolyAlignment is built from the line and
 * the reference-line settings. The alignment is stored through GlobalData, and its shape and
 * tangent points are pushed to the plan map; the first overload also pushes cross-section lines.
 * The offset, start station and line name are then logged. The overload taking bUseGetAlignment
 * defers to the first one when that flag is false or the line is null. Deletions run inside a
 * batched map update and then refresh the screen.
 */
using Brimeto.Notelib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using HWND = System.IntPtr;
using Brimeto.Graphix.Graphix2D;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Workflow.WorkflowTasks;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Data.DataManagement.Workflows;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Framework.Data.Firework;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// This helper provides access to shared map element operations.
    /// </summary>
    public partial class TapHoldHelper
    {

        /// <summary>
        /// Makes referenceLine the active reference line, or clears it when null. It returns false
        /// when execWorkflow returns false for the settings or alignment-selection workflow, or
        /// when an offset alignment cannot be built. Otherwise it returns true, including when
        /// there was nothing to clear.
        /// </summary>
        public static bool SelectReferenceLine( IGCMapManager mapManager, IGCPolyline referenceLine, 
            Func<IWorkflow, bool> execWorkflow, bool bPromptForSettings, IGCUIFactory uiFactory)
        {
            double dStationOriginSaved;
            double dHOffsetSaved;

            if (referenceLine == null)
            {
                // With no line active, clearing returns at once and the map is not touched.
                if (GlobalData.LastReferenceLine == null)
                    return true;

                GlobalData.ClearReferenceLine(true);
                GlobalData.LastReferenceLine = null;
                SCS900Polyline emptyShape = null;
                mapManager.GetPlanMap().SetAlignmentShape(MapOptionArgs.AlignmentFactoryId, emptyShape);
                return true;
            }

            // Prompt for the valid Start Station
            if (referenceLine.Type == PolylineType.AlignmentLine && bPromptForSettings)
            {
                // The current settings are saved because the seeding below overwrites them. They
                // are put back if the settings workflow does not complete, so cancelling leaves
                // the previous start station and offset in place.
                dStationOriginSaved = ReferenceLineSettingArgs.LineStartStation.DoubleValue;
                dHOffsetSaved = ReferenceLineSettingArgs.LineHOffset.DoubleValue;

                WorkflowArgsQuickModifier statFilterArgs = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(
                                                                            typeof(ReferenceLineSettingArgs));
                // Seeds the settings workflow with the line's own station origin and a zero
                // offset.
                statFilterArgs.SetDoubleValue(ReferenceLineSettingArgs.LineStartStation, referenceLine.StationOrigin);
                statFilterArgs.SetDoubleValue(ReferenceLineSettingArgs.LineHOffset, 0);
                IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.GCW_REF_LINE_SETTING);
                if (false == execWorkflow(workflow))
                {
                    // Restore the settings.
                    statFilterArgs.SetDoubleValue(ReferenceLineSettingArgs.LineStartStation, dStationOriginSaved);
                    statFilterArgs.SetDoubleValue(ReferenceLineSettingArgs.LineHOffset, dHOffsetSaved);
                    return false;
                }
            }

            IGCAlignment alignment;
            // A roadway line goes through the select-active-alignment workflow only when it is a
            // ProRoadwayPolyline and cross-section lines are shown. Every other line asks the
            // database for its working alignment.
            if (referenceLine.Type == PolylineType.RoadwayPolyline && referenceLine is ProRoadwayPolyline
                && MapOptionArgs.ShowCrossSectionLine.BoolValue)
            {
                IWorkflow sel_alignment = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.MAP_SELECT_ACTIVE_ALIGNMENT);
                ((MapSelectActiveLineArgs)sel_alignment.Args).PolylineToSelect = referenceLine;
                if (!execWorkflow(sel_alignment))
                {
                    return false;
                }

                alignment = (sel_alignment.Args as MapSelectActiveLineArgs).SelectedAlignment;
            }
            else
            {
                alignment = SCS900ShapeObjectDB.Instance.SelectWorkingAlignment(referenceLine);
            }

            // A failed SetParameters shows an error and returns false before GlobalData or the map
            // is changed.
            if (null == alignment)
            {
                var segment = new SCS900PolyAlignment(referenceLine);
                // A line other than an alignment starts at its origin with no offset, as the settings are set below.
                bool isAlignmentLine = referenceLine.Type == PolylineType.AlignmentLine;
                if (false == segment.SetParameters(isAlignmentLine ? ReferenceLineSettingArgs.LineHOffset.DoubleValue : 0, 0,
                    isAlignmentLine ? ReferenceLineSettingArgs.LineStartStation.DoubleValue : referenceLine.StationOrigin, true))
                {
                    uiFactory.ShowErrorMessage(SCS900Strings.Msg_UnableToOffsetSegments);
                    return false;
                }
                alignment = segment;
            }

            GlobalData.SetReferenceLine(referenceLine, alignment);

            // LastReferenceLine is what a later call with a null line checks before clearing.
            GlobalData.LastReferenceLine = referenceLine;

            // For anything but an alignment line, the settings are reset to the line's origin and
            // zero offset. These are the same values SetParameters used above, so the logged
            // settings match the built alignment.
            if ((referenceLine.Type != PolylineType.AlignmentLine))
            {
                WorkflowArgsQuickModifier reflineArgs = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(
                    typeof(ReferenceLineSettingArgs));

                reflineArgs.SetDoubleValue(ReferenceLineSettingArgs.LineStartStation, referenceLine.StationOrigin);
                reflineArgs.SetDoubleValue(ReferenceLineSettingArgs.LineHOffset, 0);

                // When the chosen alignment's name differs from the last computed design name,
                // that name is cleared and an elevation update is requested.
                if (alignment != null && alignment.Name != MapOptionArgs.CVMap_LastComputedDesignName.StringValue)
                {
                    WorkflowArgsQuickModifier mapOption_cvmap_computed = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(
                        typeof(MapOptionArgs));

                    mapOption_cvmap_computed.SetValue(MapOptionArgs.CVMap_LastComputedDesignName, NLSmartString.Empty);
                    mapOption_cvmap_computed.SetBoolValue(MapOptionArgs.CVMap_NeedUpdateElevation, true);
                }
            }

            // The reference alignment's offset polyline is drawn when there is one; otherwise the
            // alignment itself is drawn.
            var refAlignment = GlobalData.ReferenceAlignment.OffsetPolyline;
            if (refAlignment == null)
                refAlignment = GlobalData.ReferenceAlignment;
            // Cross-section lines and tangent stations can come back null, and each map call that
            // uses them below is guarded.
            var crossSectLines = refAlignment.GetXSectionLines();

            var tangentPointPoints = refAlignment.GetTangentStations();

            var alignmentShape = refAlignment.PolyLine.ConvertToPolySeg();

            mapManager.GetPlanMap().SetAlignmentShape(MapOptionArgs.AlignmentFactoryId, alignmentShape);

            if (tangentPointPoints != null)
                mapManager.GetPlanMap().SetAlignmentTangentPoints(MapOptionArgs.AlignmentFactoryId, tangentPointPoints);

            if (crossSectLines != null)
            {
                mapManager.GetPlanMap().SetAlignmentCrossSectionLines(MapOptionArgs.AlignmentFactoryId, crossSectLines);
            }

            // Offset and start station are logged as distances. A roadway line is named by its
            // alignment, and any other line by its ToString.
            IGCTaskSection refLineSection = GCDocumentManager.Instance.TaskLogger.StartSection(
                SCS900Strings.Lbl_SelectRefLine, LoggerFlags.None);

            refLineSection.AddText(SCS900Strings.Column_HorizOffset,
                Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Distance).ToString(
                ReferenceLineSettingArgs.LineHOffset.DoubleValue, false, true));
            refLineSection.AddText(SCS900Strings.Lbl_StartStation,
                Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Distance).ToString(
                ReferenceLineSettingArgs.LineStartStation.DoubleValue, false, true));
            if (referenceLine.Type == PolylineType.RoadwayPolyline)
                refLineSection.AddText(SCS900Strings.Column_LineName, NLSmartString.FromFixedText(refAlignment.Name));
            else
                refLineSection.AddText(SCS900Strings.Column_LineName, NLSmartString.FromFixedText(referenceLine.ToString()));

            refLineSection.Save();
            return true;
        }


        /// <summary>
        /// Select reference line without doing anything else.
        /// </summary>
        /// <param name="mapManager"></param>
        /// <param name="referenceLine"></param>
        /// <param name="bUseGetAlignment"></param>
        /// <param name="execWorkflow"></param>
        /// <param name="bPromptForSettings"></param>
        public static bool SelectReferenceLine( IGCMapManager mapManager, IGCPolyline referenceLine, bool bUseGetAlignment, 
            Func<IWorkflow, bool> execWorkflow, bool bPromptForSettings, IGCUIFactory uiFactory)
        {
            double dStationOriginSaved = 0;
            double dHOffsetSaved = 0;

            // Without bUseGetAlignment, or when clearing, the first overload does all the work,
            // including its own prompts and alignment lookup.
            if (bUseGetAlignment == false || referenceLine == null)
            {
                return SelectReferenceLine( mapManager, referenceLine, execWorkflow, bPromptForSettings, uiFactory);
            }

            // Here the alignment comes straight from GetAlignment, with no select-alignment
            // workflow.
            IGCAlignment alignment = SCS900ShapeObjectDB.Instance.GetAlignment(referenceLine);

            if (referenceLine.Type == PolylineType.AlignmentLine)
            {
                // Prompt for the valid Start Station
                if (bPromptForSettings)
                {
                    // Same save, seed and restore sequence as in the first overload.
                    dStationOriginSaved = ReferenceLineSettingArgs.LineStartStation.DoubleValue;
                    dHOffsetSaved = ReferenceLineSettingArgs.LineHOffset.DoubleValue;

                    WorkflowArgsQuickModifier statFilterArgs = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(
                                                                                typeof(ReferenceLineSettingArgs));
                    statFilterArgs.SetDoubleValue(ReferenceLineSettingArgs.LineStartStation, referenceLine.StationOrigin);
                    statFilterArgs.SetDoubleValue(ReferenceLineSettingArgs.LineHOffset, 0);
                    IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.GCW_REF_LINE_SETTING);
                    if(false == execWorkflow(workflow))
                    {
                        // Restore the settings.
                        statFilterArgs.SetDoubleValue(ReferenceLineSettingArgs.LineStartStation, dStationOriginSaved);
                        statFilterArgs.SetDoubleValue(ReferenceLineSettingArgs.LineHOffset, dHOffsetSaved);
                        return false;
                    }

                }
            }
            else
            {                
                // Non-alignment lines have their settings reset before the alignment is built, so
                // SetParameters below reads the line's origin and a zero offset.
                WorkflowArgsQuickModifier statFilterArgs2 = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(
                    typeof(ReferenceLineSettingArgs));

                statFilterArgs2.SetDoubleValue(ReferenceLineSettingArgs.LineStartStation, referenceLine.StationOrigin);
                statFilterArgs2.SetDoubleValue(ReferenceLineSettingArgs.LineHOffset, 0);
            }

            if (null == alignment)
            {

                    var segment = new SCS900PolyAlignment(referenceLine);
                   

                    if (false == segment.SetParameters(ReferenceLineSettingArgs.LineHOffset.DoubleValue, 0, 
                        ReferenceLineSettingArgs.LineStartStation.DoubleValue, true))
                    {
                        uiFactory.ShowErrorMessage(SCS900Strings.Msg_UnableToOffsetSegments);
                        return false;
                    }
                    alignment = segment;
                

            }

            GlobalData.SetReferenceLine(referenceLine, alignment);

            GlobalData.LastReferenceLine = referenceLine;

            // ReferenceAlignment has already been configured above -

            var refAlignment = GlobalData.ReferenceAlignment.OffsetPolyline;
            if (refAlignment == null)
                refAlignment = GlobalData.ReferenceAlignment;

            // Starts empty and is filled from the raw line only when there is no reference
            // alignment.
            var tangentPointPoints =  new  Dictionary<StationPoint,AlignmentPointType>();

            if (refAlignment == null)
            {
                // Fallback markers are every vertex of the line, each at station 0 with unknown
                // type, and the raw line itself is drawn as the shape. This overload sends no
                // cross-section lines.
                for (int i = 0; i < referenceLine.PointCount; i++)
                {
                    tangentPointPoints.Add(new StationPoint(referenceLine.GetPoint(i).Location, 0),
                        AlignmentPointType.PointTypeUnknown);
                }
                mapManager.GetPlanMap().SetAlignmentShape(MapOptionArgs.AlignmentFactoryId, referenceLine.ConvertToPolySeg());
            }
            else
            {
                tangentPointPoints =  refAlignment.GetTangentStations();
                mapManager.GetPlanMap().SetAlignmentShape(MapOptionArgs.AlignmentFactoryId, refAlignment.PolyLine.ConvertToPolySeg());
            }
            if (tangentPointPoints != null)
                mapManager.GetPlanMap().SetAlignmentTangentPoints(MapOptionArgs.AlignmentFactoryId, tangentPointPoints);

            IGCTaskSection refLineSection = GCDocumentManager.Instance.TaskLogger.StartSection(
                SCS900Strings.Lbl_SelectRefLine, LoggerFlags.None);

            refLineSection.AddText(SCS900Strings.Column_HorizOffset,
                Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Distance).ToString(
                ReferenceLineSettingArgs.LineHOffset.DoubleValue, false, true));
            refLineSection.AddText(SCS900Strings.Lbl_StartStation,
                Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Distance).ToString(
                ReferenceLineSettingArgs.LineStartStation.DoubleValue, false, true));

            if (referenceLine.Type == PolylineType.RoadwayPolyline)
                refLineSection.AddText(SCS900Strings.Column_LineName, NLSmartString.FromFixedText(refAlignment.Name));
            else
                refLineSection.AddText(SCS900Strings.Column_LineName, NLSmartString.FromFixedText(referenceLine.ToString()));

            refLineSection.Save();


            return true;
        }

        /// <summary>
        /// Delete a Point.
        /// </summary>
        /// <param name="point"></param>
        public static void DeletePoint(IGCPoint point, IGCMapManager mapManager)
        {

            // The deletion runs between StartUpdateDrawing and FinishUpdateDrawing on a job
            // updator that the using block disposes. The screen is refreshed only after that
            // disposal.
            using (IGCMapBatchedUpdateDrawing mapUpdator = mapManager.GetPlanMap().CreateJobUpdator())
            {
                mapUpdator.StartUpdateDrawing(null);
                SCS900ShapeObjectDB.Instance.DeleteLinePoint(point);
                mapUpdator.FinishUpdateDrawing();
            }


            mapManager.GetPlanMap().UpdateScreen(new Rectangle(), false);

        }

        /// <summary>
        /// Delete a Line from the Map View
        /// </summary>
        /// <param name="line"></param>
        /// <param name="deleteAllPoints"></param>
        /// <param name="exceptionalPoints"></param>
        /// <param name="mapManager"></param>
        public static void DeleteLine(IGCPolyline line, bool deleteAllPoints, List<IGCPoint> exceptionalPoints, IGCMapManager mapManager)
        {

            // deleteAllPoints and exceptionalPoints are passed unchanged to DeletePolyline.
            // Batching and refresh work the same way as in DeletePoint.
            using (IGCMapBatchedUpdateDrawing mapUpdator = mapManager.GetPlanMap().CreateJobUpdator())
            {
                mapUpdator.StartUpdateDrawing(null);
                SCS900ShapeObjectDB.Instance.DeletePolyline(line, deleteAllPoints, exceptionalPoints);
                mapUpdator.FinishUpdateDrawing();
            }

            mapManager.GetPlanMap().UpdateScreen(new Rectangle(), false);

        }

    }
}

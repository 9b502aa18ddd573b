/*
 * Finds map objects near a tapped location and builds the tap-and-hold choice dialog for them. The
 * Find methods query the shape object database (or, for lines, an alignment-based map's own
 * search) within a radius of x,y. They append the matching points or polylines to a
 * caller-supplied list, filtering by polyline type, utility run class or membership in a selected
 * run. AddDialogOptionItem turns one operation id into a dialog choice whose label and presence
 * depend on module licences and the build kind. It then sets the choice's enabled state from a
 * forced-disable flag, a caller callback and the job's feature code library. The shorter
 * AddDialogOptionItem and onTapAndHold overloads forward to longer ones with default trailing
 * arguments.
 */
using System;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Map;


namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class TapHoldHelper
    {
        /// <summary>
        /// The id starts as the free-tap-information id, read from the static field when each
        /// instance is constructed; together with m_tapObject and m_locTap it pairs an operation id
        /// with an object and a location.
        /// </summary>
        public int m_tapID = constFreeTapInformation;
        public object m_tapObject;
        public NLLocation m_locTap;

        /// <summary>
        /// Operation ids used as dialog choice keys: AddDialogOptionItem compares an id against
        /// these in a fixed order and passes the same value to AddChoice and EnableChoice.
        /// constNone and constDisplayMarkUpIssue have no branch of their own there, so no choice is
        /// added for them.
        /// </summary>
        public static readonly int constFreeTapInformation;
        public static readonly int constPointInformation;
        public static readonly int constSelectFeatureCode;
        public static readonly int constEditAttributes;
        public static readonly int constEditData;
        public static readonly int constDeletePoint;
        public static readonly int constDeleteLine;
        public static readonly int constStakePoint;
        public static readonly int constMakePointCurve;
        public static readonly int constMakeLinePoint;
        public static readonly int constStakeoutReport;
        public static readonly int constLineInformation;
        public static readonly int constContinueMeasuring;
        public static readonly int constStakeLine;
        public static readonly int constSelectAsReferenceLine;
        public static readonly int constEditControlOrStakeData;
        public static readonly int constStakeoutRoadway;
        public static readonly int constStakeoutDesignData;
        public static readonly int constStakeoutData;
        public static readonly int constStakeRoadSurface;
        public static readonly int constStakeNonRoadSurface;
        public static readonly int constNone;
        public static readonly int constCheckPoint;
        public static readonly int constCheckLine;
        public static readonly int constUnselectRefLine;
        public static readonly int constMarkUpIssue;
        public static readonly int constReinspection;
        public static readonly int constRecheckLine;
        public static readonly int constDisplayMarkUpIssue;

        /// <summary>
        /// Appends every point the database returns within searchRadius of (x, y) for the given
        /// type mask. The list is never cleared, so several Find calls can accumulate results into
        /// one list.
        /// </summary>
        public static void FindPoints(double x, double y, double searchRadius, IGCMapFrame mapFrame, List<IGCShapeObject> objects)
        {
            foreach (IGCPoint iPoint in SCS900ShapeObjectDB.Instance.SelectPoints(x, y, searchRadius, 29791u))
            {
                objects.Add(iPoint);
            }
        }

        /// <summary>
        /// Same database point query as FindPoints but with a different type mask, and the results
        /// can be narrowed to one utility run.
        /// </summary>
        public static void FindCheckPoints(double x, double y, double searchRadius, IGCMapFrame mapFrame, List<IGCShapeObject> objects, IGCUtilityRunPolyline selectedRun)
        {
            foreach (IGCPoint iPoint in SCS900ShapeObjectDB.Instance.SelectPoints(x, y, searchRadius, 8192u))
            {
                // A null run means no filtering; otherwise a point is kept only if the run reports
                // that it contains it.
                if (selectedRun == null || selectedRun.ContainsObject(iPoint))
                {
                    objects.Add(iPoint);
                }
            }
        }

        /// <summary>
        /// Collects polylines near (x, y): linear lines when bSearchLine is set, roads when
        /// bSearchRoad is set. Both flags false leaves the list unchanged.
        /// </summary>
        public static void FindLinesAndRoads(double x, double y, double searchRadius, IGCMapFrame mapFrame, List<IGCShapeObject> objects, bool bSearchLine, bool bSearchRoad)
        {
            // On an alignment-based map the map's own line search is used; on any other map the
            // shape database is queried instead.
            IGCAlignmentBasedMap alignmentMap = mapFrame.Map as IGCAlignmentBasedMap;
            IEnumerator<IGCPolyline> iPolyline;
            if (alignmentMap == null)
            {
                // uint.MaxValue sets every bit of the type mask, so the type filtering happens in
                // the loop below.
                iPolyline = SCS900ShapeObjectDB.Instance.SelectPolylines(x, y, searchRadius, uint.MaxValue).GetEnumerator();
            }
            else
            {
                iPolyline = alignmentMap.SelectLinesOnMap(x, y, searchRadius).GetEnumerator();
            }
            while (iPolyline.MoveNext())
            {
                // A linear polyline is settled here and never reaches the road test, which would
                // not match it anyway because its type is linear.
                if (bSearchLine)
                {
                    switch (iPolyline.Current.Type)
                    {
                        case PolylineType.e_Linear:
                            {
                                // Utility runs are excluded from plain line results;
                                // FindUtilityRunLines is the method that returns them.
                                if (iPolyline.Current is IGCUtilityRunPolyline)
                                {
                                    continue;
                                }
                                else
                                {
                                    objects.Add(iPolyline.Current);
                                    continue;
                                }
                            }
                    }
                }
                // Reached when line search is off or the polyline is not linear; only e_Road
                // polylines are added from here.
                if (!bSearchRoad)
                {
                    continue;
                }
                switch (iPolyline.Current.Type)
                {
                    case PolylineType.e_Road:
                        {
                            objects.Add(iPolyline.Current);
                            continue;
                        }
                    default:
                        {
                            continue;
                        }
                }
            }
        }

        /// <summary>
        /// Collects linear polylines that are utility line polylines near (x, y), always from the
        /// shape database, whatever kind of map the frame holds.
        /// </summary>
        public static void FindCheckLines(double x, double y, double searchRadius, IGCMapFrame mapFrame, List<IGCShapeObject> objects, IGCUtilityRunPolyline selectedRun)
        {
            foreach (IGCPolyline iPolyline in SCS900ShapeObjectDB.Instance.SelectPolylines(x, y, searchRadius, uint.MaxValue))
            {
                switch (iPolyline.Type)
                {
                    case PolylineType.e_Linear:
                        {
                            IGCUtilityLinePolyline iGCUtilityLinePolyline = iPolyline as IGCUtilityLinePolyline;
                            // A linear polyline of another class is skipped, and when a run is
                            // selected, a utility line outside that run is skipped too.
                            if (iGCUtilityLinePolyline == null || (selectedRun != null && !selectedRun.ContainsObject(iGCUtilityLinePolyline)))
                            {
                                continue;
                            }
                            else
                            {
                                objects.Add(iPolyline);
                                continue;
                            }
                        }
                    default:
                        {
                            continue;
                        }
                }
            }
        }

        /// <summary>
        /// Collects only linear polylines that are utility runs, the kind that FindLinesAndRoads
        /// leaves out.
        /// </summary>
        public static void FindUtilityRunLines(double x, double y, double searchRadius, IGCMapFrame mapFrame, List<IGCShapeObject> objects)
        {
            foreach (IGCPolyline iPolyline in SCS900ShapeObjectDB.Instance.SelectPolylines(x, y, searchRadius, uint.MaxValue))
            {
                switch (iPolyline.Type)
                {
                    case PolylineType.e_Linear:
                        {
                            if (!(iPolyline is IGCUtilityRunPolyline))
                            {
                                continue;
                            }
                            else
                            {
                                objects.Add(iPolyline);
                                continue;
                            }
                        }
                    default:
                        {
                            continue;
                        }
                }
            }
        }

        /// <summary>
        /// Forwards with bAlwaysDisable false, so the enabled state comes from the callback and the
        /// feature code checks.
        /// </summary>
        public static void AddDialogOptionItem(IGCSimpleChoiceDialog dialog, object obj, int id, ref int iNumber, Func<int, object, bool> enableTapHoldOperation, IGCUIFactory uiFactory)
        {
            AddDialogOptionItem(dialog, obj, id, ref iNumber, enableTapHoldOperation, uiFactory, false);
        }

        /// <summary>
        /// Adds the choice for one id, then decides whether it is enabled. A choice can be left out
        /// entirely because of licensing or build kind, while a greyed-out choice still shows. The
        /// enableTapHoldOperation callback receives the id and the tapped object and returns false
        /// to grey the choice out.
        /// </summary>
        public static void AddDialogOptionItem(IGCSimpleChoiceDialog dialog, object obj, int id, ref int iNumber, Func<int, object, bool> enableTapHoldOperation, IGCUIFactory uiFactory, bool bAlwaysDisable)
        {
            if (id == constFreeTapInformation)
            {
                dialog.AddChoice(SCS900Strings.Label_FreeTapInformation, TapHoldHelper.constFreeTapInformation);
            }
            else if (id == constStakeoutRoadway)
            {
                dialog.AddChoice(SCS900Strings.Lbl_StakeRoadwayLocation, TapHoldHelper.constStakeoutRoadway);
            }
            else if (id == constStakeoutDesignData)
            {
                dialog.AddChoice(SCS900Strings.Lbl_DesignData, TapHoldHelper.constStakeoutDesignData);
            }
            else if (id == constStakeoutData)
            {
                dialog.AddChoice(SCS900Strings.Lbl_StakeoutData, TapHoldHelper.constStakeoutData);
            }
            else if (id == constPointInformation)
            {
                dialog.AddChoice(SCS900Strings.Lbl_PointInformation1, TapHoldHelper.constPointInformation);
            }
            else if (id == constSelectFeatureCode)
            {
                // Feature-code, attribute, point-curve and continue-measuring choices appear only
                // with the AdvancedMeasurement or Measure module licensed.
                if ((GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.AdvancedMeasurement) || GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Measure)))
                {
                    dialog.AddChoice(SCS900Strings.Lbl_SelectFeatureCode, TapHoldHelper.constSelectFeatureCode);
                }
            }
            else if (id == constEditAttributes)
            {
                if ((GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.AdvancedMeasurement) || GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Measure)))
                {
                    dialog.AddChoice(SCS900Strings.Lbl_EditAttributes, TapHoldHelper.constEditAttributes);
                }
            }
            else if (id == constEditData)
            {
                dialog.AddChoice(SCS900Strings.Lbl_EditData, TapHoldHelper.constEditData);
            }
            else if (id == constDeletePoint)
            {
                dialog.AddChoice(SCS900Strings.Lbl_DeletePoint, TapHoldHelper.constDeletePoint);
            }
            else if (id == constStakePoint)
            {
                // Without a Stakeout licence the same id is offered under the Navigate label, so
                // callers see one id either way.
                NLSmartString strName = (uiFactory.Application.VerifyLicensedForModule(SCS900AppModules.Stakeout) ? SCS900Strings.Lbl_StakePoint : SCS900Strings.Menu_Navigate);
                dialog.AddChoice(strName, TapHoldHelper.constStakePoint);
            }
            else if (id == constMakeLinePoint)
            {
                dialog.AddChoice(SCS900Strings.Lbl_MakeLinePoint, TapHoldHelper.constMakeLinePoint);
            }
            else if (id == constMakePointCurve)
            {
                if ((GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.AdvancedMeasurement) || GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Measure)))
                {
                    dialog.AddChoice(SCS900Strings.Lbl_MakePointCurve, TapHoldHelper.constMakePointCurve);
                }
            }
            else if (id == constEditControlOrStakeData)
            {
                dialog.AddChoice(SCS900Strings.Lbl_EditData1, TapHoldHelper.constEditControlOrStakeData);
            }
            else if (id == constStakeLine)
            {
                NLSmartString strName = (uiFactory.Application.VerifyLicensedForModule(SCS900AppModules.Stakeout) ? SCS900Strings.Lbl_StakeLine : SCS900Strings.Menu_Navigate);
                dialog.AddChoice(strName, TapHoldHelper.constStakeLine);
            }
            else if (id == constSelectAsReferenceLine)
            {
                dialog.AddChoice(SCS900Strings.Lbl_SelectAsReferenceLine, TapHoldHelper.constSelectAsReferenceLine);
            }
            else if (id == constUnselectRefLine)
            {
                dialog.AddChoice(SCS900Strings.Value_UnselectReferenceLine, TapHoldHelper.constUnselectRefLine);
            }
            else if (id == constLineInformation)
            {
                dialog.AddChoice(SCS900Strings.Lbl_LineInformation, TapHoldHelper.constLineInformation);
            }
            else if (id == constDeleteLine)
            {
                dialog.AddChoice(SCS900Strings.Lbl_DeleteLine, TapHoldHelper.constDeleteLine);
            }
            else if (id == constContinueMeasuring)
            {
                if ((GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.AdvancedMeasurement) || GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Measure)))
                {
                    dialog.AddChoice(SCS900Strings.Lbl_ContinueMeasuring, TapHoldHelper.constContinueMeasuring);
                }
            }
            else if (id == constStakeoutReport)
            {
                dialog.AddChoice(SCS900Strings.Lbl_StakeReport, TapHoldHelper.constStakeoutReport);
            }
            else if (id == constStakeRoadSurface)
            {
                dialog.AddChoice(SCS900Strings.Lbl_StakeRoadway, TapHoldHelper.constStakeRoadSurface);
            }
            else if (id == constStakeNonRoadSurface)
            {
                dialog.AddChoice(SCS900Strings.Lbl_StakeoutSurface, TapHoldHelper.constStakeNonRoadSurface);
            }
            else if (id == constCheckLine)
            {
                // The check, recheck, reinspection and issue-report choices appear only when the
                // document manager reports a BNA build.
                if (GCDocumentManager.Instance.IsBNABuild)
                {
                    dialog.AddChoice(SCS900Strings.TapMenu_CheckLine, TapHoldHelper.constCheckLine);
                }
            }
            else if (id == constCheckPoint)
            {
                if (GCDocumentManager.Instance.IsBNABuild)
                {
                    dialog.AddChoice(SCS900Strings.TapMenu_CheckPoint, TapHoldHelper.constCheckPoint);
                }
            }
            else if (id == constReinspection)
            {
                if (GCDocumentManager.Instance.IsBNABuild)
                {
                    dialog.AddChoice(SCS900Strings.TapMenu_RecheckPoint, TapHoldHelper.constReinspection);
                }
            }
            else if (id == constRecheckLine)
            {
                if (GCDocumentManager.Instance.IsBNABuild)
                {
                    dialog.AddChoice(SCS900Strings.TapMenu_RecheckLineLoc, TapHoldHelper.constRecheckLine);
                }
            }
            else if (id == constMarkUpIssue)
            {
                if (GCDocumentManager.Instance.IsBNABuild)
                {
                    dialog.AddChoice(SCS900Strings.TapMenu_GenerateIssueReport, TapHoldHelper.constMarkUpIssue);
                }
            }
            // bAllowed records whether the forced flag or the callback refused the operation; the
            // Edit Attributes test below needs it because it can re-enable the choice.
            bool bAllowed = !bAlwaysDisable;
            // The enabled state is set for the id whether or not a branch above added a choice for
            // it. The callback is consulted only when the choice is not forcibly disabled and a
            // callback was given.
            if (bAlwaysDisable == true)
            {
                dialog.EnableChoice(id, false);
            }
            else if (enableTapHoldOperation != null)
            {
                if (enableTapHoldOperation(id, obj) == false)
                {
                    bAllowed = false;
                    dialog.EnableChoice(id, false);
                }
            }

            // Without a feature code library, or with one holding zero codes, feature code
            // selection and attribute editing are greyed out regardless of bAllowed.
            if (SCS900ShapeObjectDB.Instance.GetFxlFile() == null || (SCS900ShapeObjectDB.Instance.GetFxlFile().NumberOfCodes() == 0))
            {
                if ((id == constSelectFeatureCode) || (id == constEditAttributes))
                {
                    dialog.EnableChoice(id, false);
                }
            }
            else
            {
                // Edit Attributes is re-evaluated here: it is enabled only when bAlwaysDisable and
                // the callback allow it and the object's feature code is found in
                // the file and has at least one supported attribute. Utility objects skip this
                // step and keep the earlier state.
                if ((id == constEditAttributes) && !(obj is IGCUtilityObject))
                {
                    // For a point, the feature code is read from its Description attribute.
                    string strFeatureCode = "";
                    IGCPoint pt = obj as IGCPoint;
                    if (pt != null)
                    {
                        strFeatureCode = (string)((IGCShapeObject)pt)[PointAttributes.Description];
                    }

                    // For a polyline, the code name is read from its header record through the
                    // job's FXL handler; this runs after the point branch, so an object matching
                    // both casts takes the polyline's code.
                    IGCPolyline utilityRun = obj as IGCPolyline;
                    if (utilityRun != null)
                    {
                        FxlJobFileHandler jobFile = SCS900ShapeObjectDB.Instance.GetJobFxlHandler() as FxlJobFileHandler;
                        strFeatureCode = jobFile.ReadCodeNameFromPolyHeaderRecord(((GCJobPolyline)utilityRun));
                    }

                    // An empty or missing code cannot be looked up, so the choice is disabled.
                    if (string.IsNullOrEmpty(strFeatureCode))
                    {
                        dialog.EnableChoice(id, false);
                    }
                    else
                    {
                        FxlCode fxlCode;
                        if (SCS900ShapeObjectDB.Instance.GetFxlFile().FindCode(strFeatureCode, out fxlCode) == false)
                        {
                            dialog.EnableChoice(id, false);
                        }
                        else
                        {
                            // This is the only place the method enables a choice, and it can
                            // override nothing but a refusal-free state. For example, if the
                            // callback returns true and the code is found with 3 supported
                            // attributes, the choice is enabled. If the code has 0 supported
                            // attributes, or the callback returned false, it is disabled.
                            FxlCodeAttribute fxlAttr = new FxlCodeAttribute(fxlCode);
                            if (bAllowed && fxlAttr.GetSupportedAttributeCount() > 0)
                            {
                                dialog.EnableChoice(id, true);
                            }
                            else
                            {
                                dialog.EnableChoice(id, false);
                            }
                        }
                    }
                }
            }
            // The counter is incremented once per call, even when no choice was added. A caller
            // passing 3 always gets 4 back.
            iNumber++;
        }

        /// <summary>
        /// Returns true if either polyline considers the other the same object for selection, so
        /// the result does not depend on argument order. Either argument being null gives false.
        /// </summary>
        public static bool IsSameObjectForSelection(IGCPolyline polyA, IGCPolyline polyB)
        {
            if (polyA == null || polyB == null)
            {
                return false;
            }
            if (polyA.IsSameObjectForSelection(polyB) || polyB.IsSameObjectForSelection(polyA))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Forwards to the longer onTapAndHold overload, passing null for its two trailing
        /// arguments.
        /// </summary>
        public static void onTapAndHold(NLLocation locTap, NLLocation currentUserLocation, IGCMapFrame mapFrame, IGCUIFactory uiFactory, Func<int, object, NLLocation, bool> processor, Func<int, object, bool> enableTapHoldOperation)
        {
            onTapAndHold(locTap, currentUserLocation, mapFrame, uiFactory, processor, enableTapHoldOperation, null, null);
        }
    }
}

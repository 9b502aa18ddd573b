/*
 * Handles a tap-and-hold on the map. It gathers the points within a 30-pixel radius of the tap and
 * the lines or roads near it, narrows them to the most likely targets, and lets the user pick one
 * when several remain. It then shows an action menu built for the chosen object's kind. Every
 * action the user picks goes to the caller's processor callback as a choice ID, a target (a shape,
 * the temporary current-position point or the tap location) and the tap location. Callers can
 * prune the candidates through the two filter callbacks before selection, and cancelling any
 * dialog ends the call without calling the processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Data.FileData;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class TapHoldHelper
    {
        /// <summary>
        /// Entry point for a tap-and-hold at locTap. currentUserLocation may be null, in which case
        /// no current-position candidate is made. processor receives (choice ID, target, tap
        /// location) for whatever the user picks. enableTapHoldOperation is handed to
        /// AddDialogOptionItem for every menu entry. The two filter callbacks get the candidate
        /// lists before selection. bShowCheckMenu adds the check, recheck and reinspection entries
        /// to the utility and inspection menus.
        /// </summary>
        public static void onTapAndHold(NLLocation locTap, NLLocation currentUserLocation, IGCMapFrame mapFrame, IGCUIFactory uiFactory, Func<int, object, NLLocation, bool> processor, Func<int, object, bool> enableTapHoldOperation, Func<List<IGCShapeObject>, bool> filterPointsFromTapAndHold, Func<List<IGCShapeObject>, bool> filterLinesFromTapAndHold, bool bShowCheckMenu)
        {
            // Without a map frame there is no way to turn pixels into map distance or to search
            // shapes, so the call does nothing and the processor is never called.
            if (mapFrame == null)
            {
                return;
            }

            // create intermediate collections to hold points/polylines detected from the tap
            List<IGCShapeObject> preFilteredPoints = new List<IGCShapeObject>();
            List<IGCShapeObject> preFilteredLines = new List<IGCShapeObject>();

            // find points and the lines/roads near the tap
            int pixelRange = 30;
            // The fixed 30-pixel tap radius is turned into map units at the current zoom, so the
            // search area stays the same size on screen at any zoom level. Every later threshold
            // is a fraction of this value: a quarter for overlap and "near", a thirty-second for
            // "very close". For example, if 30 px is 3.2 map units, the quarter is 0.8 and the
            // thirty-second is 0.1.
            double distanceInMapForTapRange = mapFrame.DeviceDistanceToView(pixelRange);
            List<IGCShapeObject> nearbyPoints = new List<IGCShapeObject>();
            // FindPoints is given the tap's x and y and the radius, and fills nearbyPoints. Points
            // go into this separate list first so they can be filtered and converted before they
            // become candidates.
            FindPoints(locTap.x, locTap.y, distanceInMapForTapRange, mapFrame, nearbyPoints);
            if (filterPointsFromTapAndHold != null)
            {
                // The callback receives the list itself, so any entries it removes or adds carry
                // into every later step.
                filterPointsFromTapAndHold(nearbyPoints);
            }
            foreach (IGCShapeObject point in nearbyPoints)
            {
                // Shapes that are not IGCPoint are kept unchanged.
                if (!(point is IGCPoint))
                {
                    preFilteredPoints.Add(point);
                    continue;
                }

                // Each IGCPoint goes through ConverterPointToOfficeTempPointIfNeeded. The result
                // may be an OfficeTempControlPoint wrapper, which the point-menu code later
                // unwraps through its Point property for type checks and titles.
                preFilteredPoints.Add(OfficeTempControlPoint.ConverterPointToOfficeTempPointIfNeeded(point as IGCPoint));
            }

            // rover
            CurrentPositionTempPoint currentPositionTempPoint = null;
            // The current position becomes a candidate only on an IsBNABuild build, when the
            // location is present and valid, and only when its Inverse distance to the tap is
            // inside the same map-unit radius used for shapes.
            if (GCDocumentManager.Instance.IsBNABuild && currentUserLocation != null && currentUserLocation.IsValid()
                && currentUserLocation.Inverse(locTap) < distanceInMapForTapRange)
            {
                currentPositionTempPoint = new CurrentPositionTempPoint(currentUserLocation);
                // The temporary current-position point is counted among the points. Later steps
                // compare against this exact instance to keep it out of the distance ranking and
                // to place it last in the chooser.
                preFilteredPoints.Add(currentPositionTempPoint);
            }

            NLLocation locButton = locTap;
            // Lines and roads are written straight into preFilteredLines, because they need no
            // conversion the way points do.
            FindLinesAndRoads(locButton.x, locButton.y, distanceInMapForTapRange, mapFrame, preFilteredLines, true, true);
            if (filterLinesFromTapAndHold != null)
            {
                // As with points, this callback can change preFilteredLines in place before
                // selection.
                filterLinesFromTapAndHold(preFilteredLines);
            }

            // nothing found, or only the current position: offer the free tap options
            if ((preFilteredPoints.Count == 0 && preFilteredLines.Count == 0)
                || (currentPositionTempPoint != null && preFilteredPoints.Count == 1))
            {
                // The grade starts as the missing-value marker. IsMissingValue can then tell a
                // lookup that left it untouched from a real grade.
                double gradeAtTap = NLConstants.MissingDoubleValue;
                IGCSimpleChoiceDialog freeTapDlg = uiFactory.CreateSimpleChoiceDialog(true);
                // Choice numbering starts at 1 and is passed by ref, so each AddDialogOptionItem
                // call works from the counter left by the previous one.
                int freeTapChoiceCounter = 1;
                if (currentPositionTempPoint != null)
                {
                    // The mark-up issue entry appears only when the current position was a
                    // candidate. Choosing it sends that temporary point as the target.
                    AddDialogOptionItem(freeTapDlg, null, constMarkUpIssue, ref freeTapChoiceCounter, enableTapHoldOperation, uiFactory);
                }

                // Surface-based entries are offered only when a design surface exists and yields a
                // real grade at the tap. A road surface gets the road stake entry and any other
                // surface gets the non-road one.
                if (SCS900ShapeObjectDB.Instance.GetDesignSurface() != null
                    && SCS900ShapeObjectDB.Instance.GetDesignSurface().GetGradeFromSurface(locTap, ref gradeAtTap)
                    && !NLConstants.IsMissingValue(gradeAtTap))
                {
                    AddDialogOptionItem(freeTapDlg, null, constFreeTapInformation, ref freeTapChoiceCounter, enableTapHoldOperation, uiFactory);
                    if (SCS900ShapeObjectDB.Instance.GetDesignSurface().IsRoad())
                    {
                        AddDialogOptionItem(freeTapDlg, null, constStakeRoadSurface, ref freeTapChoiceCounter, enableTapHoldOperation, uiFactory);
                    }
                    else
                    {
                        AddDialogOptionItem(freeTapDlg, null, constStakeNonRoadSurface, ref freeTapChoiceCounter, enableTapHoldOperation, uiFactory);
                    }
                }
                else if (currentPositionTempPoint == null)
                {
                    // With no usable grade and no current position there is nothing to choose
                    // between, so free tap information is processed at once, with no dialog. The
                    // tap location is both target and location.
                    processor(constFreeTapInformation, locTap, locTap);
                    return;
                }
                else
                {
                    // With the current position present but no grade, the menu holds the mark-up
                    // issue entry plus free tap information.
                    AddDialogOptionItem(freeTapDlg, null, constFreeTapInformation, ref freeTapChoiceCounter, enableTapHoldOperation, uiFactory);
                }

                // ShowDialog is parented to the active form's WinForm. Any result other than OK
                // abandons the tap.
                if (DialogResult.OK != freeTapDlg.ShowDialog(uiFactory.GetActiveForm().WinForm))
                {
                    return;
                }
                // Only the mark-up issue choice acts on the current-position point. Every other
                // free-tap choice acts on the tap location.
                object freeTapTarget = freeTapDlg.ChoiceID != constMarkUpIssue ? (object)locTap : currentPositionTempPoint;
                processor(freeTapDlg.ChoiceID, freeTapTarget, locTap);
                return;
            }

            // if there's only 1 point or 1 line, return it right away
            List<IGCShapeObject> resultList;
            // A chooser is needed only when more than one candidate remains, and the
            // current-position point counts toward that total. The empty case and the
            // current-position-only case returned above, so the else branch always holds exactly
            // one shape.
            if (preFilteredPoints.Count + preFilteredLines.Count > 1)
            {
                // there's more than 1 point or 1 line or a mix of both; so build a dialog with options of items; the item value is an object to future lookup

                // options which we will show as a chooser list
                resultList = new List<IGCShapeObject>();

                // if more than 1 point near the tap, pick one, but first lets consider the closest point to the tap
                double bestPointDist = Double.MaxValue;
                // bestPoints gathers the points tied for nearest, within a 0.001 map-unit
                // tolerance. Distances 2.0, 2.0005 and 2.5 give best 2.0 with the first two kept.
                // A later 1.9995 is also kept but does not lower bestPointDist, because it is not
                // below 2.0 - 0.001.
                List<IGCShapeObject> bestPoints = new List<IGCShapeObject>();
                foreach (IGCShapeObject point in preFilteredPoints)
                {
                    // The current position is ranked separately, so it never becomes the "best
                    // point" and is appended at the end instead.
                    if (point == currentPositionTempPoint) continue;

                    double distance = point.DistanceFrom(locTap);
                    // A strictly closer distance (by more than the tolerance) restarts the tie
                    // group. A distance within the tolerance joins the group.
                    if (distance < bestPointDist - 0.001)
                    {
                        bestPointDist = distance;
                        bestPoints.Clear();
                        bestPoints.Add(point);
                    }
                    else if (distance <= bestPointDist + 0.001)
                    {
                        bestPoints.Add(point);
                    }
                }
                // find points overlapped with best point (approximate)
                foreach (IGCShapeObject point in preFilteredPoints)
                {
                    if (bestPoints.Contains(point) || point == currentPositionTempPoint) continue;

                    // Points stacked near the nearest point are joined to it. Each is measured
                    // from the first best point's location and kept if it lies within a quarter of
                    // the tap radius, so 0.7 from it is kept when the quarter is 0.8.
                    double distance = point.DistanceFrom((bestPoints[0] as IGCPoint).Location);
                    if (distance < distanceInMapForTapRange / 4)
                    {
                        bestPoints.Add(point);
                    }
                }


                // find polyline near the tap
                double bestPolylineDist = Double.MaxValue;
                // Nearest polylines are ranked with the same 0.001 tie tolerance used for points,
                // measured from the tap.
                List<IGCShapeObject> bestPolylines = new List<IGCShapeObject>();
                foreach (IGCShapeObject shapeObj in preFilteredLines)
                {
                    double distance = shapeObj.DistanceFrom(locTap);
                    if (distance < bestPolylineDist - 0.001)
                    {
                        bestPolylineDist = distance;
                        bestPolylines.Clear();
                        bestPolylines.Add(shapeObj);
                    }
                    else if (distance <= bestPolylineDist + 0.001)
                    {
                        bestPolylines.Add(shapeObj);
                    }
                }

                // add the points lying on the closest polylines
                foreach (IGCPolyline line in bestPolylines)
                {
                    // For each nearest polyline, at most one further point is added: the first in
                    // preFilteredPoints that IsPointOnLine reports lying on it. The break stops
                    // the search after that point.
                    foreach (IGCPoint point in preFilteredPoints)
                    {
                        if (bestPoints.Contains(point)) continue;
                        if (SCS900ShapeObjectDB.Instance.IsPointOnLine(point, line))
                        {
                            bestPoints.Add(point);
                            break;
                        }
                    }
                }
                // When the nearest point lies within a quarter of the radius, the point side
                // drives the result. Otherwise the nearest polyline's distance decides what is
                // offered.
                if (bestPointDist < distanceInMapForTapRange / 4)
                {
                    // This collects the nearby lines that have one of the best points as a vertex.
                    // The == here is a reference comparison between interface-typed objects, so
                    // only the very same point instance counts as a vertex.
                    List<IGCShapeObject> lineContainingBestPoint = new List<IGCShapeObject>();
                    foreach (IGCShapeObject point in bestPoints)
                    {
                        foreach (IGCShapeObject shapeObj in preFilteredLines)
                        {
                            var line = shapeObj as IGCPolyline;
                            if (line != null)
                            {
                                // Polylines with fewer than two points are never treated as
                                // containing a best point.
                                if(line.PointCount > 1)
                                {
                                    for (int i = 0; i < line.PointCount; ++i)
                                    {
                                        if (point == line.GetPoint(i))
                                        {
                                            if (lineContainingBestPoint.Count == 0)
                                            {
                                                // On the first vertex match the list is seeded with
                                                // all best points, so the chooser shows points first
                                                // and then the lines that contain them.
                                                lineContainingBestPoint.AddRange(bestPoints);
                                            }
                                            // A line with several vertices matching best points is
                                            // added only once. The continue skips just that
                                            // vertex.
                                            if (lineContainingBestPoint.Contains(shapeObj))
                                            {
                                                continue;
                                            }

                                            lineContainingBestPoint.Add(shapeObj);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // None of the best points is a vertex of a nearby line, so the choice depends
                    // on relative distances. With radius 3.2, a point at 0.05 (under 0.1) and a
                    // line at 0.5 (under 0.8) offer both. A point at 0.5 with a line at 0.1 offers
                    // points, since 0.5 <= 0.1 * 8. A point at 0.5 with a line at 0.05 offers
                    // lines only.
                    if (lineContainingBestPoint.Count == 0)
                    {
                        if ((bestPointDist < distanceInMapForTapRange / 32) && (bestPolylineDist < distanceInMapForTapRange / 4))
                        {
                            lineContainingBestPoint.AddRange(bestPoints);
                            lineContainingBestPoint.AddRange(bestPolylines);
                            resultList = lineContainingBestPoint;
                        }
                        else if (bestPointDist <= bestPolylineDist * 8)
                        {
                            resultList = bestPoints;
                        }
                        else
                        {
                            resultList = bestPolylines;                           
                        }
                    }
                    else
                    {
                        // When the best points are vertices, the result is those points followed
                        // by every nearby line that contains one of them.
                        resultList = lineContainingBestPoint;
                    }
                }
                else
                {   
                    // No point is within a quarter of the radius. A polyline closer than a
                    // thirty-second of the radius is treated as the clear target: the first
                    // on-line point for each such line is offered along with the lines themselves.
                    if (bestPolylineDist < distanceInMapForTapRange / 32)
                    {
                        foreach (IGCPolyline line in bestPolylines)
                        {
                            foreach (IGCPoint point in preFilteredPoints)
                            {
                                // resultList is still the empty list created above at this point,
                                // so Contains only guards against adding the same point twice
                                // across several lines.
                                if (resultList.Contains(point)) continue;
                                if (SCS900ShapeObjectDB.Instance.IsPointOnLine(point, line))
                                {
                                    resultList.Add(point);
                                    break;
                                }
                            }
                        }
                        resultList.AddRange(bestPolylines);
                    }
                    else
                    {
                        // The point is not more than eight times as far as the line, so the best
                        // points are offered along with each nearest polyline that has one of them
                        // as a vertex.
                        if (bestPointDist <= bestPolylineDist * 8)
                        {
                            resultList.AddRange(bestPoints);
                            foreach(IGCPolyline line in bestPolylines.Select(x=>x as IGCPolyline))
                            {
                                if (line.PointCount > 1)
                                {
                                    for (int i = 0; i < line.PointCount; ++i)
                                    {
                                        bool lineFound = false;
                                        foreach (IGCPoint point in bestPoints)
                                        {
                                            if (line.GetPoint(i) == point)
                                            {
                                                // lineFound stops scanning a line's vertices once
                                                // one matches a best point, and Contains keeps the
                                                // line from being added twice.
                                                if(!resultList.Contains(line))
                                                {
                                                    resultList.Add(line);
                                                }
                                                lineFound = true;
                                                break;
                                            }
                                        }
                                        if (lineFound) break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The line is much closer than the point, so only best points that are
                            // vertices of a nearest polyline are kept, followed by all nearest
                            // polylines.
                            foreach (IGCPoint point in bestPoints)
                            {
                                foreach (IGCPolyline line in bestPolylines.Select(x => x as IGCPolyline))
                                {
                                    bool pointFound = false;
                                    if (line.PointCount > 1)
                                    {
                                        for (int i = 0; i < line.PointCount; ++i)
                                        {
                                            if (line.GetPoint(i) == point)
                                            {
                                                if (!resultList.Contains(point))
                                                {
                                                    resultList.Add(point);
                                                }
                                                pointFound = true;
                                                break;
                                            }
                                        }
                                    }
                                    // pointFound moves to the next best point as soon as the
                                    // current one is found on any nearest polyline.
                                    if (pointFound) break;
                                }
                            }
                            resultList.AddRange(bestPolylines);
                            
                        }
                    }
                }
            
                if (currentPositionTempPoint != null)
                {
                    // The current position is appended after all ranked candidates, so it shows at
                    // the end of the chooser.
                    resultList.Add(currentPositionTempPoint);
                }
            }
            else
            {
                resultList = new List<IGCShapeObject>();
                // A single candidate, point or line, goes through without a chooser.
                resultList.AddRange(preFilteredPoints);
                resultList.AddRange(preFilteredLines);
            }

            // if only one item found, go with it
            // otherwise, present the options to the user in a dialog with ImageList shown
            IGCShapeObject toActOn = resultList[0];
            // toActOn defaults to the first result. The chooser appears only when several results
            // remain, and its pick replaces that default.
            if (resultList.Count > 1)
            {
                IGCSimpleChoiceDialog dlg = uiFactory.CreateSimpleChoiceDialog(true);
                // Bitmaps are added in a fixed order, and the choice calls below refer to them by
                // position, so reordering these adds changes which icon each choice shows.
                ImageList imageList = new ImageList();
                imageList.ImageSize = SCS900Bitmaps.PointObject.Size;
                NLSmartBitmap pointBitmap = SCS900Bitmaps.PointObject;
                pointBitmap.AddToImageList(imageList);
                NLSmartBitmap lineBitmap = SCS900Bitmaps.LineObject;
                lineBitmap.AddToImageList(imageList);
                NLSmartBitmap roadBitmap = SCS900Bitmaps.RoadObject;
                roadBitmap.AddToImageList(imageList);
                NLSmartBitmap targetBitmap = SCS900Bitmaps.Target;
                targetBitmap.AddToImageList(imageList);
                dlg.ImageList = imageList;
                // The current-position point is held back during the loop and added after all
                // other choices.
                IGCShapeObject currentPosPoint = null;

                foreach (IGCShapeObject obj in resultList)
                {

                    int choiceImgIndex = 0;
                    if (obj is IGCPoint)
                    {
                        if (obj is CurrentPositionTempPoint)
                        {
                            currentPosPoint = obj;
                        }
                        else
                        {
                            // Ordinary points are labelled with their name and their z elevation,
                            // formatted with the DefaultInch double formatter. They use image
                            // index 0.
                            dlg.AddChoiceWithImageAndLabel(obj, choiceImgIndex, (NLSmartString)SCS900Strings.Lbl_PointWithElevationFormat(NLSmartString.FromFixedText((obj as IGCPoint).Name), Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DefaultInch).ToString((obj as IGCPoint).Location.z)));
                        }
                    }
                    else if (obj is IGCPolyline)
                    {
                        // Polylines of type Line use image 1, and all other polyline types use
                        // image 2.
                        choiceImgIndex = (obj as IGCPolyline).Type == PolylineType.Line ? 1 : 2; // point, line, road
                        dlg.AddChoiceWithImage(obj, choiceImgIndex);
                    }

                }
                if (currentPosPoint != null)
                {
                    dlg.AddChoiceWithImage(currentPosPoint, 4);
                }

                // Cancelling the chooser ends the tap with no action.
                if (DialogResult.OK != dlg.ShowDialog(uiFactory.GetActiveForm().WinForm))
                {
                    return;
                }
                pointBitmap.Dispose();
                lineBitmap.Dispose();
                roadBitmap.Dispose();
                targetBitmap.Dispose();

                // Choice returns the object that was passed when the choice was added, so the cast
                // gives back the original shape instance.
                toActOn = (IGCShapeObject)dlg.Choice;
            }

            //=============================================================
            // point or polyline was found at tap location

            // flatten out the logic once we find the target item and find what can be done with it
            IGCPolyline selectedVertex = null;
            // For a chosen point, this finds the first nearby polyline, among all of
            // preFilteredLines and not just the nearest ones, that has this exact instance as a
            // vertex. A match selects the vertex menu further down.
            if (toActOn is IGCPoint)
            {
                foreach (IGCShapeObject shapeObj in preFilteredLines)
                {
                    var polyline = shapeObj as IGCPolyline;
                    if (polyline != null)
                    {
                        if (polyline.PointCount > 1)
                        {
                            for (int i = 0; i < polyline.PointCount; ++i)
                            {
                                if (toActOn == polyline.GetPoint(i))
                                {
                                    selectedVertex = polyline;
                                    break;
                                }
                            }
                        }
                        // The outer loop stops as soon as one owning polyline is found.
                        if (selectedVertex != null) break;
                    }
                }
            }

            // handle point case
            if (toActOn is IGCPoint)
            {
                IGCPoint selectedPoint;
                // The wrapper is unwrapped only for the type and design checks below. toActOn
                // itself, possibly the wrapper, is what the menus and the processor receive.
                if (toActOn is OfficeTempControlPoint)
                {
                    selectedPoint = (toActOn as OfficeTempControlPoint).Point;
                }
                else if (toActOn is CurrentPositionTempPoint)
                {
                    // Picking the current position from the chooser goes straight to mark-up
                    // issue, with no further menu.
                    processor(constMarkUpIssue, toActOn, locTap);
                    return;
                }
                else
                {
                    selectedPoint = toActOn as IGCPoint;
                }


                bool isUtilityPoint = false;
                bool isInspectionPoint = false;

                // Utility node points, and inspection points flagged as inspection design, are
                // routed to the inspection record type instead of the stake path.
                if (selectedPoint is IGCUtilityNodePoint)
                {
                    isUtilityPoint = true;
                }
                else
                {
                    var inspectionPoint = selectedPoint as IGCInspectionPoint;
                    if (inspectionPoint != null)
                    {
                        if (inspectionPoint.IsInspectionDesign)
                        {
                            isUtilityPoint = true;
                        }
                    }
                }

                // rec starts as a default record. Its type is set by the design and stakeout logic
                // below, but a RecordType attribute on the target, when present, replaces the
                // whole record.
                JOB_POINT_RECORD_TYPE rec = new JOB_POINT_RECORD_TYPE();
                if (!isUtilityPoint && !isInspectionPoint)
                {
                    rec.ePointRecType = jobPointRecType.kStakePointRecordType;
                    // A design point that already has stakeout points lets the user choose between
                    // its design data and its stakeout data.
                    var stakeoutPointsForDesignPoint = SCS900ShapeObjectDB.Instance.GetStakeoutPointsForDesignPoint(selectedPoint);
                    int cntStakeoutPoints = stakeoutPointsForDesignPoint.Count();
                    if (cntStakeoutPoints > 0)
                    {
                        // ask to view stakeout data or design data
                        IGCSimpleChoiceDialog stakeoutOrDesignChoiceDlg = uiFactory.CreateSimpleChoiceDialog(true);
                        int choiceCounter2 = 1;
                        // The small choice dialog is titled with the unwrapped point's name.
                        stakeoutOrDesignChoiceDlg.SetTitle(NLSmartString.FromFixedText(selectedPoint.Name));
                        AddDialogOptionItem(stakeoutOrDesignChoiceDlg, null, constStakeoutDesignData, ref choiceCounter2, enableTapHoldOperation, uiFactory);
                        AddDialogOptionItem(stakeoutOrDesignChoiceDlg, null, constStakeoutData, ref choiceCounter2, enableTapHoldOperation, uiFactory);
                        if (DialogResult.OK != stakeoutOrDesignChoiceDlg.ShowDialog(uiFactory.GetActiveForm().WinForm))
                        {
                            return;
                        }

                        // Choosing stakeout data retargets toActOn to the last stakeout point
                        // returned and marks the record as a check point. The attributes read next
                        // then come from that stakeout point.
                        if (stakeoutOrDesignChoiceDlg.ChoiceID == constStakeoutData)
                        {
                            toActOn = SCS900ShapeObjectDB.Instance.GetStakeoutPointsForDesignPoint(selectedPoint).Last();
                            rec.ePointRecType = jobPointRecType.kCheckPointRecordType;
                        }
                    }                    
                }
                else
                {
                    rec.ePointRecType = jobPointRecType.kInspectionPointRecordType;

                    // An existing last-checked point for this design marks it as already
                    // inspected. The inspection menu then offers recheck or reinspection instead
                    // of a first check.
                    if (SCS900ShapeObjectDB.Instance.InspectionDataManager.GetLastCheckedPointForDesign(selectedPoint) != null)
                    {
                        isInspectionPoint = true;
                    }
                }

                Object tempRecType;
                // The indexer returns null when the attribute is absent, in which case the record
                // built above is kept.
                tempRecType = toActOn[PointAttributes.RecordType];
                if (tempRecType != null)
                {
                    rec = (JOB_POINT_RECORD_TYPE)tempRecType;
                }


                tempRecType = toActOn[PointAttributes.DataGroup];
                // A missing DataGroup attribute leaves the enum's default value, which is compared
                // against kGradeCheck and kMarkUpIssue below.
                jobDataGroup dataGroup = default(jobDataGroup);
                if (tempRecType != null)
                {
                    dataGroup = (jobDataGroup)tempRecType;
                }

                // grade check points always get the point information menu
                if( dataGroup == jobDataGroup.kGradeCheck)
                {
                    // The branches are tested in order and only the first match runs. A
                    // grade-check point gets this five-entry menu even if it is a line vertex or
                    // carries a strip record type.
                    var var_PointInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    var_PointInformation.SetTitle(NLSmartString.FromFixedText(((IGCPoint) toActOn).Name));
                    int choiceCounter1 = 1;
                    AddDialogOptionItem(var_PointInformation, toActOn, constPointInformation, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constSelectFeatureCode, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constEditAttributes, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constEditData, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constDeletePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    if (DialogResult.OK != var_PointInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    processor(var_PointInformation.ChoiceID, toActOn, locTap);
                }
                else if (rec.ePointRecType == jobPointRecType.kStripPointRecordType)
                {
                    // Strip points get the standard five entries plus a stake point entry.
                    var ChoiceForStripPointRecordType = uiFactory.CreateSimpleChoiceDialog(true);
                    ChoiceForStripPointRecordType.SetTitle(NLSmartString.FromFixedText(((IGCPoint)toActOn).Name));
                    int choiceCounter11 = 1;
                    AddDialogOptionItem(ChoiceForStripPointRecordType, toActOn, constPointInformation, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(ChoiceForStripPointRecordType, toActOn, constSelectFeatureCode, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(ChoiceForStripPointRecordType, toActOn, constEditAttributes, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(ChoiceForStripPointRecordType, toActOn, constEditData, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(ChoiceForStripPointRecordType, toActOn, constDeletePoint, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(ChoiceForStripPointRecordType, toActOn, constStakePoint, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                    if (DialogResult.OK != ChoiceForStripPointRecordType.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    processor(ChoiceForStripPointRecordType.ChoiceID, toActOn, locTap);
                }
                else if (selectedVertex != null)
                {
                    // the point is a vertex of a line
                    IGCSimpleChoiceDialog vertexPointInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    // A point that is a vertex of a nearby line gets the standard entries plus a
                    // curve toggle and stake point.
                    vertexPointInformation.SetTitle(NLSmartString.FromFixedText(((IGCPoint)toActOn).Name));
                    int choiceCounter1 = 1;
                    AddDialogOptionItem(vertexPointInformation, toActOn, constPointInformation, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(vertexPointInformation, toActOn, constSelectFeatureCode, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(vertexPointInformation, toActOn, constEditAttributes, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(vertexPointInformation, toActOn, constEditData, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(vertexPointInformation, toActOn, constDeletePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    // A missing Curve attribute counts as a straight point, so the menu offers
                    // making it a curve. A true value offers making it a line point instead.
                    tempRecType = toActOn[PointAttributes.Curve];
                    bool isCurvePoint = false;
                    if (tempRecType != null)
                    {
                        isCurvePoint = (bool)tempRecType;
                    }
                    if (isCurvePoint)
                    {
                        AddDialogOptionItem(vertexPointInformation, toActOn, constMakeLinePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    }
                    else
                    {
                        AddDialogOptionItem(vertexPointInformation, toActOn, constMakePointCurve, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    }
                    AddDialogOptionItem(vertexPointInformation, toActOn, constStakePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    if (DialogResult.OK != vertexPointInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    processor(vertexPointInformation.ChoiceID, toActOn, locTap);
                }
                else if (toActOn.OwnerDocument is CsvDocument)
                {
                    // A point owned by a CsvDocument gets only information, control/stake data
                    // editing and stake point. Its title uses the wrapped point's name when the
                    // target is an OfficeTempControlPoint.
                    IGCSimpleChoiceDialog csvPointInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    IGCPoint csvPoint = (IGCPoint)toActOn;
                    string csvPointTitle = csvPoint is OfficeTempControlPoint ? (csvPoint as OfficeTempControlPoint).Point.Name : csvPoint.Name;
                    csvPointInformation.SetTitle(NLSmartString.FromFixedText(csvPointTitle));
                    int choiceCounter1 = 1;
                    AddDialogOptionItem(csvPointInformation, toActOn, constPointInformation, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(csvPointInformation, toActOn, constEditControlOrStakeData, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(csvPointInformation, toActOn, constStakePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    if (DialogResult.OK != csvPointInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    processor(csvPointInformation.ChoiceID, toActOn, locTap);
                }
                else if (rec.ePointRecType == jobPointRecType.kNoteRecord)
                {
                    // A note in the mark-up issue data group is displayed directly, with no menu.
                    if (dataGroup == jobDataGroup.kMarkUpIssue)
                    {
                        processor(constDisplayMarkUpIssue, toActOn, locTap);
                        return;
                    }

                    IGCSimpleChoiceDialog var_PointInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    var_PointInformation.SetTitle(NLSmartString.FromFixedText(((IGCPoint) toActOn).Name));
                    int choiceCounter1 = 1;
                    AddDialogOptionItem(var_PointInformation, toActOn, constPointInformation, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constSelectFeatureCode, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constEditAttributes, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constEditData, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constDeletePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constStakePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    if (DialogResult.OK != var_PointInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    processor(var_PointInformation.ChoiceID, toActOn, locTap);
                }
                else if (rec.ePointRecType == jobPointRecType.kInspectionPointRecordType)
                {
                    // Inspection-type points get a menu only when they are utility nodes or
                    // inspection designs not yet auto-saved. Any other inspection-type point ends
                    // the call with no dialog and no processor call.
                    IGCSimpleChoiceDialog var_InspectionStripPointInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    var_InspectionStripPointInformation.SetTitle(NLSmartString.FromFixedText(((IGCPoint)toActOn).Name));
                    
                    int choiceCounter11 = 1;
                    bool isUnsavedInspectionDesign = false;
                    var inspectionPoint = selectedPoint as IGCInspectionPoint;
                    if (inspectionPoint != null)
                    {
                        if (inspectionPoint.IsInspectionDesign)
                        {
                            if (!inspectionPoint.IsInspectionAutoSaved)
                            {
                                isUnsavedInspectionDesign = true;
                            }
                        }
                    }

                    // The information and edit entries here pass an extra true argument that the
                    // other menus omit.
                    if ((selectedPoint is IGCUtilityNodePoint) || isUnsavedInspectionDesign)
                    {
                        AddDialogOptionItem(var_InspectionStripPointInformation, toActOn, constPointInformation, ref choiceCounter11, enableTapHoldOperation, uiFactory, true);
                        AddDialogOptionItem(var_InspectionStripPointInformation, toActOn, constEditData, ref choiceCounter11, enableTapHoldOperation, uiFactory, true);
                        // With check menus enabled, an already-inspected point is offered recheck
                        // line if unsaved and reinspection otherwise. A point never inspected is
                        // offered a first check.
                        if (bShowCheckMenu)
                        {
                            if (isInspectionPoint)
                            {
                                if (isUnsavedInspectionDesign)
                                {
                                    AddDialogOptionItem(var_InspectionStripPointInformation, toActOn, constRecheckLine, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                                }
                                else
                                {
                                    AddDialogOptionItem(var_InspectionStripPointInformation, toActOn, constReinspection, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                                }
                            }
                            else
                            {
                                AddDialogOptionItem(var_InspectionStripPointInformation, toActOn, constCheckPoint, ref choiceCounter11, enableTapHoldOperation, uiFactory);
                            }
                        }
                        if (DialogResult.OK != var_InspectionStripPointInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                        {
                            return;
                        }
                        processor(var_InspectionStripPointInformation.ChoiceID, toActOn, locTap);
                    }
                }
                else if (rec.ePointRecType == jobPointRecType.kStakePointRecordType
                    || rec.ePointRecType == jobPointRecType.kPointRecordType
                    || rec.ePointRecType == jobPointRecType.kBackSightPointRecordType
                    || rec.ePointRecType == jobPointRecType.kForeSightPointRecordType)
                {
                    // Stake, plain, backsight and foresight records share one menu: the five
                    // standard entries and stake point.
                    IGCSimpleChoiceDialog var_PointInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    var_PointInformation.SetTitle(NLSmartString.FromFixedText(((IGCPoint) toActOn).Name));
                    int choiceCounter1 = 1;
                    AddDialogOptionItem(var_PointInformation, toActOn, constPointInformation, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constSelectFeatureCode, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constEditAttributes, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constEditData, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constDeletePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constStakePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    if (DialogResult.OK != var_PointInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    processor(var_PointInformation.ChoiceID, toActOn, locTap);
                }
                else if (rec.ePointRecType == jobPointRecType.kCheckPointRecordType
                    || rec.ePointRecType == jobPointRecType.kCogoReportPointRecordType)
                {
                    // Check and COGO report records get a stakeout report entry instead of stake
                    // point. A record type matched by no branch above ends the call with no menu.
                    var var_PointInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    var_PointInformation.SetTitle(NLSmartString.FromFixedText(((IGCPoint) toActOn).Name));
                    int choiceCounter1 = 1;
                    AddDialogOptionItem(var_PointInformation, toActOn, constPointInformation, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constSelectFeatureCode, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constEditAttributes, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constEditData, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constDeletePoint, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(var_PointInformation, toActOn, constStakeoutReport, ref choiceCounter1, enableTapHoldOperation, uiFactory);
                    if (DialogResult.OK != var_PointInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    processor(var_PointInformation.ChoiceID, toActOn, locTap);
                }
            }
                // polyline was found
            else if (toActOn is IGCPolyline)
            {
                // IsSameObjectForSelection against GlobalData.LastReferenceLine decides whether
                // the reference-line entry selects or unselects, so the same menu slot works as a
                // toggle.
                int selectReferenceLineCommand = IsSameObjectForSelection(toActOn as IGCPolyline, GlobalData.LastReferenceLine) ? constUnselectRefLine : constSelectAsReferenceLine;

                // A polyline without an owner document only offers staking and the reference-line
                // toggle.
                if (toActOn.OwnerDocument == null)
                {
                    IGCSimpleChoiceDialog tempLinePolylineInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    // The title comes from the Description attribute, cast straight to string.
                    tempLinePolylineInformation.SetTitle(NLSmartString.FromFixedText((string)(toActOn as IGCPolyline)[PolylineAttributes.Description]));

                    int choiceCounter = 1;
                    AddDialogOptionItem(tempLinePolylineInformation, toActOn, constStakeLine, ref choiceCounter, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(tempLinePolylineInformation, toActOn, selectReferenceLineCommand, ref choiceCounter, enableTapHoldOperation, uiFactory);

                    if (DialogResult.OK != tempLinePolylineInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    processor(tempLinePolylineInformation.ChoiceID, toActOn, locTap);
                }
                // check if this is a road
                else if ((toActOn as IGCPolyline).Type == PolylineType.Line)
                {
                    IGCSimpleChoiceDialog linePolylineInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    linePolylineInformation.SetTitle(NLSmartString.FromFixedText((string)(toActOn as IGCPolyline)[PolylineAttributes.Description]));

                    int choiceCounter = 1;
                    // Utility line polylines get information and the reference toggle, both passed
                    // the extra true argument. A check line entry is added only when
                    // bShowCheckMenu is set.
                    if (toActOn is IGCUtilityLinePolyline)
                    {
                        AddDialogOptionItem(linePolylineInformation, toActOn, constLineInformation, ref choiceCounter, enableTapHoldOperation, uiFactory, true);
                        AddDialogOptionItem(linePolylineInformation, toActOn, selectReferenceLineCommand, ref choiceCounter, enableTapHoldOperation, uiFactory, true);
                        if (bShowCheckMenu)
                        {
                            AddDialogOptionItem(linePolylineInformation, toActOn, constCheckLine, ref choiceCounter, enableTapHoldOperation, uiFactory);
                        }
                        if (DialogResult.OK != linePolylineInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                        {
                            return;
                        }
                        processor(linePolylineInformation.ChoiceID, toActOn, locTap);
                    }
                    else if (toActOn is IGCUtilityRunPolyline)
                    {
                        // Utility run polylines get the same two entries as utility lines but
                        // never a check entry.
                        AddDialogOptionItem(linePolylineInformation, toActOn, constLineInformation, ref choiceCounter, enableTapHoldOperation, uiFactory, true);
                        AddDialogOptionItem(linePolylineInformation, toActOn, selectReferenceLineCommand, ref choiceCounter, enableTapHoldOperation, uiFactory, true);
                        if (DialogResult.OK != linePolylineInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                        {
                            return;
                        }
                        processor(linePolylineInformation.ChoiceID, toActOn, locTap);
                    }
                    else
                    {
                        AddDialogOptionItem(linePolylineInformation, toActOn, constLineInformation, ref choiceCounter, enableTapHoldOperation, uiFactory);
                        AddDialogOptionItem(linePolylineInformation, toActOn, constSelectFeatureCode, ref choiceCounter, enableTapHoldOperation, uiFactory);
                        AddDialogOptionItem(linePolylineInformation, toActOn, constEditAttributes, ref choiceCounter, enableTapHoldOperation, uiFactory);
                        AddDialogOptionItem(linePolylineInformation, toActOn, constDeleteLine, ref choiceCounter, enableTapHoldOperation, uiFactory);
                        // Continue measuring is offered when the Measure module is licensed, or on
                        // any platform whose internal name is not exactly "Nav" (string.Compare is
                        // case-sensitive here).
                        bool canMeasure = uiFactory.Application.VerifyLicensedForModule(SCS900AppModules.Measure) ||
                                            string.Compare(uiFactory.Application.PlatformInternalName, "Nav") != 0;
                        if (canMeasure)
                        {
                            AddDialogOptionItem(linePolylineInformation, toActOn, constContinueMeasuring, ref choiceCounter, enableTapHoldOperation, uiFactory);
                        }
                        AddDialogOptionItem(linePolylineInformation, toActOn, constStakeLine, ref choiceCounter, enableTapHoldOperation, uiFactory);
                        AddDialogOptionItem(linePolylineInformation, toActOn, selectReferenceLineCommand, ref choiceCounter, enableTapHoldOperation, uiFactory);

                        if (DialogResult.OK != linePolylineInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                        {
                            return;
                        }
                        processor(linePolylineInformation.ChoiceID, toActOn, locTap);
                    }
                }
                else
                {
                    // Any polyline type other than Line is handled as a road: free tap
                    // information, stakeout roadway and the reference-line toggle.
                    IGCSimpleChoiceDialog roadPolylineInformation = uiFactory.CreateSimpleChoiceDialog(true);
                    roadPolylineInformation.SetTitle(NLSmartString.FromFixedText((string)(toActOn as IGCPolyline)[PolylineAttributes.Description]));

                    int choiceCounter = 1;
                    AddDialogOptionItem(roadPolylineInformation, toActOn, constFreeTapInformation, ref choiceCounter, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(roadPolylineInformation, toActOn, constStakeoutRoadway, ref choiceCounter, enableTapHoldOperation, uiFactory);
                    AddDialogOptionItem(roadPolylineInformation, toActOn, selectReferenceLineCommand, ref choiceCounter, enableTapHoldOperation, uiFactory);

                    if (DialogResult.OK != roadPolylineInformation.ShowDialog(uiFactory.GetActiveForm().WinForm))
                    {
                        return;
                    }
                    if (roadPolylineInformation.ChoiceID == constFreeTapInformation)
                    {
                        // Free tap information on a road acts on the tap location rather than the
                        // road object, matching the free-tap handling when nothing was hit.
                        processor(roadPolylineInformation.ChoiceID, locTap, locTap);
                    }
                    else
                    {
                        processor(roadPolylineInformation.ChoiceID, toActOn, locTap);
                    }
                }
            }
            return;
        }
    }
}

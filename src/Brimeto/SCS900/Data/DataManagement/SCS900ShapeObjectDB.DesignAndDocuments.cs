/*
 * Manages the primary and secondary design surfaces, a per-point cache of design elevations, and
 * the choice of working road alignment, in which the road document is preferred over the VCL
 * document. It also hands out the loaded documents, reports and clears the ignored and duplicate
 * point lists held in the shared store, and renames duplicate csv points by rewriting their files.
 * Station setup, traverse and inspection calls are passed straight to the job document. Closing a
 * design surface leaves a NullDesignSurface in its slot, so later calls on that slot act on that
 * object rather than on null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DxfData;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {
        /// <summary>
        /// Unknown design types get a NullDesignSurface. With bTemporaryLoading the new surface is
        /// only returned, and both stored slots are left as they were; otherwise bIsSecondaryDesign
        /// decides whether it replaces the primary or the secondary slot.
        /// </summary>
        public IDesignSurface CreateDesignSurface(DesignType eDesignType, bool bIsSecondaryDesign, bool bTemporaryLoading)
        {
            IDesignSurface oDesign;
            switch (eDesignType)
            {
                case DesignType.SurfaceDesign:
                    oDesign = new TtmDesignSurface();
                    break;
                case DesignType.VclDesign:
                    oDesign = new VclDesignSurface();
                    break;
                case DesignType.RoadDesign:
                    oDesign = new ProDesignSurface();
                    break;
                default:
                    oDesign = new NullDesignSurface();
                    break;
            }

            if (!bTemporaryLoading)
            {
                if (!bIsSecondaryDesign)
                {
                    designSurface = oDesign;
                }
                else
                {
                    secondDesignSurface = oDesign;
                }
            }
            return oDesign;
        }

        /// <summary>
        /// The slot is reset to a NullDesignSurface after closing, so IsRoadDesign or a repeated
        /// close afterwards acts on that object instead of on null.
        /// </summary>
        public void CloseDesignSurface()
        {
            designSurface.Close();
            designSurface = new NullDesignSurface();
        }

        public void CloseSecondaryDesignSurface()
        {
            secondDesignSurface.Close();
            secondDesignSurface = new NullDesignSurface();
        }

        public IDesignSurface GetDesignSurface()
        {
            return designSurface;
        }

        public IDesignSurface GetSecondDesignSurface()
        {
            return secondDesignSurface;
        }

        /// <summary>
        /// Only the primary surface is asked; the secondary surface has no effect on the result.
        /// </summary>
        public bool IsRoadDesign()
        {
            return designSurface.IsRoad();
        }

        /// <summary>
        /// Clearing the cache makes every later GetDesignElevation return false until
        /// SetDesignElevation fills it again.
        /// </summary>
        public void UpdateDesignElevations()
        {
            designElevations.Clear();
        }

        public int GetDesignElevationCacheCount()
        {
            return designElevations.Count;
        }

        /// <summary>
        /// On a miss the method returns false and leaves dDesignElevation as the caller passed it;
        /// on a hit, TryGetValue writes the cached value. Keys are the point objects themselves.
        /// </summary>
        public bool GetDesignElevation(IGCPoint point, ref double dDesignElevation)
        {
            if (designElevations.Count == 0 || !designElevations.ContainsKey(point))
            {
                return false;
            }

            return designElevations.TryGetValue(point, out dDesignElevation);
        }

        public void SetDesignElevation(IGCPoint point, double dDesignElevation)
        {
            // The indexer adds or overwrites, so setting the same point twice keeps only the last
            // elevation.
            designElevations[point] = dDesignElevation;
        }

        /// <summary>
        /// Xml lines are looked up in the road document and Geopak lines in the VCL document. Any
        /// other file type, a missing document, or no matching alignment gives null.
        /// </summary>
        public IGCAlignment GetAlignment(IGCPolyline polyline)
        {
            if (polyline.FileType == SourceFileType.Xml)
            {
                var xmlAlignment =  proDocument?.GetRoadAlignmentFromLine(polyline);
                if (xmlAlignment != null)
                {
                    return xmlAlignment;
                }
            }

            if (polyline.FileType == SourceFileType.Geopak && vclDocument != null)
            {
                var xmlAlignment = vclDocument?.GetRoadAlignmentFromLine(polyline);
                if (xmlAlignment != null)
                {
                    return xmlAlignment;
                }
           }

            return null;
        }

        public IGCAlignment SelectWorkingAlignment(IGCPolyline polyline)
        {
            return SelectWorkingAlignment(polyline, null);
        }

        /// <summary>
        /// The road document takes precedence: when it is loaded the VCL document is never
        /// consulted, even for a Geopak line. A line of the matching type becomes the active
        /// alignment, with cross-section display taken from the map option; otherwise the active
        /// alignment is cleared by passing null and false. Null is returned when neither document
        /// is loaded.
        /// </summary>
        public IGCAlignment SelectWorkingAlignment(IGCPolyline polyline, Action eventProcessor)
        {
            if (proDocument != null)
            {
                if (polyline != null)
                {
                    if (polyline.FileType == SourceFileType.Xml)
                        return proDocument.SetActiveRoadAlignment(polyline, MapOptionArgs.ShowCrossSectionLine.BoolValue, eventProcessor);
                }

                return proDocument.SetActiveRoadAlignment(null, false);
            }

            if (vclDocument != null)
            {
                if (polyline != null && polyline.FileType == SourceFileType.Geopak)
                    return vclDocument.SetActiveRoadAlignment(polyline, MapOptionArgs.ShowCrossSectionLine.BoolValue);

                return vclDocument.SetActiveRoadAlignment(null, false);
            }
            return null;
        }

        /// <summary>
        /// Get currently selected working alignment.
        /// </summary>
        public IGCAlignment GetWorkingAlignment()
        {
            // The same precedence as SelectWorkingAlignment is used, so the alignment comes from
            // the document it was set on.
            if (proDocument != null)
                return proDocument.GetActiveRoadAlignment();
            if (vclDocument != null)
                return vclDocument.GetActiveRoadAlignment();
            return null;
        }

        public IGCShapeCsvDocument GetStakeoutDoc()
        {
            return csvDocument;
        }

        public IGCShapeCsvDocument GetControlDoc()
        {
            return controlCsvDocument;
        }

        public IGCJobDocument GetJobDoc()
        {
            return jobDocument;
        }

        public IGCDxfDocument GetDxfArcDoc()
        {
            return dxfArcDocument;
        }

        public IGCDxfDocument GetDxfCircleDoc()
        {
            return dxfCircleDocument;
        }

        public IGCShapeRoadDocument GetRoadDoc()
        {
            return proDocument;
        }

        public int GetIgnoredPointCount()
        {
            return store.LocatedPoints.Count;
        }

        public void ClearIgnoredPoints()
        {
            store.LocatedPoints.Clear();
        }

        public int GetDuplicateIgnoredPointCount()
        {
            return store.DuplicatePoints.Count;
        }

        public void ClearDuplicateIgnoredPoints()
        {
            store.DuplicatePoints.Clear();
        }

        /// <summary>
        /// The count reads ExtraPoints, which is the list that RenameDuplicatePoints works through;
        /// IgnoreDuplicatePoints empties it without renaming anything.
        /// </summary>
        public int GetDuplicatePointCount()
        {
            return store.ExtraPoints.Count;
        }

        public void IgnoreDuplicatePoints()
        {
            store.ExtraPoints.Clear();
        }

        /// <summary>
        /// Only csv documents are collected, so duplicates owned by other kinds of document get no
        /// new name. The list is still emptied for all of them at the end.
        /// </summary>
        public void RenameDuplicatePoints()
        {
            List<IGCShapeObjectDocument> lDocuments = new List<IGCShapeObjectDocument>();

            //get the point documents
            foreach (IGCPoint point in store.ExtraPoints)
            {
                if (point.OwnerDocument != null && !lDocuments.Contains(point.OwnerDocument) &&
                    point.OwnerDocument is IGCShapeCsvDocument)
                    lDocuments.Add(point.OwnerDocument);
            }

            // The counter is shared across all documents and never reset, so each attempt uses a
            // number not tried before.
            int iPointNumber = 1;

            //find any unused point names in any point document and add new shape points that are not duplicates
            foreach (IGCShapeObjectDocument doc in lDocuments)
            {
                IGCShapeCsvDocument csvDoc = doc as IGCShapeCsvDocument;

                Dictionary<string, IGCPoint> unique = new Dictionary<string, IGCPoint>();

                foreach (IGCPoint point in store.ExtraPoints)
                {
                    if (point.OwnerDocument != null && doc == point.OwnerDocument)
                    {
                        string sPointName = point.Name;
                        string sNewPointName = null;

                        while (sNewPointName == null)
                        {
                            // For example, counter 1 and the name P10 give R1P10. A name longer
                            // than STAKEABLE_POINT_NAME_LENGTH is cut to that length, which can
                            // drop the end of the original name. The loop then tries the next
                            // number until GetPointByName, which ignores case, finds no existing
                            // point with that name.
                            sPointName = "R" + iPointNumber++ + point.Name;

                            if (sPointName.Length > STAKEABLE_POINT_NAME_LENGTH)
                                sPointName = sPointName.Substring(0, STAKEABLE_POINT_NAME_LENGTH);

                            if (GetPointByName(sPointName) == null)
                                sNewPointName = sPointName;
                        }

                        IGCPoint newShapePoint = null;

                        if (point is StakeoutShapePoint)
                            newShapePoint = new StakeoutShapePoint(doc, point.Location, sNewPointName,
                                point[PointAttributes.Description] as string);
                        else if (point is ControlShapePoint)
                            newShapePoint = new ControlShapePoint(doc, point.Location, sNewPointName,
                                point[PointAttributes.Description] as string);

                        // Entries are keyed by the generated name, so at most one new point is
                        // kept for each name.
                        unique[sNewPointName] = newShapePoint;
                    }
                }
                // A document's file is rewritten only when new points were made for it. Its
                // existing points are written first, taken from CachedPoints for a control
                // document and from PendingPoints otherwise. The renamed copies follow; they are
                // also appended to that list and indexed by name, so GetPointByName finds them
                // afterwards.
                if(unique.Count != 0)
                {
                    List<IGCPoint> pointList = csvDoc.IsControlDocument() ? store.CachedPoints : store.PendingPoints;

                    csvDoc.StartWritingPoints();

                    //first write back the original points
                    foreach (IGCPoint point in pointList)
                    {
                        if (point.OwnerDocument != null && doc == point.OwnerDocument)
                        {
                            csvDoc.WritePoint(point);
                        }
                    }

                    //add the unique points
                    foreach (IGCPoint point in unique.Values)
                    {
                        csvDoc.WritePoint(point);
                        pointList.Add(point);
                        store.IndexPointByName(point);
                    }

                    csvDoc.EndWritingPoints(true);

                }
            }
            // After this, GetDuplicatePointCount returns zero, whether or not any point was
            // renamed.
            store.ExtraPoints.Clear();
        }

        public int GetLoadTimePoint()
        {
            return loadTimePoint;
        }

        #region ITsSetup interface

        /// <summary>
        /// These setup members pass calls straight to jobDocument and assume it is set.
        /// </summary>
        public int StationSetupTotalCount => jobDocument.StationSetupTotalCount;

        public ITsSetupRecord CreateTsStationSetupRecord()
        {
            return jobDocument.CreateTsStationSetupRecord();
        }

        public ITsSetupRecord LoadTsStationSetupRecord(int index)
        {
            return jobDocument.LoadTsStationSetupRecord(index);
        }

        public int NumberOfTsTraverseSetupGroups => jobDocument.NumberOfTsTraverseSetupGroups;

        public int AddTraverseSetupGroup()
        {
            return jobDocument.AddTraverseSetupGroup();
        }

        public ITsSetupRecord CreateTsTraverseSetupRecord(int iSetupGroup)
        {
            return jobDocument.CreateTsTraverseSetupRecord(iSetupGroup);
        }

        public IEnumerable<ITsSetupRecord> LoadActiveTsTraverseSetupRecords(int iSetupGroup)
        {
            return jobDocument.LoadActiveTraverseSetupRecords(iSetupGroup);
        }

        #endregion

        #region VCL Inspection

        /// <summary>
        /// Null, not an empty list, is returned when no VCL document is loaded. The key selector
        /// defaults to GetCriterionOrder only if none was assigned before, and it is kept in the
        /// field. OrderBy is stable, so criteria with equal keys keep the order the document gave.
        /// </summary>
        public IEnumerable<IGCInspectionDesignCriterion> GetLineInspectionCollection(string collectionName,
            IGCUtilityLinePolyline utLine)
        {
            List<IGCInspectionDesignCriterion> all = new List<IGCInspectionDesignCriterion>();

            if (vclDocument != null)
            {
                all = vclDocument.GetInpsectionCollection(collectionName, utLine).ToList();
            }
            else
            {
                return null;
            }

            if (criterionKeySelector == null)
                criterionKeySelector = GetCriterionOrder;

            var sorted = all.OrderBy(criterionKeySelector);
            return sorted.ToList();
        }

        public IEnumerable<SupportedUtilityNodeType> GetInspectionNodeTypes()
        {
            return vclDocument.GetNodeTypes();
        }

        #endregion

        #region Inpsection data

        public int AddInspectionCriteriaCollection(JOB_VCL_OBJ_REF vclRef, string objType, string objSubType)
        {
            return jobDocument.AddInspectionCriteriaCollection(vclRef, objType, objSubType);
        }

        public int AddInspectionCriterion(int collectionID, Guid RefCriteriaGuid, string criteria)
        {
            return jobDocument.AddInspectionCriterion(collectionID, RefCriteriaGuid, criteria);
        }

        #endregion

        #region line object

        /// <summary>
        /// Run polylines are searched first, through each run's GetLineObjectByObjectId, and the
        /// first match is returned. The checkable utility polylines are scanned by ObjectGuid only
        /// when there are no runs at all. If runs exist but none holds the object, null is returned
        /// without scanning that list.
        /// </summary>
        public IGCUtilityLinePolyline GetLineObjectFromObjectId(Guid objectId)
        {
            List<IGCUtilityRunPolyline> lines = new List<IGCUtilityRunPolyline>();
            lines = GetAllUtilityRunPolylines();

            
            if (lines.Count <= 0)
            {
                List<IGCUtilityLinePolyline> reverse = GetAllCheckablePolylines();

                for (var linePoly = 0; linePoly < reverse.Count; linePoly++)
                {
                    IGCUtilityLinePolyline aLinePoly = reverse[linePoly];

                    if( aLinePoly.ObjectGuid == objectId)
                    {
                            return aLinePoly;
                    }
                }
            }
            else
            {
                for (int run = 0; run < lines.Count; run++)
                {
                    IGCUtilityLinePolyline lineObject = (IGCUtilityLinePolyline)lines[run].GetLineObjectByObjectId(objectId);

                    if (lineObject != null)
                        return lineObject;
                }
            }

            return null;
        }

        #endregion

        #region initialization

        /// <summary>
        /// Run objects are set up from every point, requested with empty extents, before the design
        /// guid check on inspection points and the generation of issue items.
        /// </summary>
        public void InitInspectionData()
        {
            Instance.InspectionDataManager.InitRunObjects(Instance.GetAllPoints(new NLExtents()));
            // Check if loaded design file's ObjectGuid has changed and
            // update the design_ObjectGuid in Inspection points. 
            Instance.CheckInspectionPointsDesignGuid();
            jobDocument.GenerateTAMIssueItems();
        }
        #endregion

        /// <summary>
        /// Gives null instead of throwing when no job document is loaded.
        /// </summary>
        public IInspectionDataManager InspectionDataManager => jobDocument == null ? null : jobDocument.InspectionDataManager;
    }
}

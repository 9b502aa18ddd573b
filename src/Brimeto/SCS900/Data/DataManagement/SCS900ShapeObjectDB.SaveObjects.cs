/*
 * Saves, adds, deletes and renames the job's polylines and points. Each change goes to
 * jobDocument, or to the point's owner document, and is mirrored in the in-memory store, so name
 * lookups and the crossing tests read current data. The polyline methods return false when no job
 * document is open. EditPoint runs a rename in order: drop the point from the name index, apply
 * the new attributes, re-index and save it, then update polylines and references that used the old
 * name. SegmentLinesCrossed and SegmentSelfLinesCrossed test a proposed segment against stored
 * lines.
 */
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {
        #region Interface implementations
        
        public bool SaveJobPolyline(IGCPolyline polyline, bool bSaveHeaderOnly)
        {
            if (jobDocument == null)
                return false;

            // bSaveHeaderOnly is passed through unchanged; the document decides what a header-only
            // save writes.
            return jobDocument.SavePolyline(polyline, bSaveHeaderOnly);
        }
        
        public bool AddJobPolyline(IGCPolyline polyline)
        {
            bool retBool = false;

            if (jobDocument == null)
                return false;

            retBool = jobDocument.AddPolyline(polyline);
            // The store copy is what SegmentLinesCrossed scans, so a line added here takes part in
            // later crossing tests.
            store.AddPolyline(polyline);

            return retBool;
        }

        public bool DeleteJobPolyline(IGCPolyline polyline)
        {
            bool retBool;

            if (jobDocument == null)
                return false;

            // Delete the given polyline
            retBool = jobDocument.DeletePolyline(polyline);
            // Removing the line from the store keeps it out of later crossing tests.
            store.RemovePolyline(polyline);

            polyline = null;

            return retBool;
        }

        public bool UpdatePolyLinePointName(IGCPoint point, string oldPointName)
        {
            if (jobDocument == null)
                return false;

            // First pass: any line whose FirstPointName attribute equals oldPointName gets the new
            // name and is saved in full. oldPointName must not be null, because Equals is called
            // on it.
            foreach (IGCPolyline pline in Instance.GetPolylines(new NLExtents(), uint.MaxValue))
            {
                var line = pline as GCJobPolyline;

                if (line == null) continue;
                if (line[PolylineAttributes.FirstPointName] == null) continue;
                if (!oldPointName.Equals(line[PolylineAttributes.FirstPointName] as string)) continue;

                IShapeAttributeMap attribMap = Instance.CreateAttributeMap(line);
                attribMap[PolylineAttributes.FirstPointName] = point.Name;
                this.SetAttributeValues(line, attribMap);
                this.SaveJobPolyline(line, false);
            }

            //Update Line Point Name
            foreach (IGCPolyline pline in Instance.GetPolylines(new NLExtents(), uint.MaxValue))
            {
                // Second pass: any line holding this point object is rebuilt, whatever its
                // attributes.
                var line = pline as GCJobPolyline;

                if (line == null)
                    continue;

                IShapeAttributeMap attribMap = Instance.CreateAttributeMap(line);
                for (int x = 0; x < line.PointCount; x++)
                {
                    // Compares with ==, so a match depends on how IGCPoint implements equality,
                    // not on the point's name.
                    if (line.GetPoint(x) == point)
                    {
                        // The copies are collected first because RemoveAllSegments clears the list
                        // that GetSegment reads. Each copy keeps the segment's endpoints and is
                        // created with bSaveToFile false, so only the single SaveJobPolyline below
                        // writes the line.
                        var segments = new List<IGCSegment>();
                        for (int y = 0; y < line.SegmentCount; y++)
                        {
                            var segment = line.GetSegment(y);
                            IGCSegment newSegment = Instance.CreateLineSegment(line, segment.Point1, segment.Point2, false);
                            segments.Add(newSegment);
                        }

                        line.RemoveAllSegments();

                        foreach (IGCSegment segment in segments)
                        {
                            line.AddSegment(segment);
                        }

                        Instance.SaveJobPolyline(line, false);

                        // Stop after the first match, so a line that holds the point more than
                        // once, such as a closed line, is rebuilt and saved once.
                        break;
                    }
                }
            }
            // Once a job document is open, the result is true however many lines changed.
            return true;
        }

        public IGCLineSegment CreateLineSegment(IGCPolyline polyline, IGCPoint pt1, IGCPoint pt2, bool bSaveToFile)
        {
            if (jobDocument == null)
                return null;

            return jobDocument.CreateLineSegment(polyline, pt1, pt2, bSaveToFile);
        }
        #endregion

        // Check if the two points give a line that would cross the given line.
        public bool SegmentSelfLinesCrossed(NLLocation pt1, NLLocation pt2, IGCPolyline line)
        {
            // Works on point indices, not on the line's segment list. For an open line A,B,C,
            // pointCount is 3, and the loop tests AB and BC against pt1-pt2.
            int pointCount = line.PointCount;
            IGCPoint start = line.GetPoint(0);
            IGCPoint end = line.GetPoint(line.PointCount - 1);

            // A closed line repeats its first point at the end
            if (start == end)
                pointCount = pointCount - 1;

            // Lines with fewer than three distinct points, counted after the closing point is
            // dropped, never count as crossed.
            if (pointCount < 3)
                return false;

            for (int i = 0; i < pointCount - 1; i++)
            {
                var pointA = line.GetPoint(i);
                var pointB = line.GetPoint(i + 1);

                if (NLMath.SegmentsCrossH(pt1, pt2, pointA.Location, pointB.Location))
                    return true;
            }

            return false;
        }
        // Check if the two points give a line that would cross any of the lines in the database. 
        public bool SegmentLinesCrossed(NLLocation pt1, NLLocation pt2)
        {
            // Check all lines
            foreach (IGCPolyline pline in store.Polylines)
            {
                // Only GCJobPolyline instances are tested; other IGCPolyline types in the store
                // are skipped.
                if (pline as GCJobPolyline == null)
                    continue;

                // The nullable cast yields null when the attribute is missing, so such lines are
                // tested like any non-Design line. Design-group lines are never treated as
                // obstacles.
                var dataGroup = pline[PolylineAttributes.DataGroup] as jobDataGroup?;

                if (dataGroup == jobDataGroup.Design)
                    continue;

                for (int i = 0; i < pline.SegmentCount; i++)
                {

                    IGCSegment segment = pline.GetSegment(i);


                    // Ask if the given coordinates intersect with the points on the given segment
                    if (((pt1 == segment.Point2.Location) && (pt2 == segment.Point1.Location))
                        || ((pt2 == segment.Point2.Location) && (pt1 == segment.Point1.Location))
                        || ((pt1 == segment.Point1.Location) && (pt2 == segment.Point2.Location))
                        || ((pt2 == segment.Point1.Location) && (pt1 == segment.Point2.Location)))
                    {
                        return false;
                     }
                    else if (NLMath.SegmentsCrossH(pt1, pt2, segment.Point1.Location, segment.Point2.Location))
                    {
                         return true;
                    }
                }
                

            }

            return false;
        }

        #region Point Methods
        /// <summary>
        /// Creates the point, names it and stamps it with the current Operator and OperatorLevel,
        /// then registers it in the store. CreatePointOnly below does the same but leaves the store
        /// untouched.
        /// </summary>
        public IGCPoint CreatePoint(NLLocation location, IGCShapeObjectDocument doc, string name)
        {
            IGCPoint point = doc.CreatePoint(location);

            // Set the name
            doc.SetAttributeValue(point, PointAttributes.Name, name);

            // Set the operator information
            JOB_OPERATOR_INFO operatorInfo = new JOB_OPERATOR_INFO();

            operatorInfo.wzName = this.Operator;
            operatorInfo.eLevel = this.OperatorLevel;

            doc.SetAttributeValue(point, PointAttributes.OperatorInfo, operatorInfo);
            store.AddPoint(point);

            return point;
        }
        /// <summary>
        /// The point is not added to the store, so it stays out of it until code elsewhere adds it.
        /// </summary>
        public IGCPoint CreatePointOnly(NLLocation location, IGCShapeObjectDocument doc, string name)
        {
            IGCPoint point = doc.CreatePoint(location);

            bool bRetVal = doc.SetAttributeValue(point, PointAttributes.Name, name);
            JOB_OPERATOR_INFO operatorInfo = new JOB_OPERATOR_INFO();

            operatorInfo.wzName = this.Operator;
            operatorInfo.eLevel = this.OperatorLevel;

            doc.SetAttributeValue(point, PointAttributes.OperatorInfo, operatorInfo);

            return point;
        }

        /// <summary>
        /// Writes through the point's owning document rather than jobDocument. It does not re-index
        /// by name, unlike SaveLinePoint.
        /// </summary>
        public bool SavePoint(IGCPoint point)
        {
            point.OwnerDocument.SavePoint(point);

            return true;
        }

        /// <summary>
        /// The point's current name is read from the point itself; oldPointName is only used to
        /// find dependent polylines and references.
        /// </summary>
        public bool EditPoint(IGCPoint point, string newPointName, string oldPointName)
        {
            IShapeAttributeMap attribMap = Instance.CreateAttributeMap(point);

            if (attribMap == null)
                return false;

            object obj = point[PointAttributes.Name];
            // The new name is applied only when the point already has a Name attribute.
            if (obj != null)
            {
                attribMap[PointAttributes.Name] = newPointName;
            }

            // The point leaves the name index before its name changes, and SaveLinePoint
            // re-indexes it after. The two polyline passes and the reference update then run with
            // the new name in place.
            Instance.RemovePointTree(point);
            Instance.SetAttributeValues(point, attribMap);
            Instance.SaveLinePoint(point);
            Instance.UpdatePolyLinePointName(point, oldPointName);
            Instance.UpdatePointReference(point, oldPointName);

            return true;
        }

        /// <summary>
        /// Indexes the point by its current name, then saves it through its owning document.
        /// </summary>
        public bool SaveLinePoint(IGCPoint point)
        {
            store.IndexPointByName(point);

            point.OwnerDocument.SavePoint(point);
            return true;
        }

        public void RemovePointTree(IGCPoint point)
        {
            store.UnindexPointByName(point);
        }

        /// <summary>
        /// Delegates the file write to jobDocument and returns its result.
        /// </summary>
        public bool SaveRecordsToFile(string fileName)
        {
            return jobDocument.SaveRecordsToFile(fileName);
        }
        #endregion

        /// <summary>
        /// Removes every trace of the point from designElevations and from pointLinks, where it may
        /// appear either as a key or as a value.
        /// </summary>
        private void ForgetPoint(IGCPoint point)
        {
            var b = this.designElevations.Remove(point);
            if (this.pointLinks.HasKey(point))
                this.pointLinks.RemoveByKey(point);
            if (this.pointLinks.HasValue(point))
                this.pointLinks.Remove(point);
        }

    }
}

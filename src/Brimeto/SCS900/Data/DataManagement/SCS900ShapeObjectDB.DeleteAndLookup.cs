using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimeto.SCS900.Framework.Data;
using Brimeto.Notelib;
using System.Windows.Forms;
using Brimeto.Notelib.Net;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Resources.Strings;
using CsvCommon;
namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// This class provides access to the SCS900 shape objects.
	/// </summary>
	public partial class SCS900ShapeObjectDB: IShapeObjectDB
	{
        /// <summary>
        /// This function updates all points that reference the renamed point.
        /// </summary>
        /// <param name="point">The renamed point.</param>
        /// <param name="oldPointName">The point name before renaming.</param>
        public void UpdatePointReference(IGCPoint point, string oldPointName)
		{
			// Only design points that have staked points linked to them need their references
			// updated.
			if (pointLinks.HasKey(point))
			{
				// enumerate all the stakeout points of the design point
				IEnumerable<IGCPoint> stakeoutPoints = GetStakeoutPointsForDesignPoint(point);
				if (stakeoutPoints.Count() > 0)
				{
					// update the property of all the stakeout points
					foreach (IGCPoint iPoint in stakeoutPoints)
					{
						IShapeAttributeMap map = Instance.CreateAttributeMap(iPoint);
						object designPoint = iPoint[PointAttributes.DesignPoint];
						if (designPoint != null)
						{
							JOB_DESIGN_POINT designPointData = (JOB_DESIGN_POINT)designPoint;
							// Only references to the old name are rewritten. A staked point that
							// refers to a different design point is left unchanged.
							if (designPointData.wzDesignPointName.Equals(oldPointName))
							{
								designPointData.wzDesignPointName = point.Name;
								// The design-point record is written back through the attribute
								// map, so the new name is stored rather than only changed in
								// memory.
								map[PointAttributes.DesignPoint] = designPointData;
								Instance.SetAttributeValues(iPoint, map);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This function removes the point from the job database.
		/// </summary>
		/// <param name="point">The point to be removed.</param>
		/// <returns>Whether the point was removed.</returns>
		public bool DeletePoint(IGCPoint point)
		{
			// The point leaves the in-memory store before its owner document, and the name lookup
			// is cleared last.
			store.RemovePoint(point);

			if (point.OwnerDocument != null)
				point.OwnerDocument.DeletePoint(point);

			// A point without a name was never entered in the name lookup, so there is nothing to
			// forget.
			if (point.Name != null)
			{
				ForgetPoint(point);
			}
			return true;
		}

		/// <summary>
		/// This function deletes the points from the job database.
		/// </summary>
		/// <param name="points">A list of points to be deleted.</param>
		/// <returns>Whether the points were deleted.</returns>
		public bool DeletePoints(List<IGCPoint> points)
		{
			// Each point file is rewritten at most once per call, after all deletions, instead of
			// once for every point removed.
			bool startWritingJobPoints = false;
			bool startWritingCtrlPoints = false;
			foreach (IGCPoint point in points)
			{
				if (point.OwnerDocument == this.jobDocument) // if the document of this point is job database
				{
					store.RemovePoint(point);
					point.OwnerDocument.DeletePoint(point);
				}
				else if (point.OwnerDocument == this.csvDocument)
				{
					// delete the point from other relevant collections.
					store.PendingPoints.Remove(point);

                    // The name lookup is case-insensitive, so the key is built the same way it was
                    // added. Unnamed points have no entry to remove.
                    object pointName = point[PointAttributes.Name];
                    if (pointName != null)
                        store.LocationIndex.Remove(new CaseInsensitiveName(pointName as string));
					startWritingJobPoints = true;
                }
				else if (point.OwnerDocument == this.controlCsvDocument)
				{
					store.CachedPoints.Remove(point);

					object pointName = point[PointAttributes.Name];
					if (pointName != null)
						store.LocationIndex.Remove(new CaseInsensitiveName(pointName as string));
					startWritingCtrlPoints = true;
				}
				else
				{
					continue;
				}
				// Job, csv and control csv points fall through to this step. Points from any other
				// document were skipped by the continue above and stay known.
				ForgetPoint(point);
			}
			if (startWritingJobPoints)
			{
				// The csv file is rewritten in full from the pending points that remain, so the
				// deleted points disappear from the file.
				csvDocument.StartWritingPoints();
				foreach (IGCPoint point in store.PendingPoints)
				{
					csvDocument.WritePoint(point);
				}
				csvDocument.EndWritingPoints(true);
			}
			if (startWritingCtrlPoints)
			{
				// The control csv file is rewritten in full from the cached point list.
				controlCsvDocument.StartWritingPoints();
				foreach (IGCPoint point in store.CachedPoints)
				{
					controlCsvDocument.WritePoint(point);
				}
				controlCsvDocument.EndWritingPoints(true);
			}
			
			return true;
		}

		/// <summary>
		/// Deletes the polyline from the job database.
		/// </summary>
		/// <param name="polyline">The polyline to be deleted.</param>
		/// <param name="deleteAllPoints">Whether to delete all points of the polyline.</param>
		/// <param name="exceptionalPoints">A list of points that are exceptions from being deleted.</param>
		/// <returns>Whether the polyline was deleted.</returns>
		public bool DeletePolyline(IGCPolyline polyline, bool deleteAllPoints, List<IGCPoint> exceptionalPoints)
		{
			// create a copy of the points list before deleting the polylines from the database.
			List<IGCPoint> list = new List<IGCPoint>();
			for (int i = 0; i < polyline.PointCount; i++)
			{
				list.Add(polyline.GetPoint(i));
			}

			Instance.DeleteJobPolyline(polyline);

			// delete all points which are referenced by the polyline
			if (deleteAllPoints)
			{
				foreach (IGCPoint point in list)
				{
					if (exceptionalPoints != null && exceptionalPoints.Contains(point))
					{
						continue;
					}
					bool onTheOtherLine = false;
					// A shared point is kept if any remaining polyline still uses it. The deleted
					// polyline has already been removed, so it does not count. The inner break
					// leaves only the point loop, and the remaining lines are still scanned.
					foreach (IGCPolyline tempLine in Instance.GetAllPolylines())
					{
						for (int j = 0; j < tempLine.PointCount; j++)
						{
							if (point == tempLine.GetPoint(j))
							{
								onTheOtherLine = true;
								break;
							}
						}
					}

					// check if the point is on the other line.
					if (onTheOtherLine == false)
					{
						Instance.DeletePoint(point);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the point by the specified name.
		/// </summary>
		/// <param name="name">The name of the point.</param>
		/// <returns>The point.</returns>
		public IGCPoint GetPointByName(string name)
		{
            // A null or empty name matches no point and returns null rather than querying the
            // lookup.
            if (string.IsNullOrEmpty(name))
                return null;

			// The match ignores case, so a different capitalisation of an existing name returns
			// the same point.
			return store.LocationIndex.GetData(new CaseInsensitiveName(name)) as IGCPoint;
		}

		/// <summary>
		/// Whether the point is on the line.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="connectedLine">The line that potentially connects to the point.</param>
		/// <returns>Whether the point is on the line.</returns>
		public bool IsPointOnLine(IGCPoint point, ref IGCPolyline connectedLine)
		{
			bool result = false;

			// The first polyline that contains the point is returned through the ref parameter. If
			// none does, connectedLine keeps the value passed in.
			foreach (IGCPolyline line in this.GetPolylines())
			{
				for (int i = 0; i < line.PointCount; i++)
				{
					if (point == line.GetPoint(i))
					{
						result = true;
						connectedLine = line;
						break;
					}
				}
				if (result == true)
					break;
			}

			return result;
		}

		/// <summary>
		/// Whether the point is on the line.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="line">The line that potentially connects to the point.</param>
		/// <returns>Whether the point is on the line.</returns>
		public bool IsPointOnLine(IGCPoint point, IGCPolyline line)
		{
			for (int i = 0; i < line.PointCount; i++)
			{
				// Points are compared by reference, not by name or coordinates.
				if (point == line.GetPoint(i))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Deletes the line point.
		/// </summary>
		/// <param name="point">The line point to be deleted.</param>
		/// <returns>Whether the job polyline was deleted.</returns>
		public bool DeleteLinePoint(IGCPoint point)
		{
            GCJobPolyline lineToDelete = null;
            // Empty extents with the largest count are used to request every polyline. Only job
            // polylines can be edited here, so other kinds are skipped.
            IEnumerable<IGCPolyline> lines = Instance.GetPolylines(new NLExtents(), uint.MaxValue);
            foreach (IGCPolyline polyline in lines)
            {
                GCJobPolyline line = polyline as GCJobPolyline;
                if (line == null)
                {
                    continue;
                }

                // find the line connected to the point which is going to be deleted.
                for (int i = 0; i < line.PointCount; i++)
                {
                    if (line.GetPoint(i) == point)
                    {
                        // in order to avoid problems while editing the line
                        // the line will be deleted along with the point
                        // if the line only has two points
                        if (line.PointCount <= 2)
                        {
                            lineToDelete = line;
                            break;
                        }

                        List<IGCSegment> segments = new List<IGCSegment>();
                        for (int j = 0; j < line.SegmentCount; j++)
                        {
                            IGCSegment sg = line.GetSegment(j);

                            if (sg.Point1 == point)
                            {
                                // skip the segment starting at the deleted point.
                                continue;
                            }
                            else if (sg.Point2 == point)
                            {
                                // If the deleted point ends the final segment, that segment is
                                // dropped with no bridge, so the line's previous point becomes its
                                // new end.
                                if (j == line.SegmentCount - 1)
                                {
                                    // the removed segment is the last segment.
                                    continue;
                                }

                                // bridge the segments on both sides of the deleted point.
                                IGCSegment nextSegment = line.GetSegment(j + 1);
                                // Bridge the neighbouring segments with one new segment from this
                                // segment's start to the next segment's end. For points A-B-C with
                                // B deleted, segments A-B and B-C become A-C. The next segment is
                                // then skipped because its Point1 is the deleted point.
                                IGCSegment replacementSegment = Instance.CreateLineSegment(line, sg.Point1, nextSegment.Point2, false);
                                segments.Add(replacementSegment);
                                continue;
                            }

                            segments.Add(sg);
                        }

                        // remove the all segments
                        line.RemoveAllSegments();
                        // add the remaining segments back to the line.
                        foreach (IGCSegment segment in segments)
                        {
                            line.AddSegment(segment);
                        }

                        IShapeAttributeMap map = Instance.CreateAttributeMap(line);
                        // The first surviving segment defines the line's start, so the stored
                        // first point name must follow it when the original first point was
                        // removed. The line has at least three points here, so at least one
                        // segment survives.
                        map[PolylineAttributes.FirstPointName] = segments[0].Point1.Name;

                        Instance.SetAttributeValues(line, map);
                        Instance.SaveJobPolyline(line, false);

                        // break from the execution.
                        break;
                    }
                }
            }

            // delete the line as it no longer has enough points.
            if (lineToDelete != null)
            {
                Instance.DeleteJobPolyline(lineToDelete);
            }

			// delete the line point
			Instance.DeletePoint(point);

			return true;
		}

		/// <summary>
		/// Gets all the polylines of the database.
		/// </summary>
		/// <returns>A reference to the polyline list.</returns>
		public List<IGCPolyline> GetAllPolylines()
		{
			// This returns the store's own list, so changes made by the caller affect the
			// database's collection.
			return store.Polylines;
        }

        /// <summary>
        /// Gets all the regular polylines of the database.
        /// </summary>
        /// <returns>The regular polyline list.</returns>
        public List<IGCPolyline> GetAllRegularPolylines()
        {
            List<IGCPolyline> result = new List<IGCPolyline>();
            foreach (IGCPolyline line in store.Polylines)
            {
                PolylineType type = line.Type;
                // Only linear polylines count as regular. Road and other kinds are excluded.
                if (type == PolylineType.LinearPolyline)
                {
                    result.Add(line);
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieves all the utility run polylines.
        /// </summary>
        /// <returns>A list of utility run polylines.</returns>
        public List<IGCUtilityRunPolyline> GetAllUtilityRunPolylines()
        {
            return this.InspectionDataManager.RunPolylines.ToList();
        }

        /// <summary>
        /// Retrieves all the utility line polylines.
        /// </summary>
        /// <returns>A list of utility line polylines.</returns>
        public List<IGCUtilityLinePolyline> GetAllCheckablePolylines()
        {
            return this.InspectionDataManager.UtilityPolylines.ToList();
        }

        /// <summary>
        /// Retrieves all the utility node points.
        /// </summary>
        /// <returns>The utility node points.</returns>
        public IEnumerable<IGCUtilityNodePoint> GetAllCheckablePoints()
        {
            return this.InspectionDataManager.UtilityNodes;
        }

        /// <summary>
        /// Get all the road polylines of the database.
        /// </summary>
        /// <returns>The road polyline list.</returns>
        public List<IGCPolyline> GetAllRoadPolylines()
        {
            List<IGCPolyline> result = new List<IGCPolyline>();
            foreach (IGCPolyline line in store.Polylines)
            {
                PolylineType type = line.Type;
                // Only vertical road polylines are returned.
                if (type == PolylineType.VerticalRoadPolyline)
                {
                    result.Add(line);
                }
            }

            return result;
        }
    }
}

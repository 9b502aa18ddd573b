/*
 * Holds nested helpers of the shape-object database: the lookup and removal half of a two-way
 * key-to-values map, a case-insensitive name key, and the in-memory store for points and
 * polylines. AddPoint filters inspection points by guid and GPS time and entity points by whether
 * their location changed under the same name, then calls RegisterPoint, appends to AllPoints and
 * hands utility nodes to the database's InspectionDataManager. AddPolyline stamps each polyline
 * with the store's current LoadTimePoint and routes job, utility run and utility line polylines.
 * LoadDemoData fills the store with random points and one-segment lines inside given extents.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Brimeto.Notelib;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Device;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Resources.Base;
using Brimeto.SCS900.Log;

using Brimeto.SCS900.Driver.GpsCore;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {

        #region MultiValue Dictionary
        partial class BidirectionalMultiMap<TKey, TValue>
        {
            /// <summary>
            /// Finds the owning key through the reverse map, then takes the value out of that key's
            /// list. It returns false when the value is unknown or its key has no list. A list
            /// emptied this way stays under its key, so HasKey still answers true.
            /// </summary>
            public bool Remove(TValue value)
            {
                if (!keyByValue.ContainsKey(value))
                    return false;

                TKey key = keyByValue[value];
                if (!forwardMap.ContainsKey(key))
                    return false;

                List<TValue> values = forwardMap[key];
                bool removed = values.Remove(value);
                if (removed)
                {
                    // since we found the value in forward list, then it should 
                    // also be valid value in reverse list, so no need for check
                    keyByValue.Remove(value);
                }

                return removed;
            }

            public bool HasKey(TKey key)
            {
                return forwardMap.ContainsKey(key);
            }

            public bool HasValue(TValue value)
            {
                return keyByValue.ContainsKey(value);
            }

            /// <summary>
            /// An unknown key counts as 0 rather than throwing.
            /// </summary>
            public int CountOf(TKey key)
            {
                if (!forwardMap.ContainsKey(key))
                    return 0;

                return forwardMap[key].Count;
            }

            /// <summary>
            /// Lazy iterator: an unknown key yields nothing. Because it walks the live list,
            /// changing that key's list during enumeration makes List's enumerator throw.
            /// </summary>
            public IEnumerable<TValue> GetValues(TKey key)
            {
                if (forwardMap.ContainsKey(key))
                {
                    List<TValue> valueList = forwardMap[key];

                    foreach (TValue value in valueList)
                    {
                        yield return value;
                    }
                }
            }

            /// <summary>
            /// Returns the most recently added value for the key, or default(TValue) for an unknown
            /// key. A key whose list was emptied by Remove gives index -1, which List rejects with
            /// ArgumentOutOfRangeException.
            /// </summary>
            public TValue GetLast(TKey key)
            {
                if (forwardMap.ContainsKey(key))
                {
                    List<TValue> valueList = forwardMap[key];
                    return valueList[valueList.Count - 1];
                }

                return default(TValue);
            }

            /// <summary>
            /// Both maps are cleared together so neither keeps entries the other has dropped.
            /// </summary>
            public void Clear()
            {
                forwardMap.Clear();
                keyByValue.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Sort key for LocationIndex: names differing only in letter case, such as "P1" and "p1",
        /// compare as equal.
        /// </summary>
        internal class CaseInsensitiveName : IComparable
        {
            private string name = null;

            public CaseInsensitiveName(string name) { this.name = name; }

            /// <summary>
            /// obj is assumed to be a CaseInsensitiveName; any other type leaves target null and
            /// the comparison throws.
            /// </summary>
            public int CompareTo(object obj)
            {
                CaseInsensitiveName target = obj as CaseInsensitiveName;
                return string.Compare(name, target.name, true);
            }
        }

        internal partial class ShapeObjectStore : IShapeObjectStore
        {
            /// <summary>
            /// Overwritten by each GCJobPoint passed to AddPoint, so it holds the latest one.
            /// </summary>
            public GCJobPoint JobPoint;
            /// <summary>
            /// Set by AddPolyline only for job polylines whose data group is Temporary; the latest
            /// such polyline wins.
            /// </summary>
            public GCJobPolyline JobPolyline;
            /// <summary>
            /// AddPolyline copies the value current at add time onto each polyline, so it must be
            /// set before the polylines it should mark are added.
            /// </summary>
            public int LoadTimePoint
            {
                get { return loadTimePoint; }
                set { loadTimePoint = value; }
            }

            public List<IGCPoint> AllPoints = new List<IGCPoint> ();
            /// <summary>
            /// Holds the active point for each inspection guid; a newer point or a reinspection
            /// replaces it.
            /// </summary>
            public SortedList<Guid,IGCInspectionPoint> InspectionPoints = new SortedList<Guid,IGCInspectionPoint> ();
            public List<IGCPolyline> Polylines = new List<IGCPolyline>();
	    	public List<IGCPoint> CachedPoints = new List<IGCPoint>();
            public List<IGCPoint> PendingPoints = new List<IGCPoint>();
            /// <summary>
            /// Looked up by IsLocationChanged with a CaseInsensitiveName key built from the point
            /// name.
            /// </summary>
            public NLSortedDictionary LocationIndex = new NLSortedDictionary();
            public List<IGCInspectionPoint> InspectionPointList = new List<IGCInspectionPoint>();
            public List<GCJobPolyline> JobPolylineList = new List<GCJobPolyline>();
            public List<IGCPoint> ExtraPoints = new List<IGCPoint>();
            public List<IGCPoint> LocatedPoints = new List<IGCPoint>();
            public List<IGCPoint> DuplicatePoints = new List<IGCPoint>();

            private readonly SCS900ShapeObjectDB database;
            private int loadTimePoint = 0;

            public ShapeObjectStore(SCS900ShapeObjectDB db)
            {
                database = db;
            }

            public void AddPoint(IGCPoint point)
            {
                IGCInspectionPoint inspectionPoint = point as IGCInspectionPoint;
                if (inspectionPoint != null)
                {
                    // A rejected inspection returns before RegisterPoint, so it never reaches
                    // AllPoints.
                    if (!RegisterInspection(inspectionPoint))
                        return;
                }
                else if (point is IGCEntityPoint)
                {
                    if (!IsLocationChanged(point as IGCEntityPoint))
                        return;
                }

                // A false result from RegisterPoint keeps the point out of AllPoints and skips the
                // job and utility handling below.
                if (!RegisterPoint(point, true))
                    return;

                AllPoints.Add(point);

                if (point is GCJobPoint)
                {
                    JobPoint = point as GCJobPoint;
                }
                else if (point is IGCUtilityNodePoint)
                {
                    database.InspectionDataManager.AddUtilityNode((point as IGCUtilityNodePoint));
                }
            }                      

            // Start GCInspection
            private bool RegisterInspection(IGCInspectionPoint inspectionPoint)
            {
                // Points not flagged as inspections pass straight through with true.
                if (inspectionPoint.IsInspectionPoint == true)
                {
                    if (inspectionPoint.InspectionGuid != Guid.Empty)
                    {
                        if (InspectionPoints.ContainsKey(inspectionPoint.InspectionGuid) == true)
                        {
                            // get the active point
                            IGCInspectionPoint existingInspectionPoint = InspectionPoints[inspectionPoint.InspectionGuid];
                            // Example: stored GpsTime 100, new 120, so the old point is removed
                            // and the new one stored. New 90 or an equal 100 is rejected unless it
                            // is a reinspection.
                            if (inspectionPoint.GpsTime > existingInspectionPoint.GpsTime || inspectionPoint.IsReinspection)
                            {
                                // old point time stamp or new point is reinspection
                                RemovePoint(existingInspectionPoint);
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // add the new point
                        InspectionPoints[inspectionPoint.InspectionGuid] = inspectionPoint;
                    }

                    // Runs even when the point's own guid is empty, so a point can retire an
                    // overridden inspection without registering itself.
                    if (inspectionPoint.OverriddenInspectionGuid != Guid.Empty)
                    {
                        Guid guidToRemove = inspectionPoint.OverriddenInspectionGuid;
                        if (InspectionPoints.ContainsKey(guidToRemove))
                        {
                            // remove overridden point
                            IGCInspectionPoint existing = InspectionPoints[guidToRemove];
                            RemovePoint(existing);
                            // The overridden entry is deleted outright, whereas the replacement
                            // branch above overwrites the slot with the new point.
                            InspectionPoints.Remove(guidToRemove); 
                        }
                    }
                }

                return true;
            }

            private bool IsLocationChanged(IGCEntityPoint point)
            {
                // The stored entry must be an IGCPoint that also implements INLPointLocation for
                // the casts below.
                IGCPoint existingWithSameName = LocationIndex.GetData(new CaseInsensitiveName(((IGCPoint)point).Name)) as IGCPoint;

                if (existingWithSameName != null)
                {
                    // same point, throw away
                    if (((INLPointLocation)existingWithSameName).Location.Equals(((INLPointLocation)point).Location))
                        return false;
                }

                return true;
            }
            // End GCInspection

            public IGCPoint LastPoint()
            {
                // Returns null for an empty store.
                if (AllPoints.Count>0)
                    return AllPoints[AllPoints.Count - 1];
                return null;
            }

            public void AddPolyline(IGCPolyline polyline)
            {
                Polylines.Add(polyline);

                polyline.LoadTimePoint = loadTimePoint;

                GCJobPolyline jobPolyline = polyline as GCJobPolyline;
                if (jobPolyline != null)
                {
                    JobPolylineList.Add(jobPolyline);

                    // The nullable cast yields null when the attribute is missing or of another
                    // type, and null never equals Temporary, so JobPolyline stays unchanged.
                    if ((jobPolyline[PolylineAttributes.DataGroup] as jobDataGroup?) == jobDataGroup.Temporary)
                    {
                        JobPolyline = jobPolyline;
                    }
                }
                else if (polyline is IGCUtilityRunPolyline)
                {
                    // Utility polylines are routed only when the polyline is not a GCJobPolyline,
                    // because that check comes first.
                    database.InspectionDataManager.AddRunPolyline(polyline as IGCUtilityRunPolyline);
                }
                else if (polyline is IGCUtilityLinePolyline)
                {
                    database.InspectionDataManager.AddUtilityPolyline(polyline as IGCUtilityLinePolyline);
                }
            }

           /// <summary>
           /// Points are appended straight to AllPoints, skipping AddPoint's filters and
           /// RegisterPoint, while lines go through AddPolyline and get the current LoadTimePoint.
           /// </summary>
           public void LoadDemoData(int nPoint, int nLines, NLExtents extents)
            {
                Random r = new Random();

                int i;
                int left = (int)(extents.Left);
                int right = (int)(extents.Right);
                int bottom = (int)(extents.Bottom);
                int top = (int)(extents.Top);

                // random positions for the points
                for (i = 0; i < nPoint; i++)
                {
                    // Extents are truncated to int and Random.Next excludes its upper bound: Left
                    // 0.9, Right 10.7 gives x from 0 to 9. Right below Left makes Next throw
                    // ArgumentOutOfRangeException.
                    int x = r.Next(left, right);
                    int y = r.Next(bottom, top);

                    // Each demo point is named by its loop index, "0", "1" and so on.
                    AllPoints.Add(new LocationPoint(
                        new NLLocation(x, y),
                        i.ToString()));
                }

                // bunch of lines between the points
                for (i = 0; i < nLines; i++)
                {
                    int x = r.Next(left, right);
                    int y = r.Next(bottom, top);
                    int x1 = r.Next(left, right);
                    int y1 = r.Next(bottom, top);

                    // Each demo line is a single segment between two independent random positions,
                    // not between generated points.
                    SCS900Polyline poly = new SCS900Polyline();
                    NLLineSegment seg = new NLLineSegment(
                        new NLLocation(x, y),
                        new NLLocation(x1, y1),
                        false, 0, 0);
                    poly.AddSegment(seg);

                    AddPolyline(poly);
                }
            }
        }
    }
}

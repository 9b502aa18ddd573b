/*
 * Keeps the store's name index and its lists in step. RegisterPoint is the gate for ordinary,
 * stakeout and control points: it decides whether a named point enters LocationIndex, and the
 * caller's list is filled only when it returns true. IndexPointByName and UnindexPointByName
 * change the index directly and skip that gate. RemovePoint and RemovePolyline take objects back
 * out of the store's lists. A Json.NET converter writes NLSmartString values as plain text and is
 * never used for reading.
 */
using System;
using Newtonsoft.Json;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {
        internal partial class ShapeObjectStore : IShapeObjectStore
        {
            /// <summary>
            /// Only Polylines, JobPolylineList and the JobPolyline field are updated; clearing
            /// JobPolyline when it is the removed object keeps it from pointing at a polyline the
            /// store no longer lists.
            /// </summary>
            public void RemovePolyline(IGCPolyline polyline)
            {
                Polylines.Remove(polyline);
                if (polyline == JobPolyline)
                    JobPolyline = null;
                if (polyline is GCJobPolyline)
                    JobPolylineList.Remove(polyline as GCJobPolyline);
            }

            public void AddStakeoutPoint(IGCPoint point)
            {
                // Stakeout points pass allowEmptyName false, so an empty name is rejected;
                // accepted points go to PendingPoints, not AllPoints.
                if (!RegisterPoint(point, false))
                {
                    return;
                }
                PendingPoints.Add(point);
            }

            public void AddControlPoint(IGCPoint point)
            {
                // Uses the same gate as stakeout points; accepted control points go to
                // CachedPoints instead.
                if (!RegisterPoint(point, false))
                {
                    return;
                }
                CachedPoints.Add(point);
            }

            /// <summary>
            /// Returns true only after the point has been stamped with LoadTimePoint and added to
            /// LocationIndex. A null name always rejects. An empty name skips the clash check
            /// entirely, because the clash test requires a name length above zero.
            /// </summary>
            private bool RegisterPoint(IGCPoint point, bool allowEmptyName)
            {
                IGCPoint existing = null;
                string name = point[PointAttributes.Name] as string;
                if (null == name)
                    return false;
                if (!allowEmptyName && 0 == name.Length)
                    return false;
                var key = new CaseInsensitiveName(name);
                // On a name clash (case-insensitive), a point with no owner document, or one owned
                // by a ReferenceDocument, falls through and is still indexed.
                if (name.Length > 0 && null != LocationIndex.GetData(key))
                {
                    if (null != point.OwnerDocument
                        && ((IGCDocument)point.OwnerDocument).DocumentType == GCDocumentType.HiddenPointsDocument)
                    {
                        existing = LocationIndex.GetData(new CaseInsensitiveName(name)) as IGCPoint;
                        // A hidden-points document point is never indexed. At the same location as
                        // the indexed point, it is recorded in LocatedPoints, unless that location
                        // is already listed there, in which case the existing point goes to
                        // DuplicatePoints. Example: the first hidden "P1" at (10,20) lands in
                        // LocatedPoints; a second one finds (10,20) there and adds the indexed
                        // "P1" to DuplicatePoints.
                        if (((INLPointLocation)point).Location.IsEqual(((INLPointLocation)existing).Location))
                        {
                            var isNewLocation = true;
                            foreach (IGCPoint located in LocatedPoints)
                            {
                                if (((INLPointLocation)existing).Location.IsEqual(((INLPointLocation)located).Location))
                                {
                                    isNewLocation = false;
                                    DuplicatePoints.Add(existing);
                                    break;
                                }
                            }
                            if (isNewLocation)
                            {
                                LocatedPoints.Add(point);
                            }
                            return false;
                        }
                        // A hidden point with a clashing name at a different location is only kept
                        // in ExtraPoints.
                        ExtraPoints.Add(point);
                        return false;
                    }
                    // Any other owner document type with a clashing name is rejected into
                    // ExtraPoints.
                    if (null != point.OwnerDocument
                        && ((IGCDocument)point.OwnerDocument).DocumentType != GCDocumentType.ReferenceDocument)
                    {
                        ExtraPoints.Add(point);
                        return false;
                    }
                }
                point.LoadTimePoint = LoadTimePoint;
                LocationIndex.Add(key, point);
                return true;
            }

            /// <summary>
            /// Indexes a point without stamping LoadTimePoint and never replaces an existing entry,
            /// so the first point indexed under a name wins; null and empty names are ignored.
            /// </summary>
            public void IndexPointByName(IGCPoint point)
            {
                string name = point[PointAttributes.Name] as string;
                if (null == name)
                    return;
                if (0 == name.Length)
                    return;
                var key = new CaseInsensitiveName(name);
                if (null == LocationIndex.GetData(key))
                {
                    LocationIndex.Add(key, point);
                }
            }

            public void UnindexPointByName(IGCPoint point)
            {
                var name = point[PointAttributes.Name];
                if (null == name)
                    return;
                // Removes the entry for this name whichever point it holds, unlike RemovePoint,
                // which checks identity first.
                LocationIndex.Remove(new CaseInsensitiveName(name as string));
            }

            /// <summary>
            /// List.Remove just returns false for a point a list does not hold, so a point can be
            /// removed from every list at once whatever path added it.
            /// </summary>
            public void RemovePoint(IGCPoint point)
            {
                AllPoints.Remove(point);
                PendingPoints.Remove(point);
                CachedPoints.Remove(point);
                ExtraPoints.Remove(point);
                var name = point[PointAttributes.Name];
                // The index entry is dropped only when it refers to this exact object, so removing
                // a same-named point kept in ExtraPoints leaves the indexed one findable.
                if (name != null && LocationIndex.GetData(new CaseInsensitiveName(name as string)) == point)
                {
                    LocationIndex.Remove(new CaseInsensitiveName(name as string));
                }
            }
        }

        private class NLSmartStringJsonConverter : JsonConverter
        {
            public NLSmartStringJsonConverter()
            {
            }

            /// <summary>
            /// Writes the value's US English form as a plain JSON string rather than serializing
            /// the object's members.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var smartString = value as NLSmartString;
                serializer.Serialize(writer, smartString.ToUSEnglish());
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotImplementedException(StringXorCodec.ApplyXor("", 59125));
            }

            /// <summary>
            /// Returning false tells Json.NET not to use this converter when reading, so ReadJson
            /// is not reached through deserialization.
            /// </summary>
            public override bool CanRead
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Accepts NLSmartString and any type derived from it.
            /// </summary>
            public override bool CanConvert(Type objectType)
            {
                return typeof(NLSmartString).IsAssignableFrom(objectType);
            }
        }
    }
}

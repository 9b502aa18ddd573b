/*
 * Lazily enumerates survey points that fall inside given extents, optionally narrowed by a bit
 * mask of point kinds. The first overload walks AllPoints and applies only the spatial test. The
 * second walks StoredPoints and applies the spatial test first. It then matches the mask bits
 * against each point's stored data group, and finally against its runtime type. Both are iterator
 * methods, so no filtering runs until the caller enumerates the result.
 */
using System.Collections;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement.Transform;
using Brimeto.SCS900.Data.DB;
using Brimeto.SCS900.Data.DB.VertexTable;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.JobData.DB;
using Brimeto.SCS900.Data.DxfData;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Exception;
using Brimeto.TSV900.Library;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    using Extents = System.Collections.Generic.Dictionary<string, Notelib.NLExtents>;

    /// <summary>
    /// This class represents the Shape Database.  No direct actions are to be taken on this class.  All actions are handled
    /// by the ShapeManager class.
    /// </summary>
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {
        #region Public Enumerators
        /// <summary>
        /// IEnumeration of points without a dxf flag.
        /// </summary>
        /// <param name="ObjBounds">NLExtents used for spatial querying</param>
        public IEnumerable<IGCPoint> GetEnumerator(NLExtents ObjBounds)
        {
            // Reads AllPoints, whereas the flag-based overload reads StoredPoints, so the two
            // overloads can return different sets.
            foreach (IGCPoint ptObj in AllPoints)
            {
                // Empty extents switch the spatial filter off, so every point passes; otherwise
                // the point's location is tested against the extents with a tolerance argument of
                // 1.0.
                if ((!ObjBounds.IsEmpty()) && 
                    (!ObjBounds.IsPointWithinExtents(ptObj.Location, 1.0)))
                    continue;

                // Because this is a yield return, the collection is read during enumeration, not
                // when the method is called.
                yield return ptObj;
            }
        }

        /// <summary>
        /// IEnumeration of points based on a Dxf flag.
        /// </summary>
        /// <param name="iObjSubType">Flag indicating the type of point to be enumerated.</param>
        /// <param name="ObjBounds">NLExtents used for spatial querying</param>
        public IEnumerable<IGCPoint> GetEnumerator(uint iObjSubType, NLExtents ObjBounds)
        {
            foreach (IGCPoint pt in StoredPoints)
            {
                if ((!ObjBounds.IsEmpty()) && (!ObjBounds.IsPointWithinExtents(pt.Location, 1.0)))
                    continue;

                // uint.MaxValue has every bit set and is handled as "all kinds", returning each
                // in-extents point without reading its data group or type.
                if (iObjSubType == uint.MaxValue)
                {
                    yield return pt;
                    continue;
                }

                // The data group attribute is read only when at least one bit from the
                // point-object group of the mask is set.
                if ((iObjSubType & (uint)DxfShapeObjectTypes.DxfPointObjTypes) > 0)
                {
                    // A missing DataGroup attribute leaves the group as zero, and the comparisons
                    // below are made against that value.
                    jobDataGroup ptDataGrp = (jobDataGroup)0;
                    object objDataGrp = ((IGCShapeObject)pt)[PointAttributes.DataGroup];
                    if (objDataGrp != null)
                        ptDataGrp = (jobDataGroup)objDataGrp;

                    // Each mask bit pairs with exactly one data group, and continue ensures a
                    // point is yielded at most once. For example, with the mask
                    // GridStakeout|FenceMarker and a point in GRP_FENCEMARKER_POINT, this test
                    // fails and the fence-marker test yields it.
                    if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_GridStakeout) > 0) && (ptDataGrp == jobDataGroup.GRP_STAKEABLE_POINT))
                    {
                        yield return pt;
                        continue;
                    }

                    if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_TargetStakeout) > 0) && (ptDataGrp == jobDataGroup.GRP_STAKEPOINT_TARGET))
                    {
                        yield return pt;
                        continue;
                    }

                    if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_TSS3Stakeout) > 0) && (ptDataGrp == jobDataGroup.GRP_TSS3_STAKEOUT))
                    {
                        yield return pt;
                        continue;
                    }

                    if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_LOCALGRIDStakeout) > 0) && (ptDataGrp == jobDataGroup.GRP_LOCALGRID_PICKUP))
                    {
                        yield return pt;
                        continue;
                    }

                    if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_ArbitraryPoint) > 0) && (ptDataGrp == jobDataGroup.GRP_GENERAL_SURVEY_POINT))
                    {
                        yield return pt;
                        continue;
                    }

                    if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_TSS2Stakeout) > 0) && (ptDataGrp == jobDataGroup.GRP_TSS2_STAKEOUT_POINT))
                    {
                        yield return pt;
                        continue;
                    }

                    if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_FenceMarker) > 0) && (ptDataGrp == jobDataGroup.GRP_FENCEMARKER_POINT))
                    {
                        yield return pt;
                        continue;
                    }
                }

                // Also reached when point-type bits were set but no group matched, so a stakeout
                // marker point can still qualify by its type.
                if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_GridStakeoutMarkers) > 0) &&
                    (pt is DxfStakeoutShapePoint))
                {
                    yield return pt;
                    continue;
                }

                // The DxfType_Null bit selects points whose runtime type implements
                // IGCUtilityNodePoint; points matching no test are skipped.
                if (((iObjSubType & (uint)DxfShapeObjectTypes.DxfType_Null) > 0) &&
                    (pt is IGCUtilityNodePoint))
                {
                    yield return pt;
                    continue;
                }
            }
        }
        #endregion
    }
}

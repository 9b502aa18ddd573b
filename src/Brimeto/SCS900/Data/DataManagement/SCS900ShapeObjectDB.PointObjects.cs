/*
 * Enumerates the store's cached, pending and full point collections in that order and yields each
 * point that passes an extents test and a content bit mask. Each collection is checked against its
 * own set of mask bits. An empty bounds turns off the spatial test, and a mask of uint.MaxValue
 * accepts every point within bounds. As an iterator, nothing is read until the result is
 * enumerated, and no de-duplication is done across collections.
 */
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DxfData;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class SCS900ShapeObjectDB :IShapeObjectDB
    {
        public IEnumerable<IGCPoint> GetPointObjects(NLExtents bounds, uint contentMask)
        {
            foreach (var point in store.CachedPoints)
            {
                // Points outside a non-empty extents, tested with the tolerance argument 1, are
                // skipped before any mask bit is looked at.
                if (!bounds.IsEmpty() && !bounds.IsPointWithinExtents(point.Location, 1d)) continue;

                if (contentMask == uint.MaxValue)
                {
                    yield return point; continue;
                }

                // 385 is 1|128|256, the union of the bits tested next, so a mask without any of
                // them drops every cached point here.
                if ((contentMask & 385u) == 0U) continue;
                // Bits are tried in order and the first match yields and continues, so a point
                // matching several bits is still returned once.
                if (((contentMask & 128u) != 0U) && point.Location.Is1d()) { yield return point; continue; }
                if (((contentMask & 1u) != 0U) && point.Location.IsValid()) { yield return point; continue; }
                if (((contentMask & 256u) != 0U) && point.Location.Is3d()) { yield return point; continue; }

                if ((contentMask & 384u) != 384u)
                {
                    continue;
                }

                if (!point.Location.Is1d() && !point.Location.Is3d()) continue;
                yield return point;
            }
            foreach (var point in store.PendingPoints)
            {
                if (!bounds.IsEmpty() && !bounds.IsPointWithinExtents(point.Location, 1d)) continue;

                if (contentMask == uint.MaxValue)
                {
                    yield return point; continue;
                }

                // Bit 2 accepts any pending point; without it, only StakeoutShapePoint instances
                // pass, and only when bit 32768 is set.
                if ((contentMask & 2u) != 0U) { yield return point; continue; }
                if ((contentMask & 32768u) == 0U) continue;
                if (!(point is StakeoutShapePoint)) continue;
                yield return point;
            }
            foreach (var point in store.AllPoints)
            {
                if (!bounds.IsEmpty() && !bounds.IsPointWithinExtents(point.Location, 1d)) continue;

                if (contentMask == uint.MaxValue)
                {
                    yield return point; continue;
                }

                // 7288 includes the bits 8, 16, 32, 64, 1024 and 2048 tested inside, so the
                // attribute lookup is skipped when none of them is set.
                if ((contentMask & 7288u) != 0U)
                {
                    object dataGroupValue = ((IGCShapeObject)point)[PointAttributes.DataGroup];
                    // A missing DataGroup attribute leaves the enum's zero default, which equals
                    // none of the groups compared below.
                    jobDataGroup dataGroup = default(jobDataGroup);
                    if (dataGroupValue != null)
                    {
                        dataGroup = (jobDataGroup)dataGroupValue;
                    }

                    if (((contentMask & 8u) != 0U) && dataGroup == (jobDataGroup)1) { yield return point; continue; }
                    if (((contentMask & 16u) != 0U) && dataGroup == (jobDataGroup)2) { yield return point; continue; }
                    if (((contentMask & 32u) != 0U) && dataGroup == (jobDataGroup)6) { yield return point; continue; }
                    if (((contentMask & 2048u) != 0U) && dataGroup == (jobDataGroup)11) { yield return point; continue; }
                    if (((contentMask & 1024u) != 0U) && dataGroup == (jobDataGroup)8) { yield return point; continue; }
                    if (((contentMask & 64u) != 0U) && dataGroup == (jobDataGroup)7) { yield return point; continue; }
                }

                // Points no group test accepted fall through to the type checks: bit 4 for
                // DxfStakeoutShapePoint, then bit 8192 for IGCUtilityNodePoint.
                if (((contentMask & 4u) != 0U) && point is DxfStakeoutShapePoint)
                { yield return point; continue; }
                if ((contentMask & 8192u) == 0U) continue;
                if (!(point is IGCUtilityNodePoint)) continue;
                yield return point;
            }
        }
    }
}

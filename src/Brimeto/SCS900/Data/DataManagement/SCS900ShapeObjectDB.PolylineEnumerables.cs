namespace Brimeto.SCS900.Data.DataManagement
{
  using System.Collections.Generic;

  using Brimeto.SCS900.Base;
  using Brimeto.SCS900.Framework.Data;

	public partial class SCS900ShapeObjectDB : IShapeObjectDB
	{
		/// <summary>
		/// Gets an enumerator of all Polylines in the database.
		/// </summary>
		IEnumerable<IGCPolyline> IShapeObjectDB.Polylines
		{
			get
			{
                // Deferred: the stored polylines are read as the caller enumerates, not when the
                // property is read.
                foreach (IGCPolyline polyline in this.StoredPolylines)
                {
                    yield return polyline;
                }
			}
        }

        /// <summary>
        /// Gets an enumerator of all Polylines within geographic extents.
        /// </summary>
        /// <param name="extents">A Notelib Extents struct that specifies the geographic extents to filter the polylines by.</param>
        IEnumerable<IGCPolyline> IShapeObjectDB.PolylinesInExtents(Notelib.NLExtents extents)
		{
			foreach (IGCPolyline pl in this.StoredPolylines)
			{
				if(extents.IsEmpty() || extents.IsBoxInView(pl.ConvertToPolySeg().GetExtents()))
				{
            yield return pl;
				}
			}
		}

        /// <summary>
        /// Gets an enumerator of all Polylines within geographic extents filtered by data group.
        /// </summary>
        /// <param name="extents">A Notelib Extents struct that specifies the geographic extents to filter the polylines by.</param>
        /// <param name="dataGroupMask">An unsigned int that indicates the data groups to include.</param>
        IEnumerable<IGCPolyline> IShapeObjectDB.PolylinesInFilter(Notelib.NLExtents extents, uint dataGroupMask)
    {
            foreach (IGCPolyline polyline in this.StoredPolylines)
            {
            // An empty extents value disables the area test, so every stored polyline goes on to
            // the mask checks.
            if (!extents.IsEmpty() && !extents.IsBoxInView(polyline.ConvertToPolySeg().GetExtents()))
            {
              continue;
            }

            // All data groups
            if (dataGroupMask == uint.MaxValue)
            {
              yield return polyline;
              continue;
            }

            // Every polyline that reaches this point must implement IGCShapeObject, or the cast
            // throws when the caller enumerates.
            IGCShapeObject ogShapeObjPoly = (IGCShapeObject)polyline;
            object polyDataGroup = ogShapeObjPoly[PolylineAttributes.DataGroup];
            // A polyline with no DataGroup attribute counts as Unset, so it matches none of the
            // mask bits below and is only returned when the mask is uint.MaxValue.
            jobDataGroup polyJobDataGroup = jobDataGroup.Unset;
            if (polyDataGroup != null)
            {
              polyJobDataGroup = (jobDataGroup)polyDataGroup;
            }

            // Include boundaries
            if (((dataGroupMask & 8u) != 0) && (polyJobDataGroup == jobDataGroup.Boundary))
            {
              yield return polyline;
              continue;
            }

            // Include ai horns
            if (((dataGroupMask & 4u) != 0) && (polyJobDataGroup == jobDataGroup.AIHorn))
            {
              yield return polyline;
              continue;
            }

            // Include treelines
            if (((dataGroupMask & 2u) != 0) && (polyJobDataGroup == jobDataGroup.TreeLine))
            {
              yield return polyline;
              continue;
            }

            // Include trails
            if (((dataGroupMask & 1u) != 0) && (polyJobDataGroup == jobDataGroup.Trail))
            {
              yield return polyline;
            }
          }
		}
	}
}

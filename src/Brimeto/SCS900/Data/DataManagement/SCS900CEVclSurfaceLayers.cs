/*
 * Forwards a merge-surface layer set to VclIpcAPI, so a caller can create the layers, feed a
 * measured surface with vertices and breaklines, read back its triangles and close it. The
 * instance keeps no state of its own, and nothing here checks the order of calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.SCS900.Data.VclData;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900CEVclSurfaceLayers : Brimeto.SCS900.Framework.Data.IVclMergeSurfaceLayers
    {
        public SCS900CEVclSurfaceLayers()
        {
        }

        public void CreateLayers()
        {
            VclIpcAPI.MergeSurfaceLayersCreate();
        }

        /// <summary>
        /// Only an SCS900Polyline is used; any other IGCPolyline, or null, is silently ignored.
        /// Each pair of consecutive nodes becomes one breakline, and the results of these add calls
        /// are discarded.
        /// </summary>
        public void MeasuredSurfaceSetBoundary(Brimeto.SCS900.Framework.Data.IGCPolyline boundary)
        {
            Framework.Data.SCS900Polyline line = boundary as Framework.Data.SCS900Polyline;
            if (line != null)
            {
                NLLocation first = null;
                NLLocation prev = null;

                foreach (NLLocation node in line.GetNodes())
                {
                    if (first == null)
                        first = node;
                    if (prev != null)
                        VclIpcAPI.MergeSurfaceLayerAddBreakline(prev.x, prev.y, prev.z, node.x, node.y, node.z);
                    prev = node;
                }
                // The closing edge from the last node back to the first is added only when
                // prev.Inverse(first) is at least 0.0001, and never for an empty polyline, where
                // prev stays null.
                if (prev != null && prev.Inverse(first) >= 0.0001)
                {
                    VclIpcAPI.MergeSurfaceLayerAddBreakline(prev.x, prev.y, prev.z, first.x, first.y, first.z);
                }
            }
        }

        public void MeasuredSurfaceStartPopulate()
        {
            VclIpcAPI.MergeSurfaceLayersStartPopulate();
        }

        public void MeasuredSurfaceFinishPopulate()
        {
            VclIpcAPI.MergeSurfaceLayersFinishPopulate();
        }

        public bool MeasuredSurfaceAddVertex(double x, double y, double z)
        {
            return VclIpcAPI.MergeSurfaceLayerAddVertex(x, y, z);
        }

        public bool MeasuredSurfaceAddBreakLine(double x, double y, double z, double x1, double y1, double z1)
        {
            return VclIpcAPI.MergeSurfaceLayerAddBreakline(x, y, z, x1, y1, z1);
        }

        /// <summary>
        /// Triangles are yielded lazily, with the count read once before the first one is fetched.
        /// An index whose fetch returns false, or does not give exactly 9 values, is skipped.
        /// </summary>
        public IEnumerable<Brimeto.SCS900.Framework.Data.VclSurfaceTriangle> MeasuredSurfaceGetTriangles()
        {
            int count = 0;
            int num = 0;
            VclIpcAPI.MergeSurfaceLayersGetTriangleCount(out count);
            double[] i;
            while (num < count)
            {
                // This array is replaced by the out parameter.
                i = new double[1];
                if (VclIpcAPI.MergeSurfaceLayersGetTriangle(num, out i) == true && i.Count() == 9)
                {
                    Brimeto.SCS900.Framework.Data.VclSurfaceTriangle t = new Framework.Data.VclSurfaceTriangle();
                    // The nine values are read as three x, y, z triples, one for each vertex in
                    // turn.
                    t.v1 = new NLLocation(i[0], i[1], i[2]);
                    t.v2 = new NLLocation(i[3], i[4], i[5]);
                    t.v3 = new NLLocation(i[6], i[7], i[8]);
                    yield return t;
                }
                num++;
            }
        }

        public void Close()
        {
            VclIpcAPI.MergeSurfaceLayersClose();
        }
    }
}

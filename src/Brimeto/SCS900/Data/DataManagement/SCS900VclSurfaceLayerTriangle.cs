/*
 * Holds one surface triangle's vertex ids, vertex locations and neighbour ids as arrays.
 */
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public struct SCS900VclSurfaceLayerTriangle
    {
        public uint[] VerticeIds;
        public NLLocation[] Vertices;
        public uint[] NeighBourIds;
    }

}

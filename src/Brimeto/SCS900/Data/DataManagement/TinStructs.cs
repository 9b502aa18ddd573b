/*
 * Plain value structs for a triangulated surface. A triangle refers to its three vertices and
 * three neighbours by UInt32 index, and a seed point ties a north and east position to a triangle
 * index. Vertices, lines and geometric triangles instead carry north, east and elevation values
 * directly.
 */
using System;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.GIS;

namespace Brimeto.SCS900.Data.DataManagement
{
    public struct TIN_TRIANGLE
    {
        public UInt32 vertices1;
        public UInt32 vertices2;
        public UInt32 vertices3;
        public UInt32 neighbors1;
        public UInt32 neighbors2;
        public UInt32 neighbors3;
    }

    public struct TIN_SEEDPOINT
    {
        public double north;
        public double east;
        public UInt32 triangleIndex;
    }

    public struct TIN_VERTEX
    {
        public double north;
        public double east;
        public double elev;
    }

    public struct TIN_LINE
    {
        public TIN_VERTEX start;
        public TIN_VERTEX end;
    }

    public struct TIN_GEOMTRIANGLE
    {
        public TIN_VERTEX v1;
        public TIN_VERTEX v2;
        public TIN_VERTEX v3;
    }

}

/*
 * Finds where a horizontal contour plane at elevation c crosses a triangle of three 3D locations
 * and returns that crossing as a two-point ContourLine. The constructor caches the triangle's
 * lowest and highest z. AddContourPts uses those values to reject triangles the plane misses. It
 * then walks edges 0-1, 1-2 and 0-2 in that order, and on each edge either interpolates a crossing
 * point or takes an endpoint lying on the plane. IsZero supplies the XY_TOL tolerance for every
 * comparison, including those on elevations.
 */
using System;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900ContourTriangle
    {
        /// <summary>
        /// Absolute tolerance used by IsZero. AddContourPts applies it to z differences as well as
        /// to x/y.
        /// </summary>
        public const double XY_TOL = 0.000000005;

        public NLLocation[] vtx = new NLLocation[3];
        /// <summary>
        /// Cached once in the constructor. vtx is public, so replacing a vertex later leaves these
        /// values stale for AddContourPts' early rejection.
        /// </summary>
        public double _dMinZ, _dMaxZ;

        public SCS900ContourTriangle(NLLocation v0, NLLocation v1, NLLocation v2)
        {
            vtx[0] = v0; vtx[1] = v1; vtx[2] = v2;
            _dMinZ = Math.Min(Math.Min(vtx[0].z, vtx[1].z), vtx[2].z);
            _dMaxZ = Math.Max(Math.Max(vtx[0].z, vtx[1].z), vtx[2].z);
        }

        /// <summary>
        /// The range is inclusive: 4e-9 and -5e-9 count as zero, 6e-9 does not.
        /// </summary>
        public static bool IsZero(double d)
        {
            if (d >= -XY_TOL && d <= XY_TOL)
            return true;
        else
            return false;
        }

        /// <summary>
        /// Compares x and y only, so two locations at different heights still match.
        /// </summary>
        public static bool IsSameLocation(NLLocation loc1, NLLocation loc2)
        {
            NLLocation loc = loc1 - loc2;
            if (IsZero(loc.x) && IsZero(loc.y))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true and assigns contour only when a segment with two points is found; on false,
        /// contour is left as passed in. c is read but never changed, and bold is copied onto the
        /// result.
        /// </summary>
        public bool AddContourPts(ref ContourLine contour, ref double c, bool bold)
        {
            double lMinZ = _dMinZ, lMaxZ = _dMaxZ;
            double _fltTol = c + XY_TOL;

            // The plane lies above or below the whole triangle by more than the tolerance, so
            // there is nothing to cross.
            if (lMinZ > _fltTol)
                return false;
            if (lMaxZ < (c - XY_TOL))
                return false;

            ContourLine res = new ContourLine();
            res.m_bContourBold = bold;
            int i = 0;

            // On a sloping edge, a strictly interior c is interpolated; for example s.z=10,
            // l.z=20, c=12.5 gives fraction 0.25 and point s+0.25*(l-s). Otherwise a point is
            // taken only if c matches an endpoint within the tolerance.
            if (!IsZero(vtx[0].z - vtx[1].z))
            {
                NLLocation l = null, s = null;
                if (vtx[1].z > vtx[0].z)
                {
                    l = vtx[1]; s = vtx[0];
                }
                else
                {
                    l = vtx[0]; s = vtx[1];
                }
                if ((c < l.z) && (c > s.z))
                {
                    NLLocation point = (l - s) * ((c - s.z) / (l.z - s.z));
                    point += s;
                    res.Locations[i] = point;
                }
                else if (IsZero(c - l.z))
                {
                    res.Locations[i] = l;
                }
                else if (IsZero(c - s.z))
                {
                    res.Locations[i] = s;
                }
            }
            else
            {
                // A flat edge lying on the plane is itself the contour segment, so it is returned
                // at once.
                if (IsZero(c - vtx[0].z) || IsZero(c - vtx[1].z))
                {
                    res.Locations[0] = vtx[0]; res.Locations[1] = vtx[1];
                    contour = res; return true;
                }
            }
            // If edge 0-1 gave a point, edge 1-2 writes into slot 1; otherwise it fills slot 0.
            if (res.Locations[0] != null)
            {
                i = 1;
            }
            if (!IsZero(vtx[1].z - vtx[2].z))
            {
                NLLocation l = null, s = null;
                if (vtx[2].z > vtx[1].z)
                {
                    l = vtx[2]; s = vtx[1];
                }
                else
                {
                    l = vtx[1]; s = vtx[2];
                }
                if ((c < l.z) && (c > s.z))
                {
                    NLLocation point = (l - s) * ((c - s.z) / (l.z - s.z));
                    point += s;
                    res.Locations[i] = point;
                }
                else if (IsZero(c - l.z))
                {
                    res.Locations[i] = l;
                }
                else if (IsZero(c - s.z))
                {
                    res.Locations[i] = s;
                }
            }
            else
            {
                if (IsZero(c - vtx[1].z) || IsZero(c - vtx[2].z))
                {
                    res.Locations[0] = vtx[1]; res.Locations[1] = vtx[2];
                    contour = res; return true;
                }
            }
            // This also rejects the case where both edges returned the shared vertex vtx[1] as the
            // same object, which would make a zero-length segment.
            if ((res.Locations[1] != null) && (res.Locations[0] != res.Locations[1]))
            {
                contour = res; return true;
            }
            // Slot 1 is discarded and edge 0-2 is tried for the second point, while slot 0 keeps
            // what the earlier edges found.
            res.Locations[1] = null; i = 1;
            if (!IsZero(vtx[0].z - vtx[2].z))
            {
                NLLocation l = null, s = null;
                if (vtx[2].z > vtx[0].z)
                {
                    l = vtx[2]; s = vtx[0];
                }
                else
                {
                    l = vtx[0]; s = vtx[2];
                }
                if ((c < l.z) && (c > s.z))
                {
                    NLLocation point = (l - s) * ((c - s.z) / (l.z - s.z));
                    point += s;
                    res.Locations[i] = point;
                }
                else if (IsZero(c - l.z))
                {
                    res.Locations[i] = l;
                }
                else if (IsZero(c - s.z))
                {
                    res.Locations[i] = s;
                }
            }
            else if (IsZero(c - vtx[0].z) || IsZero(c - vtx[2].z))
            {
                // The flat edge 0-2 on the plane is returned as vtx[2] to vtx[0].
                res.Locations[0] = vtx[2]; res.Locations[1] = vtx[0];
                contour = res; return true;
            }
            // Fails when only one point was found, for example when the plane just touches a
            // single vertex.
            if ((res.Locations[0] != null) && (res.Locations[1] != null))
            {
                contour = res; return true;
            }
            return false;
        }
    }
}

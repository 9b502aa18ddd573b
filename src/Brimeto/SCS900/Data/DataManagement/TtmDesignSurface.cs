/*
 * Gives two design surface kinds: a null surface that loads nothing, and a surface backed by a TTM
 * file through SCS900TTMCutFill. The null surface returns false, null, empty or the missing value
 * from each query. A non-null m_designSurface in the TTM surface marks the loaded state. Opening a
 * file first closes the current one, and Close clears both the file name and the cut/fill object.
 * Queries turn an NLLocation into a TIN_VERTEX, mapping x to east and y to north, and keep only
 * two offset types: perpendicular and vertical.
 */
using Brimeto.SCS900.Framework.Map;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;
using System;
using System.IO;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Stands in when no design is loaded. IsLoaded is false, so the base HasDesignSurface is false
    /// and GetDesignName returns an empty string.
    /// </summary>
    internal class NullDesignSurface : BaseDesignSurface
    {
        public NullDesignSurface()
        {
        }

        public override bool OpenDesignSurfaceFile(string fileName, object internalObject)
        {
            return false;
        }

        public override bool IsLoaded()
        {
            return false;
        }

        public override void Close()
        {
        }

        public override bool GetThicknessToSurface(NLLocation location, SurfaceOffsetType offsetType, ref double grade)
        {
            return false;
        }

        public override bool GetGradeFromSurface(NLLocation location, SurfaceOffsetType offsetType, double dOffset, ref double grade)
        {
            return false;
        }

        public override void GenerateSurfaceInPlanView(List<IMapPolyLine> contours)
        {
        }

        public override object GetInternalTinObject()
        {
            return null;
        }

        public override bool IsRoad()
        {
            return false;
        }

        public override bool IsTTM()
        {
            return false;
        }

        public override bool GetDesignExtents(out NLExtents extent)
        {
            extent = null;
            return false;
        }

        public override bool GetDesignBoundary(List<NLLocation> boundary)
        {
            return false;
        }

        /// <summary>
        /// Returns the missing value instead of an interval, since there is no elevation range to
        /// work from.
        /// </summary>
        public override double GetMinimumContourInterval()
        {
            return NLConstants.MissingDoubleValue;
        }
    }

    //TTM design surface
    internal class TtmDesignSurface : BaseDesignSurface
    {
        /// <summary>
        /// Non-null only while a TTM file is open. IsLoaded, IsTTM and the queries test it.
        /// </summary>
        private SCS900TTMCutFill m_designSurface = null;
        public TtmDesignSurface()
        {
        }

        public override bool OpenDesignSurfaceFile(string fileName, object internalObject)
        {
            // Closing first drops any previous surface, even when the new name has an unsupported
            // extension and the method returns false.
            Close();
            // The extension is lowered with the invariant culture, so ".TTM" matches as well.
            string ext = Path.GetExtension(fileName).ToLower(System.Globalization.CultureInfo.InvariantCulture);
            switch (ext)
            {
                case ".ttm":
                    m_designSurface = new SCS900TTMCutFill();
                    if (m_designSurface.OpenTTM(fileName))
                    {
                        m_FileName = fileName;
                        return true;
                    }
                    else
                    {
                        // Releases the partly opened object so that IsLoaded reports false after a
                        // failed open.
                        Close();
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        public override void Close()
        {
            m_FileName = string.Empty;
            if (m_designSurface != null)
            {
                m_designSurface.Close();
                m_designSurface = null;
            }
        }

        public override bool IsLoaded()
        {
            return m_designSurface != null;
        }

        public override double GetMinimumContourInterval()
        {
            // When nothing is loaded, both values stay 0. The zero range then gives the unit base
            // interval.
            double maxElevation = 0, minElevation = 0;
            if (m_designSurface != null)
                m_designSurface.GetMinMaxElev(ref minElevation, ref maxElevation);

            return this.GetContourMinInterval(maxElevation, minElevation);
        }

        public override bool GetThicknessToSurface(NLLocation location, SurfaceOffsetType offsetType, ref double grade)
        {
            bool result;
            if (HasDesignSurface())
            {
                if (m_designSurface != null)
                {
                    TIN_VERTEX v = new TIN_VERTEX();
                    v.north = location.y;
                    v.elev = location.z;
                    v.east = location.x;
                    // Any offset type other than Perpendicular is treated as Vertical.
                    SurfaceOffsetType type = offsetType == SurfaceOffsetType.Perpendicular ? SurfaceOffsetType.Perpendicular : SurfaceOffsetType.Vertical;
                    // Uses the measured elevation with a zero offset, so the result depends on the
                    // point's height against the surface.
                    result = m_designSurface.GetCutFillByOffsetType(v, out grade, type, 0);
                    // A failed lookup stores the missing value, so callers never read a stale
                    // number.
                    if (!result)
                    {
                        grade = NLConstants.MissingDoubleValue;
                    }
                    return result;
                }
                grade = NLConstants.MissingDoubleValue;
            }
            // When no surface is loaded, grade is left as passed in.
            return false;
        }

        public override bool GetGradeFromSurface(NLLocation location, SurfaceOffsetType offsetType, double dOffset, ref double grade)
        {
            bool result;
            if (HasDesignSurface() && m_designSurface != null)
            {
                // A missing offset setting counts as no offset.
                if (NLConstants.IsMissingValue(dOffset))
                    dOffset = 0;

                TIN_VERTEX v = new TIN_VERTEX();
                v.north = location.y;
                // The elevation is fixed at zero, so only the plan position and the offset affect
                // the cut/fill value, and its sign is flipped before it is returned.
                v.elev = 0;
                v.east = location.x;
                SurfaceOffsetType type = offsetType == SurfaceOffsetType.Perpendicular ? SurfaceOffsetType.Perpendicular : SurfaceOffsetType.Vertical;
                result = m_designSurface.GetVerticalCutFill(v, out grade, type, dOffset);
                if (result)
                {
                    grade = -grade;
                }
                else
                {
                    grade = NLConstants.MissingDoubleValue;
                }
                return result;
            }

            // When nothing is loaded, grade is left unchanged.
            return false;
        }

        public override void GenerateSurfaceInPlanView(List<IMapPolyLine> contours)
        {
            if (HasDesignSurface() && m_designSurface != null)
            {
                // Contours are built only when the underlying TIN file is also loaded.
                bool resulted = m_designSurface.TinFile().IsFileLoaded();
                if (resulted)
                {
                    ISCS900ContourGen rcg = new SCS900NativeTTMContourGen();
                    rcg.OpenTTM(m_designSurface.TinFile());
                    // Uses the design contour interval from the map options.
                    rcg.GenerateContoursByDistance(MapOptionArgs.IntervalDesignContours.DoubleValue, 3);
                    // Edge lines are added to the caller's list before the contours, and the list
                    // is not cleared first. Reset runs after both reads.
                    rcg.GetEdgeLines(contours);
                    rcg.GetContours(contours);
                    rcg.Reset();
                }
            }
        }

        public override object GetInternalTinObject()
        {
            // Returns the TIN file object of the cut/fill surface, or null when nothing is loaded.
            if (m_designSurface != null)
                return m_designSurface.TinFile();
            return null;
        }

        public override bool IsRoad()
        {
            return false;
        }

        public override bool IsTTM()
        {
            // True exactly when a TTM surface is loaded.
            return m_designSurface != null;
        }

        public override bool GetDesignExtents(out NLExtents extent)
        {
            NLExtents tempExtent = null;
            extent = tempExtent;
            // When nothing is loaded, extent stays null and false is returned. Otherwise the
            // method returns true whatever GetExtents fills in.
            if (m_designSurface == null)
                return false;
            m_designSurface.GetExtents(out extent);
            return true;
        }

        public override bool GetDesignBoundary(List<NLLocation> boundary)
        {
            return m_designSurface.GetTTMBoundary(boundary);
        }

        /// <summary>
        /// Walks the triangles numbered 1 through the triangle count. Each vertex number is fetched
        /// once, shifted by the surface's north and east offsets and stored as (east, north, elev).
        /// The plan extents grow with each new vertex, and the indices list gets three vertex
        /// numbers per triangle in triangle order.
        /// </summary>
        public override bool GetTriangles(out Dictionary<uint, NLLocation> vertexDict, out List<ushort> indices, out NLExtents extents)
        {
            vertexDict = new Dictionary<uint, NLLocation>();
            indices = new List<ushort>();
            extents = new NLExtents();

            uint triangleCount = m_designSurface.GetTriangleCount();
            for (uint tNr = 1; tNr <= triangleCount; ++tNr)
            {
                TIN_TRIANGLE triangle = new TIN_TRIANGLE();
                m_designSurface.GetFileTriangle(tNr, ref triangle);

                // The dictionary check stops shared vertices from being read twice or added to the
                // extents more than once.
                if (!vertexDict.ContainsKey(triangle.vertices1))
                {
                    TIN_VERTEX v = new TIN_VERTEX();
                    m_designSurface.GetFileVertex(triangle.vertices1, ref v);
                    v.north += m_designSurface.GetNorthOffset();
                    v.east += m_designSurface.GetEastOffset();
                    vertexDict[triangle.vertices1] = new NLLocation(v.east, v.north, v.elev);
                    extents.AddPoint(v.east, v.north);
                }

                if (!vertexDict.ContainsKey(triangle.vertices2))
                {
                    TIN_VERTEX v = new TIN_VERTEX();
                    m_designSurface.GetFileVertex(triangle.vertices2, ref v);
                    v.north += m_designSurface.GetNorthOffset();
                    v.east += m_designSurface.GetEastOffset();
                    vertexDict[triangle.vertices2] = new NLLocation(v.east, v.north, v.elev);
                    extents.AddPoint(v.east, v.north);
                }

                if (!vertexDict.ContainsKey(triangle.vertices3))
                {
                    TIN_VERTEX v = new TIN_VERTEX();
                    m_designSurface.GetFileVertex(triangle.vertices3, ref v);
                    v.north += m_designSurface.GetNorthOffset();
                    v.east += m_designSurface.GetEastOffset();
                    vertexDict[triangle.vertices3] = new NLLocation(v.east, v.north, v.elev);
                    extents.AddPoint(v.east, v.north);
                }

                indices.Add((ushort)triangle.vertices1);
                indices.Add((ushort)triangle.vertices2);
                indices.Add((ushort)triangle.vertices3);
            }
            return true;
        }

        /// <summary>
        /// Returns true whenever a surface is loaded, with the values the surface reports.
        /// Otherwise both outputs keep the missing value.
        /// </summary>
        public override bool GetMinMaxElev(out double dMinElev, out double dMaxElev)
        {
            dMinElev = NLConstants.MissingDoubleValue;
            dMaxElev = NLConstants.MissingDoubleValue;
            if (m_designSurface != null)
            {
                m_designSurface.GetMinMaxElev(ref dMinElev, ref dMaxElev);
                return true;
            }
            return false;
        }
    }
}

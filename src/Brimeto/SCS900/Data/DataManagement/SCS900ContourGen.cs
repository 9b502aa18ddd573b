    using System;
using System.Collections.Generic;
using Brimeto.SCS900.Framework.Map;

namespace Brimeto.SCS900.Data.DataManagement
{
    public abstract class SCS900ContourGen
    {
        /// <summary>
        /// Enumerates the triangles.
        /// </summary>
        protected abstract void ReadTriangles();

        private List<ContourLine> m_Contours = new List<ContourLine>();
        private List<ContourLine> m_EdgeLines = new List<ContourLine>();

        /// <summary>
        /// The amount of extra complexity allowed in the triangle intersection method.
        /// This variable has an inverse relationship to the smoothness of the contours.
        /// </summary>
        private const int m_nIntersectomatic = 2;

        /// <summary>
        /// Maximum number of Contour intervals allowed
        /// </summary>
        private const int MAX_INTERVALS = 20;

        /// <summary>
        /// Minimum distance between the minimum and maximum elevations.
        /// </summary>
        private const double MIN_DIST_BETWEEN_MIN_MAX = .05;

        /// <summary>
        /// This is the value to check the contour interval distance against, lower than this value will result in contours not being
        /// generated
        /// </summary>
        private const double MIN_INTERVAL = .1; //10 cm


        /// <summary>
        /// The minimum Z coordinate from all triangles.
        /// </summary>
        private double m_dMinZ;

        /// <summary>
        /// The maximum Z coordinate from all triangles.
        /// </summary>
        private double m_dMaxZ;

        protected abstract IEnumerable<SCS900ContourTriangle> GetTriangles();

        /// <summary>
        /// Creates a new SCS900ContourGen.
        /// </summary>
        public SCS900ContourGen()
        {
            //  initialize min and max Z coordinates to the min and max double.
            m_dMinZ = Double.MaxValue;
            // MinValue starts the maximum at the lowest double so the first triangle always
            // replaces it; HasValidElev tests for this value.
            m_dMaxZ = Double.MinValue;
        }

        /// <summary>
        /// Adds a triangle.
        /// </summary>
        /// <param name="triangle">The triangle to add.</param>
        protected void AddTriangle(SCS900ContourTriangle triangle)
        {
            // The triangle only widens the running elevation range here; it is not stored, so
            // triangles come back through GetTriangles when contouring.
            double dMinZ = Math.Min(Math.Min(triangle.vtx[0].z, triangle.vtx[1].z), triangle.vtx[2].z);
            double dMaxZ = Math.Max(Math.Max(triangle.vtx[0].z, triangle.vtx[1].z), triangle.vtx[2].z);
            //  save min and max Z coordinates.
            m_dMinZ = Math.Min(m_dMinZ, dMinZ);
            m_dMaxZ = Math.Max(m_dMaxZ, dMaxZ);

        }

        /// <summary>
        /// Adds an edge line to the edge list.
        /// </summary>
        /// <param name="edgeLine">The edge line to add.</param>
        protected void AddEdgeLine(ContourLine edgeLine)
        {
            m_EdgeLines.Add(edgeLine);
        }

        /// <summary>
        /// Resets this instance of <see cref="SCS900ContourGen"/>.
        /// </summary>
        public void Reset()
        {
            m_Contours.Clear();
            m_EdgeLines.Clear();
            // Restores the same sentinels as the constructor so HasValidElev reports false until a
            // triangle is added again.
            m_dMaxZ = double.MinValue;
            m_dMinZ = double.MaxValue;
        }

        /// <summary>
        /// Retrieves the Contours of this instance of <see cref="SCS900ContourGen"/>.
        /// </summary>
        /// <param name="contours">A list, to which the contours will be added.</param>
        public void GetContours(List<IMapPolyLine> contours)
        {
            foreach (ContourLine contour in m_Contours)
                contours.Add(ToPolyline(contour, contour.Color));
        }

        public void GetEdgeLines(List<IMapPolyLine> edges)
        {
            foreach (ContourLine edge in m_EdgeLines)
                edges.Add(ToPolyline(edge, System.Drawing.Color.Red));
        }

        private static ContourPolyline ToPolyline(ContourLine line, System.Drawing.Color color)
        {
            ContourPolyline polyline = new ContourPolyline();
            polyline.AddPoint(line.Location1);
            polyline.AddPoint(line.Location2);
            polyline.Color = color;
            return polyline;
        }


        /// <summary>
        /// Get the minimum elevation from all triangles.
        /// </summary>
        /// <returns>The minimum elevation.</returns>
        public double GetMinElev()
        {
            return m_dMinZ;
        }

        /// <summary>
        /// Get the maximum elevation from all triangles.
        /// </summary>
        /// <returns>The maximum elevation.</returns>
        public double GetMaxElev()
        {
            return m_dMaxZ;
        }

        public bool HasValidElev()
        {
            // The maximum stays at MinValue only while no triangle has been added, so this is the
            // "any triangle seen" test.
            return (m_dMinZ != Double.MinValue && m_dMaxZ != Double.MinValue);
        }

        /// <summary>    
        /// This method provides overloads the <see cref="SCS900ContourGen.GenerateContours(double, int, byte)"/> 
        /// by the interval instead of the actual elevation, so the interval in this case is a distance, instead of an elevation.
        /// </summary>
        /// <param name="dDistInterval">Distance interval between contours (must be positive).</param>
        /// <param name="cBoldInc">The contour index frequency upon which the contour line is drawn bold (0-30).</param>
        /// <returns>true if successful.</returns>
        public bool GenerateContoursByDistance(double dDistInterval, byte cBoldInc)
        {
            int nIntervalCount;
            // Below 0.00002 the surface is treated as flat and reported as success with no
            // contours.
            double dMinMaxDif = Math.Abs(m_dMaxZ - m_dMinZ);

            //Edge Case: If there is not enough difference between max and min, return
            if (dMinMaxDif < 0.00002)
            {
                return true;
            }

            //calculate total elevation difference
            double dElevDiff = m_dMaxZ - m_dMinZ;

            //Ceiling is used so that a partial interval still counts as an interval
            nIntervalCount = (int)Math.Ceiling(dElevDiff / dDistInterval);

            //if there are too few intervals, use the default contour count in this case
            if (nIntervalCount < 2)
            {
                // For example, a 0.5 range with a 1.0 spacing gives one interval, so two levels a
                // sixth of the range apart are used instead.
                nIntervalCount = 2;
                dDistInterval = dElevDiff / 3;
            }
            else if (nIntervalCount > MAX_INTERVALS)
            {
                //too many intervals, go back to default
                nIntervalCount = MAX_INTERVALS;
                // For example, a 30 range at spacing 1 gives 30 intervals, reduced to 20 levels at
                // 1.5 apart.
                dDistInterval = dElevDiff / MAX_INTERVALS;
            }

            // The cBoldInc argument is not passed on; every third level is marked bold here.
            return GenerateContours(dDistInterval, nIntervalCount, 3); //3 is the default bolding value
        }

        /// <summary>    
        /// This method provides overloads the <see cref="SCS900ContourGen.GenerateContours(double, int, byte)"/> 
        /// by the number of contour instead of the elevation interval, so the interval in this case is a distance, instead of an elevation.
        /// </summary>
        /// <param name="nIntervalCount">The number of contour between the two extrema </param>
        /// <param name="cBoldInc">The contour index frequency upon which the contour line is drawn bold (0-30).</param>
        /// <returns>true if successful.</returns>
        public bool GenerateContoursByCount(byte nIntervalCount, byte cBoldInc)
        {
            //at least 2 contour lines are drawn
            if (nIntervalCount < 2 || nIntervalCount > MAX_INTERVALS)
            {
                // Counts outside 2 to MAX_INTERVALS are rejected, which keeps GenerateContours
                // within its fixed-size elevation array.
                return false;
            }

            // Equal extremes would make the interval zero and stack every level at one height.
            if (m_dMaxZ == m_dMinZ)
            {
                //min max equal therefore no contours to present
                return true;
            }

            //calculate interval depending on contour count
            double dInterval = Math.Abs(m_dMaxZ - m_dMinZ) / nIntervalCount;
            // For example, a range of 10 with count 4 gives levels at min, +2.5, +5 and +7.5; the
            // maximum itself gets no level.
            return GenerateContours(dInterval, nIntervalCount, cBoldInc);
        }

        /// <summary>
        /// Generates contours.
        /// </summary>
        /// <param name="dInterval">Distance interval between contours (must be positive).</param>
        /// <param name="nNumIntervals">The number of intervals (at most MAX_INTERVALS).</param>
        /// <param name="cBoldInc">The contour index frequency upon which the contour line is drawn bold (0-30).</param>
        /// <returns>true if successful.</returns>
        private bool GenerateContours(double dInterval, int nNumIntervals, byte cBoldInc)
        {
            // Earlier contours are discarded, so each call replaces the whole result.
            this.m_Contours.Clear();

            //  generate contours for each number of intervals.
            double[] dElevations = new double[MAX_INTERVALS];
            // nNumIntervals must not exceed MAX_INTERVALS or this write runs past the array.
            for (int nElevations = 0; nElevations < nNumIntervals; nElevations++)
            {
                //  calculate the current elevation.
                dElevations[nElevations] = m_dMinZ + (nElevations * dInterval);
            }

            int intersectionCount = 0;
            //  generate the contours for each triangle.
            foreach (SCS900ContourTriangle triangle in GetTriangles())
            {
                //If triangle is NULL, do not try to look at it.
                if (triangle == null)
                {
                    continue;
                }

                //Triangles which are within 0.0005 meter (0.5 mm) are merged together in the Surface Builder and appear
                //to us as "Zero" z-difference triangles. Thus, we do not generate contour lines for such triangles.
                if (SCS900ContourTriangle.IsZero(triangle._dMaxZ - triangle._dMinZ))
                {
                    // A triangle with no height span would match a level along a whole edge or
                    // face, so it is skipped.
                    continue;
                }

                //  generate contour lines for each contour level of the triangle list
                for (int nIndex = 0; nIndex < nNumIntervals; nIndex++)
                {
                    // Levels rise with the index, so once one lies above this triangle all later
                    // ones do too; the small tolerance still lets a level touching the top vertex
                    // through.
                    if (triangle._dMaxZ < dElevations[nIndex] - 5e-09)
                    {
                        break;
                    }

                    // AddContourPts fills this in; it is added only when the call returns true.
                    ContourLine aContourLine = null;

                    //  if triangle hits vertex on this elevation, it will report done # if it
                    //  intersects another edge.  No NULL values in points.
                    if (triangle.AddContourPts(ref aContourLine, ref dElevations[nIndex],
                                                cBoldInc > 0 && nIndex % cBoldInc == 0))
                    {
                        // A zero cBoldInc means no level is bold; otherwise every cBoldInc-th
                        // level from the lowest is bold, with the first always bold.
                        m_Contours.Add(aContourLine);
                    }
                }

                if (++intersectionCount % 1000 == 0)
                {
                    // Forces a collection every 1000 triangles to limit memory growth from the
                    // many short-lived contour objects on the Compact Framework.
                    GC.Collect();
                }
            }

            return true;
        }
    }
}

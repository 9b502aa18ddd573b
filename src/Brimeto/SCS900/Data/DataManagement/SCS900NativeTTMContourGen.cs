using System.Collections.Generic;
using Brimeto.SCS900.Base;
using Brimeto.SCS900.Framework.Map;
using Brimeto.Notelib;
using System.Drawing;
using SCS900SurfaceUnmanaged;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Class for generating contours from TIN files.
    /// </summary>
    /// <remarks>
    /// This class uses the SCS900 native TTM library.
    /// </remarks>
    public class SCS900NativeTTMContourGen : ISCS900ContourGen
    {
        // The SCS900 native TTM object.
        private NativeTTMContourGen dtg;        

        /// <summary>
        /// Constructor of <see cref="SCS900NativeTTMContourGen"/>.
        /// </summary>
        public SCS900NativeTTMContourGen()
        {
            dtg = new NativeTTMContourGen();
        }

        /// <summary>
        /// Destructor of <see cref="SCS900NativeTTMContourGen"/>.
        /// </summary>
        ~SCS900NativeTTMContourGen()
        {
            dtg.Dispose();
        }

        /// <summary>
        /// Open a TIN file using the native TTM library.
        /// </summary>
        /// <param name="tinFile">File to open.</param>
        public void OpenTTM(SCS900TinFile tinFile)
        {
            dtg.OpenTTM(tinFile.NativeFile);
        }

        /// <summary>
        /// Get the list of contour lines from the native TTM library.
        /// </summary>
        /// <param name="contours">List to contain the contour lines.</param>
        public void GetContours(List<IMapPolyLine> contours)
        {
            NLLocation locn;

            for (int i = 0; i < dtg.GetContourLineCount(); ++i)
            {
                ContourPolyline contourPolyline = new ContourPolyline();

                for (int j = 0; j < dtg.GetContourLineVertexCount(i); ++j)
                {
                    double x, y;
                    dtg.GetContourLineVertex(i, j, out x, out y);
                    locn = new NLLocation(x, y);
                    contourPolyline.AddPoint(locn);
                }

                contours.Add(contourPolyline);
            }
        }

        
        /// <summary>
        /// Get the list of edge lines from the native TTM library.
        /// </summary>
        /// <param name="edges">List to contain the edge lines.</param>
        public void GetEdgeLines(List<IMapPolyLine> edges)
        {
            NLLocation locn;

            for (int i = 0; i < dtg.GetEdgeLineCount(); ++i)
            {
                ContourPolyline edgeLine = new ContourPolyline();

                for (int j = 0; j < dtg.GetEdgeLineVertexCount(i); ++j)
                {
                    double x, y;
                    dtg.GetEdgeLineVertex(i, j, out x, out y);
                    locn = new NLLocation(x, y);
                    edgeLine.AddPoint(locn);
                }

                edgeLine.Color = Color.Red;
                edges.Add(edgeLine);
            }
        }

        /// <summary>
        /// Reset the contour list in the native TTM library.
        /// </summary>
        public void Reset()
        {
            dtg.Reset();
        }

        /// <summary>
        /// Get the minimum elevation.
        /// </summary>
        /// <returns>The minimum elevation.</returns>
        public double GetMinElev()
        {
            double dMinElev;
            dtg.GetMinElev(out dMinElev);
            return dMinElev;
        }

        /// <summary>
        /// Get the Maximum elevation.
        /// </summary>
        /// <returns>The Maximum elevation.</returns>
        public double GetMaxElev()
        {
            double dMaxElev;
            dtg.GetMaxElev(out dMaxElev);
            return dMaxElev;
        }

        /// <summary>
        /// To check whether any valid Elevation value is computed.
        /// </summary>
        /// <returns>True if a valid elevation was computed.</returns>
        public bool HasValidElev()
        {
            return dtg.HasValidElev();
        }
        /// <summary>
        /// Generate contours by specifying a regular interval distance.
        /// </summary>
        /// <param name="dDistInterval">Distance in map units.</param>
        /// <param name="cBoldInc">Bold every cBoldInc(th) contour.</param>
        public bool GenerateContoursByDistance(double dDistInterval, byte cBoldInc)
        {
            return dtg.GenerateContoursByDistance(dDistInterval, cBoldInc);
        }
        
        /// <summary>
        /// Generate contours by specifiying a regular number of intervals.
        /// </summary>
        /// <param name="nIntervalCount">Number of intervals.</param>
        /// <param name="cBoldInc">Bold every cBoldInc(th) contour.</param>
        public bool GenerateContoursByCount(byte nIntervalCount, byte cBoldInc)
        {
            return dtg.GenerateContoursByCount(nIntervalCount, cBoldInc);
        }       
    }
}

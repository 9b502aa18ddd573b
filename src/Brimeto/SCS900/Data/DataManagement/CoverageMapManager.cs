/*
 * Builds a grid of cut/fill points between a design (A) surface and a second (B) surface.
 * GetABSurfaceExtents works out the area both surfaces share and caches each surface's extents in
 * fields. GetSignedGradeDeltaValue reads those cached fields, so GetABSurfaceExtents, or
 * VerifyGridSize which calls it, has to run before GetPoints. VerifyGridSize checks that a grid
 * spacing keeps the node count under a cap and suggests a larger spacing if not. GetPoints then
 * walks a grid over the given extents and keeps only the nodes where both surfaces return a grade.
 */
using System;
using System.Collections.Generic;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Application;

using Brimeto.Notelib;
using Brimeto.SCS900.Framework.WorkflowArgs;


namespace Brimeto.SCS900.Data.DataManagement
{
    public class CoverageMapManager : IGCCoverageMapManager
    {
        /// <summary>
        /// Sentinel for no elevation. Surface lookups start from it, and a missing result is
        /// detected by exact equality with it. VerifyGridSize also uses it to mean no suggested
        /// size.
        /// </summary>
        private const double c_NullElevation = -9.99e+27;
        /// <summary>
        /// Upper limit on grid nodes that VerifyGridSize accepts before it proposes a larger
        /// spacing.
        /// </summary>
        private const int c_MaxCoveragePointNum = 600000;

        private IDesignSurface mDesignSurface;
        private IDesignSurface mSecondSurface;
        /// <summary>
        /// Cached by GetABSurfaceExtents and read in GetSignedGradeDeltaValue; null until
        /// GetABSurfaceExtents first runs.
        /// </summary>
        private NLExtents mDesignExtents;
        private NLExtents mSecondSurfaceExtents;
        private IShapeObjectDB mShapeDB;

        private IApplicationLogger mLogger = null;
        private IApplicationLogger Logger
        {
            get { return mLogger; }
            set { mLogger = value; }
        }

        public CoverageMapManager(IApplication application, IDesignSurface designSurface, IDesignSurface secondSurface, IShapeObjectDB shapeDB)
        {
            Logger = application.GetApplicationLogger(this.GetType().ToString());

            mDesignSurface = designSurface;
            mSecondSurface = secondSurface;
            mShapeDB = shapeDB;
        }

        /// <summary>
        /// Get extents which contains both the A and B Surface.
        /// </summary>
        /// <returns></returns>
        public NLExtents GetABSurfaceExtents()
        {
            NLExtents extents = null;
            // Both cached extents are reset on every call, so extents from an earlier call are not
            // reused for the next sampling pass.
            mDesignExtents = new NLExtents();
            mSecondSurfaceExtents = new NLExtents();
            if (mDesignSurface != null && mDesignSurface.IsLoaded() && mDesignSurface.GetDesignExtents(out mDesignExtents)) 
            {
                // For a road design with a working alignment, the cross-section line extents are
                // merged into the surface extents. When there is no cross-section list, the
                // extents are replaced by the alignment polyline's extents.
                if (mDesignSurface.IsRoad() && mShapeDB.GetWorkingAlignment() != null) 
                {
                    List<SCS900Polyline> xSectionLines = mShapeDB.GetWorkingAlignment().GetXSectionLines();
                    if (xSectionLines == null)
                        mDesignExtents = mShapeDB.GetWorkingAlignment().PolyLine.ConvertToPolySeg().GetExtents();
                    else
                        foreach (SCS900Polyline polyline in xSectionLines)
                            mDesignExtents.UnionExtents(polyline.GetExtents());
                }
            }
            extents = mDesignExtents;
            // The result is narrowed to the overlap of both surfaces only when the second surface
            // is loaded and reports its extents. Otherwise an empty extents is returned, which
            // VerifyGridSize treats as failure.
            if (mSecondSurface != null && mSecondSurface.IsLoaded() && mDesignExtents != null && mSecondSurface.GetDesignExtents(out mSecondSurfaceExtents)) 
            {
                extents.Intersect(mSecondSurfaceExtents);
            }
            else
            {
                extents =  new NLExtents();
            }
            return extents;
        }

        public List<IGCPoint> GetPoints(NLExtents coverageExtents, int coverageWidth, int coverageHeight, double coverageSize)
        {
            List<IGCPoint> geocoveragePoints = new List<IGCPoint>();
            double stepX, stepY, gradeZ;
            IGCPoint coverageMapGeoPoint;
            NLLocation loc;

            // Sampling starts at the centre of the first cell, half a cell in from the lower-left
            // corner.
            stepX = coverageExtents.Left + coverageSize / 2;
            stepY = coverageExtents.Bottom + coverageSize / 2;

            Logger.Log(LoggingLevels.DETAIL, string.Format("The coverage contains {0} columns and {1} raws which contains {2} points.", coverageWidth, coverageHeight, coverageWidth * coverageHeight));

            // Both loops are inclusive, so (width+1)×(height+1) nodes are sampled. For example,
            // left 0, bottom 0, size 1, width 2 and height 1 give x at 0.5, 1.5 and 2.5 and y at
            // 0.5 and 1.5, which is six nodes.
            for (int yIndex = 0; yIndex <= coverageHeight; yIndex++)
            {
                for (int xIndex = 0; xIndex <= coverageWidth; xIndex++)
                {
                    gradeZ = GetSignedGradeDeltaValue(stepX + xIndex * coverageSize, stepY + yIndex * coverageSize);
                    // Nodes where either surface has no grade are dropped, so the list can hold
                    // fewer points than nodes.
                    if (gradeZ != c_NullElevation)
                    {
                        loc = new NLLocation(stepX + xIndex * coverageSize, stepY + yIndex * coverageSize, gradeZ);
                        coverageMapGeoPoint = new LocationPoint(loc);
                        geocoveragePoints.Add(coverageMapGeoPoint);
                    }
                }
            }
            Logger.Log(LoggingLevels.DETAIL, string.Format("There are {0} points generated.", geocoveragePoints.Count));

            return geocoveragePoints;
        }        
        
        /// <summary>
        /// Verify the user entered grid size and return the new grid size if it's too small.
        /// </summary>
        /// <param name="gridSize"></param>
        /// <param name="minGridSize">Output parameter</param>
        /// <returns></returns>
        public bool VerifyGridSize(double gridSize, out double minGridSize)
        {
            NLExtents surfaceExtents = GetABSurfaceExtents();
            NLExtents extents;
            double stepX, stepY;
            double tolerance = 0.0;
            // minGridSize keeps the sentinel when the method returns true or the extents are
            // empty; only the over-limit case sets a real size.
            minGridSize = c_NullElevation;
            extents = surfaceExtents;
            if (extents.IsEmpty())
            {
                return false;
            }
            //Enlarge the area to make grid and coverage calculatation succeed
            extents.AdjustBorder(0.25);
            // Node count per axis after the border adjustment is floor(span/gridSize)+1.
            stepX = (int)(extents.Width / gridSize) + 1;
            stepY = (int)(extents.Height / gridSize) + 1;

            //Extend coverage extents a little bit, so that the coverage cann't cover these 
            //point that are not in surface, then these points will display in grid opaque color 
            if (OpenWOWorkflowArgs.SurveyUnit.IntValue == 0)
            {
                tolerance = 0.001;
            }
            else
            {
                tolerance = 0.003;
            }
            if(stepX * stepY > c_MaxCoveragePointNum)
            {
                // The suggested spacing is the square root of area per allowed node, plus the
                // unit-dependent tolerance. For adjusted extents of 1000 by 1000 with grid size 1,
                // 1001×1001 nodes exceed 600000, giving sqrt(1000000/599999)+0.001 ≈ 1.292.
                minGridSize = Math.Sqrt((extents.Width * extents.Height) / (c_MaxCoveragePointNum - 1)) + tolerance;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the cut/fill value at one point from the B surface grade and the A surface
        /// grade, or the sentinel when either is unavailable. The B surface is queried with the
        /// offset type and offset from the measurement settings.
        /// </summary>
        private double GetSignedGradeDeltaValue(double x, double y)
        {
            NLLocation loc = new NLLocation(x, y);
            double offsetValue = c_NullElevation, gradeValue = c_NullElevation;

            //Compute which position is B surface above
            if (!mSecondSurfaceExtents.IsEmpty() && mSecondSurfaceExtents.IsPointWithinExtents(loc) && mSecondSurface != null && mSecondSurface.IsLoaded())
            {
                mSecondSurface.GetGradeFromSurface(loc,
                    (SurfaceOffsetType)MeasurementSettingWorkflowArgs.SecondSurfaceOffsetType.IntValue,
                    MeasurementSettingWorkflowArgs.SecondSurfaceOffset.DoubleValue,
                    ref offsetValue);
            }

            // The B surface is checked first, so the design surface is not queried where B gives
            // nothing.
            if (offsetValue == c_NullElevation)
            {
                return c_NullElevation;
            }

            // The design surface is queried only inside its cached extents. Outside them,
            // gradeValue stays at the sentinel and the point is rejected.
            if (!mDesignExtents.IsEmpty() && mDesignExtents.IsPointWithinExtents(loc))
            {
                mDesignSurface.GetGradeFromSurface(loc,
                    ref gradeValue);
            }

            if (gradeValue == c_NullElevation)
            {
                return c_NullElevation;
            }

            return NLMath.ComputeCutFill(offsetValue, gradeValue);
        }        
    }
}

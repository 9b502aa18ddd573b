using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SCS900DxfUnmanaged;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DxfData;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Drawing.Labels;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources.Common;
using Brimeto.SCS900.Resources.Strings;
using Brimeto.SKZ900.Shared.Data;
using Brimeto.SKZ900.Shared.Library;
using TSVxLib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {
        #region Public methods

        /// <summary>
        /// EnumeratesObject all points within an extent.
        /// </summary>
        /// <param name="extent"></param>
        /// <returns></returns>
        public IEnumerable<IGCPoint> GetAllPoints(NLExtents extent)
        {
            // The iterator is only set up here and is not enumerated. The search runs lazily each
            // time the caller enumerates the result, so it sees the database state at that moment,
            // not at the time of this call.
            AllPointsIterator iterator = new AllPointsIterator(-2);
            iterator.owner = this;
            iterator.outerExtents = extent;
            return iterator;
        }

        /// <summary>
        /// EnumeratesObject all points within an extent that passes the filter.
        /// </summary>
        /// <param name="extent"></param>
        /// <param name="dwFilter"></param>
        /// <returns></returns>
        public IEnumerable<IGCPoint> GetAllPoints(NLExtents extent, uint dwFilter)
        {
            FilteredPointsIterator iterator = new FilteredPointsIterator(-2);
            iterator.outerExtents = extent;
            iterator.sourceFlags = dwFilter;
            iterator.Owner = this;
            return iterator;
        }

        /// <summary>
        /// Selects points from the DB.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="dSearchRadius"></param>
        /// <param name="dwFilter"></param>
        /// <returns></returns>
        public IEnumerable<IGCPoint> SelectPoints(double x, double y, double dSearchRadius, uint dwFilter)
        {
            PointSearchEnumerator iterator = new PointSearchEnumerator(-2);
            iterator.Owner = this;
            iterator.Coordinate2 = x;
            iterator.Coordinate4 = y;
            iterator.Coordinate6 = dSearchRadius;
            iterator.FilterMask = dwFilter;
            return iterator;
        }

        /// <summary>
        /// Determine the closest point on the dxf graph with the input loc.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="dSearchRadius"></param>
        /// <param name="closestLoc"></param>
        /// <param name="dClosestDistance"></param>
        /// <returns></returns>
        public bool GetClosestDxfLinePoint(double x, double y, double dSearchRadius, out NLLocation closestLoc, out double dClosestDistance)
        {
            closestLoc = null;
            // Starting at double.MaxValue lets the first vertex within the radius win. If nothing
            // qualifies, closestLoc stays null and the distance stays at double.MaxValue.
            dClosestDistance = double.MaxValue;

            NLLocation location = new NLLocation(x, y);
            // The survey unit is read again for every document. With no dxf documents loaded, the
            // method returns false.
            foreach (DxfDocument dxfDocument in dxfDocuments)
            {
                //convert radius into meters
                double dMetersPerUnit = NLConvert.MetersToUserUnits(
                    1.0,
                    (SurveyUnits)OpenWOWorkflowArgs.SurveyUnit.IntValue);

                //account for the document's loc
                double docX = x * dMetersPerUnit;
                double docY = y * dMetersPerUnit;
                double docRadius = dSearchRadius * dMetersPerUnit;

                // The native query gets x, y and the radius scaled by dMetersPerUnit. IsSelected
                // and the distance tests below use the unscaled x, y and dSearchRadius. The
                // converted polyline is scaled by 1.0 / dMetersPerUnit so both sides end up in the
                // same units. For example, with a factor of 2, a radius of 5 is queried as 10, and
                // a document vertex at 20 comes back as 10.
                NativeDxfLineIterator dxfIter = dxfDocument.GetDxfLineIterator(docX, docY, docRadius, true);
                NativeDxfEntity pntDxf;
                while ((pntDxf = dxfIter.Iterate()) != null)
                {
                    SCS900Polyline CurrentPoly = null;
                    if (pntDxf.GetRecType() == (int)NativeDxfEntity.NativeDxfEntityRecType.LINE)
                    {
                        // The native entity is wrapped through its pointer, with false passed to
                        // the wrapper. Lines become polylines here, and arcs and circles become
                        // polylines below. Every other record type leaves CurrentPoly null and is
                        // skipped.
                        NativeDxfPLine pDxfLine = new NativeDxfPLine(NativeDxfEntity.getCPtr(pntDxf), false);
                        CurrentPoly = SCS900DxfUnmanagedLib.ConvertLine(pDxfLine, 1.0 / dMetersPerUnit);
                    }
                    else if (pntDxf.GetRecType() == (int)NativeDxfEntity.NativeDxfEntityRecType.ARC ||
                             pntDxf.GetRecType() == (int)NativeDxfEntity.NativeDxfEntityRecType.CIRCLE)
                    {
                        NativeDxfArc pDxfArc = new NativeDxfArc(NativeDxfEntity.getCPtr(pntDxf), false);
                        CurrentPoly = SCS900DxfUnmanagedLib.ConvertLine(pDxfArc, 1.0 / dMetersPerUnit);
                    }

                    if (CurrentPoly == null)
                    {
                        continue;
                    }

                    SCS900PLineSegment line;
                    // Only a polyline with a segment that IsSelected reports within the radius is
                    // considered. The candidates are then that segment's two end vertices, not the
                    // nearest point along the segment, so the result is always a vertex.
                    if (!CurrentPoly.IsSelected(x, y, dSearchRadius, out line))
                    {
                        continue;
                    }

                    // Each end vertex must be within the search radius and strictly closer than
                    // the best found so far. On equal distance, the vertex found first is kept,
                    // across all documents.
                    double dX = line.V1.Inverse(location);
                    if (dX < dClosestDistance)
                    {
                        if (dX <= dSearchRadius)
                        {
                            closestLoc = line.V1;
                            dClosestDistance = dX;
                        }
                    }
                    double dY = line.V2.Inverse(location);
                    if (dY <= dSearchRadius && dY < dClosestDistance)
                    {
                        closestLoc = line.V2;
                        dClosestDistance = dY;
                    }

                }
            }
            // This is true only when some vertex lay within the search radius.
            return (closestLoc != null);
        }

        /// <summary>
        /// method to get the control points within an extent
        /// </summary>
        /// <param name="extent"></param>
        /// <returns></returns>
        public IEnumerable<IGCPoint> GetControlPoints(NLExtents extent)
        {
            ControlPointsIterator iterator = new ControlPointsIterator(-2);
            iterator.SourceExtents = extent;
            iterator.Owner = this;
            return iterator;
        }
        /// <summary>
        /// This function returns all the assigned and unassigned stakeout points that are visible.
        /// </summary>
        /// <param name="extent"></param>
        /// <returns></returns>
        public IEnumerable<IGCPoint> GetStakeoutPoints(NLExtents extent)
        {
            ExtentsUtilityPointEnumerator iterator = new ExtentsUtilityPointEnumerator(-2);
            iterator.SourceExtents = extent;
            iterator.Owner = this;
            return iterator;
        }

        /// <summary>
        /// Get all polylines.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IGCPolyline> GetPolylines()
        {
            AllPolylineEnumerator iterator = new AllPolylineEnumerator(-2);
            iterator.Database = this;
            return iterator;
        }

        public IEnumerable<IGCPolyline> GetPolylines(NLExtents extent)
        {
            ExtentPolylinesIterator iterator = new ExtentPolylinesIterator(-2);
            iterator.SourceViewExtents = extent;
            iterator.Database = this;
            return iterator;
        }

        public IEnumerable<IGCPolyline> GetPolylines(NLExtents extent, uint dwFilter)
        {
            DataGroupPolylineEnumerator iterator = new DataGroupPolylineEnumerator(-2);
            iterator.Database = this;
            iterator.SourceDataGroupMask = dwFilter;
            iterator.SourceViewExtents = extent;
            return iterator;
        }
        /// <summary>
        /// get the select polyline
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="dSearchRadius"></param>
        /// <returns></returns>
        public IEnumerable<IGCPolyline> SelectPolylines(List<IGCPolyline> lines, double x, double y, double dSearchRadius)
        {
            PolylineSearchState iterator = new PolylineSearchState(-2);
            iterator.MaxY = y;
            iterator.MinY = x;
            iterator.OffsetY = dSearchRadius;
            iterator.Database = this;
            iterator.SelectedPolylines = lines;
            return iterator;
        }

        public IEnumerable<IGCPolyline> SelectPolylines(double x, double y, double dSearchRadius, uint dwFilter)
        {
            FilteredPolylineEnumerator iterator = new FilteredPolylineEnumerator(-2);
            iterator.sourcePickZ = dSearchRadius;
            iterator.sourcePickY = y;
            iterator.sourceFilterFlags = dwFilter;
            iterator.database = this;
            iterator.sourcePickX = x;
            return iterator;
        }

        /// <summary>
        /// Get extent of the DB
        /// </summary>
        /// <returns></returns>
        public NLExtents GetFullExtent()
        {
            NLExtents extents = new NLExtents();

            // The full extent takes every point and polyline whatever its visibility or map
            // options. With an empty database, the new NLExtents is returned with nothing added.
            foreach (IGCPoint pt in AllPoints)
            {
                extents.AddPoint(((INLPointLocation)pt).Location);
            }

            foreach (IGCPolyline line in StoredPolylines)
            {
                // A polyline without a Boundary adds nothing. Its min and max corners are enough
                // to cover its bounding box.
                if (line.Boundary != null)
                {
                    extents.AddPoint(line.Boundary.MinLoc);
                    extents.AddPoint(line.Boundary.MaxLoc);
                }
            }

            return extents;
        }

        /// <summary>
        /// Get extent of the visible geometry in the DB.
        /// </summary>
        /// <returns></returns>
        public NLExtents GetExtent()
        {
            NLExtents extents = new NLExtents();

            foreach (IGCPoint pt in AllPoints)
            {
                IGCInspectionPoint checkPointPart = pt as IGCInspectionPoint;

                //if control point and map to design'ish. Ignore this point as part of extents.
                if (checkPointPart != null) 
                {
                    //if it's an assigned checkpoint, ignore it.
                    if (checkPointPart.IsInspectionPoint && store.InspectionPointList.Contains(checkPointPart) == true)
                        continue;
                }

                //if utility(includes design point) and ShowDesignMap is not true, ignore it.
                if ((pt is IGCUtilityNodePoint) && (MapOptionArgs.ShowDesignMap.BoolValue == false))
                    continue;
     
                //if it's hidden, ignore it.
                if (((IGCShapeObject)pt).IsVisible() == false)
                    continue;

                // An inspection point is skipped only when it is also in
                // store.InspectionPointList. Unassigned inspection points still count toward the
                // extent.
                extents.AddPoint(((INLPointLocation)pt).Location);
            }

            // The utility tests read MapOptionArgs.ShowDesignMap at call time, so toggling that
            // option changes the result of the next call.
            foreach (IGCPolyline line in StoredPolylines)
            {
                //if utility and map to design'ish and ShowDesignMap is not true, ignore it.
                if ((line is IGCUtilityLinePolyline || line is IGCUtilityRunPolyline) && MapOptionArgs.ShowDesignMap.BoolValue == false)
                    continue;
                
                //if it's hidden, ignore it
                if (line.IsVisible() == false)
                    continue;
                
                if (line.Boundary != null)
                {
                    extents.AddPoint(line.Boundary.MinLoc);
                    extents.AddPoint(line.Boundary.MaxLoc);
                }
            }
           
            return extents;
        }

        /// <summary>
        /// Get extent of the DB but don't process check points.
        /// This should not be used under normal circumstances except using
        /// the Street Editor!!
        /// </summary>
        /// <returns></returns>
        public NLExtents GetExtentWithoutCheckPoints()
        {
            NLExtents extents = new NLExtents();

            foreach (IGCPoint pt in AllPoints)
            {
                IGCInspectionPoint checkPointPart = pt as IGCInspectionPoint;
                if (checkPointPart != null)
                {
                    //if map to design'ish. Ignore this point as part of extents.
                    if (checkPointPart.IsInspectionPoint) 
                        continue;
                }

                //if utility(includes design point) and ShowDesignMap is not true, ignore it.
                if ((pt is IGCUtilityNodePoint) && (MapOptionArgs.ShowDesignMap.BoolValue == false))
                    continue;
     
                //if it's hidden, ignore it.
                if (((IGCShapeObject)pt).IsVisible() == false)
                    continue;

                // Unlike GetExtent, every inspection point is left out here, assigned or not.
                extents.AddPoint(((INLPointLocation)pt).Location);
            }

            foreach (IGCPolyline line in StoredPolylines)
            {
                //if utility and map to design'ish and ShowDesignMap is not true, ignore it.
                if ((line is IGCUtilityLinePolyline || line is IGCUtilityRunPolyline) && MapOptionArgs.ShowDesignMap.BoolValue == false)
                    continue;
                
                //if it's hidden, ignore it
                if (line.IsVisible() == false)
                    continue;
                
                if (line.Boundary != null)
                {
                    extents.AddPoint(line.Boundary.MinLoc);
                    extents.AddPoint(line.Boundary.MaxLoc);
                }
            }
           
            return extents;
        }

        /// <summary>
        /// Get the resource lock id associated with the shape object database.
        /// </summary>
        /// <returns></returns>
        public uint GetResourceLockId()
        {
            return resourceId;
        }

        /// <summary>
        /// method to get the Projection engine
        /// </summary>
        /// <returns></returns>
        public IProjectionEngine GetProjectionEngine()
        {
            // The engine is created lazily and cached until ReleaseProjectionEngine, so repeated
            // calls return the same instance.
            if (null == projectionEngine)
            {
                // No Projection engine exists, create a new one
                projectionEngine = new SCS900ProjectionEngine();
            }
            
            return projectionEngine;
        }
        /// <summary>
        /// method to release projection engine
        /// </summary>
        public void ReleaseProjectionEngine()
        {
            if (null != projectionEngine)
            {
                // The field is cleared after Dispose so the next GetProjectionEngine builds a
                // fresh engine. Calling release twice does nothing the second time.
                projectionEngine.Dispose();
            }
            projectionEngine = null;
        }

        /// <summary>
        /// Get a handle to the FxlFile, if present.
        /// </summary>
        /// <returns></returns>
        public FxlFile GetFxlFile()
        {
            // This only returns the field. Nothing is loaded here.
            return m_FxlFile;
        }

        /// <summary>
        /// Get a handle to the job fxl file handle, if it is present.
        /// </summary>
        /// <returns></returns>
        public object GetJobFxlHandler()
        {
            return m_FxlJobHandler;
        }

        /// <summary>
        /// Adds a desitination file name containing the design data.
        /// </summary>
        /// <param name="designFileName"></param>
        public void AddDesignFiles(string designFileName)
        {
            // Duplicates and null are not checked. GetDesignFiles returns this same list, so
            // callers holding it see later additions.
            m_DesignFiles.Add(designFileName);
        }

        /// <summary>
        /// Get all available design file names.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetDesignFiles()
        {
            return m_DesignFiles;
        }
        public IDesignSurface CreateDesignSurface(DesignType eDesignType, bool bIsSecondaryDesign)
        {
            // This overload passes false for the third argument.
            return CreateDesignSurface(eDesignType, bIsSecondaryDesign, false);
        }
  
        #endregion Public methods

    }
}

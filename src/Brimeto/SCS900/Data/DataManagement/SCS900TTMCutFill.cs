/*
 * Answers cut/fill queries against a triangulated surface model read through SCS900TinFile.
 * Opening runs three steps in order: load up to 50 seed points, count the boundary sides of the
 * edge-list triangles, and make the first seed's triangle the current one; any failure calls
 * Close. Each query rejects points outside the header extents and subtracts the header offsets
 * from east and north. Unless the point still lies in the cached current triangle, it then walks
 * from the nearest seed through neighboring triangles to the one that contains it. The plane
 * through that triangle gives the surface elevation, optionally offset, and the result is the
 * query elevation minus that surface. The search state in wb carries over between queries, so
 * nearby points are found with short walks.
 */
using System;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
  public class SCS900TTMCutFill
  {
    /// <summary>
    /// Capacity of the seed table; header seed counts above this are truncated by
    /// processSeedpoints, and FindClosestSeedpoint uses the value itself as its marker for "no
    /// table entry chosen".
    /// </summary>
    protected const int TIN_MaxSeedPoints = 50;

    /// <summary>
    /// Threshold below which a line-intersection denominator counts as parallel and a normal's z
    /// counts as vertical.
    /// </summary>
    protected const double TIN_Miniscule = 0.00000001;
    /// <summary>
    /// Upper bound on |numerator / denominator| accepted by FindLineIntersection; larger ratios are
    /// rejected before dividing.
    /// </summary>
    protected const double TIN_Humungous = 100000000.0;

    /// <summary>
    /// Neighbor index stored for a triangle side that lies on the model boundary.
    /// </summary>
    protected const uint TIN_NoNeighbor = 0xFFFFFFFF;
    /// <summary>
    /// Sentinel triangle index that IsClosestTriangle uses for "no previous triangle" and "the walk
    /// did not move".
    /// </summary>
    protected const uint TIN_NoNeighborMinusOne = 0xFFFFFFFE;

    /// <summary>
    /// Missing-value marker: it clears prev_v, and CalcSurfaceElevation returns it when the query
    /// elevation is missing.
    /// </summary>
    private const double TIN_Missing = -9.99e+27;
    
    /// <summary>
    /// The model being queried; either created here and owned (m_IsLocaleFile true) or supplied by
    /// the caller through OpenTTM(SCS900TinFile).
    /// </summary>
    protected SCS900TinFile m_TinFile = new SCS900TinFile();

    protected bool m_bInitialized = false;
    /// <summary>
    /// When true, Close also closes m_TinFile; a borrowed file is left open.
    /// </summary>
    protected bool m_IsLocaleFile = true;

    /// <summary>
    /// Coordinate of the last query that passed the extents check but found no triangle; a query
    /// with the same east/north is then rejected at once, without another walk.
    /// </summary>
    private TIN_VERTEX prev_v;

    /// <summary>
    /// Search state shared by the query methods: the cached seed and triangle the next walk starts
    /// from, the seed table, the boundary-side count, and the cursor used by GetNextBoundaryEdge.
    /// </summary>
    private struct SearchState
    {
      public TIN_SEEDPOINT CurrentSeed;
      public TIN_TRIANGLE CurrentTriangle;
      public TIN_GEOMTRIANGLE CurrentGeomTriangle;
      public TIN_SEEDPOINT[] SeedPoints;
      /// <summary>
      /// Number of valid entries in SeedPoints, at most TIN_MaxSeedPoints.
      /// </summary>
      public uint SeedCount;
      /// <summary>
      /// Number of neighborless sides among the edge-list triangles; IsClosestTriangle calls
      /// GetNextBoundaryEdge this many times.
      /// </summary>
      public uint EdgeCount;
      /// <summary>
      /// 1-based edge-list position; together with EdgeSide (0 to 2), TriangleIndex and
      /// NeighborTriangle it forms the boundary-edge cursor.
      /// </summary>
      public uint EdgeIndex;
      public uint TriangleIndex;
      public ushort EdgeSide;
      public TIN_TRIANGLE NeighborTriangle;
    }

    private SearchState wb;
    /// <summary>
    /// Allocates the fixed seed table and marks prev_v as missing, so the first query is never
    /// rejected as a repeat.
    /// </summary>
    public SCS900TTMCutFill()
    {
      wb = new SearchState();
      wb.SeedPoints = new TIN_SEEDPOINT[TIN_MaxSeedPoints];
      prev_v = new TIN_VERTEX();
      InvalidatePrevResult();
    }

    private void InvalidatePrevResult()
    {
      prev_v.north = TIN_Missing;
      prev_v.east = TIN_Missing;
      prev_v.elev = TIN_Missing;
    }

    private void SetPrevVertex(TIN_VERTEX v)
    {
      prev_v.north = v.north;
      prev_v.east = v.east;
      prev_v.elev = v.elev;
    }

    /// <summary>
    /// Only east and north are compared, and exactly; a different elevation does not make a point
    /// new.
    /// </summary>
    private bool IsSameAsPrevVertex(TIN_VERTEX v)
    {
      return (prev_v.north == v.north) && (prev_v.east == v.east);
    }

    /// <summary>
    /// Opens the model from a path and takes ownership of it. Returns false if a model is already
    /// loaded. Close leaves a borrowed file referenced and loaded, so after one is closed this
    /// overload also returns false.
    /// </summary>
    public bool OpenTTM(string strFile)
    {
      InvalidatePrevResult();

      // A model is already loaded.
      if (m_TinFile.IsFileLoaded())
        return false;

      if (!m_TinFile.OpenTTMFile(strFile, false))
        return false;
      m_IsLocaleFile = true;

      // Order matters: findStartingTriangle reads the seed table that processSeedpoints fills. A
      // failure leaves a partly prepared state, so Close is called.
      if (!processSeedpoints() || !processTTMFile() || !findStartingTriangle())
      {
        this.Close();
        return false;
      }

      m_bInitialized = true;
      return true;
    }

    /// <summary>
    /// Uses an already loaded file supplied by the caller; Close will not close it. Rejected while
    /// a model is initialized.
    /// </summary>
    public bool OpenTTM(SCS900TinFile tinFile)
    {
      InvalidatePrevResult();

      if (!tinFile.IsFileLoaded())
        return false;

      if (m_bInitialized)
        return false;

      m_TinFile = tinFile;
      m_IsLocaleFile = false;
      if (!processSeedpoints() || !processTTMFile() || !findStartingTriangle())
      {
        Close();
        return false;
      }

      m_bInitialized = true;
      return true;
    }

    public bool IsOpen()
    {
      return m_TinFile.IsFileLoaded();
    }

    public SCS900TinFile TinFile()
    {
      return m_TinFile;
    }

    /// <summary>
    /// True only after a successful OpenTTM and while the file remains loaded.
    /// </summary>
    public bool IsInitialized()
    {
      if (IsOpen() && m_bInitialized)
        return true;

      return false;
    }

    /// <summary>
    /// Leaves both arguments unchanged when not initialized; otherwise writes the header elevation
    /// range through UnitConvert.
    /// </summary>
    public void GetMinMaxElev(ref double dMinElev, ref double dMaxElev)
    {
      if (!IsInitialized())
      {
        return;
      }
      dMinElev = UnitConvert(m_TinFile.m_dMinElevation);
      dMaxElev = UnitConvert(m_TinFile.m_dMaxElevation);
    }

    /// <summary>
    /// Clears initialization; the file is closed only if this object opened it.
    /// </summary>
    public void Close()
    {
      InvalidatePrevResult();
      if(m_IsLocaleFile && m_TinFile.IsFileLoaded())
        m_TinFile.Close();

      m_IsLocaleFile = false;
      m_bInitialized = false;
      return;
    }

    /// <summary>
    /// Inclusive box test. l.start must hold the minimum corner and l.end the maximum, as
    /// FindExtents and the header extents provide.
    /// </summary>
    private bool Inside(TIN_VERTEX v, TIN_LINE l)
    {
      if ((v.east <= l.end.east) && (v.east >= l.start.east) && (v.north <= l.end.north) && (v.north >= l.start.north))
        return true;

      return false;
    }

    private void FindExtents(TIN_GEOMTRIANGLE tri, ref TIN_LINE bound)
    {
      bound.start.north = tri.v1.north;
      if (tri.v2.north < bound.start.north) bound.start.north = tri.v2.north;
      if (tri.v3.north < bound.start.north) bound.start.north = tri.v3.north;

      bound.start.east = tri.v1.east;
      if (tri.v2.east < bound.start.east) bound.start.east = tri.v2.east;
      if (tri.v3.east < bound.start.east) bound.start.east = tri.v3.east;

      bound.end.north = tri.v1.north;
      if (tri.v2.north > bound.end.north) bound.end.north = tri.v2.north;
      if (tri.v3.north > bound.end.north) bound.end.north = tri.v3.north;

      bound.end.east = tri.v1.east;
      if (tri.v2.east > bound.end.east) bound.end.east = tri.v2.east;
      if (tri.v3.east > bound.end.east) bound.end.east = tri.v3.east;
    }

    /// <summary>
    /// Point-in-triangle test in the east/north plane: a cheap bounding-box rejection, then the
    /// side of each edge from the sign of a 2D cross product. The point is inside when all three
    /// signs agree, so points on an edge or vertex count as inside whatever the triangle's winding.
    /// </summary>
    private bool InGeomTriangle(TIN_VERTEX v, TIN_GEOMTRIANGLE tri)
    {
      double sign1, sign2, sign3;
      bool neg_sign, pos_sign;

      TIN_LINE bound = new TIN_LINE();

      neg_sign = true;
      pos_sign = true;
      FindExtents(tri, ref bound);

      if (!Inside(v, bound))
        return false;

      // check against edges
      sign1 = (v.east - tri.v1.east) * (tri.v1.north - tri.v2.north) + (v.north - tri.v1.north) * (tri.v2.east - tri.v1.east);
      sign2 = (v.east - tri.v2.east) * (tri.v2.north - tri.v3.north) + (v.north - tri.v2.north) * (tri.v3.east - tri.v2.east);
      sign3 = (v.east - tri.v3.east) * (tri.v3.north - tri.v1.north) + (v.north - tri.v3.north) * (tri.v1.east - tri.v3.east);

      // Example: a point on edge v1-v2 gives sign1 = 0, which satisfies both tests, so the other
      // two signs decide.
      neg_sign = neg_sign && (sign1 <= 0.0);
      pos_sign = pos_sign && (sign1 >= 0.0);
      neg_sign = neg_sign && (sign2 <= 0.0);
      pos_sign = pos_sign && (sign2 >= 0.0);
      neg_sign = neg_sign && (sign3 <= 0.0);
      pos_sign = pos_sign && (sign3 >= 0.0);

      return neg_sign || pos_sign;
    }

    /// <summary>
    /// Centroid of the triangle, used as the new seed position so the next walk starts inside the
    /// triangle just found.
    /// </summary>
    private void CalcTriangleCenter(TIN_VERTEX v1, TIN_VERTEX v2, TIN_VERTEX v3, ref double north, ref double east)
    {
      north = ((v1.north + v2.north + v3.north) / 3.0);
      east = ((v1.east + v2.east + v3.east) / 3.0);
    }

    /// <summary>
    /// Walks from the closest seed toward v along a straight search line, each time stepping into
    /// the neighbor across the edge the line crosses, until the current triangle contains v. On
    /// true, wb.CurrentTriangle and wb.CurrentGeomTriangle hold that triangle. On false the cached
    /// state may already have moved; when v is judged outside, the seed is reset to the centroid of
    /// the last triangle reached.
    /// </summary>
    private bool IsClosestTriangle(ref TIN_VERTEX v)
    {
      TIN_LINE intLine = new TIN_LINE();
      TIN_LINE edgeLine = new TIN_LINE();
      double intPoint = TIN_Missing;
      uint nearestTriangle = 0;
      uint edgeTriangle = 0;
      uint searchTriangle = TIN_NoNeighborMinusOne;
      TIN_VERTEX intVertex = new TIN_VERTEX();

      TIN_SEEDPOINT st = new TIN_SEEDPOINT();

      // Find closest seed point
      if (!FindClosestSeedpoint(ref v, ref st))
        return false;

      // Reload only when the closest seed lies in another triangle; otherwise the cached triangle
      // from the previous query is kept.
      if (st.triangleIndex != wb.CurrentSeed.triangleIndex)
      {
        wb.CurrentSeed = st;
        if (!getTriangleByIndex(st.triangleIndex, ref wb.CurrentTriangle, ref wb.CurrentGeomTriangle))
        {
          // invalid triangle
          return false;
        }
      }

      // Starting prevTriangle at the sentinel means no side is excluded in the first step.
      uint prevTriangle = TIN_NoNeighborMinusOne;
      uint currentTriangle = wb.CurrentSeed.triangleIndex;
      intLine.start.east = st.east;
      intLine.start.north = st.north;
      // The line's start stays fixed for the whole walk, so each step tests the same seed-to-v
      // line against the current triangle's edges.
      intLine.end = v;

      // walk from the seed point towards the target through the crossed triangles
      while (!InGeomTriangle(v, wb.CurrentGeomTriangle))
      {
        uint neighbor = 0;
        ushort side;
        for (side = 0; side < 3; side++)
        {
          if (side == 0)
          {
            edgeLine.start = wb.CurrentGeomTriangle.v1;
            edgeLine.end = wb.CurrentGeomTriangle.v2;
            neighbor = wb.CurrentTriangle.neighbors1;
          }
          else if (side == 1)
          {
            edgeLine.start = wb.CurrentGeomTriangle.v2;
            edgeLine.end = wb.CurrentGeomTriangle.v3;
            neighbor = wb.CurrentTriangle.neighbors2;
          }
          else
          {
            edgeLine.start = wb.CurrentGeomTriangle.v3;
            edgeLine.end = wb.CurrentGeomTriangle.v1;
            neighbor = wb.CurrentTriangle.neighbors3;
          }

          // Skip the edge back to the triangle just left, so the walk cannot bounce between two
          // triangles. A crossing parameter of exactly 0, at the seed end of the line, also
          // selects the edge.
          if (neighbor != prevTriangle)
          {
            intVertex = new TIN_VERTEX();
            if (FindLineIntersection(ref intLine, ref edgeLine, ref intPoint, ref intVertex) || (intPoint == 0))
              break;
          }
        }

        // No edge of the current triangle crosses the search line, so the walk cannot continue.
        if (side == 3)
          return false;

        searchTriangle = neighbor;
        prevTriangle = currentTriangle;

        // The line leaves through a boundary side. If v is within the model boundary, the line
        // must re-enter the model, so every boundary side is tested against it.
        if (searchTriangle == TIN_NoNeighbor)
        {
          if (!m_TinFile.IsWithinBoundary(v))
          {
            // assume outside
            // use center of starting triangle
            CalcTriangleCenter(wb.CurrentGeomTriangle.v1, wb.CurrentGeomTriangle.v2, wb.CurrentGeomTriangle.v3, ref wb.CurrentSeed.north, ref wb.CurrentSeed.east);
            wb.CurrentSeed.triangleIndex = currentTriangle;
            return false;
          }

          ushort intCount = 0;
          double farthest = 0;
          for (uint edge = 0; edge < wb.EdgeCount; edge++)
          {
            if (!GetNextBoundaryEdge(edge == 0, ref edgeLine, ref edgeTriangle))
              return false;

            if (FindLineIntersection(ref intLine, ref edgeLine, ref intPoint, ref intVertex))
            {
              intCount++;
              if (intPoint > farthest)
              {
                // save farthest
                farthest = intPoint;
                nearestTriangle = edgeTriangle;
              }
            }
          }

          // An odd or zero crossing count is treated as v outside. With an even, nonzero count the
          // walk resumes in the triangle that owns the crossing farthest along the line, nearest
          // v; for example, crossings at 0.3 and 0.8 resume at the 0.8 side.
          if (((intCount & 1) != 0) || (intCount == 0))
          {
            // assume outside
            // use center of starting triangle
            CalcTriangleCenter(wb.CurrentGeomTriangle.v1, wb.CurrentGeomTriangle.v2, wb.CurrentGeomTriangle.v3, ref wb.CurrentSeed.north, ref wb.CurrentSeed.east);
            wb.CurrentSeed.triangleIndex = currentTriangle;
            return false;
          }
          searchTriangle = nearestTriangle;
          // Setting prevTriangle to TIN_NoNeighbor makes the next step skip this triangle's
          // boundary sides, since those carry that neighbor value.
          prevTriangle = TIN_NoNeighbor;
        }

        // something wrong if new triangle not found
        if (!getTriangleByIndex(searchTriangle, ref wb.CurrentTriangle, ref wb.CurrentGeomTriangle))
          return false;

        currentTriangle = searchTriangle;
      }

      // searchTriangle keeps its sentinel when the loop never ran; otherwise the centroid of the
      // found triangle becomes the seed for the next query.
      if (searchTriangle != TIN_NoNeighborMinusOne)
      {
        // remember the found triangle for the next search
        CalcTriangleCenter(wb.CurrentGeomTriangle.v1, wb.CurrentGeomTriangle.v2, wb.CurrentGeomTriangle.v3, ref wb.CurrentSeed.north, ref wb.CurrentSeed.east);
        wb.CurrentSeed.triangleIndex = searchTriangle;
      }
      return true;
    }

    /// <summary>
    /// Intersects two segments in the east/north plane. On true, intPoint is the parameter t along
    /// line1 (0 at its start, 1 at its end) and intVertex is the crossing. Neither line is
    /// modified; FixLineOrientation writes sorted copies into the bounds.
    /// </summary>
    private bool FindLineIntersection(ref TIN_LINE line1, ref TIN_LINE line2, ref double intPoint, ref TIN_VERTEX intVertex)
    {
      TIN_LINE bound1 = new TIN_LINE();
      TIN_LINE bound2 = new TIN_LINE();

      FixLineOrientation(ref line1, ref bound1);
      FixLineOrientation(ref line2, ref bound2);

      // Segments whose bounding boxes do not overlap on either axis cannot intersect.
      if ((bound1.start.north > bound2.end.north) || (bound1.end.north < bound2.start.north))
      {
        intPoint = TIN_Missing;
        return false;
      }

      if ((bound1.start.east > bound2.end.east) || (bound1.end.east < bound2.start.east))
      {
        intPoint = TIN_Missing;
        return false;
      }

      TIN_VERTEX v1 = new TIN_VERTEX();
      TIN_VERTEX v2 = new TIN_VERTEX();
      v1.north = line1.end.north - line1.start.north;
      v1.east = line1.end.east - line1.start.east;

      v2.north = line2.end.north - line2.start.north;
      v2.east = line2.end.east - line2.start.east;

      // t is the cross product of (line2.start - line1.start) with line2's direction, divided by
      // the cross product of the two directions. Example: line1 from (n 0, e 0) to (n 2, e 0) and
      // line2 from (n 1, e -1) to (n 1, e 1) give denom 4, numer 2 and t 0.5, so the crossing is
      // at (n 1, e 0).
      double denom = v1.north * v2.east - v2.north * v1.east;
      double numer = (line2.start.north - line1.start.north) * v2.east - (line2.start.east - line1.start.east) * v2.north;

      // Ratios beyond TIN_Humungous are rejected before dividing; on this return and the next,
      // intPoint keeps its previous value.
      if (System.Math.Abs(numer) > System.Math.Abs(denom) * TIN_Humungous)
        return false;

      // assume parallel
      if (System.Math.Abs(denom) < TIN_Miniscule)
        return false;

      intPoint = numer / denom;
      // t above 1 lies past line1's end; negative t is not rejected here but fails line1's span
      // check below.
      if (intPoint > 1.0)
        return false;

      // find actual intersection point
      intVertex.north = line1.start.north + (intPoint * v1.north);
      intVertex.east = line1.start.east + (intPoint * v1.east);

      if (!InsideSpan(intVertex, line1))
        return false;

      return InsideSpan(intVertex, line2);
    }

    /// <summary>
    /// Checks v against the segment's range on whichever axis the segment spans more, using a
    /// half-open interval: the lower end is included, the upper end excluded. Example: for a
    /// segment from east 5 to east 2 with little north change, east 2 passes and east 5 fails.
    /// </summary>
    private bool InsideSpan(TIN_VERTEX v, TIN_LINE l)
    {
      double bound1, bound2;

      double eastDiff = System.Math.Abs(l.end.east - l.start.east);
      double northDiff = System.Math.Abs(l.end.north - l.start.north);

      if (eastDiff > northDiff)
      {
        if (l.end.east > l.start.east)
        {
          bound1 = l.start.east;
          bound2 = l.end.east;
        }
        else
        {
          bound1 = l.end.east;
          bound2 = l.start.east;
        }
        return (v.east >= bound1) && (v.east < bound2);
      }

      if (l.end.north > l.start.north)
      {
        bound1 = l.start.north;
        bound2 = l.end.north;
      }
      else
      {
        bound1 = l.end.north;
        bound2 = l.start.north;
      }
      return (v.north >= bound1) && (v.north < bound2);
    }

    /// <summary>
    /// Cursor over boundary sides: each call returns the next neighborless side among the edge-list
    /// triangles, with its end vertices and owning triangle. When first is true it restarts at
    /// edge-list entry 1, side 0; otherwise it continues from the position kept in wb. Returns
    /// false if the list runs out before a side is found.
    /// </summary>
    private bool GetNextBoundaryEdge(bool first, ref TIN_LINE edgeLine, ref uint edgeTriangle)
    {
      uint vertex1 = 0, vertex2 = 0;
      uint triangle = 0;

      if (first)
      {
        wb.EdgeIndex = 1;
        wb.EdgeSide = 0;
        if (!m_TinFile.GetEdgeTriangle(wb.EdgeIndex, ref triangle) || !m_TinFile.GetTriangle(triangle, ref wb.NeighborTriangle))
          return false;
        wb.TriangleIndex = triangle;
      }

      if (wb.EdgeIndex > wb.EdgeCount)
        return false;

      bool found = false;
      do
      {
        uint neighbor;
        if (wb.EdgeSide == 0)
        {
          neighbor = wb.NeighborTriangle.neighbors1;
          vertex1 = wb.NeighborTriangle.vertices1;
          vertex2 = wb.NeighborTriangle.vertices2;
        }
        else if (wb.EdgeSide == 1)
        {
          neighbor = wb.NeighborTriangle.neighbors2;
          vertex1 = wb.NeighborTriangle.vertices2;
          vertex2 = wb.NeighborTriangle.vertices3;
        }
        else
        {
          neighbor = wb.NeighborTriangle.neighbors3;
          vertex1 = wb.NeighborTriangle.vertices3;
          vertex2 = wb.NeighborTriangle.vertices1;
        }

        if (neighbor == TIN_NoNeighbor)
        {
          m_TinFile.GetVertex(vertex1, ref edgeLine.start);
          m_TinFile.GetVertex(vertex2, ref edgeLine.end);
          edgeTriangle = wb.TriangleIndex;
          found = true;
        }

        // Advance past the side just examined before returning, so the next call starts at the
        // following side.
        wb.EdgeSide++;
        if (wb.EdgeSide == 3)
        {
          // move on to the next edge triangle
          wb.EdgeIndex++;
          wb.EdgeSide = 0;
          if (!m_TinFile.GetEdgeTriangle(wb.EdgeIndex, ref triangle) || !m_TinFile.GetTriangle(triangle, ref wb.NeighborTriangle))
          {
            if (!found)
              return false;
          }
          wb.TriangleIndex = triangle;
        }
      }
      while (!found);

      return true;
    }

    /// <summary>
    /// Picks the seed nearest v by squared east/north distance. The current seed is kept unless
    /// some table entry is strictly closer. Always returns true.
    /// </summary>
    private bool FindClosestSeedpoint(ref TIN_VERTEX v, ref TIN_SEEDPOINT st)
    {
      ushort i;
      double delta, minDelta;
      ushort closest;
      double nDiff, eDiff;

      nDiff = v.north - wb.CurrentSeed.north;
      eDiff = v.east - wb.CurrentSeed.east;
      minDelta = nDiff * nDiff + eDiff * eDiff;
      // TIN_MaxSeedPoints is never a valid table index, so it marks that the current seed won.
      closest = TIN_MaxSeedPoints;

      for (i = 0; i < wb.SeedCount; i++)
      {
        nDiff = v.north - wb.SeedPoints[i].north;
        eDiff = v.east - wb.SeedPoints[i].east;
        delta = nDiff * nDiff + eDiff * eDiff;
        
        if (delta < minDelta)
        {
          minDelta = delta;
          closest = i;
        }
      }

      if (closest < TIN_MaxSeedPoints)
        st = wb.SeedPoints[closest];
      else
        st = wb.CurrentSeed;
      return true;
    }

    /// <summary>
    /// Loads a triangle's topology and its three vertex coordinates; returns false if any read
    /// fails, and the outputs may then be partly written.
    /// </summary>
    private bool getTriangleByIndex(uint triangle, ref TIN_TRIANGLE tr, ref TIN_GEOMTRIANGLE geomTriangle)
    {
      if (m_TinFile.GetTriangle(triangle, ref tr)
        && m_TinFile.GetVertex(tr.vertices1, ref geomTriangle.v1)
        && m_TinFile.GetVertex(tr.vertices2, ref geomTriangle.v2)
        && m_TinFile.GetVertex(tr.vertices3, ref geomTriangle.v3))
        return true;

      return false;
    }

    /// <summary>
    /// Writes an axis-aligned copy of inLine to outLine: start gets the smaller and end the larger
    /// value, for east and for north independently.
    /// </summary>
    private void FixLineOrientation(ref TIN_LINE inLine, ref TIN_LINE outLine)
    {
      if (inLine.start.east > inLine.end.east)
      {
        outLine.start.east = inLine.end.east;
        outLine.end.east = inLine.start.east;
      }
      else
      {
        outLine.start.east = inLine.start.east;
        outLine.end.east = inLine.end.east;
      }

      if (inLine.start.north > inLine.end.north)
      {
        outLine.start.north = inLine.end.north;
        outLine.end.north = inLine.start.north;
      }
      else
      {
        outLine.start.north = inLine.start.north;
        outLine.end.north = inLine.end.north;
      }
    }

    /// <summary>
    /// Elevation at point's x/y (east/north) on the plane through v1, v2 and v3. Non-slope offsets
    /// are added vertically to the plane elevation. A Slope offset instead moves the plane along
    /// its unit normal by offsetValue and evaluates it again with no offset.
    /// </summary>
    private double CalcSurfaceElevation(NLLocation point, NLLocation v1, NLLocation v2, NLLocation v3, SurfaceOffsetType offsetType, double offsetValue)
    {
      if (point.z == TIN_Missing)
        return TIN_Missing;

      NLLocation p1 = v1;
      NLLocation p2 = v2;
      NLLocation p3 = v3;

      // separate coincident vertices slightly
      if (v1.IsEqual2d(v2))
        p1 = new NLLocation(p1.x + 0.0001, p1.y, p1.z);
      if (v1.IsEqual2d(v3))
        p1 = new NLLocation(p1.x + 0.0001, p1.y, p1.z);
      if (v2.IsEqual2d(v3))
        p2 = new NLLocation(p2.x + 0.0001, p2.y, p2.z);

      // Example: p3 (0,0,10), p1 (1,0,11) and p2 (0,1,10) give the upward unit normal (-0.707, 0,
      // 0.707). At point (0.5, 0.5) the elevation is 10 + 0.707*0.5/0.707 = 10.5, on the plane z =
      // 10 + x.
      NLLocation edge1 = p1 - p3;
      NLLocation edge2 = p2 - p3;
      NLLocation normal = NLMath.CrossProduct3D(edge2, edge1);
      // Flipping to a non-negative z makes the normal point up whatever the vertex order, so a
      // positive Slope offset raises the surface.
      if (normal.z < 0.0)
        normal *= -1.0;

      if (normal.Length > 0.000001)
        normal = normal.GetNormal();

      double elevation = p3.z;
      // A near-vertical face leaves the elevation at p3.z.
      if (Math.Abs(normal.z) > TIN_Miniscule)
        elevation += (-normal.x * (point.x - p3.x) - normal.y * (point.y - p3.y)) / normal.z;

      // With a near-zero normal, a Slope offset falls back to adding offsetValue vertically.
      if ((normal.Length > 0.000001) && (offsetType == SurfaceOffsetType.Slope))
      {
        // apply offset perpendicular to the surface
        NLLocation offsetV1 = p1 + normal * offsetValue;
        NLLocation offsetV2 = p2 + normal * offsetValue;
        NLLocation offsetV3 = p3 + normal * offsetValue;
        return CalcSurfaceElevation(point, offsetV1, offsetV2, offsetV3, SurfaceOffsetType.Distance, 0.0);
      }

      return elevation + offsetValue;
    }

    /// <summary>
    /// Computes the upward unit normal of the current triangle from its unshifted vertices and
    /// writes the offset surface elevation at coord into elevation. coord must be model-relative,
    /// like the cached triangle.
    /// </summary>
    private NLLocation CalcTriangleNormal(ref TIN_VERTEX coord, ref double elevation, SurfaceOffsetType offsetType, double offsetValue)
    {
      NLLocation v1 = new NLLocation(wb.CurrentGeomTriangle.v1.east, wb.CurrentGeomTriangle.v1.north, wb.CurrentGeomTriangle.v1.elev);
      NLLocation v2 = new NLLocation(wb.CurrentGeomTriangle.v2.east, wb.CurrentGeomTriangle.v2.north, wb.CurrentGeomTriangle.v2.elev);
      NLLocation v3 = new NLLocation(wb.CurrentGeomTriangle.v3.east, wb.CurrentGeomTriangle.v3.north, wb.CurrentGeomTriangle.v3.elev);
      NLLocation point = new NLLocation(coord.east, coord.north, coord.elev);

      NLLocation edge1 = v1 - v2;
      NLLocation edge2 = v3 - v2;
      NLLocation normal = NLMath.CrossProduct3D(edge2, edge1);
      if (normal.z < 0.0)
        normal *= -1.0;

      if (normal.Length > 0.0)
        normal = normal.GetNormal();

      elevation = CalcSurfaceElevation(point, v1, v2, v3, offsetType, offsetValue);
      return normal;
    }

    /// <summary>
    /// Vertical distance from the model surface to coord: coord.elev minus the offset surface
    /// elevation, so a point above the surface gives a positive value. Returns false with
    /// Double.MaxValue when not initialized, when the model has no triangles, when coord is outside
    /// the header extents or repeats the last failed point, or when no containing triangle is
    /// found.
    /// </summary>
    public bool GetVerticalCutFill(TIN_VERTEX coord, out double cutFill, SurfaceOffsetType offsetType, double offsetValue)
    {
      if (!m_bInitialized)
      {
        cutFill = Double.MaxValue;
        return false;
      }

      TIN_LINE borders = new TIN_LINE();

      uint maxTriangles = m_TinFile.GetTriangleCount();
      if (maxTriangles < 1)
      {
        cutFill = Double.MaxValue;
        return false;
      }

      TIN_VERTEX relativeCoord = coord;

      borders.start.north = m_TinFile.GetHeader().northMin;
      borders.start.east = m_TinFile.GetHeader().eastMin;
      borders.end.north = m_TinFile.GetHeader().northMax;
      borders.end.east = m_TinFile.GetHeader().eastMax;

      // The extents test uses the coordinate before the header offsets are subtracted; the repeat
      // test compares against the last failed coordinate.
      if (!Inside(coord, borders) || IsSameAsPrevVertex(coord))
      {
        cutFill = Double.MaxValue;
        return false;
      }

      // UnitConvert and GetTriangleParams add these offsets back to model vertices, so the search
      // works in model-relative east/north; elevations are not shifted.
      relativeCoord.north = relativeCoord.north - m_TinFile.GetHeader().northOffset;
      relativeCoord.east = relativeCoord.east - m_TinFile.GetHeader().eastOffset;

      // The cached current triangle is tested first, and the seed walk runs only when it misses. A
      // failed walk records coord, so the same point is refused next time without a walk.
      if (!InGeomTriangle(relativeCoord, wb.CurrentGeomTriangle) && !IsClosestTriangle(ref relativeCoord))
      {
        SetPrevVertex(coord);
        cutFill = Double.MaxValue;
        return false;
      }

      cutFill = 0;
      CalcTriangleNormal(ref relativeCoord, ref cutFill, offsetType, offsetValue);
      // Example: a surface elevation of 10.5 and coord.elev 12 give 10.5 - 12 = -1.5, negated to
      // 1.5.
      cutFill = cutFill - coord.elev;
      cutFill = -cutFill;
      return true;
    }

    /// <summary>
    /// Same search and rejections as GetVerticalCutFill; for Slope offsets the vertical difference
    /// is scaled by the normal's z, giving the distance perpendicular to the offset surface.
    /// </summary>
    public bool GetCutFillByOffsetType(TIN_VERTEX coord, out double cutFill, Brimeto.SCS900.Framework.Data.SurfaceOffsetType offsetType, double offsetValue)
    {
      if (!m_bInitialized)
      {
        cutFill = Double.MaxValue;
        return false;
      }

      TIN_LINE borders = new TIN_LINE();

      uint maxTriangles = m_TinFile.GetTriangleCount();
      if (maxTriangles < 1)
      {
        cutFill = Double.MaxValue;
        return false;
      }

      TIN_VERTEX relativeCoord = coord;

      borders.start.north = m_TinFile.GetHeader().northMin;
      borders.start.east = m_TinFile.GetHeader().eastMin;
      borders.end.north = m_TinFile.GetHeader().northMax;
      borders.end.east = m_TinFile.GetHeader().eastMax;

      if (!Inside(coord, borders) || IsSameAsPrevVertex(coord))
      {
        cutFill = Double.MaxValue;
        return false;
      }

      relativeCoord.north = relativeCoord.north - m_TinFile.GetHeader().northOffset;
      relativeCoord.east = relativeCoord.east - m_TinFile.GetHeader().eastOffset;

      if (!InGeomTriangle(relativeCoord, wb.CurrentGeomTriangle) && !IsClosestTriangle(ref relativeCoord))
      {
        SetPrevVertex(coord);
        cutFill = Double.MaxValue;
        return false;
      }

      cutFill = 0;
      NLLocation normal = CalcTriangleNormal(ref relativeCoord, ref cutFill, offsetType, offsetValue);
      cutFill = cutFill - coord.elev;
      if (offsetType == SurfaceOffsetType.Slope)
      {
        // Example: on a 45-degree face normal.z is about 0.707, so a vertical difference of 1.5
        // becomes about 1.06.
        cutFill = cutFill * normal.z;
      }
      cutFill = -cutFill;
      return true;
    }

    public byte GetGradeUnits()
    {
      return m_TinFile.GetVertexUnit();
    }

    /// <summary>
    /// Missing values pass through unchanged; other values are scaled by 0.3048 only when the
    /// model's vertex unit code is 2.
    /// </summary>
    public double UnitConvert(double dValue)
    {
      if (Brimeto.Notelib.NLConstants.IsMissingValue(dValue))
      {
        return dValue;
      }

      bool metric = (GetGradeUnits() == 2);
      if (!metric)
      {
        return (dValue);
      }
      else
      {
        return (0.3048 * dValue);                                          // feet to meters
      }
    }

    /// <summary>
    /// Turns a model-relative vertex into absolute output coordinates. When the unit code is 2, the
    /// vertex and the header offsets are both scaled by 0.3048; then the offsets are added to east
    /// and north. Elevation gets no offset.
    /// </summary>
    public void UnitConvert(ref TIN_VERTEX v)
    {
      bool metric = (GetGradeUnits() == 2);

      double dA, dB;
      if (!metric)
      {
        dA = GetEastOffset();
      }
      else
      {
        dA = 0.3048 * GetEastOffset();
      }

      if (!metric)
      {
        dB = GetNorthOffset();
      }
      else
      {
        dB = 0.3048 * GetNorthOffset();
      }

      if (metric)
      {
        v.east = v.east * 0.3048;
        v.north = v.north * 0.3048;
        v.elev = v.elev * 0.3048;
      }

      v.east = v.east + dA;
      v.north = v.north + dB;
    }

    internal double GetEastOffset()
    {
      return m_TinFile.GetHeader().eastOffset;
    }
    internal double GetNorthOffset()
    {
      return m_TinFile.GetHeader().northOffset;
    }

    /// <summary>
    /// Returns the current triangle's vertices with the header offsets added back to east and north
    /// and elevations unchanged; always true.
    /// </summary>
    private bool GetTriangleParams(ref TIN_VERTEX v1, ref TIN_VERTEX v2, ref TIN_VERTEX v3)
    {
      double tmp = m_TinFile.GetHeader().eastOffset;

      v1.elev = wb.CurrentGeomTriangle.v1.elev;
      v1.north = wb.CurrentGeomTriangle.v1.north + m_TinFile.GetHeader().northOffset;
      v1.east = wb.CurrentGeomTriangle.v1.east + tmp;

      v2.elev = wb.CurrentGeomTriangle.v2.elev;
      v2.east = wb.CurrentGeomTriangle.v2.east + tmp;
      v2.north = wb.CurrentGeomTriangle.v2.north + m_TinFile.GetHeader().northOffset;

      v3.east = wb.CurrentGeomTriangle.v3.east + tmp;
      v3.elev = wb.CurrentGeomTriangle.v3.elev;
      v3.north = wb.CurrentGeomTriangle.v3.north + m_TinFile.GetHeader().northOffset;

      return true;
    }

    /// <summary>
    /// Reports the triangle the next walk will start from.
    /// </summary>
    private bool GetSeedTriangle(ref uint triangle)
    {
      triangle = wb.CurrentSeed.triangleIndex;
      return true;
    }

    public uint GetVertexCount()
    {
      return m_TinFile.GetVertexCount();
    }

    public uint GetTriangleCount()
    {
      return m_TinFile.GetTriangleCount();
    }

    public bool GetFileVertex(uint i, ref TIN_VERTEX v)
    {
      return m_TinFile.GetVertex(i, ref v);
    }

    public bool GetFileTriangle(uint i, ref TIN_TRIANGLE t)
    {
      return m_TinFile.GetTriangle(i, ref t);
    }

    /// <summary>
    /// Builds extents from the header's min and max corners, with each coordinate passed through
    /// UnitConvert(double), which scales but adds no offsets.
    /// </summary>
    public void GetExtents(out Brimeto.Notelib.NLExtents extents)
    {
      extents = new Brimeto.Notelib.NLExtents();

      extents.AddPoint(new Brimeto.Notelib.NLLocation(UnitConvert(m_TinFile.GetHeader().eastMax),
                                UnitConvert(m_TinFile.GetHeader().northMax)));
      extents.AddPoint(new Brimeto.Notelib.NLLocation(UnitConvert(m_TinFile.GetHeader().eastMin),
                                UnitConvert(m_TinFile.GetHeader().northMin)));
    }

    /// <summary>
    /// Copies seed points 1..n from the file (1-based) into the table, where n is the header count
    /// capped at TIN_MaxSeedPoints. SeedCount records how many were read, and the result is true
    /// only if all n were read. A header count of zero therefore succeeds here, but
    /// findStartingTriangle then fails.
    /// </summary>
    private bool processSeedpoints()
    {
      uint total = m_TinFile.GetHeader().seedCount;
      if (total > TIN_MaxSeedPoints)
        total = TIN_MaxSeedPoints;

      uint i;
      for (i = 0; i < total; i++)
      {
        if (!m_TinFile.GetSeedPoint(i + 1, ref wb.SeedPoints[i]))
          break;
      }
      wb.SeedCount = i;

      return i == total;
    }

    /// <summary>
    /// Counts the neighborless sides of every edge-list triangle into wb.EdgeCount, so a triangle
    /// with two boundary sides adds 2. Returns true only if every entry was read.
    /// </summary>
    private bool processTTMFile()
    {
      TIN_TRIANGLE tr = new TIN_TRIANGLE();
      uint edgeTriangle = 0;
      uint i;

      wb.EdgeCount = 0;

      // Count the triangle sides that have no neighbor.
      for (i = 0; i < m_TinFile.GetHeader().edgelistCount; i++)
      {
        if (!m_TinFile.GetEdgeTriangle(i + 1, ref edgeTriangle))
          break;

        if (!m_TinFile.GetTriangle(edgeTriangle, ref tr))
          break;

        if (tr.neighbors1 == TIN_NoNeighbor)
          wb.EdgeCount++;

        if (tr.neighbors2 == TIN_NoNeighbor)
          wb.EdgeCount++;

        if (tr.neighbors3 == TIN_NoNeighbor)
          wb.EdgeCount++;
      }

      return (i == m_TinFile.GetHeader().edgelistCount);
    }

    /// <summary>
    /// Makes the first seed and its triangle the starting point of the first walk; fails if no
    /// seeds were read.
    /// </summary>
    private bool findStartingTriangle()
    {
      if (wb.SeedCount == 0)
        return false;

      wb.CurrentSeed = wb.SeedPoints[0];
      if (getTriangleByIndex(wb.CurrentSeed.triangleIndex, ref wb.CurrentTriangle, ref wb.CurrentGeomTriangle))
        return true;

      return false;
    }

    /// <summary>
    /// Builds the model's outer boundary as a ring of absolute vertices in output units. Boundary
    /// sides are collected as vertex pairs, then reordered so that each pair starts where the
    /// previous one ends. The ring is read as the first vertex followed by each pair's end vertex.
    /// Always returns true.
    /// </summary>
    public bool GetTTMBoundary(List<NLLocation> boundary)
    {
      // Need to make sure the passed list is empty
      boundary.Clear();

      uint edgeCount = m_TinFile.GetEdgeListCount();

      // Upper limit for the number of visited edge triangles
      uint maxLoops = edgeCount + edgeCount;

      uint triangleIndex = 0;
      TIN_TRIANGLE currTriangle = new TIN_TRIANGLE();
      TIN_TRIANGLE neighborTriangle = new TIN_TRIANGLE();

      List<uint> boundaryVertices = new List<uint>();
      short[] checkVertex = new short[3];

      uint loopCount;
      uint edge;

      // Loop through all edge triangles looking for sides without a neighbor.
      for (edge = 1, loopCount = 0; (edge <= edgeCount) && (loopCount < maxLoops); edge++, loopCount++)
      {
        m_TinFile.GetEdgeTriangle(edge, ref triangleIndex);
        m_TinFile.GetTriangle(triangleIndex, ref currTriangle);
        // checkVertex[j] counts how often the triangle's vertex j appears in its neighbors.
        checkVertex = new short[3];

        // Count for each vertex how many neighbor triangles share it.
        for (uint side = 0; side < 3; side++)
        {
          uint neighbor = 0;
          if (side == 0)
            neighbor = currTriangle.neighbors1;
          else if (side == 1)
            neighbor = currTriangle.neighbors2;
          else
            neighbor = currTriangle.neighbors3;

          if (neighbor != TIN_NoNeighbor)
          {
            m_TinFile.GetTriangle(neighbor, ref neighborTriangle);

            for (int j = 0; j < 3; j++)
            {
              uint vertex1 = 0;
              if (j == 0)
                vertex1 = currTriangle.vertices1;
              else if (j == 1)
                vertex1 = currTriangle.vertices2;
              else
                vertex1 = currTriangle.vertices3;

              for (int k = 0; k < 3; k++)
              {
                uint vertex2 = 0;
                if (k == 0)
                  vertex2 = neighborTriangle.vertices1;
                else if (k == 1)
                  vertex2 = neighborTriangle.vertices2;
                else
                  vertex2 = neighborTriangle.vertices3;

                if (vertex1 == vertex2)
                  checkVertex[j]++;
              }
            }
          }
        }

        // Save the endpoints of the sides that are not shared by an adjacent triangle.
        for (uint side = 0; side < 3; side++)
        {
          uint vertex1, vertex2, vertex3;
          if ((side % 3) == 0)
          {
            vertex1 = currTriangle.vertices1;
            vertex2 = currTriangle.vertices2;
            vertex3 = currTriangle.vertices3;
          }
          else if ((side % 3) == 1)
          {
            vertex1 = currTriangle.vertices2;
            vertex2 = currTriangle.vertices3;
            vertex3 = currTriangle.vertices1;
          }
          else
          {
            vertex1 = currTriangle.vertices3;
            vertex2 = currTriangle.vertices1;
            vertex3 = currTriangle.vertices2;
          }

          // A vertex shared with two neighbors lies on both neighboring sides, so the side
          // opposite it is the only boundary side, and the remaining sides are not checked.
          // Example: neighbors across v1-v2 and v3-v1 give counts 2, 1, 1 and the pair (v2, v3).
          if (checkVertex[side] == 2)
          {
            boundaryVertices.Add(vertex2);
            boundaryVertices.Add(vertex3);
            break;
          }

          // A vertex that appears in no neighbor means only the opposite side has a neighbor, so
          // both sides meeting at it, (vertex1, vertex2) and (vertex3, vertex1), are added.
          if (checkVertex[side] == 0)
          {
            boundaryVertices.Add(vertex1);
            boundaryVertices.Add(vertex2);
            boundaryVertices.Add(vertex3);
            boundaryVertices.Add(vertex1);
          }
        }
      }

      // Sort the segment pairs so that the end of each pair is followed by the pair starting with it.
      uint index = 1;
      // Example: for pairs (A,B),(C,A),(B,C), at index 1 the end B matches the pair starting at
      // index 4, which is swapped into place, giving (A,B),(B,C),(C,A). At index 3 the end C
      // matches the pair that is already next. Sorting stops early if some end has no following
      // pair.
      while (index < boundaryVertices.Count - 1)
      {
        uint currentVertex = boundaryVertices[(int)index];
        bool found = false;

        for (uint next = index + 1; next < boundaryVertices.Count; next += 2)
        {
          if (boundaryVertices[(int)next] == currentVertex)
          {
            uint temp1 = boundaryVertices[(int)index + 1];
            uint temp2 = boundaryVertices[(int)index + 2];
            boundaryVertices[(int)index + 1] = boundaryVertices[(int)next];
            boundaryVertices[(int)index + 2] = boundaryVertices[(int)next + 1];
            boundaryVertices[(int)next] = temp1;
            boundaryVertices[(int)next + 1] = temp2;
            index += 2;
            found = true;
            break;
          }
        }

        if (!found)
          break;
      }

      // Convert to NLLocation
      TIN_VERTEX vertex = new TIN_VERTEX();
      // The output is the first vertex, then the end of each pair, e.g. A, B, C, A, so the first
      // point repeats at the end when the chain closes.
      m_TinFile.GetVertex(boundaryVertices[0], ref vertex);
      UnitConvert(ref vertex);
      boundary.Add(new NLLocation(vertex.east, vertex.north, vertex.elev));

      for (index = 1; index < boundaryVertices.Count; index += 2)
      {
        m_TinFile.GetVertex(boundaryVertices[(int)index], ref vertex);
        UnitConvert(ref vertex);
        boundary.Add(new NLLocation(vertex.east, vertex.north, vertex.elev));
      }

      return true;
    }
  }
}

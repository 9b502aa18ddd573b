/*
 * Builds the surfaces used by the merge layers. The measured-surface members pass calls through to
 * the base class's measured surface. The initial surface is filled from either a TIN file or a VCL
 * document. Each source is read as a lazy sequence of triangles carrying locations, vertex ids and
 * neighbour ids. The create methods add each distinct vertex once and add triangle edges as break
 * lines, so a shared edge is added only once. Filling is bracketed by StartPopulate and
 * FinishPopulate, and a cancelled workflow command makes the create methods return false before
 * FinishPopulate runs.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900VclSurfaceLayers : VclMergeSurfaceLayers, IVclMergeSurfaceLayers
    {
        public SCS900VclSurfaceLayers()
        {
            
        }

        /// <summary>
        /// Marks the start of filling the measured surface; call it before adding vertices, break
        /// lines or a boundary, and call MeasuredSurfaceFinishPopulate afterwards.
        /// </summary>
        public void MeasuredSurfaceStartPopulate()
        {
            GetMeasuredSurface().StartPopulate();
        }

        public void MeasuredSurfaceFinishPopulate()
        {
            GetMeasuredSurface().FinishPopulate();
        }

        /// <summary>
        /// The `as` cast passes null to SetBoundary when the polyline is not an SCS900Polyline.
        /// </summary>
        public void MeasuredSurfaceSetBoundary(IGCPolyline boundary)
        {
            GetMeasuredSurface().SetBoundary(boundary as SCS900Polyline);
        }

        /// <summary>
        /// Returns true whatever AddVertex does, unlike the break-line method, which passes on the
        /// surface's own result.
        /// </summary>
        public bool MeasuredSurfaceAddVertex(double x, double y, double z)
        {
            GetMeasuredSurface().AddVertex(x, y, z);
            return true;
        }

        public bool MeasuredSurfaceAddBreakLine(double x, double y, double z, double x1, double y1, double z1)
        {
            return GetMeasuredSurface().AddBreakLine(x, y, z, x1, y1, z1);
        }

        public IEnumerable<VclSurfaceTriangle> MeasuredSurfaceGetTriangles()
        {
            return GetMeasuredSurface().GetTriangles();
        }

		#region Surface Layers

      /// <summary>
      /// Returns the location of a TIN vertex, reading it from the file only the first time and
      /// caching it in the shared array, which the caller owns and this method may replace.
      /// </summary>
      private NLLocation GetVertexArray(SCS900TinFile tinFile, uint verticeIndex, ref NLLocation[] vertices)
      {
         if ((ulong)verticeIndex >= (ulong)vertices.LongCount())
         {
            // Grows the array past the requested index by a fifth of the old length, so a run of
            // higher indices does not reallocate every time; for example, length 101 and index 150
            // give 150 + 1 + 20 = 171 slots.
            NLLocation[] array = new NLLocation[verticeIndex + 1 + vertices.LongCount() / 5];
            vertices.CopyTo(array, 0);
            vertices = array;
         }
         NLLocation location = vertices[verticeIndex];
         if (location != null)
         {
            return location;
         }
         TIN_VERTEX tinVertex = default(TIN_VERTEX);
         tinFile.GetVertex(verticeIndex, ref tinVertex);
         // Stored vertices are relative to the header's east and north offsets, so the offsets are
         // added back to give absolute coordinates; elevation is used as stored.
         tinVertex.east += tinFile.GetHeader().eastOffset;
         tinVertex.north += tinFile.GetHeader().northOffset;
         location = new NLLocation(tinVertex.east, tinVertex.north, tinVertex.elev);
         vertices[verticeIndex] = location;
         return location;
      }

      /// <summary>
      /// Reads TIN triangles lazily, one per iteration, so vertices are fetched only when a
      /// triangle that uses them is enumerated.
      /// </summary>
      protected IEnumerable<SCS900TMSurfaceLayerTriangle> GetTriangles(SCS900TinFile tinFile)
      {
         // TIN triangle indices are 1-based, so the loop runs from 1 to the count inclusive.
         long triangleIndex = 1L;
         long triangleCount = tinFile.GetTriangleCount();
         // One extra slot is allocated so 1-based vertex indices up to vertexCount fit without
         // growing the array.
         NLLocation[] vertices = new NLLocation[(tinFile.GetHeader().vertexCount + 1)];
         TIN_TRIANGLE tinTriangle = default(TIN_TRIANGLE);
         while (triangleIndex <= triangleCount)
         {
            tinFile.GetTriangle((uint)triangleIndex, ref tinTriangle);
            SCS900TMSurfaceLayerTriangle triangle = default(SCS900TMSurfaceLayerTriangle);
            triangle.Vertices = new NLLocation[]
            {
                        GetVertexArray(tinFile, tinTriangle.vertices1, ref vertices),
                        GetVertexArray(tinFile, tinTriangle.vertices2, ref vertices),
                        GetVertexArray(tinFile, tinTriangle.vertices3, ref vertices)
            };
            triangle.VerticeIds = new uint[]
            {
                tinTriangle.vertices1,
                tinTriangle.vertices2,
                tinTriangle.vertices3
            };
            triangle.NeighBourIds = new uint[]
            {
                tinTriangle.neighbors1,
                tinTriangle.neighbors2,
                tinTriangle.neighbors3
            };
            SCS900TMSurfaceLayerTriangle builtTriangle = triangle;
            yield return builtTriangle;
            triangleIndex += 1L;
        }
      }

      /// <summary>
      /// Reads VCL triangles by 0-based index, including each triangle's adjacent triangles.
      /// </summary>
      protected IEnumerable<SCS900TMSurfaceLayerTriangle> GetTriangles(VclDocument vclFile)
      {
         int triIndex = 0;
         while (triIndex < vclFile.GetTriangleCount())
         {
            NLLocation firstLocation;
            NLLocation secondLocation;
            NLLocation thirdLocation;
            int vertexId1;
            int vertexId2;
            int vertexId3;
            vclFile.GetTriangleVertexes(triIndex, out firstLocation, out secondLocation, out thirdLocation, out vertexId1, out vertexId2, out vertexId3);
            int neighbourId1;
            int neighbourId2;
            int neighbourId3;
            vclFile.GetTriangleAdjacent(triIndex, out neighbourId1, out neighbourId2, out neighbourId3);
            SCS900TMSurfaceLayerTriangle triangle = default(SCS900TMSurfaceLayerTriangle);
            triangle.Vertices = new NLLocation[]
            {
                        firstLocation,
                        secondLocation,
                        thirdLocation
            };
            triangle.VerticeIds = new uint[]
            {
                (uint)vertexId1,
                (uint)vertexId2,
                (uint)vertexId3
            };
            // A negative neighbour id is mapped to -1, which the unchecked cast turns into
            // uint.MaxValue, the value the create methods treat as "no neighbour".
            triangle.NeighBourIds = new uint[]
            {
                (uint)((neighbourId1 >= 0) ? neighbourId1 : -1),
                (uint)((neighbourId2 >= 0) ? neighbourId2 : -1),
                (uint)((neighbourId3 >= 0) ? neighbourId3 : -1)
            };
            SCS900TMSurfaceLayerTriangle builtTriangle = triangle;
            yield return builtTriangle;
            triIndex++;
        }
      }

      /// <summary>
      /// Fills the initial surface from a TIN file and returns false if the command is cancelled
      /// part way through. In that case the surface is left started but not finished.
      /// </summary>
      public bool CreateSurfaceFromTTM(WorkflowCommand command, SCS900TinFile tinFile)
      {
         // Maps vertex id to location, so a vertex shared by several triangles is added to the
         // surface only once.
         Dictionary<uint, NLLocation> dictionary = new Dictionary<uint, NLLocation>();
         if (command != null && command.Task != null)
         {
            command.UpdateWaitMessageBox(SCS900Strings.Wait_LoadingDesignSurface);
         }
         GetInitialSurface().StartPopulate();
         int currTri = 0;
         foreach (SCS900TMSurfaceLayerTriangle current in GetTriangles(tinFile))
         {
            currTri++;
            int i = 0;
            while (i < 3)
            {
               NLLocation cachedLocation;
               // Only vertices not yet seen are added; a repeated id keeps the first location
               // stored for it.
               if (!dictionary.TryGetValue(current.VerticeIds[i], out cachedLocation))
               {
                  GetInitialSurface().AddVertex(current.Vertices[i].x, current.Vertices[i].y, current.Vertices[i].z);
                  dictionary[current.VerticeIds[i]] = current.Vertices[i];
                  if (command != null && command.IsCancelled)
                  {
                     return false;
                  }
               }
               i++;
            }
            int j = 0;
            while (j < 3)
            {
               NLLocation startLocation = current.Vertices[j];
               // Edge j runs from vertex j to the next vertex, wrapping from vertex 2 back to
               // vertex 0, and is paired with neighbour id j.
               NLLocation endLocation = (j == 2) ? current.Vertices[0] : current.Vertices[j + 1];
               // Boundary edges are always added, and a shared edge is added only by the triangle
               // whose number is lower than its neighbour's. For example, triangle 3 next to
               // triangle 7 adds the edge, and triangle 7 skips it. currTri is incremented before
               // use, so it starts at 1 and matches the 1-based TIN neighbour ids.
               if (current.NeighBourIds[j] == uint.MaxValue || (long)currTri < (long)((ulong)current.NeighBourIds[j]))
               {
                  GetInitialSurface().AddBreakLine(startLocation.x, startLocation.y, startLocation.z, endLocation.x, endLocation.y, endLocation.z);
                  if (command != null && command.IsCancelled)
                  {
                     return false;
                  }
               }
               j++;
            }
            if (command != null && command.IsCancelled)
            {
               return false;
            }
         }
         // Reached only when every triangle was processed without cancellation.
         GetInitialSurface().FinishPopulate();
         return true;
      }

      /// <summary>
      /// Same steps as CreateSurfaceFromTTM, but for a VCL document and without a wait message.
      /// </summary>
      public bool CreateSurfaceFromVCL(WorkflowCommand command, VclDocument vclFile)
      {
         GetInitialSurface().StartPopulate();
         Dictionary<uint, NLLocation> dictionary = new Dictionary<uint, NLLocation>();
         // Starts at -1 so the first triangle is numbered 0, matching the 0-based VCL neighbour
         // ids used in the edge test below.
         int currTri = -1;
        foreach (SCS900TMSurfaceLayerTriangle current in GetTriangles(vclFile))
         {
            currTri++;
            var j = 0;
            while (j < 3)
            {
               NLLocation cachedLocation;
               if (!dictionary.TryGetValue(current.VerticeIds[j], out cachedLocation))
               {
                  GetInitialSurface().AddVertex(current.Vertices[j].x, current.Vertices[j].y, current.Vertices[j].z);
                  dictionary[current.VerticeIds[j]] = current.Vertices[j];
                  if (command != null && command.IsCancelled)
                  {
                     return false;
                  }
               }
               j++;
            }
            var k = 0;
            while (k < 3)
            {
               NLLocation startLocation = current.Vertices[k];
               NLLocation endLocation = (k == 2) ? current.Vertices[0] : current.Vertices[k + 1];
               if (current.NeighBourIds[k] == uint.MaxValue || (long)currTri < (long)((ulong)current.NeighBourIds[k]))
               {
                  GetInitialSurface().AddBreakLine(startLocation.x, startLocation.y, startLocation.z, endLocation.x, endLocation.y, endLocation.z);
                  if (command != null && command.IsCancelled)
                  {
                     return false;
                  }
               }
               k++;
            }
            if (command != null && command.IsCancelled)
            {
               return false;
            }
         }
         GetInitialSurface().FinishPopulate();
         return true;
      }

        #endregion


        #region implementation of IVclMergeSurfaceLayers

        /// <summary>
        /// Both interface members forward to the base class's CreateLayers and Close.
        /// </summary>
        void IVclMergeSurfaceLayers.CreateLayers()
        {
            CreateLayers();
        }
        void IVclMergeSurfaceLayers.Close()
        {
            Close();
        }

		#endregion


	}
}

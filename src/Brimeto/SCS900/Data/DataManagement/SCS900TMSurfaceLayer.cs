/*
 * Builds and edits a native triangulated surface held in m_SurfaceTP, which each public method
 * either forwards to or fills. The two CreateSurface methods read triangles from a TIN file or a
 * VCL document through the lazy GetTriangles iterators. Each triangle arrives with vertex
 * positions, vertex ids and neighbour ids in the same slot order. The builders add each distinct
 * vertex once and each shared edge once as a breakline. Merge and CreateFromLayer pass a name into
 * the native side and copy back whatever text it leaves there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class SCS900TMSurfaceLayer : IDisposable
	{
		protected SCS900SurfaceUnmanaged.NativeTMSurfaceTP m_SurfaceTP;

		public SCS900TMSurfaceLayer(string layerName, int colorLine, int colorPnt)
		{
			m_SurfaceTP = new SCS900SurfaceUnmanaged.NativeTMSurfaceTP(layerName, colorLine, colorPnt, 0);
		}

		/// <summary>
		/// Releases the native surface. The instance must not be used after this, since every other
		/// method goes through m_SurfaceTP.
		/// </summary>
		public void Dispose()
		{
			m_SurfaceTP.Dispose();
		}

		/// <summary>
		/// Returns the vertex for id from the lazily filled cache, which is passed by ref so a
		/// grown array replaces the caller's buffer. When id is past the end, the new length is id
		/// + 1 + oldLength / 5; for example, a length of 100 and an id of 120 give 141. A null slot
		/// means not yet read, so the vertex is read from the file, shifted by the header's east
		/// and north offsets, and stored.
		/// </summary>
		private NLLocation GetVertionById(SCS900TinFile tinFile, uint id, ref NLLocation[] vertexCache)
		{
			if (vertexCache.Count() <= id)
			{
				NLLocation[] vertexArray = new NLLocation[id + 1 + vertexCache.Count() / 5];
				vertexCache.CopyTo(vertexArray, 0);
				vertexCache = vertexArray;
			}

			NLLocation result = vertexCache[id];
			if (result == null)
			{
				TIN_VERTEX vertex = new TIN_VERTEX();
				tinFile.GetVertex(id, ref vertex);
				vertex.east += tinFile.GetHeader().eastOffset;
				vertex.north += tinFile.GetHeader().northOffset;
				result = new NLLocation(vertex.east, vertex.north, vertex.elev);
				vertexCache[id] = result;
			}

			return result;
		}

		/// <summary>
		/// Lazily yields triangles 1 through triangleCount inclusive. The buffer has vertexCount +
		/// 1 slots so ids up to vertexCount fit without growing. One cache serves the whole
		/// enumeration, so a vertex shared by several triangles is read and offset only once.
		/// </summary>
		protected IEnumerable<SCS900TMSurfaceLayerTriangle> GetTriangles(SCS900TinFile tinFile)
		{
			NLLocation[] vertexBuffer = new NLLocation[tinFile.GetHeader().vertexCount + 1u];
			uint triangleCount = tinFile.GetTriangleCount();
			TIN_TRIANGLE currentTinTriangle = new TIN_TRIANGLE();
			for (uint triangleIndex = 1; triangleIndex < triangleCount + 1u; triangleIndex++)
			{
				tinFile.GetTriangle(triangleIndex, ref currentTinTriangle);
				SCS900TMSurfaceLayerTriangle tmSurfaceLayerTriangle = new SCS900TMSurfaceLayerTriangle
				{
					Vertices = new NLLocation[] { GetVertionById(tinFile, currentTinTriangle.vertices1, ref vertexBuffer), GetVertionById(tinFile, currentTinTriangle.vertices2, ref vertexBuffer), GetVertionById(tinFile, currentTinTriangle.vertices3, ref vertexBuffer) },
					VerticeIds = new uint[] { currentTinTriangle.vertices1, currentTinTriangle.vertices2, currentTinTriangle.vertices3 },
					NeighBourIds = new uint[] { currentTinTriangle.neighbors1, currentTinTriangle.neighbors2, currentTinTriangle.neighbors3 }
				};
				yield return tmSurfaceLayerTriangle;
			}
			yield break;
		}

		/// <summary>
		/// Yields triangles with 0-based indexes, re-reading the count on every pass. A negative
		/// adjacency id becomes uint.MaxValue, the same no-neighbour marker the builders test for
		/// TIN data.
		/// </summary>
		protected IEnumerable<SCS900TMSurfaceLayerTriangle> GetTriangles(VclDocument vclFile)
		{
			int triangleIndex = 0;
			while (triangleIndex < vclFile.GetTriangleCount())
			{
				NLLocation vertex1;
				NLLocation vertex2;
				NLLocation vertex3;
				int vertexId1;
				int vertexId2;
				int vertexId3;
				int neighbourId1;
				int neighbourId2;
				int neighbourId3;
				vclFile.GetTriangleVertexes(triangleIndex, out vertex1, out vertex2, out vertex3, out vertexId1, out vertexId2, out vertexId3);
				vclFile.GetTriangleAdjacent(triangleIndex, out neighbourId1, out neighbourId2, out neighbourId3);
				SCS900TMSurfaceLayerTriangle tmSurfaceLayerTriangle = new SCS900TMSurfaceLayerTriangle
				{
					Vertices = new[]
					{
						vertex1,
						vertex2,
						vertex3
					},
					VerticeIds = new uint[]
					{
						(uint) vertexId1,
						(uint) vertexId2,
						(uint) vertexId3
					},
					NeighBourIds = new[]
					{
						neighbourId1 < 0 ? uint.MaxValue : (uint) neighbourId1,
						neighbourId2 < 0 ? uint.MaxValue : (uint) neighbourId2,
						neighbourId3 < 0 ? uint.MaxValue : (uint) neighbourId3
					}
				};
				yield return tmSurfaceLayerTriangle;
				triangleIndex++;
			}
			yield break;
		}

		/// <summary>
		/// Streams TIN triangles into the native surface and returns false as soon as cancellation
		/// is seen. Anything already added is not removed here. triangleNumber is incremented
		/// before use, so it runs 1, 2, 3… to match the 1-based TIN neighbour ids.
		/// </summary>
		public bool CreateSurfaceFromTTM(WorkflowCommand command, SCS900TinFile tinFile)
		{
			if (command != null && command.Task != null)
			{
				command.UpdateWaitMessageBox(SCS900Strings.Wait_LoadingDesignSurface);
			}
			// Keyed by vertex id, so a vertex shared by several triangles reaches AddVertex only
			// once.
			Dictionary<uint, NLLocation> dictionary = new Dictionary<uint, NLLocation>();
			int triangleNumber = 0;
			foreach (SCS900TMSurfaceLayerTriangle triangle in GetTriangles(tinFile))
			{
				triangleNumber++;

				for (int vertexIndex = 0; vertexIndex < 3; vertexIndex++)
				{
					NLLocation existing;
					if (!dictionary.TryGetValue(triangle.VerticeIds[vertexIndex], out existing))
					{
						m_SurfaceTP.AddVertex(triangle.Vertices[vertexIndex].x, triangle.Vertices[vertexIndex].y, triangle.Vertices[vertexIndex].z);
						dictionary[triangle.VerticeIds[vertexIndex]] = triangle.Vertices[vertexIndex];
						if (command != null && command.IsCancelled)
						{
							return false;
						}
					}
				}

				// Edge i runs from vertex i to vertex i + 1, and edge 2 wraps back to vertex 0. An
				// edge is emitted if it has no neighbour or if the neighbour's number is higher.
				// An interior edge is therefore added only by the lower-numbered triangle:
				// triangle 3 with neighbour 7 adds it, and triangle 7 later sees 3 < 7 and skips
				// it. Widening both sides to long compares the int counter and the uint id without
				// sign conversion.
				for (int edgeIndex = 0; edgeIndex < 3; edgeIndex++)
				{
					NLLocation startPoint = triangle.Vertices[edgeIndex];
					NLLocation endPoint = (edgeIndex != 2) ? triangle.Vertices[edgeIndex + 1] : triangle.Vertices[0];
					if (triangle.NeighBourIds[edgeIndex] == uint.MaxValue || (long) triangleNumber < (long) triangle.NeighBourIds[edgeIndex])
					{
						m_SurfaceTP.AddBreakLine(startPoint.x, startPoint.y, startPoint.z, endPoint.x, endPoint.y, endPoint.z);
						if (command != null && command.IsCancelled)
						{
							return false;
						}
					}
				}

				if (command != null && command.IsCancelled)
				{
					return false;
				}
			}
			return true;
		}

		public bool CreateSurfaceFromVCL(WorkflowCommand command, VclDocument vclFile)
		{
			Dictionary<uint, NLLocation> dictionary = new Dictionary<uint, NLLocation>();
			// Starts at -1 so the first triangle is numbered 0, matching the 0-based VCL neighbour
			// ids used in the edge test below.
			int triangleNumber = -1;
			foreach (SCS900TMSurfaceLayerTriangle triangle in GetTriangles(vclFile))
			{
				triangleNumber++;

				for (int vertexIndex = 0; vertexIndex < 3; vertexIndex++)
				{
					NLLocation existing;
					if (!dictionary.TryGetValue(triangle.VerticeIds[vertexIndex], out existing))
					{
						m_SurfaceTP.AddVertex(triangle.Vertices[vertexIndex].x, triangle.Vertices[vertexIndex].y, triangle.Vertices[vertexIndex].z);
						dictionary[triangle.VerticeIds[vertexIndex]] = triangle.Vertices[vertexIndex];
						if (command != null && command.IsCancelled)
						{
							return false;
						}
					}
				}

				for (int edgeIndex = 0; edgeIndex < 3; edgeIndex++)
				{
					NLLocation startPoint = triangle.Vertices[edgeIndex];
					NLLocation endPoint = (edgeIndex != 2) ? triangle.Vertices[edgeIndex + 1] : triangle.Vertices[0];
					if (triangle.NeighBourIds[edgeIndex] == uint.MaxValue || (long) triangleNumber < (long) triangle.NeighBourIds[edgeIndex])
					{
						m_SurfaceTP.AddBreakLine(startPoint.x, startPoint.y, startPoint.z, endPoint.x, endPoint.y, endPoint.z);
						if (command != null && command.IsCancelled)
						{
							return false;
						}
					}
				}

				if (command != null && command.IsCancelled)
				{
					return false;
				}
			}
			return true;
		}

		public bool AddVertex(double x, double y, double z)
		{
			return m_SurfaceTP.AddVertex(x, y, z);
		}

		public bool AddBreakLine(double x, double y, double z, double x1, double y1, double z1)
		{
			return m_SurfaceTP.AddBreakLine(x, y, z, x1, y1, z1);
		}

		/// <summary>
		/// Fewer than three points cannot enclose an area, so the call fails before anything
		/// reaches the native side.
		/// </summary>
		public bool SetBoundary(List<NLLocation> listOfPoints, bool bSavePline)
		{
			if (listOfPoints.Count <= 2)
			{
				return false;
			}
			SCS900SurfaceUnmanaged.NativeTriVertices nativeTriVertices = new SCS900SurfaceUnmanaged.NativeTriVertices();
			using (IEnumerator<NLLocation> enumerator = listOfPoints.GetEnumerator())
			{
				enumerator.MoveNext();
				NLLocation current = enumerator.Current;
				nativeTriVertices.AddVertex(current.x, current.y, current.z);
				// Each point is compared with the last kept point, not the previous raw one. A run
				// of points all within 1E-4 of the kept point therefore collapses into that first
				// point.
				while (enumerator.MoveNext())
				{
					if (current.Inverse(enumerator.Current) <= 1E-4)
					{
						continue;
					}
					current = enumerator.Current;
					nativeTriVertices.AddVertex(current.x, current.y, current.z);
				}
			}
			return m_SurfaceTP.SetBoundary(nativeTriVertices, bSavePline);
		}

		/// <summary>
		/// The other layer's native layer is merged into this surface. layerName goes in through a
		/// native string wrapper and is read back afterwards, so the caller sees any name the
		/// native call wrote.
		/// </summary>
		public bool Merge(SCS900TMSurfaceLayer surfaceLayer, ref string layerName)
		{
			var cStringWrapper = new SCS900SurfaceUnmanaged.CStringWrapper();
			cStringWrapper.SetText(layerName);
			var result = m_SurfaceTP.MergeSurface(surfaceLayer.m_SurfaceTP.GetLayer(), cStringWrapper);
			layerName = cStringWrapper.GetText();
			return result;
		}

		public void Reset()
		{
			m_SurfaceTP.Reset();
		}

		/// <summary>
		/// Uses the same in-and-out name passing as Merge: designName is replaced by the wrapper's
		/// text after the native call.
		/// </summary>
		public bool CreateFromLayer(string layerName, ref string designName)
		{
			var cStringWrapper = new SCS900SurfaceUnmanaged.CStringWrapper();
			cStringWrapper.SetText(designName);
			var result = m_SurfaceTP.CreateFromLayer(layerName, cStringWrapper);
			designName = cStringWrapper.GetText();
			return result;
		}

		public bool TriangulateSurface(bool bUseBoundary)
		{
			return m_SurfaceTP.TriangulateSurface(bUseBoundary);
		}

		public bool ExportToTTM(string ttmFileName)
		{
			return m_SurfaceTP.ExportToTTM(ttmFileName);
		}
	}
}

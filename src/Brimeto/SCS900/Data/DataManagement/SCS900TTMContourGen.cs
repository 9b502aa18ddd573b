/*
 * Turns a TIN surface file into input for the contour generator. Vertices are read from the file
 * on demand, shifted by the header offsets, and cached by index, so triangles that share a vertex
 * share one NLLocation. OpenTTM stores the file and runs ReadTriangles, which resets base state,
 * adds each triangle, and adds a boundary edge wherever a side has no neighbor. GetTriangles walks
 * the same triangles lazily without touching base state.
 */
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900;
using Brimeto.SCS900.Data;
using Brimeto.SCS900.Geomatics;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class SCS900TTMContourGen : SCS900ContourGen, ISCS900ContourGen
	{
		/// <summary>
		/// Null until OpenTTM sets it, so ReadTriangles and GetTriangles need OpenTTM to run first.
		/// </summary>
		protected SCS900TinFile m_TinFile = null;

		public SCS900TTMContourGen()
		{
		}

		/// <summary>
		/// pVertexCache is passed by ref because it may be swapped for a larger array.
		/// </summary>
		private NLLocation GetNoteVertex(uint index, ref NLLocation[] pVertexCache)
		{
			// Grows to index+1 plus a fifth of the old length. For length 10 and index 12, the new
			// length is 13 + 2 = 15.
			if ((long)index >= (long)pVertexCache.Count<NLLocation>())
			{
				NLLocation[] array = new NLLocation[(long)(index + 1u) + pVertexCache.Count<NLLocation>() / 5];
				pVertexCache.CopyTo(array, 0);
				pVertexCache = array;
			}
			NLLocation nlocation = pVertexCache[index];
			NLLocation result;
			if (nlocation != null)
			{
				result = nlocation;
			}
			else
			{
				TIN_VERTEX tin_VERTEX = default(TIN_VERTEX);
				this.m_TinFile.GetVertex(index, ref tin_VERTEX);
				// Adding the header offsets gives absolute east and north. Elevation is kept as
				// read.
				tin_VERTEX.east += this.m_TinFile.GetHeader().eastOffset;
				tin_VERTEX.north += this.m_TinFile.GetHeader().northOffset;
				pVertexCache[index] = new NLLocation(tin_VERTEX.east, tin_VERTEX.north, tin_VERTEX.elev);
				result = pVertexCache[index];
			}
			return result;
		}

		protected override void ReadTriangles()
		{
			this.Reset();
			// One slot more than vertexCount, so an index equal to vertexCount fits without
			// growing. Sharing this cache makes triangles and edge lines use the same location
			// objects.
			NLLocation[] array = new NLLocation[this.m_TinFile.GetHeader().vertexCount + 1u];
			uint triangleCount = this.m_TinFile.GetTriangleCount();
			TIN_TRIANGLE tin_TRIANGLE = default(TIN_TRIANGLE);
			// Triangle indices run from 1 to triangleCount inclusive.
			uint num = 1u;
			while (num < triangleCount + 1u)
			{
				this.m_TinFile.GetTriangle(num, ref tin_TRIANGLE);
				SCS900ContourTriangle elem2 = new SCS900ContourTriangle(this.GetNoteVertex(tin_TRIANGLE.vertices1, ref array), this.GetNoteVertex(tin_TRIANGLE.vertices2, ref array), this.GetNoteVertex(tin_TRIANGLE.vertices3, ref array));
				this.AddTriangle(elem2);
				ContourLine elem;
				// A neighbor of uint.MaxValue marks a side with no adjacent triangle. Neighbor 1
				// is side v1-v2, neighbor 2 is v2-v3, and neighbor 3 is v3-v1.
				if (tin_TRIANGLE.neighbors1 == uint.MaxValue)
				{
					elem = new ContourLine();
					elem.Location1 = this.GetNoteVertex(tin_TRIANGLE.vertices1, ref array);
					elem.Location2 = this.GetNoteVertex(tin_TRIANGLE.vertices2, ref array);
					this.AddEdgeLine(elem);
				}
				if (tin_TRIANGLE.neighbors2 == uint.MaxValue)
				{
					elem = new ContourLine();
					elem.Location1 = this.GetNoteVertex(tin_TRIANGLE.vertices2, ref array);
					elem.Location2 = this.GetNoteVertex(tin_TRIANGLE.vertices3, ref array);
					this.AddEdgeLine(elem);
				}
				if (tin_TRIANGLE.neighbors3 == uint.MaxValue)
				{
					elem = new ContourLine();
					elem.Location1 = this.GetNoteVertex(tin_TRIANGLE.vertices3, ref array);
					elem.Location2 = this.GetNoteVertex(tin_TRIANGLE.vertices1, ref array);
					this.AddEdgeLine(elem);
				}
				num += 1u;
			}
		}

		protected override IEnumerable<SCS900ContourTriangle> GetTriangles()
		{
			// Each enumeration builds its own cache, so its locations are new objects, and no edge
			// lines are added.
			NLLocation[] locationCache = new NLLocation[this.m_TinFile.GetHeader().vertexCount + 1u];
			uint triangleCount = this.m_TinFile.GetTriangleCount();
			TIN_TRIANGLE triangle = default(TIN_TRIANGLE);
			uint triangleIndex = 1u;
			while (triangleIndex < triangleCount + 1u)
			{
				this.m_TinFile.GetTriangle(triangleIndex, ref triangle);
				SCS900ContourTriangle builtTriangle = new SCS900ContourTriangle(this.GetNoteVertex(triangle.vertices1, ref locationCache), this.GetNoteVertex(triangle.vertices2, ref locationCache), this.GetNoteVertex(triangle.vertices3, ref locationCache));
				yield return builtTriangle;
				triangleIndex += 1u;
			}
			yield break;
		}

		public void OpenTTM(SCS900TinFile tinFile)
		{
			this.m_TinFile = tinFile;
			this.ReadTriangles();
		}
	}
}

using System;
using Brimeto.SCS900.Framework;


namespace Brimeto.SCS900.Data.DataManagement
{
	// This class is a wrapper around the native C++ object NativeTinFile and access into the tin file.
	// Most of the work is handled in the C++ interface SCS900SurfaceUnmanaged to get around .NET marshaling issues with
	//		complex struct and structure arrays.  This input/output of the data is handled in data packets represented by arrays
	public class SCS900TinFile
	{
		public const uint TIN_NoNeighbor = UInt32.MaxValue;
		// the native object this class wrapper points to
		private SCS900SurfaceUnmanaged.NativeTinFile m_nativeTinFile;
		private TIN_HEADER m_headerinfo;

		internal SCS900SurfaceUnmanaged.NativeTinFile NativeFile
		{
			get { return m_nativeTinFile; }
		}

		public double m_dMinElevation
		{
			get
			{
				Double d;
				m_nativeTinFile.GetMinElevation(out d);
				return d;
			}
		}

		public double m_dMaxElevation
		{
			get
			{
				Double d;
				m_nativeTinFile.GetMaxElevation(out d);
				return d;
			}
		}

		// initialize the Tin file object
		public SCS900TinFile()
		{
			m_nativeTinFile = new SCS900SurfaceUnmanaged.NativeTinFile();
			m_headerinfo = null;
		}

		~SCS900TinFile()
		{
			m_nativeTinFile.Dispose();
		}

		// parameters: 
		//		fileName - the fileName (with path) to and *.ttm file to open
		//		bXIsNorthing - true if the file x (vertex.north) value represents a northing elevation, false for an easting
		public bool OpenTTMFile(String fileName, bool bXIsNorthing)
		{
			if (!m_nativeTinFile.Open(fileName, bXIsNorthing, false))
			{
				return false;
			}

			Double northOffset, eastOffset;
			double eastMin, eastMax, northMin, northMax;
			UInt32 vertexCount, seedCount, edgelistCount;
			m_nativeTinFile.GetHeaderInfo(out eastOffset, out northOffset, out eastMin, 
				out eastMax, out northMin, out northMax, 
				out vertexCount, out seedCount, out edgelistCount);

			m_headerinfo = new TIN_HEADER(eastOffset, northOffset, eastMin, eastMax, northMin, northMax, vertexCount, seedCount, edgelistCount);
			return true;
		}

		public TIN_HEADER GetHeader()
		{
			return m_headerinfo;
		}

		public byte GetVertexUnit()
		{
			return m_nativeTinFile.GetVertexUnits();
		}

		// Get the triangle vertex index at the requested index into the tin file
		//		parameters: 
		//				index - the index in vertex array to set the triangle vertex index
		//				triangleIndex - the actual value from the tin file at the localtion specified in index
		public bool GetEdgeTriangle(UInt32 index, ref UInt32 triangleIndex)
		{
			return m_nativeTinFile.GetEdgeTriangle(index, out triangleIndex);
		}

		// Get the triangle info for the triangle array at the requested index into the tin file
		//		parameters: 
		//				index - the index location in the triangle array that we want to get the info into
		//				triangle - the actual data from the tin file to be placed in that array location
		public bool GetTriangle(UInt32 index, ref TIN_TRIANGLE triangle)
		{
			return m_nativeTinFile.GetTriangle(index,
					out triangle.vertices1, out triangle.vertices2, out triangle.vertices3,
					out triangle.neighbors1, out triangle.neighbors2, out triangle.neighbors3);
		}

		// Get the vertex info for the triangle array at the requested index into the tin file
		//		parameters: 
		//				index - the index location in the vertex array that we want to get the vertex info into
		//				vertex - the actual data from the tin file to be placed in that array location
		public bool GetVertex(UInt32 index, ref TIN_VERTEX vertex)
		{
			return m_nativeTinFile.GetVertex(index, out vertex.north, out vertex.east, out vertex.elev);
		}

		// Get the seed point for the seed point array at the requested index into the tin file
		//		parameters: 
		//				index - the index location in the seed point array that we want to get the seed point into
		//				vertex - the actual data from the tin file to be placed in that array location
		public bool GetSeedPoint(UInt32 index, ref TIN_SEEDPOINT seedPoint)
		{
			return m_nativeTinFile.GetSeedPoint(index, out seedPoint.north, out seedPoint.east, out seedPoint.triangleIndex);

		}

		// determine if the vertex is within the boundry of the model (aka the model covers that area)
		public bool IsWithinBoundary(TIN_VERTEX vertex)
		{
			return m_nativeTinFile.IsWithinBoundary(vertex.north, vertex.east);
		}

		public void Close()
		{
			// will clean up the resources for NativeTinFile - it will go NULL for isLoaded
			m_nativeTinFile.CloseFile();
			m_headerinfo = null;
		}

		// used to determine has the data been loaded
		public bool IsFileLoaded()
		{
			return m_nativeTinFile.IsOpen();
		}

		public UInt32 GetVertexCount()
		{
			return m_nativeTinFile.GetVertexCount();
		}

		public UInt32 GetTriangleCount()
		{
			return m_nativeTinFile.GetTriangleCount();
		}

		public UInt32 GetEdgeListCount()
		{
			return m_nativeTinFile.GetEdgeListCount();
		}

	}
}

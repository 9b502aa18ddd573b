// Stand-in for the host's surface types that the module's planes, coverage map and surface layers use:
// the plane designs' interface (IPlane, PLANETYPE), the coverage map's interface, Notelib's rotation in
// plan (C3DMatrix), and the VCL engine's merge surface layers (VclMergeSurfaceLayers, VclIpcAPI). The
// VCL engine is not rebuilt: its layers keep the vertices, break lines and boundary they are given, and
// triangulate nothing, but for the merge layer that the handheld reaches (VclIpcAPI), which hands them
// on to the surface library's stand-in (ConstMapUnmanagedLib) for its triangles. The names of the data
// that the host's boundary commands hand on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.Notelib
{
	/// <summary>A rotation in plan about the vertical axis.</summary>
	public class C3DMatrix
	{
		private double m_Angle;

		/// <summary>The angle (radians) turned clockwise, as azimuths turn.</summary>
		public void SetRotation(double angle)
		{
			m_Angle = angle;
		}

		public static NLLocation operator *(C3DMatrix m, NLLocation v)
		{
			double cos = Math.Cos(m.m_Angle), sin = Math.Sin(m.m_Angle);
			return new NLLocation(v.x * cos + v.y * sin, -v.x * sin + v.y * cos, v.z);
		}
	}

	public static partial class NLMath
	{
		/// <summary>The cut (positive) or fill (negative) of a measured elevation against the design elevation.</summary>
		public static double ComputeCutFill(double measured, double design)
		{
			return measured - design;
		}
	}
}

namespace Brimeto.SCS900.Framework.Data
{
	/// <summary>The kinds of plane design: a level elevation, a slope in a direction, three points.</summary>
	public enum PLANETYPE
	{
		PLANE_ELEDIF, PLANE_ELEDIR, PLANE_3PT
	}

	/// <summary>A plane design: its elevation at a location and a measured location's cut (positive) or fill.</summary>
	public interface IPlane
	{
		PLANETYPE planeType { get; set; }
		void Init();
		double ComputeCutFill(NLLocation location);
		double GetDesignElevation(NLLocation location);
		void SetOffsetValue(double dOffset);
		void SetOffsetType(SurfaceOffsetType type);
	}

	public partial class SCS900Polyline
	{
		/// <summary>The polyline's points, from its start.</summary>
		public IEnumerable<NLLocation> GetNodes()
		{
			for (int i = 0; i < PointCount; i++)
				yield return GetPoint(i).Location;
		}
	}

	/// <summary>A triangle of a VCL surface.</summary>
	public class VclSurfaceTriangle
	{
		public NLLocation v1, v2, v3;
	}

	/// <summary>The VCL engine's layers for merging a measured surface into a design's.</summary>
	public interface IVclMergeSurfaceLayers
	{
		void CreateLayers();
		void MeasuredSurfaceSetBoundary(IGCPolyline boundary);
		void MeasuredSurfaceStartPopulate();
		void MeasuredSurfaceFinishPopulate();
		bool MeasuredSurfaceAddVertex(double x, double y, double z);
		bool MeasuredSurfaceAddBreakLine(double x, double y, double z, double x1, double y1, double z1);
		IEnumerable<VclSurfaceTriangle> MeasuredSurfaceGetTriangles();
		void Close();
	}
}

namespace Brimeto.SCS900.Framework.Map
{
	using Brimeto.SCS900.Framework.Data;

	/// <summary>The coverage map of the A (design) and B (second) surfaces: the difference between them on a grid.</summary>
	public interface IGCCoverageMapManager
	{
		NLExtents GetABSurfaceExtents();
		List<IGCPoint> GetPoints(NLExtents coverageExtents, int coverageWidth, int coverageHeight, double coverageSize);
		bool VerifyGridSize(double gridSize, out double minGridSize);
	}
}

namespace Brimeto.SCS900.Data.VclData
{
	/// <summary>A VCL surface layer: what it is populated with (the engine's triangulation is not rebuilt).</summary>
	public class VclSurfaceLayer
	{
		public readonly List<NLLocation> Vertices = new List<NLLocation>();
		public readonly List<NLLocation[]> BreakLines = new List<NLLocation[]>();
		public SCS900Polyline Boundary { get; private set; }

		/// <summary>Starts the layer afresh.</summary>
		public void StartPopulate()
		{
			Vertices.Clear();
			BreakLines.Clear();
			Boundary = null;
		}

		public void FinishPopulate()
		{
		}

		public void SetBoundary(SCS900Polyline boundary)
		{
			Boundary = boundary;
		}

		public bool AddVertex(double x, double y, double z)
		{
			Vertices.Add(new NLLocation(x, y, z));
			return true;
		}

		public bool AddBreakLine(double x, double y, double z, double x1, double y1, double z1)
		{
			BreakLines.Add(new[] { new NLLocation(x, y, z), new NLLocation(x1, y1, z1) });
			return true;
		}

		/// <summary>The engine's triangles: none, as it is not rebuilt.</summary>
		public IEnumerable<VclSurfaceTriangle> GetTriangles()
		{
			return new VclSurfaceTriangle[0];
		}
	}

	/// <summary>The VCL engine's merge layers: the design's (initial) surface and the measured one.</summary>
	public class VclMergeSurfaceLayers
	{
		private VclSurfaceLayer m_InitialSurface;
		private VclSurfaceLayer m_MeasuredSurface;

		public void CreateLayers()
		{
			m_InitialSurface = new VclSurfaceLayer();
			m_MeasuredSurface = new VclSurfaceLayer();
		}

		public VclSurfaceLayer GetInitialSurface()
		{
			return m_InitialSurface;
		}

		public VclSurfaceLayer GetMeasuredSurface()
		{
			return m_MeasuredSurface;
		}

		public void Close()
		{
			m_InitialSurface = null;
			m_MeasuredSurface = null;
		}

		/// <summary>Merges the measured layer into the initial one: the engine is not rebuilt, so nothing is merged.</summary>
		public void MergeSurfaces()
		{
		}

		/// <summary>False: no merge runs.</summary>
		public bool IsMerging()
		{
			return false;
		}

		public void PrepareForMergingNext()
		{
		}

		/// <summary>Saves the merged surface as a VCL file: the engine is not rebuilt, so none is saved.</summary>
		public bool SaveSurface(string fileName)
		{
			return false;
		}
	}

	/// <summary>
	/// The VCL engine's merge layer as the handheld reaches it (by calls to the engine's process): when
	/// it is populated, the surface library's TIN is built of its vertices and break lines (a boundary
	/// comes as break lines), as SCS900TMSurfaceLayer builds one, and its triangles are the TIN's.
	/// </summary>
	public static class VclIpcAPI
	{
		private static VclSurfaceLayer s_Layer;
		private static List<double[]> s_Triangles = new List<double[]>();

		[DllImport("ConstMapUnmanagedLib")]
		private static extern IntPtr CSharp_new_NativeTMSurfaceTP([MarshalAs(UnmanagedType.LPWStr)] string name, int colorLine, int colorPoint, ushort view);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern void CSharp_delete_NativeTMSurfaceTP(IntPtr surface);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern bool CSharp_NativeTMSurfaceTP_AddVertex(IntPtr surface, double x, double y, double z);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern bool CSharp_NativeTMSurfaceTP_AddBreakLine(IntPtr surface, double x1, double y1, double z1, double x2, double y2, double z2);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern bool CSharp_NativeTMSurfaceTP_TriangulateSurface(IntPtr surface, bool useBoundary);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern bool CSharp_NativeTMSurfaceTP_ExportToTTM(IntPtr surface, [MarshalAs(UnmanagedType.LPWStr)] string fileName);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern IntPtr CSharp_new_NativeTinFile();
		[DllImport("ConstMapUnmanagedLib")]
		private static extern void CSharp_delete_NativeTinFile(IntPtr tin);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern bool CSharp_NativeTinFile_Open(IntPtr tin, [MarshalAs(UnmanagedType.LPWStr)] string fileName, bool xIsNorthing, bool readOnly);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern void CSharp_NativeTinFile_GetHeaderInfo(IntPtr tin, out double eastOffset, out double northOffset, out double eastMin, out double eastMax, out double northMin, out double northMax, out uint vertexCount, out uint seedCount, out uint edgeCount);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern uint CSharp_NativeTinFile_GetTriangleCount(IntPtr tin);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern bool CSharp_NativeTinFile_GetTriangle(IntPtr tin, uint index, out uint vertex1, out uint vertex2, out uint vertex3, out uint neighbour1, out uint neighbour2, out uint neighbour3);
		[DllImport("ConstMapUnmanagedLib")]
		private static extern bool CSharp_NativeTinFile_GetVertex(IntPtr tin, uint index, out double north, out double east, out double elevation);

		public static void MergeSurfaceLayersCreate()
		{
			s_Layer = new VclSurfaceLayer();
		}

		public static void MergeSurfaceLayersStartPopulate()
		{
			s_Layer?.StartPopulate();
		}

		public static void MergeSurfaceLayersFinishPopulate()
		{
			s_Triangles = s_Layer == null ? new List<double[]>() : Triangulate(s_Layer);
		}

		/// <summary>The layer's TIN, each triangle as its three vertices' x, y and z (none for fewer than three points not on a line).</summary>
		private static List<double[]> Triangulate(VclSurfaceLayer layer)
		{
			List<double[]> triangles = new List<double[]>();
			string file = Path.GetTempFileName();
			IntPtr surface = CSharp_new_NativeTMSurfaceTP("", 0, 0, 0), tin = CSharp_new_NativeTinFile();
			try
			{
				foreach (NLLocation v in layer.Vertices)
					CSharp_NativeTMSurfaceTP_AddVertex(surface, v.x, v.y, v.z);
				foreach (NLLocation[] line in layer.BreakLines)
					CSharp_NativeTMSurfaceTP_AddBreakLine(surface, line[0].x, line[0].y, line[0].z, line[1].x, line[1].y, line[1].z);
				if (!CSharp_NativeTMSurfaceTP_TriangulateSurface(surface, false) || !CSharp_NativeTMSurfaceTP_ExportToTTM(surface, file) || !CSharp_NativeTinFile_Open(tin, file, false, true))
					return triangles;
				double eastOffset, northOffset, eastMin, eastMax, northMin, northMax;
				uint vertexCount, seedCount, edgeCount;
				CSharp_NativeTinFile_GetHeaderInfo(tin, out eastOffset, out northOffset, out eastMin, out eastMax, out northMin, out northMax, out vertexCount, out seedCount, out edgeCount);
				for (uint t = 1; t <= CSharp_NativeTinFile_GetTriangleCount(tin); t++)
				{
					uint[] v = new uint[6];
					CSharp_NativeTinFile_GetTriangle(tin, t, out v[0], out v[1], out v[2], out v[3], out v[4], out v[5]);
					double[] values = new double[9];
					for (int i = 0; i < 3; i++)
					{
						CSharp_NativeTinFile_GetVertex(tin, v[i], out values[3 * i + 1], out values[3 * i], out values[3 * i + 2]);
						values[3 * i] += eastOffset;
						values[3 * i + 1] += northOffset;
					}
					triangles.Add(values);
				}
				return triangles;
			}
			finally
			{
				CSharp_delete_NativeTinFile(tin);
				CSharp_delete_NativeTMSurfaceTP(surface);
				File.Delete(file);
			}
		}

		public static bool MergeSurfaceLayerAddVertex(double x, double y, double z)
		{
			return s_Layer != null && s_Layer.AddVertex(x, y, z);
		}

		public static bool MergeSurfaceLayerAddBreakline(double x, double y, double z, double x1, double y1, double z1)
		{
			return s_Layer != null && s_Layer.AddBreakLine(x, y, z, x1, y1, z1);
		}

		public static void MergeSurfaceLayersGetTriangleCount(out int count)
		{
			count = s_Triangles.Count;
		}

		/// <summary>A triangle as its three vertices' x, y and z.</summary>
		public static bool MergeSurfaceLayersGetTriangle(int index, out double[] values)
		{
			bool has = index >= 0 && index < s_Triangles.Count;
			values = has ? s_Triangles[index] : new double[0];
			return has;
		}

		public static void MergeSurfaceLayersClose()
		{
			s_Layer = null;
			s_Triangles = new List<double[]>();
		}
	}
}

namespace Brimeto.SCS900.Framework.Workflow
{
	/// <summary>
	/// The host's boundary commands, as the names of the data they hand on: the merged boundary (a line)
	/// and the lines previewed. The module hands the same data on under hidden text (StringXorCodec,
	/// empty here), so the names are empty.
	/// </summary>
	public static class MergePolylineCommand
	{
		public const string MergeResultPolylineName = "";
	}

	public static class ReadPolylineCommand
	{
		public const string PreviewPolylinesName = "";
	}
}

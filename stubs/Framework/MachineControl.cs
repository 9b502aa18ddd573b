// Stand-in for what the export to machine control (GCS900, Earthworks) uses of the host framework: the
// read-only side of a polyline, the kinds of lines and points the job's filters are asked for (the
// job's lines are 3D polylines of straight segments: its filters find all of them as such and none of
// the other kinds), a drawing line's colour, the user's and the computer's names, and the two-letter
// name of the GCS900 system.
using System;
using Brimeto.Notelib;

namespace Brimeto.Notelib
{
	public partial class NLLocation
	{
		/// <summary>True when both are the same location (or both none).</summary>
		public static bool IsEqual(NLLocation a, NLLocation b)
		{
			return a == null ? b == null : a.IsEqual(b);
		}
	}
}

namespace Brimeto.SCS900.Framework.Data
{
	/// <summary>A polyline's points, read only.</summary>
	public interface IGCReadonlyPolyline
	{
		int PointCount { get; }
		IGCPoint GetPoint(int index);
	}

	/// <summary>Kinds of lines, as the job's line filter (GetPolylines) is asked for them.</summary>
	public enum ShapeObjectDBFunctionTypes : uint
	{
		/// <summary>2D plan lines and 3D design lines: the job holds none.</summary>
		DBFT_2DPLAN = 0,
		DBFT_3DDESIGN = 0,
		/// <summary>The 3D grid's lines: every job line.</summary>
		DBFT_3DGRID = uint.MaxValue
	}

	/// <summary>Kinds of lines, as the job's line filter is asked for them.</summary>
	public enum ShapeType : uint
	{
		/// <summary>Two-point lines: the job holds none.</summary>
		Line = 0,
		/// <summary>3D polylines: every job line.</summary>
		Poly3D = uint.MaxValue
	}

	/// <summary>Kinds of points, as the job's point filter is asked for them.</summary>
	public enum GeomType : uint
	{
		/// <summary>Every point.</summary>
		Point = uint.MaxValue
	}

	public partial class SCS900Polyline
	{
		/// <summary>The line's colour index: the drawings keep no colours, so "by layer" (256).</summary>
		public int GetColorIndex()
		{
			return 256;
		}
	}
}

namespace Brimeto.SCS900.Framework
{
	/// <summary>The signed-in user: the operating system's.</summary>
	public static class SCSUserName
	{
		public static string UserName
		{
			get { return Environment.UserName; }
		}
	}

	/// <summary>The computer the program runs on.</summary>
	public static class Computer
	{
		public static string Name
		{
			get { return Environment.MachineName; }
		}
	}
}

namespace Brimeto.SCS900.VclData.IPC.Client
{
	/// <summary>The VCL design server's names of the machine-control systems.</summary>
	public static class VclManager
	{
		public const string GCS900TwoLettersName = "GC";
	}
}

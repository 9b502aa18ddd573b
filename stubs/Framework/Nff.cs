// Stand-in for the machine-control file library (SVxConverter.NFF) that the export to GCS900 and
// Earthworks writes its surfaces (SVD) and linework (SVL) through: a TIN read from a TTM file of the
// surface library's stand-in, linework entities, and the file written from them in a plain text layout
// of this stand-in's own (a header, then the TIN's vertices and triangles or one line an entity; see
// TNFFFile.SaveToFile).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.TTM;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF
{
	public enum TNFFFileType
	{
		nfft_3DSurface,
		nfft_3DLinework,
		LineWork = nfft_3DLinework
	}

	public enum TNFFFileVersions
	{
		Version6 = 6,
		nffv_CurrentVersion = Version6
	}

	public enum TNFFErrorStatus
	{
		nfftfs_OK,
		NoError = nfftfs_OK,
		nfftfs_FileWriteError
	}

	/// <summary>Who and what made the file.</summary>
	public class TNFFGestaltDataIsland
	{
		public string ProgramIdentity = "";
		public string MachineIdentity = "";
		public string UserIdentity = "";
		public string RegisteredOwner = "";
		public string RegisteredOrganization = "";
		public TNFFGestaltDataTypeSource DataTypeSource;
		public bool MemCheckPerformed;
		public bool MemCheckFTPServerActive;
		public string MemCheckMCPlatform = "";
		public long MemCheckMemoryCap;
		public long MemCheckMemoryUse;
		public string MemCheckMCSystem = "";
		public string MemCheckMCVersion = "";
	}

	/// <summary>The design grid of a linework file: its entities.</summary>
	public class TNFFGrid
	{
		public List<TNFFLineWorkEntity> Entities = new List<TNFFLineWorkEntity>();

		/// <summary>Gives the file its design grid.</summary>
		public static TNFFGrid Create(TNFFFile file)
		{
			file.ThreeDLineDesignGridFile = new TNFFGrid();
			return file.ThreeDLineDesignGridFile;
		}
	}

	/// <summary>A surface (its TINs) or linework (its grid's entities) file.</summary>
	public class TNFFFile
	{
		public delegate FileStream CreateFileStreamFunc(string fileName);

		public struct SaveInfo
		{
			public string RegisteredOwner;
			public string RegisteredCompany;
			public string LocalUserName;
			public string LocalComputerName;
			/// <summary>Makes the stream the file is written to (the caller closes it), else the file is opened here.</summary>
			public CreateFileStreamFunc createFileStreamFunc;
		}

		private TNFFFileType m_Type;
		private TNFFFileVersions m_Version;
		private double m_OriginX, m_OriginY;
		private List<KeyValuePair<string, TBrimetoTINModel>> m_Tins = new List<KeyValuePair<string, TBrimetoTINModel>>();

		public TNFFGestaltDataIsland Gestalt = new TNFFGestaltDataIsland();
		public int Flags;
		public TNFFGrid ThreeDLineDesignGridFile;

		public static TNFFFile Create(TNFFFileType type, TNFFFileVersions version)
		{
			return new TNFFFile { m_Type = type, m_Version = version };
		}

		/// <summary>The grid's origin: the centre of the extents (none when they are empty).</summary>
		public void CalcGridOrigin(double left, double bottom, double right, double top)
		{
			bool empty = left > right || bottom > top;
			m_OriginX = empty ? 0.0 : (left + right) / 2;
			m_OriginY = empty ? 0.0 : (bottom + top) / 2;
		}

		public void AddTIN(TBrimetoTINModel tin, string name)
		{
			m_Tins.Add(new KeyValuePair<string, TBrimetoTINModel>(name ?? "", tin));
		}

		/// <summary>
		/// Writes the file: "NFF &lt;type&gt; &lt;version&gt;", "origin x y", "flags n", "owner", "company",
		/// "user", "computer", "program", "machine" lines, then for a surface each TIN ("tin &lt;name&gt;",
		/// "vertices n" and n lines "x y z", "triangles n" and n lines "v1 v2 v3", 1-based), for linework each
		/// entity of the grid ("polyline colour 3d n" and n lines "x y z"; "line colour 3d x1 y1 z1 x2 y2 z2";
		/// "arc colour 3d x1 y1 z1 x2 y2 z2 cx cy cz clockwise flag"; "circle colour 3d cx cy cz radius";
		/// "point colour 3d x y z").
		/// </summary>
		public void SaveToFile(string fileName, SaveInfo info, ref TNFFErrorStatus error)
		{
			error = TNFFErrorStatus.nfftfs_OK;
			Stream stream = null;
			try
			{
				stream = info.createFileStreamFunc != null ? info.createFileStreamFunc(fileName) : new FileStream(fileName, FileMode.Create);
				using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, info.createFileStreamFunc != null))
				{
					writer.WriteLine("NFF " + m_Type + " " + (int)m_Version);
					writer.WriteLine("origin " + Text(m_OriginX) + " " + Text(m_OriginY));
					writer.WriteLine("flags " + Flags);
					writer.WriteLine("owner " + (info.RegisteredOwner ?? Gestalt.RegisteredOwner));
					writer.WriteLine("company " + (info.RegisteredCompany ?? Gestalt.RegisteredOrganization));
					writer.WriteLine("user " + (info.LocalUserName ?? ""));
					writer.WriteLine("computer " + (info.LocalComputerName ?? ""));
					writer.WriteLine("program " + Gestalt.ProgramIdentity);
					writer.WriteLine("machine " + Gestalt.MachineIdentity);
					foreach (KeyValuePair<string, TBrimetoTINModel> tin in m_Tins)
					{
						writer.WriteLine("tin " + tin.Key);
						writer.WriteLine("vertices " + tin.Value.Vertices.Count);
						foreach (double[] v in tin.Value.Vertices)
							writer.WriteLine(Text(v[0]) + " " + Text(v[1]) + " " + Text(v[2]));
						writer.WriteLine("triangles " + tin.Value.Triangles.Count);
						foreach (int[] t in tin.Value.Triangles)
							writer.WriteLine((t[0] + 1) + " " + (t[1] + 1) + " " + (t[2] + 1));
					}
					if (ThreeDLineDesignGridFile != null)
					{
						foreach (TNFFLineWorkEntity entity in ThreeDLineDesignGridFile.Entities)
							entity.Write(writer);
					}
				}
			}
			catch (IOException)
			{
				error = TNFFErrorStatus.nfftfs_FileWriteError;
			}
			catch (UnauthorizedAccessException)
			{
				error = TNFFErrorStatus.nfftfs_FileWriteError;
			}
			finally
			{
				if (stream != null && info.createFileStreamFunc == null)
					stream.Dispose();
			}
		}

		internal static string Text(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}
	}
}

namespace SVxConverter.NFF.Types
{
	public enum TNFFGestaltDataTypeSource
	{
		nffds_IndeterminateSource,
		NFFV6
	}
}

namespace SVxConverter.NFF.Utils
{
	public static class NFFUtils
	{
		public enum NFFColours
		{
			nff_BurntOrange
		}

		/// <summary>The colour as 0xRRGGBB.</summary>
		public static int NFFColorToRGB(NFFColours colour)
		{
			switch (colour)
			{
				case NFFColours.nff_BurntOrange:
					return 0xCC5500;
			}
			return 0;
		}
	}
}

namespace SVxConverter.NFF.TTM
{
	/// <summary>A TIN: its vertices (absolute x, y, z) and triangles (0-based vertex indices).</summary>
	public class TBrimetoTINModel
	{
		public delegate FileStream OpenFileStreamFunc(string fileName, bool openReadOnly);

		public List<double[]> Vertices = new List<double[]>();
		public List<int[]> Triangles = new List<int[]>();

		public static TBrimetoTINModel Create()
		{
			return new TBrimetoTINModel();
		}

		/// <summary>
		/// Reads a TTM file of the surface library's stand-in ("TTM 1", "units", "offset x y", "extents",
		/// "vertices n" relative to the offset, "triangles n" of 1-based vertices and neighbours). The stand-in
		/// writes no load report, so the report stream is not opened. A file it can't read throws.
		/// </summary>
		public void LoadFromFile(string fileName, OpenFileStreamFunc openReportStream)
		{
			string[] words = File.ReadAllText(fileName).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int at = 0;
			Func<string, string> next = expected =>
			{
				if (at >= words.Length || (expected != null && words[at] != expected))
					throw new InvalidDataException("Not a TTM file: " + fileName);
				return words[at++];
			};
			Func<double> number = () => double.Parse(next(null), CultureInfo.InvariantCulture);
			next("TTM");
			next("1");
			next("units");
			next(null);
			next("offset");
			double offsetX = number(), offsetY = number();
			next("extents");
			for (int i = 0; i < 4; i++)
				number();
			next("vertices");
			int count = (int)number();
			Vertices.Clear();
			for (int i = 0; i < count; i++)
				Vertices.Add(new[] { number() + offsetX, number() + offsetY, number() });
			next("triangles");
			count = (int)number();
			Triangles.Clear();
			for (int i = 0; i < count; i++)
			{
				int[] triangle = { (int)number() - 1, (int)number() - 1, (int)number() - 1 };
				for (int k = 0; k < 3; k++)
				{
					number();
					if (triangle[k] < 0 || triangle[k] >= Vertices.Count)
						throw new InvalidDataException("Not a TTM file: " + fileName);
				}
				Triangles.Add(triangle);
			}
		}
	}
}

namespace SVxConverter.NFF.Linework
{
	/// <summary>A linework entity: its colour, whether it holds elevations.</summary>
	public abstract class TNFFLineWorkEntity
	{
		public int Colour;
		public bool Is3D;
		public bool SuppressAssertions;

		internal abstract void Write(TextWriter writer);

		protected string Head(string kind)
		{
			return kind + " " + Colour + " " + (Is3D ? 1 : 0);
		}

		protected static string Text(params double[] values)
		{
			return string.Join(" ", Array.ConvertAll(values, TNFFFile.Text));
		}
	}

	public class TNFFLineWorkEntityList : List<TNFFLineWorkEntity>
	{
		public static TNFFLineWorkEntityList Create()
		{
			return new TNFFLineWorkEntityList();
		}
	}

	public class TNFFLineworkPolyLineEntity : TNFFLineWorkEntity
	{
		public List<TNFFLineworkPolyLineVertexEntity> Vertices = new List<TNFFLineworkPolyLineVertexEntity>();

		public static TNFFLineworkPolyLineEntity Create()
		{
			return new TNFFLineworkPolyLineEntity();
		}

		internal override void Write(TextWriter writer)
		{
			writer.WriteLine(Head("polyline") + " " + Vertices.Count);
			foreach (TNFFLineworkPolyLineVertexEntity vertex in Vertices)
				writer.WriteLine(Text(vertex.X, vertex.Y, vertex.Z));
		}
	}

	/// <summary>A vertex of a polyline (its owner).</summary>
	public class TNFFLineworkPolyLineVertexEntity : TNFFLineWorkEntity
	{
		public TNFFLineWorkEntity Owner;
		public double X, Y, Z;

		public static TNFFLineworkPolyLineVertexEntity Create(TNFFLineWorkEntity owner, double x, double y, double z, object data = null)
		{
			return new TNFFLineworkPolyLineVertexEntity { Owner = owner, X = x, Y = y, Z = z };
		}

		internal override void Write(TextWriter writer)
		{
			writer.WriteLine(Text(X, Y, Z));
		}
	}

	public class TNFFLineworkLineEntity : TNFFLineWorkEntity
	{
		private double[] m_Values;

		public static TNFFLineworkLineEntity Create(int colour, double x1, double y1, double z1, double x2, double y2, double z2)
		{
			return new TNFFLineworkLineEntity { Colour = colour, m_Values = new[] { x1, y1, z1, x2, y2, z2 } };
		}

		internal override void Write(TextWriter writer)
		{
			writer.WriteLine(Head("line") + " " + Text(m_Values));
		}
	}

	/// <summary>An arc from its first to its second point about its centre.</summary>
	public class TNFFLineworkArcEntity : TNFFLineWorkEntity
	{
		private double[] m_Values;
		private bool m_Clockwise, m_Flag;

		public static TNFFLineworkArcEntity Create(int colour, double x1, double y1, double z1, double x2, double y2, double z2, double cx, double cy, double cz, bool clockwise, bool flag)
		{
			return new TNFFLineworkArcEntity { Colour = colour, m_Values = new[] { x1, y1, z1, x2, y2, z2, cx, cy, cz }, m_Clockwise = clockwise, m_Flag = flag };
		}

		internal override void Write(TextWriter writer)
		{
			writer.WriteLine(Head("arc") + " " + Text(m_Values) + " " + (m_Clockwise ? 1 : 0) + " " + (m_Flag ? 1 : 0));
		}
	}

	public class TNFFLineworkCircleEntity : TNFFLineWorkEntity
	{
		private double[] m_Values;

		public static TNFFLineworkCircleEntity Create(int colour, double cx, double cy, double cz, double radius)
		{
			return new TNFFLineworkCircleEntity { Colour = colour, m_Values = new[] { cx, cy, cz, radius } };
		}

		internal override void Write(TextWriter writer)
		{
			writer.WriteLine(Head("circle") + " " + Text(m_Values));
		}
	}

	public class TNFFLineworkPointEntity : TNFFLineWorkEntity
	{
		private double[] m_Values;

		public static TNFFLineworkPointEntity Create(int colour, double x, double y, double z)
		{
			return new TNFFLineworkPointEntity { Colour = colour, m_Values = new[] { x, y, z } };
		}

		internal override void Write(TextWriter writer)
		{
			writer.WriteLine(Head("point") + " " + Text(m_Values));
		}
	}
}

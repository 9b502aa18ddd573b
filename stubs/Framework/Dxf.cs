// Stand-in for the host's DXF library (SCS900DxfUnmanaged) and DXF documents
// (Brimeto.SCS900.Data.DxfData): the entities of a drawing held in memory (lines, arcs, circles), the
// search for the entities near a location, and their conversion to plan polylines. Drawings are read
// from and written to plain ASCII DXF (LINE, LWPOLYLINE and POLYLINE, ARC, CIRCLE, POINT).
// The export's drawing of the job (NativeWorkToDXFWriter) is written with its layers, its points'
// names as TEXT and a surface's triangles as 3DFACE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.UI;

namespace SCS900DxfUnmanaged
{
	/// <summary>A drawing entity. Handles stand for the entity itself, as the library's pointers did.</summary>
	public class NativeDxfEntity
	{
		public enum NativeDxfEntityRecType
		{
			LINE = 2, ARC = 3, CIRCLE = 4
		}

		internal NativeDxfEntityRecType RecType;
		internal List<NLLocation> Vertices = new List<NLLocation>();
		internal NLLocation Center;
		internal double Radius;
		internal double StartAngle;
		internal double EndAngle;
		internal bool Closed;
		internal List<double> Bulges = new List<double>();

		protected NativeDxfEntity()
		{
		}

		/// <summary>A view of the entity the handle stands for; a new entity when the handle holds none.</summary>
		protected NativeDxfEntity(HandleRef cPtr)
		{
			NativeDxfEntity entity = cPtr.Wrapper as NativeDxfEntity;
			if (entity == null)
				return;
			RecType = entity.RecType;
			Vertices = entity.Vertices;
			Center = entity.Center;
			Radius = entity.Radius;
			StartAngle = entity.StartAngle;
			EndAngle = entity.EndAngle;
			Closed = entity.Closed;
			Bulges = entity.Bulges;
		}

		public static HandleRef getCPtr(NativeDxfEntity entity)
		{
			return new HandleRef(entity, IntPtr.Zero);
		}

		public int GetRecType()
		{
			return (int)RecType;
		}

		/// <summary>The entity as plan points: a line's vertices, an arc or circle in 5-degree steps.</summary>
		internal List<NLLocation> Outline()
		{
			if (RecType == NativeDxfEntityRecType.LINE)
				return Closed && Vertices.Count > 2 ? new List<NLLocation>(Vertices) { Vertices[0] } : Vertices;
			double end = RecType == NativeDxfEntityRecType.CIRCLE ? StartAngle + 2 * Math.PI : EndAngle;
			while (end < StartAngle)
				end += 2 * Math.PI;
			int steps = Math.Max(1, (int)Math.Ceiling((end - StartAngle) / (Math.PI / 36)));
			List<NLLocation> points = new List<NLLocation>();
			for (int i = 0; i <= steps; i++)
			{
				double angle = StartAngle + (end - StartAngle) * i / steps;
				points.Add(new NLLocation(Center.x + Radius * Math.Cos(angle), Center.y + Radius * Math.Sin(angle), Center.z));
			}
			return points;
		}
	}

	/// <summary>A line or polyline (its vertices, and a bulge at each where a segment is an arc).</summary>
	public class NativeDxfPLine : NativeDxfEntity
	{
		public NativeDxfPLine(HandleRef cPtr, bool cMemoryOwn) : base(cPtr)
		{
		}

		public bool IsClosed()
		{
			return Closed;
		}

		public int GetVertexCount()
		{
			return Vertices.Count;
		}

		/// <summary>True when a segment of the first vertices is an arc.</summary>
		public bool HasBulge(int vertexCount)
		{
			for (int i = 0; i < vertexCount && i < Bulges.Count; i++)
				if (Bulges[i] != 0.0)
					return true;
			return false;
		}
	}

	public class NativeDxfArc : NativeDxfEntity
	{
		public NativeDxfArc(HandleRef cPtr, bool cMemoryOwn) : base(cPtr)
		{
		}
	}

	/// <summary>Walks the entities that pass within a radius of a location.</summary>
	public class NativeDxfLineIterator
	{
		private readonly IEnumerator<NativeDxfEntity> m_Entities;

		internal NativeDxfLineIterator(IEnumerable<NativeDxfEntity> entities)
		{
			m_Entities = entities.GetEnumerator();
		}

		public NativeDxfEntity Iterate()
		{
			return m_Entities.MoveNext() ? m_Entities.Current : null;
		}
	}

	public static class SCS900DxfUnmanagedLib
	{
		public static void InitializeDxfHeaps()
		{
		}

		public static void DestroyDxfHeaps()
		{
		}

		/// <summary>The entity as a plan polyline, its coordinates multiplied by the scale.</summary>
		public static SCS900Polyline ConvertLine(NativeDxfEntity entity, double scale)
		{
			List<NLLocation> points = entity.Outline();
			if (points.Count < 2)
				return null;
			SCS900Polyline polyline = new SCS900Polyline();
			for (int i = 1; i < points.Count; i++)
				polyline.AddSegment(new NLLineSegment(Scale(points[i - 1], scale), Scale(points[i], scale), false, 0, 0));
			return polyline;
		}

		private static NLLocation Scale(NLLocation location, double scale)
		{
			return new NLLocation(location.x * scale, location.y * scale, location.z * scale);
		}
	}
}

namespace Brimeto.SCS900.Data.DxfData
{
	using SCS900DxfUnmanaged;

	/// <summary>A stakeout point of a drawing.</summary>
	public class DxfStakeoutShapePoint : LocationPoint
	{
		public DxfStakeoutShapePoint(NLLocation location, string name) : base(location, name)
		{
		}
	}

	/// <summary>A drawing shown on the map: read only, its entities read from its file.</summary>
	public class DxfDocument : IGCShapeObjectDocument, IGCDxfDocument
	{
		internal readonly List<NativeDxfEntity> Entities = new List<NativeDxfEntity>();

		public GCDocumentType DocumentType { get { return GCDocumentType.DXF; } }
		public bool ShouldLoadArc { get; set; }
		public bool ShouldLoadCircle { get; set; }

		/// <summary>Stakeout points come from the drawing's point blocks, which the stand-in's drawings hold none of.</summary>
		public bool ShouldLoadStakeoutPoints { get; set; }

		/// <summary>Reads the drawing's entities; false when it is no drawing.</summary>
		public bool OpenDocument(string fileName, bool readOnly)
		{
			NativeDxfFile file = new NativeDxfFile();
			if (new NativeDxfReader(false).ReadDXF(fileName, file) != 0)
				return false;
			Entities.Clear();
			Entities.AddRange(file.Entities);
			return true;
		}

		/// <summary>The drawing's entities are shown on the map, not held as points or lines of the job.</summary>
		public bool LoadShapeObjects(IShapeObjectStore store, IGCUIFactory uiFactory)
		{
			return true;
		}

		public bool IsReadOnly() { return true; }
		public IGCPoint CreatePoint(NLLocation location) { return null; }
		public bool DeletePoint(IGCPoint point) { return false; }
		public bool SavePoint(IGCPoint point) { return false; }
		public bool AddPolyline(IGCPolyline polyline) { return false; }
		public bool SavePolyline(IGCPolyline polyline, bool bSaveHeaderOnly) { return false; }
		public IGCPolyline CreatePolyline() { return null; }
		public IGCLineSegment CreateLineSegment(IGCPolyline polyline, IGCPoint pt1, IGCPoint pt2, bool bSaveToFile) { return null; }
		public bool DeletePolyline(IGCPolyline polyline) { return false; }
		public bool SetAttributeValue(IGCShapeObject shapeObj, ShapeAttribute attribute, object attrObj) { return false; }
		public IShapeAttributeMap CreateAttributeMap(IGCShapeObject shapeObj) { return null; }
		public bool SetAttributeValues(IGCShapeObject shapeObj, IShapeAttributeMap attrMap) { return false; }
		public bool RemoveAttribute(IGCShapeObject shapeObj, ShapeAttribute attribute) { return false; }

		public bool CloseDocument()
		{
			Entities.Clear();
			return true;
		}

		public object GetInternalObject()
		{
			return this;
		}

		public IEnumerable<string> GetArcNames()
		{
			return new string[0];
		}

		public IEnumerable<string> GetCircleNames()
		{
			return new string[0];
		}

		/// <summary>The entities with a part within the radius of (x, y).</summary>
		public NativeDxfLineIterator GetDxfLineIterator(double x, double y, double radius, bool includeArcs)
		{
			List<NativeDxfEntity> near = new List<NativeDxfEntity>();
			foreach (NativeDxfEntity entity in Entities)
			{
				if (!includeArcs && entity.RecType != NativeDxfEntity.NativeDxfEntityRecType.LINE)
					continue;
				SCS900Polyline polyline = SCS900DxfUnmanagedLib.ConvertLine(entity, 1.0);
				if (polyline != null && polyline.IsSelected(x, y, radius))
					near.Add(entity);
			}
			return new NativeDxfLineIterator(near);
		}
	}
}

namespace SCS900DxfUnmanaged
{
	using System.Globalization;
	using System.Linq;

	/// <summary>A drawing's entities, and the survey unit of its coordinates.</summary>
	public class NativeDxfFile : IDisposable
	{
		internal readonly List<NativeDxfEntity> Entities = new List<NativeDxfEntity>();

		public int DocUnit { get; private set; }

		public void SetDocUnit(int unit)
		{
			DocUnit = unit;
		}

		public void AddEntity(NativeDxfEntity entity)
		{
			Entities.Add(entity);
		}

		internal readonly List<NativeDxfLayer> Layers = new List<NativeDxfLayer>();

		/// <summary>The layer of the name, added when the drawing has none such.</summary>
		public NativeDxfLayer AddLayer(string name)
		{
			NativeDxfLayer layer = Layers.Find(l => l.Name == name);
			if (layer == null)
				Layers.Add(layer = new NativeDxfLayer(name));
			return layer;
		}

		/// <summary>The TABLES section with the layers (their names and colours); none when the drawing has no layers.</summary>
		internal List<string> LayerTable()
		{
			List<string> lines = new List<string>();
			if (Layers.Count == 0)
				return lines;
			lines.AddRange(new[] { "0", "SECTION", "2", "TABLES", "0", "TABLE", "2", "LAYER", "70", Layers.Count.ToString(CultureInfo.InvariantCulture) });
			foreach (NativeDxfLayer layer in Layers)
				lines.AddRange(new[] { "0", "LAYER", "2", layer.Name, "70", "0", "62", layer.Color.ToString(CultureInfo.InvariantCulture), "6", "CONTINUOUS" });
			lines.AddRange(new[] { "0", "ENDTAB", "0", "ENDSEC" });
			return lines;
		}

		/// <summary>The entities are held in memory: there is no native memory to hand over.</summary>
		public void GiveUpPointerOwnership()
		{
		}

		/// <summary>A TTM surface of the drawing's 3D faces: the reader reads no faces, so none is made.</summary>
		public bool ConvertSurfaceDxfToTTM(string ttmFileName)
		{
			return false;
		}

		public void Dispose()
		{
			Entities.Clear();
		}
	}

	/// <summary>Reads the entities of an ASCII DXF file (group code and value lines).</summary>
	public class NativeDxfReader : IDisposable
	{
		public NativeDxfReader(bool verbose)
		{
		}

		private static NativeDxfEntity New(NativeDxfEntity.NativeDxfEntityRecType type)
		{
			return new NativeDxfPLine(default(HandleRef), false) { RecType = type };
		}

		/// <summary>Adds the drawing's lines, polylines, arcs and circles to the file: 0 when read, 1 when the file is missing or no drawing.</summary>
		public int ReadDXF(string fileName, NativeDxfFile file)
		{
			if (!File.Exists(fileName))
				return 1;
			string[] lines = File.ReadAllLines(fileName);
			List<NativeDxfEntity> read = new List<NativeDxfEntity>();
			NativeDxfEntity entity = null, polyline = null;
			string kind = null;
			double elevation = 0;
			for (int i = 0; i + 1 < lines.Length; i += 2)
			{
				int code;
				double number = 0;
				string value = lines[i + 1].Trim();
				if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code)
					|| (code >= 10 && code < 60 && !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)))
					return 1;
				if (code == 0)
				{
					kind = value;
					entity = kind == "VERTEX" ? polyline : null;
					if (kind == "LINE" || kind == "LWPOLYLINE" || kind == "POLYLINE")
						entity = New(NativeDxfEntity.NativeDxfEntityRecType.LINE);
					else if (kind == "ARC" || kind == "CIRCLE")
						entity = New(kind == "ARC" ? NativeDxfEntity.NativeDxfEntityRecType.ARC : NativeDxfEntity.NativeDxfEntityRecType.CIRCLE);
					if (entity != null && kind != "VERTEX")
						read.Add(entity);
					if (kind == "POLYLINE" || kind == "SEQEND")
						polyline = entity;
					elevation = 0;
					continue;
				}
				if (entity == null)
					continue;
				bool line = entity.RecType == NativeDxfEntity.NativeDxfEntityRecType.LINE;
				NLLocation at = line ? entity.Vertices.LastOrDefault() : entity.Center;
				if (code == 70 && (kind == "LWPOLYLINE" || kind == "POLYLINE"))
					entity.Closed = (int.Parse(value, CultureInfo.InvariantCulture) & 1) != 0;
				else if (kind == "POLYLINE")
					continue; // its own location is a placeholder: the vertices follow it
				else if (code == 10 || code == 11)
				{
					if (line)
					{
						entity.Vertices.Add(new NLLocation(number, 0, elevation));
						entity.Bulges.Add(0);
					}
					else
						entity.Center = new NLLocation(number, 0, 0);
				}
				else if ((code == 20 || code == 21) && at != null)
					at.y = number;
				else if ((code == 30 || code == 31) && at != null)
					at.z = number;
				else if (code == 38)
					elevation = number;
				else if (code == 40)
					entity.Radius = number;
				else if (code == 42 && entity.Bulges.Count > 0)
					entity.Bulges[entity.Bulges.Count - 1] = number;
				else if (code == 50 || code == 51)
				{
					if (code == 50)
						entity.StartAngle = number * Math.PI / 180;
					else
						entity.EndAngle = number * Math.PI / 180;
				}
			}
			file.Entities.AddRange(read);
			return 0;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Reads a drawing whose closed polylines are the areas (avoidance zones) of a site.</summary>
	public class NativeClosedAreaDxfReader : NativeDxfReader
	{
		public NativeClosedAreaDxfReader(bool verbose) : base(verbose)
		{
		}
	}

	/// <summary>Walks a drawing's entities.</summary>
	public class NativeDxfObjectIterator
	{
		private readonly NativeDxfFile m_File;
		private int m_Next;

		public NativeDxfObjectIterator(NativeDxfFile file, bool ownsFile)
		{
			m_File = file;
		}

		public void StartIterate()
		{
			m_Next = 0;
		}

		public NativeDxfEntity Iterate()
		{
			return m_Next < m_File.Entities.Count ? m_File.Entities[m_Next++] : null;
		}
	}

	/// <summary>Writes a drawing's entities as an ASCII DXF file (lines and polylines as POLYLINE with their vertices).</summary>
	public class NativeDxfWriter : IDisposable
	{
		private readonly NativeDxfFile m_File;
		private readonly string m_FileName;

		public NativeDxfWriter(NativeDxfFile file, string fileName, bool binary, bool append)
		{
			m_File = file;
			m_FileName = fileName;
		}

		private static string N(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>Writes the drawing: 0 when written.</summary>
		public int WriteToFile()
		{
			List<string> lines = new List<string> { "0", "SECTION", "2", "ENTITIES" };
			lines.InsertRange(0, m_File.LayerTable());
			foreach (NativeDxfEntity entity in m_File.Entities)
			{
				if (entity is NativeDxfDrawnEntity) { lines.AddRange(((NativeDxfDrawnEntity)entity).Codes()); continue; }
				if (entity.RecType == NativeDxfEntity.NativeDxfEntityRecType.LINE)
				{
					lines.AddRange(new[] { "0", "POLYLINE", "66", "1", "70", entity.Closed ? "1" : "0" });
					for (int i = 0; i < entity.Vertices.Count; i++)
						lines.AddRange(new[] { "0", "VERTEX", "10", N(entity.Vertices[i].x), "20", N(entity.Vertices[i].y), "30", N(entity.Vertices[i].z), "42", N(i < entity.Bulges.Count ? entity.Bulges[i] : 0) });
					lines.AddRange(new[] { "0", "SEQEND" });
				}
				else
				{
					bool arc = entity.RecType == NativeDxfEntity.NativeDxfEntityRecType.ARC;
					lines.AddRange(new[] { "0", arc ? "ARC" : "CIRCLE", "10", N(entity.Center.x), "20", N(entity.Center.y), "30", N(entity.Center.z), "40", N(entity.Radius) });
					if (arc)
						lines.AddRange(new[] { "50", N(entity.StartAngle * 180 / Math.PI), "51", N(entity.EndAngle * 180 / Math.PI) });
				}
			}
			lines.AddRange(new[] { "0", "ENDSEC", "0", "EOF" });
			File.WriteAllLines(m_FileName, lines);
			return 0;
		}

		public void Dispose()
		{
		}
	}
}

namespace SCS900DxfUnmanaged
{
	public struct NativeDxfLocation
	{
		public double x, y, z;

		public NativeDxfLocation(double east, double north, double elevation)
		{
			x = east;
			y = north;
			z = elevation;
		}
	}
}

namespace SCS900DxfUnmanaged
{
	using System.Globalization;
	using Brimeto.Notelib.Units;

	/// <summary>A layer of a drawing: its name and its colour (an AutoCAD colour number).</summary>
	public class NativeDxfLayer
	{
		internal readonly string Name;
		internal int Color = 7;

		internal NativeDxfLayer(string name)
		{
			Name = name;
		}

		public void SetLayerColor(int color)
		{
			Color = color;
		}
	}

	/// <summary>An entity that an export draws, which writes its own group codes: on its layer, in its colour (256: the layer's).</summary>
	public abstract class NativeDxfDrawnEntity : NativeDxfEntity
	{
		internal string LayerName = "0";
		internal int ColorNumber = 256;

		internal static string N(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>The entity's lines of the ENTITIES section.</summary>
		internal abstract IEnumerable<string> Codes();

		protected string[] Head(string kind)
		{
			return new[] { "0", kind, "8", LayerName, "62", ColorNumber.ToString(CultureInfo.InvariantCulture) };
		}
	}

	/// <summary>A polyline of an export: a line of the drawing, its vertices written as a POLYLINE's.</summary>
	internal class NativeDxfDrawnPolyline : NativeDxfDrawnEntity
	{
		internal NativeDxfDrawnPolyline()
		{
			RecType = NativeDxfEntityRecType.LINE;
		}

		internal override IEnumerable<string> Codes()
		{
			List<string> lines = new List<string>(Head("POLYLINE")) { "66", "1", "70", "8" };
			foreach (NLLocation vertex in Vertices)
				lines.AddRange(new[] { "0", "VERTEX", "8", LayerName, "10", N(vertex.x), "20", N(vertex.y), "30", N(vertex.z), "70", "32" });
			lines.AddRange(new[] { "0", "SEQEND", "8", LayerName });
			return lines;
		}
	}

	/// <summary>An arc of an export: its centre, radius and angles (counter-clockwise from the start).</summary>
	internal class NativeDxfDrawnArc : NativeDxfDrawnEntity
	{
		internal NativeDxfDrawnArc()
		{
			RecType = NativeDxfEntityRecType.ARC;
		}

		internal override IEnumerable<string> Codes()
		{
			return new List<string>(Head("ARC")) { "10", N(Center.x), "20", N(Center.y), "30", N(Center.z), "40", N(Radius),
				"50", N(StartAngle * 180 / Math.PI), "51", N(EndAngle * 180 / Math.PI) };
		}
	}

	/// <summary>A point of an export: a POINT, and its name and description as TEXT beside it.</summary>
	internal class NativeDxfDrawnPoint : NativeDxfDrawnEntity
	{
		internal string Name, Description;

		internal override IEnumerable<string> Codes()
		{
			List<string> lines = new List<string>(Head("POINT")) { "10", N(Center.x), "20", N(Center.y), "30", N(Center.z) };
			foreach (string text in new[] { Name, Description })
				if (!string.IsNullOrEmpty(text))
					lines.AddRange(new List<string>(Head("TEXT")) { "10", N(Center.x), "20", N(Center.y), "30", N(Center.z), "40", "1", "1", text });
			return lines;
		}
	}

	/// <summary>A triangle of a surface, as a 3DFACE (its third corner repeated as its fourth).</summary>
	public class NativeDxf3dFace : NativeDxfDrawnEntity
	{
		public NativeDxfLocation m_loc1, m_loc2, m_loc3;

		public void SetColor(int color)
		{
			ColorNumber = color;
		}

		public void SetLayer(NativeDxfLayer layer)
		{
			LayerName = layer.Name;
		}

		internal override IEnumerable<string> Codes()
		{
			List<string> lines = new List<string>(Head("3DFACE"));
			NativeDxfLocation[] corners = { m_loc1, m_loc2, m_loc3, m_loc3 };
			for (int i = 0; i < corners.Length; i++)
				lines.AddRange(new[] { (10 + i).ToString(CultureInfo.InvariantCulture), N(corners[i].x), (20 + i).ToString(CultureInfo.InvariantCulture), N(corners[i].y),
					(30 + i).ToString(CultureInfo.InvariantCulture), N(corners[i].z) });
			return lines;
		}
	}

	/// <summary>
	/// Draws the job's work (in metres) into a drawing, in the site's survey unit and rounded to the
	/// precision's decimals: polylines, arcs and points on layers named as the colours they are drawn
	/// in, each layer given a colour number.
	/// </summary>
	public class NativeWorkToDXFWriter : IDisposable
	{
		private NativeDxfFile m_File;
		private double m_MetersPerUnit = 1.0;
		private int m_Decimals = 3;
		private NativeDxfDrawnPolyline m_Polyline;

		public void StartConversion(int units, int precision, NativeDxfFile file)
		{
			m_File = file;
			file.SetDocUnit(units);
			m_MetersPerUnit = NLConvert.UserUnitsToMeters(1.0, (SurveyUnits)units);
			m_Decimals = precision;
		}

		private NLLocation At(double x, double y, double z)
		{
			return new NLLocation(Math.Round(x / m_MetersPerUnit, m_Decimals), Math.Round(y / m_MetersPerUnit, m_Decimals), Math.Round(z / m_MetersPerUnit, m_Decimals));
		}

		private string Layer(string layer)
		{
			return m_File.AddLayer(string.IsNullOrEmpty(layer) ? "0" : layer).Name;
		}

		public void StartWritePolylineRecordToDxf(string layer)
		{
			m_Polyline = new NativeDxfDrawnPolyline { LayerName = Layer(layer) };
		}

		public void WritePolylineVertex(double x, double y, double z)
		{
			m_Polyline.Vertices.Add(At(x, y, z));
			m_Polyline.Bulges.Add(0);
		}

		public void EndWritePolylineRecordToDxf()
		{
			m_File.AddEntity(m_Polyline);
			m_Polyline = null;
		}

		/// <summary>The arc from the first point to the second about the centre, turning left (counter-clockwise) or right.</summary>
		public void WriteArcToDxf(string name, double x1, double y1, double z1, double x2, double y2, double z2, double cx, double cy, double cz, bool left, string layer)
		{
			NLLocation from = At(x1, y1, z1), to = At(x2, y2, z2), center = At(cx, cy, cz);
			double start = Math.Atan2(from.y - center.y, from.x - center.x), end = Math.Atan2(to.y - center.y, to.x - center.x);
			m_File.AddEntity(new NativeDxfDrawnArc
			{
				LayerName = Layer(layer), Center = center, Radius = Math.Sqrt((from.x - center.x) * (from.x - center.x) + (from.y - center.y) * (from.y - center.y)),
				StartAngle = left ? start : end, EndAngle = left ? end : start
			});
		}

		/// <summary>The kind of entity the job's lines are written as (3, as the surface save passes it): polylines.</summary>
		public enum NativeLayerType
		{
			nLayerTypePolyLine3D = 3
		}

		/// <summary>Draws the lines as polylines, rounded to the decimals set.</summary>
		public void StartConversion(int distanceUnit, NativeLayerType layerType, NativeDxfFile file)
		{
			StartConversion(distanceUnit, m_Decimals, file);
		}

		public void WritePointBlockToDxf(string name, string description, double x, double y, double z, string layer)
		{
			m_File.AddEntity(new NativeDxfDrawnPoint { LayerName = Layer(layer), Center = At(x, y, z), Name = name, Description = description });
		}

		public void SetLayerColor(int color, string layer)
		{
			m_File.AddLayer(layer).SetLayerColor(color);
		}

		public void Dispose()
		{
		}
	}
}

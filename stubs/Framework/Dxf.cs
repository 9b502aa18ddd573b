// Stand-in for the host's DXF library (SCS900DxfUnmanaged) and DXF documents
// (Brimeto.SCS900.Data.DxfData): the entities of a drawing held in memory (lines, arcs, circles), the
// search for the entities near a location, and their conversion to plan polylines.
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
			LINE, ARC, CIRCLE
		}

		internal NativeDxfEntityRecType RecType;
		internal List<NLLocation> Vertices = new List<NLLocation>();
		internal NLLocation Center;
		internal double Radius;
		internal double StartAngle;
		internal double EndAngle;

		protected NativeDxfEntity()
		{
		}

		protected NativeDxfEntity(HandleRef cPtr)
		{
			NativeDxfEntity entity = (NativeDxfEntity)cPtr.Wrapper;
			RecType = entity.RecType;
			Vertices = entity.Vertices;
			Center = entity.Center;
			Radius = entity.Radius;
			StartAngle = entity.StartAngle;
			EndAngle = entity.EndAngle;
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
				return Vertices;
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

	public class NativeDxfPLine : NativeDxfEntity
	{
		public NativeDxfPLine(HandleRef cPtr, bool cMemoryOwn) : base(cPtr)
		{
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

	/// <summary>A drawing shown on the map.</summary>
	public class DxfDocument : IGCDocument, IGCDxfDocument
	{
		internal readonly List<NativeDxfEntity> Entities = new List<NativeDxfEntity>();

		public GCDocumentType DocumentType { get { return GCDocumentType.DXF; } }
		public bool ShouldLoadArc { get; set; }
		public bool ShouldLoadCircle { get; set; }

		public bool OpenDocument(string fileName, bool readOnly)
		{
			return File.Exists(fileName);
		}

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

// Stand-in for the host's map (Brimeto.SCS900.Framework.Map) and for the feature that starts the
// module's workflows (Brimeto.SCS900.FeatureSet). Nothing is drawn: the map keeps what it is handed
// (coverage size, avoidance-zone tolerance).
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;

namespace Brimeto.SCS900.Framework.Map
{
	public interface IGCAlignmentBasedMap
	{
		bool SuspendAvoidanceZone { get; set; }

		/// <summary>Makes the warning zones around the avoidance lines; false for a tolerance that makes none.</summary>
		bool CreateWarningZones(double tolerance);
		void UpdateAvoidanceZoneTolerance(double tolerance);

		/// <summary>The drawing lines shown in front of the design.</summary>
		System.Collections.Generic.IEnumerable<SCS900Polyline> GetForegroundDxfLines(bool selectedOnly, bool includeCurves);

		void ZoomFull();
	}

	public interface IGCMapManager
	{
		IGCAlignmentBasedMap GetPlanMap();
		void UpdateDesignElevations();
		void SetCoverageSize(double size);
		void RedrawAll();
	}

	public class PlanMap : IGCAlignmentBasedMap
	{
		public bool SuspendAvoidanceZone { get; set; }
		public double AvoidanceZoneTolerance { get; private set; }

		public bool CreateWarningZones(double tolerance)
		{
			return !NLConstants.IsMissingValue(tolerance) && tolerance > 0.0;
		}

		public void UpdateAvoidanceZoneTolerance(double tolerance)
		{
			AvoidanceZoneTolerance = tolerance;
		}

		/// <summary>The drawing lines the map was handed.</summary>
		public System.Collections.Generic.List<SCS900Polyline> DxfLines { get; } = new System.Collections.Generic.List<SCS900Polyline>();

		public System.Collections.Generic.IEnumerable<SCS900Polyline> GetForegroundDxfLines(bool selectedOnly, bool includeCurves)
		{
			return DxfLines;
		}

		/// <summary>No map is drawn.</summary>
		public void ZoomFull()
		{
		}
	}

	public class MapManager : IGCMapManager
	{
		private readonly PlanMap m_PlanMap = new PlanMap();

		public double CoverageSize { get; private set; }

		public IGCAlignmentBasedMap GetPlanMap()
		{
			return m_PlanMap;
		}

		/// <summary>No map is drawn.</summary>
		public void UpdateDesignElevations()
		{
		}

		public void SetCoverageSize(double size)
		{
			CoverageSize = size;
		}

		/// <summary>No map is drawn.</summary>
		public void RedrawAll()
		{
		}
	}
}

namespace Brimeto.SCS900.FeatureSet
{
	public interface IFeature
	{
		IGCMapManager MapManager { get; }
		bool ExecuteWorkflow(Brimeto.SCS900.Framework.Workflow.IWorkflow workflow);
	}

	/// <summary>The feature that the console starts the workflows from, with its map.</summary>
	public class MapFeature : IFeature
	{
		private readonly MapManager m_MapManager = new MapManager();

		public IGCMapManager MapManager
		{
			get { return m_MapManager; }
		}

		public bool ExecuteWorkflow(Brimeto.SCS900.Framework.Workflow.IWorkflow workflow)
		{
			return workflow != null && workflow.Execute();
		}
	}

	/// <summary>Keys of the stakeout feature's data in the workflow args.</summary>
	public static class StakeoutSchema
	{
		public const string FeatureIsDrawn = "FeatureIsDrawn";
		public const string StakeoutMode = "StakeoutMode";
	}
}

namespace Brimeto.SCS900.Framework.Map
{
	using System.Collections.Generic;
	using System.Drawing;

	public enum MapObjectType
	{
		ContourLine, Polyline
	}

	/// <summary>Something the map draws.</summary>
	public interface IMapObject
	{
		bool IsInView(NLExtents extents);
		bool IsSelected(double x, double y, double srchRadius);
		bool UpdateExtents(NLExtents extents);
		MapObjectType GetMapObjectType();
	}

	public interface IMapLine : IMapObject
	{
	}

	public interface IMapPolyLine : IMapObject
	{
		List<NLLocation> Locations { get; }
	}

	/// <summary>A surface that the map can draw contours of.</summary>
	public interface IContourGenerator
	{
	}

	/// <summary>A line of points that the map draws in its colour.</summary>
	public class MapPolyline : IMapPolyLine
	{
		private readonly List<NLLocation> m_Locations = new List<NLLocation>();

		public Color Color { get; set; }

		public List<NLLocation> Locations
		{
			get { return m_Locations; }
		}

		public void AddPoint(NLLocation location)
		{
			m_Locations.Add(location);
		}

		public bool IsInView(NLExtents extents)
		{
			NLExtents own = new NLExtents();
			UpdateExtents(own);
			return extents.IsBoxInView(own);
		}

		public bool IsSelected(double x, double y, double srchRadius)
		{
			for (int i = 1; i < m_Locations.Count; i++)
				if (NLMath.IsCircleOnLine(m_Locations[i - 1], m_Locations[i], x, y, srchRadius) != NLMath.ISCIRCLEONLINE.ISCIRCLEONLINE_OUTSIDE)
					return true;
			return false;
		}

		public bool UpdateExtents(NLExtents extents)
		{
			foreach (NLLocation location in m_Locations)
				extents.AddPoint(location);
			return m_Locations.Count > 0;
		}

		public MapObjectType GetMapObjectType()
		{
			return MapObjectType.Polyline;
		}
	}
}

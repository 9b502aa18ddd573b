// Stand-in for the host's map (Brimeto.SCS900.Framework.Map) and for the feature that starts the
// module's workflows (Brimeto.SCS900.FeatureSet). Nothing is drawn: the map keeps what it is handed
// (coverage size, avoidance-zone tolerance).
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Map;

namespace Brimeto.SCS900.Framework.Map
{
	public interface IGCAlignmentBasedMap
	{
		bool SuspendAvoidanceZone { get; set; }

		/// <summary>Makes the warning zones around the avoidance lines; false for a tolerance that makes none.</summary>
		bool CreateWarningZones(double tolerance);
		void UpdateAvoidanceZoneTolerance(double tolerance);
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
	}

	/// <summary>The feature that the console starts the workflows from, with its map.</summary>
	public class MapFeature : IFeature
	{
		private readonly MapManager m_MapManager = new MapManager();

		public IGCMapManager MapManager
		{
			get { return m_MapManager; }
		}
	}

	/// <summary>Keys of the stakeout feature's data in the workflow args.</summary>
	public static class StakeoutSchema
	{
		public const string FeatureIsDrawn = "FeatureIsDrawn";
		public const string StakeoutMode = "StakeoutMode";
	}
}

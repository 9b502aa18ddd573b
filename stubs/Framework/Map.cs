// Stand-in for the host's map (Brimeto.SCS900.Framework.Map) and for the feature that starts the
// module's workflows (Brimeto.SCS900.FeatureSet). Nothing is drawn: the map keeps what it is handed
// (coverage size, avoidance-zone tolerance, the reference alignment). A map panel takes the typed
// "tap e n" and "hold e n" (tap-and-hold) in site units, and prints the lines it draws over the map.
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

		/// <summary>The lines shown within the radius of (x, y).</summary>
		System.Collections.Generic.IEnumerable<IGCPolyline> SelectLinesOnMap(double x, double y, double radius);
		void SetAlignmentShape(string factoryId, SCS900Polyline shape);
		void SetAlignmentTangentPoints(string factoryId, System.Collections.Generic.Dictionary<StationPoint, AlignmentPointType> tangentPoints);
		void SetAlignmentCrossSectionLines(string factoryId, System.Collections.Generic.List<SCS900Polyline> crossSectionLines);
		IGCMapBatchedUpdateDrawing CreateJobUpdator();
		void UpdateScreen(System.Drawing.Rectangle area, bool now);
		void RedrawWithUpdatedCoverageMap();

		/// <summary>The drawings shown (the site map, a design's lines), by file name.</summary>
		void OpenDesignFile(string fileName, object drawing, bool isFence);
		System.Collections.Generic.IEnumerable<string> GetDesignFileNames();
		void CloseDesignFile(string fileName);

		/// <summary>The avoidance zones: the closed lines of the drawing.</summary>
		bool LoadAvoidanceFile(string fileName, SCS900DxfUnmanaged.NativeDxfFile drawing, bool show);
		bool CreateAvoidanceZones(SCS900DxfUnmanaged.NativeDxfFile drawing);
		void SetUnits(int surveyUnit);
		NLExtents GetMapExtents();
		void SetExtents(double top, double bottom, double left, double right);
		void ClearSurfaceInView();
		void SetMirror(bool mirror, MapAxis axis);
		void SetRotation(bool rotate);
		void SetCoverageMap(eCoverageType type, double gridSize, bool recompute);
		void SetCoverageMap(eCoverageType type, double gridSize, bool recompute, bool redraw);
		bool ShowCrossSectionLines { get; set; }
		void ReinitializeHiddenDxfLayers();
	}

	/// <summary>What the coverage grid of the map shows.</summary>
	public enum eCoverageType
	{
		None, CutFill, Elevation, CutFillSurface
	}

	public enum MapRotationTypes
	{
		NorthRotation, TravelRotation
	}

	public enum MapAxis
	{
		maXAxis, maYAxis
	}

	/// <summary>Changes to the job drawn in one go.</summary>
	public interface IGCMapBatchedUpdateDrawing : System.IDisposable
	{
		void StartUpdateDrawing(object area);
		void FinishUpdateDrawing();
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

		public System.Collections.Generic.IEnumerable<IGCPolyline> SelectLinesOnMap(double x, double y, double radius)
		{
			return DxfLines.FindAll(line => line.IsSelected(x, y, radius));
		}

		/// <summary>The alignment shown (its shape, tangent points and cross-section lines), by the factory that shows it.</summary>
		private readonly System.Collections.Generic.Dictionary<string, SCS900Polyline> m_AlignmentShapes = new System.Collections.Generic.Dictionary<string, SCS900Polyline>();
		private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<StationPoint, AlignmentPointType>> m_AlignmentTangentPoints = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<StationPoint, AlignmentPointType>>();
		private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SCS900Polyline>> m_AlignmentCrossSectionLines = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SCS900Polyline>>();

		public void SetAlignmentShape(string factoryId, SCS900Polyline shape)
		{
			m_AlignmentShapes[factoryId ?? string.Empty] = shape;
		}

		public void SetAlignmentTangentPoints(string factoryId, System.Collections.Generic.Dictionary<StationPoint, AlignmentPointType> tangentPoints)
		{
			m_AlignmentTangentPoints[factoryId] = tangentPoints;
		}

		public void SetAlignmentCrossSectionLines(string factoryId, System.Collections.Generic.List<SCS900Polyline> crossSectionLines)
		{
			m_AlignmentCrossSectionLines[factoryId] = crossSectionLines;
		}

		public IGCMapBatchedUpdateDrawing CreateJobUpdator()
		{
			return new JobUpdator();
		}

		/// <summary>No map is drawn.</summary>
		public void UpdateScreen(System.Drawing.Rectangle area, bool now)
		{
		}

		/// <summary>No map is drawn.</summary>
		public void RedrawWithUpdatedCoverageMap()
		{
		}

		/// <summary>The drawings shown, by file name: their lines, arcs and circles as plan polylines.</summary>
		private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SCS900Polyline>> m_Drawings = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SCS900Polyline>>();

		private static System.Collections.Generic.IEnumerable<SCS900DxfUnmanaged.NativeDxfEntity> EntitiesOf(object drawing)
		{
			SCS900DxfUnmanaged.NativeDxfFile file = drawing as SCS900DxfUnmanaged.NativeDxfFile;
			Brimeto.SCS900.Data.DxfData.DxfDocument document = drawing as Brimeto.SCS900.Data.DxfData.DxfDocument;
			return file != null ? file.Entities : document != null ? document.Entities : new System.Collections.Generic.List<SCS900DxfUnmanaged.NativeDxfEntity>();
		}

		public void OpenDesignFile(string fileName, object drawing, bool isFence)
		{
			CloseDesignFile(fileName);
			System.Collections.Generic.List<SCS900Polyline> lines = new System.Collections.Generic.List<SCS900Polyline>();
			foreach (SCS900DxfUnmanaged.NativeDxfEntity entity in EntitiesOf(drawing))
			{
				SCS900Polyline line = SCS900DxfUnmanaged.SCS900DxfUnmanagedLib.ConvertLine(entity, 1.0);
				if (line != null)
					lines.Add(line);
			}
			m_Drawings[fileName] = lines;
			DxfLines.AddRange(lines);
		}

		public System.Collections.Generic.IEnumerable<string> GetDesignFileNames()
		{
			return new System.Collections.Generic.List<string>(m_Drawings.Keys);
		}

		public void CloseDesignFile(string fileName)
		{
			System.Collections.Generic.List<SCS900Polyline> lines;
			if (m_Drawings.TryGetValue(fileName, out lines))
				DxfLines.RemoveAll(lines.Contains);
			m_Drawings.Remove(fileName);
		}

		/// <summary>The closed lines that are avoidance zones.</summary>
		public System.Collections.Generic.List<SCS900Polyline> AvoidanceZones { get; } = new System.Collections.Generic.List<SCS900Polyline>();

		public bool LoadAvoidanceFile(string fileName, SCS900DxfUnmanaged.NativeDxfFile drawing, bool show)
		{
			return CreateAvoidanceZones(drawing);
		}

		public bool CreateAvoidanceZones(SCS900DxfUnmanaged.NativeDxfFile drawing)
		{
			AvoidanceZones.Clear();
			foreach (SCS900DxfUnmanaged.NativeDxfEntity entity in drawing.Entities)
				if (entity.Closed)
					AvoidanceZones.Add(SCS900DxfUnmanaged.SCS900DxfUnmanagedLib.ConvertLine(entity, 1.0));
			return AvoidanceZones.Count > 0;
		}

		public int SurveyUnit { get; private set; }

		public void SetUnits(int surveyUnit)
		{
			SurveyUnit = surveyUnit;
		}

		private NLExtents m_Extents;

		/// <summary>The extents set, else those of the drawings' lines.</summary>
		public NLExtents GetMapExtents()
		{
			if (m_Extents != null)
				return m_Extents;
			NLExtents extents = new NLExtents();
			foreach (SCS900Polyline line in DxfLines)
			{
				NLExtents lineExtents = line.GetExtents();
				extents.AddPoint(lineExtents.Left, lineExtents.Bottom);
				extents.AddPoint(lineExtents.Right, lineExtents.Top);
			}
			return extents;
		}

		public void SetExtents(double top, double bottom, double left, double right)
		{
			m_Extents = new NLExtents { Top = top, Bottom = bottom, Left = left, Right = right };
		}

		/// <summary>No surface is drawn.</summary>
		public void ClearSurfaceInView()
		{
		}

		/// <summary>The axes drawn mirrored (as the site's grid turns them).</summary>
		public bool MirrorX { get; private set; }
		public bool MirrorY { get; private set; }

		public void SetMirror(bool mirror, MapAxis axis)
		{
			if (axis == MapAxis.maXAxis)
				MirrorX = mirror;
			else
				MirrorY = mirror;
		}

		/// <summary>True when the map turns with the direction of travel.</summary>
		public bool Rotates { get; private set; }

		public void SetRotation(bool rotate)
		{
			Rotates = rotate;
		}

		public eCoverageType CoverageType { get; private set; }

		public void SetCoverageMap(eCoverageType type, double gridSize, bool recompute)
		{
			CoverageType = type;
		}

		public void SetCoverageMap(eCoverageType type, double gridSize, bool recompute, bool redraw)
		{
			CoverageType = type;
		}

		public bool ShowCrossSectionLines { get; set; }

		/// <summary>The drawings' layers are all shown: none is hidden to show again.</summary>
		public void ReinitializeHiddenDxfLayers()
		{
		}

		/// <summary>No map is drawn: there is nothing to hold back and redraw.</summary>
		private class JobUpdator : IGCMapBatchedUpdateDrawing
		{
			public void StartUpdateDrawing(object area)
			{
			}

			public void FinishUpdateDrawing()
			{
			}

			public void Dispose()
			{
			}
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
		FEATURE_TYPE FeatureID { get; }
		bool ExecuteWorkflow(Brimeto.SCS900.Framework.Workflow.IWorkflow workflow);
	}

	/// <summary>A feature that measures points.</summary>
	public interface IMeasureFeature : IFeature
	{
		/// <summary>The height of the target (or antenna) above the measured point.</summary>
		double GetCurrentPoleHeight();
	}

	public enum FEATURE_TYPE
	{
		POINT_ON_MAP, POINT_ON_GRID, RESURVEY, PITFILLING, CMZ
	}

	/// <summary>The feature that the console starts the workflows from, with its map: measuring points on the map.</summary>
	public class MapFeature : IMeasureFeature
	{
		private readonly MapManager m_MapManager = new MapManager();

		public IGCMapManager MapManager
		{
			get { return m_MapManager; }
		}

		public FEATURE_TYPE FeatureID
		{
			get { return FEATURE_TYPE.POINT_ON_MAP; }
		}

		/// <summary>The instrument's target height.</summary>
		public double GetCurrentPoleHeight()
		{
			return Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.HR;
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

		/// <summary>The line's width in pixels (nothing is drawn).</summary>
		public int LineWidth { get; set; }

		/// <summary>Adds a segment's ends to the line (an arc as its chord: the job's lines are straight).</summary>
		public void AddSegment(MapLineSegment segment)
		{
			if (m_Locations.Count == 0 || m_Locations[m_Locations.Count - 1].Inverse(segment.Location1) > 0.0)
				m_Locations.Add(segment.Location1);
			m_Locations.Add(segment.Location2);
		}
	}
}

namespace Brimeto.SCS900.UI
{
	using Brimeto.Notelib;

	/// <summary>A map's frame on the screen.</summary>
	public interface IGCMapFrame
	{
		/// <summary>The view along an alignment (profile, cross section) that the frame shows, if any.</summary>
		object Map { get; }

		/// <summary>The distance on the map that the pixels on the screen stand for.</summary>
		double DeviceDistanceToView(int pixels);
	}

	/// <summary>The console's map control, and its frame: it shows the job in plan, a pixel standing for 0.05 site units.</summary>
	public class MapControl : IGCMapFrame
	{
		public const double UnitsPerPixel = 0.05;

		public IGCMapFrame MapFrame
		{
			get { return this; }
		}

		/// <summary>The plan is no view along an alignment.</summary>
		public object Map
		{
			get { return null; }
		}

		public double DeviceDistanceToView(int pixels)
		{
			return Brimeto.SCS900.Framework.Converter.Formatters.FormatX.UserUnitsToMeters(pixels * UnitsPerPixel);
		}
	}
}

namespace Brimeto.SCS900.Framework.Map
{
	using System;
	using Brimeto.Notelib;
	using Brimeto.SCS900.FeatureSet;
	using Brimeto.SCS900.Framework.Converter;
	using Brimeto.SCS900.Framework.Workflow;
	using Brimeto.SCS900.UI;

	/// <summary>
	/// A panel over the map: a typed "tap e n" reaches OnNewMapPosition, "hold e n" OnTapAndHold (in
	/// site units). The map is the one of the feature that started the workflow.
	/// </summary>
	public abstract class MapBasedWorkflowTask : WorkflowPanelTask
	{
		protected IGCMapManager m_mapManager;
		private bool m_CancelSent;

		protected MapBasedWorkflowTask(IWorkflowArgs args) : base(args)
		{
			IFeature feature = args.GetData(BaseWorkflowArgs.Feature_Data) as IFeature;
			m_mapManager = feature == null ? null : feature.MapManager;
			CurrentMapControl = new MapControl();
		}

		public MapControl CurrentMapControl { get; private set; }

		protected virtual void OnTapAndHold(NLLocation tapLoc)
		{
		}

		protected virtual void OnNewMapPosition(NLLocation loc, ref bool handled)
		{
		}

		/// <summary>Ends the panel's workflow, as cancelled (a tapped object is handed on to another feature).</summary>
		protected new void SendCancelEvent()
		{
			m_CancelSent = true;
		}

		/// <summary>Whether the map panel offers its zoom-to-here, cross-section and profile buttons (the console shows none).</summary>
		protected virtual bool HasZoomToHereButton()
		{
			return true;
		}

		protected virtual bool HasXSectionButton()
		{
			return true;
		}

		protected virtual bool HasVProfileButton()
		{
			return true;
		}

		/// <summary>The panel's temporary objects on the map, as the last redraw asked for them.</summary>
		private readonly MapTemporaryDB m_TempDB = new MapTemporaryDB();

		/// <summary>Asks the task for the objects it draws over the map, and prints them.</summary>
		protected void UpdatePlanObjects()
		{
			m_TempDB.Clear();
			OnUpdatePlanObjects(m_TempDB);
			foreach (IMapObject shown in m_TempDB.Objects)
			{
				MapPolyline line = shown as MapPolyline;
				if (line != null)
					WorkflowManager.Instance.UIFactory.WriteLine("map: " + line.Color.Name + " line " + string.Join(", ", line.Locations.ConvertAll(l => Formatters.FormatX.MetersToUserUnits(l.x).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + Formatters.FormatX.MetersToUserUnits(l.y).ToString(System.Globalization.CultureInfo.InvariantCulture))));
			}
		}

		protected virtual void OnUpdatePlanObjects(IMapTemporaryDB mapTempDB)
		{
		}

		internal override Func<bool, NLLocation, bool> MapInput
		{
			get
			{
				return (hold, location) =>
				{
					bool handled = false;
					location = new NLLocation(Formatters.FormatX.UserUnitsToMeters(location.x), Formatters.FormatX.UserUnitsToMeters(location.y));
					if (hold)
						OnTapAndHold(location);
					else
						OnNewMapPosition(location, ref handled);
					return !m_CancelSent;
				};
			}
		}
	}
}

namespace Brimeto.SCS900.Framework.Data
{
	using Brimeto.Notelib;

	/// <summary>The user's current position as a point of the map.</summary>
	public class CurrentPositionTempPoint : LocationPoint
	{
		public CurrentPositionTempPoint(NLLocation location) : base(location, null)
		{
		}
	}
}

namespace Brimeto.SCS900.Data.ProData
{
	/// <summary>A road's line from a road (PRO) document: the stand-in's road documents hold none.</summary>
	public class ProRoadwayPolyline
	{
	}
}

namespace Brimeto.SCS900.Framework
{
	/// <summary>The host's coded errors, as texts: the name of the error with its argument in brackets.</summary>
	public static class ExceptionWithCode
	{
		public static string Error_CannotStakeoutFromControl(string pointName)
		{
			return "Error_CannotStakeoutFromControl(" + pointName + ")";
		}
	}
}

namespace Brimeto.SCS900.Framework.Map
{
	using System.Collections.Generic;
	using Brimeto.Notelib;

	/// <summary>A straight segment of a map line.</summary>
	public class MapLineSegment
	{
		public NLLocation Location1 { get; set; }
		public NLLocation Location2 { get; set; }
	}

	/// <summary>An arc of a map line: its ends, the centre and the side it turns to.</summary>
	public class MapArcSegment : MapLineSegment
	{
		public NLLocation RadiusLocation { get; set; }
		public bool Left { get; set; }
	}

	/// <summary>The objects a map panel draws over the map for the while it is shown.</summary>
	public interface IMapTemporaryDB
	{
		void AddTempObject(IMapObject mapObject);
	}

	public class MapTemporaryDB : IMapTemporaryDB
	{
		private readonly List<IMapObject> m_Objects = new List<IMapObject>();

		public List<IMapObject> Objects
		{
			get { return m_Objects; }
		}

		public void AddTempObject(IMapObject mapObject)
		{
			m_Objects.Add(mapObject);
		}

		public void Clear()
		{
			m_Objects.Clear();
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

/// <summary>The open work order's site, its measured points and lines, for the surface workflows.</summary>
internal static class WorkOrder
{
	/// <summary>At the first start: the site Bridge and the work order WO1, with no design.</summary>
	public static readonly string[] Create = { "1 Bridge", "", "", "", "", "1 WO1", "", "", "" };

	/// <summary>At a restart: no design is kept, so its panel is shown; the site's task log is no control file.</summary>
	public static readonly string[] Reopen = { "", "no" };

	/// <summary>The site Bridge with its work order WO1 (set up before the start), and the lines that open them.</summary>
	public static void CreateSite()
	{
		SCS900Project.GetProject(AllSiteSettings.ProjectPath).CreateWorkOrder("Bridge", "WO1");
		OpenWOWorkflowArgs.GridCoord.SetIntValue(1);
		SiteSettings.SaveSiteSettings("Bridge", new[] { OpenWOWorkflowArgs.GridCoord });
	}

	public static readonly string[] Open = { "1 Bridge", "", "1 WO1", "", "" };

	public static string Site(Session session)
	{
		return Path.Combine(session.DataFolder, "Bridge");
	}

	/// <summary>The pad's five points measured (shots "north east elevation") on the plane.</summary>
	public static IEnumerable<string> MeasurePad()
	{
		return Surfaces.Pad.SelectMany((p, i) => PointJobTests.Measure(Shot(p[0], p[1], Surfaces.Plane(p[0], p[1])), "P" + (i + 1)));
	}

	public static string Shot(double east, double north, double elevation)
	{
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2}", Surfaces.North + north, Surfaces.East + east, elevation);
	}

	/// <summary>A closed job line of the type through the corners (relative to East, North), on the plane.</summary>
	public static IGCPolyline SaveClosedLine(string description, jobDataGroup type, params double[][] corners)
	{
		SCS900ShapeObjectDB db = SCS900ShapeObjectDB.Instance;
		IGCPolyline line = db.CreateJobPolyline();
		List<IGCPoint> points = corners.Select((c, i) => db.CreateJobPoint(Surfaces.At(c[0], c[1], Surfaces.Plane(c[0], c[1])), description + i)).ToList();
		for (int i = 0; i < points.Count; i++)
			line.AddSegment(db.CreateLineSegment(line, points[i], points[(i + 1) % points.Count], true));
		Assert.True(db.SetPolylineAttributeValue(line, PolylineAttributes.DataGroup, type));
		Assert.True(db.SetPolylineAttributeValue(line, PolylineAttributes.Description, description));
		Assert.True(db.AddJobPolyline(line));
		return line;
	}

	/// <summary>Two volume boundaries: A over [10, 30] x [5, 25], B over [2, 8] x [2, 8].</summary>
	public static void SaveVolumeBoundaries()
	{
		SaveClosedLine("A", jobDataGroup.VolumeBoundary, new[] { 10.0, 5 }, new[] { 30.0, 5 }, new[] { 30.0, 25 }, new[] { 10.0, 25 });
		SaveClosedLine("B", jobDataGroup.VolumeBoundary, new[] { 2.0, 2 }, new[] { 8.0, 2 }, new[] { 8.0, 8 }, new[] { 2.0, 8 });
	}

	/// <summary>
	/// Runs the action on the work order's job as its file holds it: lines added are kept in the file,
	/// as measuring them would have kept them (the opening then loads them).
	/// </summary>
	public static void InJob(Session session, Action action)
	{
		IGCJobDocument job = GCDocumentManager.Instance.CreateJobDocument();
		Assert.True(job.OpenDocument(Path.Combine(Site(session), "WO1WO1"), false));
		Assert.True(SCS900ShapeObjectDB.Instance.AddDocument(job, WorkflowManager.Instance.UIFactory));
		action();
		SCS900ShapeObjectDB.Instance.RemoveAllDocuments();
	}

	/// <summary>A tap on the map at the position relative to East, North.</summary>
	public static string Tap(double east, double north)
	{
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", Surfaces.East + east, Surfaces.North + north);
	}
}

// Surfaces on the open work order: the measured surface saved as a new design, the
// second surface, one boundary chosen on the map, the boundaries to merge within, from the start.
public class SurfaceWorkOrderTests
{
	private static SCS900ShapeObjectDB Db { get { return SCS900ShapeObjectDB.Instance; } }

	[Fact]
	public void MeasuredSurfaceSavedAsANewDesignGivesThePlanesElevationCutFillAndContoursAsTheSecondSurface()
	{
		Session session = new Session();
		session.Open(() => HostSettings.Set("MapOptionArgs.IntervalDesignContours", "0.25"), WorkOrder.Create.Concat(WorkOrder.MeasurePad()).Concat(new[]
		{
			"SaveSurfaceWorkflow", "1 Surf", "", "2 Item_LetAppFormBoundary", "", "SecondSurfaceSettingWorkflow", "1 Surf", ""
		}).Concat(PointJobTests.Measure(WorkOrder.Shot(12.5, 21.25, 101), "Q")).Concat(new[] { "quit" }).ToArray());

		string ttm = Path.Combine(WorkOrder.Site(session), "Surf", "Surf.ttm");
		Assert.True(File.Exists(ttm));
		Assert.Contains("(Log_SaveSurface, Log_NewSurfaceFile, " + ttm + ", )", File.ReadAllText(Path.Combine(WorkOrder.Site(session), "WO1", "Output", "WO1.txt")));
		IGCPoint q = Db.GetPointByName("Q");
		Assert.Equal(Surfaces.Plane(12.5, 21.25), ((JOB_DESIGN_POINT)q[PointAttributes.DesignPoint]).dDesignElv, 9);
		Assert.Equal(101 - Surfaces.Plane(12.5, 21.25), ((JOB_CUTFILL)q[PointAttributes.CutFill]).dCutFill, 9);
		// The contours at the interval kept in the host's settings: 99.7 to 100.8 over the pad.
		List<IMapPolyLine> contours = new List<IMapPolyLine>();
		((BaseDesignSurface)Db.GetSecondDesignSurface()).GenerateSurfaceInPlanView(contours);
		List<double> levels = contours.Skip(1).Select(c => Math.Round(Surfaces.Plane(c.Locations[0].x - Surfaces.East, c.Locations[0].y - Surfaces.North), 9)).ToList();
		Assert.Equal(new[] { 99.75, 100, 100.25, 100.5, 100.75 }, levels.OrderBy(l => l));

		// The next start reopens it as the second surface; as the work order's design a TTM design needs
		// the roading licence.
		Db.CloseSecondaryDesignSurface();
		session.Open(WorkOrder.Reopen.Concat(PointJobTests.Measure(WorkOrder.Shot(30, 5, 99), "R"))
			.Concat(new[] { "OpenWOWorkflow", "", "", "1 Surf", "", "ok", "cancel", "quit" }).ToArray());
		Assert.Contains("message: Err_RoadingNeeded", session.Output);
		WorkOrder.InJob(session, () => Assert.Equal(99 - Surfaces.Plane(30, 5), ((JOB_CUTFILL)Db.GetPointByName("R")[PointAttributes.CutFill]).dCutFill, 9));
		Db.CloseSecondaryDesignSurface();
	}

	[Fact]
	public void SecondSurfaceBelowByItsOffsetGivesAShotsCutFillAndNoDesignClosesIt()
	{
		Session session = new Session();
		session.Open(() =>
			{
				WorkOrder.CreateSite();
				Directory.CreateDirectory(Path.Combine(WorkOrder.Site(session), "B"));
				File.Copy(Surfaces.Ttm("B", Surfaces.Pad, Surfaces.Plane), Path.Combine(WorkOrder.Site(session), "B", "B.ttm"));
			},
			WorkOrder.Open.Concat(new[] { "SecondSurfaceSettingWorkflow", "1 B", "2 0.25", "4 Value_Below", "" })
				.Concat(PointJobTests.Measure(WorkOrder.Shot(12.5, 21.25, 101), "Q"))
				.Concat(new[] { "SecondSurfaceSettingWorkflow", "1 Value_NoDesignNeeded", "", "quit" }).ToArray());

		double design = Surfaces.Plane(12.5, 21.25) - 0.25;
		IGCPoint q = Db.GetPointByName("Q");
		Assert.Equal(design, ((JOB_DESIGN_POINT)q[PointAttributes.DesignPoint]).dDesignElv, 9);
		Assert.Equal(101 - design, ((JOB_CUTFILL)q[PointAttributes.CutFill]).dCutFill, 9);
		Assert.False(Db.GetSecondDesignSurface().IsLoaded());
		string log = File.ReadAllText(Path.Combine(WorkOrder.Site(session), "WO1", "Output", "WO1.txt"));
		Assert.Contains("(Workflow_SecondSurfaceSettings, Lbl_SecondSurfaceDesign, B, )", log);
		Assert.Contains("(Workflow_SecondSurfaceSettings, Lbl_SecondSurfaceDesign, Value_NoDesignNeeded, )", log);
	}

	[Fact]
	public void VolumeBoundaryChosenOnTheMapLimitsTheSavedSurface()
	{
		Session session = new Session();
		session.Open(WorkOrder.Create.Concat(WorkOrder.MeasurePad()).Concat(new[] { "quit" }).ToArray());
		session.Open(() => WorkOrder.InJob(session, WorkOrder.SaveVolumeBoundaries), WorkOrder.Reopen.Concat(new[]
		{
			"SaveSurfaceWorkflow", "1 Surf", "", "2 Item_ChooseVolumeBoundary", "", WorkOrder.Tap(20, 5.5), "", "quit"
		}).ToArray());

		Assert.Contains("== SelectOneBoundaryWorkflow / Workflow_SelectOneBoundary\nmap: tap <east> <north>, hold <east> <north>", session.Output.Replace("\r", ""));
		Assert.Contains("map: Red line 5010 2005, 5030 2005, 5030 2025, 5010 2025, 5010 2005", session.Output);
		BaseDesignSurface surface = Surfaces.Open(Path.Combine(WorkOrder.Site(session), "Surf", "Surf.ttm"));
		double elevation = 0;
		Assert.True(surface.GetGradeFromSurface(Surfaces.At(20, 15), SurfaceOffsetType.Vertical, 0, ref elevation));
		Assert.Equal(Surfaces.Plane(20, 15), elevation, 9);
		Assert.False(surface.GetGradeFromSurface(Surfaces.At(35, 15), SurfaceOffsetType.Vertical, 0, ref elevation));
		Db.CloseDesignSurface();
	}

	[Fact]
	public void BoundariesToMergeWithinAreToggledOnTheMapAndHandedOn()
	{
		Session session = new Session();
		IGCPolyline outer = null;
		session.Start(new[] { WorkOrder.Tap(20, 5.5), WorkOrder.Tap(5, 2.5), WorkOrder.Tap(40, 10), WorkOrder.Tap(5, 2.5), "" }, setUp: () =>
		{
			PointJobTests.OpenJob(session);
			WorkOrder.SaveVolumeBoundaries();
			outer = WorkOrder.SaveClosedLine("C", jobDataGroup.SurfaceBoundary, new[] { 0.0, 0 }, new[] { 40.0, 0 }, new[] { 40.0, 30 }, new[] { 0.0, 30 });
		});
		IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_SET_CHOOSE_DIRECTION_WORKFLOW);

		Assert.True(workflow.Execute());
		List<IGCPolyline> chosen = (List<IGCPolyline>)workflow.Args.GetData(StringXorCodec.ApplyXor("iojnqeMkP_CIRolpv", 57458));
		Assert.Equal(new[] { "A", "C" }, chosen.Select(l => l.ToString()));
		Assert.Same(outer, chosen[1]);
		// The last tap took B off again: drawn grey, with A and C red.
		string[] drawn = session.Output.Replace("\r", "").Split('\n').Where(l => l.StartsWith("map: ") && l.Contains(" line ")).ToArray();
		Assert.Equal(new[] { "Red 5010", "DarkGray 5002", "Red 5000" }, drawn.Skip(drawn.Length - 3).Select(l => l.Split(' ')[1] + " " + l.Split(' ')[3]));
	}
}

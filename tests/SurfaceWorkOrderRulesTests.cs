/*
 * These xUnit tests script the surface workflows with answer lists, or build a job in a setUp
 * callback, then check the session's output, the saved TTM files and the workflow arguments.
 * Saving a surface must refuse bad or taken names and too few points, and must not leave a design
 * folder behind. A job's outer boundary or its single volume boundary limits the surface without a
 * map. Map selection keeps one boundary at a time, merging needs a chosen boundary, and the second
 * surface offset refuses negatives and stores Below as a negative offset.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Xunit;

// The rules that saving the surface, the second surface and the boundaries on the map rest on.
public class SurfaceWorkOrderRulesTests
{
	/// <summary>
	/// Every test reads and closes surfaces through this one shared database instance.
	/// </summary>
	private static SCS900ShapeObjectDB Db { get { return SCS900ShapeObjectDB.Instance; } }

	[Fact]
	public void SavingNeedsANewValidNameAndThreeMeasuredPoints()
	{
		Session session = new Session();
		session.Open(() =>
			{
				WorkOrder.CreateSite();
				// This folder makes the name Taken count as an existing design, so
				// Err_DesignAlreadyExists appears.
				Directory.CreateDirectory(Path.Combine(WorkOrder.Site(session), "Taken"));
			},
			WorkOrder.Open.Concat(new[]
			{
				"SaveSurfaceWorkflow", "", "1 a/b", "", "1 Taken", "", "1 Surf", "", "2 Item_LetAppFormBoundary", "", "ok", "cancel", "quit"
			}).ToArray());

		// Only the site is created and no pad is measured, so forming a boundary fails for too few
		// points.
		Assert.Contains("Error: Err_ValueCannotBeEmpty", session.Output);
		Assert.Contains("Error: Err_InvalidCharInFileNameFormat(a/b, /)", session.Output);
		Assert.Contains("Error: Err_DesignAlreadyExists", session.Output);
		Assert.Contains("message: Err_TooFewPointsInGeneratingSurface", session.Output);
		Assert.False(Directory.Exists(Path.Combine(WorkOrder.Site(session), "Surf")));
	}

	[Fact]
	public void TheJobsOuterBoundaryOrItsOnlyVolumeBoundaryLimitsTheSurfaceUnasked()
	{
		// The outer boundary is a line of the job: saved with the linework (twice: as a work line and a 3D line).
		Session session = new Session();
		// The first start measures the pad and quits; the second start adds the line to the job
		// file before reopening.
		session.Open(WorkOrder.Create.Concat(WorkOrder.MeasurePad()).Concat(new[] { "quit" }).ToArray());
		session.Open(() => WorkOrder.InJob(session, () => WorkOrder.SaveClosedLine("Outer", jobDataGroup.SurfaceBoundary,
				new[] { 0.0, 0 }, new[] { 20.0, 0 }, new[] { 20.0, 30 }, new[] { 0.0, 30 })),
			WorkOrder.Reopen.Concat(new[] { "SaveSurfaceWorkflow", "1 Outer", "2 Item_SaveLineworkMapToNewDesign", "", "quit" }).ToArray());
		Assert.DoesNotContain("Workflow_OuterBoundaryNeeded", session.Output);
		AssertLimitedToTheWest(Path.Combine(WorkOrder.Site(session), "Outer", "Outer.ttm"));
		string[] dxf = File.ReadAllLines(Path.Combine(WorkOrder.Site(session), "Outer", "Lines.dxf"));
		// Ten vertices over two polylines gives five for each copy of the four-corner line.
		Assert.Equal(2, dxf.Count(l => l == "POLYLINE"));
		Assert.Equal(10, dxf.Count(l => l == "VERTEX"));

		// A single volume boundary is offered as the one to use, and used with no map.
		session = new Session();
		session.Open(WorkOrder.Create.Concat(WorkOrder.MeasurePad()).Concat(new[] { "quit" }).ToArray());
		session.Open(() => WorkOrder.InJob(session, () => WorkOrder.SaveClosedLine("West", jobDataGroup.VolumeBoundary,
				new[] { 0.0, 0 }, new[] { 20.0, 0 }, new[] { 20.0, 30 }, new[] { 0.0, 30 })),
			WorkOrder.Reopen.Concat(new[] { "SaveSurfaceWorkflow", "1 West", "", "2 Item_UseVolumeBoundary", "", "quit" }).ToArray());
		// With one volume boundary there is nothing to pick, so the map selection never opens.
		Assert.DoesNotContain("SelectOneBoundaryWorkflow", session.Output);
		AssertLimitedToTheWest(Path.Combine(WorkOrder.Site(session), "West", "West.ttm"));
	}

	/// <summary>
	/// Both boundaries span east 0 to 20, so (10, 20) must lie on the plane and (30, 20) must have
	/// no grade.
	/// </summary>
	private static void AssertLimitedToTheWest(string ttm)
	{
		BaseDesignSurface surface = Surfaces.Open(ttm);
		double elevation = 0;
		Assert.True(surface.GetGradeFromSurface(Surfaces.At(10, 20), SurfaceOffsetType.Vertical, 0, ref elevation));
		Assert.Equal(Surfaces.Plane(10, 20), elevation, 9);
		Assert.False(surface.GetGradeFromSurface(Surfaces.At(30, 20), SurfaceOffsetType.Vertical, 0, ref elevation));
		// Closes the design surface held by the shared database once the checks are done.
		Db.CloseDesignSurface();
	}

	[Fact]
	public void ABoundaryTheHostMustMeasureFirstIsRefusedAndTheOptionsStay()
	{
		Session session = new Session();
		session.Open(WorkOrder.Create.Concat(WorkOrder.MeasurePad()).Concat(new[]
		{
			"SaveSurfaceWorkflow", "1 Surf", "", "1 Item_CreateBoundary", "", "cancel", "cancel", "quit"
		}).ToArray());

		// Splitting on the header gives one more part than it has occurrences, so 2 means the
		// options panel was shown again after the refusal.
		Assert.Equal(2, session.Output.Split(new[] { "== Workflow_OuterBoundaryNeeded" }, System.StringSplitOptions.None).Length - 1);
		Assert.False(Directory.Exists(Path.Combine(WorkOrder.Site(session), "Surf")));
	}

	[Fact]
	public void OneBoundaryIsChosenAtATimeAndATapOnTwoAsksWhich()
	{
		// A and an open breakline through A's south side; a closed breakline across B's side is no choice.
		Session session = new Session();
		// The tap at (20, 5) lies on both A's south side and Cut, so it raises the one choice
		// list.
		session.Start(new[] { "", WorkOrder.Tap(20, 5), "Cut", WorkOrder.Tap(10, 15), WorkOrder.Tap(2, 3), "" }, setUp: () =>
		{
			PointJobTests.OpenJob(session);
			WorkOrder.SaveVolumeBoundaries();
			IGCPolyline cut = PointJobTests.SaveLine("Cut", Surfaces.At(20, 0, 100), Surfaces.At(20, 30, 100));
			// The line is marked as a surface breakline so the map counts it as a boundary that
			// can be chosen.
			Assert.True(Db.SetPolylineAttributeValue(cut, PolylineAttributes.DataGroup, jobDataGroup.SurfaceBreakline));
			WorkOrder.SaveClosedLine("Closed", jobDataGroup.SurfaceBreakline, new[] { 1.0, 1 }, new[] { 4.0, 1 }, new[] { 4.0, 4 });
		});
		IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_SELECT_BOUNDARY_WORKFLOW);

		Assert.True(workflow.Execute());
		// The first empty answer confirms with nothing chosen, which raises this error.
		Assert.Contains("Error: Err_NoVolumeBoundaryOrBreaklineSel", session.Output);
		Assert.Contains("choose: \n      1. A\n      2. Cut\n", session.Output.Replace("\r", ""));
		// A single prompt shows that the later taps, including the one near the closed breakline,
		// asked nothing.
		Assert.Single(session.Output.Split('\n'), l => l.StartsWith("choose:"));
		List<IGCPolyline> chosen = (List<IGCPolyline>)workflow.Args.GetData(SCS900Data.SelectedTriangulationBoundaries);
		// Only the last boundary tapped is kept, so B alone is handed on.
		Assert.Equal(new[] { "B" }, chosen.Select(l => l.ToString()));
	}

	[Fact]
	public void MergingNeedsABoundaryChosen()
	{
		Session session = new Session();
		session.Start(new[] { "", "cancel" }, setUp: () =>
		{
			PointJobTests.OpenJob(session);
			WorkOrder.SaveVolumeBoundaries();
		});

		// Boundaries exist but none is tapped, so Execute returns false.
		Assert.False(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_SET_CHOOSE_DIRECTION_WORKFLOW).Execute());
		Assert.Contains("Error: Err_NoMergeBoundarySelected", session.Output);
	}

	[Fact]
	public void SecondSurfaceOffsetIsNoNegativeNumberAndBelowShowsAgainAsItsSize()
	{
		Session session = new Session();
		session.Open(WorkOrder.CreateSite, WorkOrder.Open.Concat(new[]
		{
			"SecondSurfaceSettingWorkflow", "2 -1", "", "2 0.5", "4 Value_Below", "", "SecondSurfaceSettingWorkflow", "cancel", "quit"
		}).ToArray());

		Assert.Contains("Error: Err_TheValueCanNotBeNegative", session.Output);
		// A size of 0.5 set to Below is stored as −0.5.
		Assert.Equal(-0.5, Brimeto.SCS900.Framework.WorkflowArgs.MeasurementSettingWorkflowArgs.SecondSurfaceOffset.DoubleValue, 9);
		// Only the output from the last showing of the panel is checked, so the first showing
		// cannot match.
		string again = session.Output.Substring(session.Output.LastIndexOf("== Workflow_SecondSurfaceSettings"));
		Assert.Contains("[2] edit Lbl_SurfaceOffset: 0.500 m", again);
		Assert.Contains("[4] combo ApplySurfaceOffset: Value_Below", again);
	}
}

/*
 * Drives the program through scripted typed lines to measure points, act on them by tap-and-hold
 * on the map and choose a working alignment, then checks the shared shape database singleton.
 * OpenJob runs in each session's set-up, so a job and the task logs are open before the prompt
 * reads the lines. SaveLine builds a job line and Measure the typed lines for one shot. Shots are
 * typed north first, while holds and NLLocation take east first: a point shot as "1000 2000" sits
 * at east 2000, north 1000.
 */
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.DataManagement.Workflows;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

/// <summary>Save a measured point, edit point data, edit a control point, map tap-and-hold, the working alignment.</summary>
public class PointJobTests
{
	private static SCS900ShapeObjectDB Db { get { return SCS900ShapeObjectDB.Instance; } }

	/// <summary>Opens the job and its task logs, as opening a work order does.</summary>
	internal static void OpenJob(Session session)
	{
		IGCJobDocument job = GCDocumentManager.Instance.CreateJobDocument();
		Assert.True(job.OpenDocument(Path.Combine(session.DataFolder, "job.rw5"), false));
		Assert.True(Db.AddDocument(job, WorkflowManager.Instance.UIFactory));
		// Creating W1 also creates S1; both must exist before the task logs open, which then write
		// S1.txt in the site and W1.txt under W1\Output.
		string site = Path.Combine(session.DataFolder, "S1"), workOrder = Path.Combine(site, "W1");
		Directory.CreateDirectory(workOrder);
		Assert.True(GCDocumentManager.Instance.OpenTaskLogs(site, "S1", workOrder, "W1"));
	}

	/// <summary>A job line through measured points at the locations (east, north, elevation), saved as the line-saving code does.</summary>
	internal static IGCPolyline SaveLine(string description, params NLLocation[] locations)
	{
		IGCPolyline line = Db.CreateJobPolyline();
		IGCPoint previous = null;
		// Points are named description plus index, so "Kerb" with three locations gives Kerb0,
		// Kerb1 and Kerb2; each point after the first is joined to the one before, so a single
		// location makes a line with no segment.
		for (int i = 0; i < locations.Length; i++)
		{
			IGCPoint point = Db.CreateJobPoint(locations[i], description + i);
			Assert.True(Db.SetAttributeValue(point, PointAttributes.DataGroup, jobDataGroup.GPS));
			if (previous != null)
				line.AddSegment(Db.CreateLineSegment(line, previous, point, true));
			previous = point;
		}
		Assert.True(Db.SetPolylineAttributeValue(line, PolylineAttributes.DataGroup, jobDataGroup.NonSurface));
		Assert.True(Db.SetPolylineAttributeValue(line, PolylineAttributes.Description, description));
		Assert.True(Db.AddJobPolyline(line));
		return line;
	}

	/// <summary>The typed lines that measure a point (shot "north east elevation") and save it under the name.</summary>
	internal static string[] Measure(string shot, string name, params string[] more)
	{
		// For example Measure("1000 2000 50.5", "Gate", "2 TOPO") gives MeasurePointWorkflow, the
		// shot, "1 Gate", "2 TOPO" and a blank line: a numbered line fills that field of the panel
		// and the blank line accepts it.
		return new[] { "MeasurePointWorkflow", shot, "1 " + name }.Concat(more).Concat(new[] { "" }).ToArray();
	}

	private static JOB_STATIONOFFSET StationOffset(string name)
	{
		return (JOB_STATIONOFFSET)Db.GetPointByName(name)[PointAttributes.MeasuredStationOffset];
	}

	[Fact]
	public void TwoMeasuredPointsAreSavedUnderTheirTypedNamesWithTheirCoordinates()
	{
		Session session = new Session();
		session.Run(() => OpenJob(session),
			Measure("1000 2000 50.5", "Gate", "2 TOPO").Concat(Measure("1010.25 2000 51", "Post")).Concat(new[] { "quit" }).ToArray());

		Assert.Contains("shot (north east elevation):", session.Output);
		Assert.Equal(new NLLocation(2000, 1000, 50.5), Db.GetPointByName("Gate").Location);
		Assert.Equal("TOPO", Db.GetPointByName("Gate")[PointAttributes.Description]);
		Assert.Equal(new NLLocation(2000, 1010.25, 51), Db.GetPointByName("Post").Location);
		Assert.Equal(jobPointRecType.NORMAL, ((JOB_POINT_RECORD_TYPE)Db.GetPointByName("Post")[PointAttributes.RecordType]).ePointRecType);
	}

	[Fact]
	public void TapAndHoldNearASavedPointOffersItsActionsAndDeleteRemovesIt()
	{
		Session session = new Session();
		// The hold at east 2000.4, north 1000.3 is 0.5 from Gate (√(0.16 + 0.09)), near enough to
		// open Gate's actions; "ok" confirms the delete warning.
		session.Run(() => OpenJob(session),
			Measure("1000 2000 50", "Gate").Concat(new[] { "MapScreenWorkflow", "hold 2000.4 1000.3", "Lbl_DeletePoint", "ok", "next", "quit" }).ToArray());

		Assert.Contains("choose: Gate\n      1. Lbl_PointInformation1\n      2. Lbl_EditData\n      3. Lbl_DeletePoint\n      4. Menu_Navigate", session.Output.Replace("\r", ""));
		Assert.Contains("message: Warning_DeletePointFormat(Gate)", session.Output);
		Assert.Null(Db.GetPointByName("Gate"));
	}

	[Fact]
	public void EditDataOfATappedPointRenamesItAndChangesItsTargetHeight()
	{
		Session session = new Session();
		// Post is shot at elevation 51; "3 1.5" sets a 1.5 target height, which lowers the ground
		// point to 49.5, and "1 Fence" renames it.
		session.Run(() => OpenJob(session),
			Measure("1010 2000 51", "Post").Concat(new[] { "MapScreenWorkflow", "hold 2000 1010", "Lbl_EditData", "1 Fence", "3 1.5", "", "next", "quit" }).ToArray());

		Assert.Contains("== Workflow_EditData / Workflow_EditData", session.Output);
		Assert.Null(Db.GetPointByName("Post"));
		IGCPoint point = Db.GetPointByName("Fence");
		Assert.Equal(new NLLocation(2000, 1010, 49.5), point.Location);
		Assert.Equal(1.5, ((JOB_TS_RAW_DATA)point[PointAttributes.TsRawData]).dTargetHeight);
	}

	[Fact]
	public void EditDataOfAControlPointRenamesItAndSetsItsElevationInTheJobAndItsFile()
	{
		Session session = new Session();
		string file = Path.Combine(session.DataFolder, "S1", "Control.cl2");
		session.Run(() =>
			{
				OpenJob(session);
				SiteSettings.Instance.SetSiteName("S1");
				// Rows read name, north, east, code, an empty field, elevation, so CP1 sits at
				// east 2000, north 1000, under the hold.
				File.WriteAllLines(file, new[] { "CP1,1000,2000,CP,,50", "CP2,1010,2020,BM,,51" });
				JobDatabaseTests.LoadControlPoints(file);
			},
			"MapScreenWorkflow", "hold 2000 1000", "Lbl_EditData1", "1 CP9", "5 48.5", "", "next", "quit");

		Assert.Contains("== ManagePointWorkflow / Lbl_EditData1", session.Output);
		Assert.Null(Db.GetPointByName("CP1"));
		Assert.Equal(new NLLocation(2000, 1000, 48.5), Db.GetPointByName("CP9").Location);
		// The edited point's row is written after the untouched CP2 row, with its new name and
		// elevation.
		Assert.Equal(new[] { "CP2,1010,2020,BM,,51", "CP9,1000,2000,CP,,48.5" }, File.ReadAllLines(file));
	}

	[Fact]
	public void ALineChosenAsReferenceGivesTheStationsAndOffsetsOfTheMeasuredPoints()
	{
		// Kerb runs 100 north from (2000, 1000), then 100 east; stations start at 0, offsets are negative to the left.
		// An earlier line's offset and start station don't carry over to it.
		Session session = new Session();
		session.Run(() =>
			{
				OpenJob(session);
				SaveLine("Kerb", new NLLocation(2000, 1000, 10), new NLLocation(2000, 1100, 10), new NLLocation(2100, 1100, 10));
				ReferenceLineSettingArgs.LineHOffset.SetDoubleValue(2);
				ReferenceLineSettingArgs.LineStartStation.SetDoubleValue(1000);
			},
			new[] { "MapScreenWorkflow", "hold 2000.5 1050", "Lbl_SelectAsReferenceLine", "next" }
				.Concat(Measure("1050 1990 10", "West")).Concat(Measure("1040 2012.5 10", "East")).Concat(Measure("1110 2050 10", "North"))
				.Concat(new[] { "MapScreenWorkflow", "hold 2000.5 1050", "Value_UnselectReferenceLine", "next" }).Concat(Measure("1050 1995 10", "Later"))
				.Concat(new[] { "quit" }).ToArray());

		Assert.Equal(50, StationOffset("West").dStation, 6);
		Assert.Equal(-10, StationOffset("West").dOffset, 6);
		Assert.Equal(40, StationOffset("East").dStation, 6);
		Assert.Equal(12.5, StationOffset("East").dOffset, 6);
		// North (east 2050, north 1110) falls beside the second, eastward leg: station 100 + 50 =
		// 150, and 10 to the north is that leg's left, so -10.
		Assert.Equal(150, StationOffset("North").dStation, 6);
		Assert.Equal(-10, StationOffset("North").dOffset, 6);
		Assert.Equal("Kerb", ((JOB_REFERENCE_LINE_INFO)Db.GetPointByName("North")[PointAttributes.ReferenceLineInfo]).wzLineName);
		// Later was measured after the line was unselected, so it holds no station and offset.
		Assert.Null(Db.GetPointByName("Later")[PointAttributes.MeasuredStationOffset]);
	}
}

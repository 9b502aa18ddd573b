/*
 * Checks the rules beneath point saving and editing, map tap-and-hold and the working alignment.
 * Most tests feed scripted lines to a session and afterwards read the shared database, its output
 * and the task logs. The last two tests only start the program with a job, then build an alignment
 * themselves. They ask it for stations and offsets around a line that runs north 100 from (2000,
 * 1000) and then east 100.
 */
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.DataManagement.Workflows;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

/// <summary>The rules that saving, editing and tapping points and the working alignment rest on.</summary>
public class PointRulesTests
{
	private static SCS900ShapeObjectDB Db { get { return SCS900ShapeObjectDB.Instance; } }

	private static string[] Lines(params object[] parts)
	{
		// Flattens string-array and single-string arguments into one list of lines; any other
		// argument fails the cast.
		return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}

	[Fact]
	public void ElevationOptionSetsAndVerticalOffsetRaisesTheSavedPointWhichGetsNoCutFillWithoutADesign()
	{
		Session session = new Session();
		session.Run(() => PointJobTests.OpenJob(session),
			Lines(PointJobTests.Measure("100 200 50", "Pier", "5 Lbl_Elevation", "6 12"), PointJobTests.Measure("110 200 50", "Pile", "3 MAP", "5 Lbl_VOffset", "6 0.5"), "quit"));

		Assert.Equal(12, Db.GetPointByName("Pier").Location.z);
		Assert.Null(Db.GetPointByName("Pier")[PointAttributes.CutFill]);
		Assert.Equal(jobPointRecType.NORMAL, ((JOB_POINT_RECORD_TYPE)Db.GetPointByName("Pier")[PointAttributes.RecordType]).ePointRecType);
		Assert.Equal(50.5, Db.GetPointByName("Pile").Location.z);
		Assert.Equal(jobDataGroup.Map, Db.GetPointByName("Pile")[PointAttributes.DataGroup]);
		Assert.Equal(jobPointRecType.MAP, ((JOB_POINT_RECORD_TYPE)Db.GetPointByName("Pile")[PointAttributes.RecordType]).ePointRecType);
	}

	[Fact]
	public void AnEmptyNameIsRefusedAndATakenOneOffersTheNextFreeName()
	{
		Session session = new Session();
		session.Run(() => PointJobTests.OpenJob(session),
			Lines("MeasurePointWorkflow", "100 200 50", "1", "", "cancel", PointJobTests.Measure("100 200 50", "P1"), PointJobTests.Measure("105 200 50", "P1", ""), "quit"));

		Assert.Contains("Error: Err_InvalidNameFormat(Substring_Point", session.Output);
		Assert.Contains("Error: Err_PtNameExistsNextIsFormat(P2)", session.Output);
		Assert.Equal(new NLLocation(200, 105, 50), Db.GetPointByName("P2").Location);
		Assert.Equal(new NLLocation(200, 100, 50), Db.GetPointByName("P1").Location);
	}

	[Fact]
	public void EditDataSetsAnElevationAndRefusesATakenNameOrAHeightThatIsNoNumber()
	{
		Session session = new Session();
		string[] hold = { "MapScreenWorkflow", "hold 200 100", "Lbl_EditData" };
		session.Run(() => PointJobTests.OpenJob(session),
			Lines(PointJobTests.Measure("100 200 50", "Gate"), PointJobTests.Measure("150 200 50", "Post"),
				hold, "2 Lbl_Elevation", "3 20", "", "next", hold, "3 abc", "", "1 Post", "3 0", "", "cancel", "next", "quit"));

		Assert.Equal(new NLLocation(200, 100, 20), Db.GetPointByName("Gate").Location);
		Assert.Equal(0, ((JOB_TS_RAW_DATA)Db.GetPointByName("Gate")[PointAttributes.TsRawData]).dTargetHeight);
		Assert.Contains("Error: Err_InvalidNumber", session.Output);
		Assert.Contains("Error: Err_PtNameExistsNextIsFormat(Post1)", session.Output);
		Assert.Equal(new NLLocation(200, 150, 50), Db.GetPointByName("Post").Location);
	}

	[Fact]
	public void EditDataOfAPointWithoutATargetHeightOffersOnlyTheElevation()
	{
		Session session = new Session();
		// Gate has no TsRawData, so the target-height choice is disabled and the 1.5 goes in as
		// the elevation.
		session.Run(() => { PointJobTests.OpenJob(session); Assert.True(Db.SetAttributeValue(Db.CreateJobPoint(new NLLocation(200, 100, 50), "Gate"), PointAttributes.DataGroup, jobDataGroup.GPS)); },
			"MapScreenWorkflow", "hold 200 100", "Lbl_EditData", "2 Lbl_AntennaTargetHeight", "3 1.5", "", "next", "quit");

		Assert.Contains("1. Lbl_AntennaTargetHeight (disabled)", session.Output);
		Assert.Equal(new NLLocation(200, 100, 1.5), Db.GetPointByName("Gate").Location);
	}

	[Fact]
	public void ATargetHeightChangeIsAppliedOnceThoughATakenNameWasRefusedFirst()
	{
		Session session = new Session();
		session.Run(() => PointJobTests.OpenJob(session),
			Lines(PointJobTests.Measure("100 200 100", "Gate"), PointJobTests.Measure("150 200 50", "Post"),
				"MapScreenWorkflow", "hold 200 100", "Lbl_EditData", "1 Post", "3 1.35", "", "", "next", "quit"));

		Assert.Contains("Error: Err_PtNameExistsNextIsFormat(Post1)", session.Output);
		Assert.Equal(new NLLocation(200, 100, 98.65), Db.GetPointByName("Post1").Location);
		Assert.Equal(1.35, ((JOB_TS_RAW_DATA)Db.GetPointByName("Post1")[PointAttributes.TsRawData]).dTargetHeight);
	}

	[Fact]
	public void AFreeTapShowsItsReportAndStakingHandsThePointOnAndLeavesTheMap()
	{
		Session session = new Session();
		session.Run(() => PointJobTests.OpenJob(session),
			Lines(PointJobTests.Measure("100 200 50", "Gate"), "MapScreenWorkflow", "hold 300 300", "", "hold 200.5 100", "Menu_Navigate", "quit"));

		Assert.Contains("== GeneralReportWorkflow", session.Output);
		Assert.Contains("cancelled", session.Output);
		TapHoldHelper handedOn = (TapHoldHelper)GlobalData.TapObject;
		Assert.Equal(TapHoldHelper.constStakePoint, handedOn.m_tapID);
		Assert.Same(Db.GetPointByName("Gate"), handedOn.m_tapObject);
	}

	[Fact]
	public void APointOfALineIsPickedFromTheChoicesThereAndItsDeleteAsksAgain()
	{
		Session session = new Session();
		// At Kerb1 the choices are the point and the line Kerb; "1" takes the point, delete warns
		// it lies on a line, and cancel after "ok" keeps it; the second hold picks it again and
		// cancels its actions.
		session.Run(() => { PointJobTests.OpenJob(session); PointJobTests.SaveLine("Kerb", new NLLocation(2000, 1000, 10), new NLLocation(2000, 1100, 10)); },
			"MapScreenWorkflow", "hold 2000 1100", "1", "Lbl_DeletePoint", "ok", "cancel", "hold 2000 1100", "1", "cancel", "next", "quit");

		Assert.Contains("      1. Lbl_PointWithElevationFormat(Kerb1, 10.000)\n      2. Kerb", session.Output.Replace("\r", ""));
		Assert.Contains("message: Warning_DeletePointOnLineFormat(Kerb1)", session.Output);
		Assert.NotNull(Db.GetPointByName("Kerb1"));
	}

	[Fact]
	public void AReferenceLineChosenOnTheMapIsWrittenToBothTaskLogs()
	{
		Session session = new Session();
		session.Run(() => { PointJobTests.OpenJob(session); PointJobTests.SaveLine("Kerb", new NLLocation(2000, 1000, 10), new NLLocation(2000, 1100, 10)); },
			"MapScreenWorkflow", "hold 2000.5 1050", "Lbl_SelectAsReferenceLine", "next", "quit");

		string site = Path.Combine(session.DataFolder, "S1");
		foreach (string log in new[] { Path.Combine(site, "S1.txt"), Path.Combine(site, "W1", "Output", "W1.txt") })
			Assert.Contains("(Lbl_SelectRefLine, Column_LineName, Kerb", File.ReadAllText(log));
	}

	[Fact]
	public void InAFeetSiteTheMapTakesFeet()
	{
		// Gate lies at east 2000 ft, north 1000 ft; the tap-and-hold reaches 1.5 ft.
		Session session = new Session();
		session.Run(() =>
			{
				PointJobTests.OpenJob(session);
				OpenWOWorkflowArgs.SurveyUnit.SetIntValue((int)SurveyUnits.InternationalFeet);
				// Stored in metres: 609.6 = 2000 × 0.3048 and 304.8 = 1000 × 0.3048; the hold 1 ft
				// away opens Gate's actions, the one 2 ft away the general report.
				Assert.True(Db.SetAttributeValue(Db.CreateJobPoint(new NLLocation(609.6, 304.8, 10), "Gate"), PointAttributes.DataGroup, jobDataGroup.GPS));
			},
			"MapScreenWorkflow", "hold 2001 1000", "cancel", "hold 2002 1000", "cancel", "quit");

		Assert.Contains("choose: Gate", session.Output);
		Assert.Contains("== GeneralReportWorkflow", session.Output);
	}

	private static SCS900PolyAlignment Kerb(double offset, double startStation)
	{
		IGCPolyline line = Db.CreateJobPolyline();
		IGCPoint a = Db.CreateJobPoint(new NLLocation(2000, 1000, 10), "A"), b = Db.CreateJobPoint(new NLLocation(2000, 1100, 10), "B");
		line.AddSegment(Db.CreateLineSegment(line, a, b, true));
		line.AddSegment(Db.CreateLineSegment(line, b, Db.CreateJobPoint(new NLLocation(2100, 1100, 10), "C"), true));
		SCS900PolyAlignment alignment = new SCS900PolyAlignment(line);
		Assert.True(alignment.SetParameters(offset, 0, startStation, true));
		return alignment;
	}

	private static void AssertStationOffset(SCS900PolyAlignment alignment, double east, double north, bool pastEnds, double station, double offset)
	{
		StationPoint stationPoint;
		double found;
		Assert.True(alignment.GetStationOffsetOfPoint(new NLLocation(east, north, 10), out stationPoint, out found, pastEnds));
		Assert.Equal(station, stationPoint.Station, 6);
		Assert.Equal(offset, found, 6);
	}

	[Fact]
	public void AnOffsetAlignmentStationsFromItsStartStationAndOffsetsFromTheOffsetLine()
	{
		Session session = new Session();
		session.Start(new string[0], setUp: () => PointJobTests.OpenJob(session));
		SCS900PolyAlignment alignment = Kerb(2, 100);

		// (1990, 1050) is 50 along A–B plus the start 100, station 150, and 10 left; the offset
		// line lies 2 to the right, so -10 - 2 = -12. (2050, 1090) is 10 right of B–C: 100 + 50 +
		// 100 = 250, offset 10 - 2 = 8.
		AssertStationOffset(alignment, 1990, 1050, false, 150, -12);
		AssertStationOffset(alignment, 2050, 1090, false, 250, 8);
		// The end station is the base line's length 200 plus the start 100.
		Assert.Equal(300, alignment.EndStationPoint.Station, 6);
	}

	[Fact]
	public void PastTheEndsTheLineRunsOnAndBesideACornerTheNearestVertexCounts()
	{
		Session session = new Session();
		session.Start(new string[0], setUp: () => PointJobTests.OpenJob(session));
		SCS900PolyAlignment alignment = Kerb(0, 0);
		StationPoint stationPoint;
		double offset;

		// (2110, 1100) lies 10 past C: refused without pastEnds, station 210 with it on the line's
		// extension; (2000, 990) before A gets -10.
		Assert.False(alignment.GetStationOffsetOfPoint(new NLLocation(2110, 1100), out stationPoint, out offset, false));
		AssertStationOffset(alignment, 2110, 1100, true, 210, 0);
		AssertStationOffset(alignment, 2000, 990, true, -10, 0);
		// Outside corner B, (1990, 1110) is nearest the vertex itself: station 100, offset -√(10²
		// + 10²) on the left, found even with pastEnds off.
		AssertStationOffset(alignment, 1990, 1110, false, 100, -System.Math.Sqrt(200));
	}
}

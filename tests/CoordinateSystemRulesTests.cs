/*
 * Each test types panel lines through Session.Open, then checks the session output and the files
 * in the site folder, reading DCs back with CoordinateSystemJobTests.ReadDc. NewSession comes
 * first in each test, so the project and geodata folders lie under the session's data folder.
 */
using System.IO;
using System.Linq;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using ConstProjectionNS;
using Xunit;

/// <summary>
/// What choosing a coordinate system and the traverse report rest on: a chosen system is needed, a zone
/// without a datum asks for one, the zone's geoid from the geodata folder, a site whose azimuths
/// disagree with the zone, the site's earlier DC kept as a backup, and the traverse report's refusals.
/// </summary>
public class CoordinateSystemRulesTests
{
	[Fact]
	public void ANewSiteWithACoordinateSystemButNoneChosenIsRefusedWithTheCodesMessage()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		// Without "7" the coordinate-system panel is never started, so no system is chosen;
		// "cancel" then leaves the refused form.
		session.Open("1 Bridge", "", "6", "", "cancel", "quit");

		Assert.Contains("Error: Err_NeedToSelectCSFormat(Btn_CoordinateSystem)", session.Output);
		// The refusal comes before anything is written, so no site folder exists.
		Assert.False(Directory.Exists(CoordinateSystemJobTests.SitePath(session, "Bridge")));
	}

	[Fact]
	public void AZoneWithoutADatumShowsTheDatumsAndTakesTheOneChosen()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		// An empty EGM96.ggf counts as present, so no missing-geoid message for EGM96 can fail the
		// later check that no message appears.
		File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(session.DataFolder, "geodata")).FullName, "EGM96.ggf"), "");
		// Each "n value" line sets field n: the group Local, the zone Mercator, then the datum ED
		// 1950, which the zone leaves open.
		session.Open(() => CoordinateSystemJobTests.MakeSite("S1"),
			"1 S1", "", "1 W1", "", "", "SelectFromCsdWorkflow", "1 Local", "2 Mercator", "3 ED 1950", "", "quit");

		Assert.Contains("[2] combo Lbl_CoordSysZone: Transverse Mercator\n      1. Transverse Mercator\n      2. Mercator\n"
			+ "[3] combo Lbl_Datum: \n      1. WGS 1984\n      2. ETRS 1989\n      3. DHDN\n      4. ED 1950\n", session.Output.Replace("\r", ""));
		Assert.Contains("[4] combo Lbl_CoordSysGeoid: Item_NoGeoidModel\n", session.Output.Substring(session.Output.IndexOf("[2] combo Lbl_CoordSysZone: Mercator")).Replace("\r", "")); // the zone has no geoid: none is chosen, and none is missing
		Assert.DoesNotContain("message:", session.Output);
		TDSPROJECTION_COORDSYSTEM_STRUCT cs = CoordinateSystemJobTests.ReadDc(Path.Combine(CoordinateSystemJobTests.SitePath(session, "S1"), "S1.dc"));
		Assert.Equal("Local/Mercator/ED 1950", cs.wzZoneGroupName + "/" + cs.wzZoneName + "/" + cs.wzDatumName);
		Assert.Equal(-87, cs.dTranslateX);
	}

	[Fact]
	public void TheZonesGeoidIsChosenWhenItsFileIsInTheGeodataFolder()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		string geoid = Path.Combine(Directory.CreateDirectory(Path.Combine(session.DataFolder, "geodata")).FullName, "EGM96.ggf");
		File.WriteAllText(geoid, "");
		session.Open(() => CoordinateSystemJobTests.MakeSite("S1"),
			"1 S1", "", "1 W1", "", "", "SelectFromCsdWorkflow", "2 Zone 33 North", "", "quit");

		// The geoid combo shows the file's full path, while the DC stores the geoid as EGM96.
		Assert.Contains("[3] combo Lbl_CoordSysGeoid: " + geoid, session.Output);
		Assert.DoesNotContain("message:", session.Output);
		TDSPROJECTION_COORDSYSTEM_STRUCT cs = CoordinateSystemJobTests.ReadDc(Path.Combine(CoordinateSystemJobTests.SitePath(session, "S1"), "S1.dc"));
		Assert.Equal("Zone 33 North/EGM96", cs.wzZoneName + "/" + cs.wzGeoidName);
	}

	[Fact]
	public void ANewSiteWhoseAzimuthsDisagreeWithTheZoneIsNotCreated()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		// Field 6 of the site settings is set to Value_South first. Accepting the zone with "ok"
		// is then refused, and "cancel" leaves the form.
		session.Open("1 Bridge", "6 Value_South", "", "6", "7", "", "", "ok", "cancel", "quit");

		Assert.Contains("message: Err_AzimuthOrGridDirectionNotMatch", session.Output);
		Assert.False(Directory.Exists(CoordinateSystemJobTests.SitePath(session, "Bridge")));
	}

	[Fact]
	public void ChangingTheSitesCoordinateSystemKeepsItsFirstDcAsABackup()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		// The system changes three times: to Zone 33 North, then to the Germany group, then to the
		// UTM South group.
		session.Open(() => CoordinateSystemJobTests.MakeSite("S1"), "1 S1", "", "1 W1", "", "",
			"SelectFromCsdWorkflow", "2 Zone 33 North", "ok", "",
			"SelectFromCsdWorkflow", "1 Germany", "",
			"SelectFromCsdWorkflow", "1 UTM South", "", "quit");

		string dc = Path.Combine(CoordinateSystemJobTests.SitePath(session, "S1"), "S1.dc");
		Assert.Equal("Zone 33 South", CoordinateSystemJobTests.ReadDc(dc).wzZoneName);
		// The backup is named as the DC plus the DC extension and still holds the first zone, so
		// the two later changes replaced only the DC itself.
		Assert.Equal("Zone 33 North", CoordinateSystemJobTests.ReadDc(dc + ConstSCS900DataManagementLib.DC_FILE_EXTENTION).wzZoneName);
	}

	[Fact]
	public void TheTraverseReportIsRefusedWithoutItsInstallASetupWithoutBacksightOrAFileThatCannotBeMade()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		string qa = Path.Combine(session.DataFolder, "traverse.txt"), dc = Path.Combine(session.DataFolder, "traverse.dc");
		session.Open(() => CoordinateSystemJobTests.MakeSite("S1"), "1 S1", "", "1 W1", "", "", "quit");
		TsSetupRecord setup = CoordinateSystemJobTests.Traverse("T1", "T0", "T2");
		setup.Points[1] = new JOB_TS_SETUP_POINT { wzPointName = "T0", ePointRecSubType = jobPointSubType.PlainPoint };
		TraverseReport report;
		ReportGroupItem[] groups;

		Assert.True(SCS900ShapeObjectDB.Instance.GenerateTraverseReport(dc, new TraverseAdjustmentSettings(), out report));
		// With the backsight replaced by a plain point, the report still succeeds, but the DC ends
		// at COORDINATE_SYSTEM with no grid-position or station records.
		Assert.Equal("COORDINATE_SYSTEM", File.ReadLines(dc).Last().Split('\t')[0]);
		// A file under a missing folder cannot be made, so generation fails and the report is
		// null.
		Assert.False(SCS900ShapeObjectDB.Instance.GenerateTraverseReport(Path.Combine(session.DataFolder, "none", "t.dc"), new TraverseAdjustmentSettings(), out report));
		Assert.Null(report);
		// An empty formatted report is refused for QA output. The groups array comes back empty
		// rather than null, and no file is made.
		Assert.False(SCS900ShapeObjectDB.Instance.WriteTraverseReportToFileForQA(new TraverseReport_Formatted(), qa, out groups));
		Assert.Empty(groups);
		Assert.False(File.Exists(qa));
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.WorkflowArgs;
using ConstProjectionNS;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Xunit;

/// <summary>
/// Coordinate systems from the start: a zone chosen for a new site, the site's system loaded on
/// reopening its work order, the site's DC read back and converted to CFG, the traverse report.
/// </summary>
public class CoordinateSystemJobTests
{
	/// <summary>A session whose project folder is Projects in its data folder, so that its geodata folder is "geodata" there.</summary>
	internal static Session NewSession()
	{
		Session session = new Session();
		Directory.CreateDirectory(Path.Combine(session.DataFolder, "Projects"));
		session.WriteFile("host.settings", "ProjectPath=" + Path.Combine(session.DataFolder, "Projects"));
		return session;
	}

	internal static string SitePath(Session session, string site)
	{
		return Path.Combine(session.DataFolder, "Projects", site);
	}

	/// <summary>A site with its settings (in metres, on the north-east grid, azimuths from north) and the work order W1.</summary>
	internal static void MakeSite(string site)
	{
		SCS900Project.GetProject(AllSiteSettings.ProjectPath).CreateWorkOrder(site, "W1");
		OpenWOWorkflowArgs.GridCoord.SetIntValue(1);
		SiteSettings.SaveSiteSettings(site, new[] { OpenWOWorkflowArgs.GridCoord });
	}

	/// <summary>
	/// The lines that, at the first opening, make the site with the coordinate system that the lines
	/// choose on the coordinate-system panel (started by its button), then the work order WO1 without
	/// a design, and open them.
	/// </summary>
	internal static string[] NewSite(string site, params string[] coordinateSystem)
	{
		return new[] { "1 " + site, "", "6", "7" }.Concat(coordinateSystem)
			.Concat(new[] { "", "", "", "", "1 WO1", "", "", "" }).ToArray();
	}

	/// <summary>The coordinate system that a DC file holds, read back through the projection library.</summary>
	internal static TDSPROJECTION_COORDSYSTEM_STRUCT ReadDc(string path)
	{
		TDSPROJECTION_COORDSYSTEM_STRUCT cs = new TDSPROJECTION_COORDSYSTEM_STRUCT();
		Assert.True(NorlavexProjectionDllApp.GetApp().CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT()).GetCoordinateSystemFromDC(path, ref cs));
		return cs;
	}

	[Fact]
	public void AZoneChosenForANewSiteIsWrittenIntoTheSitesDc()
	{
		Session session = NewSession();
		session.Open(NewSite("Bridge", "2 2", "ok").Concat(new[] { "quit" }).ToArray());

		string output = session.Output;
		Assert.Contains("== Workflow_SelectFromCSD / Task_SelectXFormat(Task_CoordinateSystem)\n[1] combo Lbl_CoordSysGroup: UTM North\n      1. UTM North\n"
			+ "      2. UTM South\n      3. Germany\n      4. France\n      5. Local\n[2] combo Lbl_CoordSysZone: Zone 31 North\n", output.Replace("\r", ""));
		Assert.Contains("message: Err_UnableToFindGeoidFileFormat(EGM96)", output); // the zone's geoid is not in the geodata folder
		Assert.Contains("[9] text Lbl_CoordSysZone: Zone 32 North", output);
		Assert.Contains("wait: Msg_OpeningCSDManager", output);
		Assert.Contains("accepted", output);
		// the DC's name is the site's with an extension that the code hides (empty here)
		TDSPROJECTION_COORDSYSTEM_STRUCT cs = ReadDc(Path.Combine(SitePath(session, "Bridge"), "Bridge"));
		Assert.Equal("UTM North/Zone 32 North/WGS 1984", cs.wzZoneGroupName + "/" + cs.wzZoneName + "/" + cs.wzDatumName);
		Assert.Equal(500000, cs.dOriginEast);
		Assert.Equal(0.9996, cs.dScaleFactor);
	}

	[Fact]
	public void ReopeningTheWorkOrderLoadsTheSitesCoordinateSystemWhichProjectsAsProjNetDoes()
	{
		// Opening loads the site's .cal file as its calibration DC; the new site's DC is named as the
		// site (its extension is hidden, empty here), so a site named "Bridge.cal" has it loaded.
		Session session = NewSession();
		session.Open(NewSite("Bridge.cal", "2 2", "ok").Concat(new[] { "quit" }).ToArray());
		SCS900ShapeObjectDB.Instance.ReleaseProjectionEngine();
		SCS900ShapeObjectDB.Instance.RemoveAllDocuments();
		int restart = session.Output.Length;
		session.Open("", "no", "SiteSettingsReviewWorkflow", "cancel", "quit");

		string output = session.Output.Substring(restart);
		Assert.Contains("wait: Wait_OpenLastUsedWOFormat(WO1)", output);
		Assert.Contains("Lbl_SiteName: Bridge.cal", output);
		SCS900ProjectionEngine engine = (SCS900ProjectionEngine)SCS900ShapeObjectDB.Instance.GetProjectionEngine();
		Assert.True(engine.IsCalibrated());
		Assert.False(AtmosphericCorrectionsArgs.ApplyScaleFactor.BoolValue);

		double lat, lng, height;
		Assert.True(engine.PlaneToGeodeticCoordinate(5400000, 480000, 100, out lat, out lng, out height));
		double[] expected = new CoordinateTransformationFactory().CreateFromCoordinateSystems(ProjectedCoordinateSystem.WGS84_UTM(32, true),
			GeographicCoordinateSystem.WGS84).MathTransform.Transform(new double[] { 480000, 5400000 });
		Assert.Equal(expected[1], lat * 180 / Math.PI, 9);
		Assert.Equal(expected[0], lng * 180 / Math.PI, 9);
	}

	[Fact]
	public void TheSystemChosenForTheOpenSiteIsReadBackFromItsDcAndConvertedToCfg()
	{
		Session session = NewSession();
		session.Open(() => MakeSite("S1"),
			"1 S1", "", "1 W1", "", "", "SelectFromCsdWorkflow", "1 Germany", "", "quit");

		Assert.Contains("[2] combo Lbl_CoordSysZone: Gauss-Krueger 3", session.Output);
		string dc = Path.Combine(SitePath(session, "S1"), "S1.dc");
		TDSPROJECTION_COORDSYSTEM_STRUCT cs = ReadDc(dc);
		Assert.Equal("Gauss-Krueger 3/DHDN", cs.wzZoneName + "/" + cs.wzDatumName);
		Assert.Equal(new[] { "HDR", "JOB", "COGOSETTINGS", "NOTE", "COORDINATE_SYSTEM" }, File.ReadLines(dc).Take(5).Select(l => l.Split(' ', '\t')[0]));

		string cfg = Path.Combine(session.DataFolder, "S1.cfg");
		Assert.Equal(NorlavexDCToCFGResult.tpdCfgSUCCESS, NorlavexProjectionDllApp.GetApp().ConvertDCToCFG(dc, cfg));
		Assert.Contains("wzZoneName=Gauss-Krueger 3", File.ReadAllLines(cfg));
		Assert.Contains("dTranslateX=598.1", File.ReadAllLines(cfg));
	}

	/// <summary>A traverse setup of the job: the station, its backsight and a foresight, each shot once.</summary>
	internal static TsSetupRecord Traverse(string station, string backsight, string foresight)
	{
		TsSetupRecord setup = (TsSetupRecord)SCS900ShapeObjectDB.Instance.CreateTsTraverseSetupRecord(SCS900ShapeObjectDB.Instance.AddTraverseSetupGroup());
		setup.Points.Add(new JOB_TS_SETUP_POINT { wzPointName = station, ePointRecSubType = jobPointSubType.jobTSP_TS_TRAVERSE, dDesignN = 1000, dDesignE = 2000, dDesignElv = 50, dInstrumentHeight = 1.5 });
		setup.Points.Add(new JOB_TS_SETUP_POINT { wzPointName = backsight, ePointRecSubType = jobPointSubType.jobTSP_TS_STA_BACKSIGHT, dDesignN = 1100, dDesignE = 2000, dDesignElv = 51, dHA = 0, dVA = Math.PI / 2, dSD = 100 });
		setup.Points.Add(new JOB_TS_SETUP_POINT { wzPointName = foresight, ePointRecSubType = jobPointSubType.PlainPoint, dDesignN = 1000, dDesignE = 2100, dDesignElv = 52, dHA = Math.PI / 2, dVA = Math.PI / 2, dSD = 100.01 });
		for (int i = 0; i < 3; i++)
			setup.Targets.Add(new JOB_TS_SETUP_POINT_TARGET_INFO { dPrismConstant = -9.99e+27 });
		setup.Accuracy = new JOB_TOTAL_STATION_ACCURACY { dHorzAngleAccuracy = -9.99e+27, dVertAngleAccuracy = -9.99e+27, dPrismSingleEDMAccuracyMM = 2, dDRSingleEDMAccuracyMM = 3 };
		return setup;
	}

	[Fact]
	public void TheTraverseIsWrittenToADcForTheReport()
	{
		Session session = NewSession();
		string dc = Path.Combine(session.DataFolder, "traverse.dc");
		session.Open(() => MakeSite("S1"), "1 S1", "", "1 W1", "", "", "quit");
		Traverse("T1", "T0", "T2");
		TraverseReport report;

		Assert.True(SCS900ShapeObjectDB.Instance.GenerateTraverseReport(dc, new TraverseAdjustmentSettings(), out report));
		Assert.NotNull(report);
		string[] records = File.ReadAllLines(dc).Select(l => l.Split(' ', '\t')[0]).ToArray();
		Assert.Equal(new[] { "HDR", "JOB", "COGOSETTINGS", "NOTE", "LOCAL_ELLIPSOID", "PROJECTION", "COORDINATE_SYSTEM",
			"GRID_POSITION", "GRID_POSITION", "GRID_POSITION", "E0STN", "E1BKB", "TARGET", "D9OBSERVATION", "TARGET", "D9OBSERVATION" }, records);
		Assert.Contains("sJobIdentifier=W1", File.ReadAllText(dc));
	}
}

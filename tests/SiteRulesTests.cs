/*
 * Seeds sites directly through the project in each session's setup delegate, then types the
 * openings and checks their output. MakeSite is the common seed: it creates work order W1 and the
 * named designs and saves a grid setting, returning the site folder where tests drop INI,
 * calibration, CSV or job files. Checks read Session.Output, files under the data folder, and the
 * point database. WaitFor and FreePort serve the fleet test, which runs a FleetService on a free
 * loopback port and polls its event files until the design change is reported.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Brimeto.Notelib;
using ConstProjectionNS;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// What opening, creating and reviewing sites, work orders and designs rest on: a site's settings from
/// its INI file or asked for, the names refused, what opening refuses, the job file kept over a
/// restart, duplicate names at opening, a changed design (logged and reported to the fleet), and a site
/// downloaded from the site list.
/// </summary>
public class SiteRulesTests
{
	private static SCS900Project Project
	{
		// The project is fetched again on each access, always for the same project path.
		get { return SCS900Project.GetProject(AllSiteSettings.ProjectPath); }
	}

	/// <summary>A site with its settings (in metres, on the north-east grid), the work order W1 and the designs, as creating them does.</summary>
	private static string MakeSite(string site, params string[] designs)
	{
		Project.CreateWorkOrder(site, "W1");
		foreach (string design in designs)
			Project.CreateDesign(site, design);
		// Saving the grid choice gives the site stored settings, so opening does not ask for them.
		// The Empty site in the first test has none and is asked.
		OpenWOWorkflowArgs.GridCoord.SetIntValue(1);
		SiteSettings.SaveSiteSettings(site, new[] { OpenWOWorkflowArgs.GridCoord });
		return Project.GetSitePath(site);
	}

	private static void WaitFor(Func<bool> condition)
	{
		// WaitFor polls every 50 ms for up to 30 seconds and fails through Assert.True once the
		// deadline passes. A condition that is already true returns at once.
		DateTime until = DateTime.Now.AddSeconds(30);
		while (!condition())
		{
			Assert.True(DateTime.Now < until, "timed out");
			Thread.Sleep(50);
		}
	}

	private static int FreePort()
	{
		// Binding port 0 lets the system pick a free port. The listener is stopped so the fleet
		// service can bind that number.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	[Fact]
	public void ASiteWithoutSettingsTakesThoseOfItsIniFileOrAsksForThem()
	{
		Session session = new Session();
		session.Open(() =>
			{
				Project.CreateWorkOrder("Old", "W1");
				// With no stored settings, Old takes them from Site.ini. SurveyUnits=2 shows as
				// Unit_USSurveyFeet and is saved as OpenWOWorkflowArgs.SurveyUnit=2 in
				// Site.settings. AngleUnits=1 shows as gons, and NorthingFirst=0 as east-north
				// order.
				File.WriteAllLines(Path.Combine(Project.GetSitePath("Old"), "Site.ini"), new[] { "[Units]", "GridType=1", "SurveyUnits=2", "AngleUnits=1", "[Display]", "NorthingFirst=0" });
				Project.CreateSite("Empty");
			},
			"1 Old", "", "1 W1", "", "", "SiteSettingsReviewWorkflow", "cancel",
			"OpenWOWorkflow", "1 Empty", "", "ok", "cancel", "quit");

		// IndexOf finds the first review, which is the one for the Old site.
		string review = session.Output.Substring(session.Output.IndexOf("== Menu_SiteSettingsReview"));
		Assert.Contains("Lbl_DistanceUnits: Unit_USSurveyFeet", review);
		Assert.Contains("Lbl_AngleUnits: Unit_Gons", review);
		Assert.Contains("Lbl_CoordinateOrder: Unit_CoordOrder_EN", review);
		Assert.Contains("OpenWOWorkflowArgs.SurveyUnit=2", File.ReadAllLines(Path.Combine(Project.GetSitePath("Old"), "Site.settings")));
		// The Empty site has neither an INI nor settings, so a message is shown and then the
		// settings check panel.
		Assert.Contains("message: Err_SiteXMLIsMissing\nbuttons: ok\n== Workflow_OpenSite / Task_CheckSiteSettings", session.Output.Replace("\r", ""));
	}

	[Fact]
	public void TakenNamesAndADesignWithoutFilesAreRefused()
	{
		Session session = new Session();
		// "w1" is refused although W1 exists under a different case, "W2" is created, and "d1" is
		// refused the same way. D2 is submitted with no data and refused.
		session.Open(() => MakeSite("S1", "D1"),
			"1 S1", "", "", "1 w1", "", "1 W2", "", "",
			"1 1", "", "1 d1", "", "1 D2", "", "cancel", "quit");

		string output = session.Output;
		int workOrder = output.IndexOf("Error: Err_WorkOrderAlreadyExists"), design = output.IndexOf("Error: Err_DesignAlreadyExists");
		// Each error must appear after the previous one. workOrder > 0 also shows the first error
		// was printed at all.
		Assert.True(workOrder > 0 && design > workOrder && output.IndexOf("Error: Err_NoDataSelectedForDesign") > design);
		Assert.True(Directory.Exists(Project.GetWorkOrderPath("S1", "W2")));
		Assert.False(Directory.Exists(Project.GetDesignPath("S1", "D2")));
	}

	[Fact]
	public void OpeningRefusesAGridItDoesNotSupportAndAJobFileItCannotRead()
	{
		Session session = new Session();
		string job = null;
		session.Open(() =>
			{
				Project.CreateWorkOrder("Turned", "W1");
				// GridType=3 gives an unsupported grid. The W1W1 job file in S1 holds text that
				// opening cannot read.
				File.WriteAllLines(Path.Combine(Project.GetSitePath("Turned"), "Site.ini"), new[] { "[Units]", "GridType=3" });
				job = Path.Combine(MakeSite("S1"), "W1W1");
				File.WriteAllLines(job, new[] { "point 1 2" });
			},
			"1 Turned", "", "1 W1", "", "", "ok", "cancel",
			"OpenWOWorkflow", "1 S1", "", "1 W1", "", "", "ok", "cancel", "quit");

		Assert.Contains("message: Err_Grid_Coordinate_Not_Supported", session.Output);
		Assert.Contains("message: Err_FailedOpeningLockedFileFormat(" + job + ")", session.Output);
		Assert.DoesNotContain("accepted", session.Output);
	}

	[Fact]
	public void TheSitesCalibrationIsLoadedOnOpeningAndOneTheEngineCannotReadStopsIt()
	{
		Session session = new Session();
		session.Open(() =>
			{
				// Writes a UTM zone calibration into site Cal, while site Bad gets a site.cal of
				// plain text.
				Assert.True(NorlavexProjectionDllApp.GetApp().InitializeNorlavexProjectionDll(false, ""));
				NorlavexProjectionDllEngine engine = NorlavexProjectionDllApp.GetApp().CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
				Assert.True(engine.SelectZoneRecord("UTM North", "Zone 32 North", "", ""));
				CDcFile file = new CDcFile();
				Assert.True(file.Create(new CStringWrapper { Text = Path.Combine(MakeSite("Cal"), "site.cal") }));
				Assert.True(engine.WriteProjectionRecordsToDCFile(file, 0, 0, 1, "", false));
				file.Close();
				File.WriteAllText(Path.Combine(MakeSite("Bad"), "site.cal"), "no calibration");
			},
			"1 Cal", "", "1 W1", "", "", "OpenWOWorkflow", "1 Bad", "", "1 W1", "", "", "ok", "cancel", "quit");

		// Only the Cal opening is accepted. Bad stops with Err_FailedLoadingProjection.
		Assert.Equal(1, session.Output.Split('\n').Count(l => l.StartsWith("accepted")));
		Assert.Contains("message: Err_FailedLoadingProjection", session.Output);
		Assert.False(AtmosphericCorrectionsArgs.ApplyScaleFactor.BoolValue); // the calibrated site applies no scale factor
	}

	[Fact]
	public void TheJobFileKeepsItsPointsLinesAndTheirAttributesOverARestart()
	{
		Session session = new Session();
		session.Open(() => MakeSite("S1"), "1 S1", "", "1 W1", "", "", "MeasurePointWorkflow", "1005 2005 52", "1 Gate", "", "quit");
		PointJobTests.SaveLine("Kerb", new NLLocation(2000, 1000, 10), new NLLocation(2000, 1100, 10.5));
		// Emptying the in-memory database means every point and line found after the second start
		// was read back from the job file.
		SCS900ShapeObjectDB.Instance.RemoveAllDocuments();
		session.Open("", "no", "quit"); // no design: the site's work order is among its folders, so the design is asked for

		IGCPoint gate = SCS900ShapeObjectDB.Instance.GetPointByName("Gate");
		// The typed "1005 2005 52" is north, east, elevation, while NLLocation takes east, north,
		// elevation: (2005, 1005, 52).
		Assert.Equal(new NLLocation(2005, 1005, 52), gate.Location);
		Assert.Equal(jobDataGroup.GPS, gate[PointAttributes.DataGroup]);
		Assert.Equal("W1", ((JOB_WORKORDER_INFO)gate[PointAttributes.WorkOrderInfo]).wzWOName);
		IGCPolyline kerb = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents()).Single();
		Assert.Equal("Kerb", kerb[PolylineAttributes.Description]);
		Assert.Equal(jobDataGroup.NonSurface, kerb[PolylineAttributes.DataGroup]);
		// The line's vertices are named from its description plus their index.
		Assert.Equal(new[] { "Kerb0", "Kerb1" }, Enumerable.Range(0, kerb.PointCount).Select(i => kerb.GetPoint(i).Name));
		Assert.Equal(10.5, kerb.GetPoint(1).Location.z);
	}

	[Fact]
	public void PointsOfTheSameNameAtOpeningAreRenamedWhenTheUserSaysSo()
	{
		Session session = new Session();
		session.Open(() =>
			{
				string site = MakeSite("S1");
				File.WriteAllLines(Path.Combine(site, "a.csv"), new[] { "P1,1000,2000,CP,,10" });
				// Both files hold a P1. The "yes" answer renames the one from b.csv to R1P1 and
				// keeps a.csv's P1, and the message counts 1 duplicate. Rows are name, north,
				// east, code, empty, elevation.
				File.WriteAllLines(Path.Combine(site, "b.csv"), new[] { "P1,1500,2500,CP,,11" });
			},
			"1 S1", "", "1 W1", "", "", "yes", "quit");

		Assert.Contains("message: Err_DuplicatePointsFormat(1)", session.Output);
		Assert.Equal(new NLLocation(2500, 1500, 11), SCS900ShapeObjectDB.Instance.GetPointByName("R1P1").Location);
		Assert.Equal(new NLLocation(2000, 1000, 10), SCS900ShapeObjectDB.Instance.GetPointByName("P1").Location);
	}

	[Fact]
	public void AnotherDesignOfTheWorkOrderIsLoggedAndReportedToTheFleet()
	{
		string kept = Path.Combine(Path.GetTempPath(), "dm-fleet-" + Guid.NewGuid().ToString("N"));
		int port = FreePort();
		Directory.CreateDirectory(Path.Combine(kept, "assets"));
		// The service keeps its files under this folder, and an asset named after this machine is
		// placed there.
		File.WriteAllText(Path.Combine(kept, "assets", Environment.MachineName), string.Empty);
		// Reported once an event file holds event code 5 whose first task lists exactly the design
		// D2.
		Func<bool> reported = () => Directory.Exists(Path.Combine(kept, "events")) && Directory.GetFiles(Path.Combine(kept, "events"))
			.SelectMany(f => JObject.Parse(File.ReadAllText(f))["events"]).Any(e => (int)e["eventCode"] == 5 && e["tasks"] != null
				&& e["tasks"][0]["task"]["designs"].Select(d => (string)d["name"]).SequenceEqual(new[] { "D2" }));
		Session session = new Session();
		Directory.CreateDirectory(session.DataFolder);
		// host.settings points the server URL at the local port, with the credentials the service
		// was started with.
		session.WriteFile("host.settings", "TccArgs.ServerURL=http://127.0.0.1:" + port + "/" + ObservationSimplified.CstmSrvrOrgToken + "/tam/api/",
			"TccArgs.Org=acme", "TccArgs.UserName=crew", "TccArgs.Password=s3cret");
		using (FleetService service = new FleetService(kept, "acme", "crew", "s3cret"))
		{
			service.Start(port);
			// setUp seeds S1, reopens the last work order and runs OpenWOWorkflow on the input
			// lines, which change the design to D2. It then blocks until the service has the
			// report, before the using block disposes the service.
			session.Start(new[] { "1 S1", "", "1 W1", "", "1 D1", "", "", "", "1 D2", "", "no" }, setUp: () =>
			{
				MakeSite("S1", "D1", "D2");
				ModuleStart.OpenLastWorkOrder(TextWriter.Null);
				Assert.True(WorkflowManager.Instance.CreateWorkflow("OpenWOWorkflow").Execute());
				WaitFor(reported);
			});
		}

		// The design change is logged in both the site log and the work order log.
		foreach (string log in new[] { Path.Combine(session.DataFolder, "S1", "S1.txt"), Path.Combine(session.DataFolder, "S1", "W1", "Output", "W1.txt") })
			Assert.Contains("(Log_ChangeDesign, Log_DesignName, D2, )", File.ReadAllText(log));
	}

	[Fact]
	public void TheSiteListOffersNoDownloadWithoutItsOption()
	{
		// With this option set, the site list offers Item_NewSite but no download.
		Session session = new Session().Open(() => HostSettings.Set("Application.Options", "EndToEnd"), "cancel", "OpenWOWorkflow", "cancel", "quit");

		Assert.Contains("Item_NewSite", session.Output);
		Assert.DoesNotContain("Item_DownloadNewSite", session.Output);
	}
}

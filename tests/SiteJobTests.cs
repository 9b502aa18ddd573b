using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.WorkflowArgs;
using ConstProjectionNS;
using Xunit;

/// <summary>
/// Sites, work orders and designs from the start, as the program opens them first (OpenWOWorkflow):
/// open, create a site, a work order, a design, the operator, the site's settings.
/// </summary>
public class SiteJobTests
{
	/// <summary>
	/// The control file: its points for the import's style guide (point;northing;easting;elevation;code)
	/// and in the control-file layout that opening loads from the site (name,north,east,code,,elevation).
	/// </summary>
	internal static string ControlFile(Session session)
	{
		Directory.CreateDirectory(session.DataFolder);
		return session.WriteFile("control.csv", "CP1;1000;2000;50;CP", "CP2;1010;2020;51;BM", "CP1,1000,2000,CP,,50", "CP2,1010,2020,BM,,51");
	}

	internal static string SiteMap(Session session)
	{
		return session.WriteFile("map.dxf", "0", "SECTION", "2", "ENTITIES", "0", "LINE", "10", "2000", "20", "1000", "30", "0", "11", "2020", "21", "1010", "31", "0", "0", "ENDSEC", "0", "EOF");
	}

	/// <summary>
	/// The lines that, at the first opening in an empty data folder, make the site Bridge (its units
	/// given by the unit lines) with the site map and the control points, the work order WO1 with its
	/// instructions and the design D1 with the map, and open them.
	/// </summary>
	internal static string[] CreateAll(string control, string map, params string[] units)
	{
		return new[] { "1 Bridge" }.Concat(units).Concat(new[]
		{
			"", "1 " + map, "3", "5 " + control, "", "ok", "yes", // the site's files; the import's warnings
			"", "", "1 WO1", "2 Pour the slab", "", "", "",       // the site; a new work order, then it and its instructions
			"1 1", "", "1 D1", "3 " + map, "", "",                // a new design, then it
			"no"                                                  // the site's task log is no control file
		}).ToArray();
	}

	[Fact]
	public void TheCreatedSiteWorkOrderAndDesignOpenAndTheLastWorkOrderReopensAtTheNextStart()
	{
		Session session = new Session();
		session.Open(CreateAll(ControlFile(session), SiteMap(session)).Concat(new[] { "quit" }).ToArray());
		int firstStart = session.Output.Length;
		SCS900ShapeObjectDB.Instance.RemoveAllDocuments();
		session.Open("no", "quit");

		string restart = session.Output.Substring(firstStart);
		Assert.Contains("wait: Wait_OpenLastUsedWOFormat(WO1)", restart);
		Assert.DoesNotContain("== ", restart);
		Assert.Contains("message: Err_InvalidPointNameInFileFormat(mRTKInContinScanSt(Log_CreateDesign, Bridge.txt)", restart);
		IGCPoint cp2 = SCS900ShapeObjectDB.Instance.GetPointByName("CP2");
		Assert.True(cp2.IsControlPoint());
		Assert.Equal(2020, cp2.Location.x);
		Assert.Equal(1010, cp2.Location.y);
		Assert.NotNull(SCS900ShapeObjectDB.Instance.GetPointByName("CP1"));

		string site = Path.Combine(session.DataFolder, "Bridge");
		Assert.Equal("Pour the slab", File.ReadAllText(Path.Combine(site, "WO1", "WO1.txt")).Trim('\uFEFF', '\r', '\n'));
		Assert.True(File.Exists(Path.Combine(site, "D1", "map.dxf")));
		foreach (string log in new[] { Path.Combine(site, "Bridge.txt"), Path.Combine(site, "WO1", "Output", "WO1.txt") })
		{
			string text = File.ReadAllText(log);
			Assert.Contains("(Log_CreateDesign, Log_DesignName, D1, )", text);
			Assert.Contains("(Log_CreateDesign, Log_LineworkFile, " + SiteMap(session) + ", )", text);
			Assert.Equal(2, Regex.Matches(text, Regex.Escape("(Log_OpenWOSection, Lbl_WorkOrderName, WO1, )")).Count);
		}
		Assert.Empty(Directory.GetFiles(site, "Bridge_*.txt")); // no log a display language while multi-language printouts are off
	}

	[Fact]
	public void AWorkOrderOpenedWithNoDesignReopensUnseenAtTheNextStart()
	{
		Session session = new Session();
		session.Open("1 Pier", "", "", "", "", "1 P1", "", "", "1 Value_NoDesignNeeded", "", "quit");
		int firstStart = session.Output.Length;
		session.Open("no", "quit");

		string restart = session.Output.Substring(firstStart);
		Assert.Contains("wait: Wait_OpenLastUsedWOFormat(P1)", restart);
		Assert.DoesNotContain("== ", restart);
	}

	[Fact]
	public void TheCalFileBesideTheCalibrationDcIsCopiedIntoTheNewSiteAndLoadedOnOpening()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		string dc = Path.Combine(session.DataFolder, "Job.dc"), cal = Path.ChangeExtension(dc, ".cal");
		session.Open(() =>
			{
				SCS900ShapeObjectDB.Instance.ReleaseProjectionEngine();
				NorlavexProjectionDllApp.GetApp().InitializeNorlavexProjectionDll(false, "");
				NorlavexProjectionDllEngine engine = NorlavexProjectionDllApp.GetApp().CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
				engine.SelectZoneRecord("UTM North", "Zone 32 North", "", "");
				CDcFile file = new CDcFile();
				file.Create(new CStringWrapper { Text = cal });
				engine.WriteProjectionRecordsToDCFile(file, 0, 0, 1, "", false);
				file.Close();
				File.Copy(cal, dc);
			},
			"1 Dam", "", "2 " + dc, "", "", "", "1 D1", "", "", "", "quit");

		Assert.True(File.Exists(Path.Combine(CoordinateSystemJobTests.SitePath(session, "Dam"), "Job.cal")));
		Assert.True(((SCS900ProjectionEngine)SCS900ShapeObjectDB.Instance.GetProjectionEngine()).IsCalibrated());
	}

	[Fact]
	public void AWorkOrdersInstructionsAreShownOnItsInstructionsPanelAtTheNextOpening()
	{
		Session session = new Session();
		session.Open("1 Quay", "", "", "", "", "1 Q1", "2 Pour the slab", "", "", "", "", "OpenWOWorkflow", "", "", "cancel", "quit");

		string reopened = session.Output.Substring(session.Output.IndexOf("workflow> "));
		Assert.Contains("[1] edit Lbl_Instructions: Pour the slab", reopened);
	}

	[Fact]
	public void TheSiteSettingsReviewShowsTheUnitsChosenForTheSite()
	{
		Session session = new Session();
		session.Open(CreateAll(ControlFile(session), SiteMap(session), "2 2", "3 2", "4 2", "5 2", "6 2", "7 2")
			.Concat(new[] { "SiteSettingsReviewWorkflow", "cancel", "quit" }).ToArray());

		string review = session.Output.Substring(session.Output.LastIndexOf("== Menu_SiteSettingsReview"));
		Assert.Contains("Lbl_SiteName: Bridge", review);
		Assert.Contains("Lbl_WorkOrderName: WO1", review);
		Assert.Contains("Lbl_DesignName: D1", review);
		Assert.Contains("Lbl_DistanceUnits: Unit_InternationalFeet", review);
		Assert.Contains("Lbl_AngleUnits: Unit_Gons", review);
		Assert.Contains("Lbl_CoordinateOrder: Unit_CoordOrder_EN", review);
		Assert.Contains("Lbl_GridCoordinate: Unit_Grid_SW", review);
		Assert.Contains("Lbl_Azimuth: Value_South", review);
		Assert.Contains("Lbl_Stationing: Unit_StationFormat1Plus000", review);
	}

	[Fact]
	public void ASiteNameThatIsTakenIsRefusedWithTheCodesError()
	{
		Session session = new Session();
		session.Open(() => SCS900Project.GetProject(AllSiteSettings.ProjectPath).CreateSite("Bridge"),
			"1 Item_NewSite", "", "1 bridge", "", "cancel", "quit");

		Assert.Contains("Error: Err_SiteAlreadyExists", session.Output);
		Assert.Equal(new[] { "Bridge" }, Directory.GetDirectories(session.DataFolder).Select(Path.GetFileName));
	}

	[Fact]
	public void ANewOperatorIsAddedToTheListAndChosen()
	{
		Session session = new Session();
		session.Open(() =>
			{
				HostSettings.Set("Application.Options", "BNA");
				SCS900Project.GetProject(AllSiteSettings.ProjectPath).CreateWorkOrder("S1", "W1");
				OpenWOWorkflowArgs.GridCoord.SetIntValue(1);
				SiteSettings.SaveSiteSettings("S1", new[] { OpenWOWorkflowArgs.GridCoord });
			},
			"1 S1", "", "1 W1", "", "", "1 Item_NewOperator", "", "1 Ann Lee", "", "", "quit");

		Assert.Contains("[1] combo Lbl_OperatorName: Ann Lee", session.Output);
		Assert.Contains("\"Ann Lee\"", OpenWOWorkflowArgs.OperatorNameList.StringValue);
		Assert.Equal("Ann Lee", OpenWOWorkflowArgs.CurrentOperatorName.StringValue);
		Assert.True(File.Exists(Path.Combine(session.DataFolder, "S1", "W1W1")));
	}
}

/*
 * Drives the program's import panels through a Session that replays typed entries, then checks the
 * shared points database, the saved style-guide file and the control and stakeout files the
 * imports write. DefineGuide produces the rows that define a style guide, and Lines flattens those
 * sequences and single entries into one script for Session.Run. Site sets the current site and
 * creates its folder before a run writes site files. Tests that need a restart run twice on one
 * session, and the second run only sees what the first run saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.DataModel.PointImportExport;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

/// <summary>The point-file jobs from the start: style guides defined and chosen, control and stakeout points imported.</summary>
public class PointFileJobTests
{
	/// <summary>
	/// Returns the same singleton on every access, so points stored by a run stay visible to the
	/// assertions that follow it.
	/// </summary>
	private static SCS900ShapeObjectDB Db { get { return SCS900ShapeObjectDB.Instance; } }

	/// <summary>
	/// What the user types at the import panel to define a style guide: "create / edit", then name,
	/// separator (1 comma, 2 semicolon, 3 tab), extension and one row a column (columns 1, 2, ...).
	/// </summary>
	internal static IEnumerable<string> DefineGuide(string name, int separator, string extension, params string[] columns)
	{
		yield return "2 1";
		yield return "1 " + name;
		yield return "3 " + separator;
		yield return "4 " + extension;
		// Column i is typed at row 10 + 4i, and every column after the first is preceded by the
		// previous row's add button at 9 + 4(i-1). For example, columns Point, Easting, Northing
		// yield "10 Point", "9", "14 Easting", "13", "18 Northing".
		for (int i = 0; i < columns.Length; i++)
		{
			if (i > 0)
				yield return (9 + 4 * (i - 1)).ToString(); // the last row's add button
			yield return (10 + 4 * i) + " " + columns[i];
		}
		// The empty entry follows the last column row, and the calling scripts continue at the
		// import panel after it.
		yield return "";
	}

	/// <summary>
	/// A part that is an IEnumerable&lt;string&gt; is expanded in place, and any other part is cast
	/// to string. A string lands in the cast because it is an IEnumerable&lt;char&gt;, not an
	/// IEnumerable&lt;string&gt;, and a part of another type throws InvalidCastException. For
	/// example, Lines("A", DefineGuide(...), "quit") yields "A", then the definition rows, then
	/// "quit".
	/// </summary>
	private static string[] Lines(params object[] parts)
	{
		return parts.SelectMany(p => p as IEnumerable<string> ?? new[] { (string)p }).ToArray();
	}

	private static void Site(Session session, string site)
	{
		SiteSettings.Instance.SetSiteName(site);
		// CreateDirectory does nothing if the folder already exists, so calling Site twice for one
		// site is harmless.
		Directory.CreateDirectory(Path.Combine(session.DataFolder, site));
	}

	[Fact]
	public void StyleGuideDefinedAtTheImportIsSavedAndOfferedAfterARestart()
	{
		Session session = new Session();
		// a second definition under the same name replaces the first once its warning is confirmed with OK
		session.Run(Lines("ImportPointsWorkflow", DefineGuide("SemiGuide", 1, "csv", "Point"), DefineGuide("SemiGuide", 2, "txt", "Point", "Easting", "Northing"), "ok", "cancel", "quit"));
		// The length is recorded here so the assertion below searches only the output of the
		// second start, not the first run's panels.
		int firstStart = session.Output.Length;
		session.Run("ImportPointsWorkflow", "cancel", "quit");

		Assert.Contains("3. SemiGuide", session.Output.Substring(firstStart));
		StyleGuideManager manager = new StyleGuideManager(Brimeto.Notelib.Units.CoordinateOrders.NorthingEasting);
		StyleGuideErrors error;
		// Only one guide is stored, and it carries the second definition's semicolon, "txt" and
		// three columns, so the "ok" replaced the first definition rather than adding to it.
		Assert.True(manager.LoadStyleGuidesFromFile(Path.Combine(session.DataFolder, Constants.STYLEGUIDEFILENAME), out error));
		StyleGuide guide = manager.StyleGuides.Single();
		Assert.Equal(StyleGuideFileSeparators.Semicolon, guide.Separator);
		Assert.Equal("txt", guide.FileExtension);
		// Sorting by ColumnIndex checks the column order regardless of the order the items were
		// stored in.
		Assert.Equal(new[] { StyleGuideDataTypes.Point, StyleGuideDataTypes.Easting, StyleGuideDataTypes.Northing }, guide.Items.OrderBy(i => i.ColumnIndex).Select(i => i.Type).ToArray());
	}

	[Fact]
	public void CommaAndSemicolonFilesImportIntoTheControlFileAndADuplicateNameIsRenamed()
	{
		Session session = new Session();
		string comma = Path.Combine(session.DataFolder, "a.csv"), semicolon = Path.Combine(session.DataFolder, "b.txt");
		string control = Path.Combine(session.DataFolder, "S1", "Control.cl2");
		session.Run(() =>
			{
				Site(session, "S1");
				// The control file already holds P2, so the P2 row of a.csv clashes with it, and
				// the "yes" in the script answers that clash.
				session.WriteFile("S1/Control.cl2", "P2,0,0,OLD,,0");
				JobDatabaseTests.LoadControlPoints(control);
				session.WriteFile("a.csv", "P1,1000.5,2000.25,10.5,BM", "P2,1010,2010,11,CP");
				session.WriteFile("b.txt", "Q1;3000;4000;20;TOP", "Q2;3010;4010;21;");
			},
			Lines("ImportPointsWorkflow", DefineGuide("CommaGuide", 1, "csv", "Point", "Northing", "Easting", "Elevation", "PointDescription"),
				"3 " + comma, "", "yes", "ok",
				"ImportPointsWorkflow", DefineGuide("SemiGuide", 2, "txt", "Point", "Easting", "Northing", "Elevation", "PointDescription"),
				"3 " + semicolon, "", "ok", "quit"));

		// Splitting on the message gives exactly two parts only when it appears once, so the
		// duplicate is reported once and not for every row.
		Assert.Equal(2, session.Output.Split(new[] { "message: Err_DuplicatePointsFormat(1)" }, System.StringSplitOptions.None).Length);
		// CommaGuide reads column 2 as northing and column 3 as easting. In these assertions
		// NLLocation takes easting, northing, elevation, so "1000.5,2000.25" gives (2000.25,
		// 1000.5).
		Assert.Equal(new NLLocation(2000.25, 1000.5, 10.5), Db.GetPointByName("P1").Location);
		Assert.Equal("BM", Db.GetPointByName("P1")[PointAttributes.Description]);
		// The existing P2 keeps its old location, and the incoming row is stored under the R1
		// prefix instead.
		Assert.Equal(new NLLocation(0, 0, 0), Db.GetPointByName("P2").Location);
		Assert.Equal(new NLLocation(2010, 1010, 11), Db.GetPointByName("R1P2").Location);
		Assert.Equal(new NLLocation(3000, 4000, 20), Db.GetPointByName("Q1").Location);
		Assert.Equal(new NLLocation(3010, 4010, 21), Db.GetPointByName("Q2").Location);
		string[] file = File.ReadAllLines(control);
		// Each control line is name, northing, easting, code, an empty field and elevation. For
		// example, SemiGuide reads "Q1;3000;4000" as easting 3000 and northing 4000, which is
		// written as "Q1,4000,3000,TOP,,20".
		Assert.Contains("R1P2,1010,2010,CP,,11", file);
		Assert.Contains("Q1,4000,3000,TOP,,20", file);
	}

	[Fact]
	public void ADuplicateRenamedWithYesLeavesTheEarlierControlPointsInTheSitesFileAfterARestart()
	{
		Session session = new Session();
		string control = SiteJobTests.ControlFile(session), map = SiteJobTests.SiteMap(session);
		string first = session.WriteFile("a.txt", "NP1;1100;2100;55", "NP2;1110;2110;56"), moved = session.WriteFile("b.txt", "NP1;1300;2300;70");
		session.Open(SiteJobTests.CreateAll(control, map).Concat(new[] { "ImportPointsWorkflow", "3 " + first, "", "ok", "quit" }).ToArray());
		// In the second opening, NP1 from b.txt clashes with the NP1 imported in the first
		// opening, and "yes" stores it renamed.
		session.Open("no", "ImportPointsWorkflow", "3 " + moved, "", "yes", "ok", "quit");

		// The first opening's NP1 and NP2 are unchanged, and the clashing row is added as R1NP1
		// with its own values.
		Assert.Equal(new[] { "NP1,1100,2100,,,55", "NP2,1110,2110,,,56", "R1NP1,1300,2300,,,70" },
			File.ReadAllLines(Path.Combine(session.DataFolder, "Bridge", "SetManager.sm2")));
	}

	[Fact]
	public void StakeoutPointsGoIntoTheDesignsStakeoutFile()
	{
		Session session = new Session();
		string file = Path.Combine(session.DataFolder, "stake.txt");
		session.Run(() =>
			{
				// The site and design are created and then selected as current, so the import has
				// a design to write its stakeout file into.
				SCS900Project.GetProject(AllSiteSettings.ProjectPath).CreateSite("S1");
				SCS900Project.GetProject(AllSiteSettings.ProjectPath).CreateDesign("S1", "D1");
				OpenWOWorkflowArgs.SelectedSite.SetValue("S1");
				OpenWOWorkflowArgs.SelectedDesign.SetValue("D1");
				session.WriteFile("stake.txt", "S1;100;200;5", "S2;110;210;6");
			},
			"ImportPointsWorkflow", "1 2", "3 " + file, "", "ok", "quit");

		string stakeout = Path.Combine(SCS900Project.GetProject(session.DataFolder).GetDesignPath("S1", "D1"), StrConst.SCS900Settings_StakeFile);
		// Each row keeps its two coordinates in file order, followed by two empty fields for the
		// missing code and the elevation.
		Assert.Equal(new[] { "S1,100,200,,,5", "S2,110,210,,,6" }, File.ReadAllLines(stakeout));
		Assert.True(Db.GetPointByName("S2").IsStakeoutPoint());
	}

	[Fact]
	public void StakeoutPointsWithNoDesignGoIntoTheDesignMadeAtTheImportAndComeBackAtTheNextOpening()
	{
		Session session = new Session();
		Directory.CreateDirectory(session.DataFolder);
		string file = session.WriteFile("stake.txt", "S1;100;200;5", "S2;110;210;6"), map = SiteJobTests.SiteMap(session);
		session.Open("1 Pier", "", "", "", "", "1 P1", "", "", "1 Value_NoDesignNeeded", "",
			"ImportPointsWorkflow", "1 2", "3 " + file, "", "1 D2", "3 " + map, "", "ok", "quit");

		// The design named at the import appears as the new design's name entry, since no design
		// existed for the site.
		Assert.Contains("[1] edit Lbl_NewDesignName1: D2", session.Output);
		string stakeout = Path.Combine(SCS900Project.GetProject(session.DataFolder).GetDesignPath("Pier", "D2"), StrConst.SCS900Settings_StakeFile);
		Assert.Equal(new[] { "S1,100,200,,,5", "S2,110,210,,,6" }, File.ReadAllLines(stakeout));
		// Clearing the database means the stakeout point found below must be reloaded by the next
		// opening from the design's stakeout file.
		SCS900ShapeObjectDB.Instance.RemoveAllDocuments();
		session.Open("no", "quit");
		Assert.True(Db.GetPointByName("S2").IsStakeoutPoint());
	}

	[Fact]
	public void StyleGuideChosenInTheDefinitionFillsItAndIsSavedUnderTheNewName()
	{
		Session session = new Session();
		session.Run(() =>
			{
				StyleGuideManager manager = new StyleGuideManager(Brimeto.Notelib.Units.CoordinateOrders.NorthingEasting);
				StyleGuideCreationErrorInfo info;
				StyleGuideErrors error;
				// The guide is saved to the project before the panel runs, so the definition panel
				// can offer it by name ("2 Tabbed"). The script then saves the filled definition
				// as "Copy".
				manager.CreateStyleGuide(new StyleGuideSettings { Name = "Tabbed", FileExtension = "tsv", Separator = StyleGuideFileSeparators.Tab, IsSuffixEnabled = true },
					new List<StyleGuideItem> { new StyleGuideItem(StyleGuideDataTypes.Point, 1, "", ""), new StyleGuideItem(StyleGuideDataTypes.Elevation, 2, "", "m") }, out info);
				Assert.True(manager.SaveStyleGuidesToFile(AllSiteSettings.ProjectPath, Constants.STYLEGUIDEFILENAME, out error));
			},
			"ImportPointsWorkflow", "2 1", "2", "2 Tabbed", "", "1 Copy", "", "cancel", "quit");

		StyleGuideManager saved = new StyleGuideManager(Brimeto.Notelib.Units.CoordinateOrders.NorthingEasting);
		StyleGuideErrors loadError;
		Assert.True(saved.LoadStyleGuidesFromFile(Path.Combine(session.DataFolder, Constants.STYLEGUIDEFILENAME), out loadError));
		// The file may hold both Tabbed and Copy, so Copy is picked by name.
		StyleGuide copy = saved.StyleGuides.Single(g => g.Name == "Copy");
		Assert.Equal(StyleGuideFileSeparators.Tab, copy.Separator);
		Assert.Equal("tsv", copy.FileExtension);
		Assert.True(copy.IsSuffixEnabled);
		// The suffix and the column index of the chosen guide's elevation item carry over into the
		// copy.
		Assert.Equal("m", copy.GetItem(StyleGuideDataTypes.Elevation).Suffix);
		Assert.Equal(2, copy.GetItem(StyleGuideDataTypes.Elevation).ColumnIndex);
	}

	[Fact]
	public void MissingFileGivesItsErrorAndARowWithAMissingValueItsWarning()
	{
		Session session = new Session();
		string file = Path.Combine(session.DataFolder, "p.txt");
		session.Run(() => session.WriteFile("p.txt", "P1;100;200;5", "P2;110;;6", "P3;120;220;7"),
			"ImportPointsWorkflow", "3 " + file + ".gone", "", "ok", "3 " + file, "", "yes", "ok", "quit");

		Assert.Contains("message: Err_FileDoesNotExist", session.Output);
		Assert.Contains("message: Warn_ColumnXFormatErrorFormat(Easting, 2)", session.Output);
		// Only two of the three rows are processed, because P2 is left out for its empty easting.
		Assert.Contains("message: Info_XImportPointsProcessedFormat(2)", session.Output);
		Assert.Null(Db.GetPointByName("P2"));
		Assert.Equal(new NLLocation(220, 120, 7), Db.GetPointByName("P3").Location);
	}

	[Fact]
	public void PointsOfAFeetSiteAreReadInFeet()
	{
		Session session = new Session();
		string file = Path.Combine(session.DataFolder, "p.txt");
		session.Run(() =>
			{
				// Setting the survey unit to international feet before the file is written makes
				// the import convert the values to metres.
				OpenWOWorkflowArgs.SurveyUnit.SetIntValue((int)Brimeto.Notelib.Units.SurveyUnits.InternationalFeet);
				session.WriteFile("p.txt", "P1;1000;2000;10");
			},
			"ImportPointsWorkflow", "3 " + file, "", "ok", "quit");

		NLLocation location = Db.GetPointByName("P1").Location;
		// With 1 ft = 0.3048 m, easting 2000 becomes 609.6, northing 1000 becomes 304.8 and
		// elevation 10 becomes 3.048. The precision of 6 decimals absorbs floating-point error.
		Assert.Equal(609.6, location.x, 6);
		Assert.Equal(304.8, location.y, 6);
		Assert.Equal(3.048, location.z, 6);
	}
}

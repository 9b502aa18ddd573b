/*
 * Calls the style-guide and point import/export library directly in a folder of its own, then runs
 * the import command, the definition panel and the Elteza and Earthworks file types through a
 * Session. One static importer serves every test. Guide builds a five-column guide whose northing
 * prefix and elevation suffix take effect only when enabled. Import asserts that a file was
 * accepted and returns its rows and warnings, while ImportError asserts a refusal and returns its
 * error code. Tests that go through a Session read its Output for the messages each error or
 * warning shows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.DataModel.PointImportExport;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Xunit;

/// <summary>The rules of the style-guide library, of the commands that read it, and of the Elteza and Earthworks files.</summary>
public class PointImportRulesTests
{
	/// <summary>
	/// The importer is built once per type with UTF-8 and the program's northing, easting and
	/// elevation formatters, and it is shared by every test.
	/// </summary>
	private static readonly PointImporterExporter Importer = new PointImporterExporter(Encoding.UTF8,
		Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.NorthingCoordinate),
		Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.EastingCoordinate),
		Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ElevationCoordinate));

	/// <summary>
	/// The "N" format gives 32 hex digits without hyphens. xUnit constructs a new instance for each
	/// test, so each test gets its own folder.
	/// </summary>
	private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "dm-rules-" + System.Guid.NewGuid().ToString("N"));

	public PointImportRulesTests()
	{
		Directory.CreateDirectory(m_Folder);
	}

	/// <summary>
	/// Returns the full path, which is what the import and export calls take.
	/// </summary>
	private string WriteFile(string name, params string[] lines)
	{
		string path = Path.Combine(m_Folder, name);
		File.WriteAllLines(path, lines);
		return path;
	}

	/// <summary>Point, northing, easting, elevation and code in columns 1 to 5 (the code's prefix and suffix given).</summary>
	private static StyleGuide Guide(StyleGuideFileSeparators separator, string extension = "csv", bool prefix = false, bool suffix = false, string name = "G")
	{
		// The "N=" prefix on northing and the "m" suffix on elevation are only written and
		// required when the prefix or suffix flag is set. For example, with suffix: true an
		// elevation must be written "3m".
		return new StyleGuide(new StyleGuideSettings { Name = name, FileExtension = extension, Separator = separator, IsPrefixEnabled = prefix, IsSuffixEnabled = suffix },
			new List<StyleGuideItem>
			{
				new StyleGuideItem(StyleGuideDataTypes.Point, 1, "", ""),
				new StyleGuideItem(StyleGuideDataTypes.Northing, 2, "N=", ""),
				new StyleGuideItem(StyleGuideDataTypes.Easting, 3, "", ""),
				new StyleGuideItem(StyleGuideDataTypes.Elevation, 4, "", "m"),
				new StyleGuideItem(StyleGuideDataTypes.PointDescription, 5, "", "")
			});
	}

	/// <summary>
	/// ImportFile returns true even when every row is left out with warnings, so callers check
	/// error.Warnings as well as the rows.
	/// </summary>
	private static List<CsvLineEntry> Import(string path, StyleGuide guide, bool neRequired, out PointImportErrorInfo error)
	{
		List<CsvLineEntry> entries;
		Assert.True(Importer.ImportFile(path, guide, neRequired, out entries, out error));
		return entries;
	}

	private static PointImportErrors ImportError(string path, StyleGuide guide, bool neRequired)
	{
		List<CsvLineEntry> entries;
		PointImportErrorInfo error;
		// On a refused import the error info carries the reason as error.Error.
		Assert.False(Importer.ImportFile(path, guide, neRequired, out entries, out error));
		return error.Error;
	}

	[Fact]
	public void EachSeparatorSplitsItsColumnsAndAnotherLeavesTheRowsOut()
	{
		PointImportErrorInfo error;
		string[] separators = { ",", ";", "\t" };
		for (int i = 0; i < separators.Length; i++)
		{
			string path = WriteFile("p" + i + ".csv", string.Join(separators[i], "P1", "100.5", "200.25", "3", "BM"));
			// The index is cast to the separator enum, so the array order must match the enum
			// values 0, 1 and 2 for Comma, Semicolon and Tab.
			CsvLineEntry entry = Import(path, Guide((StyleGuideFileSeparators)i), false, out error).Single();
			Assert.Null(error);
			Assert.Equal("P1", entry.PointName);
			Assert.Equal("BM", entry.PointCode);
			Assert.Equal(new NLLocation(200.25, 100.5, 3), entry.Location);
		}

		// With a comma guide, each semicolon row is one unsplit column. Each such row is left out
		// with a warning, while the file itself raises no error.
		List<CsvLineEntry> none = Import(WriteFile("semi.csv", "P1;1;2;3;A", "P2;1;2;3;B"), Guide(StyleGuideFileSeparators.Comma), false, out error);
		Assert.Empty(none);
		Assert.Equal(PointImportErrors.None, error.Error);
		// Row numbers start at 1.
		Assert.Equal(new[] { 1, 2 }, error.Warnings.Select(w => w.RowNumber).ToArray());
	}

	[Fact]
	public void CommaSeparatorIsRefusedWhereTheDecimalSeparatorIsAComma()
	{
		// The de-DE culture uses a comma as the decimal separator, so a comma column separator
		// would be ambiguous there.
		Session.InCulture("de-DE", () =>
		{
			string path = WriteFile("p.csv", "P1,1,2,3,A");
			Assert.Equal(PointImportErrors.InvalidSeparator, ImportError(path, Guide(StyleGuideFileSeparators.Comma), false));
			PointExportErrors exportError;
			// Export refuses the comma separator too, with its own InvalidSeparator code.
			Assert.False(Importer.ExportFile(Path.Combine(m_Folder, "out"), Guide(StyleGuideFileSeparators.Comma), new List<IGCPoint>(), out exportError));
			Assert.Equal(PointExportErrors.InvalidSeparator, exportError);

			// the program's own style guide reads the comma file with semicolons instead
			StyleGuide comma = Guide(StyleGuideFileSeparators.Comma, name: StyleGuideSchemaHelper.STYLE_GUIDE_NAME);
			PointImportErrorInfo error;
			Assert.Equal("P1", Import(WriteFile("q.csv", "P1;1;2;3;A"), comma, false, out error).Single().PointName);
			// and writes with semicolons what it reads so
			Assert.True(Importer.ExportFile(Path.Combine(m_Folder, "back"), comma, new List<IGCPoint> { new ControlShapePoint(null, new NLLocation(2000.25, 1000.5, 10.5), "P2", "BM") }, out exportError));
			Assert.Equal(new NLLocation(2000.25, 1000.5, 10.5), Import(Path.Combine(m_Folder, "back.csv"), comma, false, out error).Single().Location);
		});
	}

	[Fact]
	public void PrefixAndSuffixAreWrittenAndMustBeThereToBeRead()
	{
		StyleGuide guide = Guide(StyleGuideFileSeparators.Comma, prefix: true, suffix: true);
		PointExportErrors exportError;
		List<IGCPoint> points = new List<IGCPoint> { new ControlShapePoint(null, new NLLocation(2000.25, 1000.5, 10.5), "P1", "BM") };
		Assert.True(Importer.ExportFile(Path.Combine(m_Folder, "out"), guide, points, out exportError));
		string[] written = File.ReadAllLines(Path.Combine(m_Folder, "out.csv"));
		// A header of data-type names comes first. In the data row the prefix is put before the
		// northing and the suffix after the elevation.
		Assert.Equal(new[] { "Point,Northing,Easting,Elevation,PointDescription", "P1,N=1000.5,2000.25,10.5m,BM" }, written);

		PointImportErrorInfo error;
		// Only the data row is reused, so row 1 here is P1 and not the header.
		string path = WriteFile("p.csv", written[1], "P2,1010,2010,11m,", "P3,N=1020,2020,12,");
		CsvLineEntry entry = Import(path, guide, false, out error).Single();
		Assert.Equal(new NLLocation(2000.25, 1000.5, 10.5), entry.Location);
		// Row 2 has "11m" but lacks "N=", which gives PrefixOrSuffixParseError on Northing. Row 3
		// has "N=" but "12" lacks "m", which gives PrefixMissingFromDefinition on Elevation. Both
		// rows are left out.
		Assert.Equal(new[] { PointImportWarnings.PrefixOrSuffixParseError, PointImportWarnings.PrefixMissingFromDefinition }, error.Warnings.Select(w => w.Warning).ToArray());
		Assert.Equal(new[] { 2, 3 }, error.Warnings.Select(w => w.RowNumber).ToArray());
		Assert.Equal(new[] { StyleGuideDataTypes.Northing, StyleGuideDataTypes.Elevation }, error.Warnings.Select(w => w.Type).ToArray());
	}

	[Fact]
	public void ImportErrorsNameWhatIsMissing()
	{
		string path = WriteFile("p.csv", "P1,1,2,3,A");
		StyleGuideSettings settings = new StyleGuideSettings { Name = "G", FileExtension = "csv" };
		StyleGuide noPoint = new StyleGuide(settings, new List<StyleGuideItem> { new StyleGuideItem(StyleGuideDataTypes.Northing, 2, "", "") });
		StyleGuide pointAndNorthing = new StyleGuide(settings, new List<StyleGuideItem> { new StyleGuideItem(StyleGuideDataTypes.Point, 1, "", ""), new StyleGuideItem(StyleGuideDataTypes.Northing, 2, "", "") });
		// A PointId column alone meets the point requirement, as the import below shows by reading
		// P1.
		StyleGuide pointOnly = new StyleGuide(settings, new List<StyleGuideItem> { new StyleGuideItem(StyleGuideDataTypes.PointId, 1, "", "") });

		Assert.Equal(PointImportErrors.FileNotFound, ImportError(path + ".gone", Guide(StyleGuideFileSeparators.Comma), false));
		Assert.Equal(PointImportErrors.InvalidStyleGuide, ImportError(path, null, false));
		Assert.Equal(PointImportErrors.MissingPoint, ImportError(path, noPoint, false));
		Assert.Equal(PointImportErrors.MissingEasting, ImportError(path, pointAndNorthing, false));
		// With neRequired set, a guide without a northing column is refused. Without it, the same
		// guide reads the file.
		Assert.Equal(PointImportErrors.MissingNorthing, ImportError(path, pointOnly, true));
		PointImportErrorInfo error;
		Assert.Equal("P1", Import(path, pointOnly, false, out error).Single().PointName);

		// a file that may not be written (here a folder) is the export's write error
		Directory.CreateDirectory(Path.Combine(m_Folder, "dir.csv"));
		PointExportErrors exportError;
		Assert.False(Importer.ExportFile(Path.Combine(m_Folder, "dir"), Guide(StyleGuideFileSeparators.Comma), new List<IGCPoint>(), out exportError));
		Assert.Equal(PointExportErrors.ErrorFileWrite, exportError);
	}

	[Fact]
	public void ImportWarningsNameTheRowAndColumnAndARepeatedRowIsReadOnce()
	{
		// Row 2 repeats row 1. Row 3 has an empty easting, row 4 has only three columns, row 5 has
		// a non-numeric northing, and row 6 has neither northing nor easting.
		string path = WriteFile("p.txt", "P1,1,2,3m,A", "P1,1,2,3m,A", "P2,1,,3m,B", "P3,1,2", "P4,x,2,3m,C", "P5,,,4m,D");
		PointImportErrorInfo error;
		List<CsvLineEntry> read = Import(path, Guide(StyleGuideFileSeparators.Comma, suffix: true), false, out error);
		Assert.Equal(new[] { "P1", "P5" }, read.Select(e => e.PointName).ToArray());
		// The .txt file does not match the guide's csv extension, which is reported first with row
		// -1 as a file-level warning. The repeated row 2 gives no warning at all.
		Assert.Equal(new[] { -1, 3, 4, 5 }, error.Warnings.Select(w => w.RowNumber).ToArray());
		Assert.Equal(new[] { PointImportWarnings.ExtensionMismatch, PointImportWarnings.ValueMissing, PointImportWarnings.ValueMissing, PointImportWarnings.ValueFormatParseError },
			error.Warnings.Select(w => w.Warning).ToArray());
		// Row 3's warning names Easting, the empty column.
		Assert.Equal(StyleGuideDataTypes.Easting, error.Warnings[1].Type);

		// With neRequired set, P5 is also refused, and its row 6 becomes the last ValueMissing
		// warning.
		Assert.Equal("P1", Import(path, Guide(StyleGuideFileSeparators.Comma, suffix: true), true, out error).Single().PointName);
		Assert.Equal(PointImportWarnings.ValueMissing, error.Warnings.Last().Warning);
		Assert.Equal(6, error.Warnings.Last().RowNumber);
	}

	[Fact]
	public void StyleGuideManagerRefusesBadGuidesAndKeepsTheOthersInItsFile()
	{
		StyleGuideManager manager = new StyleGuideManager(CoordinateOrders.EastingNorthing);
		List<StyleGuideItem> items = new List<StyleGuideItem> { new StyleGuideItem(StyleGuideDataTypes.Point, 1, "", "") };
		StyleGuideCreationErrorInfo info;
		Assert.Null(manager.CreateStyleGuide(new StyleGuideSettings { Name = "", FileExtension = "csv" }, items, out info));
		Assert.Equal(StyleGuideCreationErrors.NameEmpty, info.Error);
		Assert.Null(manager.CreateStyleGuide(new StyleGuideSettings { Name = "G", FileExtension = "" }, items, out info));
		Assert.Equal(StyleGuideCreationErrors.ExtensionEmpty, info.Error);
		// ErrorParam holds the offending character of a name in an invalid format.
		Assert.Null(manager.CreateStyleGuide(new StyleGuideSettings { Name = "a/b", FileExtension = "csv" }, items, out info));
		Assert.Equal(StyleGuideCreationErrors.InvalidNameFormat, info.Error);
		Assert.Equal("/", info.ErrorParam);
		Assert.Null(manager.CreateStyleGuide(new StyleGuideSettings { Name = "G", FileExtension = "csv" },
			new List<StyleGuideItem> { items[0], new StyleGuideItem(StyleGuideDataTypes.Northing, 1, "", "") }, out info));
		Assert.Equal(StyleGuideCreationErrors.DuplicateColumnIndex, info.Error);
		Assert.NotNull(manager.CreateStyleGuide(new StyleGuideSettings { Name = "G", FileExtension = "csv" }, items, out info));
		Assert.Equal(StyleGuideCreationErrors.None, info.Error);

		StyleGuideErrors error;
		// Saving into a folder that does not exist fails rather than creating it.
		Assert.False(manager.SaveStyleGuidesToFile(Path.Combine(m_Folder, "gone"), "guides.json", out error));
		Assert.Equal(StyleGuideErrors.DirectoryNotFound, error);
		Assert.True(manager.SaveStyleGuidesToFile(m_Folder, "guides.json", out error));
		StyleGuideManager loaded = new StyleGuideManager(CoordinateOrders.EastingNorthing);
		Assert.True(loaded.LoadStyleGuidesFromFile(Path.Combine(m_Folder, "guides.json"), out error));
		// A load that fails to parse reports ParseFormatError and leaves the guides already loaded
		// in place, as the next assertion shows.
		Assert.False(loaded.LoadStyleGuidesFromFile(WriteFile("bad.json", "{ not json"), out error));
		Assert.Equal(StyleGuideErrors.ParseFormatError, error);
		Assert.Equal("G", loaded.StyleGuides.Single().Name);
		// With an EastingNorthing order, the default guide puts easting in column 2.
		Assert.Equal(StyleGuideDataTypes.Easting, loaded.SCS900DefaultStyleGuide.Items.Single(i => i.ColumnIndex == 2).Type);
		Assert.Equal(16, loaded.SupportedStyleGuideDataTypes.Count());
	}

	[Fact]
	public void StyleGuideDefinitionShowsTheReasonAGuideIsRefused()
	{
		// The script tries an empty entry, then a second row with an index that clashes and then a
		// non-numeric one, and finally cancels. These entries aim at the three refusal messages
		// asserted below, and cancelling leaves no guide file.
		Session session = new Session().Run("ImportPointsWorkflow", "2 1", "4 csv", "", "1 G", "10 Point", "9", "14 Northing", "15 1", "", "15 x", "", "cancel", "quit");

		Assert.Contains("Error: Err_ValueCannotBeEmpty", session.Output);
		Assert.Contains("Error: Error_DuplicateColumnIndex", session.Output);
		Assert.Contains("Error: Err_InvalidNumber", session.Output);
		Assert.False(File.Exists(Path.Combine(session.DataFolder, Constants.STYLEGUIDEFILENAME)));
	}

	/// <summary>
	/// A minimal panel task with fresh workflow arguments, which lets ImportPointsCommand be built
	/// and run outside a workflow.
	/// </summary>
	private class CommandTask : WorkflowPanelTask
	{
		public CommandTask() : base(new BaseWorkflowArgs())
		{
		}
	}

	[Fact]
	public void ImportPointsCommandShowsTheMessageOfEachImportErrorAndWarning()
	{
		Session session = new Session();
		// One answer is given for each message box, in order: five "ok" answers and a final "yes"
		// that lets the last import go on past its row warning.
		session.Start(new[] { "ok", "ok", "ok", "ok", "ok", "yes" });
		string path = WriteFile("p.txt", "P1,1,2,3m,A", "P2,1,,3m,B");
		StyleGuide northingOnly = new StyleGuide(new StyleGuideSettings { Name = "G", FileExtension = "csv" }, new List<StyleGuideItem> { new StyleGuideItem(StyleGuideDataTypes.Northing, 2, "", "") });
		StyleGuide pointAndNorthing = new StyleGuide(new StyleGuideSettings { Name = "G", FileExtension = "csv" },
			new List<StyleGuideItem> { new StyleGuideItem(StyleGuideDataTypes.Point, 1, "", ""), new StyleGuideItem(StyleGuideDataTypes.Northing, 2, "", "") });

		// A null guide, a missing file, a guide without a point column and a guide without an
		// easting column each make Run return false after showing one message.
		Assert.False(new ImportPointsCommand(new CommandTask(), path, null, false).Run());
		Assert.False(new ImportPointsCommand(new CommandTask(), path + ".gone", northingOnly, false).Run());
		Assert.False(new ImportPointsCommand(new CommandTask(), path, northingOnly, false).Run());
		Assert.False(new ImportPointsCommand(new CommandTask(), path, pointAndNorthing, false).Run());
		ImportPointsCommand command = new ImportPointsCommand(new CommandTask(), path, Guide(StyleGuideFileSeparators.Comma, suffix: true), false);
		Assert.True(command.Run());

		// The six messages appear in the order the commands ran, and the last two both come from
		// the successful import.
		string[] messages = session.Output.Split('\n').Where(l => l.StartsWith("message: ")).ToArray();
		Assert.Equal(new[] { "message: Error_StyleGuideEmpty", "message: Err_FileDoesNotExist", "message: Error_StyleGuideImportColumnMissing",
			"message: Error_StyleGuideImportColumnMissing", "message: Warn_StyleGuideMisMatchExtension", "message: Warn_ColumnXFormatErrorFormat(Easting, 2)" }, messages);
		// The row with the empty easting is left out, so only P1 is read.
		Assert.Equal("P1", command.lines.Single().PointName);
	}

	[Fact]
	public void EltezaFileRoundTripsAndGoesIntoANewSiteWithoutItsInvalidNamesButNeedsAStick()
	{
		Session session = new Session();
		session.Start(new[] { "ok" });
		// A "DFIX " prefix on the name marks a fixed point, an "S " prefix a measured one, and no
		// prefix a design point. The third field holds the northing.
		string[] lines = { "DFIX A;100.5;200.25;3;fix", "S B;101;201;4;meas", "C;102;202;;" };
		// The "Name" header line is skipped on load and not written back, as the comparison after
		// saving shows.
		string path = WriteFile("job.csv", new[] { "Name" }.Concat(lines).ToArray());
		EltezaCsvFile file = new EltezaCsvFile();
		file.LoadFromFile(path);
		Assert.Equal(new[] { EltezaCsvFile.PointTypes.Fixed, EltezaCsvFile.PointTypes.Measured, EltezaCsvFile.PointTypes.Design }, file.Rows.Select(r => r.PointType).ToArray());
		Assert.Equal(200.25, file.Rows[0].Northing);
		// An empty elevation field loads as null.
		Assert.Null(file.Rows[2].Elev);
		file.SaveToFile(Path.Combine(m_Folder, "saved.csv"));
		Assert.Equal(lines, File.ReadAllLines(Path.Combine(m_Folder, "saved.csv")));

		// With no stick found, the lookup throws DirectoryNotFoundException.
		Assert.Throws<DirectoryNotFoundException>(() => EltezaDocumentManager.Instance.GetJobPathOnUSBStick());
		string site = Path.Combine(m_Folder, "site");
		Directory.CreateDirectory(site);
		// "P1;10;20;1" is written to the new site as "P1,20,10,,,1", with the two coordinates
		// swapped. The over-long name is reported with its name and the number 15, and its row is
		// left out.
		EltezaDocumentManager.Instance.ConvertAndCopyCsvToNewSite(site, WriteFile("e.csv", "P1;10;20;1", "ThisNameIsTooLong;11;21;2"), WorkflowManager.Instance.UIFactory, CoordinateOrders.EN);
		Assert.Contains("message: Err_InvalidPtNameFromEltezaFormat(ThisNameIsTooLong, 15)", session.Output);
		// Exactly one file is created in the site folder.
		Assert.Equal(new[] { "P1,20,10,,,1" }, File.ReadAllLines(Directory.GetFiles(site).Single()));
	}

	[Fact]
	public void EarthworksPntFileIsTabSeparatedUtf16InItsOwnOrder()
	{
		EarthworksPntFile file = new EarthworksPntFile();
		file.Rows.Add(new EarthworksPntFile.PntRowData { Easting = "200.5", Northing = "100.25", Up = "3", ID = "P1", Codes = "a b" });
		string path = Path.Combine(m_Folder, "c.pnt");
		file.SaveToFile(path);

		// The bytes FF FE are the UTF-16 little-endian byte order mark, which matches
		// Encoding.Unicode used to read the file back.
		Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(path).Take(2).ToArray());
		// Fields are written tab-separated in easting, northing, up, ID, codes order, and the
		// space inside the codes is kept.
		Assert.Equal(new[] { "200.5\t100.25\t3\tP1\ta b" }, File.ReadAllLines(path, Encoding.Unicode));
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using SVxConverter.NFF.TTM;
using Xunit;

/// <summary>
/// The export to machine control from the start: the measured surface, the design, the
/// calibration and the measured linework on the memory card for the CB430/CD700, CB450/CB460 and
/// Earthworks; then the rules the export rests on.
/// </summary>
public class MachineExportJobTests
{
	/// <summary>
	/// The site S1 with the work order W1, its control points (Control.csv), the design Pad (its TTM), a
	/// breakline in the job and a geoid in the geodata folder (GEOSPATIAL beside the project folder);
	/// opened, its coordinate system chosen (Gauss-Krueger 3, which calibrates it and writes S1.dc) unless
	/// not asked for, the pad's five points measured, then the lines given. The card is Card/Brimeto.
	/// </summary>
	internal static Session Export(bool coordinateSystem, params string[] lines)
	{
		Session session = CoordinateSystemJobTests.NewSession();
		session.RemovableFolder = Path.Combine(session.DataFolder, "Card", "Brimeto");
		Directory.CreateDirectory(session.RemovableFolder);
		session.Open(() =>
			{
				CoordinateSystemJobTests.MakeSite("S1");
				string site = CoordinateSystemJobTests.SitePath(session, "S1");
				IGCJobDocument job = GCDocumentManager.Instance.CreateJobDocument();
				Assert.True(job.OpenDocument(Path.Combine(site, "W1W1"), false));
				Assert.True(SCS900ShapeObjectDB.Instance.AddDocument(job, WorkflowManager.Instance.UIFactory));
				SaveBreakline(Surfaces.At(5, 5, Surfaces.Plane(5, 5)), Surfaces.At(20, 10, Surfaces.Plane(20, 10)), Surfaces.At(35, 25, Surfaces.Plane(35, 25)));
				SCS900ShapeObjectDB.Instance.RemoveAllDocuments();
				File.WriteAllLines(Path.Combine(site, "Control.csv"), new[] { "C1,2010,5010,BM,,100.5", "C2,2020.25,5030.5,,,101.25" });
				Directory.CreateDirectory(Path.Combine(site, "Pad"));
				File.Copy(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane), Path.Combine(site, "Pad", "Pad.ttm"));
				Directory.CreateDirectory(Path.Combine(session.DataFolder, "GEOSPATIAL", "Geoids"));
				File.WriteAllText(Path.Combine(session.DataFolder, "GEOSPATIAL", "Geoids", "EGM96.ggf"), "geoid");
			},
			new[] { "1 S1", "", "1 W1", "", "" }.Concat(coordinateSystem ? new[] { "SelectFromCsdWorkflow", "1 Germany", "" } : new string[0])
				.Concat(WorkOrder.MeasurePad()).Concat(lines).Concat(new[] { "quit" }).ToArray());
		return session;
	}

	internal static Session Export(params string[] lines)
	{
		return Export(true, lines);
	}

	/// <summary>A breakline of the job through the locations.</summary>
	private static void SaveBreakline(params NLLocation[] locations)
	{
		SCS900ShapeObjectDB db = SCS900ShapeObjectDB.Instance;
		IGCPolyline line = db.CreateJobPolyline();
		List<IGCPoint> points = locations.Select((l, i) => db.CreateJobPoint(l, "B" + i)).ToList();
		for (int i = 1; i < points.Count; i++)
			line.AddSegment(db.CreateLineSegment(line, points[i - 1], points[i], true));
		Assert.True(db.SetPolylineAttributeValue(line, PolylineAttributes.DataGroup, jobDataGroup.SurfaceBreakline));
		Assert.True(db.AddJobPolyline(line));
	}

	internal static string Card(Session session, params string[] path)
	{
		return Path.Combine(new[] { session.RemovableFolder }.Concat(path).ToArray());
	}

	/// <summary>A surface file's triangles, each its three vertices ("x y z") in order.</summary>
	private static IEnumerable<string> Triangles(List<double[]> vertices, IEnumerable<int[]> triangles)
	{
		return triangles.Select(t => string.Join(", ", t.Select(i => string.Join(" ", vertices[i].Select(c => Math.Round(c, 6).ToString(CultureInfo.InvariantCulture)))).OrderBy(v => v))).OrderBy(t => t);
	}

	/// <summary>The triangles of an SVD file (its "vertices" and "triangles" lines).</summary>
	private static IEnumerable<string> SvdTriangles(string path)
	{
		string[] lines = File.ReadAllLines(path);
		int v = Array.FindIndex(lines, l => l.StartsWith("vertices ")), t = Array.FindIndex(lines, l => l.StartsWith("triangles "));
		Func<string, double[]> numbers = l => l.Split(' ').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
		List<double[]> vertices = lines.Skip(v + 1).Take(t - v - 1).Select(numbers).ToList();
		return Triangles(vertices, lines.Skip(t + 1).Take(int.Parse(lines[t].Split(' ')[1])).Select(l => numbers(l).Select(n => (int)n - 1).ToArray()));
	}

	[Fact]
	public void MeasuredSurfaceGoesAsSvdWithItsLineworkForTheCb430AndAsTtmWithDxfForTheCb450WithTheSitesConfiguration()
	{
		Session session = Export("ExportToGCS900Workflow", "3 Surf", "", "2 Item_LetAppFormBoundary", "", "ok",
			"ExportToGCS900Workflow", "2 CB450/CB460", "3 Surf", "5 Item_TtmDxf", "", "2 Item_LetAppFormBoundary", "", "ok");

		Assert.Equal(2, session.Output.Split(new[] { "message: Msg_SuccessToExportToGCS900" }, StringSplitOptions.None).Length - 1);
		// The CB430's design folder: the site's configuration, the surface (SVD) and its linework.
		Assert.Contains("wzZoneName=Gauss-Krueger 3", File.ReadAllLines(Card(session, "Surf", "S1")));
		Assert.Equal(new[] { "polyline 0 1 3", "5005 2005 100.05" }, File.ReadAllLines(Card(session, "Surf", "Surf.tt5~")).SkipWhile(l => !l.StartsWith("polyline")).Take(2));
		// The CB450's, under SUBTS: the configuration, the surface as TTM and the job's lines as DXF.
		Assert.Contains("wzZoneName=Gauss-Krueger 3", File.ReadAllLines(Card(session, "SUBTS", "Surf", "S1")));
		TBrimetoTINModel ttm = TBrimetoTINModel.Create();
		ttm.LoadFromFile(Card(session, "SUBTS", "Surf", "Surf.tt5"), null);
		Assert.Equal(8, ttm.Vertices.Count); // the pad's five points and the breakline's three
		Assert.Equal(Triangles(ttm.Vertices, ttm.Triangles), SvdTriangles(Card(session, "Surf", "Surf.svd")));
		Assert.Contains("VERTEX\n8\n0\n10\n5020\n20\n2010\n", File.ReadAllText(Card(session, "SUBTS", "Surf", "Surf.dxf")).Replace("\r", ""));
		Assert.Contains("(Log_SaveSurfaceToCard, Log_DesignFolder, " + Card(session, "SUBTS", "Surf") + ", )",
			File.ReadAllText(Path.Combine(CoordinateSystemJobTests.SitePath(session, "S1"), "W1", "Output", "W1.txt")));
	}

	[Fact]
	public void EarthworksGetsTheControlPointsAndTheGeoDataThenStopsAtTheCalibrationsHiddenName()
	{
		Session session = Export("ExportToGCS900Workflow", "2 Earthworks", "3 Surf", "", "2 Item_LetAppFormBoundary", "", "ok", "cancel");

		string folder = Card(session, "SURVEYS", "S1");
		using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(folder, "ControlPoints.zip")))
		using (StreamReader reader = new StreamReader(zip.GetEntry("S1_TemplatePts.TTM.PNT").Open(), Encoding.Unicode))
			Assert.Equal("5010\t2010\t100.5\tC1\tBM\n5030.5\t2020.25\t101.25\tC2\t\n", reader.ReadToEnd().Replace("\r", ""));
		// The geodata go to the Projects folder where the card's path reaches "Brimeto".
		Assert.Equal("geoid", File.ReadAllText(Card(session, "Projects", "Geoids", "EGM96.ggf")));
		// The site's DC is copied to a temporary file named with two hidden extensions (empty here): the
		// temporary file itself, so the copy fails.
		Assert.Contains("message: Err_FailCopyFileToCardFormat()", session.Output);
		Assert.False(Directory.Exists(Path.Combine(folder, "gcsurface.dat")));
	}

	[Fact]
	public void CopyDesignTakesTheSitesDesignWithItsConfigurationAndEarthworksNeedsTheWorkOrdersDesign()
	{
		Session session = Export("ExportToGCS900Workflow", "1 Item_CopyDesignForGCS900", "", "ok",
			"ExportToGCS900Workflow", "1 Item_CopyDesignForGCS900", "2 Earthworks", "", "cancel");

		Assert.Contains("[4] combo Lbl_SelectDesign: Pad", session.Output);
		Assert.Equal(File.ReadAllBytes(Path.Combine(CoordinateSystemJobTests.SitePath(session, "S1"), "Pad", "Pad.ttm")), File.ReadAllBytes(Card(session, "Pad", "Pad.tt5")));
		Assert.Contains("wzZoneName=Gauss-Krueger 3", File.ReadAllLines(Card(session, "Pad", "S1")));
		Assert.Contains("message: Msg_SuccessToExportToGCS900", session.Output);
		// Earthworks takes the work order's design: none is open (a TTM design opens as the work
		// order's only with the roading licence).
		Assert.Contains("[4] text: Lbl_NoDesignSelected\nError: Err_NoActiveDesign", session.Output.Replace("\r", ""));
	}

	[Fact]
	public void TheCalibrationIsWrittenAsTheSitesConfigurationAndLogged()
	{
		Session session = Export("ExportToGCS900Workflow", "1 Item_WriteCalibrationToMemoryCard", "", "ok");

		Assert.Contains("message: Msg_SuccessToSaveCFGFile", session.Output);
		Assert.Contains("wzZoneName=Gauss-Krueger 3", File.ReadAllLines(Card(session, "S1")));
		Assert.Contains("(Log_CopyCalibrationToCard, Log_SiteName, S1, )", File.ReadAllText(Path.Combine(CoordinateSystemJobTests.SitePath(session, "S1"), "W1", "Output", "W1.txt")));
	}

	[Fact]
	public void MeasuredLineworkLandsOnTheCardForEarthworksAndForTheCb430WithTheSitesConfiguration()
	{
		// The lines go to "<card>/<name>/<name>" and the hidden name ("/design.3dl" as written), for Earthworks
		// under the hidden surface folder's name ("gcsurface.dat" as written) run on by the name. Earthworks
		// goes first, before the site is calibrated (its DC's copy fails, see above); the CB430 gets the
		// configuration too.
		Session session = Export(false, "ExportToGCS900Workflow", "1 Item_MeasuredLineworkForGSC900", "2 Earthworks", "", "ok",
			"SelectFromCsdWorkflow", "1 Germany", "", "ExportToGCS900Workflow", "1 Item_MeasuredLineworkForGSC900", "", "ok");

		Assert.Contains("[3] edit Lbl_FileName: W1", session.Output);
		Assert.Equal(2, session.Output.Split(new[] { "message: Msg_SuccessLineworkExportToGCS900" }, StringSplitOptions.None).Length - 1);
		string[] breakline = { "polyline 0 1 3", "5005 2005 100.05" }; // the job's breakline, from its first point
		Assert.Equal(breakline, File.ReadAllLines(Card(session, "W1", "W1", "design.3dl")).SkipWhile(l => !l.StartsWith("polyline")).Take(2));
		Assert.Contains("wzZoneName=Gauss-Krueger 3", File.ReadAllLines(Card(session, "W1", "S1")));
		Assert.Equal(breakline, File.ReadAllLines(Card(session, "SURVEYS", "S1", "gcsurface.datW1", "design.3dl")).SkipWhile(l => !l.StartsWith("polyline")).Take(2));
	}

	[Fact]
	public void WithoutACardItAsksForOneAndNoKeepsThePanel()
	{
		Session session = new Session();
		session.Open(() => WorkOrder.CreateSite(), WorkOrder.Open.Concat(new[]
		{
			"ExportToGCS900Workflow", "1 Item_WriteCalibrationToMemoryCard", "", "no", "cancel", "quit"
		}).ToArray());

		string output = session.Output.Replace("\r", "");
		Assert.Contains("yes: Btn_OK, no: Btn_Cancel\nmessage: Msg_ConnectMemoryCard\nbuttons: yes, no\n== Workflow_ExportToGCS900 / Workflow_ExportToGCS900", output);
		Assert.Contains("cancelled", output.Substring(output.LastIndexOf("Msg_ConnectMemoryCard")));
	}
}

/// <summary>The rules the export to machine control rests on.</summary>
public class MachineExportRulesTests
{
	[Fact]
	public void TheDesignNameAndTheFileNameAreAskedForAndChecked()
	{
		Session session = MachineExportJobTests.Export("ExportToGCS900Workflow", "", "3 a/b", "", "1 Item_MeasuredLineworkForGSC900", "3", "", "cancel");

		string output = session.Output;
		Assert.Contains("Error: Msg_EnterDesignName", output);
		Assert.Contains("Error: Err_InvalidCharInFileNameFormat(a/b, /)", output);
		Assert.Contains("Error: Err_NoFileNameSpecified", output);
		Assert.Empty(Directory.GetFileSystemEntries(session.RemovableFolder));
	}

	[Fact]
	public void WithoutACalibrationTheSurfaceAsksFirstAndTheCalibrationIsRefused()
	{
		Session session = MachineExportJobTests.Export(false, "ExportToGCS900Workflow", "1 Item_WriteCalibrationToMemoryCard", "", "ok",
			"1 Item_SaveSurfaceForGCS900", "3 Surf", "", "2 Item_LetAppFormBoundary", "", "cancel", "cancel");

		string output = session.Output.Replace("\r", "");
		Assert.Contains("message: Err_NoCalibrationInExportingGCS", output);
		Assert.Contains("message: Msg_NoCalibrationFileInExportingGCS\nbuttons: ok, cancel", output);
		Assert.Empty(Directory.GetFileSystemEntries(session.RemovableFolder));
	}

	[Fact]
	public void AnExportOverAnEarlierDesignAsksAndCancelKeepsIt()
	{
		// The configuration's question (Msg_OverwriteCFGFile) looks for "<site>.cfg", which the export
		// names with a hidden extension (empty here): it is not asked.
		string[] export = { "ExportToGCS900Workflow", "3 Surf", "", "2 Item_LetAppFormBoundary", "" };
		Session session = MachineExportJobTests.Export(export.Concat(new[] { "ok" }).Concat(export).Concat(new[] { "cancel", "cancel" }).ToArray());

		string output = session.Output.Replace("\r", "");
		Assert.Contains("message: Msg_OverwriteDesignInMemoryCard\nbuttons: ok, cancel\n== Workflow_ExportToGCS900", output);
		Assert.DoesNotContain("Msg_OverwriteCFGFile", output);
		Assert.Single(output.Split(new[] { "Msg_SuccessToExportToGCS900" }, StringSplitOptions.None).Skip(1));
		Assert.True(File.Exists(MachineExportJobTests.Card(session, "Surf", "Surf.svd")));
	}
}

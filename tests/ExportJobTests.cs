using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using SCS900DxfUnmanaged;
using Xunit;

/// <summary>
/// The measured-data export from the start, on the work order W1 with the measured points Gate and
/// Post and the job line Kerb: the CSV, the style guide's point file and the records, the DXF
/// and the DC of the station setups, a file on the memory card; the style-sheet report.
/// </summary>
public class ExportJobTests
{
	/// <summary>
	/// The typed lines of a station setup: the station at (north, 1990, 49), instrument height 1.5, and
	/// the backsight BS at (1100, 1990, 50), target height 1.8, measured where it is.
	/// </summary>
	internal static string[] StationSetup(string station, string north)
	{
		return new[] { "StationSetupWorkflow", station + " " + north + " 1990 49", "1.5", "BS 1100 1990 50", "1.8", "1100 1990 50" };
	}

	/// <summary>
	/// Starts the program on a new site S1 (north-east grid), opens its new work order W1, adds the job
	/// line Kerb (and what more is to be added), measures Gate and Post, then types the lines.
	/// </summary>
	internal static Session Export(Session session, Action opened, params string[] lines)
	{
		session.Open(() => CoordinateSystemJobTests.MakeSite("S1"),
			() =>
			{
				PointJobTests.SaveLine("Kerb", new NLLocation(2000, 1000, 10), new NLLocation(2000, 1100, 10.5));
				if (opened != null)
					opened();
			},
			new[] { "1 S1", "", "1 W1", "", "" }.Concat(PointJobTests.Measure("1000 2000 50.5", "Gate", "2 TOPO"))
				.Concat(PointJobTests.Measure("1010.25 2000 51", "Post")).Concat(lines).Concat(new[] { "quit" }).ToArray());
		return session;
	}

	internal static string WorkOrderPath(Session session, params string[] names)
	{
		return Path.Combine(new[] { CoordinateSystemJobTests.SitePath(session, "S1"), "W1" }.Concat(names).ToArray());
	}

	/// <summary>The file's lines, without the byte-order mark.</summary>
	internal static string[] Lines(string path)
	{
		return File.ReadAllLines(path).Select(l => l.TrimStart('\uFEFF')).ToArray();
	}

	[Fact]
	public void TheCsvTheStyleGuidesPointFileAndTheRecordsHoldTheMeasuredPointsAndTheLinesPoints()
	{
		// the CSV with the QA columns; a style guide made on the panel (point, easting, northing,
		// elevation, comma, .csv) and its point file named P; the records
		Session session = Export(CoordinateSystemJobTests.NewSession(), null,
			"ExportMeasuredDataWorkflow", "3 1", "", "ok",
			"ExportMeasuredDataWorkflow", "1 2", "2 1", "1 EnGuide", "4 csv", "10 Point", "9", "14 Easting", "13", "18 Northing", "17",
			"22 Elevation", "", "5 P", "", "ok",
			"ExportMeasuredDataWorkflow", "1 6", "", "ok");

		Assert.Equal(3, session.Output.Split(new[] { "message: Msg_ExportToFileSuccessfully" }, StringSplitOptions.None).Length - 1);
		string[] csv = Lines(WorkOrderPath(session, "W1.csv"));
		Assert.StartsWith("Point Name,North(m),East(m),Elevation(m),Description,Operator,", csv[0]);
		Assert.Equal(70, csv[0].Split(',').Length);
		Assert.StartsWith("Kerb0,1000,2000,10,Kerb,", csv[1]); // a line's point is described by its line
		Assert.StartsWith("Gate,1000,2000,50.5,TOPO,", csv[3]);
		Assert.Equal(5, csv.Length);

		Assert.Contains("[2] combo Lbl_StyleGuide: EnGuide", session.Output);
		Assert.Equal(new[] { "Point,Easting,Northing,Elevation", "Kerb0,2000,1000,10", "Kerb1,2000,1100,10.5", "Gate,2000,1000,50.5", "Post,2000,1010.25,51" },
			Lines(WorkOrderPath(session, "P.csv")));

		string[] records = Lines(WorkOrderPath(session, "W1.record"));
		Assert.Equal(new[] { "Kerb0,2000,1000,10", "Kerb1,2000,1100,10.5", "Gate,2000,1000,50.5", "Post,2000,1010.25,51" },
			records.Select(r => string.Join(",", r.Split(',').Take(4))));
		Assert.Contains("Description=TOPO", records[2].Split(','));
		Assert.DoesNotContain("Brimeto.", records[2]);
	}

	/// <summary>The entities of an ASCII DXF file, each as the first value of each group code (its kind under "0").</summary>
	internal static List<Dictionary<string, string>> DxfEntities(string path)
	{
		string[] lines = File.ReadAllLines(path);
		List<Dictionary<string, string>> entities = new List<Dictionary<string, string>>();
		for (int i = 0; i + 1 < lines.Length; i += 2)
		{
			string code = lines[i].Trim(), value = lines[i + 1].Trim();
			if (code == "0")
				entities.Add(new Dictionary<string, string>());
			if (entities.Count > 0 && !entities[entities.Count - 1].ContainsKey(code))
				entities[entities.Count - 1][code] = value;
		}
		return entities;
	}

	private static double Number(string text)
	{
		return double.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>The DC file's records of a kind, each as its fields by name.</summary>
	internal static List<Dictionary<string, string>> DcRecords(string path, string kind)
	{
		return File.ReadLines(path).Select(l => l.Split('\t')).Where(f => f[0] == kind)
			.Select(f => f.Skip(1).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])).ToList();
	}

	[Fact]
	public void TheDxfHoldsTheLineAndThePointsAndTheDcTheStationSetupReadableBack()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		string dxf = Path.Combine(session.DataFolder, "W1.dxf");
		Export(session, null, StationSetup("STN", "990").Concat(new[] { "ExportMeasuredDataWorkflow", "1 5", "5 " + dxf, "", "ok",
			"ExportMeasuredDataWorkflow", "1 4", "2 Setups", "", "ok" }).ToArray());

		// the drawing opens as a site map does: Kerb is its line
		Brimeto.SCS900.Data.DxfData.DxfDocument drawing = new Brimeto.SCS900.Data.DxfData.DxfDocument();
		Assert.True(drawing.OpenDocument(dxf, true));
		NativeDxfEntity kerb = drawing.GetDxfLineIterator(2000, 1050, 1, false).Iterate();
		SCS900Polyline line = SCS900DxfUnmanagedLib.ConvertLine(kerb, 1.0);
		Assert.Equal(new[] { new NLLocation(2000, 1000, 10), new NLLocation(2000, 1100, 10.5) }, new[] { line.GetPoint(0).Location, line.GetPoint(1).Location });
		List<Dictionary<string, string>> entities = DxfEntities(dxf);
		Assert.Equal(4, entities.Count(e => e["0"] == "POINT"));
		Assert.Contains("Gate 2000 1000 50.5", entities.Where(e => e["0"] == "TEXT").Select(e => e["1"] + " " + e["10"] + " " + e["20"] + " " + e["30"]));
		Assert.Contains("Post 2000 1010.25 51", entities.Where(e => e["0"] == "TEXT").Select(e => e["1"] + " " + e["10"] + " " + e["20"] + " " + e["30"]));

		// the DC of the typed station setup, in the work order's output folder: the backsight measured
		// from 1.3 below its target (due north, 110 away)
		string dc = WorkOrderPath(session, "Output", "Setups.dc");
		Assert.Equal(new[] { "BS 1100 1990 50", "STN 990 1990 49" },
			DcRecords(dc, "GRID_POSITION").Select(r => r["sPointID"] + " " + r["dNorthing"] + " " + r["dEasting"] + " " + r["dElevation"]));
		Assert.Equal("STN 1.5", DcRecords(dc, "E0STN").Select(r => r["sStationName"] + " " + r["dStationHeight"]).Single());
		Assert.Equal("STN BS", DcRecords(dc, "E1BKB").Select(r => r["sStationName"] + " " + r["sBacksightName"]).Single());
		Assert.Equal("1.8", DcRecords(dc, "TARGET").Single()["dTargetHeight"]);
		Dictionary<string, string> observation = DcRecords(dc, "D9OBSERVATION").Single();
		Assert.Equal("STN BS 0", observation["sStationPoint"] + " " + observation["sTargetPoint"] + " " + observation["dHAngle"]);
		Assert.Equal(Math.Sqrt(110 * 110 + 1.3 * 1.3), Number(observation["dSlopeDistance"]), 9);
		Assert.Equal(Math.Atan2(110, 1.3) * 180 / Math.PI, Number(observation["dZenith"]), 9);
	}

	[Fact]
	public void TheDxfSurfaceHoldsTheTrianglesOfTheMeasuredPointsAs3dFaces()
	{
		// the pad's five measured points, four corners and one inside: four triangles, each on a side of the pad
		Session session = new Session();
		string dxf = Path.Combine(session.DataFolder, "Pad.dxf");
		session.Open(WorkOrder.Create.Concat(WorkOrder.MeasurePad())
			.Concat(new[] { "ExportMeasuredDataWorkflow", "1 5", "2 Item_DXFSurface", "5 " + dxf, "", "ok", "quit" }).ToArray());

		Func<double, double, double, string> vertex = (x, y, z) => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", x, y, z);
		IEnumerable<string> triangles = Enumerable.Range(0, 4).Select(i => new[] { Surfaces.Pad[4], Surfaces.Pad[i], Surfaces.Pad[(i + 1) % 4] })
			.Select(t => string.Join(", ", t.Select(p => vertex(Surfaces.East + p[0], Surfaces.North + p[1], Math.Round(Surfaces.Plane(p[0], p[1]), 3))).OrderBy(v => v)));
		IEnumerable<string> faces = DxfEntities(dxf).Where(e => e["0"] == "3DFACE" && e["8"] == "surface")
			.Select(e => string.Join(", ", new[] { "0", "1", "2" }.Select(k => vertex(Number(e["1" + k]), Number(e["2" + k]), Number(e["3" + k]))).OrderBy(v => v)));
		Assert.Equal(triangles.OrderBy(t => t), faces.OrderBy(t => t));
	}

	[Fact]
	public void TheCsvGoesToTheMemoryCardWhenItIsChosenAsTheLocation()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		Directory.CreateDirectory(session.RemovableFolder = Path.Combine(session.DataFolder, "card"));
		Export(session, null, "ExportMeasuredDataWorkflow", "6 2", "", "ok");

		Assert.Contains("      2. Item_ExportToMemoryCard (" + session.RemovableFolder + ")", session.Output);
		Assert.Equal(new[] { "Kerb0,1000,2000,10,Kerb", "Kerb1,1100,2000,10.5,Kerb", "Gate,1000,2000,50.5,TOPO", "Post,1010.25,2000,51,TOPO" },
			Lines(Path.Combine(session.RemovableFolder, "W1.csv")));
		Assert.False(File.Exists(WorkOrderPath(session, "W1.csv")));
	}

	/// <summary>A style sheet that reports the work order of the station-setup XML.</summary>
	internal const string StyleSheet = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/>"
		+ "<xsl:template match=\"/\">Report of <xsl:value-of select=\"/nspJobNotes/@selectedWorkOrderName\"/></xsl:template></xsl:stylesheet>";

	[Fact]
	public void TheStyleSheetReportEndsWithTheCodesErrorAsTheSetupXmlsElementNamesAreHidden()
	{
		// The panel lists the style sheets of its folder (the project's parent, the folder and extension
		// names hidden); the command takes them from Templates/GNSSView there, as .xsl.
		Session session = CoordinateSystemJobTests.NewSession();
		session.WriteFile("Summary", StyleSheet);
		Directory.CreateDirectory(Path.Combine(session.DataFolder, "Templates", "GNSSView"));
		session.WriteFile(Path.Combine("Templates", "GNSSView", "Summary.xsl"), StyleSheet);
		Export(session, null, "ExportMeasuredDataWorkflow", "1 3", "3 Rep", "", "ok");

		Assert.Contains("[2] combo Lbl_StyleSheet: Summary", session.Output);
		Assert.Contains("message: Err_FailedToExportCustomReport", session.Output);
		Assert.True(File.Exists(WorkOrderPath(session, "Output", "Rep.cgl"))); // the setup XML's file is begun, so the style sheet was found
		Assert.False(File.Exists(WorkOrderPath(session, "Output", "Rep.cpl")));
	}
}

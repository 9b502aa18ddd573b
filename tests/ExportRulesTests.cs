/*
 * The tests build on ExportJobTests.Export, which makes site S1 and work order W1 with the line
 * Kerb and the measured points Gate and Post. Each test then either types export-panel lines or
 * sets ExportMeasureDataWorkflowArgs and runs ExportMeasureDataCommand directly, and reads the
 * files written. The format, QA, FXL and unit choices are static settings, so each one is set
 * before the command runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.DataModel.PointImportExport;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

/// <summary>
/// The rules the measured-data export rests on: the CSV's columns and the control points, the station
/// setups of the DC, the licence of the Elteza design and the location without a memory card, and the
/// format that the panel keeps under another name than the command reaching its writer.
/// </summary>
public class ExportRulesTests
{
	/// <summary>The site's control point CP1, which opening the work order loads.</summary>
	private static void ControlPoint(Session session)
	{
		// File.WriteAllLines makes no folders, so the site folder is created first. The point's
		// fields are name, north 900, east 1900, code CP, an empty field and elevation 45, as the
		// CSV and Elteza output below show.
		Directory.CreateDirectory(CoordinateSystemJobTests.SitePath(session, "S1"));
		File.WriteAllLines(Path.Combine(CoordinateSystemJobTests.SitePath(session, "S1"), "Control.cl2"), new[] { "CP1,900,1900,CP,,45" });
	}

	[Fact]
	public void TheCsvWithoutQaHasNoHeaderPutsEastFirstWhenAskedAndLeavesTheControlPointsOutWhenAsked()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		ControlPoint(session);
		// The first export sets field 2, the coordinate order, to its second item and names the
		// file East. The second sets field 4 to its second item, which leaves the control points
		// out.
		ExportJobTests.Export(session, null, "ExportMeasuredDataWorkflow", "2 2", "7 East", "", "ok",
			"ExportMeasuredDataWorkflow", "4 2", "7 NoControl", "", "ok");

		// Without QA, no header row comes first; CP1 leads, and every row gives east before north.
		Assert.Equal(new[] { "CP1,1900,900,45,CP", "Kerb0,2000,1000,10,Kerb", "Kerb1,2000,1100,10.5,Kerb", "Gate,2000,1000,50.5,TOPO", "Post,2000,1010.25,51,TOPO" },
			ExportJobTests.Lines(ExportJobTests.WorkOrderPath(session, "East.csv")));
		Assert.Contains("[2] combo Lbl_CoordinateOrder: Unit_CoordOrder_EN", session.Output); // the order chosen is kept
		Assert.DoesNotContain(ExportJobTests.Lines(ExportJobTests.WorkOrderPath(session, "NoControl.csv")), l => l.StartsWith("CP1,"));
		// There are four rows: both Kerb points, Gate and Post.
		Assert.Equal(4, ExportJobTests.Lines(ExportJobTests.WorkOrderPath(session, "NoControl.csv")).Length);
	}

	[Fact]
	public void TheDcHoldsTheLastStationSetupOrAllWhenAsked()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		// STN1 is set up before STN2. "Last" writes only the later setup, and the bare "3" line in
		// the second export selects all setups, as All.dc shows.
		ExportJobTests.Export(session, null, ExportJobTests.StationSetup("STN1", "990").Concat(ExportJobTests.StationSetup("STN2", "980")).Concat(new[]
			{
				"ExportMeasuredDataWorkflow", "1 4", "2 Last", "", "ok",
				"ExportMeasuredDataWorkflow", "2 All", "3", "", "ok"
			}).ToArray());

		string output = ExportJobTests.WorkOrderPath(session, "Output");
		Assert.Equal(new[] { "STN2" }, ExportJobTests.DcRecords(Path.Combine(output, "Last.dc"), "E0STN").Select(r => r["sStationName"]));
		Assert.Equal(new[] { "STN1", "STN2" }, ExportJobTests.DcRecords(Path.Combine(output, "All.dc"), "E0STN").Select(r => r["sStationName"]));
	}

	[Fact]
	public void WithoutALicenceTheEltezaDesignIsNotOfferedItsKeptChoiceFallsBackToCsvAndWithoutACardTheDeviceIsTheOnlyLocation()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		// The kept choice is set to the Elteza design before the panel is shown, so the panel has
		// to replace it.
		ExportJobTests.Export(session, () => ExportMeasureDataWorkflowArgs.ExportDataType.SetIntValue((int)ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign),
			"ExportMeasuredDataWorkflow", "cancel");

		string panel = session.Output.Substring(session.Output.LastIndexOf("== Workflow_ExportMeasuredData")).Replace("\r", "");
		Assert.Contains("[1] combo Lbl_ExportType: Item_ExportCsv\n", panel);
		Assert.DoesNotContain("Item_ExportEltezaDesign", panel);
		Assert.Contains("[6] combo Lbl_FileLocation: Item_ExportToDevice\n      1. Item_ExportToDevice\n[7]", panel);
	}

	[Fact]
	public void TheCommandWritesTheEltezaDesignThatThePanelKeepsUnderItsOwnName()
	{
		// The panel keeps the Elteza design (EltezaDesign), which the command writes as ELTEZA.
		Session session = CoordinateSystemJobTests.NewSession();
		ControlPoint(session);
		ExportJobTests.Export(session, null);
		ExportMeasureDataWorkflowArgs args = new ExportMeasureDataWorkflowArgs();
		string file = Path.Combine(session.DataFolder, "W1.csv");
		args.SetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME, file);
		ExportMeasureDataWorkflowArgs.ExportDataType.SetIntValue((int)ExportMeasureDataWorkflowArgs.ExportFormat.EltezaDesign);

		Assert.True(new ExportMeasureDataCommand(new ExportMeasureDataTask(args)).Run());
		// Control points become DFIX lines and the rest become S lines, separated by semicolons in
		// north, east, elevation, code order. Kerb's points have an empty code here, unlike in the
		// CSV.
		Assert.Equal(new[] { "DFIX CP1;900;1900;45;CP", "S Kerb0;1000;2000;10;", "S Kerb1;1100;2000;10.5;", "S Gate;1000;2000;50.5;TOPO", "S Post;1010.25;2000;51;TOPO" },
			File.ReadAllLines(file));
	}

	[Fact]
	public void PdopHasNoUnitTheHorizontalDistanceIsLevelledAndTheFxlValuesTakeTheSemicolonsOfACommaDecimalCulture()
	{
		// Gate: a GNSS PDOP of 2.5 and a feature attribute; shot from the origin to (1000, 2000, 50.5): 2236.068 m level
		Session session = CoordinateSystemJobTests.NewSession();
		ExportJobTests.Export(session, null);
		SCS900ShapeObjectDB db = SCS900ShapeObjectDB.Instance;
		IGCPoint gate = db.GetPointByName("Gate");
		// Gate gets receiver info and a PDOP of 2.5, and then the FXL code Kerb with one string
		// attribute, Granite.
		db.SetAttributeValue(gate, PointAttributes.ReceiverInfo, new JOB_RECEIVER_INFO());
		db.SetAttributeValue(gate, PointAttributes.GpsRawDopData, new JOB_GPS_RAW_DOP_DATA { dPdop = 2.5 });
		FxlCodeAttribute code = new FxlCodeAttribute(new FxlCode("Kerb", false, 1));
		code.AddAttribute(new FXLStringAttribute("Granite"));
		((FxlJobFileHandler)db.GetJobFxlHandler()).EditFxlCodeToPointRecord((GCJobPoint)gate, code);
		ExportMeasureDataWorkflowArgs args = new ExportMeasureDataWorkflowArgs();
		string file = Path.Combine(session.DataFolder, "W1.csv");
		args.SetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME, file);
		ExportMeasureDataWorkflowArgs.ExportDataType.SetIntValue((int)ExportMeasureDataWorkflowArgs.ExportFormat.CSV);
		ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeQAData.SetBoolValue(true);
		ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeFXLData.SetBoolValue(true);
		StyleGuide guide = new StyleGuide(new StyleGuideSettings { Name = "G", FileExtension = "txt", Separator = StyleGuideFileSeparators.Comma },
			new List<StyleGuideItem> { new StyleGuideItem(StyleGuideDataTypes.HorizontalDistance, 1, "", ""), new StyleGuideItem(StyleGuideDataTypes.PDOP, 2, "", "") });
		PointExportErrors error;
		// The survey unit is static, and the finally block resets it so that international feet do
		// not carry over to later tests when an assertion fails.
		OpenWOWorkflowArgs.SurveyUnit.SetIntValue((int)SurveyUnits.InternationalFeet);
		try
		{
			Assert.True(new PointImporterExporter(Encoding.UTF8, null, null, null).ExportFile(Path.Combine(session.DataFolder, "P"), guide, new List<IGCPoint> { gate }, out error));
			// Under de-DE, whose decimal sign is a comma, the CSV's fields are split by
			// semicolons, as the Gate row read below shows.
			Session.InCulture("de-DE", () => Assert.True(new ExportMeasureDataCommand(new ExportMeasureDataTask(args)).Run()));
		}
		finally
		{
			OpenWOWorkflowArgs.SurveyUnit.ResetValue();
		}
		string[] columns = File.ReadAllLines(file).Single(l => l.StartsWith("Gate;")).Split(';');
		// a file that may not be written (here a folder) is the export's write error
		Directory.CreateDirectory(Path.Combine(session.DataFolder, "dir.csv"));
		args.SetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME, Path.Combine(session.DataFolder, "dir.csv"));
		Assert.False(new ExportMeasureDataCommand(new ExportMeasureDataTask(args)).Run());
		// PDOP reads 2.5 with no unit, although the survey unit is feet.
		Assert.Equal("2.5", columns[53]);
		// The two columns after the 69th hold the FXL data: an empty value, then Granite.
		Assert.Equal(new[] { "", "Granite" }, columns.Skip(69));
		string[] point = File.ReadAllLines(Path.Combine(session.DataFolder, "P.txt"))[1].Split(',');
		// The level distance is sqrt(1000² + 2000²) = sqrt(5e6) ≈ 2236.068 m, with the elevation
		// 50.5 ignored. In international feet that is 2236.068 / 0.3048 ≈ 7336.18.
		Assert.Equal(Math.Sqrt(5e6) / 0.3048, double.Parse(point[0], CultureInfo.InvariantCulture), 6);
		Assert.Equal("2.5", point[1]);
	}
}

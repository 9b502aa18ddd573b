using System.IO;
using System.Linq;
using Brimeto.SCS900.Data.DataManagement;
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
		Directory.CreateDirectory(CoordinateSystemJobTests.SitePath(session, "S1"));
		File.WriteAllLines(Path.Combine(CoordinateSystemJobTests.SitePath(session, "S1"), "Control.cl2"), new[] { "CP1,900,1900,CP,,45" });
	}

	[Fact]
	public void TheCsvWithoutQaHasNoHeaderPutsEastFirstWhenAskedAndLeavesTheControlPointsOutWhenAsked()
	{
		Session session = CoordinateSystemJobTests.NewSession();
		ControlPoint(session);
		ExportJobTests.Export(session, null, "ExportMeasuredDataWorkflow", "2 2", "7 East", "", "ok",
			"ExportMeasuredDataWorkflow", "4 2", "7 NoControl", "", "ok");

		Assert.Equal(new[] { "CP1,1900,900,45,CP", "Kerb0,2000,1000,10,Kerb", "Kerb1,2000,1100,10.5,Kerb", "Gate,2000,1000,50.5,TOPO", "Post,2000,1010.25,51,TOPO" },
			ExportJobTests.Lines(ExportJobTests.WorkOrderPath(session, "East.csv")));
		Assert.Contains("[2] combo Lbl_CoordinateOrder: Unit_CoordOrder_EN", session.Output); // the order chosen is kept
		Assert.DoesNotContain(ExportJobTests.Lines(ExportJobTests.WorkOrderPath(session, "NoControl.csv")), l => l.StartsWith("CP1,"));
		Assert.Equal(4, ExportJobTests.Lines(ExportJobTests.WorkOrderPath(session, "NoControl.csv")).Length);
	}

	[Fact]
	public void TheDcHoldsTheLastStationSetupOrAllWhenAsked()
	{
		Session session = CoordinateSystemJobTests.NewSession();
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
		Assert.Equal(new[] { "DFIX CP1;900;1900;45;CP", "S Kerb0;1000;2000;10;", "S Kerb1;1100;2000;10.5;", "S Gate;1000;2000;50.5;TOPO", "S Post;1010.25;2000;51;TOPO" },
			File.ReadAllLines(file));
	}
}

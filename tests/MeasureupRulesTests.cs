/*
 * Checks the measure-up's refusals, routes and computed distances. Theory data feed typed line
 * sequences built from MeasureupJobTests' helpers and expect an error text with no file left on
 * the card. Other tests preset PointMeasureTask's points and MeasureupSettings flags through their
 * static members, then run the settings export or the results workflow directly and read the
 * distances back. Because those points and settings are static state shared between sessions, each
 * run starts from SetUp, which resets the settings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

/// <summary>The rules the measure-up rests on: its checks of the measured points, the routes its first panel picks, the coplanar check, the settings' distances.</summary>
public class MeasureupRulesTests
{
	/// <summary>
	/// Output is normalized to "\n" so the expected texts can be written without carriage returns.
	/// </summary>
	private static string Run(Session session, IEnumerable<string> lines)
	{
		session.Run(() => MeasureupJobTests.SetUp(session), lines.ToArray());
		return session.Output.Replace("\r", "");
	}

	/// <summary>
	/// Exports an excavator's settings to the memory card after the job is set up and <paramref name="measured"/>
	/// has set its options and points; the settings file's root.
	/// </summary>
	private static XElement ExcavatorSettings(System.Action measured)
	{
		// Machine is set to 2 before measured runs, so the lambda can still override any flag or
		// point; export succeeds only if Run returns true.
		Session session = MeasureupJobTests.NewSession();
		session.Run(() =>
		{
			MeasureupJobTests.SetUp(session);
			MeasureupSettings.Machine.SetIntValue(2);
			measured();
			PointMeasureTask.IsAutoRecordEnabled = true;
			Assert.True(new SettingsExportCommand(new MeasureUsbPanelTask(new MeasureupSettings())).Run());
		});
		// The file name starts with "_" because no description was typed; the description is the
		// prefix otherwise, as in "D6_Excavator_Settings.xml".
		return XDocument.Load(Path.Combine(session.RemovableFolder, "_Excavator_Settings.xml")).Root;
	}

	/// <summary>The value of the settings' element <paramref name="name"/>, kept in its element of the same name.</summary>
	private static double Value(XElement settings, string name)
	{
		// The value sits in a same-named child, e.g.
		// <Blade_Rotation><Blade_Rotation>1.118</Blade_Rotation></Blade_Rotation>.
		return double.Parse(settings.Element(name).Element(name).Value, CultureInfo.InvariantCulture);
	}

	private static string[] Paver(string two, string three)
	{
		// Regions 2 and 3 fix the pan's near edge, (0, 0) to (3, 0) at elevation 10; two and three
		// are the far corners, regions 0 and 1, which each case moves off square or out of
		// parallel.
		return new[] { "MeasureupWorkflow", "1 PV", "3 Lbl_ConcretePaver", "4 Lbl_Gomaco", "5 Lbl_DBIOption", "", "", "" }
			.Concat(MeasureupJobTests.Shots("2", "0 0 10", "3", "3 0 10", "0", two, "1", three)).Concat(new[] { "" }).ToArray();
	}

	/// <summary>
	/// Each case is the typed lines and the text the output must contain. The parallel limits in
	/// numbers: 0.03 over 3 m is atan(0.01) ≈ 0.573 degrees, above 0.5; 0.015 over 3 m is about
	/// 0.286 degrees, between 0.25 and 0.5.
	/// </summary>
	public static IEnumerable<object[]> RefusedPoints()
	{
		// the placer's reference and check point 5 cm apart
		yield return new object[] { new[] { "MeasureupWorkflow", "1 PS", "3 Lbl_PlacerSpreader", "", "", "" }.Concat(MeasureupJobTests.Shots("0", "0 0 10", "1", "0.05 0 10")).Concat(new[] { "" }), "Error: Err_NonUniquePoints" };
		// the pan's right side 0.2 m off square over 3 m
		yield return new object[] { Paver("0.2 3 10", "3.2 3 10"), "Error: Err_LeftNotSquareFormat(0.200, 0.200)" };
		// the right rear 2 cm out of parallel over 3 m (more than 0.5 degrees)
		yield return new object[] { Paver("0 3 10", "3.03 3 10"), "Error: Err_LeftRightNotParallelFormat(0.030)" };
		// 1.5 cm (between 0.25 and 0.5 degrees): asked, and "yes" measures again
		yield return new object[] { Paver("0 3 10", "3.015 3 10").Concat(new[] { "yes" }), "yes: Btn_Retry, no: Btn_Ignore\nmessage: Err_LeftRightNotParallelFormat(0.015)\nbuttons: yes, no\nError: \n== Task_Measureup / Task_MeasureupPan" };
		// the targets across the machine's direction, and below the pan
		yield return new object[] { MeasureupJobTests.DbiPaver("0 -1 10", "2 -1 10").Concat(new[] { "" }).Concat(MeasureupJobTests.Shots("0", "1 -0.5 12", "1", "1 0.5 12")).Concat(new[] { "" }), "Error: Err_TargetsSwapped" };
		// The first target is only 0.05 above the pan's elevation 10; the second is 2 m above, yet
		// the pair is refused as underneath.
		yield return new object[] { MeasureupJobTests.DbiPaver("0 -1 10", "2 -1 10").Concat(new[] { "" }).Concat(MeasureupJobTests.Shots("0", "0.5 0 10.05", "1", "1.5 0 12")).Concat(new[] { "" }), "Error: Err_TargetsUnderneathPan" };
		// the curb mould's two vertical points 30 cm apart
		yield return new object[] { new[] { "MeasureupWorkflow", "1 CG", "3 Lbl_CurbandGutter", "4 Lbl_Wirtgen", "5 Lbl_Left", "", "", "" }
			.Concat(MeasureupJobTests.Shots("0", "10 20 3", "1", "10 22 3")).Concat(new[] { "" })
			.Concat(MeasureupJobTests.Shots("0", "12 20 1", "1", "12 21.7 1", "2", "12 22 1")).Concat(new[] { "" }), "Error: Err_V1_V2" };
	}

	[Theory]
	[MemberData(nameof(RefusedPoints))]
	public void MeasuredPointsThatDoNotFitTheMachineAreRefusedWithTheirMessage(IEnumerable<string> lines, string refusal)
	{
		Session session = MeasureupJobTests.NewSession();
		string output = Run(session, lines);

		Assert.Contains(refusal, output);
		// A refusal must stop the workflow before the export, so no file reaches the card folder.
		Assert.Empty(Directory.GetFiles(session.RemovableFolder));
	}

	public static IEnumerable<object[]> ExcavatorRoutes()
	{
		// Each answer array is region clicks and shots ending in a blank that accepts the panel:
		// catcher takes one point, sensor three, and vaSensor adds region 3 as a fourth.
		string[] catcher = { "1 0", "1000.2 2006 11", "" };
		string[] sensor = { "1 0", "1000.1 2002.5 11", "1 1", "1000.1 2005.5 11.5", "1 2", "1000.1 2006.5 10.5", "" };
		string[] vaSensor = { "1 0", "1000.1 2002.5 11", "1 1", "1000.1 2005.5 11.5", "1 2", "1000.1 2006.5 10.5", "1 3", "1000.1 2007.2 10", "" };
		// Five automatics, regions 0 to 4, at east 2003 to 2007: "1 0", "1000.3 2003 11", … "1 4",
		// "1000.3 2007 11", then a blank.
		string[] automatics = Enumerable.Range(0, 5).SelectMany(r => new[] { "1 " + r, "1000.3 " + (2003 + r) + " 11" }).Concat(new[] { "" }).ToArray();
		// current system with a laser catcher: the catcher after the bucket
		yield return new object[] { "Lbl_System_Generation_GCS900", "Lbl_No", "Lbl_No", "Lbl_Yes", catcher, new[] { "Task_Excavator_Laser_Catcher_measurement" } };
		// next generation, manual, no catcher: the sensors
		yield return new object[] { "Lbl_System_Generation_EarthWork", "Lbl_No", "Lbl_No", "Lbl_No", sensor, new[] { "Task_Measure_Excavator_with_Sensor_Side" } };
		// automation without catcher: sensors, then automatics
		yield return new object[] { "Lbl_System_Generation_EarthWork", "Lbl_Yes", "Lbl_No", "Lbl_No", sensor.Concat(automatics), new[] { "Task_Measure_Excavator_with_Sensor_Side", "Task_Measure_Excavator_Automatics" } };
		// automation, VA boom and catcher: catcher, sensors, automatics
		yield return new object[] { "Lbl_System_Generation_EarthWork", "Lbl_Yes", "Lbl_Yes", "Lbl_Yes", catcher.Concat(vaSensor).Concat(automatics),
			new[] { "Task_Excavator_Laser_Catcher_measurement", "Task_Measure_Excavator_with_Sensor_Side", "Task_Measure_Excavator_Automatics" } };
	}

	[Theory]
	[MemberData(nameof(ExcavatorRoutes))]
	public void TheExcavatorsSensorsPickTheStepsBetweenTheBucketAndTheFirstReview(string generation, string automation, string vaBoom, string catcher, IEnumerable<string> answers, string[] steps)
	{
		Session session = MeasureupJobTests.NewSession();
		// Controls 6 to 9 take generation, automation, VA boom and catcher; the twelve-line head
		// matches Excavator's, so Skip(12) leaves only the linkage shots.
		string[] head = { "MeasureupWorkflow", "1 EX", "3 Lbl_Excavator", "4 1", "5 Lbl_No", "6 " + generation, "7 " + automation, "8 " + vaBoom, "9 " + catcher, "", "", "" };
		string[] linkage = MeasureupJobTests.Excavator("EX").Skip(12).ToArray();
		string output = Run(session, head.Concat(linkage).Concat(new[] { "" }).Concat(answers));

		string[] panels = output.Split('\n').Where(l => l.StartsWith("== ")).Select(l => l.Substring(l.IndexOf('/') + 2)).ToArray();
		// The route is read from the panels directly after the bucket panel up to the first
		// review; with the catcher only it is bucket, catcher, review.
		int bucket = System.Array.IndexOf(panels, "Task_Excavator_bucket_measurement");
		Assert.Equal(steps.Concat(new[] { "Lbl_Excavator_Review" }), panels.Skip(bucket + 1).Take(steps.Length + 1));
	}

	[Fact]
	public void AVaBoomSensorSideWithoutItsBoomPivotIsRefusedThoughAnEarlierMeasureupLeftOne()
	{
		Session session = MeasureupJobTests.NewSession();
		string[] head = { "MeasureupWorkflow", "1 EX", "3 Lbl_Excavator", "4 1", "5 Lbl_No", "6 Lbl_System_Generation_EarthWork", "7 Lbl_No", "8 Lbl_Yes", "9 Lbl_No", "", "", "" };
		string[] linkage = MeasureupJobTests.Excavator("EX").Skip(12).ToArray();
		// the other three sensor points (regions 1 to 3), not the boom pivot (region 0)
		string[] sensors = { "1 1", "1000.1 2005.5 11.5", "1 2", "1000.1 2006.5 10.5", "1 3", "1000.1 2007.2 10", "" };
		session.Run(() =>
		{
			MeasureupJobTests.SetUp(session);
			// A boom pivot is preset as if an earlier measure-up had left it; the panel still
			// requires region 0 in this one, so Err_NeedAllPoints is shown and the sensor panel
			// stays.
			PointMeasureTask.StoredPoint08 = new NLLocation(2002.5, 1000.1, 11);
		}, head.Concat(linkage).Concat(new[] { "" }).Concat(sensors).ToArray());

		Assert.Contains("Error: Err_NeedAllPoints\n== Task_Measureup / Task_Measure_Excavator_with_Sensor_Side", session.Output.Replace("\r", ""));
	}

	[Fact]
	public void AnExcavatorLeftWithoutItsManufacturerIsAskedItsSensorsOnTheTargetPanelThroughToTheLaserCatcher()
	{
		Session session = MeasureupJobTests.NewSession();
		// Unlike the usual twelve-line head, control 4 is not typed and only one blank follows.
		string[] head = { "MeasureupWorkflow", "1 EX", "3 Lbl_Excavator", "", "5 Lbl_No", "6 Lbl_System_Generation_GCS900", "7 Lbl_No", "8 Lbl_No", "9 Lbl_No", "" };
		// the target panel asks again: quick coupler, system, automation, VA boom (Yes), laser catcher
		string output = Run(session, head.Concat(new[] { "", "", "3 Lbl_System_Generation_GCS900", "4 Lbl_No", "5 Lbl_Yes", "6 Lbl_No", "", "cancel", "quit" }));

		Assert.Contains("[6] combo Lbl_Excavator_Laser_Catcher: Lbl_No\n      1. Lbl_Yes\n      2. Lbl_No\n== Task_Measureup / AveragingModeSettingsTask", output);
		// "Yes" for the VA boom on the target panel is stored as 0, the index of the combo's first
		// item, Lbl_Yes.
		Assert.Equal(0, MeasureupSettings.Excavator_VAboom_indicator.IntValue);
	}

	[Fact]
	public void ThePaversTargetPanelShowsAndKeepsTheSavedTargetIdAndHeight()
	{
		Session session = MeasureupJobTests.NewSession();
		session.Run(() =>
		{
			MeasureupJobTests.SetUp(session);
			// Machine 0, Manufacturer 0 and Measureup 1 preset the paver, so the first panel shown
			// is the target panel with the saved ids and height; two blanks and cancel must leave
			// the ids at 3 and 4.
			MeasureupSettings.Machine.SetIntValue(0);
			MeasureupSettings.Manufacturer.SetIntValue(0);
			MeasureupSettings.Measureup.SetIntValue(1);
			MeasureupSettings.LeftTargetId.SetIntValue(3);
			MeasureupSettings.RightTargetId.SetIntValue(4);
			TsSetupArgs.LastAveragingModeHt.SetDoubleValue(1.5);
		}, "MeasureupWorkflow", "", "", "cancel", "quit");

		Assert.Contains("[3] combo Lbl_LeftTargetID: 3\n", session.Output.Replace("\r", ""));
		Assert.Contains("combo Lbl_RightTargetID: 4\n", session.Output.Replace("\r", ""));
		// The saved height 1.5 is shown with three decimals and its unit.
		Assert.Contains("[7] edit Lbl_TargetHeight: 1.500 m\n", session.Output.Replace("\r", ""));
		Assert.Equal(3, MeasureupSettings.LeftTargetId.IntValue);
		Assert.Equal(4, MeasureupSettings.RightTargetId.IntValue);
	}

	[Fact]
	public void TheSecondLinkageRoundGoesIntoTheReviewAndTheSettingsOrIsSkipped()
	{
		// The second round repeats regions 0 to 6 at north 1001, so its values can be told from
		// the first round's at north 1000.
		string[] second = MeasureupJobTests.Shots("0", "1001 2003 12", "1", "1001 2005 11", "2", "1001 2000 10", "3", "1001 2002 10",
			"4", "1001 2007 10", "5", "1001 2006 10.5", "6", "1001 2007.5 9.8").ToArray();
		Session measured = MeasureupJobTests.NewSession();
		string output = Run(measured, MeasureupJobTests.Excavator("R2", "", "").Concat(second).Concat(new[] { "", "", "", "", "", "quit" }));

		// The second round's review lines carry the "_R2" suffix; its a-b distance shows 2.236 as
		// in the first round.
		Assert.Contains("[27] text: Lbl_Excavator_Review_ab_Sd_R2\n[28] text: 2.236", output);
		XElement bmt = XDocument.Load(Path.Combine(measured.RemovableFolder, "R2_Excavator_Settings.xml")).Root.Element("pl_BMT");
		// pl_BMT holds the second round's region 1, "1001 2005 11", with the first two numbers
		// swapped.
		Assert.Equal(new[] { "2005", "1001", "11" }, bmt.Elements().Select(e => e.Value));

		Session skipped = MeasureupJobTests.NewSession();
		// Without second-round shots the blanks skip the round, leaving no "_R2" review and no
		// pl_BMT.
		output = Run(skipped, MeasureupJobTests.Excavator("R2", "", "").Concat(new[] { "", "", "", "", "", "quit" }));
		Assert.DoesNotContain("_R2", output);
		Assert.Null(XDocument.Load(Path.Combine(skipped.RemovableFolder, "R2_Excavator_Settings.xml")).Root.Element("pl_BMT"));
	}

	[Fact]
	public void AHalfMeasuredSecondLinkageRoundIsSkippedAndLeftOutOfTheReviewsAndTheSettings()
	{
		Session session = MeasureupJobTests.NewSession();
		// Only regions 0 and 3 of the seven are measured, so the round counts as skipped and no
		// element starting "pl_" is written.
		string output = Run(session, MeasureupJobTests.Excavator("R2", "", "").Concat(MeasureupJobTests.Shots("0", "1001 2003 12", "3", "1001 2002 10"))
			.Concat(new[] { "", "", "", "", "", "quit" }));

		Assert.DoesNotContain("_R2", output);
		Assert.DoesNotContain("<pl_", File.ReadAllText(Path.Combine(session.RemovableFolder, "R2_Excavator_Settings.xml")));
	}

	[Fact]
	public void AnOcbPointOffThePansPlaneIsOutOfToleranceByItsDistance()
	{
		Session session = new Session();
		// The results workflow runs on its own by name, fed by the preset static points rather
		// than by measured shots.
		session.Run(() =>
		{
			PointMeasureTask.ReferencePoint = new NLLocation(0, 0, 10);
			PointMeasureTask.CheckPointOne = new NLLocation(0, 2, 10);
			PointMeasureTask.CheckPointTwo = new NLLocation(3, 0, 10);
			PointMeasureTask.CheckPointThree = new NLLocation(3, 2, 10);
			// CheckPointSix lies 0.02 above the pan's elevation 10 while CheckPointSeven lies on
			// it, so B is reported at 0.020 and A at 0.000.
			PointMeasureTask.CheckPointSix = new NLLocation(-1, 0, 10.02);
			PointMeasureTask.CheckPointSeven = new NLLocation(-1, 2, 10);
		}, "MeasureupDBIResultsWorkflow", "", "quit");

		string output = session.Output.Replace("\r", "");
		Assert.Contains("[1] text: Msg_MeasuresOutOfTolerance", output);
		Assert.Contains("      Lbl_CoplanarOCBHeading\n        Lbl_RaiseFormat(B): 0.020\n        Lbl_RaiseFormat(A): 0.000\n      Lbl_CoplanarPanHeading\n        Lbl_LowerFormat(B): 0.060", output);
	}

	[Fact]
	public void TheExcavatorsDistancesRunAlongItsAxisAndLeaveItsSideOffsetsOut()
	{
		XElement settings = ExcavatorSettings(() =>
		{
			MeasureupSettings.Excavator_VAboom_indicator.SetIntValue(1);
			MeasureupSettings.Excavator_Laser_Catcher_indicator.SetIntValue(1);
			MeasureupSettings.Current_or_NextGen_system.SetIntValue(0);
			// the axis from the cutting edge along x; B 2 m to the side of A
			PointMeasureTask.StoredPoint02 = new NLLocation(0, 0, 0);
			PointMeasureTask.StoredPoint03 = new NLLocation(10, 0, 0);
			PointMeasureTask.CheckPointSixteen = new NLLocation(1, 0, 5);
			PointMeasureTask.CheckPointSeventeen = new NLLocation(3, 2, 4);
			PointMeasureTask.CheckPointNineteen = new NLLocation(5, 0, 3);
			PointMeasureTask.CheckPointTwenty = new NLLocation(4, -1, 3.5);
			PointMeasureTask.CheckPointTwentyOne = new NLLocation(6, 0, 2);
			PointMeasureTask.CheckPointTwentyTwo = new NLLocation(7, 0, 1);
			PointMeasureTask.CheckPointTwentyThree = new NLLocation(8, 0, 1);
			PointMeasureTask.CheckPointTwentyFour = new NLLocation(9, 0, 1);
			PointMeasureTask.StoredPoint15 = new NLLocation(2, 0, 1);
		});

		Assert.Equal(2.236, Value(settings, "Blade_Angle_0to360"));
		Assert.Equal(3.606, Value(settings, "Blade_Angle_gt90_lt90"));
		Assert.Equal(1.118, Value(settings, "Blade_Rotation"));
		Assert.Equal(1, Value(settings, "Swing_Boom_Offset"), 9);
		Assert.Equal(4, Value(settings, "dz_cnp_coq"), 9);
		// The export leaves CheckPointSixteen null, so the static points do not carry over to the
		// next measure-up.
		Assert.Null(PointMeasureTask.CheckPointSixteen);
	}

	[Fact]
	public void ANextGenerationExcavatorWithAVaBoomWritesItsSensorsDistancesAndTheStickSensorsSideOffset()
	{
		XElement settings = ExcavatorSettings(() =>
		{
			MeasureupSettings.Current_or_NextGen_system.SetIntValue(1);
			MeasureupSettings.Excavator_Automation_Indicator.SetIntValue(1);
			MeasureupSettings.Excavator_VAboom_indicator.SetIntValue(0);
			MeasureupSettings.Excavator_Laser_Catcher_indicator.SetIntValue(1);
			// the axis along x; the sensors 3 m above A (S05), 3 m above B (S06) and 4 m above D (S07)
			PointMeasureTask.StoredPoint02 = new NLLocation(0, 0, 0);
			PointMeasureTask.StoredPoint03 = new NLLocation(10, 0, 0);
			PointMeasureTask.CheckPointSixteen = new NLLocation(1, 0, 5);
			PointMeasureTask.CheckPointSeventeen = new NLLocation(3, 0, 4);
			PointMeasureTask.CheckPointEighteen = new NLLocation(2, 0, 4.5);
			PointMeasureTask.CheckPointNineteen = new NLLocation(5, 0, 3);
			PointMeasureTask.CheckPointTwenty = new NLLocation(4, -1, 3.5);
			PointMeasureTask.CheckPointTwentyOne = new NLLocation(6, 0, 2);
			PointMeasureTask.CheckPointTwentyTwo = new NLLocation(7, 0, 1);
			PointMeasureTask.CheckPointTwentyThree = new NLLocation(8, 0, 1);
			PointMeasureTask.StoredPoint05 = new NLLocation(1, 0, 8);
			PointMeasureTask.StoredPoint06 = new NLLocation(3, 0, 7);
			PointMeasureTask.StoredPoint07 = new NLLocation(5, 0, 7);
			PointMeasureTask.StoredPoint08 = new NLLocation(1, 0, 6);
		});

		// The sensors' heights are S05 8 − 5 over A, S06 7 − 4 over B and S07 7 − 3 over D. The
		// catcher value 9/√13 ≈ 2.496 is S06's distance from line B-G in x and z: with B-G (3, −2)
		// and B-S06 (0, 3), the cross product is 9 and |B-G| is √13.
		Assert.Equal(new double[] { 3, 3, 4 }, new[] { Value(settings, "cogvpl_SS1OnSCSCutterHT"), Value(settings, "cogpl_SS2OnMercedeHT"), Value(settings, "cogpl_SS3OnAfricanoHT") });
		// 3 m from B, across line B-G (2 m down over 3 m)
		Assert.Equal(9 / System.Math.Sqrt(13), Value(settings, "catcher"), 6);
	}

	[Fact]
	public void TheLaserCatchersSideOffsetIsItsDistanceFromLineBGWhicheverWayTheMachineFaces()
	{
		XElement settings = ExcavatorSettings(() =>
		{
			MeasureupSettings.Excavator_VAboom_indicator.SetIntValue(1);
			MeasureupSettings.Excavator_Laser_Catcher_indicator.SetIntValue(0);
			MeasureupSettings.Current_or_NextGen_system.SetIntValue(0);
			// the axis toward -x; the catcher 2 m behind B and 1 m below it, G 3 m ahead and 2 m below
			PointMeasureTask.StoredPoint02 = new NLLocation(10, 0, 0);
			PointMeasureTask.StoredPoint03 = new NLLocation(0, 0, 0);
			PointMeasureTask.CheckPointSixteen = new NLLocation(9, 0, 5);
			PointMeasureTask.CheckPointSeventeen = new NLLocation(7, 0, 4);
			// B-catcher is (2, −1) in x and z, √5 ≈ 2.236 long. The expected value is that rounded
			// length times sin(atan(1/2) + atan(2/3)), which is (1·3 + 2·2)/(√5·√13) = 7/√65:
			// about 1.9414 whichever way the axis runs.
			PointMeasureTask.StoredPoint09 = new NLLocation(9, 0, 3);
			PointMeasureTask.CheckPointNineteen = new NLLocation(5, 0, 3);
			PointMeasureTask.CheckPointTwenty = new NLLocation(6, -1, 3.5);
			PointMeasureTask.CheckPointTwentyOne = new NLLocation(4, 0, 2);
			PointMeasureTask.CheckPointTwentyTwo = new NLLocation(3, 0, 1);
			PointMeasureTask.CheckPointTwentyThree = new NLLocation(2, 0, 1);
			PointMeasureTask.StoredPoint15 = new NLLocation(8, 0, 1);
		});

		// 2.236 m from B, at atan(1/2) + atan(2/3) to line B-G
		Assert.Equal(2.236 * 7 / System.Math.Sqrt(65), double.Parse(settings.Element("Lateral_Catcher_Offset").Value, CultureInfo.InvariantCulture), 6);
	}
}

/*
 * Drives the machine measure-up end to end through scripted console input. Each test builds a
 * Session, whose SetUp resets the measure-up parameters and opens a job, then feeds typed lines:
 * panel choices as "control value", region clicks and shots. It then checks the printed panels,
 * the XML settings file left in the card folder and the points saved in the job. The Dozer,
 * Excavator and DbiPaver line arrays are reused by MeasureupRulesTests, which cut or extend them,
 * so their order and length matter.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Workflow;
using Xunit;

/// <summary>The machine measure-up (dozer, excavator, paver with its coplanar check, placer, curb and gutter), the receiver reset.</summary>
public class MeasureupJobTests
{
	/// <summary>A start with the measure-up's settings as a new program has them, the job open and (unless not) a memory card.</summary>
	internal static Session NewSession(bool card = true)
	{
		Session session = new Session();
		// With card false no folder is created or assigned, which is what makes the export reach
		// Err_NoUSB.
		if (card)
			Directory.CreateDirectory(session.RemovableFolder = Path.Combine(session.DataFolder, "card"));
		return session;
	}

	internal static void SetUp(Session session)
	{
		// Resetting every param of a fresh settings object returns the measure-up choices to their
		// defaults before the job opens, so a choice left by an earlier test does not preselect
		// the first panel.
		foreach (Param param in new MeasureupSettings().Params)
			param.ResetValue();
		PointJobTests.OpenJob(session);
	}

	/// <summary>The typed lines that click the picture's region (control 1) and give its shot ("north east elevation").</summary>
	internal static IEnumerable<string> Shot(int region, string shot)
	{
		// "1 " + region types the picture region's index into control 1; the next line is the shot
		// itself.
		return new[] { "1 " + region, shot };
	}

	internal static IEnumerable<string> Shots(params string[] regionsAndShots)
	{
		// Items are taken in pairs in order; Length / 2 rounds down, so an odd trailing item is
		// dropped. Shots("0", "a", "1", "b") yields "1 0", "a", "1 1", "b".
		return Enumerable.Range(0, regionsAndShots.Length / 2).SelectMany(i => Shot(int.Parse(regionsAndShots[2 * i]), regionsAndShots[2 * i + 1]));
	}

	/// <summary>The dozer's eight points (regions 0 to 7) on the dozer picture, then the review and the memory-card panel.</summary>
	internal static string[] Dozer(string description)
	{
		// The header opens the workflow, types the description into control 1 and picks the dozer
		// in control 3, and its blanks accept the next panels unchanged. Only region 7's shot has
		// elevation 10.5, which lets the review and the card's boomHeight1 be traced to it.
		return new[] { "MeasureupWorkflow", "1 " + description, "3 Lbl_Dozer", "", "", "" }
			.Concat(Shots("0", "100 200 10", "1", "101 200 10", "2", "102 200 10", "3", "103 200 10",
				"4", "100 205 10", "5", "101 205 10", "6", "102 205 10", "7", "103 205 10.5"))
			.Concat(new[] { "", "", "" }).ToArray();
	}

	/// <summary>A current-generation excavator without VA boom or laser catcher: the linkage (regions 0 to 8 and the track, 11) along the line north 1000.</summary>
	internal static string[] Excavator(string description, params string[] afterPan)
	{
		// The header is exactly twelve lines: controls 1 and 3 to 9, then three blanks.
		// MeasureupRulesTests skips twelve to keep only the linkage shots, so adding a header line
		// would shift those. The afterPan lines follow the single blank after the track shot
		// (region 11).
		return new[] { "MeasureupWorkflow", "1 " + description, "3 Lbl_Excavator", "4 1", "5 Lbl_No", "6 Lbl_System_Generation_GCS900", "7 Lbl_No", "8 Lbl_No", "9 Lbl_No", "", "", "" }
			.Concat(Shots("0", "1000 2003 12", "1", "1000 2005 11", "2", "1000 2007 10", "3", "1000 2006 10.5", "4", "1000 2007.5 9.8",
				"5", "1000 2008 9.5", "6", "1000 2008.5 9.2", "7", "1000.5 2000 10", "8", "1000.5 2002 10", "11", "1000 2001 9"))
			.Concat(new[] { "" }).Concat(afterPan).ToArray();
	}

	/// <summary>A Gomaco paver with DBI: the pan's four corners (reference, left, right, right rear; square, level at 10), the two OCB points, then (after the coplanar check) the targets.</summary>
	internal static string[] DbiPaver(string ocbLeft, string ocbRight)
	{
		// Pan corners by region: 2 at (0, 0), 3 at (2, 0), 0 at (0, 3) and 1 at (2, 3), all at
		// elevation 10. This gives a square, level 2 by 3 pan. The OCB shots, regions 4 and 5,
		// follow one blank.
		return new[] { "MeasureupWorkflow", "1 PV", "3 Lbl_ConcretePaver", "4 Lbl_Gomaco", "5 Lbl_DBIOption", "", "", "" }
			.Concat(Shots("2", "0 0 10", "3", "2 0 10", "0", "0 3 10", "1", "2 3 10")).Concat(new[] { "" })
			.Concat(Shots("4", ocbLeft, "5", ocbRight)).Concat(new[] { "" }).ToArray();
	}

	private static string CardFile(Session session, string name)
	{
		return Path.Combine(session.RemovableFolder, name);
	}

	private static XElement Element(XDocument document, string name)
	{
		return document.Root.Element(name);
	}

	/// <summary>
	/// Parses with the invariant culture so decimals such as "10.5" read the same under any locale.
	/// </summary>
	private static double Number(XElement element, string name)
	{
		return double.Parse(element.Element(name).Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void ADozerMeasureupWritesItsEightTypedPointsToTheCardAndSavesThemInTheJob()
	{
		Session session = NewSession();
		session.Run(() => SetUp(session), Dozer("D6").Concat(new[] { "quit" }).ToArray());

		string output = session.Output.Replace("\r", "");
		// The review shows region 7's shot "103 205 10.5" with its first two numbers swapped:
		// 205.000, then 103.000.
		Assert.Contains("== Task_Measureup / Lbl_Excavator_Review\n[1] text: Lbl_Label_Dozer_AR_x_y_z\n[2] text: 205.000\n[3] text: 103.000\n[4] text: 10.500", output);
		Dictionary<string, string> points = XDocument.Load(CardFile(session, "D6_Excavator_Settings.xml")).Descendants("Point")
			.ToDictionary(p => p.Attribute("Name").Value, p => p.Value);
		Assert.Equal(8, points.Count);
		// The card writes each point as "a;b;c" with the shot's first two numbers swapped: "100
		// 200 10" becomes "200;100;10".
		Assert.Equal("200;100;10", points["GBT"]);
		Assert.Equal("205;103;10.5", points["boomHeight1"]);
		Assert.Equal("205;102;10", points["orPASS"]);
		// A lookup with tolerance 0.01 at (205, 103) finds exactly one stored point, so the job
		// saved the shots with the same swap.
		Assert.Single(SCS900ShapeObjectDB.Instance.SelectPoints(205, 103, 0.01, uint.MaxValue));
		Assert.Equal(new NLLocation(200, 100, 10), SCS900ShapeObjectDB.Instance.SelectPoints(200, 100, 0.01, uint.MaxValue).Single().Location);
		Assert.EndsWith("accepted\nworkflow> ", output);
	}

	[Fact]
	public void AnExcavatorMeasureupPassesItsCalibrationRoundsAndReviewsAndWritesTheLinkageDistances()
	{
		Session session = NewSession();
		session.Run(() => SetUp(session), Excavator("EX1", "", "", "", "", "", "", "", "quit"));

		// Keeps each "== " header's text after "/ ", so "== Task_Measureup / Lbl_Excavator_Review"
		// yields "Lbl_Excavator_Review".
		string[] panels = session.Output.Replace("\r", "").Split('\n').Where(l => l.StartsWith("== ")).Select(l => l.Substring(l.IndexOf('/') + 2)).ToArray();
		// The seven blanks passed in afterPan carry the run through the second and third
		// calibration rounds, each ending in a review, to the card panel.
		Assert.Equal(new[] { "Lbl_Title_Excavator_Best_Practice", "AveragingModeSettingsTask", "Task_MeasureupPan", "Task_Excavator_bucket_measurement",
			"Lbl_Excavator_Review", "Lbl_Excavator_Measure_Linkage_for_Second_Calibration", "Lbl_Excavator_Review", "Lbl_Excavator_Measure_Linkage_for_Third_Calibration",
			"Lbl_Excavator_Review", "Task_MeasureupUSB" }, panels);
		Assert.Contains("[3] text: Lbl_Excavator_Review_ab_Sd\n[4] text: 2.236", session.Output.Replace("\r", ""));
		XDocument settings = XDocument.Load(CardFile(session, "EX1_Excavator_Settings.xml"));
		Assert.Equal("EX1", Element(settings, "Description").Value);
		// cnp is region 0's shot "1000 2003 12" with the first two numbers swapped: x 2003, z 12.
		Assert.Equal(2003, Number(Element(settings, "cnp"), "x"));
		Assert.Equal(12, Number(Element(settings, "cnp"), "z"));
		// along the machine's axis (the two points at north 1000.5) and up: A-B 2 by 1, B-G 2.5 by 1.2
		Assert.Equal(2.236, Number(Element(settings, "Blade_Angle_0to360"), "Blade_Angle_0to360"));
		// √(2.5² + 1.2²) = √7.69 ≈ 2.773.
		Assert.Equal(2.773, Number(Element(settings, "Blade_Angle_gt90_lt90"), "Blade_Angle_gt90_lt90"));
		Assert.Equal(1, Number(Element(settings, "Swing_Boom_Offset"), "Swing_Boom_Offset"), 9);
		// Region 0's elevation 12 minus the track shot's (region 11) elevation 9 gives 3; the
		// precision argument 9 compares to nine decimal places.
		Assert.Equal(3, Number(Element(settings, "dz_cnp_coq"), "dz_cnp_coq"), 9);
	}

	[Fact]
	public void WithoutAMemoryCardTheExportSaysSoAndTheLastPanelStays()
	{
		Session session = NewSession(card: false);
		// "ok" dismisses Err_NoUSB and "cancel" then leaves the card panel, which stays shown
		// until then.
		session.Run(() => SetUp(session), Dozer("D6").Concat(new[] { "ok", "cancel", "quit" }).ToArray());

		string output = session.Output.Replace("\r", "");
		Assert.Contains("message: Err_NoUSB\nbuttons: ok\n== Task_Measureup / Task_MeasureupUSB", output);
		Assert.EndsWith("cancelled\nworkflow> ", output);
	}

	[Fact]
	public void ADbiPaverMeasureupShowsItsCoplanarCheckAndWritesTheGraderSettings()
	{
		Session session = NewSession();
		session.Run(() => SetUp(session), DbiPaver("0 -1 10", "2 -1 10").Concat(new[] { "" })
			.Concat(Shots("0", "0.5 0 12", "1", "1.5 0 12")).Concat(new[] { "", "", "quit" }).ToArray());

		string output = session.Output.Replace("\r", "");
		// Both OCB points lie at the pan's elevation 10, so the coplanar check reports them in
		// tolerance.
		Assert.Contains("== Task_CoplanarResults / Task_CoplanarResults\n[1] text: Msg_MeasurementsInTolerance", output);
		XDocument settings = XDocument.Load(CardFile(session, "MeasureUp_Settings.xml"));
		Assert.Equal("Grader_Settings", settings.Root.Name.LocalName);
		// vbPASS (0, 2, 10) is region 3's corner "2 0 10" swapped, bdT (−1, 2, 10) the right OCB
		// point "2 −1 10" swapped, and P (0, 1.5, 12) the second target "1.5 0 12" swapped.
		Assert.Equal(new[] { 0, 2, 10.0 }, new[] { "x", "y", "z" }.Select(c => Number(Element(settings, "vbPASS"), c)));
		Assert.Equal(new[] { -1, 2, 10.0 }, new[] { "x", "y", "z" }.Select(c => Number(Element(settings, "bdT"), c)));
		Assert.Equal(new[] { 0, 1.5, 12 }, new[] { "x", "y", "z" }.Select(c => Number(Element(settings, "P"), c)));
	}

	[Fact]
	public void APlacerSpreaderMeasureupWritesTheDozerSettings()
	{
		Session session = NewSession();
		session.Run(() => SetUp(session), new[] { "MeasureupWorkflow", "1 PS", "3 Lbl_PlacerSpreader", "", "", "" }
			.Concat(Shots("0", "0 0 10", "1", "3 0 10")).Concat(new[] { "" })
			.Concat(Shots("0", "1 0 12", "1", "2 0 12")).Concat(new[] { "", "", "quit" }).ToArray());

		XDocument settings = XDocument.Load(CardFile(session, "Dozer_Settings.xml"));
		// The element order itself is asserted, so the writer's order is part of the file's
		// contract.
		Assert.Equal(new[] { "Description", "Date", "orPASS", "vbPASS", "S", "P" }, settings.Root.Elements().Select(e => e.Name.LocalName));
		// vbPASS y = 3 is region 1's shot "3 0 10" with its first two numbers swapped.
		Assert.Equal(3, Number(Element(settings, "vbPASS"), "y"));
		Assert.Equal(12, Number(Element(settings, "S"), "z"));
	}

	[Fact]
	public void ACurbAndGutterMeasureupWritesTheGradeControlSettings()
	{
		Session session = NewSession();
		session.Run(() => SetUp(session), new[] { "MeasureupWorkflow", "1 CG", "3 Lbl_CurbandGutter", "4 Lbl_Wirtgen", "5 Lbl_Left", "", "", "" }
			.Concat(Shots("0", "10 20 3", "1", "10 22 3")).Concat(new[] { "" })
			.Concat(Shots("0", "12 20 1", "1", "12 20.9 1", "2", "12 22 1.5")).Concat(new[] { "", "", "quit" }).ToArray()); // the first two 0.9 apart, 0.75 needed

		XDocument settings = XDocument.Load(CardFile(session, "GradeControl_Settings.xml"));
		Assert.Equal(new[] { "Description", "Date", "DSI", "DSA", "DES", "S", "P" }, settings.Root.Elements().Select(e => e.Name.LocalName));
		// DES holds the third mould point, region 2's "12 22 1.5", so its z is 1.5.
		Assert.Equal(1.5, Number(Element(settings, "DES"), "z"));
		// P's x 22 comes from the second first-round shot "10 22 3", swapped.
		Assert.Equal(22, Number(Element(settings, "P"), "x"));
		Assert.Equal(1, MeasureupSettings.Manufacturer.IntValue); // Wirtgen, the second of the curb's manufacturers
	}

	[Fact]
	public void TheReceiverResetStartsByNameAndWaitsForTheReceiver()
	{
		Session session = new Session();
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
		// Only the command name is typed, with no setup action.
		session.Run("ReceiverResetCommand", "quit");

		Assert.Contains("workflow> wait: Wait_Connecting\naccepted", session.Output.Replace("\r", ""));
		// The reset waits at least 50 seconds before "accepted", so this test runs that long.
		Assert.True(watch.Elapsed.TotalSeconds >= 50);
	}
}

/*
 * Drives each settings workflow through a scripted console Session and checks what the entries
 * left behind. OpenWorkOrder seeds site S1 with work order W1 and design D1, answers the opening
 * panels, then types the test's lines and ends with quit. Each test asserts the static
 * workflow-args values, the entry written to the work order's task log, and what Restart prints
 * when a second start reopens the work order and shows the same panel. AssertRefused checks that a
 * refused entry is followed at once by the same panel, so the user stays on it.
 */
using System.IO;
using System.Linq;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

/// <summary>
/// The settings workflows from the start, with the work order open: measurement, moving measurement,
/// stakeout, surface offset, plane offset, avoidance zone, stakeout line, check line.
/// </summary>
public class SettingsJobTests
{
	/// <summary>
	/// Starts the program on a fresh data folder, opens the work order W1 of the site S1 with the design D1
	/// as Main does, then types the lines.
	/// </summary>
	internal static Session OpenWorkOrder(params string[] lines)
	{
		// The same Session is passed to Restart and TaskLog: it owns the data folder, and its
		// Output keeps growing across starts.
		Session session = new Session();
		// The setup delegate seeds the project before any input is read. The six leading lines
		// choose S1, W1 and D1, each followed by an empty line that accepts the panel. The
		// trailing quit ends the run so that Open returns.
		session.Open(() =>
			{
				SCS900Project.GetProject(AllSiteSettings.ProjectPath).CreateWorkOrder("S1", "W1");
				SCS900Project.GetProject(AllSiteSettings.ProjectPath).CreateDesign("S1", "D1");
				// Saving a grid setting gives S1 stored site settings, so opening does not stop to
				// ask for them (SiteRulesTests shows a site without settings getting
				// Err_SiteXMLIsMissing).
				OpenWOWorkflowArgs.GridCoord.SetIntValue(1);
				SiteSettings.SaveSiteSettings("S1", new[] { OpenWOWorkflowArgs.GridCoord });
			},
			new[] { "1 S1", "", "1 W1", "", "1 D1", "" }.Concat(lines).Concat(new[] { "quit" }).ToArray());
		return session;
	}

	/// <summary>
	/// Starts the program again (the work order reopened, the site's task log not loaded as points) and
	/// shows the workflow's panel; what that start printed.
	/// </summary>
	internal static string Restart(Session session, string workflow)
	{
		// Output still holds the first start, so its length is taken first and only the text after
		// it is returned. If the first run printed 5000 characters, Substring(5000) is the restart
		// alone.
		int start = session.Output.Length;
		// "no" declines loading the site's task log as points, the workflow name shows its panel,
		// and cancel leaves it without changing anything.
		session.Open("no", workflow, "cancel", "quit");
		return session.Output.Substring(start);
	}

	/// <summary>The work order's task log.</summary>
	internal static string TaskLog(Session session)
	{
		// The log is at <data folder>/S1/W1/Output/W1.txt. ReadAllText throws if nothing was
		// logged, which fails the test.
		return File.ReadAllText(Path.Combine(session.DataFolder, "S1", "W1", "Output", "W1.txt"));
	}

	/// <summary>The error was shown and then the same panel again.</summary>
	internal static void AssertRefused(Session session, string error, string panel)
	{
		// Carriage returns are stripped so the match holds for either line ending. The panel
		// header must come on the very next line after the error.
		Assert.Contains("Error: " + error + "\n== " + panel, session.Output.Replace("\r", ""));
	}

	[Fact]
	public void MeasurementSettingsAreKeptSignedAndLoggedAndShownAgainAfterARestart()
	{
		// Fields are typed as "<field number> <value>", and an empty line submits the panel. The
		// first submit holds -0.25 and is refused. The second holds 0.25 with choice 2 in field 2
		// and choice 2 (Below) in field 3.
		Session session = OpenWorkOrder("MeasurementSettingWorkflow", "1 -0.25", "", "1 0.25", "2 2", "3 2", "4 0.05", "10 1", "11 2", "12", "");

		// A negative value typed into the field is refused. The sign comes only from field 3: 0.25
		// with Below is stored and logged as -0.25, while the field shows 0.250 m again.
		AssertRefused(session, "Err_TheValueCanNotBeNegative", "Workflow_MeasurementSettings");
		Assert.Equal(-0.25, MeasurementSettingWorkflowArgs.SurfaceOffset.DoubleValue);
		// Choice 2 in the offset-type combo is stored as 1, which shows as Value_Perpendicular
		// after the restart.
		Assert.Equal(1, MeasurementSettingWorkflowArgs.SurfaceOffsetType.IntValue);
		Assert.Equal(0.05, MeasurementSettingWorkflowArgs.HighTolerance.DoubleValue);
		Assert.True(MeasurementSettingWorkflowArgs.EnableMachineMeasureup.BoolValue);
		// Fields 10 and 11 of the measurement panel write to the road stakeout args, not to
		// MeasurementSettingWorkflowArgs.
		Assert.True(StakeoutRoadSettingWorkflowArgs.RoadIsMeasurementOffsetOptionEnabled.BoolValue);
		Assert.True(StakeoutRoadSettingWorkflowArgs.RoadDefaultPointInput.BoolValue);
		// A log entry is (title, label, value, ), with the value in metres to three decimals and
		// signed as stored.
		Assert.Contains("(Lbl_SurfaceOffset, Lbl_SurfaceOffset, -0.250 m, )", TaskLog(session));
		string restart = Restart(session, "MeasurementSettingWorkflow");
		Assert.Contains("[1] edit Lbl_SurfaceOffset: 0.250 m", restart);
		Assert.Contains("[2] combo Lbl_SurfaceOffsetType: Value_Perpendicular", restart);
		Assert.Contains("[3] combo ApplySurfaceOffset: Value_Below", restart);
		Assert.Contains("[4] edit Lbl_ToleranceAbove: 0.050 m", restart);
		Assert.Contains("[10] combo Lbl_MeasurementOffset: Value_Enabled", restart);
		Assert.Contains("[11] combo: Lbl_PointCode", restart);
		Assert.Contains("1. [x] Item_EnableMachineMeasureup", restart);
	}

	[Fact]
	public void MovingMeasurementTargetHeightAndIntervalsAreKeptAndShownAgainAfterARestart()
	{
		// "5 -1" is refused as negative, then intervals 2 and 0.2 are accepted.
		Session session = OpenWorkOrder("MovingMeasurementSettingWorkflow", "1 1.8", "5 -1", "", "5 2", "6 0.2", "");

		// HR is read before it is reset, so the 1.8 the workflow pushed to the instrument can
		// still be asserted afterwards.
		double targetHeight = InstrumentsInterface.TheInstruments.HR;
		InstrumentsInterface.TheInstruments.HR = 0; // the instrument outlives the program's starts in the tests
		AssertRefused(session, "Err_TheValueCanNotBeNegative", "Workflow_MovingMeasurementSettings");
		// One entry sets both the remembered vehicle target height and the instrument's HR.
		Assert.Equal(1.8, TsSetupArgs.LastVehicleTargetHt.DoubleValue);
		Assert.Equal(1.8, targetHeight);
		Assert.Equal(2, MovingMeasurementSettingArgs.Density.DoubleValue);
		Assert.Equal(0.2, MovingMeasurementSettingArgs.ElevationChange.DoubleValue);
		string restart = Restart(session, "MovingMeasurementSettingWorkflow");
		Assert.Contains("[1] edit Lbl_TargetHeight: 1.800 m", restart);
		Assert.Contains("[5] edit Lbl_HorizontalInterval: 2.000 m", restart);
		Assert.Contains("[6] edit Lbl_VerticalInterval: 0.200 m", restart);
	}

	[Fact]
	public void StakeoutSettingsAreKeptAndLoggedAndShownAgainAfterARestart()
	{
		// The lone "1" submits an empty tolerance and "4 0" a zero stake length. Both are refused
		// with Err_NotAValidValue before the final values are accepted.
		Session session = OpenWorkOrder("StakeoutSettings", "1", "", "1 0.02", "2 3", "4 0", "", "4 1.5", "6 0.25", "");

		AssertRefused(session, "Err_NotAValidValue", "Menu_StakeoutSettings");
		// Splitting on the error text gives one more part than its occurrences: three parts mean
		// two refusals.
		Assert.Equal(2, session.Output.Split(new[] { "Error: Err_NotAValidValue" }, System.StringSplitOptions.None).Length - 1);
		Assert.Equal(0.02, StakeoutSettingArgs.HorizontalTolerance.DoubleValue);
		// Choice 3 in field 2 selects the measured-point placement.
		Assert.Equal((int)StakeoutSettingArgs.StakeMarkingTypes.MeasuredPoint, StakeoutSettingArgs.StakePlacement.IntValue);
		Assert.Equal(1.5, StakeoutSettingArgs.WorkingStakeLength.DoubleValue);
		Assert.Equal(0.25, StakeoutSettingArgs.CutFillInterval.DoubleValue);
		// This entry logs the stake length as plain 1.5, with no unit or fixed decimals.
		Assert.Contains("(Log_StakeoutSettings, Lbl_WorkingStakeLength, 1.5, )", TaskLog(session));
		string restart = Restart(session, "StakeoutSettings");
		// After the restart, the panel header carries the placement choice through a formatted
		// label.
		Assert.Contains("== Menu_StakeoutSettings / ValueLabelWithValueFormat(Lbl_ElevationRefMethod, Item_StakePlacement_MeasuredPt)", restart);
		Assert.Contains("[1] edit Lbl_HorizontalTolerance: 0.020 m", restart);
		Assert.Contains("[4] edit Lbl_WorkingStakeLength: 1.500 m", restart);
		Assert.Contains("[6] edit Lbl_CutFillIInterval: 0.250 m", restart);
	}

	[Fact]
	public void StakeoutSurfaceOffsetIsKeptSignedAndLoggedAndShownAgainAfterARestart()
	{
		// "abc" is refused as no number. Then 0.3 with Below (field 3, choice 2) is stored and
		// logged as -0.3.
		Session session = OpenWorkOrder("SurfaceOffsetSettings", "1 abc", "", "1 0.3", "2 2", "3 2", "");

		AssertRefused(session, "Err_InvalidNumber", "Title_SurfaceOffset");
		Assert.Equal(-0.3, StakeoutSettingArgs.SurfaceOffset.DoubleValue);
		Assert.Equal(1, StakeoutSettingArgs.SurfaceOffsetType.IntValue);
		Assert.Contains("(Title_SurfaceOffset, Lbl_SurfaceOffset, -0.300 m, )", TaskLog(session));
		string restart = Restart(session, "SurfaceOffsetSettings");
		Assert.Contains("[1] edit Lbl_SurfaceOffset: 0.300 m", restart);
		Assert.Contains("[2] combo Lbl_SurfaceOffsetType: Value_Perpendicular", restart);
		Assert.Contains("[3] combo ApplySurfaceOffset: Value_Below", restart);
	}

	[Fact]
	public void PlaneOffsetIsKeptSignedAndLoggedAndShownAgainAfterARestart()
	{
		// The plane offset panel reuses the surface offset title. Field 2 is left alone, so
		// PlaneOffsetType stays 0, while Below signs 0.4 as -0.4.
		Session session = OpenWorkOrder("PlaneOffsetWorkflow", "1 x", "", "1 0.4", "3 2", "");

		AssertRefused(session, "Err_InvalidNumber", "Title_SurfaceOffset");
		Assert.Equal(-0.4, StakeoutPlaneSettingsArgs.PlaneOffsetValue.DoubleValue);
		Assert.Equal(0, StakeoutPlaneSettingsArgs.PlaneOffsetType.IntValue);
		Assert.Contains("(Title_SurfaceOffset, Lbl_SurfaceOffset, -0.400 m, )", TaskLog(session));
		string restart = Restart(session, "PlaneOffsetWorkflow");
		Assert.Contains("[1] edit Lbl_SurfaceOffset: 0.400 m", restart);
		Assert.Contains("[3] combo ApplySurfaceOffset: Value_Below", restart);
	}

	[Fact]
	public void AvoidanceZoneToleranceGoesToTheMapAndShowsAgainAfterARestart()
	{
		// No work order is opened here: the avoidance zone panel runs straight from the start, and
		// its tolerance lands on the plan map.
		Session session = new Session().Run("AvoidanceZoneSettingsWorkflow", "1 2.5", "", "quit");

		Assert.Contains("accepted", session.Output);
		Assert.Equal(2.5, ((PlanMap)WorkflowManager.Instance.Feature.MapManager.GetPlanMap()).AvoidanceZoneTolerance);
		int firstStart = session.Output.Length;
		session.Run("AvoidanceZoneSettingsWorkflow", "cancel", "quit");
		Assert.Contains("edit Lbl_AvoidanceZoneTolerance: 2.500 m", session.Output.Substring(firstStart));
	}

	[Fact]
	public void AvoidanceZoneToleranceThatMakesNoZoneOrIsNoNumberIsRefused()
	{
		// Zero is refused as making no zone, "abc" as no number, and a bare "1" submits an empty
		// field. The tolerance shown stays at 1.000 m, and the second opening shows it unchanged.
		Session session = new Session().Run("AvoidanceZoneSettingsWorkflow", "1 0", "", "1 abc", "", "1", "", "cancel",
			"AvoidanceZoneSettingsWorkflow", "cancel", "quit");

		Assert.Contains("Error: Warning_ZoneToleranceInvalid", session.Output);
		Assert.Contains("Error: Err_InvalidNumber", session.Output);
		Assert.Equal(2, session.Output.Split(new[] { "edit Lbl_AvoidanceZoneTolerance: 1.000 m" }, System.StringSplitOptions.None).Length - 1);
	}

	[Fact]
	public void StakeoutLineParametersAreKeptSignedAndLoggedAndShownAgainAfterARestart()
	{
		// "8 UserEntered" picks the elevation choice by name. The bare "9" (empty elevation) is
		// refused with EnterLineElevation, and "12 0" (zero station interval) with
		// Err_NotAValidValue.
		Session session = OpenWorkOrder("GetStakeoutLineParamsWorkflow", "2 1", "3 1.5", "5 2", "6 0.2", "8 UserEntered", "9", "",
			"9 100", "11 50", "12 0", "", "12 5", "13 2", "14 1", "");

		AssertRefused(session, "EnterLineElevation", "Workflow_StkOutLineSettings");
		AssertRefused(session, "Err_NotAValidValue", "Workflow_StkOutLineSettings");
		// Offsets are signed by their combos: 1.5 left of the line becomes -1.5, and 0.2 below
		// becomes -0.2. The panel shows them unsigned beside the combo.
		Assert.Equal(-1.5, StakeoutSettingArgs.LineHOffset.DoubleValue);
		Assert.Equal(-0.2, StakeoutSettingArgs.LineVOffset.DoubleValue);
		Assert.Equal((int)StakeoutSettingArgs.StakeLineElevations.UserEntered, StakeoutSettingArgs.StakeLineElevation.IntValue);
		Assert.Equal(100, StakeoutSettingArgs.UserEnteredLineElev.DoubleValue);
		Assert.Equal(50, StakeoutSettingArgs.LineStartStation.DoubleValue);
		Assert.Equal(5, StakeoutSettingArgs.StationInterval.DoubleValue);
		// Choice 2 in field 13 is stored as 1 and choice 1 in field 14 as 1, so choices do not map
		// to stored values the same way in every combo.
		Assert.Equal(1, StakeoutSettingArgs.StationAdvanceMethod.IntValue);
		Assert.Equal(1, StakeoutSettingArgs.LineGenerateTangents.IntValue);
		string log = TaskLog(session);
		Assert.Contains("(Workflow_StkOutLineSettings, Column_HorizOffset, -1.500 m, )", log);
		Assert.Contains("(Workflow_StkOutLineSettings, Lbl_LineElevation, 100.000 m, )", log);
		string restart = Restart(session, "GetStakeoutLineParamsWorkflow");
		Assert.Contains("[2] combo: Value_LeftOfLine", restart);
		Assert.Contains("[3] edit: 1.500", restart);
		Assert.Contains("[5] combo: Value_Below", restart);
		Assert.Contains("[9] edit Lbl_LineElevation: 100.000 m", restart);
		Assert.Contains("[11] edit Lbl_LineStartStation: 50.000 m", restart);
		Assert.Contains("[12] edit Lbl_StationInterval: 5.000 m", restart);
		Assert.Contains("[13] combo Lbl_AutoAdvance: Item_AutoAdvance_ToNextStation", restart);
		Assert.Contains("[14] combo Lbl_CreateNodes: Value_Yes", restart);
	}

	[Fact]
	public void CheckLineParametersAreKeptAndLoggedAndShownAgainAfterARestart()
	{
		// The check-line panel reuses the stakeout line title. "-1" typed into the offset is
		// refused, and 0.5 with no side chosen stays positive, right of the line.
		Session session = OpenWorkOrder("GetCheckLineParamsWorkflow", "3 -1", "", "3 0.5", "8 User", "9 12.5", "11 20", "");

		AssertRefused(session, "Err_NotAValidValue", "Workflow_StkOutLineSettings");
		Assert.Equal(0.5, CheckSettingArgs.LineHOffset.DoubleValue);
		Assert.False(CheckSettingArgs.LineIsLeft.BoolValue);
		Assert.Equal((int)CheckSettingArgs.CheckLineElevations.User, CheckSettingArgs.CheckLineElevation.IntValue);
		Assert.Equal(12.5, CheckSettingArgs.UserEnteredLineElev.DoubleValue);
		Assert.Equal(20, CheckSettingArgs.LineStartStation.DoubleValue);
		Assert.Contains("(Workflow_StkOutLineSettings, Lbl_LineElevation, 12.500 m, )", TaskLog(session));
		string restart = Restart(session, "GetCheckLineParamsWorkflow");
		Assert.Contains("[2] combo: Value_RightOfLine", restart);
		Assert.Contains("[3] edit: 0.500", restart);
		Assert.Contains("[8] combo Lbl_StakeoutElev: User", restart);
		Assert.Contains("[9] edit Lbl_LineElevation: 12.500 m", restart);
		Assert.Contains("[11] edit Lbl_LineStartStation: 20.000 m", restart);
	}
}

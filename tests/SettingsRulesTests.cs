/*
 * Each test drives a settings workflow by feeding it panel input lines, and then checks the
 * printed output and the static workflow args that remain. An input line is a field number and a
 * value, an empty line accepts, and "cancel" leaves. A refused value is detected by counting an
 * error line that is directly followed by the same panel heading again, which shows the panel
 * stayed open.
 */
using System.IO;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

/// <summary>The rules the settings workflows rest on: the fixed-time interval, missing and surface offsets, the line's distances and elevation.</summary>
public class SettingsRulesTests
{
	[Fact]
	public void FixedTimeIntervalMustBeAWholeNumberAboveZero()
	{
		// Field 4 set to "2" picks Item_FixedTime. Of the refused intervals 0, "x" and -3, the
		// assertions below expect one negative-value error and two not-a-valid-value errors; 5 is
		// accepted. The panel is then reopened and cancelled to show what was stored.
		Session session = SettingsJobTests.OpenWorkOrder("MovingMeasurementSettingWorkflow", "4 2", "5 0", "", "5 x", "", "5 -3", "", "5 5", "",
			"MovingMeasurementSettingWorkflow", "cancel");
		InstrumentsInterface.TheInstruments.HR = 0; // accepting set the target height

		SettingsJobTests.AssertRefused(session, "Err_TheValueCanNotBeNegative", "Workflow_MovingMeasurementSettings");
		Assert.Equal(2, session.Output.Split(new[] { "Error: Err_NotAValidValue\n== Workflow_MovingMeasurementSettings" }, System.StringSplitOptions.None).Length - 1);
		Assert.Equal(5, MovingMeasurementSettingArgs.Time.IntValue);
		// The combo stores a zero-based index, so the second listed item, Item_FixedTime, is kept
		// as 1.
		Assert.Equal(1, MovingMeasurementSettingArgs.RecordIntervalMode.IntValue);
		Assert.Contains("[4] combo Lbl_RecordMode: Item_FixedTime\n      1. Item_FixedDistance\n      2. Item_FixedTime\n[5] edit Lbl_TimeInterval: 5\ncancelled",
			session.Output.Replace("\r", ""));
	}

	[Fact]
	public void EmptySurfaceOffsetIsKeptAsNoOffsetOnEitherSide()
	{
		// Input "1" with no value empties field 1 before accepting. The panel is then reopened and
		// cancelled.
		Session session = SettingsJobTests.OpenWorkOrder("SurfaceOffsetSettings", "1", "3 2", "", "SurfaceOffsetSettings", "cancel");

		// An empty offset is stored as the missing-value sentinel, not as zero.
		Assert.Equal(NLConstants.MissingDoubleValue, StakeoutSettingArgs.SurfaceOffset.DoubleValue);
		// Only the output after the last "accepted" is checked, which is the reopened panel, and
		// it shows the field blank.
		Assert.Contains("[1] edit Lbl_SurfaceOffset: \n", session.Output.Substring(session.Output.LastIndexOf("accepted")).Replace("\r", ""));
	}

	[Fact]
	public void WithADesignSurfaceTheLineTakesItsElevationWithTheSignedSurfaceOffset()
	{
		Session session = new Session();
		session.Run(() =>
			{
				PointJobTests.OpenJob(session);
				Surfaces.Open(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane));
			},
			"GetStakeoutLineParamsWorkflow", "8 Surface", "10 2", "11 0.5", "12 2", "", "quit");
		// The design surface lives on the shared database singleton, so it is closed so that later
		// tests do not see it.
		SCS900ShapeObjectDB.Instance.CloseDesignSurface();

		Assert.Contains("      2. Surface\n      3. SurfaceAlongLine\n", session.Output.Replace("\r", ""));
		Assert.Equal((int)StakeoutSettingArgs.StakeLineElevations.Surface, StakeoutSettingArgs.StakeLineElevation.IntValue);
		// The 0.5 entered in field 11 is stored as -0.5 once field 10 is set to its second item.
		Assert.Equal(-0.5, StakeoutSettingArgs.SurfaceOffset.DoubleValue);
		// Field 12 set to "2" is stored as index 1, and the work order's output log records it as
		// Value_Perpendicular.
		Assert.Equal(1, StakeoutSettingArgs.SurfaceOffsetType.IntValue);
		Assert.Contains("(Workflow_StkOutLineSettings, Lbl_SurfaceOffsetType, Value_Perpendicular, )",
			File.ReadAllText(Path.Combine(session.DataFolder, "S1", "W1", "Output", "W1.txt")));
	}

	[Fact]
	public void LineOffsetOrStartStationThatIsNoDistanceIsRefusedAndThePanelStays()
	{
		// Inputs -0.2, "abc" and "x" are the three refused entries; 0.2 is taken but then dropped
		// by the cancel.
		Session session = SettingsJobTests.OpenWorkOrder("GetStakeoutLineParamsWorkflow", "6 -0.2", "", "6 abc", "", "6 0.2", "10 x", "", "cancel");

		Assert.Equal(3, session.Output.Split(new[] { "Error: Err_NotAValidValue\n== Workflow_StkOutLineSettings" }, System.StringSplitOptions.None).Length - 1);
		Assert.Contains("cancelled", session.Output);
		Assert.Equal(0, StakeoutSettingArgs.LineVOffset.DoubleValue);
	}

	[Fact]
	public void AnEmptyLineElevationIsRefusedOnlyWhenTheLineTakesTheUserEnteredElevation()
	{
		// Input "9" empties the elevation while UserEntered is chosen. Switching to Tilted, or to
		// None on the check-line panel, lets the empty value be accepted.
		Session session = SettingsJobTests.OpenWorkOrder("GetStakeoutLineParamsWorkflow", "8 UserEntered", "9", "8 Tilted", "",
			"GetCheckLineParamsWorkflow", "8 User", "9", "8 None", "");

		Assert.DoesNotContain("EnterLineElevation", session.Output);
		Assert.Equal((int)StakeoutSettingArgs.StakeLineElevations.Tilted, StakeoutSettingArgs.StakeLineElevation.IntValue);
		Assert.Equal((int)CheckSettingArgs.CheckLineElevations.None, CheckSettingArgs.CheckLineElevation.IntValue);
	}
}

using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Xunit;

public class SettingsJobTests
{
	[Fact]
	public void AvoidanceZoneToleranceGoesToTheMapAndShowsAgainAfterARestart()
	{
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
		Session session = new Session().Run("AvoidanceZoneSettingsWorkflow", "1 0", "", "1 abc", "", "1", "", "cancel",
			"AvoidanceZoneSettingsWorkflow", "cancel", "quit");

		Assert.Contains("Error: Warning_ZoneToleranceInvalid", session.Output);
		Assert.Contains("Error: Err_InvalidNumber", session.Output);
		Assert.Equal(2, session.Output.Split(new[] { "edit Lbl_AvoidanceZoneTolerance: 1.000 m" }, System.StringSplitOptions.None).Length - 1);
	}
}

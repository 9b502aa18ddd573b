/*
 * Tests for general-purpose workflows: the root data folder, remembered across starts, and the
 * choice-list and radio-choice panels configured through SelectChoicesArgs. They also cover the
 * test data grid and the description help panel. Run starts the program on a named workflow with
 * scripted input. Start only queues the input, and the test then creates and executes the workflow
 * itself.
 */
using System.Collections.Generic;
using System.IO;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

public class WorkflowJobTests
{
	[Fact]
	public void RootDataFolderIsCreatedAndRememberedOnTheNextStart()
	{
		Session session = new Session();
		string folder = Path.Combine(session.DataFolder, "Projects");
		session.Run("EnterRootDataFolderWorkflow", "2 " + folder, "", "quit");

		Assert.True(Directory.Exists(folder));
		Assert.Contains("accepted", session.Output);
		// This marks where the second start's output begins, so the next check sees only the
		// reopened panel.
		int firstStart = session.Output.Length;
		session.Run("EnterRootDataFolderWorkflow", "cancel", "quit");
		Assert.Contains("edit Lbl_DirectoryName: " + folder, session.Output.Substring(firstStart));
	}

	[Fact]
	public void AnEmptyOrUncreatableRootDataFolderIsRefusedWithTheCodesError()
	{
		// Input "2" with no value empties field 2, so accepting is refused until the cancel.
		Session session = new Session().Run("EnterRootDataFolderWorkflow", "2", "", "cancel", "quit");

		Assert.Contains("Error: Err_NotAValidValue", session.Output);
		Assert.Contains("cancelled", session.Output);
		// After the refusal, the project path is still the session's data folder.
		Assert.Equal(session.DataFolder, AllSiteSettings.ProjectPath);

		// A folder under a file can't be made: the panel stays with the same error.
		string file = session.WriteFile("notes.txt", "x");
		int firstStart = session.Output.Length;
		session.Run("EnterRootDataFolderWorkflow", "2 " + Path.Combine(file, "Projects"), "", "cancel", "quit");
		Assert.Contains("Error: Err_NotAValidValue", session.Output.Substring(firstStart));
		Assert.Contains("cancelled", session.Output.Substring(firstStart));
		Assert.Equal(session.DataFolder, AllSiteSettings.ProjectPath);
	}

	/// <summary>
	/// Casts the workflow's args to SelectChoicesArgs and fills in the title and choices. The same
	/// args object is returned, so the test can read the selection after Execute.
	/// </summary>
	private static SelectChoicesArgs Choices(IWorkflow workflow, params string[] choices)
	{
		SelectChoicesArgs args = (SelectChoicesArgs)workflow.Args;
		args.WorkflowTitle = NLSmartString.FromFixedText("Pick");
		args.SelectChoices = new List<string>(choices).ConvertAll(c => (NLSmartString)c);
		return args;
	}

	[Fact]
	public void ChoiceListReturnsThePickedChoiceAndRefusesNoChoice()
	{
		// Accepting first with nothing picked raises Err_SelectOneChoice; "1 Beta" then picks the
		// second choice.
		Session session = new Session().Start(new[] { "", "1 Beta", "" });
		IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WTYPE_SELECTCHOICE);
		SelectChoicesArgs args = Choices(workflow, "Alpha", "Beta");

		Assert.True(workflow.Execute());
		Assert.Contains("Error: Err_SelectOneChoice", session.Output);
		Assert.Contains("2. Beta", session.Output);
		Assert.Equal("Beta", args.SelectedChoiceName.ToString());
		// The index is zero-based: Beta is listed second, so its index is 1.
		Assert.Equal(1, args.SelectedChoiceIndex);
	}

	[Fact]
	public void RadioChoicesAskTheCallersCheckBeforeTakingTheChoice()
	{
		// "2 1" picks the first radio choice, which the validator rejects; "2 2" picks the second,
		// which it accepts.
		Session session = new Session().Start(new[] { "2 1", "", "2 2", "" });
		IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.Workflow_BoundaryChoices);
		SelectChoicesArgs args = Choices(workflow, "Create", "Let the app form it");
		args.SelectTextLabel = NLSmartString.FromFixedText("Boundary?");
		args.SelectError = NLSmartString.FromFixedText("Not that one");
		// The caller's check passes only for index 1, so picking index 0 shows the SelectError
		// text.
		args.SetExternalTask(WORKFLOW_EXTERNAL_TASK_TYPE.VALIDATE_MAIN_TASK, index => (int)index == 1);

		Assert.True(workflow.Execute());
		Assert.Contains("text: Boundary?", session.Output);
		Assert.Contains("Error: Not that one", session.Output);
		Assert.Equal(1, args.SelectedChoiceIndex);
		Assert.Equal("Let the app form it", args.SelectedChoiceName.ToString());
	}

	[Fact]
	public void TestDataGridShowsTheWaitMessageThenTheGrid()
	{
		Session session = new Session().Run("TestDataGridWorkflow", "", "quit");

		Assert.Contains("wait: ", session.Output);
		Assert.Contains("grid: 100 rows", session.Output);
		// Row 99 is the last of the 100 rows.
		Assert.Contains("99 | 99 | [x]", session.Output);
		Assert.Contains("accepted", session.Output);
	}

	[Fact]
	public void DescriptionHelpOnlyCloses()
	{
		// The help panel offers only a close button, which maps to cancel.
		Session session = new Session().Run("MeasureupDescriptionHelpWorkflow", "", "cancel", "quit");

		Assert.Contains("== Lbl_Description / Lbl_Description", session.Output);
		Assert.Contains("text: Msg_MeasureUpDescription", session.Output);
		Assert.Contains("buttons: cancel (Btn_Close)", session.Output);
		Assert.Contains("cancelled", session.Output);
	}
}

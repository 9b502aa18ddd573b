// Stand-in for the host's marking of a check-report issue: the issue's text and a photo are typed at
// the console, the point is measured (a typed shot) and saved through the module's WORKFLOW_ADD_POINT
// with the issue, as the host does: the issue as a feature code whose attributes are the text and the
// photo, the photo copied into the work order's media folder. The host's features build this against
// the module, so it is compiled with it.
using System.IO;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.FeatureSet
{
	/// <summary>
	/// Marks an issue: asks its text and a photo (a path; empty for none), takes the shot and saves the
	/// point with the issue, which the save then sends to the fleet service.
	/// </summary>
	public class MarkIssueWorkflow : IWorkflow
	{
		/// <summary>The feature code the host marks issues with.</summary>
		public const string IssueCode = WorkflowArgsNames.IssueParamName;

		public MarkIssueWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public bool Execute()
		{
			ConsoleUIFactory ui = WorkflowManager.Instance.UIFactory;
			ui.WriteLine("issue:");
			string text = ui.ReadLine();
			if (text == null)
				return false;
			string photo;
			while (true)
			{
				ui.WriteLine("photo (path, empty for none):");
				photo = ui.ReadLine();
				if (photo == null)
					return false;
				if (photo.Length == 0 || File.Exists(photo))
					break;
				ui.WriteLine("?");
			}
			TSShotData shot;
			NLLocation location = InstrumentsInterface.TheInstruments.MeasurePoint(out shot);
			if (location == null)
				return false;

			FxlCodeAttribute issue = new FxlCodeAttribute(IssueCode);
			issue.AddAttribute(new FXLStringAttribute(text));
			if (photo.Length > 0)
			{
				string kept = Path.Combine(Directory.CreateDirectory(WOSettings.Instance.MediaPath).FullName, Path.GetFileName(photo));
				if (Path.GetFullPath(photo) != kept)
					File.Copy(photo, kept, true);
				issue.AddAttribute(new FXLPhotoAttribute(Path.GetFileName(photo)));
			}

			IWorkflow save = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_ADD_POINT);
			save.Args.SetData(WorkflowConstant.RawLocation, location);
			save.Args.SetData(WorkflowConstant.DeviceData, new TsDeviceData(shot));
			save.Args.SetData(WorkflowConstant.PointType, jobPointSubType.PlainPoint);
			save.Args.SetData(WorkflowConstant.PointNameType, PointNameTypes.NextDefaultPointName);
			save.Args.SetData(WorkflowArgsNames.PointNameTypeParamName, PointNameTypes.PointManuallyEntered);
			save.Args.SetData(WorkflowConstant.StreetName, string.Empty);
			((SaveObjectWorkflowArgs)save.Args).IssueFXL = issue;
			save.Args.SetData(WorkflowArgsNames.IssueParamName, issue);
			return save.Execute();
		}
	}
}

/*
 * Asks the user for the root data folder, creates it if needed and saves its path as the project
 * path. The panel shows a caption and an editable path field, prefilled with the UI factory's
 * default data directory. Validation reads that field, makes sure the folder exists and writes
 * AllSiteSettings.ProjectPath, so all the work is done once validation returns true.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
	using Brimeto.SCS900.Framework;
	using Brimeto.SCS900.Framework.Workflow;
	using Brimeto.SCS900.Resources;
	using Brimeto.SCS900.Framework.Settings;

	using System.IO;
	using Brimeto.SCS900.Framework.WorkflowArgs.Search;
	using Brimeto.SCS900.UI;
	using System.Drawing;

	/// <summary>
	/// Runs a single EnterRootDataFolderTask, built from the same workflow args.
	/// </summary>
	public class EnterRootDataFolderWorkflow : DataBaseSingleTaskWorkflow
	{
		public EnterRootDataFolderWorkflow(IWorkflowArgs args) : base(args, new EnterRootDataFolderTask(args))
		{
		}
	}

	public class EnterRootDataFolderTask : WorkflowPanelTask
	{
		public override Brimeto.Notelib.NLSmartString TaskName { get { return SCS900Strings.Task_EnterRootDataFolderLoc; } }

		IGCStaticTextControl fileWarningCntrl;
		/// <summary>
		/// Created in OnCreatePanel and read in OnValidateData, so the panel must exist before
		/// validation runs.
		/// </summary>
		IGCEditableTextControl fileLocationCntrl;

		public EnterRootDataFolderTask( IWorkflowArgs args ) : base(args)
		{
		}

		protected override bool OnCreatePanel( IGCExpandablePanel panel, IGCUIFactory UIFactory )
		{
			fileWarningCntrl = UIFactory.CreateStaticTextControl();
			fileWarningCntrl.StaticText = SCS900Strings.ValueLabelFormat(SCS900Strings.Lbl_DirectoryPathOfAppData);
			fileWarningCntrl.IsMultiLine = true;
			fileWarningCntrl.TextColor = Color.Black;
			fileWarningCntrl.HasBorder = false;
			panel.AddControl(fileWarningCntrl);

			fileLocationCntrl = UIFactory.CreateEditableTextControl();
			fileLocationCntrl.LabelText = SCS900Strings.Lbl_DirectoryName;
			((IGCLabeledControl)fileLocationCntrl).ValueWidthType = UIControlWidthType.Long;
			// Accepting the panel without editing uses the factory's default data directory.
			fileLocationCntrl.ValueText = UIFactory.DefaultDataDirectory;

			panel.AddControl(fileLocationCntrl);

			return true;
		}

		protected override bool OnValidateData( out Brimeto.Notelib.NLSmartString errorMsg )
		{
			errorMsg = null;

			// A null or empty value is refused before the file system is touched.
			if (fileLocationCntrl.ValueText == null || fileLocationCntrl.ValueText.IsEmpty())
			{
				errorMsg = SCS900Strings.Err_NotAValidValue;
				return false;
			}

			string projectPath = fileLocationCntrl.ValueText.ToString();

			// Directory creation happens during validation, so the folder exists before
			// ProjectPath is set; a path that can't be made is refused with the same error.
			try
			{
				if (!Directory.Exists(projectPath))
					Directory.CreateDirectory(projectPath);
			}
			catch
			{
				errorMsg = SCS900Strings.Err_NotAValidValue;
				return false;
			}

			// Only reached once the folder exists, either found or just created.
			AllSiteSettings.ProjectPath = projectPath;

			return true;
		}

		/// <summary>
		/// There is nothing left to do here, because validation already stored the path.
		/// </summary>
		protected override bool OnAction()
		{
			return true;
		}

	}

}

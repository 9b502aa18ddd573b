/*
 * Exports project data for a selected site to a target folder in one of two device layouts
 * (Earthworks or other). The workflow creates one task, which serves as both its initial and final
 * task, and hands the command a back-reference to itself. The command reads the task's option,
 * device option and target path. It then clears and prepares the design or linework folder, copies
 * or converts the site DC file into a config file, and writes the surface, design or linework
 * output. Messages are stored in fields during OnExecute and shown by OnFinish.
 */
using System;
using System.Linq;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.Notelib;
using System.IO;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Data;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;

/// <summary>
/// Runs as the workflow's final command and does all file work synchronously; it gets everything it
/// needs through ExportWorkflow.m_Task.
/// </summary>
internal class ExportToGCS900Command : SynchronousCommand
{
	/// <summary>
	/// Must be assigned before OnExecute runs; OnCreateFinalCommand sets it, and OnExecute
	/// dereferences it without a null check.
	/// </summary>
	public ExportToGCS900Workflow ExportWorkflow;
	/// <summary>
	/// Null means no error; it is set either directly on failure or through out parameters of task
	/// calls.
	/// </summary>
	public NLSmartString ErrorMessage;
	public NLSmartString SuccessMessage;

	public override bool IsCancelEnabled
	{
		get { return true; }
	}
	protected override NLSmartString InitMsg
	{
		get
		{
			return SCS900Strings.Wait_WritingDataToCard;
		}
	}

	public ExportToGCS900Command(WorkflowPanelTask task) : base(task) {}

	/// <summary>
	/// Steps run in a fixed order, and the first failing step returns false with ErrorMessage set:
	/// geo data, folder preparation, design checks, DC resolution, config copy, content export,
	/// then the success message.
	/// </summary>
	protected override bool OnExecute()
	{
		// Cleared so that a repeated execution does not carry a stale message into OnFinish.
		ErrorMessage = null;
		SuccessMessage = null;

		string savePath = ExportWorkflow.m_Task.m_strTargetPath;
		string designPath = "";

		if(ExportWorkflow.m_Task.SelectedDeviceOption == ExportToGCS900Task.DeviceOptions.Earthworks)
		{
			// Geo data and control points are copied only for Earthworks with a calibrated
			// projection. Both calls write ErrorMessage, so the second call's value replaces the
			// first, and neither call stops the export.
			if( SCS900ShapeObjectDB.Instance.GetProjectionEngine().IsCalibrated() )
			{
				ExportWorkflow.m_Task.CopyGeoData(savePath, out ErrorMessage);
				ExportWorkflow.m_Task.CopyControlPoints(savePath, out ErrorMessage);
			}
		}

		if(ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopyDesign || ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopySurface)
		{
			string description = "";
			string name;

			// The folder name comes from one of three places: the workflow-args design for an
			// Earthworks design, the task's selected design for other designs, or the trimmed name
			// text box for surfaces.
			if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopyDesign &&
				ExportWorkflow.m_Task.SelectedDeviceOption == ExportToGCS900Task.DeviceOptions.Earthworks)
			{
				name = Brimeto.SCS900.Framework.WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.StringValue;
			}
			else if ( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopyDesign )
			{
				ExportWorkflow.m_Task.GetSelectedDesign( out description, out name );
			}
			else
			{
				name = ExportWorkflow.m_Task.m_textBoxDesignNameControl.ValueText.ToString().Trim();
			}

			// For example, savePath "E:\Machine" with name "Pad1" gives "E:\Machine\Pad1".
			designPath = Path.Combine(savePath,name);

			// delete the folder/files if it already exists
			if(Directory.Exists(designPath))
			{
				// The existing folder is removed recursively; if that fails, the export stops
				// before anything new is written.
				try
				{
					Directory.Delete(designPath,true);
				}
				catch
				{
					ErrorMessage = SCS900Strings.Err_FailToRemoveDesignOnMemoryCard;
					return false;
				}
			}

			// Create Design Folder on SD Card
			try
			{
				// For Earthworks the folder is only cleared, not recreated, but designPath stays
				// non-empty and is used later.
				if(ExportWorkflow.m_Task.SelectedDeviceOption != ExportToGCS900Task.DeviceOptions.Earthworks)
					Directory.CreateDirectory(designPath);
			}
			catch
			{
				ErrorMessage = SCS900Strings.Err_FailToCreateDesignOnMemoryCard;
				return false;
			}
		}
		else if(ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.MeasuredLinework)
		{
			// The linework folder is named after the task's m_fileName and is prepared the same
			// way as the design folder.
			designPath = Path.Combine( savePath, ExportWorkflow.m_Task.m_fileName);

			// delete the folder/files if it already exists
			if(Directory.Exists(designPath))
			{
				try
				{
					Directory.Delete(designPath,true);
				}
				catch
				{
					ErrorMessage = SCS900Strings.Err_FailToRemoveDesignOnMemoryCard;
					return false;
				}
			}

			// Create Design Folder on SD Card
			try
			{
				if(ExportWorkflow.m_Task.SelectedDeviceOption != ExportToGCS900Task.DeviceOptions.Earthworks)
					Directory.CreateDirectory(designPath);
			}
			catch
			{
				ErrorMessage = SCS900Strings.Err_FailToCreateDesignOnMemoryCard;
				return false;
			}
		}

		// Defaults to the site from the workflow args; CopyDesign may replace it below.
		string siteID = Brimeto.SCS900.Framework.WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue;

		if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopyDesign &&
			ExportWorkflow.m_Task.SelectedDeviceOption != ExportToGCS900Task.DeviceOptions.Earthworks )
		{
			// These checks run only for non-Earthworks design copies, and only after the design
			// folder has already been cleared and recreated.
			if(ExportWorkflow.m_Task.DesignsComboControl.Items.Count() == 0)
			{
				ErrorMessage = SCS900Strings.Err_NoDesignFoundForSite;
				return false;
			}

			if(ExportWorkflow.m_Task.DesignsComboControl.SelectedItem == null)
			{
				ErrorMessage = SCS900Strings.Err_NoDesignSelectedForSite;
				return false;
			}
		}

		string dcFile = ExportWorkflow.m_Task.GetDCFile( siteID );

		if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopyDesign )
		{
			// Index 0 keeps the workflow-args site; any other index takes the combo's site and
			// resolves the DC file again for it.
			if(ExportWorkflow.m_Task.SitesComboControl.SelectedIndex != 0)
				siteID = ExportWorkflow.m_Task.SitesComboControl.SelectedItem.ToString();

			dcFile = ExportWorkflow.m_Task.GetDCFile( siteID );
		}

		// The extension depends on the device and is used both in file names and in error text.
		string extension = ( ExportWorkflow.m_Task.SelectedDeviceOption == ExportToGCS900Task.DeviceOptions.Earthworks ) ? StringXorCodec.ApplyXor("", 59805) : StringXorCodec.ApplyXor("", 57502);

		// The targetfile is where the converting earthworks files is temporarily created
		string targetFile = Path.GetTempFileName() + StringXorCodec.ApplyXor("", 60399) + extension;

		// The cfgFile is the filepath of the DC with the cfg extension
		string cfgFilePath;

		if( ExportWorkflow.m_Task.SelectedDeviceOption == ExportToGCS900Task.DeviceOptions.Earthworks )
		{
			// For Earthworks the config goes directly in savePath. Otherwise it goes in the design
			// folder, or in savePath when no folder was prepared (designPath empty).
			cfgFilePath = Path.Combine( savePath, siteID + StringXorCodec.ApplyXor("", 60399) + extension );
		}
		else
		{
			cfgFilePath = Path.Combine( (designPath.Length > 0) ? designPath : savePath, siteID + StringXorCodec.ApplyXor("", 60399) + extension );
		}

		// With no DC file the whole config step is skipped, cfgFilePath is emptied, and the export
		// continues.
		if( !string.IsNullOrEmpty(dcFile) && File.Exists(dcFile) )
		{
			// For Earthworks we don't need to perform the conversion
			if( ExportWorkflow.m_Task.SelectedDeviceOption == ExportToGCS900Task.DeviceOptions.Earthworks )
			{
				if(File.Exists(dcFile))
				{
					try
					{
						// Earthworks needs no conversion, so the DC file is copied unchanged to
						// the temp path.
						File.Copy( dcFile , targetFile );
					}
					catch
					{
						ErrorMessage = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(extension.ToUpper()));
						return false;
					}
				}
			}
			else
			{
				// Perform the conversion ( from DC to CFG) to the Temp Folder
				ConstProjectionNS.NorlavexDCToCFGResult convResult = ConstProjectionNS.NorlavexProjectionDllApp.GetApp().ConvertDCToCFG( dcFile, targetFile );
				// Conversion writes to the temp file; any result other than success is turned into
				// message text by the task.
				if (convResult != ConstProjectionNS.NorlavexDCToCFGResult.tpdCfgSUCCESS)
				{
					ErrorMessage = ExportWorkflow.m_Task.GetDcCfgConversionError(convResult);
					return false;
				}
			}

			// Copy the site DC/CFG File to the MC
			if(File.Exists(cfgFilePath))
			{
				// The old config is deleted first because File.Copy without overwrite throws when
				// the destination exists.
				try
				{
					File.Delete(cfgFilePath);
				}
				catch
				{
					ErrorMessage = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(extension.ToUpper()));
					return false;
				}
			}

			try
			{
				string directoryPath = Path.GetDirectoryName(cfgFilePath);
				if(!Directory.Exists(directoryPath))
					Directory.CreateDirectory(directoryPath);

				File.Copy( targetFile , cfgFilePath );
				// The temp file is removed only after a successful copy; if the copy fails, it is
				// left in place.
				File.Delete(targetFile);
			}
			catch
			{
				ErrorMessage = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(extension.ToUpper()));
				return false;
			}

			// Write timestamp in Event Log
			if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.WriteCalibration )
			{
				// The log entry, with timestamp and site id, is written only for the
				// WriteCalibration option.
				IGCTaskSection section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Log_CopyCalibrationToCard, LoggerFlags.ShowTimeStamp);

				section.AddText(SCS900Strings.Log_SiteName, NLSmartString.FromFixedText(siteID));

				section.Save();
			}
		}
		else
		{
			// An empty path tells the rollback code below that there is no config file to delete.
			cfgFilePath = "";
		}

		if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopySurface )
		{
			bool isEarthworks = ExportWorkflow.m_Task.SelectedDeviceOption == ExportToGCS900Task.DeviceOptions.Earthworks;
			// Copy Surface
			string surfacePath = Path.Combine(savePath, StringXorCodec.ApplyXor("gcsurface.dat", 60178));

			if( isEarthworks )
			{
				if (!Directory.Exists(surfacePath))
				{
					Directory.CreateDirectory(surfacePath);
				}
			}

			// importSucceed is true when the surface type selection is at index 0.
			bool importSucceed = ExportWorkflow.m_Task.m_surfaceTypeControl.SelectedIndex == 0;
			NLSmartString surfaceError;
			// On failure, the config file written above is deleted so the export does not leave a
			// config without its surface.
			if (!ExportWorkflow.m_Task.SaveSurface(designPath, surfacePath, importSucceed, isEarthworks, out surfaceError))
			{
				if (!String.IsNullOrEmpty(cfgFilePath) && File.Exists(cfgFilePath))
				{
					File.Delete(cfgFilePath);
				}
				ErrorMessage = surfaceError;
				return false;
			}

			string outputFilename = ExportWorkflow.m_Task.m_textBoxDesignNameControl.ValueText.ToString().Trim();

			if (isEarthworks)
			{
				// Runs only for Earthworks. Its error goes into ErrorMessage, but the method still
				// returns true, and OnFinish then shows the error instead of the success text.
				ExportWorkflow.m_Task.CopySurfaceDesignLines(surfacePath, outputFilename, true, out ErrorMessage);
			}
		}
		else if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopyDesign )
		{
			bool isEarthworks = ExportWorkflow.m_Task.SelectedDeviceOption == ExportToGCS900Task.DeviceOptions.Earthworks;
			string surfacePath = Path.Combine(savePath, StringXorCodec.ApplyXor("gcsurface.dat", 60178));
			NLSmartString s;

			if( isEarthworks )
			{
				if (!Directory.Exists(surfacePath))
				{
					Directory.CreateDirectory(surfacePath);
				}

				// Earthworks saves the design into surfacePath; other devices copy it into
				// designPath. On failure both paths roll back the config file.
				if (!ExportWorkflow.m_Task.SaveDesign( designPath, surfacePath, out s))
				{
					if (!String.IsNullOrEmpty(cfgFilePath) && File.Exists(cfgFilePath))
					{
						File.Delete(cfgFilePath);
					}
					ErrorMessage = s;
					return false;
				}
			}
			else if (!ExportWorkflow.m_Task.CopyDesign(designPath, out s))
			{
				if (!String.IsNullOrEmpty(cfgFilePath) && File.Exists(cfgFilePath))
				{
					File.Delete(cfgFilePath);
				}
				ErrorMessage = s;
				return false;
			}
		}
		else if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.MeasuredLinework )
		{
			bool importSucceed = ExportWorkflow.m_Task.SelectedDeviceOption == ExportToGCS900Task.DeviceOptions.Earthworks;
			string surfacePath = Path.Combine(savePath, StringXorCodec.ApplyXor("gcsurface.dat", 60178));

			if( importSucceed )
			{
				if (!Directory.Exists(surfacePath))
				{
					Directory.CreateDirectory(surfacePath);
				}
			}

			string selectFileName = ExportWorkflow.m_Task.m_fileName;
			// The output sits in the prepared folder, or in savePath when designPath is empty,
			// named from m_fileName plus a fixed suffix.
			string outputFileName = Path.Combine(designPath.Length > 0 ? designPath : savePath, selectFileName + StringXorCodec.ApplyXor("/design.3dl", 63224));

			if (File.Exists(outputFileName))
			{
				try
				{
					File.Delete(outputFileName);
				}
				catch
				{
					ErrorMessage = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(StringXorCodec.ApplyXor("GC900_0.3dl", 62787)));
					return false;
				}
			}

			string outputeExportFileName = surfacePath + selectFileName + StringXorCodec.ApplyXor("/design.3dl", 63224);
			NLSmartString outputString;
			// On failure, the partly written output file is deleted before returning.
			if (!ExportWorkflow.m_Task.Export3DLines(outputFileName, outputeExportFileName, importSucceed, out outputString))
			{
				if (!String.IsNullOrEmpty(outputFileName) && File.Exists(outputFileName))
				{
					File.Delete(outputFileName);
				}
				ErrorMessage = outputString;
				return false;
			}

			if (importSucceed)
			{
				ExportWorkflow.m_Task.CopySurfaceDesignLines(surfacePath, selectFileName, false, out ErrorMessage);
			}
		}

		// CopyDesign and CopySurface share one message; any option not matched here, such as
		// WriteCalibration, gets the saved-config message.
		if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopyDesign ||
			ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.CopySurface )
		{
			SuccessMessage = SCS900Strings.Msg_SuccessToExportToGCS900;
		}
		else if( ExportWorkflow.m_Task.SelectedOption == ExportToGCS900Task.Options.MeasuredLinework )
		{
			SuccessMessage = SCS900Strings.Msg_SuccessLineworkExportToGCS900;
		}
		else
		{
			SuccessMessage = SCS900Strings.Msg_SuccessToSaveCFGFile;
		}

		return true;
	}

	/// <summary>
	/// ErrorMessage takes precedence over SuccessMessage, and the command reports completion either
	/// way.
	/// </summary>
	protected override bool OnFinish()
	{
		if( ErrorMessage != null )
			ShowErrorMessage( ErrorMessage );
		else if( SuccessMessage != null )
			ShowInfoMessage( SuccessMessage );

		return true;
	}
}

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Single-task workflow: the same task is registered as the initial and final task, and the
	/// final command reads that task's state.
	/// </summary>
	public class ExportToGCS900Workflow : DataPanelBasedWorkflow
	{
		public override Brimeto.Notelib.NLSmartString WorkflowName
		{
			get{ return SCS900Strings.Workflow_ExportToGCS900;}
		}

		public ExportToGCS900Task m_Task;

		/// <summary>
		/// The back-reference gives the command access to m_Task, so OnExecute works on the choices
		/// made in this workflow's task.
		/// </summary>
		protected override WorkflowCommand OnCreateFinalCommand(WorkflowPanelTask task)
		{
			ExportToGCS900Command ret = new ExportToGCS900Command(task);
			ret.ExportWorkflow = this;
			return ret;
		}

		public ExportToGCS900Workflow(IWorkflowArgs args) : base(args)
		{
			// The task is built from Args before it is registered, so it is ready when the
			// workflow starts.
			m_Task = new ExportToGCS900Task(this.Args);

			this.AddInitialTask(this.m_Task);

			SetFinalTask(this.m_Task);
		}

		protected override bool OnWorkflowCancel()
		{
			return base.OnWorkflowCancel ();
		}

		protected override bool OnWorkflowAccept()
		{
			return base.OnWorkflowAccept();
		}

	}
}

using System;
using System.Globalization;
using System.IO;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Data.DataManagement.Workflows;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// The program's start: sets up the console host, registers the module's workflows and runs the
	/// workflow prompt.
	/// </summary>
	public static class ModuleStart
	{
		public static int Main(string[] args)
		{
			string dataFolder = null;
			string removableFolder = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--data")
					dataFolder = args[i + 1];
				else if (args[i] == "--removable")
					removableFolder = args[i + 1];
			}
			if (dataFolder == null)
			{
				Console.Error.WriteLine("usage: DataManagement.exe --data <folder> [--removable <folder>]");
				return 2;
			}

			Start(dataFolder, removableFolder, Console.In, Console.Out);
			OpenLastWorkOrder(Console.Out);
			Prompt(Console.In, Console.Out);
			Stop();
			return 0;
		}

		/// <summary>
		/// Opens the host settings kept in the data folder, creates the console UI, starts the projection
		/// library and the device heartbeat and registers the module's workflows.
		/// </summary>
		public static void Start(string dataFolder, string removableFolder, TextReader input, TextWriter output)
		{
			Directory.CreateDirectory(dataFolder);
			HostSettings.Open(dataFolder);
			WorkflowManager.Instance.UIFactory = new ConsoleUIFactory(input, output, removableFolder);
			WorkflowManager.Instance.Feature = new MapFeature();
			GCDocumentManager.Instance.Initialize(new ConsoleApplication());
			WorkflowManager.Instance.UIFactory.Application = GCDocumentManager.Instance.Application;
			SCS900ShapeObjectDB.InitDataEngine();
			ConstProjectionNS.ConstProjectionLib.RegisterCoreDlls();
			SCS900ProjectionEngine.InitInstance();
			StartEventServices(GCDocumentManager.Instance.Application);

			WorkflowManager manager = WorkflowManager.Instance;
			manager.Register(typeof(EnterRootDataFolderWorkflow), () => new BaseWorkflowArgs());
			manager.Register(typeof(SelectChoicesWorkflow), () => new SelectChoicesArgs(), WORKFLOW_TYPE.WTYPE_SELECTCHOICE);
			manager.Register(typeof(SelectChoicesRadioButtonsWorkflow), () => new SelectChoicesArgs(),
				WORKFLOW_TYPE.WF_SELECT_ONE_FROM_CHOICES_WORKFLOW, WORKFLOW_TYPE.Workflow_BoundaryChoices);
			manager.Register(typeof(TestDataGridWorkflow), () => new BaseWorkflowArgs());
			manager.Register(typeof(MeasureupDescriptionHelpWorkflow), () => new DescHelpArgs());
			manager.Register(typeof(AvoidanceZoneSettingsWorkflow), () => new AvoidanceZoneSettingsArgs());
			manager.Register(typeof(AddLineToDBWorkflow), () => new SaveObjectWorkflowArgs());
			manager.Register(typeof(GetLineFromDBWorkflow), () => new SaveObjectWorkflowArgs());
			foreach (Type select in new[] { typeof(SelectObjectFromDBWorkflow), typeof(SelectPointFromDBWorkflow), typeof(SelectLineFromDBWorkflow),
				typeof(SelectRoadFromDBWorkflow), typeof(SelectPointLineFromDBWorkflow), typeof(SelectLineRoadFromDBWorkflow) })
				manager.Register(select, () => new SelectObjectsWorkflowArgs());
			manager.Register(typeof(ImportPointsWorkflow), () => new ImportPointsWorkflowArgs());
			manager.Register(typeof(SelectStyleGuideWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.STYLEGUIDELIST_CLICK);
			manager.Register(typeof(SelectFileWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.WF_SELECT_FILE);
			manager.Register(typeof(Verity.VerityWorkflow), () => new VerityArgs());
			manager.Register(typeof(Verity.VeritySettingsWorkflow), () => new VerityArgs(), WORKFLOW_TYPE.WT_VERITY, WORKFLOW_TYPE.Login);
			manager.Register(typeof(AddPointToDBWorkflow), () => new SaveObjectWorkflowArgs(), WORKFLOW_TYPE.WORKFLOW_ADD_POINT);
			manager.Register(typeof(MapSelectActiveLineWorkflow), () => new MapSelectActiveLineArgs(), WORKFLOW_TYPE.MAP_SELECT_ACTIVE_ALIGNMENT);
			manager.Register(typeof(EditPointDataWorkflow), () => new SaveObjectWorkflowArgs());

			// The host's workflows that start the module's, or that the module starts (stand-ins).
			manager.Register(typeof(MeasurePointWorkflow), () => new BaseWorkflowArgs());
			manager.Register(typeof(MarkIssueWorkflow), () => new BaseWorkflowArgs());
			manager.Register(typeof(StationSetupWorkflow), () => new BaseWorkflowArgs());
			manager.Register(typeof(MapScreenWorkflow), () => new BaseWorkflowArgs());
			manager.Register(typeof(ManagePointWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.GCmanagePoint);
			manager.Register(typeof(GeneralReportWorkflow), () => new GeneralReportArgs(), WORKFLOW_TYPE.GeneralReport);
			manager.Register(typeof(PointManagerWorkflow), () => new PointManagerWorkflowArgs(), WORKFLOW_TYPE.PointManager);

			// The machine measure-up, its coplanar check (the checklist of the DBI paver's point capture) and
			// its description's help, the receiver reset; the total station's measuring and its target workflows (stand-ins).
			manager.Register(typeof(MeasureupWorkflow), () => new MeasureupSettings());
			manager.Register(typeof(MeasureupDBIResultsWorkflow), () => new MeasureupSettings(), WORKFLOW_TYPE.WORKFLOW_CHECKLIST);
			manager.Register(typeof(MeasureupDescriptionHelpWorkflow), () => new DescHelpArgs(), WORKFLOW_TYPE.MeasureUp_Options);
			manager.RegisterCommand(typeof(ReceiverResetCommand), () => new BaseWorkflowArgs(), args => new ReceiverResetCommand(new AntennaHeightPanel(args)));
			manager.Register(typeof(TsMeasureWorkflow), () => new BaseWorkflowArgs(),
				WORKFLOW_TYPE.WORKFLOW_TOPOGRAPHY_TS_MEASURE, WORKFLOW_TYPE.WORKFLOW_TOPOGRAPHY_TS_AVERAGING);
			manager.Register(typeof(TsDampingWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.WORKFLOW_TOPOGRAPHY_DAMPING);
			manager.Register(typeof(SoftKeyboardWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.SOFT_KBD_WORKFLOW);
			manager.Register(typeof(InstrumentTargetWorkflow), () => new ChangeTargetArgs(),
				WORKFLOW_TYPE.SetupInstrumentTarget, WORKFLOW_TYPE.InstrumentCalibration, WORKFLOW_TYPE.Sec_MTCalibrationFlow,
				WORKFLOW_TYPE.CHANGE_TARGET, WORKFLOW_TYPE.ChangeTarget, WORKFLOW_TYPE.CHANGE_TARGET_WORKFLOW, WORKFLOW_TYPE.CHANGE_TARGET_TYPE_WORKFLOW,
				WORKFLOW_TYPE.TARGET_TYPES_WORKFLOW, WORKFLOW_TYPE.MEASUREUP_TARGETTYPE_SELECTION, WORKFLOW_TYPE.EXCAVATOR_SELECTION_CHANGE_TARGET,
				WORKFLOW_TYPE.DOZER_SELECTION_CHANGE_TARGET, WORKFLOW_TYPE.eJobSetTargetPage, WORKFLOW_TYPE.eLSearchPrism, WORKFLOW_TYPE.COMPASS_RULE,
				WORKFLOW_TYPE.CONFIGURE, WORKFLOW_TYPE.DR_TARGET_WORKFLOW, WORKFLOW_TYPE.DR_MEASUREMENT, WORKFLOW_TYPE.DR_MEASURE,
				WORKFLOW_TYPE.DR_AVERAGE_MEASURE, WORKFLOW_TYPE.DirectReflexMeasure, WORKFLOW_TYPE.DirectReflexAverageMeasure,
				WORKFLOW_TYPE.MeasureDRSingleObservation, WORKFLOW_TYPE.MeasureDRMultipleObservations, WORKFLOW_TYPE.eLDRMeasurement,
				WORKFLOW_TYPE.eLAutoMeasureScannerLDRRound, WORKFLOW_TYPE.ABM_REFLECTORLESS, WORKFLOW_TYPE.ANB, WORKFLOW_TYPE.ANB_AVG);

			// Sites, work orders and designs: opened from the host's site list (which offers a new site).
			manager.Register(typeof(OpenWOWorkflow), () =>
			{
				OpenWOWorkflowArgs args = new OpenWOWorkflowArgs();
				args.SetData(GeneralArgs.FromDropdown, true);
				return args;
			});
			manager.Register(typeof(SiteSettingsReviewWorkflow), () => new BaseWorkflowArgs());
			manager.Register(typeof(CreateDesignWorkflow), () => new OpenWOWorkflowArgs(), WORKFLOW_TYPE.WF_CREATE_DESIGN_FILE);
			manager.Register(typeof(SelectFileWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.WF_SELECT_FILE, WORKFLOW_TYPE.WORKFLOW_FILE_SELECT,
				WORKFLOW_TYPE.WORKFLOW_TYPE_SELECT_OPEN_OR_SAVE_FILE);

			// The settings workflows (measurement, moving measurement, stakeout, offsets, stakeout and check lines).
			manager.Register(typeof(MeasurementSettingWorkflow), () => new MeasurementSettingWorkflowArgs());
			manager.Register(typeof(MovingMeasurementSettingWorkflow), () => new MovingMeasurementSettingArgs());
			manager.Register(typeof(StakeoutSettings), () => new StakeoutSettingArgs());
			manager.Register(typeof(SurfaceOffsetSettings), () => new StakeoutSettingArgs());
			manager.Register(typeof(PlaneOffsetWorkflow), () => new StakeoutPlaneSettingsArgs());
			manager.Register(typeof(GetStakeoutLineParamsWorkflow), () => new StakeoutSettingArgs());
			manager.Register(typeof(GetCheckLineParamsWorkflow), () => new CheckSettingArgs());
			manager.Register(typeof(MeasureIntervalsHelpWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.MEAS_INTERVALS_HELP);
			manager.Register(typeof(TargetHeightWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.WF_TARGET_HEIGHT);
			manager.Register(typeof(InstrumentTargetWorkflow), () => new ChangeTargetArgs(), WORKFLOW_TYPE.WF_CHANGE_TARGET);
			manager.Register(typeof(StakeMarkingDiagramWorkflow), () => new ShowDiagramWorkflowArgs(),
				WORKFLOW_TYPE.WF_SHOW_STAKE_MARKING_DIAGRAM, WORKFLOW_TYPE.WF_SETTING_STAKE_MARKING_PARAMETERS);

			// Choosing the site's coordinate system from the database (the new site's button starts it).
			manager.Register(typeof(SelectFromCsdWorkflow), () => new CoordinateSystemArgs(), WORKFLOW_TYPE.WORKFLOW_CHANGE_CS);

			// Surfaces on the open work order: the measured surface saved as a new design, the second surface,
			// one boundary chosen on the map (for the surface's outline) and the boundaries to merge within.
			manager.Register(typeof(SaveSurfaceWorkflow), () => new SaveSurfaceWorkflowArgs());
			manager.Register(typeof(SecondSurfaceSettingWorkflow), () => new MeasurementSettingWorkflowArgs());
			manager.Register(typeof(SelectOneBoundaryWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.WF_SELECT_BOUNDARY_WORKFLOW);
			manager.Register(typeof(SelectVolumeBoundariesWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.WF_SET_CHOOSE_DIRECTION_WORKFLOW);

			// The export to machine control (GCS900, Earthworks) on the memory card.
			manager.Register(typeof(ExportToGCS900Workflow), () => new BaseWorkflowArgs());

			// The measured-data export; its browse buttons start the host's file and folder selection.
			manager.Register(typeof(ExportMeasuredDataWorkflow), () => new ExportMeasureDataWorkflowArgs());
			manager.Register(typeof(SelectFileWorkflow), () => new BaseWorkflowArgs(), WORKFLOW_TYPE.WF_SelectFileDialog, WORKFLOW_TYPE.WF_SelectFolderDialog);
		}

		/// <summary>
		/// Runs OpenWOWorkflow as the program does first: its panels accepted unseen (AutoAccept), it
		/// reopens the last work order, and shows the panels whose choice is missing.
		/// </summary>
		public static bool OpenLastWorkOrder(TextWriter output)
		{
			try
			{
				IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(nameof(OpenWOWorkflow));
				workflow.Args.AutoAccept = true;
				bool accepted = workflow.Execute();
				output.WriteLine(accepted ? "accepted" : "cancelled");
				return accepted;
			}
			catch (Exception e)
			{
				output.WriteLine("Error: " + (e.InnerException ?? e).Message);
				return false;
			}
		}

		/// <summary>
		/// The "workflow>" prompt: a workflow's class name or WORKFLOW_TYPE starts it, "list" lists
		/// them, "quit" or the end of input ends.
		/// </summary>
		public static void Prompt(TextReader input, TextWriter output)
		{
			while (true)
			{
				output.Write("workflow> ");
				string line = input.ReadLine();
				if (line == null || line.Trim() == "quit")
					return;
				line = line.Trim();
				if (line.Length == 0)
					continue;
				if (line == "list")
				{
					foreach (string name in WorkflowManager.Instance.Names)
						output.WriteLine(name);
					continue;
				}

				try
				{
					IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(line);
					if (workflow == null)
						output.WriteLine("unknown workflow: " + line);
					else
						output.WriteLine(workflow.Execute() ? "accepted" : "cancelled");
				}
				catch (Exception e)
				{
					output.WriteLine("Error: " + (e.InnerException ?? e).Message);
				}
			}
		}

		/// <summary>
		/// Starts the device heartbeat as the host does: the event client, registered for the module
		/// (IEventServicesClient), sends the device's configuration and position to the fleet service
		/// (TccArgs) every minute, or at once when they change.
		/// </summary>
		private static void StartEventServices(IApplication application)
		{
			IApplicationLogger logger = application.GetApplicationLogger("EventServices");
			EventServicesClient events = new EventServicesClient();
			events.Initialize(new TAMEventDataStore(logger), logger, TccArgs.GetDeviceId(application), application.ControllerSerialNumber,
				string.Empty, application.PlatformInternalName, 60);
			application.ServiceContainer.Register<IEventServicesClient>(events);

			string[] position = TccArgs.Position.StringValue.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			double latitude, longitude, height;
			if (position.Length == 3 && double.TryParse(position[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
				&& double.TryParse(position[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude)
				&& double.TryParse(position[2], NumberStyles.Float, CultureInfo.InvariantCulture, out height))
				events.CurrentPosition = EventServicePosition.CreatePostion(DateTime.Now, latitude * Math.PI / 180, longitude * Math.PI / 180, height);
			events.UpdateOSConfiguration(new EventOSInfo { OSName = Environment.OSVersion.Platform.ToString(), OSVersion = Environment.OSVersion.Version.ToString() });
			events.UpdateSoftwareConfiguration(new EventSoftwareInfo { Name = application.ApplicationFullname, Version = application.ProgramVersion.ToString() });
			events.Start();
		}

		/// <summary>
		/// WORKFLOW_TYPE.WF_CREATE_DESIGN_FILE (the import of stakeout points with no design starts it): the
		/// new-design panel of opening a work order on its own; it makes the design and selects it.
		/// </summary>
		private class CreateDesignWorkflow : SingleTaskWorkflow
		{
			public CreateDesignWorkflow(IWorkflowArgs args) : base(args, new CreateDesignTask(args))
			{
			}
		}

		/// <summary>Stops the device heartbeat and the projection library, as the host does when the program ends.</summary>
		public static void Stop()
		{
			IEventServicesClient events = GCDocumentManager.Instance.Application.ServiceContainer.Resolve<IEventServicesClient>();
			if (events != null)
				events.Stop();
			SCS900ProjectionEngine.ExitInstance();
		}
	}
}

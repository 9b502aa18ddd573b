// Stand-in for the host's workflow engine (Brimeto.SCS900.Framework.Workflow): workflows of panel
// tasks joined by links, shown through the console UI. A task is validated, then its action runs; the
// final task's command and the workflow's accept end the workflow; a cancelled workflow does nothing.
// A Param is a setting the host keeps (in host.settings): set by the tasks (valid from then on, even when
// set empty, until reset), read by name; what a cancelled workflow changed is set back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Brimeto.Notelib;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Framework.Workflow
{
	public enum WORKFLOW_TYPE
	{
		ABM_REFLECTORLESS, ANB, ANB_AVG, CHANGE_TARGET, CHANGE_TARGET_TYPE_WORKFLOW, CHANGE_TARGET_WORKFLOW,
		COMPASS_RULE, CONFIGURE, CS900_INSTRUMENT_CONFIGURATION, ChangeTarget, DOZER_SELECTION_CHANGE_TARGET,
		DR_AVERAGE_MEASURE, DR_MEASURE, DR_MEASUREMENT, DR_TARGET_WORKFLOW, DirectReflexAverageMeasure,
		DirectReflexMeasure, EXCAVATOR_SELECTION_CHANGE_TARGET, GCW_REF_LINE_SETTING, GeneralReport,
		INSTRUMENT_WIZARD, InstrumentCalibration, Login, MAP_SELECT_ACTIVE_ALIGNMENT,
		MEASUREUP_TARGETTYPE_SELECTION, MEAS_INTERVALS_HELP, MeasureDRMultipleObservations,
		MeasureDRSingleObservation, MeasureUp_Options, PointManager, SCS700, SITE_SELECT_LOCATION_FILE,
		SOFT_KBD_WORKFLOW, STYLEGUIDELIST_CLICK, Sec_MTCalibrationFlow, SetupInstrumentTarget,
		TARGET_TYPES_WORKFLOW, TapHoldStakeMarking, WF_ANTENNA_HEIGHT, WF_CHANGE_TARGET,
		WF_CREATE_BOUNDARY_WORKFLOW, WF_CREATE_DESIGN_FILE, WF_INPUT_MEASURE_RESULT_VIEW, WF_MEASURE_HEIGHT,
		WF_SELECT_BOUNDARY_WORKFLOW, WF_SELECT_FILE, WF_SELECT_ONE_FROM_CHOICES_WORKFLOW,
		WF_SETTING_STAKE_MARKING_PARAMETERS, WF_SET_CHOOSE_DIRECTION_WORKFLOW, WF_SHOW_STAKE_MARKING_DIAGRAM,
		WF_SelectFileDialog, WF_SelectFolderDialog, WF_TARGET_HEIGHT, WORKFLOW_ADD_POINT, WORKFLOW_CHANGE_CS,
		WORKFLOW_CHECKLIST, WORKFLOW_FILE_SELECT, WORKFLOW_TOPOGRAPHY_DAMPING, WORKFLOW_TOPOGRAPHY_TS_AVERAGING,
		WORKFLOW_TOPOGRAPHY_TS_MEASURE, WORKFLOW_TYPE_SELECT_OPEN_OR_SAVE_FILE, WTYPE_CHECKBOUNDARY,
		WTYPE_SELECTCHOICE, WT_VERITY, Workflow_BoundaryChoices, eJobSetTargetPage, eLAutoMeasureScannerLDRRound,
		eLDRMeasurement, eLSearchPrism, eTaskMeasurePoint, QuickPickFxl, GCmanagePoint, CodeEdit
	}

	/// <summary>The host's feature-code and point-editing workflows (as WORKFLOW_TYPE values) and the keys of their data.</summary>
	public static class WorkflowTypeEnums
	{
		public const int QuickPickFxl = (int)WORKFLOW_TYPE.QuickPickFxl;
		public const int GCmanagePoint = (int)WORKFLOW_TYPE.GCmanagePoint;
		public const int CodeEdit = (int)WORKFLOW_TYPE.CodeEdit;

		public const string EnableRelatedPoints = "EnableRelatedPoints";
		public const string SelectFeatureCodeValue = "SelectFeatureCodeValue";
		public const string SelectFeatureCodeForPolyline = "SelectFeatureCodeForPolyline";
		public const string SelectFeatureCodeFromTapHold = "SelectFeatureCodeFromTapHold";
		public const string FxlCodeAttribute = "FxlCodeAttribute";
		/// <summary>The point manager (IPointManager) that the point-editing workflow shows.</summary>
		public const string PointManagerData = "PointManagerData";
	}

	public enum WORKFLOW_EXTERNAL_TASK_TYPE
	{
		PCCMap, VALIDATE_MAIN_TASK,
		/// <summary>The boundary choice's check: the choice workflow validates the pick with it.</summary>
		WF_EXTERNAL_TASK_COLOR_BOUNDARY = VALIDATE_MAIN_TASK
	}

	public delegate bool ConditionChecker();

	/// <summary>Work that a task runs under a command while a wait message is shown.</summary>
	public delegate void CommandActionHandler(WorkflowCommand command);

	/// <summary>What the object-selection tasks are asked to list.</summary>
	[Flags]
	public enum ObjectTypes
	{
		LINES = 1,
		UTILITIES = 2
	}

	/// <summary>Keys of the workflow data that the selection tasks read.</summary>
	public static class WorkflowArgsParamId
	{
		public const string LineType = "LineType";
		public const string Object = "Object";
		public const string Set = "Set";
	}

	public interface IWorkflowArgs
	{
		object GetData(string key);
		void SetData(string key, object value);
		Func<object, bool> GetExternalTask(WORKFLOW_EXTERNAL_TASK_TYPE type);

		/// <summary>True while the workflow accepts its panels unseen (as the host's start does).</summary>
		bool AutoAccept { get; set; }

		/// <summary>True: the workflow runs its tasks' actions without showing their panels.</summary>
		bool HideUI { get; set; }
	}

	/// <summary>
	/// A setting kept by the host under its name, as text: read as a number, a flag, or (with a
	/// formatter) a distance with its unit.
	/// </summary>
	public class Param
	{
		/// <summary>What the params held before the running workflows changed them, a record a workflow.</summary>
		private static readonly Stack<Dictionary<Param, string>> s_Changes = new Stack<Dictionary<Param, string>>();

		private readonly string m_Name;
		private readonly string m_Default;

		/// <summary>The value of a param that holds it itself (IntParam); null: the host keeps it.</summary>
		private string m_Held;

		public Param(string name, object defaultValue, IDoubleFormatter formatter = null)
		{
			m_Name = name;
			m_Default = Convert.ToString(defaultValue, CultureInfo.InvariantCulture);
			Formatter = formatter;
		}

		public IDoubleFormatter Formatter { get; private set; }

		public NLSmartString Value
		{
			get { return NLSmartString.FromFixedText(StringValue); }
		}

		public string StringValue
		{
			get { return m_Held ?? HostSettings.Get(m_Name, m_Default); }
		}

		/// <summary>True when the setting was set (even to an empty text) and not reset since.</summary>
		public bool IsValid
		{
			get { return m_Held != null || HostSettings.Get(m_Name, null) != null; }
		}

		public double DoubleValue
		{
			get { return double.Parse(Value.ToString(), CultureInfo.InvariantCulture); }
		}

		public int IntValue
		{
			get
			{
				int value;
				return int.TryParse(Value.ToString(), out value) ? value : (int)DoubleValue;
			}
		}

		public bool BoolValue
		{
			get { return Value.ToString() == "1" || string.Equals(Value.ToString(), bool.TrueString, StringComparison.OrdinalIgnoreCase); }
		}

		public NLSmartString ValueWithUnit
		{
			get { return Formatter == null ? Value : Formatter.ToString(DoubleValue, true, true); }
		}

		public NLSmartString AbsoluteValueWithUnit
		{
			get { return Formatter.ToString(NLConstants.IsMissingValue(DoubleValue) ? DoubleValue : Math.Abs(DoubleValue), true, true); }
		}

		public NLSmartString AbsValue
		{
			get { return Formatter.ToString(Math.Abs(DoubleValue), false, true); }
		}

		/// <summary>Keeps the text; a distance is read through the formatter first (FormatException when it is no number).</summary>
		public void SetValue(NLSmartString text)
		{
			if (Formatter != null)
				SetDoubleValue(Formatter.FromString(text.ToString()));
			else
				Keep(text.ToString().Trim());
		}

		/// <summary>Back to the value the setting starts with: the host keeps none (no longer valid).</summary>
		public void ResetValue()
		{
			Keep(null);
		}

		public void SetDoubleValue(double value)
		{
			Keep(value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void SetIntValue(int value)
		{
			Keep(value.ToString(CultureInfo.InvariantCulture));
		}

		private void Keep(string text)
		{
			if (m_Held != null)
			{
				m_Held = text ?? m_Default;
				return;
			}
			if (s_Changes.Count > 0 && !s_Changes.Peek().ContainsKey(this))
				s_Changes.Peek()[this] = HostSettings.Get(m_Name, null);
			HostSettings.Set(m_Name, text);
		}

		/// <summary>A workflow starts: what it changes is recorded.</summary>
		internal static void BeginChanges()
		{
			s_Changes.Push(new Dictionary<Param, string>());
		}

		/// <summary>
		/// A workflow ends: its changes are kept when it was accepted (those of a param of a site's or work
		/// order's settings into them too), else undone.
		/// </summary>
		internal static void EndChanges(bool keep)
		{
			Dictionary<Param, string> changes = s_Changes.Pop();
			foreach (KeyValuePair<Param, string> change in changes)
			{
				if (!keep)
					HostSettings.Set(change.Key.m_Name, change.Value);
				else if (change.Key.Settings != null)
					change.Key.Settings.KeepText(change.Key.m_Name, change.Key.StringValue);
			}
		}

		/// <summary>Takes the text the param's settings kept for it.</summary>
		internal void Restore(string text)
		{
			Keep(text);
		}

		public void SetBoolValue(bool value)
		{
			SetIntValue(value ? 1 : 0);
		}

		/// <summary>The name the setting is kept under.</summary>
		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>The settings the param belongs to; null: the host's.</summary>
		public ArgSettings Settings { get; protected internal set; }

		/// <summary>From now on the param holds its value itself (its default until set), not the host.</summary>
		protected void HoldValue()
		{
			m_Held = m_Default;
		}
	}

	/// <summary>Settings that params belong to (the host's, kept in host.settings, are null).</summary>
	public class ArgSettings
	{
		public ArgSettings()
		{
		}

		/// <summary>Settings kept under the name in the settings given (such as the site's).</summary>
		public ArgSettings(ISettings[] settings, string name)
		{
			Kept = settings;
			Name = name;
		}

		public ISettings[] Kept { get; private set; }
		public string Name { get; private set; }

		/// <summary>The text kept for the param of the name, or null.</summary>
		protected internal virtual string KeptText(string name)
		{
			return null;
		}

		/// <summary>Keeps the param's text.</summary>
		protected internal virtual void KeepText(string name, string text)
		{
		}
	}

	/// <summary>
	/// An integer setting of the settings given, holding its value itself: a copy to be saved
	/// elsewhere (such as into a site's settings by SiteSettings.SaveSiteSettings).
	/// </summary>
	public class IntParam : Param
	{
		public IntParam(string name, ArgSettings settings, int value) : base(name, value)
		{
			Settings = settings;
			HoldValue();
		}
	}

	/// <summary>A setting that is a flag.</summary>
	public class BoolParam : Param
	{
		public BoolParam(string name, bool defaultValue) : base(name, defaultValue)
		{
		}
	}

	/// <summary>A setting kept as text.</summary>
	public class StringParam : Param
	{
		public StringParam(string name, string defaultValue) : base(name, defaultValue)
		{
		}

		/// <summary>A text of the settings given, holding its value itself (as IntParam does).</summary>
		public StringParam(string name, ArgSettings settings, string defaultValue) : base(name, defaultValue)
		{
			Settings = settings;
			HoldValue();
		}
	}

	/// <summary>A number of the settings given, holding its value itself (as IntParam does).</summary>
	public class DoubleParam : Param
	{
		public DoubleParam(string name, ArgSettings settings, double value) : base(name, value)
		{
			Settings = settings;
			HoldValue();
		}
	}

	/// <summary>Sets the params of an args class from outside its workflow.</summary>
	public class WorkflowArgsQuickModifier
	{
		public WorkflowArgsQuickModifier(Type argsType)
		{
			ArgsType = argsType;
		}

		public Type ArgsType { get; private set; }

		public void SetBoolValue(Param param, bool value)
		{
			param.SetBoolValue(value);
		}

		public void SetDoubleValue(Param param, double value)
		{
			param.SetDoubleValue(value);
		}

		public void SetValue(Param param, NLSmartString text)
		{
			param.SetValue(text);
		}

		public void ResetParamValue(Param param)
		{
			param.ResetValue();
		}

		/// <summary>The params are kept as they are set: there is nothing more to save.</summary>
		public void QuickSaveSetting()
		{
		}
	}

	/// <summary>Keys of the data the host keeps in a workflow's args.</summary>
	public static class WorkflowConstants
	{
		/// <summary>False while the host's background tasks are not to run (during opening a work order).</summary>
		public const string Data_EnableExecute = "EnableExecute";
	}

	/// <summary>Keys of the workflow data that the module's panels read.</summary>
	public static class WorkflowDataKeys
	{
		public const string InputFileName = "InputFileName";
	}

	/// <summary>Workflow data kept by key.</summary>
	public class BaseWorkflowArgs : IWorkflowArgs
	{
		/// <summary>The feature (IFeature) that started the workflow.</summary>
		public const string Feature_Data = "FEATURE";

		/// <summary>The measure mode (MEASUREMODE) the workflow is for.</summary>
		public const string MeasureMode_Data = "MEASUREMODE";

		/// <summary>The host's file selection: its folder, whether the file must exist, whether to ask before overwriting, its filters, and the file chosen (as the host's string constants name them).</summary>
		public const string FileSelectDirectory = Brimeto.SCS900.Framework.Data.StrConst.SmartSiteWorkflow_InitialAbsolutePath;
		public const string FileSelectVerify = Brimeto.SCS900.Framework.Data.StrConst.IGSmartSiteWorkflow_VerifyExisting;
		public const string FileSelectPrompt = Brimeto.SCS900.Framework.Data.StrConst.IGSmartSiteWorkflow_PromptOverwriting;
		public const string FileSelectFilters = Brimeto.SCS900.Framework.Data.StrConst.IGSmartSiteWorkflow_FilterDescriptions;
		public const string FileSelectInitial = Brimeto.SCS900.Framework.Data.StrConst.IGSmartSiteWorkflow_SelectedFilePath;

		private readonly Dictionary<string, object> m_Data = new Dictionary<string, object>();
		private readonly Dictionary<string, Type> m_DataTypes = new Dictionary<string, Type>();
		private readonly Dictionary<WORKFLOW_EXTERNAL_TASK_TYPE, Func<object, bool>> m_ExternalTasks = new Dictionary<WORKFLOW_EXTERNAL_TASK_TYPE, Func<object, bool>>();

		public void AddDataType(string key, Type type)
		{
			m_DataTypes[key] = type;
		}

		public object GetData(string key)
		{
			object value;
			return m_Data.TryGetValue(key, out value) ? value : null;
		}

		public void SetData(string key, object value)
		{
			Type type;
			if (value != null && m_DataTypes.TryGetValue(key, out type) && !type.IsInstanceOfType(value))
				throw new ArgumentException(key);
			m_Data[key] = value;
		}

		public void SetExternalTask(WORKFLOW_EXTERNAL_TASK_TYPE type, Func<object, bool> task)
		{
			m_ExternalTasks[type] = task;
		}

		public Func<object, bool> GetExternalTask(WORKFLOW_EXTERNAL_TASK_TYPE type)
		{
			Func<object, bool> task;
			return m_ExternalTasks.TryGetValue(type, out task) ? task : null;
		}

		public bool AutoAccept { get; set; }

		public bool HideUI { get; set; }

		private readonly List<Param> m_Params = new List<Param>();

		/// <summary>The params the args hold.</summary>
		public IEnumerable<Param> Params
		{
			get { return m_Params; }
		}

		protected void AddParam(Param param)
		{
			m_Params.Add(param);
		}
	}

	public interface IWorkflow
	{
		IWorkflowArgs Args { get; }
		bool Execute();
	}

	/// <summary>
	/// The registry of workflow classes: created by WORKFLOW_TYPE or by class name.
	/// </summary>
	public class WorkflowManager
	{
		private class Entry
		{
			public Type WorkflowClass;
			public Func<IWorkflowArgs> CreateArgs;
			public Func<IWorkflowArgs, WorkflowCommand> CreateCommand;
		}

		/// <summary>A command started by its name, as the host's menus start commands: it runs once on its task and ends.</summary>
		private class CommandWorkflow : IWorkflow
		{
			private readonly Func<IWorkflowArgs, WorkflowCommand> m_Create;

			public CommandWorkflow(IWorkflowArgs args, Func<IWorkflowArgs, WorkflowCommand> create)
			{
				Args = args;
				m_Create = create;
			}

			public IWorkflowArgs Args { get; private set; }

			public bool Execute()
			{
				return m_Create(Args).Run();
			}
		}

		/// <summary>Registers a command under its class name: starting it runs the command that the function makes.</summary>
		public void RegisterCommand(Type commandClass, Func<IWorkflowArgs> createArgs, Func<IWorkflowArgs, WorkflowCommand> createCommand)
		{
			m_ByName[commandClass.Name] = new Entry { WorkflowClass = commandClass, CreateArgs = createArgs, CreateCommand = createCommand };
		}

		private readonly Dictionary<string, Entry> m_ByName = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);

		public static readonly WorkflowManager Instance = new WorkflowManager();

		/// <summary>The console UI that the workflows are shown through.</summary>
		public ConsoleUIFactory UIFactory { get; set; }

		/// <summary>The feature that starts the workflows; handed to each in its args.</summary>
		public IFeature Feature { get; set; }

		public IEnumerable<string> Names
		{
			get { return m_ByName.Keys.OrderBy(name => name); }
		}

		public void Register(Type workflowClass, Func<IWorkflowArgs> createArgs, params WORKFLOW_TYPE[] types)
		{
			Entry entry = new Entry { WorkflowClass = workflowClass, CreateArgs = createArgs };
			m_ByName[workflowClass.Name] = entry;
			foreach (WORKFLOW_TYPE type in types)
				m_ByName[type.ToString()] = entry;
		}

		/// <summary>The workflow registered under the name, or null.</summary>
		public IWorkflow CreateWorkflow(string name)
		{
			Entry entry;
			if (!m_ByName.TryGetValue(name, out entry))
				return null;
			IWorkflowArgs args = entry.CreateArgs();
			if (Feature != null)
				args.SetData(BaseWorkflowArgs.Feature_Data, Feature);
			if (entry.CreateCommand != null)
				return new CommandWorkflow(args, entry.CreateCommand);
			return (IWorkflow)Activator.CreateInstance(entry.WorkflowClass, args);
		}

		public WorkflowArgsQuickModifier CreateWorkflowArgsQuickModifier(Type argsType)
		{
			return new WorkflowArgsQuickModifier(argsType);
		}

		public IWorkflow CreateWorkflow(WORKFLOW_TYPE type)
		{
			return CreateWorkflow(type.ToString());
		}

		/// <summary>The params that belong to settings (a site's or a work order's), as reloading them tells.</summary>
		private readonly List<Param> m_SettingsParams = new List<Param>();

		/// <summary>
		/// The params belong to the settings from now on, and take what the settings keep for them (their
		/// start value when they keep nothing); what an accepted workflow changes in them is kept there.
		/// </summary>
		public void ReloadParams(ArgSettings settings, params Param[] parameters)
		{
			foreach (Param param in parameters)
			{
				param.Settings = settings;
				if (!m_SettingsParams.Contains(param))
					m_SettingsParams.Add(param);
				string kept = settings.KeptText(param.Name);
				if (kept == null)
					param.ResetValue();
				else
					param.Restore(kept);
			}
		}

		/// <summary>Reloads the params that belong to the settings.</summary>
		public void ReloadAllParams(ArgSettings settings)
		{
			ReloadParams(settings, m_SettingsParams.Where(p => p.Settings == settings).ToArray());
		}

		/// <summary>Reloads the params of all settings.</summary>
		public void ReloadAllParams()
		{
			foreach (ArgSettings settings in m_SettingsParams.Select(p => p.Settings).Distinct().ToList())
				ReloadAllParams(settings);
		}
	}

	/// <summary>What the tasks, workflows and commands share: setting the params the host keeps.</summary>
	public abstract class ParamSetter
	{
		protected void ResetParamValue(Param param)
		{
			param.ResetValue();
		}

		protected void SetParamValue(Param param, NLSmartString text)
		{
			param.SetValue(text);
		}

		protected void SetDoubleParamValue(Param param, double value)
		{
			param.SetDoubleValue(value);
		}

		protected void SetIntParamValue(Param param, int value)
		{
			param.SetIntValue(value);
		}

		protected void SetBoolParamValue(Param param, bool value)
		{
			param.SetBoolValue(value);
		}

		protected void SetParamBoolValue(Param param, bool value)
		{
			param.SetBoolValue(value);
		}
	}

	public abstract class WorkflowPanelTask : ParamSetter
	{
		private ConsolePanel m_Panel;
		private bool m_OkButtonShown = true;
		private NLSmartString m_CancelButtonText;
		private NLSmartString m_ActionButtonText;
		private WorkflowCommand m_PostCommand;

		private class ActionCommand : SynchronousCommand
		{
			private readonly CommandActionHandler m_Action;

			public ActionCommand(WorkflowPanelTask task, CommandActionHandler action) : base(task)
			{
				m_Action = action;
			}

			protected override bool OnExecute()
			{
				m_Action(this);
				return true;
			}
		}

		protected WorkflowPanelTask(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public virtual NLSmartString TaskName
		{
			get { return NLSmartString.FromFixedText(GetType().Name); }
		}

		/// <summary>True for a task that shows no panel: accepting it only runs its post command.</summary>
		protected internal bool PostCommandOnly { get; set; }

		/// <summary>The command that runs once the task's action has.</summary>
		protected void SetPostCommand(WorkflowCommand command)
		{
			m_PostCommand = command;
		}

		protected virtual bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
		{
			return true;
		}

		protected virtual bool OnValidateData(out NLSmartString errorMsg)
		{
			errorMsg = null;
			return true;
		}

		protected virtual bool OnAction()
		{
			return true;
		}

		protected void SetCancelButtonText(NLSmartString text)
		{
			m_CancelButtonText = text;
		}

		/// <summary>The caption of the button that accepts the panel.</summary>
		protected void SetActionButtonText(NLSmartString text)
		{
			m_ActionButtonText = text;
		}

		/// <summary>Runs the work under a command, showing the wait message.</summary>
		protected void PerformCommandAction(CommandActionHandler action, NLSmartString waitMessage, bool showWait)
		{
			if (showWait)
				WorkflowManager.Instance.UIFactory.WriteLine("wait: " + waitMessage);
			new ActionCommand(this, action).Run();
		}

		/// <summary>A map panel's answer to a typed tap (false) or tap-and-hold (true); null for other panels.</summary>
		internal virtual Func<bool, NLLocation, bool> MapInput
		{
			get { return null; }
		}

		/// <summary>Runs when the panel goes: its workflow ends, or a link leads back to the task (which makes it anew).</summary>
		protected virtual void OnDestroyPanel()
		{
		}

		/// <summary>True once the task has asked to end its workflow, as cancelled.</summary>
		internal bool CancelSent { get; private set; }

		/// <summary>Ends the task's workflow, as cancelled, once its validation or action has failed (a tapped object went to another feature).</summary>
		protected void SendCancelEvent()
		{
			CancelSent = true;
		}

		internal void DestroyPanel()
		{
			if (m_Panel != null)
				OnDestroyPanel();
		}

		protected void ShowOkButton(bool show)
		{
			m_OkButtonShown = show;
		}

		protected bool ExecuteWorkflow(IWorkflow workflow)
		{
			return workflow != null && workflow.Execute();
		}

		protected MessageBoxResultType ShowMessageBox(NLSmartString text, MessageBoxType type)
		{
			return WorkflowManager.Instance.UIFactory.ShowMessageBox(text, type);
		}

		protected void ShowErrorMessage(NLSmartString text)
		{
			ShowMessageBox(text, MessageBoxType.Error);
		}

		protected MessageBoxResultType ShowYesNoMessage(NLSmartString text)
		{
			return ShowMessageBox(text, MessageBoxType.YesNo);
		}

		/// <summary>A yes / no question whose buttons read as given (the console answers "yes" or "no").</summary>
		protected MessageBoxResultType ShowYesNoMessage(NLSmartString text, NLSmartString yesText, NLSmartString noText)
		{
			WorkflowManager.Instance.UIFactory.WriteLine("yes: " + yesText + ", no: " + noText);
			return ShowMessageBox(text, MessageBoxType.YesNo);
		}

		/// <summary>A message with a title and two buttons that read as given (yes / no: the first and the second).</summary>
		protected MessageBoxResultType ShowMessageBox(NLSmartString text, MessageBoxType type, NLSmartString title, NLSmartString yesText, NLSmartString noText)
		{
			if (!title.IsEmpty())
				WorkflowManager.Instance.UIFactory.WriteLine(title.ToString());
			return ShowYesNoMessage(text, yesText, noText);
		}

		/// <summary>The log the task writes to: the application's "Workflow" log.</summary>
		protected Brimeto.SCS900.Framework.Data.IApplicationLogger Logger
		{
			get { return WorkflowManager.Instance.UIFactory.Application.GetApplicationLogger("Workflow"); }
		}

		protected void ShowInfoMessage(NLSmartString text)
		{
			ShowMessageBox(text, MessageBoxType.Information);
		}

		protected object GetData(string key)
		{
			return Args.GetData(key);
		}

		protected void SetData(string key, object value)
		{
			Args.SetData(key, value);
		}

		/// <summary>The task's title for a setting: its label with the param's value.</summary>
		protected NLSmartString GetDefaultSettingTaskName(NLSmartString label, Param param)
		{
			return SCS900Strings.ValueLabelWithValueFormat(label, param.ValueWithUnit);
		}

		/// <summary>Shows the panel's controls again, with the values they hold now (once it is shown).</summary>
		protected void RefreshPanelDisplay()
		{
			if (m_Panel != null && !m_Creating)
				WorkflowManager.Instance.UIFactory.ShowControls(m_Panel);
		}

		private bool m_Creating;

		/// <summary>The console shows the controls again whenever they change.</summary>
		protected void RefreshPanelDisplay(bool layout)
		{
		}

		/// <summary>The panel's title is the task's name (as it always is here).</summary>
		protected void UseTaskNameOnly(bool taskNameOnly)
		{
		}

		/// <summary>The console has no on-screen keyboard to show.</summary>
		protected bool ForceKeyboardDisplay { get; set; }

		/// <summary>Accepts the panel, as its OK button would, once the typed line has been taken.</summary>
		protected void SendOKEvent()
		{
			WorkflowManager.Instance.UIFactory.SendOK();
		}

		public IGCUIFactory GetUIFactory()
		{
			return WorkflowManager.Instance.UIFactory;
		}

		/// <summary>Runs the command to its end; its IsSuccess tells how it went.</summary>
		protected void RunCommandUntilFinish(WorkflowCommand command)
		{
			command.Run();
		}

		/// <summary>The panel is made anew the next time the task is shown.</summary>
		internal void RecreatePanel()
		{
			DestroyPanel();
			m_Panel = null;
		}

		/// <summary>Shows the task's panel (made on its first showing) and returns what the user did.</summary>
		internal PanelAnswer Show(NLSmartString workflowName, ConsoleUIFactory ui)
		{
			if (m_Panel == null)
			{
				m_Panel = new ConsolePanel();
				m_Creating = true;
				OnCreatePanel(m_Panel, ui);
				m_Creating = false;
				m_Panel.MapInput = MapInput;
			}
			if (Args.AutoAccept)
				return PanelAnswer.Next;
			string next = m_ActionButtonText == null ? "next" : "next (" + m_ActionButtonText + ")";
			string buttons = m_CancelButtonText == null ? (m_ActionButtonText == null ? null : next) : (m_OkButtonShown ? next + ", " : string.Empty) + "cancel (" + m_CancelButtonText + ")";
			return ui.ShowPanel(Convert.ToString(workflowName), Convert.ToString(TaskName), m_Panel, m_OkButtonShown, buttons);
		}

		/// <summary>Runs when the user goes back from the task; false: the task stays.</summary>
		protected virtual bool OnBack()
		{
			return true;
		}

		internal bool Back()
		{
			return OnBack();
		}

		/// <summary>Runs the task's action (and its post command) with no panel, as a workflow whose UI is hidden does.</summary>
		internal bool Act()
		{
			return OnAction() && (m_PostCommand == null || m_PostCommand.Run());
		}

		/// <summary>Validates the panel, then runs its action; a value that is no valid number is refused with the formatter's message.</summary>
		internal bool Accept(ConsoleUIFactory ui)
		{
			NLSmartString errorMsg;
			bool valid;
			try
			{
				valid = OnValidateData(out errorMsg);
			}
			catch (FormatException e)
			{
				valid = false;
				errorMsg = e.Message;
			}
			if (!valid)
			{
				ui.WriteLine("Error: " + errorMsg);
				return false;
			}
			return OnAction() && (m_PostCommand == null || m_PostCommand.Run());
		}

		/// <summary>True while the panel's data is validated for its acceptance: the console validates a panel only then.</summary>
		protected bool IsAcceptingData
		{
			get { return true; }
		}

		/// <summary>The console shows no cancel button: "cancel" is always typed.</summary>
		protected void ShowCancelButton(bool show)
		{
		}

		/// <summary>A caption with a text beside it.</summary>
		protected IGCCompoundControl CreateLabeledTextControl(NLSmartString label, NLSmartString text, out IGCStaticTextControl textControl)
		{
			textControl = WorkflowManager.Instance.UIFactory.CreateStaticTextControl();
			((ConsoleControl)textControl).LabelText = label;
			textControl.StaticText = text;
			IGCCompoundControl compound = WorkflowManager.Instance.UIFactory.CreateCompoundControl();
			compound.AddLeftControl(textControl);
			return compound;
		}
	}

	public abstract class PanelBasedWorkflow : ParamSetter, IWorkflow
	{
		private class TaskLink
		{
			public WorkflowPanelTask From;
			public ConditionChecker Condition;
			public WorkflowPanelTask To;
		}

		private readonly List<TaskLink> m_Links = new List<TaskLink>();
		private readonly List<WorkflowPanelTask> m_Shown = new List<WorkflowPanelTask>();
		private WorkflowPanelTask m_InitialTask;
		private WorkflowPanelTask m_FinalTask;
		private WorkflowPanelTask[] m_Tabs;

		protected PanelBasedWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public virtual NLSmartString WorkflowName
		{
			get { return NLSmartString.FromFixedText(GetType().Name); }
		}

		/// <summary>True for a workflow shown over the map, which stays in sight.</summary>
		public virtual bool IsTransparentWindow
		{
			get { return false; }
		}

		protected void AddInitialTask(WorkflowPanelTask task)
		{
			m_InitialTask = task;
		}

		protected void SetFinalTask(WorkflowPanelTask task)
		{
			m_FinalTask = task;
		}

		/// <summary>
		/// Shows the tasks as tabs, any of which accepts the workflow: the first tab is the one the
		/// delegate gives; "tab k" switches to tab k.
		/// </summary>
		protected void EnableTabView(WorkflowPanelTask[] tasks, Func<WorkflowPanelTask> firstTask, bool showTabsAlways)
		{
			m_Tabs = tasks;
			m_InitialTask = firstTask();
		}

		protected void AddTaskLink(WorkflowPanelTask from, WorkflowPanelTask to)
		{
			AddTaskLink(from, null, to);
		}

		protected void AddTaskLink(WorkflowPanelTask from, ConditionChecker condition, WorkflowPanelTask to)
		{
			m_Links.Add(new TaskLink { From = from, Condition = condition, To = to });
		}

		protected bool ExecuteWorkflow(IWorkflow workflow)
		{
			return workflow != null && workflow.Execute();
		}

		protected void SetData(string key, object value)
		{
			Args.SetData(key, value);
		}

		/// <summary>Runs when the workflow ends, accepted or cancelled.</summary>
		protected virtual void OnCleanUp()
		{
		}

		protected virtual void OnRightfunctionKey(object sender, EventArgs args)
		{
		}

		protected virtual WorkflowCommand OnCreateInitialCommand(WorkflowPanelTask task)
		{
			return null;
		}

		/// <summary>The command that the final task runs once accepted; the workflow ends when it succeeds, else the task stays.</summary>
		protected virtual WorkflowCommand OnCreateFinalCommand(WorkflowPanelTask task)
		{
			return null;
		}

		private class Wizard
		{
			public NLSmartString Name;
			public ConditionChecker Condition;
			public WorkflowPanelTask[] Tasks;
		}

		private readonly List<Wizard> m_Wizards = new List<Wizard>();

		/// <summary>A route of tasks shown under the wizard's name.</summary>
		protected void AddWizard(NLSmartString name, params WorkflowPanelTask[] tasks)
		{
			AddWizard(name, null, tasks);
		}

		/// <summary>A route of tasks shown under the wizard's name while the condition holds.</summary>
		protected void AddWizard(NLSmartString name, ConditionChecker condition, params WorkflowPanelTask[] tasks)
		{
			m_Wizards.Add(new Wizard { Name = name, Condition = condition, Tasks = tasks });
		}

		/// <summary>The name the task is shown under: its wizard's (the first that holds it), else the workflow's.</summary>
		private NLSmartString WizardName(WorkflowPanelTask task)
		{
			Wizard wizard = m_Wizards.FirstOrDefault(w => w.Tasks.Contains(task) && (w.Condition == null || w.Condition()));
			return wizard == null ? WorkflowName : wizard.Name;
		}

		protected virtual bool OnWorkflowAccept()
		{
			return true;
		}

		/// <summary>Runs before the first panel is shown; false cancels the workflow.</summary>
		protected virtual bool OnInit()
		{
			return true;
		}

		/// <summary>Any task may be opened from any other (the console moves by links and "back").</summary>
		protected bool ShouldAllTasksOpenable { get; set; }

		protected virtual bool OnWorkflowCancel()
		{
			return true;
		}

		/// <summary>The first linked task whose condition holds, or null; from the final task only a link with a condition is followed.</summary>
		private WorkflowPanelTask NextTask(WorkflowPanelTask task)
		{
			TaskLink link = m_Links.FirstOrDefault(l => l.From == task && (l.Condition == null ? !IsFinal(task) : l.Condition()));
			return link == null ? null : link.To;
		}

		/// <summary>Runs the tasks in their link order; true when the workflow is accepted.</summary>
		public bool Execute()
		{
			bool accepted = false;
			Param.BeginChanges();
			try
			{
				accepted = Run();
			}
			finally
			{
				foreach (WorkflowPanelTask task in m_Shown)
					task.DestroyPanel();
				Param.EndChanges(accepted);
				OnCleanUp();
			}
			if (accepted && ShouldHandleAfterWorkflowAccepted)
				AfterWorkflowAccepted();
			return accepted;
		}

		private ConditionChecker m_FinalCondition;

		/// <summary>The task is the final one while the condition holds.</summary>
		protected void SetFinalTask(WorkflowPanelTask task, ConditionChecker condition)
		{
			m_FinalTask = task;
			m_FinalCondition = condition;
		}

		private bool IsFinal(WorkflowPanelTask task)
		{
			return task == m_FinalTask && (m_FinalCondition == null || m_FinalCondition());
		}

		/// <summary>True for a workflow that has work to do once it has been accepted (AfterWorkflowAccepted).</summary>
		public virtual bool ShouldHandleAfterWorkflowAccepted
		{
			get { return false; }
		}

		protected virtual void AfterWorkflowAccepted()
		{
		}

		/// <summary>The wait message shown while the panels are accepted unseen.</summary>
		public virtual NLSmartString HideUICaption
		{
			get { return null; }
		}

		/// <summary>A condition that holds while the flag is set.</summary>
		protected ConditionChecker CreateConditionChecker(Param flag)
		{
			return () => flag.BoolValue;
		}

		private bool Run()
		{
			ConsoleUIFactory ui = WorkflowManager.Instance.UIFactory;
			if (!OnInit())
			{
				OnWorkflowCancel();
				return false;
			}
			if (Args.AutoAccept && HideUICaption != null)
				ui.WriteLine("wait: " + HideUICaption);
			WorkflowCommand initialCommand = OnCreateInitialCommand(m_InitialTask);
			if (initialCommand != null && !initialCommand.Run())
			{
				OnWorkflowCancel();
				return false;
			}

			Stack<WorkflowPanelTask> shown = new Stack<WorkflowPanelTask>();
			WorkflowPanelTask task = m_InitialTask;
			while (true)
			{
				if (!m_Shown.Contains(task))
					m_Shown.Add(task);
				if (m_Tabs != null)
					ui.WriteLine("tabs: " + string.Join(", ", m_Tabs.Select((t, i) => (i + 1) + ". " + t.TaskName)));
				PanelAnswer answer = task.PostCommandOnly || Args.HideUI ? PanelAnswer.Next : task.Show(WizardName(task), ui);
				if (answer == PanelAnswer.Tab)
				{
					if (m_Tabs != null && ui.LastTab >= 1 && ui.LastTab <= m_Tabs.Length)
						task = m_Tabs[ui.LastTab - 1];
					continue;
				}
				if (answer == PanelAnswer.Cancel)
				{
					OnWorkflowCancel();
					return false;
				}
				if (answer == PanelAnswer.Back)
				{
					if (shown.Count > 0 && task.Back())
						task = shown.Pop();
					continue;
				}
				if (!(Args.HideUI ? task.Act() : task.Accept(ui)))
				{
					if (task.PostCommandOnly || Args.HideUI || task.CancelSent)
					{
						OnWorkflowCancel();
						return false;
					}
					Args.AutoAccept = false;
					continue;
				}
				WorkflowPanelTask next = m_Tabs != null ? null : NextTask(task);
				if (next == null)
				{
					// a final command that fails leaves the final panel shown
					WorkflowCommand finalCommand = task == m_FinalTask ? OnCreateFinalCommand(task) : null;
					if ((finalCommand == null || finalCommand.Run()) && OnWorkflowAccept())
						return true;
					if (Args.HideUI)
					{
						OnWorkflowCancel();
						return false;
					}
					Args.AutoAccept = false;
					continue;
				}
				// a task reached again by a link is shown on a new panel
				if (m_Shown.Contains(next))
					next.RecreatePanel();
				shown.Push(task);
				task = next;
			}
		}
	}

	public abstract class SingleTaskWorkflow : PanelBasedWorkflow
	{
		protected SingleTaskWorkflow(IWorkflowArgs args, WorkflowPanelTask task) : base(args)
		{
			AddInitialTask(task);
			SetFinalTask(task);
		}
	}

	public abstract class WorkflowCommand : ParamSetter
	{
		protected WorkflowCommand(WorkflowPanelTask task)
		{
			Task = task;
		}

		public WorkflowPanelTask Task { get; private set; }

		/// <summary>The data of the task's workflow.</summary>
		protected IWorkflowArgs Args
		{
			get { return Task.Args; }
		}

		public virtual bool IsCancelEnabled
		{
			get { return false; }
		}

		/// <summary>The console shows no cancel button.</summary>
		public virtual bool HideCancelButton
		{
			get { return false; }
		}

		/// <summary>True when the command ran and succeeded.</summary>
		public bool IsSuccess { get; private set; }

		protected MessageBoxResultType ShowMessageBox(NLSmartString text, MessageBoxType type)
		{
			return WorkflowManager.Instance.UIFactory.ShowMessageBox(text, type);
		}

		protected void ShowErrorMessage(NLSmartString text)
		{
			ShowMessageBox(text, MessageBoxType.Error);
		}

		protected void ShowInfoMessage(NLSmartString text)
		{
			ShowMessageBox(text, MessageBoxType.Information);
		}

		/// <summary>The console shows no progress bar.</summary>
		protected void ShowProgressBar(bool show)
		{
		}

		protected virtual bool OnStart()
		{
			return true;
		}

		protected abstract bool OnExecute();

		protected virtual bool OnFinish()
		{
			return true;
		}

		protected virtual bool OnCancel()
		{
			return true;
		}

		public void UpdateWaitMessageBox(NLSmartString message)
		{
			WorkflowManager.Instance.UIFactory.WriteLine("wait: " + message);
		}

		/// <summary>Runs the work of OnExecute; the asynchronous command runs it on a worker thread.</summary>
		protected virtual bool Execute()
		{
			return OnExecute();
		}

		/// <summary>Starts, executes and finishes the command; true when it succeeded.</summary>
		public bool Run()
		{
			if (!OnStart())
				return false;
			bool executed = Execute();
			IsSuccess = executed;
			return OnFinish() && executed;
		}

		/// <summary>False when the command has nothing to do.</summary>
		public virtual bool CanExecute
		{
			get { return true; }
		}

		/// <summary>The wait message the command starts with.</summary>
		protected virtual NLSmartString InitMsg
		{
			get { return NLSmartString.Empty; }
		}

		/// <summary>True when the command starts once its wait message is shown: the console shows it at once.</summary>
		protected virtual bool ShouldDelayStart
		{
			get { return false; }
		}

		/// <summary>True when the user cancelled the command's last run: the console's wait message offers no cancel.</summary>
		public bool IsCancelled
		{
			get { return false; }
		}
	}

	public abstract class SynchronousCommand : WorkflowCommand
	{
		protected SynchronousCommand(WorkflowPanelTask task) : base(task)
		{
		}
	}

	/// <summary>A command whose work runs on a worker thread while a wait message is shown.</summary>
	public abstract class AsynchronousCommand : WorkflowCommand
	{
		protected AsynchronousCommand(WorkflowPanelTask task) : base(task)
		{
		}

		protected override bool Execute()
		{
			bool executed = false;
			Thread worker = new Thread(() => executed = OnExecute());
			worker.Start();
			worker.Join();
			return executed;
		}
	}
}

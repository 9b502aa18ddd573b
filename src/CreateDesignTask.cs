/*
 * A workflow step that offers a panel for creating a new design under the selected site, checks
 * the user's choices, and then builds the design folder. OnCreatePanel loads the project's style
 * guides and builds a name field, two optional file pickers and a stakeout group;
 * CreateStakeoutControls builds that group. When the user confirms, OnValidateData runs first. It
 * handles style guide changes, checks the name and files, stores the choices in workflow
 * parameters and imports stakeout points into stakeoutLines. OnAction then reads those parameters
 * to create the design, write points, copy files and log the result, and finally resets them. All
 * three file pickers share BrowseForFile, which runs a nested file selection workflow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.DataModel.PointImportExport;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class CreateDesignTask : WorkflowStep
{
	private IGCEditableTextControl designNameControl;
	private IGCSelectFileControl designFileControl;
	private IGCSelectFileControl designMapFileControl;
	private IStyleGuideManager styleGuideManager;
	private StyleGuide selectedStyleGuide;
	/// <summary>
	/// Index returned by AddCheckBox for the stakeout option; every IsChecked, SetChecked and
	/// AttachControls call on the group uses it.
	/// </summary>
	private int stakeoutCheckBoxIndex;
	/// <summary>
	/// Combo index of the create/edit style guide entry, -1 until CreateStakeoutControls adds it;
	/// selecting it switches the step into style guide editing instead of design creation.
	/// </summary>
	private int createEditStyleGuideIndex;
	/// <summary>
	/// Combo index recorded by OnValidateData when the stakeout option is checked; OnAction
	/// compares it with createEditStyleGuideIndex to decide whether to stop before creating a
	/// design.
	/// </summary>
	private int lastStyleGuideIndex;
	private IGCCheckBoxGroupControl stakeoutCheckBoxGroup;
	private IGCComboBoxControl styleGuideComboBox;
	private IGCSelectFileControl stakeoutPointFileControl;
	private IGCUIFactory uiFactory;
	private IGCExpandablePanel panel;
	/// <summary>
	/// Point lines produced by the import in OnValidateData and written into the new design folder
	/// by OnAction.
	/// </summary>
	private List<CsvLineEntry> stakeoutLines;
	/// <summary>
	/// Set by the combo's change event and cleared by OnValidateData once the new selection has
	/// been applied.
	/// </summary>
	private bool styleGuideSelectionChanged;

	public override NLSmartString TaskName
	{
		get
		{
			return SCS900Strings.Log_CreateDesign;
		}
	}

	internal bool IsEditingStyleGuide()
	{
		return ImportPointsWorkflowArgs.IsEditingStyleGuideDesign.BoolValue;
	}

	internal bool IsNotEditingStyleGuide()
	{
		return !ImportPointsWorkflowArgs.IsEditingStyleGuideDesign.BoolValue;
	}

	public CreateDesignTask(IWorkflowArgs args) : base(args)
	{
		this.lastStyleGuideIndex = -1;
		this.createEditStyleGuideIndex = -1;
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		StyleGuideErrors styleGuideErrors;
		// The manager is built with the coordinate order held in the workflow arguments as an
		// integer and cast to the enum.
		this.styleGuideManager = new StyleGuideManager((CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue);
		string styleGuideFile = Path.Combine(AllSiteSettings.ProjectPath, StringXorCodec.ApplyXor("", 61377));
		this.styleGuideManager.LoadStyleGuidesFromFile(styleGuideFile, out styleGuideErrors);
		// Shares the loaded manager with other steps through step data, under a key built by
		// StringXorCodec.ApplyXor.
		base.SetData(StringXorCodec.ApplyXor("", 59602), this.styleGuideManager);
		this.uiFactory = UIFactory;
		this.panel = panel;
		// Reset so that a rebuilt panel does not carry over a style guide choice recorded by an
		// earlier validation.
		this.lastStyleGuideIndex = -1;
		this.designNameControl = UIFactory.CreateEditableTextControl();
		this.designNameControl.LabelText = SCS900Strings.Lbl_NewDesignName1;
		this.designNameControl.ValueWidthType = UIControlWidthType.Long;
		panel.AddControl(this.designNameControl);
		// The design file filter starts from a base pattern and grows with one appended pattern
		// for each enabled feature: VCL support, a BNA build, and a Roading licence.
		string stringValue = StringXorCodec.ApplyXor("", 61616);
		if (GCDocumentManager.Instance.IsVclSupportEnabled)
		{
			stringValue += StringXorCodec.ApplyXor("", 57395);
		}
		if (GCDocumentManager.Instance.IsBNABuild)
		{
			stringValue += StringXorCodec.ApplyXor("", 60716);
		}
		if (GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Roading))
		{
			stringValue += StringXorCodec.ApplyXor("", 62484);
		}
		this.designFileControl = UIFactory.CreateSelectFileControl();
		// Each file picker has its own checkbox; OnValidateData only uses a path whose checkbox is
		// ticked.
		this.designFileControl.ShowCheckBox = true;
		this.designFileControl.SetCheckBoxText(SCS900Strings.Task_SelectXFormat(SCS900Strings.Lbl_DesignFile), true);
		this.designFileControl.AddFilter(SCS900Strings.Lbl_DesignFile, stringValue);
		this.designFileControl.VerifyExisting = true;
		this.designFileControl.BrowseHandler += new SelectFileBrowse(this.BrowseForFile);
		panel.AddControl(this.designFileControl);
		this.designMapFileControl = UIFactory.CreateSelectFileControl();
		this.designMapFileControl.ShowCheckBox = true;
		this.designMapFileControl.SetCheckBoxText(SCS900Strings.Task_SelectXFormat(SCS900Strings.Lbl_DesignMap), true);
		this.designMapFileControl.AddFilter(SCS900Strings.Filter_DXFFile, StringXorCodec.ApplyXor("", 61767));
		this.designMapFileControl.VerifyExisting = true;
		this.designMapFileControl.BrowseHandler += new SelectFileBrowse(this.BrowseForFile);
		panel.AddControl(this.designMapFileControl);
		// Passing false leaves stakeout unticked and the default guide selected, unless the
		// editing flag in CreateStakeoutControls overrides this.
		this.CreateStakeoutControls(false);
		panel.AddControl(this.stakeoutCheckBoxGroup);
		return true;
	}

	/// <summary>
	/// Raises OK right away so that OnValidateData sees the flag, applies the new guide and
	/// refreshes the file filters, then returns false to keep the panel open.
	/// </summary>
	private void OnStyleGuideSelectionChanged(object sender, EventArgs e)
	{
		this.styleGuideSelectionChanged = true;
		base.SendOKEvent();
	}

	/// <summary>
	/// restoreSelection controls two things: whether the stakeout box starts ticked, and whether
	/// the guide named in SelectedStyleGuideName is re-selected. With false, the default guide
	/// stays selected.
	/// </summary>
	private void CreateStakeoutControls(bool restoreSelection)
	{
		this.stakeoutCheckBoxGroup = this.uiFactory.CreateCheckBoxGroupControl();
		this.stakeoutCheckBoxIndex = this.stakeoutCheckBoxGroup.AddCheckBox(SCS900Strings.Task_SelectXFormat(SCS900Strings.Lbl_StakeoutPoints));
		this.stakeoutCheckBoxGroup.SetChecked(this.stakeoutCheckBoxIndex, restoreSelection);
		this.styleGuideComboBox = this.uiFactory.CreateComboBoxControl();
		this.styleGuideComboBox.LabelText = SCS900Strings.Lbl_StyleGuide;
		this.styleGuideComboBox.FavoriteEnabled = true;
		this.styleGuideComboBox.LinkEnabled = true;
		this.styleGuideComboBox.OnSelectedItemChanged += new EventHandler(this.OnStyleGuideSelectionChanged);
		this.createEditStyleGuideIndex = this.styleGuideComboBox.AddItem(SCS900Strings.Item_CreateEditStyleGuide, true, true, true);
		this.styleGuideComboBox.AddItem(this.styleGuideManager.SCS900DefaultStyleGuide, true, false);
		// Selects the second entry added, the default guide, and keeps selectedStyleGuide in step
		// with it.
		this.styleGuideComboBox.SelectedIndex = 1;
		this.selectedStyleGuide = this.styleGuideManager.SCS900DefaultStyleGuide;
		// Each managed guide is added after the two fixed entries. The name match only changes the
		// selection when restoreSelection is true.
		foreach (StyleGuide styleGuide in this.styleGuideManager.StyleGuides)
		{
			this.styleGuideComboBox.AddItem(styleGuide);
			if (styleGuide.Name == ImportPointsWorkflowArgs.SelectedStyleGuideName.StringValue)
			{
				if (restoreSelection)
				{
					this.selectedStyleGuide = styleGuide;
					this.styleGuideComboBox.SelectedItem = this.selectedStyleGuide;
				}
			}
		}
		// Returning from style guide editing consumes the flag so it is acted on once. It also
		// re-ticks stakeout and re-selects the current guide.
		if (ImportPointsWorkflowArgs.IsEditingStyleGuideDesign.BoolValue)
		{
			base.ResetParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuideDesign);
			this.stakeoutCheckBoxGroup.SetChecked(this.stakeoutCheckBoxIndex, true);
			this.styleGuideComboBox.SelectedItem = this.selectedStyleGuide;
		}
		this.stakeoutPointFileControl = this.uiFactory.CreateSelectFileControl();
		// The label and first filter depend on the current guide's file extension;
		// UpdateStakeoutFileFilters rebuilds them when the guide changes.
		this.stakeoutPointFileControl.LabelText = SCS900Strings.Lbl_FileNameWithExtensionFormat(NLFixedTextSmartString.ConvertFixedText(StringXorCodec.ApplyXor("", 60399) + this.selectedStyleGuide.FileExtension));
		this.stakeoutPointFileControl.AddFilter(SCS900Strings.Filter_XFileTypeFormat(NLFixedTextSmartString.ConvertFixedText(this.selectedStyleGuide.FileExtension)), StringXorCodec.ApplyXor("", 63399) + this.selectedStyleGuide.FileExtension);
		this.stakeoutPointFileControl.AddFilter(SCS900Strings.Filter_All_Files, StringXorCodec.ApplyXor("", 58870));
		this.stakeoutPointFileControl.VerifyExisting = true;
		this.stakeoutPointFileControl.BrowseHandler += new SelectFileBrowse(this.BrowseForFile);
		// Attaches the combo and point file picker to the stakeout checkbox.
		this.stakeoutCheckBoxGroup.AttachControls(this.stakeoutCheckBoxIndex, new IGCUIControl[]
		{
			this.styleGuideComboBox,
			this.stakeoutPointFileControl
		});
	}

	/// <summary>
	/// Mirrors the label and filter setup in CreateStakeoutControls. It clears first, so the
	/// previous guide's extension filter does not remain.
	/// </summary>
	private void UpdateStakeoutFileFilters()
	{
		this.stakeoutPointFileControl.LabelText = SCS900Strings.Lbl_FileNameWithExtensionFormat(NLFixedTextSmartString.ConvertFixedText(StringXorCodec.ApplyXor("", 60399) + this.selectedStyleGuide.FileExtension));
		this.stakeoutPointFileControl.ClearFilters();
		this.stakeoutPointFileControl.AddFilter(SCS900Strings.Filter_XFileTypeFormat(NLFixedTextSmartString.ConvertFixedText(this.selectedStyleGuide.FileExtension)), StringXorCodec.ApplyXor("", 63399) + this.selectedStyleGuide.FileExtension);
		this.stakeoutPointFileControl.AddFilter(SCS900Strings.Filter_All_Files, StringXorCodec.ApplyXor("", 58870));
	}

	/// <summary>
	/// Returns true when the step may proceed to OnAction. It returns false with errorMsg left null
	/// in two cases: after applying a style guide change, and when the point import fails.
	/// </summary>
	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		errorMsg = null;
		if (this.stakeoutCheckBoxGroup.IsChecked(this.stakeoutCheckBoxIndex))
		{
			// Choosing the create/edit entry skips every later check and returns true, so OnAction
			// can set the editing flag and stop.
			if (this.styleGuideComboBox.SelectedIndex == this.createEditStyleGuideIndex)
			{
				this.lastStyleGuideIndex = this.styleGuideComboBox.SelectedIndex;
				this.styleGuideSelectionChanged = false;
				return true;
			}
			if (this.styleGuideSelectionChanged)
			{
				this.lastStyleGuideIndex = this.styleGuideComboBox.SelectedIndex;
				if (this.styleGuideComboBox.SelectedIndex != this.createEditStyleGuideIndex)
				{
					// The default guide is matched by reference. Other guides are looked up by
					// reference in the manager's list, and only their names are saved to
					// SelectedStyleGuideName. If nothing matches, selectedStyleGuide keeps its
					// previous value.
					if (this.styleGuideComboBox.SelectedItem == this.styleGuideManager.SCS900DefaultStyleGuide)
					{
						this.selectedStyleGuide = this.styleGuideManager.SCS900DefaultStyleGuide;
					}
					else
					{
						foreach (StyleGuide styleGuide in this.styleGuideManager.StyleGuides)
						{
							if (styleGuide == this.styleGuideComboBox.SelectedItem)
							{
								this.selectedStyleGuide = styleGuide;
								base.SetParamValue(ImportPointsWorkflowArgs.SelectedStyleGuideName, this.selectedStyleGuide.ToSmartString());
								break;
							}
						}
					}
				}
				this.styleGuideSelectionChanged = false;
				this.UpdateStakeoutFileFilters();
				base.RefreshPanelDisplay();
				return false;
			}
		}
		// The name becomes a folder, so it must be non-empty, free of invalid file name
		// characters, and unique among the site's design folders ignoring case; with an existing
		// "Road1", typing "road1" is rejected.
		string name = this.designNameControl.ValueText.ToString();
		if (name.Length == 0)
		{
			errorMsg = SCS900Strings.Err_ValueCannotBeEmpty;
			return false;
		}
		string invalidChars = NLHelper.GetInvalidFileNameChars(name);
		if (invalidChars.Length > 0)
		{
			errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(NLSmartString.FromFixedText(name), NLSmartString.FromFixedText(invalidChars));
			return false;
		}
		SCS900Design[] designs = SCS900Project.GetProject(Project).GetDesigns(OpenWOWorkflowArgs.SelectedSite.StringValue);
		for (int index = 0; index < designs.Length; index++)
		{
			if (designs[index].Folder.Equals(name, StringComparison.OrdinalIgnoreCase))
			{
				errorMsg = SCS900Strings.Err_DesignAlreadyExists;
				return false;
			}
		}
		// Any ticked file option with an empty path is rejected before the parameters are stored.
		if ((this.designFileControl.IsChecked() && this.designFileControl.SelectedFilePath.Length <= 0)
			|| (this.designMapFileControl.IsChecked() && this.designMapFileControl.SelectedFilePath.Length <= 0)
			|| (this.stakeoutPointFileControl.IsChecked() && this.stakeoutPointFileControl.SelectedFilePath.Length <= 0))
		{
			errorMsg = SCS900Strings.Err_NoFileSelected;
			return false;
		}
		// At least one data source is required: if neither the design nor the map file is ticked,
		// stakeout must be ticked with a file chosen.
		if (!this.designFileControl.IsChecked() && !this.designMapFileControl.IsChecked())
		{
			if (!this.stakeoutCheckBoxGroup.IsChecked(this.stakeoutCheckBoxIndex) || this.stakeoutPointFileControl.SelectedFilePath.Length <= 0)
			{
				errorMsg = SCS900Strings.Err_NoDataSelectedForDesign;
				return false;
			}
		}
		// Unticked options have their parameters reset, so paths from an earlier run of the step
		// do not reach OnAction.
		base.SetParamValue(OpenWOWorkflowArgs.NewDesign, NLSmartString.FromFixedText(name));
		if (this.designFileControl.IsChecked() && this.designFileControl.SelectedFilePath.Length > 0)
		{
			base.SetParamValue(OpenWOWorkflowArgs.DesignFile, NLSmartString.FromFixedText(this.designFileControl.SelectedFilePath));
		}
		else
		{
			base.ResetParamValue(OpenWOWorkflowArgs.DesignFile);
		}
		if (this.designMapFileControl.IsChecked() && this.designMapFileControl.SelectedFilePath.Length > 0)
		{
			base.SetParamValue(OpenWOWorkflowArgs.DesignMapFile, NLSmartString.FromFixedText(this.designMapFileControl.SelectedFilePath));
		}
		else
		{
			base.ResetParamValue(OpenWOWorkflowArgs.DesignMapFile);
		}
		if (this.stakeoutCheckBoxGroup.IsChecked(this.stakeoutCheckBoxIndex) && this.stakeoutPointFileControl.SelectedFilePath.Length > 0)
		{
			base.SetParamValue(OpenWOWorkflowArgs.DesignStakeoutPtFile, NLSmartString.FromFixedText(this.stakeoutPointFileControl.SelectedFilePath));
			// The import runs to completion before validation continues; on failure the panel
			// stays open, and on success its lines are kept for OnAction.
			ImportPointsCommand importPointsCommand = new ImportPointsCommand(this, OpenWOWorkflowArgs.DesignStakeoutPtFile.StringValue, this.selectedStyleGuide, true);
			base.RunCommandUntilFinish(importPointsCommand);
			if (!importPointsCommand.IsSuccess)
			{
				return false;
			}
			this.stakeoutLines = importPointsCommand.lines;
		}
		else
		{
			base.ResetParamValue(OpenWOWorkflowArgs.DesignStakeoutPtFile);
		}
		return true;
	}

	/// <summary>
	/// Uses one key for the initial and the returned path, seeded with an empty string or the
	/// control's current path. The initial folder is the last browsed folder, or the project path
	/// when none is stored. A result left empty, as on cancel, changes nothing.
	/// </summary>
	protected void BrowseForFile(IGCSelectFileControl fileControl)
	{
		IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_TYPE_SELECT_OPEN_OR_SAVE_FILE);
		workflow.Args.SetData(StringXorCodec.ApplyXor("", 62693), "");
		workflow.Args.SetData(StringXorCodec.ApplyXor("", 62450), fileControl.FilterDescriptions);
		workflow.Args.SetData(StringXorCodec.ApplyXor("", 58955), fileControl.FilterExtensions);
		string text2 = OpenWOWorkflowArgs.InitialFilePath.StringValue;
		if (string.IsNullOrEmpty(text2))
		{
			text2 = AllSiteSettings.ProjectPath;
		}
		workflow.Args.SetData(StringXorCodec.ApplyXor("", 61341), text2);
		workflow.Args.SetData(StringXorCodec.ApplyXor("", 57899), fileControl.PromptOverwriting);
		workflow.Args.SetData(StringXorCodec.ApplyXor("", 58723), fileControl.VerifyExisting);
		if (!string.IsNullOrEmpty(fileControl.SelectedFilePath))
		{
			workflow.Args.SetData(StringXorCodec.ApplyXor("", 62693), fileControl.SelectedFilePath);
		}
		base.ExecuteWorkflow(workflow);
		string text3 = (string)workflow.Args.GetData(StringXorCodec.ApplyXor("", 62693));
		if (!string.IsNullOrEmpty(text3))
		{
			fileControl.SelectedFilePath = text3;
			// Remembers the chosen file's folder so the next browse from any picker starts there.
			base.SetParamValue(OpenWOWorkflowArgs.InitialFilePath, NLSmartString.FromFixedText(Path.GetDirectoryName(text3)));
		}
	}

	/// <summary>
	/// Relies on the parameters and stakeoutLines that OnValidateData prepared.
	/// </summary>
	protected override bool OnAction()
	{
		if (this.stakeoutCheckBoxGroup.IsChecked(this.stakeoutCheckBoxIndex))
		{
			// Stores whether the create/edit entry was chosen; when it was, the method returns
			// true without creating a design or touching files.
			base.SetBoolParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuideDesign, this.createEditStyleGuideIndex == this.lastStyleGuideIndex);
			if (this.lastStyleGuideIndex == this.createEditStyleGuideIndex)
			{
				return true;
			}
		}
		else
		{
			base.ResetParamValue(ImportPointsWorkflowArgs.IsEditingStyleGuideDesign);
		}
		// CreateDesign returns the new design's folder, which is the destination for every later
		// write and copy.
		string designFolder = SCS900Project.GetProject(Project).CreateDesign(OpenWOWorkflowArgs.SelectedSite.StringValue, OpenWOWorkflowArgs.NewDesign.StringValue);
		if (OpenWOWorkflowArgs.DesignStakeoutPtFile.IsValid)
		{
			// Points are written only when a stakeout file was accepted and its import produced at
			// least one line.
			if (this.stakeoutLines != null && this.stakeoutLines.Count > 0)
			{
				if (!this.WriteStakeoutPoints(designFolder, OpenWOWorkflowArgs.DesignStakeoutPtFile.StringValue, this.stakeoutLines))
				{
					return false;
				}
			}
		}
		base.SetParamValue(OpenWOWorkflowArgs.SelectedDesign, OpenWOWorkflowArgs.NewDesign.Value);
		if (OpenWOWorkflowArgs.DesignFile.IsValid)
		{
			// File.Copy without an overwrite flag throws if a file of the same name already exists
			// in the design folder.
			File.Copy(OpenWOWorkflowArgs.DesignFile.StringValue, Path.Combine(designFolder, Path.GetFileName(OpenWOWorkflowArgs.DesignFile.StringValue)));
		}
		if (OpenWOWorkflowArgs.DesignMapFile.IsValid)
		{
			File.Copy(OpenWOWorkflowArgs.DesignMapFile.StringValue, Path.Combine(designFolder, Path.GetFileName(OpenWOWorkflowArgs.DesignMapFile.StringValue)));
		}
		string logRoot = AllSiteSettings.ProjectPath;
		string site = OpenWOWorkflowArgs.SelectedSite.StringValue;
		string workOrder = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
		string sitePath = Path.Combine(logRoot, site);
		// The log folder is the project path, then the site, then a fixed subfolder whose name
		// comes from ApplyXor, then the work order.
		string logPath = Path.Combine(Path.Combine(sitePath, StringXorCodec.ApplyXor("", 59192)), workOrder);
		IGCTaskLogger taskLogger = GCDocumentManager.Instance.CreateTempTaskLogger(sitePath, site, logPath, workOrder);
		// The temporary logger may be null, in which case nothing is logged. When it exists, it is
		// destroyed after its section is saved.
		if (taskLogger != null)
		{
			IGCTaskSection section = taskLogger.StartSection(SCS900Strings.Log_CreateDesign, LoggerFlags.LOGGERFLAGS_INDENT_OR_OUTDENT);
			section.AddText(SCS900Strings.Log_DesignName, OpenWOWorkflowArgs.NewDesign.Value);
			section.AddText(SCS900Strings.Log_SurfaceFile, OpenWOWorkflowArgs.DesignFile.Value);
			section.AddText(SCS900Strings.Log_LineworkFile, OpenWOWorkflowArgs.DesignMapFile.Value);
			section.AddText(SCS900Strings.Log_StakeoutPointFile, OpenWOWorkflowArgs.DesignStakeoutPtFile.Value);
			section.Save();
			GCDocumentManager.Instance.DestroyTempTaskLogger(taskLogger);
		}
		// Clears the design parameters so the next run of this step starts without them.
		base.ResetParamValue(OpenWOWorkflowArgs.NewDesign);
		base.ResetParamValue(OpenWOWorkflowArgs.DesignFile);
		base.ResetParamValue(OpenWOWorkflowArgs.DesignMapFile);
		base.ResetParamValue(OpenWOWorkflowArgs.DesignStakeoutPtFile);
		return true;
	}

	/// <summary>
	/// Writes the imported lines into a CSV document in the design folder. The file is named after
	/// the source file's base name plus a suffix from ApplyXor, so "survey.txt" yields "survey"
	/// followed by that suffix.
	/// </summary>
	private bool WriteStakeoutPoints(string designFolder, string sourceFile, List<CsvLineEntry> lines)
	{
		string csvPath = Path.Combine(designFolder, Path.GetFileNameWithoutExtension(sourceFile) + StringXorCodec.ApplyXor("", 63082));
		CsvDocument csvDocument = GCDocumentManager.Instance.CreateDocument(GCDocumentType.Csv) as CsvDocument;
		// The document is marked as not being a control file before it is opened.
		csvDocument.m_IsControlFile = false;
		csvDocument.OpenDocument(csvPath, false);
		// The command receives the imported lines and an empty point list, and runs to completion
		// before the document is closed.
		WritePointsCommand writePointsCommand = new WritePointsCommand(this, csvDocument, lines, new List<IGCPoint>(), true);
		base.RunCommandUntilFinish(writePointsCommand);
		csvDocument.CloseDocument();
		return true;
	}
}

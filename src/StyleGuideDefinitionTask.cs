/*
 * Shows a form for defining a style guide (name, value separator, file extension, optional prefix
 * and suffix, and a list of data-type/column rows) and turns it into a StyleGuide through the
 * shared IStyleGuideManager. OnCreatePanel builds the fixed controls and one empty row, and each
 * StyleGuideRow owns the compound control for one row and calls back into the task for its add and
 * remove buttons. The manage button runs a separate list workflow whose chosen guide overwrites
 * the form and rebuilds all rows. OnValidateData builds the guide from the controls and maps
 * creation errors to messages, and OnAction then saves every guide to the project file and returns
 * the guide's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

class StyleGuideDefinitionTask : WorkflowPanelTask
{
	/// <summary>
	/// Upper bound on rows, enforced in OnAddRowClicked before any new row is built.
	/// </summary>
	private const int MaxDataItems = 20;

	/// <summary>
	/// Result of MandatoryCheck, passed to the style guide list workflow to say whether the form
	/// already differs from its initial state.
	/// </summary>
	private bool m_GetDefaultStyleGuide;
	private IStyleGuideManager m_StyleGuideManager;

	protected IGCEditableTextControl StyleGuideNameControl;
	protected IGCBitmapButtonControl ManageButton;
	protected IGCComboBoxControl SeparatorComboBox;
	protected IGCEditableTextControl FileExtensionControl;
	protected IGCCheckBoxGroupControl PrefixOptionsGroup;
	protected IGCCheckBoxGroupControl SuffixOptionsGroup;
	protected IGCBitmapControl DividerBitmap;
	protected IGCCompoundControl RowControl;
	/// <summary>
	/// Id for the next row; ids only grow while the panel lives, so removing row 2 of rows 1..3 and
	/// adding again gives row 4, and an id is reused only after DisplayStyleGuideItems or
	/// OnDestroyPanel resets this to 1.
	/// </summary>
	protected int NextRowId = 1;
	protected int SuffixOptionIndex;
	protected int PrefixOptionIndex;
	/// <summary>
	/// One entry per visible row, in display order; add and remove handling assume it always holds
	/// at least one row.
	/// </summary>
	private List<StyleGuideRow> m_dataItems;
	/// <summary>
	/// Guide last returned by the list workflow or last built by OnValidateData; OnAction reports
	/// its name.
	/// </summary>
	private StyleGuide m_StyleGuide;
	private IGCUIFactory m_UIFactory;
	private IGCExpandablePanel m_parentPanel;

	public override NLSmartString TaskName
	{
		get
		{
			return SCS900Strings.Task_StyleGuideDefinition;
		}
	}

	/// <summary>
	/// The action button is relabelled Accept and only the task name is used as the title.
	/// </summary>
	public StyleGuideDefinitionTask(IWorkflowArgs argInfo)
		: base(argInfo)
	{
		UseTaskNameOnly(true);
		SetActionButtonText(SCS900Strings.Btn_Accept);
	}

	/// <summary>
	/// Controls are added to the panel in display order: name with its manage button, separator,
	/// extension, the two option boxes, a divider, then the rows. The separator items are added as
	/// Comma, SemiColon, Tab, so index 0 is Comma, which MandatoryCheck treats as the default.
	/// </summary>
	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		StyleGuideRow dataItem;

		ForceKeyboardDisplay = true;

		// The manager comes from the workflow args; every row gets the same instance for its list
		// of supported data types.
		m_StyleGuideManager = GetData(WorkflowDataKeyNames.StyleGuideManager) as IStyleGuideManager;

		m_dataItems = new List<StyleGuideRow>();

		m_UIFactory = UIFactory;
		m_parentPanel = panel;

		StyleGuideNameControl = UIFactory.CreateEditableTextControl();
		StyleGuideNameControl.LabelText = SCS900Strings.Lbl_StyleGuide;
		StyleGuideNameControl.ValueWidthType = UIControlWidthType.Wide;
		panel.AddControl(StyleGuideNameControl);

		ManageButton = UIFactory.CreateBitmapButtonControl(UIBitmapButton.DevelopedItem);
		ManageButton.Click += Btn_Click;
		StyleGuideNameControl.AddBitmapButton(ManageButton);

		SeparatorComboBox = UIFactory.CreateComboBoxControl();
		SeparatorComboBox.LabelText = SCS900Strings.Lbl_ValueSeparator;
		SeparatorComboBox.AddItem(SCS900Strings.Item_Comma);
		SeparatorComboBox.AddItem(SCS900Strings.Item_SemiColon);
		SeparatorComboBox.AddItem(SCS900Strings.Item_Tab);
		panel.AddControl(SeparatorComboBox);

		FileExtensionControl = UIFactory.CreateEditableTextControl();
		FileExtensionControl.LabelText = SCS900Strings.Lbl_FileExtension;
		FileExtensionControl.ValueWidthType = UIControlWidthType.Wide;
		FileExtensionControl.ValueText = SCS900Strings.Str_DefaultFileExtension.ConvertFixedText();
		panel.AddControl(FileExtensionControl);

		PrefixOptionsGroup = UIFactory.CreateCheckBoxGroupControl();
		PrefixOptionIndex = PrefixOptionsGroup.AddCheckBox(SCS900Strings.Lbl_EnablePrefixOption);
		PrefixOptionsGroup.ItemClick += OnPrefixOptionItemClick;
		panel.AddControl(PrefixOptionsGroup);

		SuffixOptionsGroup = UIFactory.CreateCheckBoxGroupControl();
		SuffixOptionIndex = SuffixOptionsGroup.AddCheckBox(SCS900Strings.Lbl_EnableSuffixOption);
		SuffixOptionsGroup.ItemClick += OnSuffixOptionItemClick;
		panel.AddControl(SuffixOptionsGroup);

		DividerBitmap = UIFactory.CreateBitmapControl();
		DividerBitmap.SetBitmap(UIFactory.GetWorkflowDividerImage(), false, string.Empty);
		DividerBitmap.Size = DividerBitmap.SmartBitmap.Size;
		panel.AddControl(DividerBitmap);

		dataItem = new StyleGuideRow(this, m_StyleGuideManager);
		// The first row is built from the current state of the option boxes, which are unchecked
		// at this point, so its prefix and suffix fields start hidden. A row made without an item
		// shows its add button and hides its remove button.
		RowControl = dataItem.CreateRow(m_UIFactory, NextRowId++, PrefixOptionsGroup.IsChecked(PrefixOptionIndex), SuffixOptionsGroup.IsChecked(SuffixOptionIndex));
		m_dataItems.Add(dataItem);

		foreach (StyleGuideRow item in m_dataItems)
		{
			panel.AddControl(item.Container);
		}

		return true;
	}

	/// <summary>
	/// Re-applies the suffix box's state to every row, so the visibility stays the same across all
	/// rows whichever box item was clicked.
	/// </summary>
	private void OnSuffixOptionItemClick(int itemIndex)
	{
		foreach (StyleGuideRow dataItem in m_dataItems)
		{
			dataItem.SetSuffixVisible(SuffixOptionsGroup.IsChecked(SuffixOptionIndex));
		}

		RefreshPanelDisplay();
	}

	private void OnPrefixOptionItemClick(int itemIndex)
	{
		foreach (StyleGuideRow dataItem in m_dataItems)
		{
			dataItem.SetPrefixVisible(PrefixOptionsGroup.IsChecked(PrefixOptionIndex));
		}

		RefreshPanelDisplay();
	}

	/// <summary>
	/// Every existing row swaps its add button for a remove button, so only the new last row offers
	/// add. The new row's column index field starts as its row id.
	/// </summary>
	private void AddNewDataItem()
	{
		foreach (StyleGuideRow dataItem in m_dataItems)
		{
			dataItem.ShowRemoveButton(true);
		}

		StyleGuideRow newDataItem = new StyleGuideRow(this, m_StyleGuideManager);

		RowControl = newDataItem.CreateRow(m_UIFactory, NextRowId++, PrefixOptionsGroup.IsChecked(PrefixOptionIndex), SuffixOptionsGroup.IsChecked(SuffixOptionIndex));
		m_dataItems.Add(newDataItem);

		m_parentPanel.AddControl(RowControl);
		RefreshPanelDisplay(true);
	}

	/// <summary>
	/// Called with a row id, not a list position; the id travels in the remove button's
	/// ApplicationData. A single remaining row is never removed.
	/// </summary>
	private void RemoveDataItem(int dataItemIndex)
	{
		if (m_dataItems.Count == 1)
		{
			return;
		}

		StyleGuideRow dataitem = m_dataItems.FirstOrDefault(x => x.ColumnIndex == dataItemIndex);
		m_dataItems.Remove(dataitem);
		m_parentPanel.RemoveControl(dataitem.Container);

		// hide the remove option on the row that is now last
		m_dataItems.Last().ShowRemoveButton(false);

		RefreshPanelDisplay(true);
		((IDisposable)dataitem.Container).Dispose();
	}

	/// <summary>
	/// Returns true as soon as any field differs from what OnCreatePanel set up; false means the
	/// form still holds only the untouched initial row. The last test is true when the only row is
	/// not the one RowControl last pointed to, e.g. after a second row was added and then the first
	/// removed.
	/// </summary>
	private bool MandatoryCheck()
	{
		if (StyleGuideNameControl.ValueText != NLSmartString.Empty) { return true; }
		if (SeparatorComboBox.SelectedIndex != 0) { return true; }
		if (FileExtensionControl.ValueText != SCS900Strings.Str_DefaultFileExtension.ConvertFixedText()) { return true; }
		// Index 0 is used directly because each option group holds exactly one check box.
		if (PrefixOptionsGroup.IsChecked(0) || SuffixOptionsGroup.IsChecked(0)) { return true; }
		if (m_dataItems.Count > 1) { return true; }
		if ((object)m_dataItems[0].Container != (object)RowControl)
		{
			return true;
		}

		return false;
	}

	private void Btn_Click(object sender, EventArgs e)
	{
		// The dirty state is worked out before the list workflow opens, so the workflow learns
		// whether the current form holds edits.
		m_GetDefaultStyleGuide = MandatoryCheck();
		IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.STYLEGUIDELIST_CLICK);

		workflow.Args.SetData(WorkflowDataKeyNames.GetDefaultStyleGuide, m_GetDefaultStyleGuide);
		workflow.Args.SetData(WorkflowDataKeyNames.StyleGuideManager, m_StyleGuideManager);

		// A workflow that fails or is cancelled, or one that hands back no guide, leaves the form
		// unchanged.
		if (!ExecuteWorkflow(workflow))
		{
			return;
		}

		object oStyleGuide = workflow.Args.GetData(WorkflowDataKeyNames.StyleGuide);
		if (oStyleGuide == null)
		{
			return;
		}

		m_StyleGuide = oStyleGuide as StyleGuide;
		StyleGuideNameControl.ValueText = (NLSmartString)NLSmartString.FromFixedText(m_StyleGuide.Name);

		// Any separator other than Comma or SemiColon is shown as Tab.
		if (m_StyleGuide.Separator == StyleGuideFileSeparators.Comma)
		{
			SeparatorComboBox.SelectedItem = SCS900Strings.Item_Comma;
		}
		else
		{
			if (m_StyleGuide.Separator == StyleGuideFileSeparators.SemiColon)
			{
				SeparatorComboBox.SelectedItem = SCS900Strings.Item_SemiColon;
			}
			else
			{
				SeparatorComboBox.SelectedItem = SCS900Strings.Item_Tab;
			}
		}
		FileExtensionControl.ValueText = (NLSmartString)NLSmartString.FromFixedText(m_StyleGuide.FileExtension);
		PrefixOptionsGroup.SetChecked(0, m_StyleGuide.IsPrefixEnabled);
		SuffixOptionsGroup.SetChecked(0, m_StyleGuide.IsSuffixEnabled);

		// The option boxes were just set directly, so the new rows take their prefix and suffix
		// visibility from the guide rather than from the box click handlers.
		DisplayStyleGuideItems();
	}

	/// <summary>
	/// Drops every row and rebuilds one row per item of m_StyleGuide with ids restarting at 1. Rows
	/// built from items show remove and hide add, then the last row is switched to show add,
	/// matching the rule kept by AddNewDataItem.
	/// </summary>
	private void DisplayStyleGuideItems()
	{
		foreach (StyleGuideRow dataItem in m_dataItems)
		{
			dataItem.Container.RemoveAllControls();
			m_parentPanel.RemoveControl(dataItem.Container);
		}

		m_dataItems.Clear();

		NextRowId = 1;
		foreach (StyleGuideItem sgItem in m_StyleGuide.Items)
		{
			StyleGuideRow newDataItem = new StyleGuideRow(this, m_StyleGuideManager);
			RowControl = newDataItem.CreateRowFromItem(m_UIFactory, NextRowId++, m_StyleGuide.IsPrefixEnabled, m_StyleGuide.IsSuffixEnabled, sgItem);
			m_dataItems.Add(newDataItem);
		}
		m_dataItems.Last().ShowAddButton(true);

		foreach (StyleGuideRow item in m_dataItems)
		{
			m_parentPanel.AddControl(item.Container);
		}
		RefreshPanelDisplay();
	}

	public void OnAddRowClicked(object sender, EventArgs e)
	{
		if (m_dataItems.Count >= MaxDataItems)
		{
			ShowInfoMessage(SCS900Strings.Info_MaxDataItems);
			return;
		}

		AddNewDataItem();
	}

	public void OnRemoveRowClicked(object sender, EventArgs e)
	{
		// ApplicationData holds the row id set in CreateAndAddStyleGuideItem.
		int nfirstDataItemIndex = Convert.ToInt32((sender as IGCBitmapButtonControl).ApplicationData);	// get the id from the button
		RemoveDataItem(nfirstDataItemIndex);
	}

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		errorMsg = NLSmartString.Empty;

		// The reserved default name is rejected before the manager is consulted.
		if (StyleGuideNameControl.ValueText == SCS900Strings.Item_SCS900Default)
		{
			errorMsg = SCS900Strings.Info_SCS900DefaultName;
			return false;
		}

		// Each existing guide with the same name asks the user to confirm with OK; Cancel aborts
		// validation, while OK lets creation go ahead with that name.
		foreach (StyleGuide item in m_StyleGuideManager.StyleGuides)
		{
			bool isDuplicateStyleGuideName = item.Name == StyleGuideNameControl.ValueText.ToString();

			if (!isDuplicateStyleGuideName)
			{
				continue;
			}

			if (ShowMessageBox(SCS900Strings.Warning_StyleGuideExistsFormat(StyleGuideNameControl.ValueText), MessageBoxType.OkCancel) != MessageBoxResultType.OK)
			{
				return false;
			}
		}

		StyleGuideSettings settings = new StyleGuideSettings();
		settings.Name = StyleGuideNameControl.ValueText.ToString();
		// Leading dots are stripped, so ".csv" and "..csv" both become "csv".
		settings.FileExtension = FileExtensionControl.ValueText.ToString().TrimStart(".".ToCharArray());

		// The separator is matched by the shown text; if none of the three matches,
		// settings.Separator keeps its initial value.
		if (SeparatorComboBox.SelectedItem.ToSmartString() == SCS900Strings.Item_Comma)
		{
			settings.Separator = StyleGuideFileSeparators.Comma;
		}
		else if (SeparatorComboBox.SelectedItem.ToSmartString() == SCS900Strings.Item_SemiColon)
		{
			settings.Separator = StyleGuideFileSeparators.SemiColon;
		}
		else if (SeparatorComboBox.SelectedItem.ToSmartString() == SCS900Strings.Item_Tab)
		{
			settings.Separator = StyleGuideFileSeparators.Tab;
		}

		settings.IsPrefixEnabled = PrefixOptionsGroup.IsChecked(PrefixOptionIndex);
		settings.IsSuffixEnabled = SuffixOptionsGroup.IsChecked(SuffixOptionIndex);

		List<StyleGuideItem> items = new List<StyleGuideItem>();
		// Rows are checked in order and the first column index that fails to parse stops
		// validation with that row's message; CurrentItem parses the same text again, so it is
		// read only after the check passes.
		foreach (StyleGuideRow dataItem in m_dataItems)
		{
			if (dataItem.ColumnIndexError != NLSmartString.Empty)
			{
				errorMsg = dataItem.ColumnIndexError;
				return false;
			}
			items.Add(dataItem.CurrentItem);
		}

		StyleGuideCreationErrorInfo errInfo;

		// m_StyleGuide is replaced even when errInfo reports an error; only the returned flag
		// tells the caller whether it is usable.
		m_StyleGuide = m_StyleGuideManager.CreateStyleGuide(settings, items, out errInfo);
		StyleGuideCreationErrors styleGuideError = errInfo.Error;

		bool allValid = false;

		switch (styleGuideError)
		{
			case StyleGuideCreationErrors.None:
				allValid = true;
				break;
			case StyleGuideCreationErrors.NameEmpty:
				errorMsg = SCS900Strings.Err_ValueCannotBeEmpty;
				break;
			case StyleGuideCreationErrors.ExtensionEmpty:
				errorMsg = SCS900Strings.Err_ValueCannotBeEmpty;
				break;
			// The message quotes the entered name and the offending text the manager returned in
			// ErrorParam.
			case StyleGuideCreationErrors.InvalidNameFormat:
				{
					NLSmartString name = StyleGuideNameControl.ValueText;
					errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(name, NLSmartString.FromFixedText(errInfo.ErrorParam));

					break;
				}
			case StyleGuideCreationErrors.InvalidExtensionFormat:
				{
					NLSmartString ext = FileExtensionControl.ValueText;
					errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(ext, NLSmartString.FromFixedText(errInfo.ErrorParam));
					break;
				}
			case StyleGuideCreationErrors.SelectedSeparatorInvalid:
				errorMsg = SCS900Strings.Error_InvalidValueSeparator;
				break;
			case StyleGuideCreationErrors.DuplicateColumnIndex:
				errorMsg = SCS900Strings.Error_DuplicateColumnIndex;
				break;
			// Error values not listed here are treated as success.
			default:
				allValid = true;
				break;
		}

		return allValid;
	}

	protected override bool OnAction()
	{
		StyleGuideErrors error;

		// All guides held by the manager are written to one file in the project folder; a failure
		// keeps the task open by returning false.
		m_StyleGuideManager.SaveStyleGuidesToFile(AllSiteSettings.ProjectPath, Constants.STYLEGUIDEFILENAME, out error);
		if (error != StyleGuideErrors.None)
		{
			ShowInfoMessage(SCS900Strings.Err_FailedToSaveToFile);
			return false;
		}

		SetParamValue(ImportPointsWorkflowArgs.SelectedStyleGuideName, m_StyleGuide.ToSmartString());
		return true;
	}

	/// <summary>
	/// Resets the per-panel state so a later OnCreatePanel starts again from row id 1 with an empty
	/// row list.
	/// </summary>
	protected override void OnDestroyPanel()
	{
		ForceKeyboardDisplay = false;
		m_dataItems = null;
		NextRowId = 1;
		SuffixOptionIndex = 0;
		PrefixOptionIndex = 0;
		m_UIFactory = null;
		m_parentPanel = null;
		base.OnDestroyPanel();
	}

	/// <summary>
	/// Holds the controls of one row: a data-type combo with add and remove buttons, then column
	/// index, prefix and suffix fields below it. The owning task supplies the remove handler and
	/// handles add requests.
	/// </summary>
	internal class StyleGuideRow
	{
		IGCCompoundControl m_dataItem;

		IGCComboBoxControl m_StyleProperty;
		IGCStaticTextControl m_StyleProperty_label;
		IGCBitmapButtonControl m_RemoveBitmap;
		IGCBitmapButtonControl m_AddBitmap;
		IGCEditableTextControl m_ColumnReference;
		IGCEditableTextControl m_prefixEditTextCtrl;
		IGCEditableTextControl m_suffixEditTextCtrl;

		private int m_FirstDataItem;
		private IGCUIFactory m_UIFactory;
		StyleGuideDefinitionTask m_StyleGuideDefinitionTask;
		IStyleGuideManager m_StyleGuideMgr;
		private int m_ColumnIndexValue;

		public event Action Changed;

		public StyleGuideRow(StyleGuideDefinitionTask styleGuideDefinitionTask, IStyleGuideManager styleGuideManager)
		{
			m_StyleGuideDefinitionTask = styleGuideDefinitionTask;
			m_StyleGuideMgr = styleGuideManager;
		}

		public IGCCompoundControl Container
		{
			get
			{
				return m_dataItem;
			}
		}
		/// <summary>
		/// Parsing the column index text here also stores the value in m_ColumnIndexValue; an empty
		/// result means the text parsed, otherwise the formatter's exception message is returned.
		/// </summary>
		public NLSmartString ColumnIndexError
		{
			get
			{
				NLSmartString errorMsg = NLSmartString.Empty;

				try
				{
					m_ColumnIndexValue = Formatters.Instance.GetIntFormatter(IntFormatTypes.ColumnIndex).FromString(m_ColumnReference.ValueText.ToString());
					return errorMsg;
				}
				catch (NLSmartStringException ex)
				{
					return ex.SmartMessage;
				}
			}
		}

		/// <summary>
		/// Builds a new item from the controls on each read; the column index parse can throw, so
		/// callers check ColumnIndexError first.
		/// </summary>
		public StyleGuideItem CurrentItem
		{
			get
			{
				return new StyleGuideItem(
							(m_StyleProperty.SelectedItem as StyleGuideDataType).Type,
							Formatters.Instance.GetIntFormatter(IntFormatTypes.ColumnIndex).FromString(m_ColumnReference.ValueText.ToString()),
							m_prefixEditTextCtrl.ValueText.ToString(),
							m_suffixEditTextCtrl.ValueText.ToString()
							);
			}
		}
		/// <summary>
		/// Returns the row id given at creation, not the column index the user typed.
		/// </summary>
		public int ColumnIndex
		{
			get
			{
				return m_FirstDataItem;
			}
		}

		public void SetSuffixVisible(bool b)
		{
			m_suffixEditTextCtrl.Visible = b == false ? false : true;
		}

		public void SetPrefixVisible(bool b)
		{
			m_prefixEditTextCtrl.Visible = b == false ? false : true;
		}

		/// <summary>
		/// Add and remove are always shown one at a time; true shows remove, false shows add.
		/// </summary>
		public void ShowRemoveButton(bool visibility)
		{
			m_RemoveBitmap.Visible = visibility;
			m_AddBitmap.Visible = !visibility;
		}

		public void ShowAddButton(bool visibility)
		{
			m_RemoveBitmap.Visible = !visibility;
			m_AddBitmap.Visible = visibility;
		}

		public void FocusColumnIndex()
		{
			m_ColumnReference.Focus();
		}

		/// <summary>
		/// Builds the row's controls. A null item means a blank new row: first data type, column
		/// index equal to the row id, empty prefix and suffix, add shown and remove hidden. A given
		/// item fills the fields from it and shows remove instead.
		/// </summary>
		private void CreateAndAddStyleGuideItem(IGCUIFactory UIFactory, int i, bool enablePrefix, bool enableSuffix, StyleGuideItem styleGuideItem)
		{
			int selectedIndex = 0;
			int index = 0;

			m_UIFactory = UIFactory;
			m_FirstDataItem = i;
			m_dataItem = m_UIFactory.CreateCompoundControl();
			m_dataItem.ShouldShowDivider = true;
			m_StyleProperty = m_UIFactory.CreateComboBoxControl();

			// The combo keeps the order of SupportedStyleGuideDataTypes; the selected index is the
			// position whose type matches the item, the last match if more than one does, and 0
			// when nothing matches or there is no item.
			foreach (StyleGuideDataType supportedStyleGuideDataType in m_StyleGuideMgr.SupportedStyleGuideDataTypes)
			{
				if (styleGuideItem != null && supportedStyleGuideDataType.Type == styleGuideItem.Type)
				{
					selectedIndex = index;
				}
				m_StyleProperty.AddItem(supportedStyleGuideDataType);
				index++;
			}
			m_StyleProperty.SelectedIndex = selectedIndex;

			m_StyleProperty_label = m_UIFactory.CreateStaticTextControl();
			m_StyleProperty_label.StaticText = SCS900Strings.Lbl_DataType;

			m_AddBitmap = m_UIFactory.CreateBitmapButtonControl(UIBitmapButton.PlusSign);
			m_AddBitmap.Click += DataItem_Click;
			if (styleGuideItem != null)
			{
				m_AddBitmap.Visible = false;
			}
			else
			{
				m_AddBitmap.Visible = true;
			}
			// Both buttons carry the row id so the task can find this row when a button is
			// clicked.
			m_AddBitmap.ApplicationData = m_FirstDataItem;

			m_RemoveBitmap = m_UIFactory.CreateBitmapButtonControl(UIBitmapButton.MinusSign);
			m_RemoveBitmap.Click += m_StyleGuideDefinitionTask.OnRemoveRowClicked;
			if (styleGuideItem == null)
			{
				m_RemoveBitmap.Visible = false;
			}
			else
			{
				m_RemoveBitmap.Visible = true;
			}
			m_RemoveBitmap.ApplicationData = m_FirstDataItem;

			// Right-side controls are added remove, add, then the combo.
			m_dataItem.AddLeftControl(m_StyleProperty_label);
			m_dataItem.AddRightControl(m_RemoveBitmap);
			m_dataItem.AddRightControl(m_AddBitmap);
			m_dataItem.AddRightControl(m_StyleProperty);

			m_ColumnReference = m_UIFactory.CreateEditableTextControl(true);
			m_ColumnReference.LabelText = SCS900Strings.Lbl_ColumnIndex;
			m_ColumnReference.ValueWidthType = UIControlWidthType.Wide;
			if (styleGuideItem != null)
			{
				m_ColumnReference.ValueText = NLFixedTextSmartString.ConvertFixedText(styleGuideItem.ColumnIndex.ToString());
			}
			else
			{
				m_ColumnReference.ValueText = NLFixedTextSmartString.ConvertFixedText(i.ToString());
			}

			m_prefixEditTextCtrl = m_UIFactory.CreateEditableTextControl(false, false);
			m_prefixEditTextCtrl.LabelText = SCS900Strings.Lbl_PrefixValue;
			m_prefixEditTextCtrl.ValueWidthType = UIControlWidthType.Wide;
			m_prefixEditTextCtrl.Visible = enablePrefix;
			if (styleGuideItem != null)
			{
				m_prefixEditTextCtrl.ValueText = NLFixedTextSmartString.ConvertFixedText(styleGuideItem.Prefix);
			}

			m_suffixEditTextCtrl = m_UIFactory.CreateEditableTextControl();
			m_suffixEditTextCtrl.LabelText = SCS900Strings.Lbl_SuffixValue;
			m_suffixEditTextCtrl.ValueWidthType = UIControlWidthType.Wide;
			m_suffixEditTextCtrl.Visible = enableSuffix;

			if (styleGuideItem != null)
			{
				m_suffixEditTextCtrl.ValueText = NLFixedTextSmartString.ConvertFixedText(styleGuideItem.Suffix);
			}

			m_dataItem.AddBottomControl(m_ColumnReference);
			m_dataItem.AddBottomControl(m_prefixEditTextCtrl);
			m_dataItem.AddBottomControl(m_suffixEditTextCtrl);
		}

		public IGCCompoundControl CreateRow(IGCUIFactory UIFactory, int i, bool enablePrefix, bool enableSuffix)
		{
			CreateAndAddStyleGuideItem(UIFactory, i, enablePrefix, enableSuffix, null);

			return m_dataItem;
		}

		public IGCCompoundControl CreateRowFromItem(IGCUIFactory UIFactory, int i, bool enablePrefix, bool enableSuffix, StyleGuideItem styleGuideItem)
		{
			CreateAndAddStyleGuideItem(UIFactory, i, enablePrefix, enableSuffix, styleGuideItem);

			return m_dataItem;
		}

		/// <summary>
		/// The row is refreshed before the task handles the add, and the task may refuse it once
		/// MaxDataItems rows exist.
		/// </summary>
		private void DataItem_Click(object sender, EventArgs e)
		{
			m_dataItem.ForceRefresh();
			m_StyleGuideDefinitionTask.OnAddRowClicked(sender, e);
		}
	}
}

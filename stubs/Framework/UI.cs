// Stand-in for the host's Brimeto.SCS900.UI panels and controls: the console UI.
// A panel prints "== <workflow> / <panel>" and one line a control: "[n] <kind> <caption>: <value>".
// Typed lines: "n text" sets a field or picks a choice, "n" clicks, toggles or empties a text field,
// "" or "next" accepts,
// "back", "cancel"; end of input cancels.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Settings;

namespace Brimeto.SCS900.UI
{
	public enum UIControlWidthType
	{
		Constant, CustomWidth, Default, Double, DoubleWidth, ExtraWide, Fill, FillRemainder, Full, Half,
		LabelAutoWidthValueSharingRemainingSpace, LabelSharingEqualWidth, Large, Long, MEDIUM, NOLIMIT,
		Neutral, OneColumn, OneQuarter, Percent50, Quadruple, SMALL, SameAsObjectControl, Short, Single,
		Small, Wide
	}

	public enum MessageBoxType
	{
		OK, Information, Warning, Error, OKCancel, OkCancel, OkCancelQuestion, YesNo, MB_YESNO_RESULT_YES,
		yesNoCancel, MB_YESNOCANCEL_RESULT_YES
	}

	public enum MessageBoxResultType
	{
		OK, Ok = OK, Cancel, Yes, YES = Yes, yes = Yes, No, NO = No, no = No
	}

	public enum UIBitmapButton
	{
		IconHelp, MeasureHeight, PreviewPicture, Settings, Disclosure, GCU_NODE_RENAME, DevelopedItem, PlusSign, MinusSign,
		TargetCenter, ShowHelp
	}

	public enum UIFontType
	{
		SmallTitle, Bold
	}

	public interface IGCUIControl
	{
		Size Size { get; set; }

		/// <summary>A hidden control is not shown (nor are its buttons).</summary>
		bool Visible { get; set; }

		/// <summary>Runs the method once the panel is shown.</summary>
		void BeginInvoke(Delegate method);

		/// <summary>False: the control is left out of the panel as shown.</summary>
		bool VisibleInLayout { get; set; }
	}

	public interface IGCForm : IGCUIControl
	{
		/// <summary>The window that dialogs are shown over.</summary>
		System.Windows.Forms.IWin32Window WinForm { get; }
	}

	public interface IGCExpandablePanel
	{
		void AddControl(IGCUIControl control);
		void RemoveControl(IGCUIControl control);
		event System.Windows.Forms.KeyEventHandler KeyUp;
		bool ShouldHideTitle { get; set; }

		/// <summary>The control that takes the panel's room (the console sizes nothing).</summary>
		void SetMainControl(IGCUIControl control, bool fill, int rows);

		/// <summary>The console shows the controls again whenever they change.</summary>
		void RefreshDisplay();
	}

	public interface IGCLabeledControl : IGCUIControl
	{
		NLSmartString LabelText { get; set; }
		UIControlWidthType ValueWidthType { get; set; }
	}

	public interface IGCStaticTextControl : IGCUIControl
	{
		NLSmartString StaticText { get; set; }
		NLSmartString StaticTextLabel { get; set; }
		bool IsMultiLine { get; set; }
		bool HasBorder { get; set; }
		Color TextColor { get; set; }
		Color BackColor { get; set; }
		UIFontType TextFontType { get; set; }
	}

	public interface IGCEditableTextControl : IGCLabeledControl
	{
		NLSmartString ValueText { get; set; }
		int MaxLength { get; set; }
		bool Enabled { get; set; }
		void RefreshDisplay();
		void AddBitmapButton(IGCBitmapButtonControl button);
		void Focus();

		/// <summary>The value shows as stars.</summary>
		bool UsePasswordMask { get; set; }

		/// <summary>Raised when the user leaves the field: once a text is typed into it.</summary>
		event EventHandler LostTextFocus;
	}

	public interface IGCClickableTextControl : IGCLabeledControl
	{
		NLSmartString ValueText { get; set; }
		event EventHandler ButtonClicked;
	}

	public interface IGCBitmapButtonControl : IGCUIControl
	{
		event EventHandler Click;

		/// <summary>What the button's owner keeps with it.</summary>
		object ApplicationData { get; set; }
		bool HasBorder { get; set; }
	}

	public interface IGCComboBoxControl : IGCLabeledControl
	{
		UIControlWidthType WidthType { get; set; }
		bool AutoPopupInTask { get; set; }
		int AddItem(INLFormattableSmartString item);
		int AddItem(INLFormattableSmartString item, bool favorite, bool link);
		int AddItem(INLFormattableSmartString item, bool favorite, bool link, bool separator);
		bool FavoriteEnabled { get; set; }
		bool LinkEnabled { get; set; }
		INLFormattableSmartString SelectedItem { get; set; }
		int SelectedIndex { get; set; }

		/// <summary>The controls shown below the combo while the item at the index is selected.</summary>
		void AttachControls(int index, params IGCUIControl[] controls);
		void AddBitmapButton(IGCBitmapButtonControl button);

		/// <summary>Raised when the user picks an item.</summary>
		event EventHandler OnSelectedItemChanged;

		/// <summary>Raised before the items are shown to pick from: before each typed pick.</summary>
		event EventHandler OnBeforeShowDropDown;
		IEnumerable<INLFormattableSmartString> Items { get; }
		void RemoveAll();
		int AddItem(INLFormattableSmartString item, bool favorite);

		/// <summary>A disabled combo takes no choice.</summary>
		bool Enabled { get; set; }
		void RemoveItem(INLFormattableSmartString item);

		/// <summary>The console shows the items with the combo: opening it changes nothing.</summary>
		void OpenComboBox();
		void Update();
		void Focus();
	}

	public interface IGCCheckBoxGroupControl : IGCUIControl
	{
		int AddCheckBox(NLSmartString text);

		/// <summary>A box of the width given (the console shows no widths).</summary>
		int AddCheckBox(NLSmartString text, int width);
		void SetChecked(int index, bool isChecked);
		bool IsChecked(int index);
		void AttachControls(int index, IGCUIControl[] controls);

		/// <summary>Raised with the box's index when the user toggles it.</summary>
		event Action<int> ItemClick;
	}

	public interface IGCCompoundControl : IGCUIControl
	{
		void AddLeftControl(IGCUIControl control);
		void AddRightControl(IGCUIControl control);
		void AddBottomControl(IGCUIControl control);
		void RemoveAllControls();
		bool ShouldShowDivider { get; set; }

		/// <summary>The console shows the controls again whenever they change.</summary>
		void ForceRefresh();
	}

	public interface IGCBitmapControl : IGCUIControl
	{
		void SetBitmap(Image bitmap, bool stretch, string text);
		Image SmartBitmap { get; }
	}

	public interface IGCListViewControl : IGCUIControl
	{
		void AddItem(object item);
		IList<int> SelectedIndices { get; }
	}

	/// <summary>Rows of items with columns; a click on a column header raises ColumnClick.</summary>
	public interface IGCListBoxControl : IGCUIControl
	{
		List<INLFormattableSmartString> ColumnHeaders { get; set; }
		int ViewableRowCount { get; set; }
		int RowCount { get; }
		int SelectedIndex { get; set; }
		INLFormattableSmartString SelectedItem { get; }
		event System.Windows.Forms.ColumnClickEventHandler ColumnClick;
		void AddRow(object item, params INLFormattableSmartString[] columns);
		void RemoveAll();
		void BeginUpdate();
		void EndUpdate();
	}

	public interface IGCRadioButtonGroupControl : IGCUIControl
	{
		int AddRadioButton(object item);
		object SelectedItem { get; }
		int SelectedIndex { get; set; }

		/// <summary>The controls shown with the button at the index while it is selected.</summary>
		void AttachControls(int index, params IGCUIControl[] controls);
		void EnableRadioButton(int index, bool enable);
	}

	public interface IGCDataGrid : IGCUIControl
	{
		void AddTextColumn(NLSmartString header, string field);
		void AddCheckBoxColumn(NLSmartString header, string field, string valueField);
		object DataSource { get; set; }
	}

	public interface IGCUIFactory
	{
		string DefaultDataDirectory { get; }
		List<string> GetRemovablePaths();
		IGCStaticTextControl CreateStaticTextControl();
		IGCEditableTextControl CreateEditableTextControl();
		IGCEditableTextControl CreateEditableTextControl(bool numeric);
		IGCEditableTextControl CreateEditableTextControl(bool numeric, bool keyboard);
		IGCEditableTextControl CreatePointNameEditControl();
		IGCEditableTextControl CreatePointCodeEditControl();
		void ShowErrorMessage(NLSmartString text);
		IGCClickableTextControl CreateClickableTextControl();
		IGCBitmapButtonControl CreateBitmapButtonControl(UIBitmapButton bitmap, bool toggle);
		IGCBitmapButtonControl CreateBitmapButtonControl(UIBitmapButton bitmap);
		IGCComboBoxControl CreateComboBoxControl();
		IGCCheckBoxGroupControl CreateCheckBoxGroupControl();
		IGCCompoundControl CreateCompoundControl();
		IGCBitmapControl CreateBitmapControl();
		Bitmap GetWorkflowDividerImage();
		IGCForm GetActiveForm();
		IGCListViewControl CreateSelectChoicesListControl();
		IGCListBoxControl CreateListBoxControl();
		IGCRadioButtonGroupControl CreateRadioButtonGroupControl();
		IGCDataGrid CreateDataGrid();
		IGCSelectFileControl CreateSelectFileControl();
		MessageBoxResultType ShowMessageBox(NLSmartString text, MessageBoxType type);
		Brimeto.SCS900.Framework.Application.IApplication Application { get; }
		IGCSimpleChoiceDialog CreateSimpleChoiceDialog();
		IGCSimpleChoiceDialog CreateSimpleChoiceDialog(bool showCloseButton);
		void ShowInfoMessage(NLSmartString text);
		IGCClickableBitmapControl CreateClickableBitmapControl(Bitmap bitmap, NLSmartString text);
		IGCStaticNewLineControl CreateStaticNewLineControl();
		IGCStaticTextControl CreateTitleTextControl();
		IGCReportControl CreateReportControl();
		IGCButtonGroupControl CreateButtonGroupControl();

		/// <summary>A text field of the task log's kind (instructions): one typed line here.</summary>
		IGCEditableTextControl CreateTaskLogTextBox(NLSmartString label);
		IGCEditableTextControl CreateTaskLogTextBox(NLSmartString label, bool readOnly);
	}

	/// <summary>What the user did with a shown panel.</summary>
	public enum PanelAnswer
	{
		Next,
		Back,
		Cancel,
		Tab
	}

	/// <summary>
	/// One control as the console shows it; a typed value or a click reaches it by its number.
	/// </summary>
	public abstract class ConsoleControl : IGCUIControl
	{
		/// <summary>What BeginInvoke posted, run once the panel is shown.</summary>
		internal static readonly Queue<Action> Posted = new Queue<Action>();

		private readonly List<ConsoleControl> m_Buttons = new List<ConsoleControl>();

		public abstract string Kind { get; }
		public NLSmartString LabelText { get; set; }
		public UIControlWidthType ValueWidthType { get; set; }
		public Size Size { get; set; }
		public bool Visible { get; set; } = true;
		public object ApplicationData { get; set; }
		public virtual string Value { get { return string.Empty; } }
		public virtual IEnumerable<string> Lines { get { return Enumerable.Empty<string>(); } }
		public bool VisibleInLayout { get; set; } = true;

		/// <summary>This control and the ones shown with it (its buttons), in the panel's order; none when it is hidden.</summary>
		public virtual IEnumerable<ConsoleControl> Shown
		{
			get { return Visible ? new[] { this }.Concat(m_Buttons.Where(b => b.Visible)) : Enumerable.Empty<ConsoleControl>(); }
		}

		/// <summary>The console has no focus to move.</summary>
		public void Focus()
		{
		}

		public void AddBitmapButton(IGCBitmapButtonControl button)
		{
			m_Buttons.Add((ConsoleControl)button);
		}

		public void BeginInvoke(Delegate method)
		{
			Posted.Enqueue(() => method.DynamicInvoke(method.Method.GetParameters().Length == 0 ? null : new object[] { this, EventArgs.Empty }));
		}

		/// <summary>Takes a typed value; false when this control takes none.</summary>
		public virtual bool Set(string text)
		{
			return false;
		}

		/// <summary>A click or toggle; false when this control takes none.</summary>
		public virtual bool Click()
		{
			return false;
		}

		protected static int Pick(IList<object> items, string text)
		{
			int number;
			if (int.TryParse(text, out number) && number >= 1 && number <= items.Count)
				return number - 1;
			for (int i = 0; i < items.Count; i++)
				if (string.Equals(Show(items[i]), text, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		protected static string Show(object item)
		{
			INLFormattableSmartString smart = item as INLFormattableSmartString;
			return smart != null ? smart.ToSmartString().ToString() : Convert.ToString(item);
		}

		protected static IEnumerable<string> Choices(IList<object> items)
		{
			return items.Select((item, i) => string.Format("      {0}. {1}", i + 1, Show(item)));
		}
	}

	public class ConsoleStaticText : ConsoleControl, IGCStaticTextControl
	{
		public override string Kind { get { return "text"; } }
		public NLSmartString StaticText { get; set; }
		public NLSmartString StaticTextLabel { get; set; }
		public bool IsMultiLine { get; set; }
		public bool HasBorder { get; set; }
		public Color TextColor { get; set; }
		public Color BackColor { get; set; }
		public UIFontType TextFontType { get; set; }
		public override string Value { get { return Convert.ToString(StaticText ?? StaticTextLabel); } }
	}

	public class ConsoleEditableText : ConsoleControl, IGCEditableTextControl
	{
		public override string Kind { get { return "edit"; } }
		public NLSmartString ValueText { get; set; } = NLSmartString.Empty;
		public bool UsePasswordMask { get; set; }
		public override string Value { get { return UsePasswordMask ? new string('*', Convert.ToString(ValueText).Length) : Convert.ToString(ValueText); } }

		/// <summary>The most characters the field takes (0: no limit); a longer text is cut.</summary>
		public int MaxLength { get; set; }

		/// <summary>A disabled field takes no text.</summary>
		public bool Enabled { get; set; } = true;

		public override bool Set(string text)
		{
			if (!Enabled)
				return false;
			ValueText = NLSmartString.FromFixedText(MaxLength > 0 && text.Length > MaxLength ? text.Substring(0, MaxLength) : text);
			if (LostTextFocus != null)
				LostTextFocus(this, EventArgs.Empty);
			return true;
		}

		public event EventHandler LostTextFocus;

		public override bool Click()
		{
			return Set(string.Empty);
		}

		/// <summary>The console shows the value when the panel is shown.</summary>
		public void RefreshDisplay()
		{
		}
	}

	public class ConsoleClickableText : ConsoleControl, IGCClickableTextControl
	{
		public override string Kind { get { return "link"; } }
		public NLSmartString ValueText { get; set; }
		public override string Value { get { return Convert.ToString(ValueText); } }
		public event EventHandler ButtonClicked;

		public override bool Click()
		{
			if (ButtonClicked != null)
				ButtonClicked(this, EventArgs.Empty);
			return true;
		}
	}

	public class ConsoleBitmapButton : ConsoleControl, IGCBitmapButtonControl
	{
		private readonly UIBitmapButton m_Bitmap;

		public ConsoleBitmapButton(UIBitmapButton bitmap)
		{
			m_Bitmap = bitmap;
		}

		public override string Kind { get { return "button"; } }
		public override string Value { get { return m_Bitmap.ToString(); } }
		public bool HasBorder { get; set; }
		private EventHandler m_Click;

		event EventHandler IGCBitmapButtonControl.Click
		{
			add { m_Click += value; }
			remove { m_Click -= value; }
		}

		public override bool Click()
		{
			if (m_Click != null)
				m_Click(this, EventArgs.Empty);
			return true;
		}
	}

	public class ConsoleComboBox : ConsoleControl, IGCComboBoxControl
	{
		private readonly List<object> m_Items = new List<object>();
		private readonly Dictionary<int, IGCUIControl[]> m_Attached = new Dictionary<int, IGCUIControl[]>();

		public override string Kind { get { return "combo"; } }
		public UIControlWidthType WidthType { get; set; }
		public bool AutoPopupInTask { get; set; }
		public int SelectedIndex { get; set; } = -1;
		public override string Value { get { return SelectedItem == null ? string.Empty : Show(SelectedItem); } }
		public override IEnumerable<string> Lines { get { return Choices(m_Items); } }
		public event EventHandler OnSelectedItemChanged;

		public INLFormattableSmartString SelectedItem
		{
			get { return SelectedIndex >= 0 && SelectedIndex < m_Items.Count ? (INLFormattableSmartString)m_Items[SelectedIndex] : null; }
			set { SelectedIndex = m_Items.IndexOf(value); }
		}

		public override IEnumerable<ConsoleControl> Shown
		{
			get
			{
				IGCUIControl[] attached;
				IEnumerable<ConsoleControl> shown = base.Shown;
				if (m_Attached.TryGetValue(SelectedIndex, out attached))
					shown = shown.Concat(attached.SelectMany(c => ((ConsoleControl)c).Shown));
				return shown;
			}
		}

		/// <summary>The first item added is selected.</summary>
		public int AddItem(INLFormattableSmartString item)
		{
			m_Items.Add(item);
			if (SelectedIndex < 0)
				SelectedIndex = 0;
			return m_Items.Count - 1;
		}

		public int AddItem(INLFormattableSmartString item, bool favorite, bool link)
		{
			return AddItem(item);
		}

		public int AddItem(INLFormattableSmartString item, bool favorite, bool link, bool separator)
		{
			return AddItem(item);
		}

		public bool FavoriteEnabled { get; set; }
		public bool LinkEnabled { get; set; }

		public void AttachControls(int index, params IGCUIControl[] controls)
		{
			m_Attached[index] = controls;
		}

		public void RemoveAll()
		{
			m_Items.Clear();
			SelectedIndex = -1;
		}

		public int AddItem(INLFormattableSmartString item, bool favorite)
		{
			return AddItem(item);
		}

		public bool Enabled { get; set; } = true;

		public override bool Set(string text)
		{
			if (!Enabled)
				return false;
			if (OnBeforeShowDropDown != null)
				OnBeforeShowDropDown(this, EventArgs.Empty);
			int index = Pick(m_Items, text);
			if (index < 0)
				return false;
			SelectedIndex = index;
			if (OnSelectedItemChanged != null)
				OnSelectedItemChanged(this, EventArgs.Empty);
			return true;
		}

		public event EventHandler OnBeforeShowDropDown;

		public IEnumerable<INLFormattableSmartString> Items
		{
			get { return m_Items.Cast<INLFormattableSmartString>(); }
		}

		/// <summary>Removes the item (the first equal to it); the selection stays on the item it was on, if still there.</summary>
		public void RemoveItem(INLFormattableSmartString item)
		{
			int index = m_Items.FindIndex(i => Show(i) == Show(item));
			if (index < 0)
				return;
			m_Items.RemoveAt(index);
			if (SelectedIndex == index)
				SelectedIndex = -1;
			else if (SelectedIndex > index)
				SelectedIndex--;
		}

		public void OpenComboBox()
		{
		}

		public void Update()
		{
		}
	}

	/// <summary>Check boxes: "n" toggles the first, "n k" toggles box k.</summary>
	public class ConsoleCheckBoxGroup : ConsoleControl, IGCCheckBoxGroupControl
	{
		private readonly List<object> m_Boxes = new List<object>();
		private readonly List<bool> m_Checked = new List<bool>();
		private readonly List<IGCUIControl> m_Attached = new List<IGCUIControl>();

		public override string Kind { get { return "check"; } }

		/// <summary>The group, then the controls that belong with its boxes.</summary>
		public override IEnumerable<ConsoleControl> Shown
		{
			get { return base.Shown.Concat(m_Attached.SelectMany(c => ((ConsoleControl)c).Shown)); }
		}

		public void AttachControls(int index, IGCUIControl[] controls)
		{
			m_Attached.AddRange(controls);
		}

		public override IEnumerable<string> Lines
		{
			get { return m_Boxes.Select((box, i) => string.Format("      {0}. [{1}] {2}", i + 1, m_Checked[i] ? "x" : " ", Show(box))); }
		}

		public int AddCheckBox(NLSmartString text)
		{
			m_Boxes.Add(text);
			m_Checked.Add(false);
			return m_Boxes.Count - 1;
		}

		public int AddCheckBox(NLSmartString text, int width)
		{
			return AddCheckBox(text);
		}

		public void SetChecked(int index, bool isChecked)
		{
			m_Checked[index] = isChecked;
		}

		public bool IsChecked(int index)
		{
			return m_Checked[index];
		}

		public override bool Click()
		{
			return Set("1");
		}

		public override bool Set(string text)
		{
			int index = Pick(m_Boxes, text);
			if (index < 0)
				return false;
			m_Checked[index] = !m_Checked[index];
			if (ItemClick != null)
				ItemClick(index);
			return true;
		}

		public event Action<int> ItemClick;
	}

	/// <summary>Controls shown side by side (or below); the console shows them one under the other.</summary>
	public class ConsoleCompound : ConsoleControl, IGCCompoundControl, IDisposable
	{
		private readonly List<ConsoleControl> m_Controls = new List<ConsoleControl>();

		public override string Kind { get { return "compound"; } }
		public bool ShouldShowDivider { get; set; }

		public override IEnumerable<ConsoleControl> Shown
		{
			get { return Visible ? m_Controls.SelectMany(c => c.Shown) : Enumerable.Empty<ConsoleControl>(); }
		}

		public void AddBottomControl(IGCUIControl control)
		{
			m_Controls.Add((ConsoleControl)control);
		}

		public void RemoveAllControls()
		{
			m_Controls.Clear();
		}

		public void ForceRefresh()
		{
		}

		public void Dispose()
		{
			m_Controls.Clear();
		}

		public void AddLeftControl(IGCUIControl control)
		{
			m_Controls.Insert(0, (ConsoleControl)control);
		}

		public void AddRightControl(IGCUIControl control)
		{
			m_Controls.Add((ConsoleControl)control);
		}
	}

	public class ConsoleBitmap : ConsoleControl, IGCBitmapControl
	{
		public override string Kind { get { return "bitmap"; } }
		public Image SmartBitmap { get; private set; }

		public void SetBitmap(Image bitmap, bool stretch, string text)
		{
			SmartBitmap = bitmap;
		}
	}

	/// <summary>The form the panels are shown in.</summary>
	public class ConsoleForm : ConsoleControl, IGCForm
	{
		public override string Kind { get { return "form"; } }

		/// <summary>The console has no window.</summary>
		public System.Windows.Forms.IWin32Window WinForm { get { return null; } }
	}

	public class ConsoleList : ConsoleControl, IGCListViewControl
	{
		private readonly List<object> m_Items = new List<object>();
		private readonly List<int> m_Selected = new List<int>();

		public override string Kind { get { return "list"; } }
		public IList<int> SelectedIndices { get { return m_Selected; } }
		public override string Value { get { return string.Join(", ", m_Selected.Select(i => Show(m_Items[i]))); } }
		public override IEnumerable<string> Lines { get { return Choices(m_Items); } }

		public void AddItem(object item)
		{
			m_Items.Add(item);
		}

		public override bool Set(string text)
		{
			int index = Pick(m_Items, text);
			if (index < 0)
				return false;
			m_Selected.Clear();
			m_Selected.Add(index);
			return true;
		}
	}

	/// <summary>
	/// A list box: "n k" or "n text" selects row k (or the row whose first column is the text),
	/// "n column c" clicks the header of column c.
	/// </summary>
	public class ConsoleListBox : ConsoleControl, IGCListBoxControl
	{
		private readonly List<object> m_Items = new List<object>();
		private readonly List<INLFormattableSmartString[]> m_Columns = new List<INLFormattableSmartString[]>();

		public override string Kind { get { return "listbox"; } }
		public List<INLFormattableSmartString> ColumnHeaders { get; set; }
		public int ViewableRowCount { get; set; }
		public int RowCount { get { return m_Items.Count; } }
		public int SelectedIndex { get; set; } = -1;
		public event System.Windows.Forms.ColumnClickEventHandler ColumnClick;

		public INLFormattableSmartString SelectedItem
		{
			get { return SelectedIndex >= 0 && SelectedIndex < m_Items.Count ? m_Items[SelectedIndex] as INLFormattableSmartString : null; }
		}

		public override string Value { get { return SelectedItem == null ? string.Empty : Show(SelectedItem); } }

		public override IEnumerable<string> Lines
		{
			get
			{
				if (ColumnHeaders != null)
					yield return "      " + string.Join(" | ", ColumnHeaders.Select(Show));
				for (int i = 0; i < m_Items.Count; i++)
					yield return string.Format("      {0}. {1}", i + 1, string.Join(" | ", new[] { Show(m_Items[i]) }.Concat(m_Columns[i].Select(Show))));
			}
		}

		public void AddRow(object item, params INLFormattableSmartString[] columns)
		{
			m_Items.Add(item);
			m_Columns.Add(columns);
		}

		public void RemoveAll()
		{
			m_Items.Clear();
			m_Columns.Clear();
			SelectedIndex = -1;
		}

		public void BeginUpdate()
		{
		}

		public void EndUpdate()
		{
		}

		public override bool Set(string text)
		{
			int column;
			if (text.StartsWith("column ") && int.TryParse(text.Substring(7), out column))
			{
				if (ColumnClick == null || ColumnHeaders == null || column < 1 || column > ColumnHeaders.Count)
					return false;
				ColumnClick(this, new System.Windows.Forms.ColumnClickEventArgs(column - 1));
				return true;
			}
			int index = Pick(m_Items, text);
			if (index < 0)
				return false;
			SelectedIndex = index;
			return true;
		}
	}

	/// <summary>Radio buttons: the controls attached to the selected one show under it; a disabled one cannot be picked.</summary>
	public class ConsoleRadioGroup : ConsoleControl, IGCRadioButtonGroupControl
	{
		private readonly List<object> m_Items = new List<object>();
		private readonly Dictionary<int, IGCUIControl[]> m_Attached = new Dictionary<int, IGCUIControl[]>();
		private readonly HashSet<int> m_Disabled = new HashSet<int>();

		public override string Kind { get { return "radio"; } }
		public int SelectedIndex { get; set; } = -1;
		public object SelectedItem { get { return SelectedIndex >= 0 && SelectedIndex < m_Items.Count ? m_Items[SelectedIndex] : null; } }
		public override string Value { get { return SelectedItem == null ? string.Empty : Show(SelectedItem); } }

		public override IEnumerable<string> Lines
		{
			get { return Choices(m_Items).Select((line, i) => m_Disabled.Contains(i) ? line + " (disabled)" : line); }
		}

		public override IEnumerable<ConsoleControl> Shown
		{
			get
			{
				IGCUIControl[] attached;
				IEnumerable<ConsoleControl> shown = base.Shown;
				if (m_Attached.TryGetValue(SelectedIndex, out attached))
					shown = shown.Concat(attached.SelectMany(c => ((ConsoleControl)c).Shown));
				return shown;
			}
		}

		public int AddRadioButton(object item)
		{
			m_Items.Add(item);
			return m_Items.Count - 1;
		}

		public void AttachControls(int index, params IGCUIControl[] controls)
		{
			m_Attached[index] = controls;
		}

		public void EnableRadioButton(int index, bool enable)
		{
			if (enable)
				m_Disabled.Remove(index);
			else
				m_Disabled.Add(index);
		}

		public override bool Set(string text)
		{
			int index = Pick(m_Items, text);
			if (index < 0 || m_Disabled.Contains(index))
				return false;
			SelectedIndex = index;
			return true;
		}
	}

	public class ConsoleDataGrid : ConsoleControl, IGCDataGrid
	{
		private readonly List<KeyValuePair<string, string>> m_Columns = new List<KeyValuePair<string, string>>();
		private readonly List<string> m_CheckBoxFields = new List<string>();

		public override string Kind { get { return "grid"; } }
		public object DataSource { get; set; }

		public void AddTextColumn(NLSmartString header, string field)
		{
			m_Columns.Add(new KeyValuePair<string, string>(header.ToString(), field));
		}

		public void AddCheckBoxColumn(NLSmartString header, string field, string valueField)
		{
			m_Columns.Add(new KeyValuePair<string, string>(header.ToString(), valueField));
			m_CheckBoxFields.Add(valueField);
		}

		public override string Value
		{
			get
			{
				DataTable table = DataSource as DataTable;
				return string.Format("{0} rows", table == null ? 0 : table.Rows.Count);
			}
		}

		private string Cell(object value, string field)
		{
			if (m_CheckBoxFields.Contains(field))
				return Convert.ToInt32(value) != 0 ? "[x]" : "[ ]";
			return Convert.ToString(value);
		}

		public override IEnumerable<string> Lines
		{
			get
			{
				DataTable table = DataSource as DataTable;
				if (table == null)
					yield break;
				yield return "      " + string.Join(" | ", m_Columns.Select(c => c.Key));
				foreach (DataRow row in table.Rows)
					yield return "      " + string.Join(" | ", m_Columns.Select(c => Cell(row[c.Value], c.Value)));
			}
		}
	}

	public class ConsolePanel : IGCExpandablePanel
	{
		public readonly List<ConsoleControl> Controls = new List<ConsoleControl>();

		/// <summary>The console has no keys to raise it.</summary>
		public event System.Windows.Forms.KeyEventHandler KeyUp;
		public bool ShouldHideTitle { get; set; }

		/// <summary>The controls as shown now (those visible in the layout), with the buttons and the attached controls of the selected choices.</summary>
		public List<ConsoleControl> Shown
		{
			get { return Controls.Where(c => c.VisibleInLayout).SelectMany(c => c.Shown).ToList(); }
		}

		public void AddControl(IGCUIControl control)
		{
			Controls.Add((ConsoleControl)control);
		}

		/// <summary>A map panel's answer to "tap e n" (false) or "hold e n" (true), in site units: false when the panel is to end; null for other panels.</summary>
		public Func<bool, NLLocation, bool> MapInput;

		public void RemoveControl(IGCUIControl control)
		{
			Controls.Remove((ConsoleControl)control);
		}

		public void SetMainControl(IGCUIControl control, bool fill, int rows)
		{
		}

		public void RefreshDisplay()
		{
		}
	}

	/// <summary>
	/// The console UI factory: makes the controls, shows panels and messages, and reads the answers.
	/// </summary>
	public class ConsoleUIFactory : IGCUIFactory
	{
		private readonly TextReader m_In;
		private readonly TextWriter m_Out;
		private readonly string m_RemovableFolder;
		private readonly ConsoleForm m_Form = new ConsoleForm();
		private bool m_SendOK;

		public ConsoleUIFactory(TextReader input, TextWriter output, string removableFolder)
		{
			m_In = input;
			m_Out = output;
			m_RemovableFolder = removableFolder;
		}

		/// <summary>The project path that the host keeps.</summary>
		public string DefaultDataDirectory
		{
			get { return AllSiteSettings.ProjectPath; }
		}

		public List<string> GetRemovablePaths()
		{
			List<string> paths = new List<string>();
			if (!string.IsNullOrEmpty(m_RemovableFolder) && Directory.Exists(m_RemovableFolder))
				paths.Add(m_RemovableFolder);
			return paths;
		}

		public IGCStaticTextControl CreateStaticTextControl() { return new ConsoleStaticText(); }
		public IGCEditableTextControl CreateEditableTextControl() { return new ConsoleEditableText(); }
		public IGCEditableTextControl CreateEditableTextControl(bool numeric) { return new ConsoleEditableText(); }
		public IGCEditableTextControl CreateEditableTextControl(bool numeric, bool keyboard) { return new ConsoleEditableText(); }

		public void ShowErrorMessage(NLSmartString text)
		{
			ShowMessageBox(text, MessageBoxType.Error);
		}
		public IGCEditableTextControl CreatePointNameEditControl() { return new ConsoleEditableText(); }
		public IGCEditableTextControl CreatePointCodeEditControl() { return new ConsoleEditableText(); }
		public IGCClickableTextControl CreateClickableTextControl() { return new ConsoleClickableText(); }
		public IGCBitmapButtonControl CreateBitmapButtonControl(UIBitmapButton bitmap, bool toggle) { return new ConsoleBitmapButton(bitmap); }
		public IGCBitmapButtonControl CreateBitmapButtonControl(UIBitmapButton bitmap) { return new ConsoleBitmapButton(bitmap); }
		public IGCComboBoxControl CreateComboBoxControl() { return new ConsoleComboBox(); }
		public IGCCheckBoxGroupControl CreateCheckBoxGroupControl() { return new ConsoleCheckBoxGroup(); }
		public IGCCompoundControl CreateCompoundControl() { return new ConsoleCompound(); }
		public IGCBitmapControl CreateBitmapControl() { return new ConsoleBitmap(); }
		public Bitmap GetWorkflowDividerImage() { return new Bitmap(1, 1); }
		public IGCForm GetActiveForm() { return m_Form; }
		public IGCListViewControl CreateSelectChoicesListControl() { return new ConsoleList(); }
		public IGCListBoxControl CreateListBoxControl() { return new ConsoleListBox(); }
		public IGCRadioButtonGroupControl CreateRadioButtonGroupControl() { return new ConsoleRadioGroup(); }
		public IGCDataGrid CreateDataGrid() { return new ConsoleDataGrid(); }
		public IGCSimpleChoiceDialog CreateSimpleChoiceDialog() { return new ConsoleChoiceDialog(this); }
		public IGCSimpleChoiceDialog CreateSimpleChoiceDialog(bool showCloseButton) { return new ConsoleChoiceDialog(this); }
		public void ShowInfoMessage(NLSmartString text) { ShowMessageBox(text, MessageBoxType.Information); }

		/// <summary>The host application the workflows run in.</summary>
		public Brimeto.SCS900.Framework.Application.IApplication Application { get; set; }
		public IGCSelectFileControl CreateSelectFileControl() { return new ConsoleSelectFile(); }
		public IGCClickableBitmapControl CreateClickableBitmapControl(Bitmap bitmap, NLSmartString text) { return new ConsoleClickableBitmap(text); }
		public IGCStaticNewLineControl CreateStaticNewLineControl() { return new ConsoleNewLine(); }
		public IGCStaticTextControl CreateTitleTextControl() { return new ConsoleStaticText(); }
		public IGCReportControl CreateReportControl() { return new ConsoleReport(); }
		public IGCButtonGroupControl CreateButtonGroupControl() { return new ConsoleButtonGroup(); }
		public IGCEditableTextControl CreateTaskLogTextBox(NLSmartString label) { return new ConsoleEditableText { LabelText = label }; }
		public IGCEditableTextControl CreateTaskLogTextBox(NLSmartString label, bool readOnly) { return new ConsoleEditableText { LabelText = label, Enabled = !readOnly }; }

		/// <summary>The shown panel is accepted once the typed line has been taken.</summary>
		public void SendOK()
		{
			m_SendOK = true;
		}

		/// <summary>Prints the message and its buttons and reads the answer; the end of input cancels.</summary>
		public MessageBoxResultType ShowMessageBox(NLSmartString text, MessageBoxType type)
		{
			MessageBoxResultType[] buttons;
			if (type < MessageBoxType.OKCancel)
				buttons = new[] { MessageBoxResultType.OK };
			else if (type < MessageBoxType.YesNo)
				buttons = new[] { MessageBoxResultType.OK, MessageBoxResultType.Cancel };
			else if (type < MessageBoxType.yesNoCancel)
				buttons = new[] { MessageBoxResultType.Yes, MessageBoxResultType.No };
			else
				buttons = new[] { MessageBoxResultType.Yes, MessageBoxResultType.No, MessageBoxResultType.Cancel };
			WriteLine("message: " + text);
			WriteLine("buttons: " + string.Join(", ", buttons.Select(b => b.ToString().ToLower())));
			while (true)
			{
				string line = ReadLine();
				if (line == null)
					return buttons.Contains(MessageBoxResultType.Cancel) ? MessageBoxResultType.Cancel : buttons.Last();
				foreach (MessageBoxResultType button in buttons)
					if (string.Equals(button.ToString(), line.Trim(), StringComparison.OrdinalIgnoreCase))
						return button;
				WriteLine("?");
			}
		}

		public string ReadLine()
		{
			return m_In.ReadLine();
		}

		/// <summary>Asks for a line of words, then numbers, until one is typed: its parts (the numbers also in values); null when the input ends.</summary>
		public string[] ReadValues(string prompt, int words, int numbers, out double[] values)
		{
			while (true)
			{
				WriteLine(prompt);
				string line = ReadLine();
				values = new double[numbers];
				if (line == null)
					return null;
				string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				bool valid = parts.Length == words + numbers;
				for (int i = 0; valid && i < numbers; i++)
					valid = double.TryParse(parts[words + i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
				if (valid)
					return parts;
				WriteLine("?");
			}
		}

		public void WriteLine(string text)
		{
			m_Out.WriteLine(text);
		}

		private void ShowControl(int number, ConsoleControl control)
		{
			string caption = Convert.ToString(control.LabelText);
			WriteLine(string.Format("[{0}] {1}{2}: {3}", number, control.Kind, caption.Length > 0 ? " " + caption : string.Empty, control.Value));
			foreach (string line in control.Lines)
				WriteLine(line);
		}

		/// <summary>Prints the panel's controls as shown now.</summary>
		private int m_LastTab;

		/// <summary>The tab typed last ("tab k").</summary>
		public int LastTab
		{
			get { return m_LastTab; }
		}

		public void ShowControls(ConsolePanel panel)
		{
			List<ConsoleControl> shown = panel.Shown;
			for (int i = 0; i < shown.Count; i++)
				ShowControl(i + 1, shown[i]);
		}

		/// <summary>Reads "east north" in site units.</summary>
		private static bool TryReadLocation(string text, out NLLocation location)
		{
			location = null;
			string[] parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			double east, north;
			if (parts.Length != 2 || !double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out east)
				|| !double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out north))
				return false;
			location = new NLLocation(east, north);
			return true;
		}

		/// <summary>Shows a panel and reads typed lines until it is accepted, backed out of or cancelled.</summary>
		public PanelAnswer ShowPanel(string workflowName, string panelTitle, ConsolePanel panel, bool okShown, string buttons)
		{
			WriteLine(string.Format("== {0} / {1}", workflowName, panelTitle));
			ShowControls(panel);
			if (panel.MapInput != null)
				WriteLine("map: tap <east> <north>, hold <east> <north>");
			if (buttons != null)
				WriteLine("buttons: " + buttons);
			while (ConsoleControl.Posted.Count > 0)
				ConsoleControl.Posted.Dequeue()();
			while (true)
			{
				string line = ReadLine();
				if (line == null)
					return PanelAnswer.Cancel;
				line = line.Trim();
				if ((line.Length == 0 || line == "next") && okShown)
					return PanelAnswer.Next;
				if (line == "back")
					return PanelAnswer.Back;
				if (line == "cancel")
					return PanelAnswer.Cancel;
				if (line.StartsWith("tab ") && int.TryParse(line.Substring(4), out m_LastTab))
					return PanelAnswer.Tab;
				NLLocation mapLocation;
				if (panel.MapInput != null && (line.StartsWith("tap ") || line.StartsWith("hold ")) && TryReadLocation(line.Substring(line.IndexOf(' ') + 1), out mapLocation))
				{
					bool stay = panel.MapInput(line.StartsWith("hold "), mapLocation);
					while (ConsoleControl.Posted.Count > 0)
						ConsoleControl.Posted.Dequeue()();
					if (!stay)
						return PanelAnswer.Cancel;
					continue;
				}

				List<ConsoleControl> shown = panel.Shown;
				int space = line.IndexOf(' ');
				int number;
				if (!int.TryParse(space < 0 ? line : line.Substring(0, space), out number) || number < 1 || number > shown.Count)
				{
					WriteLine("?");
					continue;
				}
				ConsoleControl control = shown[number - 1];
				m_SendOK = false;
				bool taken = space < 0 ? control.Click() : control.Set(line.Substring(space + 1).Trim());
				if (taken && m_SendOK)
				{
					m_SendOK = false;
					return PanelAnswer.Next;
				}
				if (!taken)
					WriteLine("?");
				else if (panel.Shown.SequenceEqual(shown))
					ShowControl(number, control);
				else
					ShowControls(panel);
			}
		}
	}

	public interface IGCSimpleChoiceDialog
	{
		System.Windows.Forms.ImageList ImageList { get; set; }
		bool ShowCloseButton { get; set; }
		int ChoiceID { get; }
		object Choice { get; }
		void SetTitle(NLSmartString title);
		int AddChoice(NLSmartString text, int id);

		/// <summary>A choice without an id of its own (its id is -1).</summary>
		int AddChoice(NLSmartString text);
		void AddChoiceWithImage(object item, int imageIndex);

		/// <summary>An object as a choice (shown as its text); Choice is the object once it is picked.</summary>
		void AddChoice(INLFormattableSmartString item);
		void AddChoiceWithImageAndLabel(object item, int imageIndex, NLSmartString label);
		void EnableChoice(int id, bool enable);
		System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner);
	}

	/// <summary>
	/// A choice dialog: prints "choose: <title>" and its numbered choices (a disabled one marked so) and
	/// reads the number or text of one; "cancel" or the end of input cancels.
	/// </summary>
	public class ConsoleChoiceDialog : IGCSimpleChoiceDialog
	{
		private class Choosable
		{
			public object Item;
			public int Id;
			public string Text;
			public bool Enabled = true;
		}

		private readonly ConsoleUIFactory m_UI;
		private readonly List<Choosable> m_Choices = new List<Choosable>();
		private NLSmartString m_Title = NLSmartString.Empty;

		public ConsoleChoiceDialog(ConsoleUIFactory ui)
		{
			m_UI = ui;
		}

		/// <summary>The console shows no images.</summary>
		public System.Windows.Forms.ImageList ImageList { get; set; }
		public bool ShowCloseButton { get; set; }
		public int ChoiceID { get; private set; }
		public object Choice { get; private set; }

		public void SetTitle(NLSmartString title)
		{
			m_Title = title;
		}

		public int AddChoice(NLSmartString text, int id)
		{
			m_Choices.Add(new Choosable { Item = text, Id = id, Text = Convert.ToString(text) });
			return id;
		}

		public int AddChoice(NLSmartString text)
		{
			return AddChoice(text, -1);
		}

		public void AddChoiceWithImage(object item, int imageIndex)
		{
			INLFormattableSmartString smart = item as INLFormattableSmartString;
			m_Choices.Add(new Choosable { Item = item, Id = -1, Text = smart != null ? Convert.ToString(smart.ToSmartString()) : Convert.ToString(item) });
		}

		public void AddChoice(INLFormattableSmartString item)
		{
			AddChoiceWithImage(item, -1);
		}

		public void AddChoiceWithImageAndLabel(object item, int imageIndex, NLSmartString label)
		{
			m_Choices.Add(new Choosable { Item = item, Id = -1, Text = Convert.ToString(label) });
		}

		/// <summary>Enables or disables the choices of the id (none when it was not added).</summary>
		public void EnableChoice(int id, bool enable)
		{
			foreach (Choosable choice in m_Choices.Where(c => c.Id == id))
				choice.Enabled = enable;
		}

		public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner)
		{
			m_UI.WriteLine("choose: " + m_Title);
			for (int i = 0; i < m_Choices.Count; i++)
				m_UI.WriteLine(string.Format("      {0}. {1}{2}", i + 1, m_Choices[i].Text, m_Choices[i].Enabled ? string.Empty : " (disabled)"));
			while (true)
			{
				string line = m_UI.ReadLine();
				if (line == null || line.Trim() == "cancel")
					return System.Windows.Forms.DialogResult.Cancel;
				int number;
				Choosable chosen = int.TryParse(line.Trim(), out number) && number >= 1 && number <= m_Choices.Count
					? m_Choices[number - 1]
					: m_Choices.FirstOrDefault(c => string.Equals(c.Text, line.Trim(), StringComparison.OrdinalIgnoreCase));
				if (chosen == null || !chosen.Enabled)
				{
					m_UI.WriteLine("?");
					continue;
				}
				ChoiceID = chosen.Id;
				Choice = chosen.Item;
				return System.Windows.Forms.DialogResult.OK;
			}
		}
	}

	public delegate void SelectFileBrowse(IGCSelectFileControl control);

	/// <summary>A file's path, typed or browsed for; the filters are the file kinds offered.</summary>
	public interface IGCSelectFileControl : IGCLabeledControl
	{
		string SelectedFilePath { get; set; }
		bool VerifyExisting { get; set; }
		bool PromptOverwriting { get; set; }
		List<NLSmartString> FilterDescriptions { get; }
		List<string> FilterExtensions { get; }
		event SelectFileBrowse BrowseHandler;
		void AddFilter(NLSmartString description, string extension);
		void ClearFilters();

		/// <summary>The field has a check box (its text the caption): checked, its file is to be used.</summary>
		bool ShowCheckBox { get; set; }
		void SetCheckBoxText(NLSmartString text, bool bold);
		bool IsChecked();
		void SetCheck(bool isChecked);

		/// <summary>Raised (with 0) when the user toggles the check box.</summary>
		event Action<int> ItemHandler;

		bool Enabled { get; set; }
	}

	/// <summary>
	/// A file's path: "n path" types it, "n" browses (the control's browse handler, which reads a typed path).
	/// With a check box, "n path" also checks it and "n" toggles it (browsing when it is checked with no path).
	/// </summary>
	public class ConsoleSelectFile : ConsoleControl, IGCSelectFileControl
	{
		public override string Kind { get { return "file"; } }
		public string SelectedFilePath { get; set; } = string.Empty;
		public bool VerifyExisting { get; set; }
		public bool PromptOverwriting { get; set; }
		public List<NLSmartString> FilterDescriptions { get; } = new List<NLSmartString>();
		public List<string> FilterExtensions { get; } = new List<string>();
		public event SelectFileBrowse BrowseHandler;
		public override string Value { get { return (ShowCheckBox ? (m_Checked ? "[x] " : "[ ] ") : string.Empty) + (SelectedFilePath ?? string.Empty); } }
		public bool ShowCheckBox { get; set; }
		public event Action<int> ItemHandler;
		private bool m_Checked;
		public bool Enabled { get; set; } = true;

		public void SetCheckBoxText(NLSmartString text, bool bold)
		{
			LabelText = text;
		}

		public bool IsChecked()
		{
			return ShowCheckBox && m_Checked;
		}

		public void SetCheck(bool isChecked)
		{
			m_Checked = isChecked;
		}

		private void Toggle()
		{
			m_Checked = !m_Checked;
			if (ItemHandler != null)
				ItemHandler(0);
		}

		public void AddFilter(NLSmartString description, string extension)
		{
			FilterDescriptions.Add(description);
			FilterExtensions.Add(extension);
		}

		public void ClearFilters()
		{
			FilterDescriptions.Clear();
			FilterExtensions.Clear();
		}

		public override bool Set(string text)
		{
			SelectedFilePath = text;
			if (ShowCheckBox && !m_Checked)
				Toggle();
			return true;
		}

		public override bool Click()
		{
			if (ShowCheckBox)
				Toggle();
			if ((!ShowCheckBox || m_Checked && string.IsNullOrEmpty(SelectedFilePath)) && BrowseHandler != null)
				BrowseHandler(this);
			return true;
		}
	}

	/// <summary>A picture whose regions (numbered from 0) are clicked: each shows its state (bitmap index), 1 marked.</summary>
	public interface IGCClickableBitmapControl : IGCUIControl
	{
		void SetRegionClickEventHandler(int region, EventHandler handler);
		void SetRegionBitmapIndex(int region, int index);

		/// <summary>True: a click only raises the region's handler, which sets the region's state itself.</summary>
		void SetOnlyNotify(bool onlyNotify);
	}

	/// <summary>
	/// A picture with clickable regions: a line a region ("r. [x]" when its state is 1); "n r" clicks
	/// region r (as the code numbers it, from 0).
	/// </summary>
	public class ConsoleClickableBitmap : ConsoleControl, IGCClickableBitmapControl
	{
		private readonly SortedDictionary<int, EventHandler> m_Handlers = new SortedDictionary<int, EventHandler>();
		private readonly Dictionary<int, int> m_States = new Dictionary<int, int>();
		private readonly NLSmartString m_Text;
		private bool m_OnlyNotify;

		public ConsoleClickableBitmap(NLSmartString text)
		{
			m_Text = text;
		}

		public override string Kind { get { return "picture"; } }
		public override string Value { get { return Convert.ToString(m_Text); } }

		public override IEnumerable<string> Lines
		{
			get { return m_Handlers.Keys.Select(r => string.Format("      {0}. [{1}]", r, State(r) == 1 ? "x" : " ")); }
		}

		private int State(int region)
		{
			int state;
			return m_States.TryGetValue(region, out state) ? state : 0;
		}

		public void SetRegionClickEventHandler(int region, EventHandler handler)
		{
			m_Handlers[region] = handler;
		}

		public void SetRegionBitmapIndex(int region, int index)
		{
			m_States[region] = index;
		}

		public void SetOnlyNotify(bool onlyNotify)
		{
			m_OnlyNotify = onlyNotify;
		}

		public override bool Set(string text)
		{
			int region;
			EventHandler handler;
			if (!int.TryParse(text, out region) || !m_Handlers.TryGetValue(region, out handler))
				return false;
			if (!m_OnlyNotify)
				m_States[region] = 1 - State(region);
			handler(this, EventArgs.Empty);
			return true;
		}
	}

	/// <summary>A break between controls: the console shows nothing for it.</summary>
	public interface IGCStaticNewLineControl : IGCUIControl
	{
	}

	public class ConsoleNewLine : ConsoleControl, IGCStaticNewLineControl
	{
		public override string Kind { get { return "newline"; } }

		public override IEnumerable<ConsoleControl> Shown
		{
			get { return Enumerable.Empty<ConsoleControl>(); }
		}
	}

	/// <summary>A report: its groups' headings and their items.</summary>
	public interface IGCReportControl : IGCUIControl
	{
		void AddReportItem(Brimeto.SCS900.Framework.Data.ReportGroupItem item);
	}

	/// <summary>A report: a line a heading, and under it a line an item ("name: value").</summary>
	public class ConsoleReport : ConsoleControl, IGCReportControl
	{
		private readonly List<Brimeto.SCS900.Framework.Data.ReportGroupItem> m_Groups = new List<Brimeto.SCS900.Framework.Data.ReportGroupItem>();

		public override string Kind { get { return "report"; } }

		public override IEnumerable<string> Lines
		{
			get
			{
				foreach (Brimeto.SCS900.Framework.Data.ReportGroupItem group in m_Groups)
				{
					yield return "      " + group.Name;
					foreach (Brimeto.SCS900.Framework.Data.ReportItem item in group.GetReportItems())
						yield return "        " + item.Name + ": " + item.Value;
				}
			}
		}

		public void AddReportItem(Brimeto.SCS900.Framework.Data.ReportGroupItem item)
		{
			m_Groups.Add(item);
		}
	}
}

namespace Brimeto.SCS900.UI
{
	using Brimeto.SCS900.Framework.Data;

	/// <summary>Buttons side by side; each is shown as a button of its own.</summary>
	public interface IGCButtonGroupControl : IGCUIControl
	{
		int AddButton(NLSmartString text, EventHandler click);
		void EnableButton(int index, bool enable);
	}

	public class ConsoleButtonGroup : ConsoleControl, IGCButtonGroupControl
	{
		/// <summary>A button of the group: a click runs its handler while it is enabled.</summary>
		private class Button : ConsoleControl
		{
			public EventHandler Handler;
			public bool Enabled = true;

			public override string Kind { get { return "button"; } }
			public override string Value { get { return Enabled ? string.Empty : "(disabled)"; } }

			public override bool Click()
			{
				if (!Enabled)
					return false;
				Handler(this, EventArgs.Empty);
				return true;
			}
		}

		private readonly List<Button> m_Buttons = new List<Button>();

		public override string Kind { get { return "buttons"; } }

		public override IEnumerable<ConsoleControl> Shown
		{
			get { return Visible ? m_Buttons.Cast<ConsoleControl>() : Enumerable.Empty<ConsoleControl>(); }
		}

		public int AddButton(NLSmartString text, EventHandler click)
		{
			m_Buttons.Add(new Button { LabelText = text, Handler = click });
			return m_Buttons.Count - 1;
		}

		public void EnableButton(int index, bool enable)
		{
			m_Buttons[index].Enabled = enable;
		}
	}
}

namespace Brimeto.SCS900.UI
{
	/// <summary>The host's call of a handler on the UI thread: the console has one thread, so it is called at once.</summary>
	public static class SafeInvoker
	{
		public static void BeginInvoke(EventHandler handler)
		{
			handler(null, EventArgs.Empty);
		}
	}
}

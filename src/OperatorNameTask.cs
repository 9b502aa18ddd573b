/*
 * Lets the user pick the current operator from a combo box built from the JSON list of names in
 * the OperatorNameList workflow parameter, plus two fixed entries: one for a new operator and one
 * for no operator. GetList fills the box and preselects an entry based on CurrentOperatorName.
 * OnValidateData turns the chosen entry into CurrentOperatorName, or clears it. OnAction appends a
 * non-empty CurrentOperatorName to the list when the list has no case-insensitive match, then
 * writes the list back as JSON. The indexes returned when the fixed entries are added are kept in
 * fields, so later selections are classified by index.
 */
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

#region Operator Name

class OperatorNameTask : WorkflowPanelTask
{
    /// <summary>
    /// Stays -1 until GetList or OnValidateData records a selection index; IsNewOperatorSelected
    /// compares it with _indexNewOperator.
    /// </summary>
    private int _selectedIndex = -1; 
    /// <summary>
    /// Index returned by AddItem for the fixed new-operator entry; together with _indexNoOperator
    /// it marks the two entries that are not stored names.
    /// </summary>
    private int _indexNewOperator;
    IGCComboBoxControl _lstControl;
    int _indexNoOperator;
    private List<string> operatorNameList = new List<string>();
    public override NLSmartString TaskName
    {
        get
        {
            return SCS900Strings.Lbl_OperatorName;
        }
    }
    private NLSmartString _selectedOperatorName = NLSmartString.Empty;
    /// <summary>
    /// Scratch field reused by both loops in GetList to hold the name being added.
    /// </summary>
    string tempOperatorName;
    /// <summary>
    /// Index of the entry matching CurrentOperatorName; OnCreatePanel resets it to -1 so GetList
    /// can tell whether a match was found.
    /// </summary>
    int defaultValueIndex = 0;
    public OperatorNameTask(IWorkflowArgs c)
        : base(c)
    {
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        defaultValueIndex = -1;
        _lstControl = UIFactory.CreateComboBoxControl();
        _lstControl.LabelText = SCS900Strings.Lbl_OperatorName;
        _lstControl.WidthType = UIControlWidthType.Fill;
        _lstControl.LinkEnabled = true;
        _lstControl.FavoriteEnabled = true;
        // Fills the items and sets the selection before the control is added to the panel.
        GetList();
        panel.AddControl(_lstControl);
        return true;
    }

    private void GetList()
    {
        if (!string.IsNullOrEmpty(WorkflowArgs.OpenWOWorkflowArgs.OperatorNameList.StringValue))
        {
            this.operatorNameList = JsonConvert.DeserializeObject<List<string>>(WorkflowArgs.OpenWOWorkflowArgs.OperatorNameList.StringValue);
            operatorNameList.Sort();
        }
        // Clearing first puts the two fixed entries at the start, ahead of every stored name.
        _lstControl.RemoveAll();
        _indexNewOperator = _lstControl.AddItem(SCS900Strings.Item_NewOperator, true);
        _indexNoOperator = _lstControl.AddItem(SCS900Strings.Value_NoOperatorNeeded, true, false);
        // With a valid, non-empty current name, the stored names are listed and the matching one
        // is preselected. Otherwise control falls to the loop below, which lists the names and
        // preselects the no-operator entry.
        if (WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.IsValid)
        {
            if (!string.IsNullOrEmpty(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue))
            {
                for (int i = 0; i < operatorNameList.Count; i++)
                {
                    tempOperatorName = operatorNameList[i];
                    if (!string.IsNullOrEmpty(tempOperatorName))
                    {
                        _lstControl.AddItem(NLSmartString.FromFixedText(tempOperatorName));
                        // The match ignores case under the current culture, and Items.Count() - 1
                        // is the last position right after the add. For example, after the two
                        // fixed entries plus Ann and Bob, a current name "bob" gives 4 - 1 = 3.
                        // With duplicates such as "Ann" and "ann", the later one wins.
                        if (string.Equals(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue, tempOperatorName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            defaultValueIndex = _lstControl.Items.Count() - 1;
                        }
                    }
                }

                if (defaultValueIndex != -1)
                {
                    _lstControl.SelectedIndex = defaultValueIndex;
                    _selectedIndex = _lstControl.SelectedIndex;
                    return;
                }
                // A current name missing from the list leaves the new-operator entry selected.
                _lstControl.SelectedIndex = _indexNewOperator;
                _selectedIndex = _indexNewOperator;
                return;
            }
        }

        for (int i = 0; i < operatorNameList.Count; i++)
        {
            tempOperatorName = operatorNameList[i];
            if (!string.IsNullOrEmpty(tempOperatorName))
                _lstControl.AddItem(NLSmartString.FromFixedText(tempOperatorName));
        }
        _lstControl.SelectedIndex = _indexNoOperator;
        _selectedIndex = _indexNoOperator;
    }
    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = NLSmartString.Empty;
        NLSmartString tempValue;
        // The selection is read again here because the user may have changed it since GetList set
        // it.
        _selectedIndex = _lstControl.SelectedIndex;
        // Choosing no operator clears CurrentOperatorName, which makes OnAction skip its list
        // update.
        if (_indexNoOperator == _selectedIndex)
        {
            SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName, NLSmartString.Empty);
            return true;
        }
        // A stored name is checked with the same rule as in AddNewDeviceOperatorNameTask: only
        // underscores, hyphens, letters, digits or whitespace are allowed.
        if (_indexNewOperator != _selectedIndex)
        {
            List<NLSmartString> operatorList = new List<NLSmartString>();
            if (_lstControl.Items.Count() != 0)
            {
                if (!string.IsNullOrEmpty(_lstControl.SelectedItem.ToString()))
                {
                    char ch;
                    bool isValidName = true;
                    string strName = _lstControl.SelectedItem.ToString();
                    for (int charIndex = 0; charIndex < strName.Length; charIndex++)
                    {
                        ch = strName[charIndex];
                        if (ch == '_' || ch == '-' || char.IsLetterOrDigit(ch) || char.IsWhiteSpace(ch))
                            continue;
                        isValidName = false;
                        break;
                    }
                    if (isValidName)
                    {
                        tempValue = (NLFixedTextSmartString)_lstControl.SelectedItem.ToSmartString();
                        operatorList.Add(tempValue);
                        SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName, tempValue);
                        return true;
                    }
                    else
                    {
                        errorMsg = SCS900Strings.Error_InvalidOperatorName;
                        return false;
                    }
                    
                }
                else
                {
                    errorMsg = SCS900Strings.Err_ValueCannotBeEmpty;
                    return false;
                }
            }
        }
        // Control reaches this line when the new-operator entry is selected or the box has no
        // items. In those cases the selected entry's text becomes CurrentOperatorName without the
        // character check.
        _selectedOperatorName = (NLFixedTextSmartString)_lstControl.SelectedItem.ToSmartString();
        SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName, _selectedOperatorName);
        return true;
    }

    protected override bool OnAction()
    {
        bool isNewValue = false;
        // An empty current name, as left by the no-operator entry, adds nothing to the list.
        if (!string.IsNullOrEmpty(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue))
        {
            // isNewValue turns true on the first case-insensitive match and ends the loop, so only
            // names absent from the list are appended.
            foreach (var item in operatorNameList)
            {
                if (WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue.Equals(item, StringComparison.CurrentCultureIgnoreCase))
                {
                    isNewValue = true;
                }
                if(isNewValue)
                {
                    break;
                }
            }
            if(!isNewValue)
            {
                // Unlike AddNewDeviceOperatorNameTask, this code does not re-sort the list before
                // serializing it; GetList sorts it again after the next deserialization.
                operatorNameList.Add(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue);
                string temp = JsonConvert.SerializeObject(operatorNameList);
                SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.OperatorNameList, NLSmartString.FromFixedText(temp));
            }
        }
        return true;
    }

    /// <summary>
    /// Compares the index recorded by the last GetList or OnValidateData call with the new-operator
    /// entry's index.
    /// </summary>
    internal bool IsNewOperatorSelected()
    {
        return _indexNewOperator == _selectedIndex;
    }
    
    /// <summary>
    /// Negation of IsNewOperatorSelected, so it is true while _selectedIndex still holds its
    /// initial -1.
    /// </summary>
    internal bool IsNewOperatorNotSelected()
    {
        return !IsNewOperatorSelected();
    }

}
#endregion

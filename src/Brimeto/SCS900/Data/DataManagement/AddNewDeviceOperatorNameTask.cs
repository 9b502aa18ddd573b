/*
 * Adds a typed operator name to the list of names kept as a JSON string array in the
 * OperatorNameList workflow parameter. OnCreatePanel loads and sorts that list and shows an empty
 * text box. OnValidateData checks the typed text and stores it in CurrentOperatorName. OnAction
 * reads CurrentOperatorName back and, when the loaded list has no case-insensitive match for it,
 * appends it, re-sorts the list and writes the whole list back as JSON.
 */
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class AddNewDeviceOperatorNameTask : WorkflowPanelTask
    {
        IGCEditableTextControl _txtName;
        /// <summary>
        /// Starts empty so OnAction can still compare and append when the stored parameter holds no
        /// text.
        /// </summary>
        private List<string> operatorNameList = new List<string>();
   
        public override NLSmartString TaskName
        {
            get
            {
                return SCS900Strings.Workflow_AddNewOperator;
            }
        }

        public AddNewDeviceOperatorNameTask(IWorkflowArgs args)
            : base(args)
        { }

        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            if (!string.IsNullOrEmpty(WorkflowArgs.OpenWOWorkflowArgs.OperatorNameList.StringValue))
            {
                // The parameter holds a JSON array of strings, e.g. ["Bob","ann"], and Sort orders
                // it with the default string comparer.
                this.operatorNameList = JsonConvert.DeserializeObject<List<string>>(WorkflowArgs.OpenWOWorkflowArgs.OperatorNameList.StringValue);
                operatorNameList.Sort();
            }
            _txtName = UIFactory.CreateEditableTextControl(false);
            _txtName.LabelText = SCS900Strings.Lbl_new_operator;
            _txtName.ValueWidthType = UIControlWidthType.Half;
            _txtName.ValueText = NLSmartString.Empty;
            panel.AddControl(_txtName);
            return true;
        }

        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            errorMsg = NLSmartString.Empty;

            // Empty text is rejected with its own message before the character check runs.
            if(!string.IsNullOrEmpty(_txtName.ValueText.ToString()))
            {
                NLSmartString tempValue;
                tempValue = _txtName.ValueText;
                List<NLSmartString> operatorList = new List<NLSmartString>();

                char ch;
                bool isValidName = true;

                string strName = _txtName.ValueText.ToString();
                // Each character must be an underscore, a hyphen, a letter or digit, or
                // whitespace, and the first other character stops the scan. For example, "Ann
                // Lee-2" passes and "Ann.Lee" fails at the dot.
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
                    // Only a name that passes the check reaches CurrentOperatorName, which
                    // OnAction then compares with the list.
                    SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName, tempValue);

                    operatorList.Add(tempValue);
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
        protected override bool OnAction()
        {
            bool isNewValue = false;
            // Despite its name, isNewValue turns true when the current name already appears in the
            // list. The comparison uses the current culture and ignores case, so "ann" matches
            // "Ann", and the loop stops at the first match.
            foreach (var item in operatorNameList)
            {
                if (WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue.Equals(item, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    isNewValue = true;
                }
                if (isNewValue)
                {
                    break;
                }
            }
            // Only an absent name is appended; the list is re-sorted and the whole array
            // serialized, replacing the stored parameter value.
            if (!isNewValue)
            {
                operatorNameList.Add(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue);
                operatorNameList.Sort();
                string temp = JsonConvert.SerializeObject(operatorNameList);
                SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.OperatorNameList, NLSmartString.FromFixedText(temp));
            }
            return true;
        }
    }
}

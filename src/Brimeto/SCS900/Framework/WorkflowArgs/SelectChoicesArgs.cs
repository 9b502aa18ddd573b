/*
 * Holds a choice workflow's inputs and result in the base class's keyed data store. Each property
 * reads or writes the entry filed under its own name through GetData and SetData, and casts the
 * stored object back on read. The constructor first registers the type of every key. Only then
 * does it set the starting values: an empty choice list and an index of -1, which no list position
 * can equal.
 */
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the choice workflows: the title, label and choices in; the picked choice out.
    /// </summary>
    public class SelectChoicesArgs : BaseWorkflowArgs
    {
        public NLSmartString WorkflowTitle
        {
            get => (NLSmartString)GetData(nameof(WorkflowTitle));
            set => SetData(nameof(WorkflowTitle), value);
        }

        public NLSmartString SelectTextLabel
        {
            get => (NLSmartString)GetData(nameof(SelectTextLabel));
            set => SetData(nameof(SelectTextLabel), value);
        }

        public NLSmartString SelectError
        {
            get => (NLSmartString)GetData(nameof(SelectError));
            set => SetData(nameof(SelectError), value);
        }

        public List<NLSmartString> SelectChoices
        {
            get => (List<NLSmartString>)GetData(nameof(SelectChoices));
            set => SetData(nameof(SelectChoices), value);
        }

        public NLSmartString SelectedChoiceName
        {
            get => (NLSmartString)GetData(nameof(SelectedChoiceName));
            set => SetData(nameof(SelectedChoiceName), value);
        }

        public int SelectedChoiceIndex
        {
            // The unboxing cast needs an int under this key, so the constructor stores -1 before
            // any choice is made.
            get => (int)GetData(nameof(SelectedChoiceIndex));
            set => SetData(nameof(SelectedChoiceIndex), value);
        }

        public SelectChoicesArgs()
        {
            AddDataType(nameof(WorkflowTitle), typeof(NLSmartString));
            AddDataType(nameof(SelectTextLabel), typeof(NLSmartString));
            AddDataType(nameof(SelectError), typeof(NLSmartString));
            AddDataType(nameof(SelectChoices), typeof(List<NLSmartString>));
            AddDataType(nameof(SelectedChoiceName), typeof(NLSmartString));
            AddDataType(nameof(SelectedChoiceIndex), typeof(int));
            // Starting with an empty list lets callers fill in choices without first creating one.
            SelectChoices = new List<NLSmartString>();
            SelectedChoiceIndex = -1;
        }
    }
}

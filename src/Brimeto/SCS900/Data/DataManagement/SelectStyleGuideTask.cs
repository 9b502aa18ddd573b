/*
 * Lets the user pick one style guide for a point-file import and hands the choice to the rest of
 * the workflow through shared workflow data. OnCreatePanel reads the style guide manager and an
 * overwrite flag from that data, fills a combo box with the manager's style guides and shows an
 * instruction text above it. OnAction relies on those steps having run first: it may ask the user
 * to confirm an overwrite, then stores the selected style guide under
 * SCS900Data.SelectedStyleGuide.
 */
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SelectStyleGuideTask : WorkflowPanelTask
    {
        /// <summary>
        /// Filled in OnCreatePanel with an "as" cast, so it stays null if the data entry is missing
        /// or of another type, and the combo box is then left empty.
        /// </summary>
        private IStyleGuideManager _styleGuideManager = null;
        protected IGCStaticTextControl m_staticTextCtrl;
        protected IGCComboBoxControl m_styleGuideComboBox = null;
        /// <summary>
        /// Stays false unless the workflow data holds a value for CheckForPointFileStyleGuideMatch;
        /// it decides whether OnAction shows the overwrite warning.
        /// </summary>
        private bool _replaceStyleGuide;

        public override NLSmartString TaskName
        {
            get
            {
                return SCS900Strings.Task_StyleGuideImport;
            }
        }

        public SelectStyleGuideTask(IWorkflowArgs args)
            : base(args)
        {
            // Force the caption to be the same as the label
            UseTaskNameOnly(true);
        }

        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            // A missing entry leaves the flag false, so OnAction skips the confirmation.
            object replaceData = GetData(SCS900Data.CheckForPointFileStyleGuideMatch);
            if (replaceData != null)
            {
                _replaceStyleGuide = (bool)replaceData;
            }

            m_staticTextCtrl = UIFactory.CreateStaticTextControl();

            m_staticTextCtrl.IsMultiLine = true;
            m_staticTextCtrl.StaticText = SCS900Strings.Txt_SelectStyleGuide;

            panel.AddControl(m_staticTextCtrl);

            _styleGuideManager = GetData(SCS900Data.StyleGuideManager) as IStyleGuideManager;

            m_styleGuideComboBox = UIFactory.CreateComboBoxControl();
            m_styleGuideComboBox.LabelText = SCS900Strings.Lbl_StyleGuide;

            if (_styleGuideManager != null)
            {
                foreach (StyleGuide styleGuide in _styleGuideManager.StyleGuides)
                {
                    m_styleGuideComboBox.AddItem(styleGuide);
                }
            }

            panel.AddControl(m_styleGuideComboBox);

            return true;
        }

        protected override bool OnValidateData(out NLSmartString errorMsg)
        {
            return base.OnValidateData(out errorMsg);
        }

        protected override bool OnAction()
        {
            // Returning false on Cancel stops the action before the selection is stored.
            if (_replaceStyleGuide)
            {
                MessageBoxResultType resultType;
                resultType = ShowMessageBox(SCS900Strings.Warning_OverwriteCurrentStyleGuide, MessageBoxType.OkCancel);

                if (resultType == MessageBoxResultType.Cancel)
                    return false;
            }

            StyleGuide styleGuide = (StyleGuide)m_styleGuideComboBox.SelectedItem;

            // Later tasks read the choice from this shared data key.
            SetData(SCS900Data.SelectedStyleGuide, styleGuide);

            return true;
        }
    }
}

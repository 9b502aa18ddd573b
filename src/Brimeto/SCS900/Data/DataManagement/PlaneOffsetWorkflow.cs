/*
 * Lets the user edit the stake-out plane offset through a workflow made of one panel task. The
 * panel fills a text field, an offset-type combo and an Above/Below combo from
 * StakeoutPlaneSettingsArgs. The stored sign is shown through the Above/Below choice, while the
 * text field holds only the magnitude. OnValidateData joins the two back into a signed value and
 * writes it and the type back to the arguments. OnAction then records both in a task-log section.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class PlaneOffsetWorkflow : DataPanelBasedWorkflow
    {
        #region Constructor
        /// <summary>
        /// The same task instance is both the initial and the final task, so the workflow consists
        /// of this single panel.
        /// </summary>
        public PlaneOffsetWorkflow(IWorkflowArgs args) : base(args)
        {
            PlaneOffsetPanelTask task = new PlaneOffsetPanelTask(base.Args);

            AddInitialTask(task);
            SetFinalTask(task);
        }
        #endregion

        #region Base class override methods

        public override NLSmartString WorkflowName
        {
            get { return SCS900Strings.Title_SurfaceOffset; }
        }

        #endregion

        #region Sub class that implements WorkflowPanelTask
        internal class PlaneOffsetPanelTask : WorkflowPanelTask
        {
            #region UI Controls
            /// <summary>
            /// These are set in OnCreatePanel and read later by OnValidateData and OnAction; until
            /// the panel is created they are unset.
            /// </summary>
            IGCEditableTextControl m_OffsetControl;
            IGCComboBoxControl m_offsetTypeCombo;
            IGCComboBoxControl m_PosRelToDesignCombo;
            #endregion

            #region Constructor
            public PlaneOffsetPanelTask(IWorkflowArgs args) : base(args)
            {
            }
            #endregion
            
            #region Base class override methods

            public override NLSmartString TaskName
            {
                get
                {
                    return SCS900Strings.Title_SurfaceOffset;
                }
            }

            protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
            {
                m_OffsetControl = UIFactory.CreateEditableTextControl(true);
                m_OffsetControl.LabelText = SCS900Strings.Lbl_SurfaceOffset;
                m_OffsetControl.ValueWidthType = UIControlWidthType.CustomWidth;
                m_OffsetControl.RefreshDisplay();

                m_offsetTypeCombo = UIFactory.CreateComboBoxControl();
                m_offsetTypeCombo.LabelText = SCS900Strings.Lbl_SurfaceOffsetType;
                m_offsetTypeCombo.WidthType = UIControlWidthType.CustomWidth;

                // Adds every offset type and preselects the one whose Value, cast to int, equals
                // the stored PlaneOffsetType; if several matched, the last one would stay
                // selected.
                SurfaceOffsetTextType[] types = SurfaceOffsetTextType.SurfaceOffsetTypes;
                foreach (SurfaceOffsetTextType offsetTextType in types )
                {
                    m_offsetTypeCombo.AddItem(offsetTextType);
                    if (StakeoutPlaneSettingsArgs.PlaneOffsetType.IntValue == (int)offsetTextType.Value)
                    {
                        m_offsetTypeCombo.SelectedItem = offsetTextType;
                    }
                }

                m_PosRelToDesignCombo = UIFactory.CreateComboBoxControl();

                m_PosRelToDesignCombo.LabelText = SCS900Strings.ApplySurfaceOffset;
                m_PosRelToDesignCombo.WidthType = UIControlWidthType.CustomWidth;

                // Index 0 is Above and index 1 is Below; OnValidateData depends on this order when
                // it picks the sign.
                m_PosRelToDesignCombo.AddItem(SCS900Strings.Value_Above);
                m_PosRelToDesignCombo.AddItem(SCS900Strings.Value_Below);

                panel.AddControl(m_OffsetControl);
                panel.AddControl(m_offsetTypeCombo);
                panel.AddControl(m_PosRelToDesignCombo);

                // A zero or positive offset selects Above and a negative one selects Below; for
                // example, a stored -0.25 shows Below and puts 0.25 with its unit in the text
                // field.
                if (StakeoutPlaneSettingsArgs.PlaneOffsetValue.DoubleValue < 0.0)
                    m_PosRelToDesignCombo.SelectedIndex = 1;
                else
                    m_PosRelToDesignCombo.SelectedIndex = 0;

                m_OffsetControl.ValueText =
                    StakeoutPlaneSettingsArgs.PlaneOffsetValue.AbsoluteValueWithUnit;

                return true;
            }
            protected override bool OnValidateData(out NLSmartString errorMsg)
            {
                errorMsg = null;

                // The text is parsed with the shared measurement formatter; a result equal to
                // NLConstants.MissingDoubleValue is stored as it is, without any sign change.
                double dOffsetValue = MeasurementSettingBaseArgs.m_dbleFormatter.FromString(m_OffsetControl.ValueText.ToString());

                if (dOffsetValue != NLConstants.MissingDoubleValue)
                {
                    // Any index other than 0 counts as Below and negates the parsed value. So 0.25
                    // with Below becomes -0.25, and a typed -0.25 with Below becomes 0.25.
                    int selectedIndex = m_PosRelToDesignCombo.SelectedIndex;

                    if (selectedIndex != 0) // Below
                    {
                        dOffsetValue *= -1.0;
                    }
                }

                SetDoubleParamValue(StakeoutPlaneSettingsArgs.PlaneOffsetValue, dOffsetValue);

                // The type is stored as the integer of the selected item's Value, the same form
                // OnCreatePanel compares against when preselecting.
                SetIntParamValue(StakeoutPlaneSettingsArgs.PlaneOffsetType, 
                    (int)(m_offsetTypeCombo.SelectedItem as SurfaceOffsetTextType).Value);

                return true;
            }

            /// <summary>
            /// The offset is logged from PlaneOffsetValue using ValueWithUnit rather than from the
            /// field's unsigned text, so the entry carries the stored sign.
            /// </summary>
            protected override bool OnAction()
            {
                IGCTaskSection section = null;
                section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Title_SurfaceOffset);

                section.AddText(m_OffsetControl.LabelText,
                    StakeoutPlaneSettingsArgs.PlaneOffsetValue.ValueWithUnit);

                section.AddText(m_offsetTypeCombo.LabelText, m_offsetTypeCombo.SelectedItem.ToSmartString());

                section.Save();

                return true;
            }
            #endregion
        }
        #endregion
    }
}

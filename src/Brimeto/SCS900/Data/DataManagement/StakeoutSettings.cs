/*
 * Shows a single expandable panel for editing stakeout settings, namely horizontal tolerance,
 * stake marking method, working stake length, cut/fill interval and minimum bottom and top of
 * stake spacing. The constructor registers one StakeoutPanelTask as both the initial and final
 * task. OnCreatePanel fills the controls from the current StakeoutSettingArgs values.
 * OnValidateData writes the edited values back and logs them, and OnAction sets the HasBeenShown
 * flag. Two bitmap buttons open the stake marking diagram and parameters workflows, and Ctrl+T on
 * the panel opens an input measure result view.
 */
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Converter;
using SCS900Strings = Brimeto.SCS900.Resources.SCS900Strings;
using Brimeto.Notelib;
using System;
using SCS900Bitmaps = Brimeto.SCS900.Resources.SCS900Bitmaps;
using Brimeto.Filelib;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.DataObject;
using Brimeto.SCS900.Framework.DataObject.ProjectSettingsDataObj;
using Brimeto.TMF.Coord;
using Brimeto.SCS900.Framework.DataObject.SurveySetupDataObjs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	public class StakeoutSettings : Brimeto.SCS900.Data.DataManagement.DataPanelBasedWorkflow
	{
		public override NLSmartString WorkflowName
		{
			get { return SCS900Strings.Menu_StakeoutSettings; }
		}

		protected override bool OnWorkflowAccept()
		{
			return base.OnWorkflowAccept();
		}

		public StakeoutSettings(IWorkflowArgs args)
		: base(args)
		{
			// The same task instance is both first and last, so accepting this one panel finishes
			// the workflow.
			StakeoutPanelTask task = new StakeoutPanelTask(Args);
			AddInitialTask(task);
			SetFinalTask(task);
		}

		internal class StakeoutPanelTask : WorkflowPanelTask
		{
			/// <summary>
			/// These controls are created in OnCreatePanel and later read by OnValidateData and
			/// OpenDiagramWorkflow, so those methods depend on the panel having been built first.
			/// </summary>
			private IGCEditableTextControl m_horizontalToleranceControl;
			private IGCComboBoxControl m_stakeMarkingMethodControl;
			private IGCBitmapButtonControl m_showStakeMarkingDiagramButton;
			private IGCBitmapButtonControl m_showStakeMarkingParametersButton;
			private IGCEditableTextControl m_workingStakeLengthControl;
			private IGCEditableTextControl m_cutFillIntervalControl;
			private IGCEditableTextControl m_minBottomOfStakeSpacingControl;
			private IGCEditableTextControl m_minTopOfStakeSpacingControl;

			public StakeoutPanelTask(IWorkflowArgs args)
				: base(args)
			{
			}

			/// <summary>
			/// Maps a marking type to its display label. Any value other than the three known types
			/// is written back to StakePlacement as StandardType, and the Ground label is returned.
			/// So even a read through TaskName can change the stored setting.
			/// </summary>
			private NLSmartString GetStakeMarkingNLString(StakeoutSettingArgs.StakeMarkingTypes stakeMarkingType)
			{
				NLSmartString result = NLSmartString.Empty;
				switch (stakeMarkingType)
				{
					case StakeoutSettingArgs.StakeMarkingTypes.StandardType: result = SCS900Strings.Item_StakePlacement_Ground; break;
					case StakeoutSettingArgs.StakeMarkingTypes.OnTop: result = SCS900Strings.Item_StakePlacement_TopOfStake; break;
					case StakeoutSettingArgs.StakeMarkingTypes.MeasuredPoint: result = SCS900Strings.Item_StakePlacement_MeasuredPt; break;
					default:
						SetParamValue(StakeoutSettingArgs.StakePlacement, NLSmartString.From((int)StakeoutSettingArgs.StakeMarkingTypes.StandardType)); result = SCS900Strings.Item_StakePlacement_Ground; break;
				}
				return result;
			}

			public override NLSmartString TaskName
			{
				get
				{
					// The title shows the stored placement. An out-of-range stored value is reset
					// as a side effect of building this text.
					return SCS900Strings.ValueLabelWithValueFormat(SCS900Strings.Lbl_ElevationRefMethod,
						GetStakeMarkingNLString((StakeoutSettingArgs.StakeMarkingTypes)StakeoutSettingArgs.StakePlacement.IntValue));
				}
			}

			protected override bool OnAction()
			{
				// Records that the settings panel has been shown by storing 1 in HasBeenShown.
				SetParamValue(StakeoutSettingArgs.HasBeenShown, NLSmartString.From(1));
				return true;
			}

			protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
			{
				m_horizontalToleranceControl = UIFactory.CreateEditableTextControl(true);
				panel.AddControl(m_horizontalToleranceControl);

				m_horizontalToleranceControl.LabelText = SCS900Strings.Lbl_HorizontalTolerance;

				m_horizontalToleranceControl.ValueText = StakeoutSettingArgs.HorizontalTolerance.ValueWithUnit;

				// Stored values above MeasuredPoint are reset to StandardType before the value is
				// used as the combo index below. This keeps SelectedIndex within the three items
				// added.
				if (StakeoutSettingArgs.StakePlacement.IntValue > (int)StakeoutSettingArgs.StakeMarkingTypes.MeasuredPoint)
				{
					SetParamValue(StakeoutSettingArgs.StakePlacement, NLSmartString.From((int)StakeoutSettingArgs.StakeMarkingTypes.StandardType));
				}

				m_stakeMarkingMethodControl = UIFactory.CreateComboBoxControl();
				m_stakeMarkingMethodControl.LabelText = SCS900Strings.Lbl_ElevationRefMethod;

				// Items are added in enum order because the combo index and StakePlacement are
				// used interchangeably. Here SelectedIndex is read from StakePlacement, and
				// OnValidateData stores SelectedIndex back into it. A stored OnTop therefore
				// selects the second item.
				m_stakeMarkingMethodControl.AddItem(GetStakeMarkingNLString(StakeoutSettingArgs.StakeMarkingTypes.StandardType));
				m_stakeMarkingMethodControl.AddItem(GetStakeMarkingNLString(StakeoutSettingArgs.StakeMarkingTypes.OnTop));
				m_stakeMarkingMethodControl.AddItem(GetStakeMarkingNLString(StakeoutSettingArgs.StakeMarkingTypes.MeasuredPoint));

				m_stakeMarkingMethodControl.SelectedIndex = StakeoutSettingArgs.StakePlacement.IntValue;
				m_stakeMarkingMethodControl.WidthType = UIControlWidthType.SameAsObjectControl;

				// The preview button sits on the marking method combo and opens the diagram for
				// whichever method is currently selected.
				m_showStakeMarkingDiagramButton = UIFactory.CreateBitmapButtonControl(Brimeto.SCS900.UI.UIBitmapButton.PreviewPicture, false);
				m_showStakeMarkingDiagramButton.Click += new EventHandler(ShowStakeMarkingDiagram_Click);
				m_stakeMarkingMethodControl.AddBitmapButton(m_showStakeMarkingDiagramButton);

				panel.AddControl(m_stakeMarkingMethodControl);

				m_workingStakeLengthControl = UIFactory.CreateEditableTextControl(true);
				m_workingStakeLengthControl.LabelText = SCS900Strings.Lbl_WorkingStakeLength;

				m_workingStakeLengthControl.ValueText = StakeoutSettingArgs.WorkingStakeLength.ValueWithUnit;

				// A second preview button on the working stake length field opens the stake
				// marking parameters workflow.
				m_showStakeMarkingParametersButton = UIFactory.CreateBitmapButtonControl(Brimeto.SCS900.UI.UIBitmapButton.PreviewPicture, false);
				m_showStakeMarkingParametersButton.Click += new EventHandler(ShowStakeMarkingParameters_Click);
				m_workingStakeLengthControl.AddBitmapButton(m_showStakeMarkingParametersButton);

				panel.AddControl(m_workingStakeLengthControl);

				m_cutFillIntervalControl = UIFactory.CreateEditableTextControl(true);
				m_cutFillIntervalControl.LabelText = SCS900Strings.Lbl_CutFillIInterval;

				m_cutFillIntervalControl.ValueText = StakeoutSettingArgs.CutFillInterval.ValueWithUnit;
				panel.AddControl(m_cutFillIntervalControl);

				m_minBottomOfStakeSpacingControl = UIFactory.CreateEditableTextControl(true);
				m_minBottomOfStakeSpacingControl.LabelText = SCS900Strings.Lbl_MinBottomOfStakeSpacing;

				m_minBottomOfStakeSpacingControl.ValueText = StakeoutSettingArgs.BottomOfStake.ValueWithUnit;
				panel.AddControl(m_minBottomOfStakeSpacingControl);

				m_minTopOfStakeSpacingControl = UIFactory.CreateEditableTextControl(true);
				m_minTopOfStakeSpacingControl.LabelText = SCS900Strings.Lbl_MinTopOfStakeSpacing;

				m_minTopOfStakeSpacingControl.ValueText = StakeoutSettingArgs.TopOfStake.ValueWithUnit;
				panel.AddControl(m_minTopOfStakeSpacingControl);

				// Keyboard shortcut: only T pressed with Control launches the input measure result
				// view. Other keys are ignored.
				panel.KeyUp += delegate(object sender, System.Windows.Forms.KeyEventArgs e)
				{
					if (e.Control == true)
					{
						if (e.KeyCode == System.Windows.Forms.Keys.T)
						{
							IWorkflow stInputViewWF = WorkflowManager.Instance.CreateWorkflow(
								WORKFLOW_TYPE.WF_INPUT_MEASURE_RESULT_VIEW);
							ExecuteWorkflow(stInputViewWF);
						}
					}
				};

				return true;
			}

			protected void OpenParametersWorkflow()
			{
				IWorkflow parametersWorkflow = WorkflowManager.Instance.CreateWorkflow(
					WORKFLOW_TYPE.WF_SETTING_STAKE_MARKING_PARAMETERS);
				// The cast requires the workflow created for WF_SETTING_STAKE_MARKING_PARAMETERS
				// to carry ShowDiagramWorkflowArgs. A different args type would throw
				// InvalidCastException here.
				ShowDiagramWorkflowArgs settingDiagram =
					(ShowDiagramWorkflowArgs)parametersWorkflow.Args;
				settingDiagram.WorkflowTitle = SCS900Strings.Workflow_StakeMarkingParameters;
				settingDiagram.WorkflowBitmap = SCS900Bitmaps.stakemarking_parameters;
				ExecuteWorkflow(parametersWorkflow);
			}

			protected void OpenDiagramWorkflow()
			{
				IWorkflow diagramWorkflow = null;;

				// The combo's current selection, which is not yet saved to StakePlacement, is put
				// into the shared args before the diagram workflow is created and run.
				SetIntParamValue(StakeoutSettingArgs.ShowStakeMarkingDiagramIndex, m_stakeMarkingMethodControl.SelectedIndex);
				diagramWorkflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WF_SHOW_STAKE_MARKING_DIAGRAM);
				
				ExecuteWorkflow(diagramWorkflow);
			}

			protected override bool OnValidateData(out NLSmartString errorMsg)
			{
				errorMsg = null;
				// An empty horizontal tolerance fails validation with a generic error message
				// before any setting is written back.
				if (m_horizontalToleranceControl.ValueText.IsEmpty())
				{
					errorMsg = SCS900Strings.Err_NotAValidValue;
					return false;
				}

				IDoubleFormatter tFormatter;
				// The unit-convertible formatter turns text with units into doubles, using a
				// positive non-zero distance validator. Only working stake length and cut/fill
				// interval are parsed this way. Both are converted before any parameter is set.
				tFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.UnitConvertible,
							new PositiveNonZeroDistanceValidator());

				double workingStakeLength = tFormatter.FromString(m_workingStakeLengthControl.ValueText.ToString());
				double cutFillInterval = tFormatter.FromString(m_cutFillIntervalControl.ValueText.ToString());

				// The tolerance and both spacings are stored as their text, the lengths as doubles
				// and the placement as the combo index.
				SetParamValue(StakeoutSettingArgs.HorizontalTolerance, m_horizontalToleranceControl.ValueText);
				SetIntParamValue(StakeoutSettingArgs.StakePlacement, m_stakeMarkingMethodControl.SelectedIndex);
				SetDoubleParamValue(StakeoutSettingArgs.WorkingStakeLength, workingStakeLength);
				SetDoubleParamValue(StakeoutSettingArgs.CutFillInterval, cutFillInterval);
				SetParamValue(StakeoutSettingArgs.BottomOfStake, m_minBottomOfStakeSpacingControl.ValueText);
				SetParamValue(StakeoutSettingArgs.TopOfStake, m_minTopOfStakeSpacingControl.ValueText);

				// The log section lists the five text fields with their labels and values. The
				// marking method selection is not among them.
				IGCTaskSection section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Log_StakeoutSettings, LoggerFlags.CreateMainSection);
				section.AddText(m_horizontalToleranceControl.LabelText, m_horizontalToleranceControl.ValueText);
				section.AddText(m_workingStakeLengthControl.LabelText,m_workingStakeLengthControl.ValueText);
				section.AddText(m_cutFillIntervalControl.LabelText, m_cutFillIntervalControl.ValueText);
				section.AddText(m_minBottomOfStakeSpacingControl.LabelText, m_minBottomOfStakeSpacingControl.ValueText);
				section.AddText(m_minTopOfStakeSpacingControl.LabelText, m_minTopOfStakeSpacingControl.ValueText);
				section.Save();
				return true;
			}

			/// <summary>
			/// Click handlers only forward to the workflow openers, so the buttons and any other
			/// callers share the same behaviour.
			/// </summary>
			private void ShowStakeMarkingDiagram_Click(object sender, EventArgs e)
			{
				OpenDiagramWorkflow();
			}

			private void ShowStakeMarkingParameters_Click(object sender, EventArgs e)
			{
				OpenParametersWorkflow();
			}
		}
	}
}

/*
 * Edits the general stake-out surface offset with a single panel bound to
 * StakeoutSettingArgs.SurfaceOffset and SurfaceOffsetType. The panel shows the offset's magnitude
 * as text and its sign as an Above/Below choice. Validation joins them back together, stores the
 * value and type, and writes the task-log section in the same step, which leaves OnAction with
 * nothing to do.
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
	public class SurfaceOffsetSettings : DataPanelBasedWorkflow
	{
		public override NLSmartString WorkflowName => SCS900Strings.Title_SurfaceOffset;

		/// <summary>
		/// One task instance serves as both the initial and the final task, so the workflow is just
		/// this panel.
		/// </summary>
		public SurfaceOffsetSettings(IWorkflowArgs args) : base(args)
		{
			SurfaceOffsetPanelTask observeTask = new SurfaceOffsetPanelTask(base.Args);
			base.AddInitialTask(observeTask);
			base.SetFinalTask(observeTask);
		}

		internal class SurfaceOffsetPanelTask : WorkflowPanelTask
		{
			private IGCEditableTextControl offsetControl;

			private IGCComboBoxControl offsetTypeCombo;

			private IGCComboBoxControl posRelToDesignCombo;

			public override NLSmartString TaskName => SCS900Strings.Title_SurfaceOffset;

			public SurfaceOffsetPanelTask(IWorkflowArgs args)
				: base(args)
			{
			}

			protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
			{
				offsetControl = UIFactory.CreateEditableTextControl(true);
				offsetControl.LabelText = SCS900Strings.Lbl_SurfaceOffset;
				offsetControl.ValueWidthType = UIControlWidthType.CustomWidth;
				offsetControl.RefreshDisplay();
				offsetTypeCombo = UIFactory.CreateComboBoxControl();
				offsetTypeCombo.LabelText = SCS900Strings.Lbl_SurfaceOffsetType;
				offsetTypeCombo.WidthType = UIControlWidthType.CustomWidth;
				// Every offset type is added, and the one whose Value, cast to int, matches the
				// stored SurfaceOffsetType is preselected; with several matches the last one wins.
				SurfaceOffsetTextType[] surfaceOffsetTypes = SurfaceOffsetTextType.SurfaceOffsetTypes;
				foreach (SurfaceOffsetTextType surfaceOffsetTextType in surfaceOffsetTypes)
				{
					offsetTypeCombo.AddItem(surfaceOffsetTextType);
					if (StakeoutSettingArgs.SurfaceOffsetType.IntValue == (int)surfaceOffsetTextType.Value)
					{
						offsetTypeCombo.SelectedItem = surfaceOffsetTextType;
					}
				}
				posRelToDesignCombo = UIFactory.CreateComboBoxControl();
				posRelToDesignCombo.LabelText = SCS900Strings.ApplySurfaceOffset;
				posRelToDesignCombo.WidthType = UIControlWidthType.CustomWidth;
				// Above is index 0 and Below is index 1, the order OnValidateData relies on when
				// choosing the sign.
				posRelToDesignCombo.AddItem(SCS900Strings.Value_Above);
				posRelToDesignCombo.AddItem(SCS900Strings.Value_Below);
				panel.AddControl(offsetControl);
				panel.AddControl(offsetTypeCombo);
				panel.AddControl(posRelToDesignCombo);
				// A negative stored offset selects Below, while zero or a positive value selects
				// Above; the text field always receives the absolute value.
				if (StakeoutSettingArgs.SurfaceOffset.DoubleValue < 0.0)
				{
					posRelToDesignCombo.SelectedIndex = 1;
				}
				else
				{
					posRelToDesignCombo.SelectedIndex = 0;
				}
				offsetControl.ValueText = StakeoutSettingArgs.SurfaceOffset.AbsoluteValueWithUnit;
				return true;
			}

			protected override bool OnValidateData(out NLSmartString errorMsg)
			{
				errorMsg = null;
				// A parse result equal to NLConstants.MissingDoubleValue skips the sign step and
				// is stored unchanged.
				double num2 = MeasurementSettingBaseArgs.m_dbleFormatter.FromString(offsetControl.ValueText.ToString());
				if (num2 != NLConstants.MissingDoubleValue)
				{
					// Any index other than 0 negates the value, so 1.5 with Below is stored as
					// -1.5.
					int selectedIndex = posRelToDesignCombo.SelectedIndex;
					if (selectedIndex != 0)
					{
						num2 *= -1.0;
					}
				}
				SetDoubleParamValue(StakeoutSettingArgs.SurfaceOffset, num2);
				SetIntParamValue(StakeoutSettingArgs.SurfaceOffsetType, (int)(offsetTypeCombo.SelectedItem as SurfaceOffsetTextType).Value);
				// Logging happens here instead of in OnAction, so each call of OnValidateData
				// writes a new section with the stored signed offset and the chosen type.
				IGCTaskSection iGCTaskSection = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Title_SurfaceOffset);
				iGCTaskSection.AddText(offsetControl.LabelText, StakeoutSettingArgs.SurfaceOffset.ValueWithUnit);
				iGCTaskSection.AddText(offsetTypeCombo.LabelText, offsetTypeCombo.SelectedItem.ToSmartString());
				iGCTaskSection.Save();
				return true;
			}

			/// <summary>
			/// Returns true without doing any work, because storing and logging already happen
			/// during validation.
			/// </summary>
			protected override bool OnAction()
			{
				return true;
			}
		}
	}
}

/*
 * Builds and runs a panel that saves a point: it shows the point name, code, type, an
 * offset-or-elevation choice with its value, and a show-every-time flag, each preset from the
 * last-used values kept in SaveObjectWorkflowArgs. OnValidateData reads the controls that
 * OnCreatePanel built. It rejects a name that is already taken or invalid, and otherwise writes
 * the panel values back into those shared params. OnAction hands the stored point and line-point
 * names to AddPointToDBWorkflow, keeps any names it changed, and, when an issue is attached,
 * uploads a check report with retry prompts.
 */
using Brimeto.SCS900.Driver.GPS;
using Brimeto.SCS900.Framework.Commands;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.System;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Workflow.UI;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Resources;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// SavePoint panel level task
	/// </summary>
	public class SavePointTaskTask : WorkflowPanelTask
	{
		#region override TaskName

		/// <summary>
		/// Gets task name.
		/// </summary>
		public override NLSmartString TaskName
		{
			get
			{
				return SCS900Strings.Task_SavePoint;
			}
		}

		#endregion

		#region Members

		/// <summary>
		/// Key into Args for a PointNameTypes value, which decides whether names follow the
		/// manually entered sequence or the line-point sequence.
		/// </summary>
		private const string PointNameParamName = WorkflowArgsNames.PointNameTypeParamName;

		private IGCComboBoxControl m_saveOffsetElevOptions;
		private IGCComboBoxControl m_pointTypeControl;
		private IGCEditableTextControl m_pointCodeControl;
		private IGCEditableTextControl m_nameControl;
		private IGCEditableTextControl m_valueTextControl;
		private IGCComboBoxControl m_showEveryTimeCombo;

		/// <summary>
		/// Supplied by the caller and used only in OnAction to do the actual database insert.
		/// </summary>
		private AddPointToDBWorkflow m_addPointToDBWorkflow;
		#endregion
		#region Ctor

		/// <summary>
		/// SaveObject panel level task
		/// </summary>
		public SavePointTaskTask(IWorkflowArgs args, AddPointToDBWorkflow addPointToDBWorkflow)
			: base(args)
		{
			m_addPointToDBWorkflow = addPointToDBWorkflow;
		}

		#endregion

		#region Create panel UI

		protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
		{
			Notelib.NLSmartString pointname;
			// A manually entered name continues from LastPointName, and any other type continues
			// from LastLinePointName. The suggested name is the next free name after that last
			// one.
			if ((PointNameTypes)Args.GetData(PointNameParamName) == PointNameTypes.PointManuallyEntered)
				pointname = Notelib.NLSmartString.FromFixedText(SCS900ShapeObjectDB.Instance.GetNextAvailablePointName(WorkflowArgs.SaveObjectWorkflowArgs.LastPointName.StringValue));
			else
				pointname = Notelib.NLSmartString.FromFixedText(SCS900ShapeObjectDB.Instance.GetNextAvailablePointName(WorkflowArgs.SaveObjectWorkflowArgs.LastLinePointName.StringValue));

			m_nameControl = UIFactory.CreatePointNameEditControl();
			m_nameControl.ValueText = pointname;
			m_nameControl.ValueWidthType = UIControlWidthType.MEDIUM;
			m_nameControl.LabelText = SCS900Strings.Lbl_PointName;
			m_nameControl.RefreshDisplay();
			panel.AddControl(m_nameControl);

			m_pointCodeControl = UIFactory.CreatePointCodeEditControl();
			m_pointCodeControl.LabelText = SCS900Strings.Lbl_PointCode;
			m_pointCodeControl.ValueText = WorkflowArgs.SaveObjectWorkflowArgs.LastPointCode.Value;
			m_pointCodeControl.ValueWidthType = UIControlWidthType.MEDIUM;
			m_pointCodeControl.RefreshDisplay();
			panel.AddControl(m_pointCodeControl);

			m_pointTypeControl = UIFactory.CreateComboBoxControl();
			m_pointTypeControl.LabelText = SCS900Strings.Lbl_PointType;
			m_pointTypeControl.WidthType = UIControlWidthType.MEDIUM;
			// Each point type is added in array order, and the item whose Value equals a valid
			// LastPointType is selected. If LastPointType is invalid or nothing matches, this loop
			// selects no item.
			for (int i = 0; i < WorkflowArgs.SaveObjectWorkflowArgs.m_pointTypes.Length; ++i)
			{
				m_pointTypeControl.AddItem(WorkflowArgs.SaveObjectWorkflowArgs.m_pointTypes[i]);
				if ((WorkflowArgs.SaveObjectWorkflowArgs.LastPointType.IsValid)
					&& (WorkflowArgs.SaveObjectWorkflowArgs.LastPointType.IntValue == (int)WorkflowArgs.SaveObjectWorkflowArgs.m_pointTypes[i].Value))
					m_pointTypeControl.SelectedItem = WorkflowArgs.SaveObjectWorkflowArgs.m_pointTypes[i];
			}
			panel.AddControl(m_pointTypeControl);

            m_saveOffsetElevOptions = UIFactory.CreateComboBoxControl();
            m_saveOffsetElevOptions.AddItem(SCS900Strings.Lbl_VOffset);
            m_saveOffsetElevOptions.AddItem(SCS900Strings.Lbl_Elevation);
            // The stored option is used directly as an index: 0 is vertical offset and 1 is
            // elevation, following the AddItem order above.
            m_saveOffsetElevOptions.SelectedIndex = WorkflowArgs.SaveObjectWorkflowArgs.LastPointOffsetOption.IntValue;
            m_saveOffsetElevOptions.WidthType = UIControlWidthType.NOLIMIT;

            IGCCompoundControl compoundControl = UIFactory.CreateCompoundControl();
            IGCStaticTextControl staticTextControl = UIFactory.CreateStaticTextControl();
            staticTextControl.StaticTextLabel = SCS900Strings.Item_ElevationOptions;
            compoundControl.AddLeftControl(staticTextControl);

            m_valueTextControl = UIFactory.CreateEditableTextControl(true);
            m_valueTextControl.ValueText = WorkflowArgs.SaveObjectWorkflowArgs.LastPointOffset.ValueWithUnit;
            m_valueTextControl.ValueWidthType = UIControlWidthType.SMALL;
            // The option combo goes to the right side before the value field, so the two appear in
            // that order after the static label.
            compoundControl.AddRightControl(m_saveOffsetElevOptions);
            compoundControl.AddRightControl(m_valueTextControl);
            panel.AddControl(compoundControl);

            m_showEveryTimeCombo = UIFactory.CreateComboBoxControl();
            m_showEveryTimeCombo.LabelText = SCS900Strings.Lbl_ShowEveryTime;
            m_showEveryTimeCombo.AddItem(new YesNoNameFormatter(true));
            m_showEveryTimeCombo.AddItem(new YesNoNameFormatter(false));
            // Yes is added first at index 0, so true maps to 0 and false to 1.
            m_showEveryTimeCombo.SelectedIndex = WorkflowArgs.SaveObjectWorkflowArgs.ShowEveryTimePoint.BoolValue ? 0 : 1;
            m_showEveryTimeCombo.WidthType = UIControlWidthType.MEDIUM;
            panel.AddControl(m_showEveryTimeCombo);
            
            return true;
		}

		#endregion

		#region On validate data
		protected override bool OnValidateData(out Notelib.NLSmartString errorMsg)
		{
			errorMsg = Notelib.NLSmartString.Empty;

			Notelib.NLSmartString pointname = m_nameControl.ValueText;
			// A non-null result means the typed name is already used by a point in the database.
			var p = SCS900ShapeObjectDB.Instance.GetPointByName(pointname.ToString());
			if (p != null)
			{
				// On a duplicate, the next free name is both stored and put into the field. A
				// second submit without edits then passes this check, and the error message names
				// the suggestion.
				Notelib.NLSmartString nextAvailablePointName = Notelib.NLSmartString.FromFixedText(SCS900ShapeObjectDB.Instance.GetNextAvailablePointName(pointname.ToString()));
				SetParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastPointName, nextAvailablePointName);
				m_nameControl.ValueText = nextAvailablePointName;
				errorMsg = SCS900Strings.Err_PtNameExistsNextIsFormat(nextAvailablePointName);
				return false;
			}
			else if (!SCS900ShapeObjectDB.Instance.IsValidPointName(pointname.ToString(), true))
			{
				errorMsg = SCS900ShapeObjectDB.Instance.InvalidNameMsg(SCS900Strings.Substring_Point);
				return false;
			}
			PointNameTypes pointNameType = (PointNameTypes)Args.GetData(PointNameParamName);
			// Only manually entered names are stored here. The line-point sequence is updated
			// after the insert, in OnAction.
			if (pointNameType == PointNameTypes.PointManuallyEntered)
				SetParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastPointName, pointname);

			bool showEveryTime = false;
			// The selection is read by comparing the selected item's display text with the Yes
			// string.
			if (m_showEveryTimeCombo.SelectedItem.ToSmartString() == SCS900Strings.Value_Yes)
				showEveryTime = true;
			SetBoolParamValue(WorkflowArgs.SaveObjectWorkflowArgs.ShowEveryTimePoint, showEveryTime);

			if (null != m_valueTextControl)
			{
				SetParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastPointOffset, m_valueTextControl.ValueText);
            }

            if (null != m_saveOffsetElevOptions)
            {
                SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastPointOffsetOption, m_saveOffsetElevOptions.SelectedIndex);
            }

			// The type is stored as the integer of PointType.Value, which is the same form
			// OnCreatePanel compares against to reselect it.
			SetIntParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastPointType, (int)(m_pointTypeControl.SelectedItem as WorkflowArgs.PointType).Value);
			SetParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastPointCode, m_pointCodeControl.ValueText);

			return true;
		}

		#endregion
		#region OnAction for all possible scenarios
		protected override bool OnAction()
		{
			string pointname = WorkflowArgs.SaveObjectWorkflowArgs.LastPointName.StringValue;
			string linepointname = WorkflowArgs.SaveObjectWorkflowArgs.LastLinePointName.StringValue;
			
			// AddPointToDB may change either name through ref. If it returns false, the action
			// stops before any stored name is updated.
			if (!m_addPointToDBWorkflow.AddPointToDB(ref pointname, ref linepointname))
				return false;

			// When the insert used a different name, it is kept as the new LastPointName. The name
			// field is refreshed only when the name type carries the manual flag, because in that
			// case the field shows that sequence.
			if (pointname != WorkflowArgs.SaveObjectWorkflowArgs.LastPointName.StringValue)
			{
				StringParam lastPointName = WorkflowArgs.SaveObjectWorkflowArgs.LastPointName;
				Notelib.NLFixedTextSmartString stringSetParams = Notelib.NLSmartString.FromFixedText(pointname);

				if (((PointNameTypes)Args.GetData(PointNameParamName)).HasFlag(PointNameTypes.PointManuallyEntered))
				{
					m_nameControl.ValueText = stringSetParams;
				}

				SetParamValue(lastPointName, stringSetParams);
			}

			// The line-point sequence is kept only when the insert moved it on.
			if (linepointname != WorkflowArgs.SaveObjectWorkflowArgs.LastLinePointName.StringValue)
				SetParamValue(WorkflowArgs.SaveObjectWorkflowArgs.LastLinePointName, Notelib.NLSmartString.FromFixedText(linepointname));

			// The report upload runs only when an issue object was passed in through Args.
			if(Args.GetData(WorkflowArgsNames.IssueParamName) != null)
			{
				var cmd = new SendCheckReportIssueToServerCommand(this);
				// The command is rerun until it succeeds or the user answers anything other than
				// Yes. A cancel and a failure each bring up a retry prompt.
				while(true)
				{
					RunCommandUntilFinish(cmd);
					if(cmd.IsCancelled)
					{
						MessageBoxResultType result =  ShowYesNoMessage(
							Notelib.NLSmartString.FromFixedText("Upload cancelled.\n".ToString() + SCS900Strings.Msg_IssueReportUploadCancelled,
							SCS900Strings.Query_Retry));
						if(result != MessageBoxResultType.Yes)
							break;
						continue;
					}
					if(!cmd.IsSuccess)
					{
						Notelib.NLSmartString formatString;
						// A non-empty error text from the command is put into the message.
						// Otherwise a generic failure text is shown.
						if(!cmd.LastErrorMsg.IsEmpty())
							formatString = Notelib.NLSmartString.FromFixedText(
								"Upload failed.\n".ToString() + SCS900Strings.Err_IssueUploadFailedFormat(cmd.LastErrorMsg),
								SCS900Strings.Query_Retry);
						else
							formatString = Notelib.NLSmartString.FromFixedText(
							"Upload failed.\n".ToString() + SCS900Strings.Err_IssueUploadFailed_NoAddtMsg,
							SCS900Strings.Query_Retry);
						MessageBoxResultType result =  ShowYesNoMessage(formatString);
						if(result != MessageBoxResultType.Yes)
							break;
					}
					else
						break;
				}
			}			

			// The action reports success once the point is saved, even when the upload was
			// abandoned.
			return true;
		}
		#endregion
	}
}

/*
 * Runs a workflow panel where the user picks a coordinate system group and zone, an optional
 * datum, and a geoid model, using lists supplied by the projection engine, and then applies that
 * choice asynchronously. OnCreatePanel builds the combo boxes and fills them from the saved
 * CoordinateSystemArgs values. The selection-change handlers reload zones, show or hide the datum
 * list, and reload geoids. OnValidateData copies the current selections back into
 * CoordinateSystemArgs, and OnAction marks the selection as made. The nested ProjectionCommand,
 * set as the post command, reads those saved args to select the zone in the engine and, unless
 * running automatically, to write a .dc calibration file.
 */
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;

using Brimeto.Notelib;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Common;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Utilities;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	internal class CoordinateSystemTask : WorkflowPanelTask
	{
		IGCComboBoxControl groupComboBox;
		IGCComboBoxControl zoneComboBox;
		IGCComboBoxControl datumComboBox;
		IGCComboBoxControl geoidComboBox;
		IGCExpandablePanel expandablePanel;
		/// <summary>
		/// Guards OnDestroyPanel so handlers are detached only after OnCreatePanel has attached
		/// them.
		/// </summary>
		bool isPanelCreated;
		/// <summary>
		/// True while datumComboBox is on the panel; OnValidateData reads the datum box only then,
		/// and UpdateDatumControl uses it to avoid adding the box twice.
		/// </summary>
		bool isDatumShown;
		List<string> groupNames = new List<string>();
		List<string> zoneNames = new List<string>();
		List<string> datumNames = new List<string>();
		List<string> geoidNames = new List<string>();
		/// <summary>
		/// geoidNames and geoidFiles are parallel lists filled together by GetAllGgfFiles; because
		/// geoid combo index 0 is the no-geoid item, combo index k maps to list element k-1.
		/// </summary>
		List<string> geoidFiles = new List<string>();

		public CoordinateSystemTask(IWorkflowArgs args)
			: base(args)
		{
			// The post command runs after the task and relies on the values OnValidateData has
			// stored in CoordinateSystemArgs.
			SetPostCommand(new ProjectionCommand(this));
		}

		public override NLSmartString TaskName
		{
			get
			{
				// The summary text appears only when both group and zone are valid; the geoid name
				// may still be empty.
				if (WorkflowArgs.CoordinateSystemArgs.LastGroupName.IsValid && WorkflowArgs.CoordinateSystemArgs.LastZoneName.IsValid)
				{
					return SCS900Strings.Task_CoordSystems_DataFormat(WorkflowArgs.CoordinateSystemArgs.LastGroupName.Value, WorkflowArgs.CoordinateSystemArgs.LastZoneName.Value, WorkflowArgs.CoordinateSystemArgs.LastGeoidName.Value);
				}
				return SCS900Strings.Task_SelectXFormat(SCS900Strings.Task_CoordinateSystem);
			}
		}

		protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
		{
			expandablePanel = panel;
			groupComboBox = UIFactory.CreateComboBoxControl();
			groupComboBox.LabelText = SCS900Strings.Lbl_CoordSysGroup;
			groupComboBox.WidthType = UIControlWidthType.OneColumn;
			panel.AddControl(groupComboBox);
			zoneComboBox = UIFactory.CreateComboBoxControl();
			zoneComboBox.LabelText = SCS900Strings.Lbl_CoordSysZone;
			zoneComboBox.WidthType = UIControlWidthType.OneColumn;
			panel.AddControl(zoneComboBox);
			datumComboBox = UIFactory.CreateComboBoxControl();
			datumComboBox.LabelText = SCS900Strings.Lbl_Datum;
			datumComboBox.WidthType = UIControlWidthType.OneColumn;
			// The datum box is created but not added to the panel; UpdateDatumControl inserts it
			// only for zones the engine reports as lacking a datum.
			isDatumShown = false;
			geoidComboBox = UIFactory.CreateComboBoxControl();
			geoidComboBox.LabelText = SCS900Strings.Lbl_CoordSysGeoid;
			geoidComboBox.WidthType = UIControlWidthType.OneColumn;
			panel.AddControl(geoidComboBox);
			groupComboBox.OnSelectedItemChanged += new EventHandler(OnGroupSelected);
			zoneComboBox.OnSelectedItemChanged += new EventHandler(OnZoneSelected);
			InitializeSelection();
			isPanelCreated = true;
			return true;
		}

		private void InitializeSelection()
		{
			FillSelectionLists();
		}

		private void FillSelectionLists()
		{
			int i;
			bool flag;
			IProjectionEngine projectionEngine = SCS900ShapeObjectDB.Instance.GetProjectionEngine();
			// The geodata directory is set on the engine before any group, zone or geoid lookup.
			projectionEngine.SetGeoDataDirectory();
			IProjectionEngine projectionEngine2 = SCS900ShapeObjectDB.Instance.GetProjectionEngine();
			projectionEngine2.GetZoneGroupNames(groupNames);
			if (groupNames.Count > 0)
			{
				for (i = 0; i < groupNames.Count; i++)
				{
					groupComboBox.AddItem(NLSmartString.FromFixedText(groupNames[i]));
				}
				// Restores the saved group when it is valid and non-empty; otherwise the first
				// group is selected.
				if (WorkflowArgs.CoordinateSystemArgs.LastGroupName.IsValid && !WorkflowArgs.CoordinateSystemArgs.LastGroupName.Value.IsEmpty())
				{
					groupComboBox.SelectedItem = WorkflowArgs.CoordinateSystemArgs.LastGroupName.Value;
				}
				else
				{
					groupComboBox.SelectedIndex = 0;
				}
			}
			if (groupNames.Count > 0)
			{
				string groupName;
				// Here only IsValid is checked, so a valid but empty saved group name is passed to
				// GetZoneNames as it stands.
				if (WorkflowArgs.CoordinateSystemArgs.LastGroupName.IsValid)
				{
					groupName = WorkflowArgs.CoordinateSystemArgs.LastGroupName.StringValue;
				}
				else
				{
					groupName = groupNames[0];
				}
				IProjectionEngine projectionEngine3 = SCS900ShapeObjectDB.Instance.GetProjectionEngine();
				projectionEngine3.GetZoneNames(groupName, zoneNames);
				for (i = 0; i < zoneNames.Count; i++)
				{
					zoneComboBox.AddItem(NLSmartString.FromFixedText(zoneNames[i]));
				}
				if (WorkflowArgs.CoordinateSystemArgs.LastZoneName.IsValid)
				{
					zoneComboBox.SelectedItem = WorkflowArgs.CoordinateSystemArgs.LastZoneName.Value;
				}
				else
				{
					zoneComboBox.SelectedItem = NLSmartString.FromFixedText(zoneNames[0]);
				}
			}
			// Runs once both group and zone have selections, so the datum box can be shown for the
			// restored zone.
			UpdateDatumControl();
			flag = false;
			// The no-geoid item is added first, so geoid file j sits at combo index j+1.
			SCS900ShapeObjectDB.Instance.GetProjectionEngine().GetAllGgfFiles(geoidNames, geoidFiles);
			geoidComboBox.AddItem(SCS900Strings.Item_NoGeoidModel);
			for (int j = 0; j < geoidFiles.Count; j++)
			{
				geoidComboBox.AddItem(new SmartTextItem
				{
					Title = geoidNames[j],
					Text = geoidFiles[j]
				});
				// Compares file names case-insensitively in the current culture; if several match,
				// the last one stays selected. For example, with files [a, b] and saved file b,
				// index 2 is selected.
				if (!WorkflowArgs.CoordinateSystemArgs.LastGeoidFileName.Value.IsEmpty() && StringComparer.CurrentCultureIgnoreCase.Compare(geoidFiles[j], WorkflowArgs.CoordinateSystemArgs.LastGeoidFileName.Value.ToString()) == 0)
				{
					flag = true;
					geoidComboBox.SelectedIndex = j + 1;
				}
			}
			if (!flag)
			{
				geoidComboBox.SelectedIndex = 0;
			}
		}

		protected override bool OnValidateData(out NLSmartString errorMsg)
		{
			errorMsg = null;
			string groupName = groupComboBox.SelectedItem.ToString();
			string zoneName = zoneComboBox.SelectedItem.ToString();
			// Special case for one group and zone pair identified by fixed texts: the datum
			// argument stores the path of a parameter file from the geodata directory instead of a
			// datum name.
			if (groupName.IndexOf(StringXorCodec.ApplyXor("", 62500)) >= 0 && string.Compare(zoneName, StringXorCodec.ApplyXor("", 63585), false, CultureInfo.CurrentCulture) == 0)
			{
				IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.SCS700);
				string exePath = workflow.Args.GetData("SCS900_EXEPATH") as string;
				Path.Combine(exePath, WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue);
				// Takes the first file, in Directory.GetFiles order, whose lower-cased name ends
				// with a fixed suffix.
				string[] files = Directory.GetFiles(SCS900ProjectionEngine.GeoDataDirectory);
				string parameterFile = string.Empty;
				foreach (string file in files)
				{
					if (file.ToLower().EndsWith(StringXorCodec.ApplyXor("", 58869)))
					{
						parameterFile = file;
						break;
					}
				}
				// Without that file, validation fails with Err_MissingSnakeGridParameterFile and
				// no argument is written.
				if (string.IsNullOrEmpty(parameterFile))
				{
					errorMsg = SCS900Strings.Err_MissingSnakeGridParameterFile;
					return false;
				}
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastGroupName, groupComboBox.SelectedItem.ToSmartString());
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastZoneName, zoneComboBox.SelectedItem.ToSmartString());
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastDatumName, (NLSmartString)NLSmartString.FromFixedText(parameterFile));
			}
			else
			{
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastGroupName, groupComboBox.SelectedItem.ToSmartString());
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastZoneName, zoneComboBox.SelectedItem.ToSmartString());
				// The datum is saved only while the datum box is shown; otherwise it is cleared so
				// the engine receives an empty datum.
				if (isDatumShown)
				{
					base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastDatumName, datumComboBox.SelectedItem.ToSmartString());
				}
				else
				{
					base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastDatumName, (NLSmartString)NLSmartString.Empty);
				}
			}
			// Index 0 means no geoid model; otherwise the file comes from the selected item and
			// the name from geoidNames[index-1].
			if (geoidComboBox.SelectedIndex != 0)
			{
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastGeoidFileName, geoidComboBox.SelectedItem.ToSmartString());
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastGeoidName, (NLSmartString)NLSmartString.FromFixedText(geoidNames[geoidComboBox.SelectedIndex - 1]));
			}
			else
			{
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastGeoidFileName, (NLSmartString)NLSmartString.Empty);
				base.SetParamValue(WorkflowArgs.CoordinateSystemArgs.LastGeoidName, (NLSmartString)NLSmartString.Empty);
			}
			return true;
		}

		protected override bool OnAction()
		{
			// Sets the flag only after OnValidateData has stored the selections.
			base.SetParamBoolValue(WorkflowArgs.CoordinateSystemArgs.HasBeenSelected, true);
			return true;
		}

		protected override void OnDestroyPanel()
		{
			if (isPanelCreated)
			{
				groupComboBox.OnSelectedItemChanged -= new EventHandler(OnGroupSelected);
				zoneComboBox.OnSelectedItemChanged -= new EventHandler(OnZoneSelected);
			}
		}

		private void OnGroupSelected(object sender, EventArgs e)
		{
			// A group change reloads its zones and then opens the zone list so the user can pick a
			// zone next.
			string groupName = groupComboBox.SelectedItem.ToString();
			LoadZones(groupName);
			zoneComboBox.OpenComboBox();
		}

		private void LoadZones(string groupName)
		{
			// Both zoneNames and the zone box are emptied before refilling, so neither keeps zones
			// from the previous group.
			zoneNames.Clear();
			SCS900ShapeObjectDB.Instance.GetProjectionEngine().GetZoneNames(groupName, zoneNames);
			zoneComboBox.RemoveAll();
			for (int i = 0; i < zoneNames.Count; i++)
			{
				zoneComboBox.AddItem(NLSmartString.FromFixedText(zoneNames[i]));
			}
			// Selects the first zone, then recomputes datum visibility for the new group and zone
			// pair before redrawing.
			zoneComboBox.SelectedIndex = 0;
			UpdateDatumControl();
			base.RefreshPanelDisplay();
		}

		private void OnZoneSelected(object sender, EventArgs e)
		{
			// The datum state is updated before geoids are reloaded; the datum list opens next if
			// it is shown, otherwise the geoid list does.
			UpdateDatumControl();
			LoadGeoids();
			if (isDatumShown)
			{
				datumComboBox.OpenComboBox();
			}
			else
			{
				geoidComboBox.OpenComboBox();
			}
		}

		/// <summary>
		/// Attached in UpdateDatumControl when the datum box is shown, so picking a datum moves the
		/// user on to the geoid choice.
		/// </summary>
		private void OnDatumSelected(object sender, EventArgs e)
		{
			geoidComboBox.OpenComboBox();
		}

		/// <summary>
		/// Rebuilds the geoid box from the cached geoidNames and geoidFiles lists and preselects
		/// the geoid that the engine associates with the current zone.
		/// </summary>
		private void LoadGeoids()
		{
			geoidComboBox.RemoveAll();
			string groupName = groupComboBox.SelectedItem.ToString();
			string zoneName = zoneComboBox.SelectedItem.ToString();
			StringBuilder geoidName;
			SCS900ShapeObjectDB.Instance.GetProjectionEngine().GetSelectedZoneGeoidName(groupName, zoneName, out geoidName);
			bool found = false;
			geoidComboBox.AddItem(SCS900Strings.Item_NoGeoidModel);
			for (int i = 0; i < geoidFiles.Count; i++)
			{
				geoidComboBox.AddItem(new SmartTextItem
				{
					Title = geoidNames[i],
					Text = geoidFiles[i]
				});
				// Matches the engine's geoid name as a case-insensitive substring of either the
				// display name or the file name. The matched entry's display name is replaced by
				// the engine's name, so OnValidateData later saves that name.
				if (geoidName.Length > 0 && (geoidNames[i].IndexOf(geoidName.ToString(), StringComparison.InvariantCultureIgnoreCase) >= 0 || geoidFiles[i].IndexOf(geoidName.ToString(), StringComparison.InvariantCultureIgnoreCase) >= 0))
				{
					geoidComboBox.SelectedIndex = i + 1;
					found = true;
					geoidNames[i] = geoidName.ToString();
				}
			}
			// With no match, an error is shown only if the zone actually names a geoid, and the
			// selection falls back to no geoid model.
			if (!found)
			{
				if (geoidName.Length > 0)
				{
					base.ShowErrorMessage(SCS900Strings.Err_UnableToFindGeoidFileFormat((NLSmartString)NLSmartString.FromFixedText(geoidName.ToString())));
				}
				geoidComboBox.SelectedIndex = 0;
			}
			base.RefreshPanelDisplay();
		}

		/// <summary>
		/// Asks the engine to preselect the current group and zone with an empty datum and geoid; a
		/// failure reporting Err_Projection_CsdNoDatum means the zone needs a user-chosen datum.
		/// </summary>
		private void UpdateDatumControl()
		{
			if (groupComboBox.SelectedItem == null)
			{
				return;
			}
			if (zoneComboBox.SelectedItem == null)
			{
				return;
			}
			NLSmartString errMsgID;
			if (!SCS900ShapeObjectDB.Instance.GetProjectionEngine().PreSelectGroupAndZone(groupComboBox.SelectedItem.ToString(), zoneComboBox.SelectedItem.ToString(), "", "", out errMsgID))
			{
				// Other error IDs leave the panel unchanged, as does this error when the datum box
				// is already shown.
				if (errMsgID == SCS900Strings.Err_Projection_CsdNoDatum && !isDatumShown)
				{
					datumComboBox.RemoveAll();
					isDatumShown = true;
					List<string> zoneDatumNames = new List<string>();
					SCS900ShapeObjectDB.Instance.GetProjectionEngine().GetDatumNames(zoneDatumNames);
					for (int i = 0; i < zoneDatumNames.Count; i++)
					{
						datumComboBox.AddItem(NLSmartString.FromFixedText(zoneDatumNames[i]));
					}
					// Restores the saved datum if one exists; otherwise a fixed default datum name
					// is selected.
					if (WorkflowArgs.CoordinateSystemArgs.LastDatumName.StringValue != string.Empty)
					{
						datumComboBox.SelectedItem = WorkflowArgs.CoordinateSystemArgs.LastDatumName.Value;
					}
					else
					{
						datumComboBox.SelectedItem = NLSmartString.FromFixedText(StringXorCodec.ApplyXor("", 61030));
					}
					// The geoid box is removed and re-added so that the datum box appears above
					// it.
					expandablePanel.RemoveControl(geoidComboBox);
					expandablePanel.AddControl(datumComboBox);
					expandablePanel.AddControl(geoidComboBox);
					datumComboBox.OnSelectedItemChanged += new EventHandler(OnDatumSelected);
				}
			}
			else if (isDatumShown)
			{
				expandablePanel.RemoveControl(datumComboBox);
				isDatumShown = false;
			}
		}

		/// <summary>
		/// Applies the stored coordinate system selection in the engine after the task completes;
		/// the error text from OnExecute is kept for OnFinish to show.
		/// </summary>
		private class ProjectionCommand : AsynchronousCommand
		{
			private CoordinateSystemTask task;
			private NLSmartString errorMessage;

			public override bool IsCancelEnabled
			{
				get
				{
					// Cancelling is disabled once the projection is being applied.
					return false;
				}
			}

			public ProjectionCommand(CoordinateSystemTask task)
				: base(task)
			{
				this.task = task;
			}

			protected override bool OnStart()
			{
				return true;
			}

			protected override bool OnExecute()
			{
				NLSmartString errMsgID;
				// When the args hold SCS900_CS_AUTOMATIC as true, the stored values are only
				// preselected and no .dc file is written; a missing value counts as false.
				object automatic = base.Args.GetData("SCS900_CS_AUTOMATIC");
				bool isAutomatic = false;
				if (automatic != null)
				{
					isAutomatic = (bool)automatic;
				}
				if (isAutomatic)
				{
					if (!SCS900ShapeObjectDB.Instance.GetProjectionEngine().PreSelectGroupAndZone(WorkflowArgs.CoordinateSystemArgs.LastGroupName.StringValue, WorkflowArgs.CoordinateSystemArgs.LastZoneName.StringValue, WorkflowArgs.CoordinateSystemArgs.LastDatumName.StringValue, WorkflowArgs.CoordinateSystemArgs.LastGeoidName.StringValue, out errMsgID))
					{
						errorMessage = errMsgID;
						return false;
					}
					return true;
				}
				// A full selection with the saved group, zone, datum and geoid must succeed before
				// any calibration is written.
				if (!SCS900ShapeObjectDB.Instance.GetProjectionEngine().SelectGroupAndZone(WorkflowArgs.CoordinateSystemArgs.LastGroupName.StringValue, WorkflowArgs.CoordinateSystemArgs.LastZoneName.StringValue, WorkflowArgs.CoordinateSystemArgs.LastDatumName.StringValue, WorkflowArgs.CoordinateSystemArgs.LastGeoidName.StringValue, out errMsgID))
				{
					errorMessage = errMsgID;
					return false;
				}
				// The calibration file is named after the selected site and written under
				// SiteSettings.FilePath; for example, site Main gives Main.dc.
				string fileName = string.Concat(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.Value, ".dc");
				string filePath = Path.Combine(SiteSettings.Instance.FilePath, fileName);
				SCS900ShapeObjectDB.Instance.GetProjectionEngine().WriteCalibrationToDC(filePath);
				SCS900ShapeObjectDB.Instance.GetProjectionEngine().LogDcFileInfo();
				return true;
			}

			protected override bool OnFinish()
			{
				// Shows the error stored by OnExecute when the command did not succeed; OnFinish
				// itself always returns true.
				if (!IsSuccess)
				{
					base.ShowErrorMessage(errorMessage);
				}
				return true;
			}

			protected override bool OnCancel()
			{
				return true;
			}
		}
	}
}

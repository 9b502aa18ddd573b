using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;
using System;
using System.IO;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.Notelib.Debugging;
using Brimeto.SCS900;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Commands;

namespace Brimeto.SCS900.Data.DataManagement
{

	/// <summary>
	/// A GCForm which has a combo box and buttons.
	/// </summary>
	internal class OpenWorkOrderSiteStep : WorkflowStep
	{
		private int _newSiteItemIndex = -1;
		private int _downloadNewSiteItemIndex = -1;
		private int _currentSelectedIndex = -1;
		private IGCComboBoxControl _siteComboBox;

        /// <summary>
        /// Get default Task Name
        /// </summary>
        public override NLSmartString TaskName
        {
            get
            {
                return GetDefaultSettingTaskName(SCS900Strings.Lbl_SiteName, WorkflowArgs.OpenWOWorkflowArgs.SelectedSite);
            }
        }
        
		/// <summary>
		/// Constructor. 
		/// </summary>
		public OpenWorkOrderSiteStep(IWorkflowArgs args): base(args)
        {
            this._newSiteItemIndex = -1;
            this._downloadNewSiteItemIndex = -1;
        }

		/// <summary>
		///  Called when creating the panel that will be shown on the GCForm.
		/// </summary>
		/// <param name="panel"></param>
		/// <param name="UIFactory"></param>
		/// <returns></returns>
		protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
		{
			if (WorkflowArgs.OpenWOWorkflowArgs.HideCancelButton.BoolValue)
			{
				// Hide the cancel button.
				ShowCancelButton(false);
			}
			_currentSelectedIndex = -1;

			//site combobox
			_siteComboBox = UIFactory.CreateComboBoxControl();
			_siteComboBox.LabelText = SCS900Strings.Lbl_SiteName;
			_siteComboBox.WidthType = UIControlWidthType.Single;
			_siteComboBox.FavoriteEnabled = true;//now support favorite
			_siteComboBox.LinkEnabled = true;

			panel.AddControl(_siteComboBox);

			if (Convert.ToBoolean(Args.GetData(GeneralArgs.FromDropdown)))
			{
				// Add the "new site" item first to the combo box.
				_newSiteItemIndex = _siteComboBox.AddItem(SCS900Strings.Item_NewSite, true, true);
			}

			if (GCDocumentManager.Instance.Application.IsOptionInstalled(OptionNumbers.EndToEnd))
			{
				// Add the "Download Site" item 
				_downloadNewSiteItemIndex = _siteComboBox.AddItem(SCS900Strings.Item_DownloadNewSite, true, true);
			}

			// Get all the sites in the project.
			string[] sitePaths = SCS900Project.GetProject(Project).GetSitePaths();

			if (sitePaths.Length > 0)
			{
				int i;

				//sort for ui view
				Array.Sort(sitePaths);

				// Get all the site names, sorted by File name.
				List<string> nameList = new List<string>();

				for (i = 0; i < sitePaths.Length; i++)
				{
					nameList.Add(Path.GetFileName(sitePaths[i]));
				}

				i = 0;
				if (WorkflowArgs.OpenWOWorkflowArgs.OldSelectedSites.Count > 0)
				{
					i = 0;
					while (i < 3)
					{
						StringParam site = WorkflowArgs.OpenWOWorkflowArgs.OldSelectedSites[i];
						if (site != null && site.IsValid)
						{
							if (nameList.Contains(site.StringValue))
							{
								//Move the item to the front.
								nameList.Remove(site.StringValue);
								_siteComboBox.AddItem(site.Value, true, false);
							}
							else
							{
								//The site does not exist.
								ResetParamValue(site);
							}
						}
						i++;
					}
				}

				//Add the other site names.
				i = 0;
				while (i < nameList.Count)
				{
					_siteComboBox.AddItem(NLSmartString.FromFixedText(nameList[i]));
					i++;
				}

				if (Args.AutoAccept && nameList.Count > 0 && !WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid)
				{
					// When the master workflow is run, it is displaying the forms with AutoAccept set to true.
					// This site list does not get displayed to the user so we need to disable the auto accepting
					// and display the list for the user to select.  The user must then select the click the Continue 
					// button to continue the workflow.
					Args.AutoAccept = false;
				}
			}

			if (WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid)
			{
				_siteComboBox.SelectedItem = WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.Value;
				_currentSelectedIndex = _siteComboBox.SelectedIndex;
			}
			else
			{
				_siteComboBox.SelectedIndex = _newSiteItemIndex;
				_currentSelectedIndex = _newSiteItemIndex;
			}

			return true;
		}

		/// <summary>
		/// Called when validating the data.
		/// </summary>
		/// <param name="errorMsg"></param>
		/// <returns></returns>
		protected override bool OnValidateData(out NLSmartString errorMsg)
		{
			errorMsg = null;

			_currentSelectedIndex = _siteComboBox.SelectedIndex;

			if (_newSiteItemIndex != _currentSelectedIndex)
			{
				if (_downloadNewSiteItemIndex != _currentSelectedIndex)
				{
					NLSmartString selectedSite = _siteComboBox.SelectedItem.ToSmartString();

					if (!WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.Value.Equals(selectedSite))
					{
						//User selected a different site.
						SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite, selectedSite);
					}
                }
                else
                {
                    ResetParamValue(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite);
                }

			}
			else
			{
				ResetParamValue(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite);
				SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ResetSurfaceOffset, true);
			}

			return true;
		}

		/// <summary>
		/// Called when the "create new wo" button is clicked.
		/// </summary>
		/// <returns></returns>
		protected override bool OnAction()
		{
			SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.IsCreatingNewSite, _newSiteItemIndex == _currentSelectedIndex);
			SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.IsDownloadingNewSite, _downloadNewSiteItemIndex == _currentSelectedIndex);

			NLSmartString errorMsg = null;

			// Downloading a site requires a login unless a URL and credentials are already present.
			if (_downloadNewSiteItemIndex == _currentSelectedIndex)
			{
				// Check for URL, Usernames and Passwords.
				if (WorkflowArgs.VerityArgs.URL.StringValue.Length == 0 ||
					WorkflowArgs.VerityArgs.Password.StringValue.Length == 0 ||
					WorkflowArgs.VerityArgs.Username.StringValue.Length == 0)
				{
					IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.Login);

					if (!ExecuteWorkflow(workflow))
					{
						_siteComboBox.SelectedItem = WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.Value;
						_currentSelectedIndex = _siteComboBox.SelectedIndex;
						return false;
					}
				}
			}

			if (WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid == false)
			{
				return true;
			}

			if (SiteSettings.Instance.SetSiteName(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue))
			{
				WorkflowManager.Instance.ReloadParams(SiteSettings.Instance,
					new Param[] { WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder,
						WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit,
						WorkflowArgs.OpenWOWorkflowArgs.AngleUnit,
						WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat,
						WorkflowArgs.OpenWOWorkflowArgs.CoordinateOrder,
						WorkflowArgs.OpenWOWorkflowArgs.StationFormat,
						WorkflowArgs.OpenWOWorkflowArgs.GridCoord,
						WorkflowArgs.AvoidanceZoneSettingsArgs.Tolerance
					});

				// Without a site file, load the site data from the Site.ini.
				string infFile = Path.Combine(SiteSettings.Instance.FilePath, CommonFileNames.CordinateSystemDefinitionFile);
				if (!File.Exists(SiteSettings.Instance.Filename)) 
				{
					if (File.Exists(infFile))
					{
						if (!ReadSiteIniProperties(infFile, out errorMsg))
						{
							ShowErrorMessage(errorMsg);
							return false;
						}
					}
					else
					{
						SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.SiteUnitsMissing, true);
						ShowErrorMessage(SCS900Strings.Err_SiteXMLIsMissing);
					}
				}
			}
			else
			{
				return false;
			}

			if (WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.IsValid)
			{
				if (WOSettings.Instance.SetWOName(WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.StringValue))
				{
					WorkflowManager.Instance.ReloadParams(WOSettings.Instance,
						WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign,
						WorkflowArgs.MeasurementSettingWorkflowArgs.SecondSurfaceDesign);
				}
				else
				{
					ShowErrorMessage(
						SCS900Strings.Err_FailedToOpenWorkOrderXMLFileFormat(WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.Value));
				}
			}

			return true;
		}

		/// <summary>
		/// Verify the intended action
		/// </summary>
		/// <returns></returns>
		internal bool ShouldCreateNewSite()
		{
			return WorkflowArgs.OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue;
		}
		/// <summary>
		/// Verify the intended action
		/// </summary>
		/// <returns></returns>
		internal bool ShouldDownloadNewSite()
		{
			return WorkflowArgs.OpenWOWorkflowArgs.IsDownloadingNewSite.BoolValue;
		}
		/// <summary>
		/// Verify the intended action
		/// </summary>
		/// <returns></returns>
		internal bool ShouldOpenExistingSite()
		{
			return !WorkflowArgs.OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue;
		}
		/// <summary>
		/// Verify the intended action
		/// </summary>
		/// <returns></returns>
		internal bool CanUseSiteUnits()
		{
			return CreateExistingSite() && !WorkflowArgs.OpenWOWorkflowArgs.SiteUnitsMissing.BoolValue;
		}
		/// <summary>
		/// Verify the intended action
		/// </summary>
		/// <returns></returns>
        internal bool AreSiteUnitsMissing()
        {
            return CreateExistingSite() && WorkflowArgs.OpenWOWorkflowArgs.SiteUnitsMissing.BoolValue;
        }
        /// <summary>
        /// Verify the intended action
        /// </summary>
        /// <returns></returns>
        private bool CreateExistingSite()
        {
            return (this._currentSelectedIndex != this._newSiteItemIndex) && WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid;
        }

        #region  "FileAccessor"
        /// <summary>
        /// Reads the grid type, units, display settings and corrections from the Site.ini
        /// </summary>
        /// <returns></returns>
        private bool ReadSiteIniProperties(string filename,out NLSmartString errorMsg)
        {
            errorMsg = null;
            IniParser iniParser = new IniParser(filename);
            if (!iniParser.HasDataRead)
            {
                errorMsg = SCS900Strings.Err_Read_Site_INI_Failed;
                return false;
            }
            else
            {
		        //Read Grid type which determines the Offset and Scale factor values.
		        int gridCoord = 1;
		        if (iniParser.GetSetting(CommonIni.SECTION_TWO, CommonIni.KEY_GRID_TYPE, ref gridCoord))
		        {
			        SetIntParamValue(WorkflowArgs.OpenWOWorkflowArgs.GridCoord, gridCoord);
		        }

		        //Read Survey Unit
		        int surveyUnit = 0;
		        if (iniParser.GetSetting(CommonIni.SECTION_TWO, CommonIni.KEY_PREFERRED_SURVEY_UNITS, ref surveyUnit))
		        {
			        SetIntParamValue(WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit, surveyUnit);
		        }

		        //Read Angle Unit
		        int angleUnit = 0;
		        if (iniParser.GetSetting(CommonIni.SECTION_TWO, CommonIni.KEY_PREFERRED_ANGLE_UNITS, ref angleUnit))
		        {
			        SetIntParamValue(WorkflowArgs.OpenWOWorkflowArgs.AngleUnit, angleUnit);
		        }

		        int azimuthMode = 0;//default
		        if (iniParser.GetSetting(CommonIni.SECTION_TWO, CommonIni.KEY_PREFERRED_AZIMUTH_TYPE, ref azimuthMode))
		        {
			        SetIntParamValue(WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat, azimuthMode);
		        }

                int stationingFormat = 0;
                if (iniParser.GetSetting(CommonIni.SECTION_TWO, CommonIni.KEY_STATIONING_FORMAT, ref stationingFormat))
                {
                    SetIntParamValue(WorkflowArgs.OpenWOWorkflowArgs.StationFormat, stationingFormat);
                }

		        //Coordinate Display Order
		        bool coordinateOrder = false;
                if (iniParser.GetSetting(CommonIni.SECTION_THREE, CommonIni.KEY_COORDGEOMDLG_ORDER, ref coordinateOrder))
		        {
			        SetIntParamValue(WorkflowArgs.OpenWOWorkflowArgs.CoordinateOrder, coordinateOrder ? 1 : 0);
		        }

		        //Description
		        string description = "";
                if (iniParser.GetSetting(CommonIni.SECTION_THREE, CommonIni.KEY_SITE_DESCRIPTION, ref description))
		        {
			        SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.DescriptionForDataManager, NLSmartString.FromFixedText(description));
		        }

		        //Read Corrections
		        WorkflowArgsQuickModifier wafHandler = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(AtmosphericCorrectionsArgs));

		        //Read Use CnR Correction
		        bool bVal = false;
                if (iniParser.GetSetting(CommonIni.SECTION_SEVEN, CommonIni.KEY_USE_CNR, ref bVal))
		        {
                    wafHandler.SetBoolValue(AtmosphericCorrectionsArgs.ApplyCnRCorrection, bVal);
		        }

		        //Read Use MSL Correction
		        bVal = false;
                if (iniParser.GetSetting(CommonIni.SECTION_SEVEN, CommonIni.KEY_USE_MSL, ref bVal))
		        {
                    wafHandler.SetBoolValue(AtmosphericCorrectionsArgs.ApplyMSLCorrection, bVal);
		        }

		        //Read Use Scale Factor
		        bVal = false;
                if (iniParser.GetSetting(CommonIni.SECTION_SEVEN, CommonIni.KEY_USE_SCALE_FACTOR, ref bVal))
		        {
                    wafHandler.SetBoolValue(AtmosphericCorrectionsArgs.ApplyScaleFactor, bVal);
		        }

		        //Read Scale Factor
		        double dVal = 1.0;
                if (iniParser.GetSetting(CommonIni.SECTION_SEVEN, CommonIni.KEY_SCALE_FACTOR, ref dVal))
		        {
                    wafHandler.SetDoubleValue(AtmosphericCorrectionsArgs.ScaleFactor, dVal);
		        }

		        //Read CorLocked
		        bool lockVal = false;
                if (iniParser.GetSetting(CommonIni.SECTION_SEVEN, CommonIni.KEY_COR_LOCKED, ref lockVal))
		        {
                    wafHandler.SetBoolValue(AtmosphericCorrectionsArgs.CorrectionOptionSet, lockVal);
		        }
            }
            return true;
        }
        #endregion
	}
}

/*
 * Shows a workflow page where the site's display settings are chosen, and writes the choices back
 * into the workflow arguments. OnCreatePanel builds a name field (only for a new site) and six
 * combo boxes filled from UnitsList, preselecting each entry whose key equals the stored argument
 * value. OnValidateData checks and stores the new site name, then OnAction saves each selected key
 * and clears SiteUnitsMissing. _wasActivated is cleared whenever the panel is built and set by
 * OnAction, so the two pending queries report whether this step has finished since the panel was
 * last shown.
 */
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Utilities;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class SiteSetupPage : WorkflowStep
{
    /// <summary>
    /// The page title follows IsCreatingNewSite, so the same step serves both creating a site and
    /// checking an existing one.
    /// </summary>
    public override NLSmartString TaskName => OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue ? SCS900Strings.Task_NewSite : SCS900Strings.Task_CheckSiteSettings;

    IGCEditableTextControl _uiNamePanel;
    IGCComboBoxControl _uiDistUnits;
    IGCComboBoxControl _uiAngleUnits;
    IGCComboBoxControl _uiCoordOrder;
    IGCComboBoxControl _uiCoordGrid;
    IGCComboBoxControl _uiAzimuth;
    IGCComboBoxControl _uiStation;
    /// <summary>
    /// False until OnAction runs; cleared again on every panel build so a rebuilt page doesn't
    /// count as finished.
    /// </summary>
    bool _wasActivated;

    public SiteSetupPage(IWorkflowArgs args)
		: base(args)
    {
        _wasActivated = false;
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
		_wasActivated = false;

		// Cancel is offered only when a new site is being created or the site's units are still
		// missing.
		ShowCancelButton(OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue ||
						 OpenWOWorkflowArgs.SiteUnitsMissing.BoolValue);

		if (OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue)
		{
			// Displayed only if creating new Site
			_uiNamePanel = UIFactory.CreateEditableTextControl();
			_uiNamePanel.LabelText = SCS900Strings.Lbl_SiteName;
			_uiNamePanel.ValueWidthType = UIControlWidthType.Fill;
			// Add a secondary entry field for the name of the Site
			panel.AddControl(_uiNamePanel);
		}

		// Survey units (e.g. Feet or Meters)
		_uiDistUnits = UIFactory.CreateComboBoxControl();
		_uiDistUnits.LabelText = SCS900Strings.Lbl_DistanceUnits;
		_uiDistUnits.WidthType = UIControlWidthType.Fill;
        // Only the en-US display language gets the full distance list; any other culture gets a
        // disabled box holding just key 0, the first entry in SurveyUnitsList.
        if (UIFactory.Application.LanguageController.ActiveDisplayLanguage.CultureName == "en-US")
		{
			// Offer all survey units
			foreach (var unit in UnitsList.SurveyUnitsList)
			{
				_uiDistUnits.AddItem(unit);
				// A stored value selects the entry with the same key, e.g. SurveyUnit 2 selects
				// the third entry; an invalid value or an unmatched key leaves nothing selected.
				if (OpenWOWorkflowArgs.SurveyUnit.IsValid && OpenWOWorkflowArgs.SurveyUnit.IntValue == unit.Key)
				{
					_uiDistUnits.SelectedItem = unit;
				}
			}
		}
		else
		{
			// In SCS900OS just use meters
			_uiDistUnits.Enabled = false;
			_uiDistUnits.AddItem(UnitsList.SurveyUnitsList.FirstOrDefault(c => c.Key == 0)); //Get Default Distance unit
		}
        panel.AddControl(_uiDistUnits);

		// Angle units (e.g. degrees or gon)
		_uiAngleUnits = UIFactory.CreateComboBoxControl();
        _uiAngleUnits.LabelText = SCS900Strings.Lbl_AngleUnits;
		_uiAngleUnits.WidthType = UIControlWidthType.Fill;

		foreach (var angleUnit in UnitsList.AngleUnitsList)
        {
            _uiAngleUnits.AddItem(angleUnit);
            if (OpenWOWorkflowArgs.AngleUnit.IsValid && OpenWOWorkflowArgs.AngleUnit.IntValue == angleUnit.Key)
            {
                _uiAngleUnits.SelectedItem = angleUnit;
            }
        }
        panel.AddControl(_uiAngleUnits);

		// Coordinate order (e.g. easting/northing or northing/easting)
        _uiCoordOrder = UIFactory.CreateComboBoxControl();
        _uiCoordOrder.LabelText = SCS900Strings.Lbl_CoordinateOrder;
		_uiCoordOrder.WidthType = UIControlWidthType.Fill;

		foreach (var coord in UnitsList.CoordinateOrderList)
        {
            _uiCoordOrder.AddItem(coord);
            if (OpenWOWorkflowArgs.CoordinateOrder.IsValid && OpenWOWorkflowArgs.CoordinateOrder.IntValue == coord.Key)
            {
                _uiCoordOrder.SelectedItem = coord;
            }
        }
        panel.AddControl(_uiCoordOrder);

		// Coordinate Grid (e.g. northing/easting (X/Y) or southing/westing (South/West))
		_uiCoordGrid = UIFactory.CreateComboBoxControl();
		_uiCoordGrid.LabelText = SCS900Strings.Lbl_GridCoordinate;
		_uiCoordGrid.WidthType = UIControlWidthType.Fill;

		// GridCoordinateList defines only keys 1 and 2, so a stored GridCoord of 0 matches no
		// entry and nothing is selected.
		foreach (var grid in UnitsList.GridCoordinateList)
		{
			_uiCoordGrid.AddItem(grid);
			if (OpenWOWorkflowArgs.GridCoord.IsValid && OpenWOWorkflowArgs.GridCoord.IntValue == grid.Key)
			{
				_uiCoordGrid.SelectedItem = grid;
			}
		}
		panel.AddControl(_uiCoordGrid);

		// Azimuth Reference (North/South)
		_uiAzimuth = UIFactory.CreateComboBoxControl();
		_uiAzimuth.LabelText = SCS900Strings.Lbl_Azimuth;
		_uiAzimuth.WidthType = UIControlWidthType.Fill;

		foreach (var azi in UnitsList.AzimuthFormatsList)
		{
			_uiAzimuth.AddItem(azi);
			if (OpenWOWorkflowArgs.AzimuthFormat.IsValid && OpenWOWorkflowArgs.AzimuthFormat.IntValue == azi.Key)
			{
				_uiAzimuth.SelectedItem = azi;
			}
		}
		panel.AddControl(_uiAzimuth);

		// Stationing manner (e.g. 1+00 or 0+100)
		_uiStation = UIFactory.CreateComboBoxControl();
		_uiStation.LabelText = SCS900Strings.Lbl_Stationing;
		_uiStation.WidthType = UIControlWidthType.Fill;

		foreach (var station in UnitsList.StationFormatsList)
        {
            _uiStation.AddItem(station);
            if (OpenWOWorkflowArgs.StationFormat.IsValid && OpenWOWorkflowArgs.StationFormat.IntValue == station.Key)
            {
                _uiStation.SelectedItem = station;
            }
        }
		panel.AddControl(_uiStation);

		return true;
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
		if (OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue)
		{
			// _uiNamePanel exists only when IsCreatingNewSite was true while the panel was built,
			// so this branch depends on that flag being unchanged since then.
			string site = _uiNamePanel.ValueText.ToString();
			string txt = site;

			// The text isn't trimmed, so only a truly empty name fails here; a name of spaces
			// passes on to the next checks.
			if (txt.Length == 0)
			{
				errorMsg = SCS900Strings.Err_NotAValidValue;
				return false;
			}

			// The returned string holds the offending characters, which the error message shows
			// alongside the typed name.
			var invalidChars = NLHelper.GetInvalidFileNameChars(txt);
			if (invalidChars.Length > 0)
			{
				errorMsg = SCS900Strings.Err_InvalidCharInFileNameFormat(NLSmartString.FromFixedText(txt), NLSmartString.FromFixedText(invalidChars));
				return false;
			}

			var sitePaths = GetProject().GetSitePaths();
			foreach (var sitePath in sitePaths)
			{
				// Names are compared against the last component of each existing site path,
				// ignoring case, so "Quarry" is rejected when a site path ends in "quarry".
				if (Path.GetFileName(sitePath).Equals(txt, System.StringComparison.OrdinalIgnoreCase))
				{
					errorMsg = SCS900Strings.Err_SiteAlreadyExists;
					return false;
				}
			}

			// The name is stored only after every check has passed.
			SetParamValue(OpenWOWorkflowArgs.NewSite, NLSmartString.FromFixedText(txt));
		}
		// When an existing site is being checked, no validation is done and the step always
		// succeeds.
		errorMsg = null;
        return true;
    }

    protected override bool OnAction()
    {
        // even in case of cancel
        _wasActivated = true;

		// Each stored value is the UnitsList key of the selected entry, so the next panel build
		// preselects the same choices.
		SetIntParamValue(OpenWOWorkflowArgs.SurveyUnit, ((EntryItem<int>)_uiDistUnits.SelectedItem).Key);
		SetIntParamValue(OpenWOWorkflowArgs.AngleUnit, ((EntryItem<int>)_uiAngleUnits.SelectedItem).Key);
		SetIntParamValue(OpenWOWorkflowArgs.StationFormat, ((EntryItem<int>)_uiStation.SelectedItem).Key);
		SetIntParamValue(OpenWOWorkflowArgs.CoordinateOrder, ((EntryItem<int>)_uiCoordOrder.SelectedItem).Key);
		SetIntParamValue(OpenWOWorkflowArgs.GridCoord, ((EntryItem<int>)_uiCoordGrid.SelectedItem).Key);
		SetIntParamValue(OpenWOWorkflowArgs.AzimuthFormat, ((EntryItem<int>)_uiAzimuth.SelectedItem).Key);

        // Since the Site format could possibly be defined by WorkflowArgs
        // set these false after all is done.
        SetBoolParamValue(OpenWOWorkflowArgs.SiteUnitsMissing, false);

        return true;
    }

	internal bool IsNewSitePending()
	{
		// True only after OnAction has run since the last panel build, and only while a new site
		// is being created.
		return _wasActivated && OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue;
	}

	internal bool IsExistingSitePending()
	{
		// The existing-site counterpart: the same activation test, with the new-site flag
		// inverted.
		return _wasActivated && !OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue;
	}
}

/*
 * Builds a read-only review screen that shows the site settings of the open work order.
 * SiteSettingsReviewWorkflow creates one SiteSettingsReviewPanel and registers it as both the
 * initial and the final task, so the workflow has a single step. When the panel is created,
 * OnCreatePanel reads the selected site, work order, design and unit settings from
 * WorkflowArgs.OpenWOWorkflowArgs. It lays them out as two report groups in a report control. Each
 * numeric setting code is turned into display text by a Get…Text helper that scans the matching
 * list in UnitsList.
 */
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;
using System;

using Brimeto.Notelib;

using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Utilities;

using Brimeto.SCS900.Resources;

using Brimeto.SCS900.UI;

using Brimeto.SCS900.Data.DataManagement;

namespace Brimeto.SCS900.Data.DataManagement
{
  /// <summary>
  /// Site Settings to show in work order
  /// </summary>
  public class SiteSettingsReviewWorkflow : DataPanelBasedWorkflow
  {
    #region Localized Workflow Name

    /// <summary>
    /// Name of the workflow (localized)
    /// </summary>
    public override NLSmartString WorkflowName => SCS900Strings.Menu_SiteSettingsReview;
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the SiteSettingsReviewWorkflow class.
    /// </summary>
    public SiteSettingsReviewWorkflow(IWorkflowArgs args) : base(args)
    {
      // The same panel instance is both the initial and the final task, so no other step runs
      // between opening and closing.
      var task = new SiteSettingsReviewPanel(Args);

      AddInitialTask(task);
      SetFinalTask(task);
    }
    #endregion
  }
}

/// <summary>
/// Review workflow task for site settings
/// </summary>
class SiteSettingsReviewPanel : WorkflowStep
{
  /// <summary>
  /// Created in OnCreatePanel and null until that method has run.
  /// </summary>
  private IGCReportControl reportControl;

  #region Localized Task Name

  /// <summary>
  /// Name of the workflow task (localized)
  /// </summary>
  public override NLSmartString TaskName =>
                                   Brimeto.SCS900.Resources.SCS900Strings.Menu_SiteSettingsReview;
  #endregion

  #region Constructor

  /// <summary>
  /// Initializes a new instance of the SiteSettingsReviewPanel class.
  /// </summary>
  public SiteSettingsReviewPanel(IWorkflowArgs args) : base(args)
  {
    // The screen only shows information. OK is hidden and Cancel is relabelled Close, so the user
    // leaves through the cancel path.
    SetCancelButtonText(Brimeto.SCS900.Resources.SCS900Strings.Btn_Close);
    ShowOkButton(false);
  }

  /// <summary>
  /// Handle the user clicking on the appropriate "OK" button
  /// </summary>
  protected override Boolean OnAction()
  {
    // Nothing is stored or changed here; the handler only reports success.
    return true;
  }

  #endregion Protected/private methods

  #region Panel methods

  /// <summary>
  /// Creates the report panel<br/>
  /// </summary>
  protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
  {
    // The report control gets two groups in this order: site identity first, then settings.
    reportControl = UIFactory.CreateReportControl();

    ReportGroupItem siteGroup = new ReportGroupItem(0, Brimeto.SCS900.Resources.SCS900Strings.Lbl_Site, null);

    // Each identity row shows the stored value when it is valid and the shared missing-value
    // marker otherwise, so an unset work order or design still gets a row.
    siteGroup.AddItem(SCS900Strings.Lbl_SiteName,
                          ((WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid ? 1 : 0) != 0) ? WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.Value : NLConstants.NL_MISSING_SMARTSTRING);

    siteGroup.AddItem(SCS900Strings.Lbl_WorkOrderName,
                          ((WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.IsValid ? 1 : 0) != 0) ? WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.Value : NLConstants.NL_MISSING_SMARTSTRING);
    siteGroup.AddItem(SCS900Strings.Lbl_DesignName,
                          ((WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.IsValid ? 1 : 0) != 0) ? WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value : NLConstants.NL_MISSING_SMARTSTRING);

    reportControl.AddReportItem(siteGroup);

    // Settings rows use a two-part test, and the first clause is true only when SelectedSite is
    // valid. For example, a valid AngleUnit with no valid site still shows the missing marker.
    ReportGroupItem settingsGroup = new ReportGroupItem(0, Brimeto.SCS900.Resources.SCS900Strings.Btn_Settings, null);
    // A valid code is passed as its integer value to a lookup helper, which turns it into readable
    // text.
    settingsGroup.AddItem(SCS900Strings.Lbl_DistanceUnits,
                          ((!(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid) ? 1 : 0) == 0 && (WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IsValid ? 1 : 0) != 0) ? GetSurveyUnitText(WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IntValue) : NLConstants.NL_MISSING_SMARTSTRING);
    settingsGroup.AddItem(SCS900Strings.Lbl_AngleUnits,
                         ((!(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid) ? 1 : 0) == 0 && (WorkflowArgs.OpenWOWorkflowArgs.AngleUnit.IsValid ? 1 : 0) != 0) ? GetAngleUnitText(WorkflowArgs.OpenWOWorkflowArgs.AngleUnit.IntValue) : NLConstants.NL_MISSING_SMARTSTRING);
    settingsGroup.AddItem(SCS900Strings.Lbl_CoordinateOrder,
                         ((!(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid) ? 1 : 0) == 0 && (WorkflowArgs.OpenWOWorkflowArgs.CoordinateOrder.IsValid ? 1 : 0) != 0) ? GetCoordinateOrderText(WorkflowArgs.OpenWOWorkflowArgs.CoordinateOrder.IntValue) : NLConstants.NL_MISSING_SMARTSTRING);
    settingsGroup.AddItem(SCS900Strings.Lbl_GridCoordinate,
                          ((!(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid) ? 1 : 0) == 0 && (WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IsValid ? 1 : 0) != 0) ? GetGridCoordinateText(WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue) : NLConstants.NL_MISSING_SMARTSTRING);
    settingsGroup.AddItem(SCS900Strings.Lbl_Azimuth,
                          ((!(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid) ? 1 : 0) == 0 && (WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat.IsValid ? 1 : 0) != 0) ? GetAzimuthFormatText(WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat.IntValue) : NLConstants.NL_MISSING_SMARTSTRING);
    settingsGroup.AddItem(SCS900Strings.Lbl_Stationing,
                          ((!(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid) ? 1 : 0) == 0 && (WorkflowArgs.OpenWOWorkflowArgs.StationFormat.IsValid ? 1 : 0) != 0) ? GetStationFormatText(WorkflowArgs.OpenWOWorkflowArgs.StationFormat.IntValue) : NLConstants.NL_MISSING_SMARTSTRING);

    reportControl.AddReportItem(settingsGroup);

    // The report control is attached to the panel only after both groups are filled.
    panel.AddControl(reportControl);

    return true;
  }

  /// <summary>
  /// Linear search of UnitsList.SurveyUnitsList that returns the text of the first entry whose Key
  /// equals the code. A valid code that is not in the list falls back to the meters label, not the
  /// missing marker.
  /// </summary>
  protected NLSmartString GetSurveyUnitText(int unit)
  {
    foreach (EntryItem<int> e in UnitsList.SurveyUnitsList)
    {
      if (unit == e.Key)
      {
        return e.ToSmartString();
      }
    }
    return Brimeto.SCS900.Resources.SCS900Strings.Unit_Meters;
  }

  /// <summary>
  /// Same lookup over the angle unit list; an unmatched code shows the degrees label.
  /// </summary>
  protected NLSmartString GetAngleUnitText(int unit)
  {
    foreach (EntryItem<int> e in UnitsList.AngleUnitsList)
    {
      if (unit == e.Key)
      {
        return e.ToSmartString();
      }
    }
    return Brimeto.SCS900.Resources.SCS900Strings.Unit_Degrees;
  }

  /// <summary>
  /// Same lookup over the coordinate order list; an unmatched code shows the NE order label.
  /// </summary>
  protected NLSmartString GetCoordinateOrderText(int unit)
  {
    foreach (EntryItem<int> e in UnitsList.CoordinateOrderList)
    {
      if (unit == e.Key)
      {
        return e.ToSmartString();
      }
    }
    return Brimeto.SCS900.Resources.SCS900Strings.Unit_CoordOrder_NE;
  }

  /// <summary>
  /// Same lookup over the grid coordinate list; an unmatched code shows the grid NE label.
  /// </summary>
  protected NLSmartString GetGridCoordinateText(int unit)
  {
    foreach (EntryItem<int> e in UnitsList.GridCoordinateList)
    {
      if (unit == e.Key)
      {
        return e.ToSmartString();
      }
    }
    return Brimeto.SCS900.Resources.SCS900Strings.Unit_Grid_NE;
  }

  /// <summary>
  /// Same lookup over the azimuth format list; an unmatched code shows the north label.
  /// </summary>
  protected NLSmartString GetAzimuthFormatText(int unit)
  {
    foreach (EntryItem<int> e in UnitsList.AzimuthFormatsList)
    {
      if (unit == e.Key)
      {
        return e.ToSmartString();
      }
    }
    return Brimeto.SCS900.Resources.SCS900Strings.Value_North;
  }

  /// <summary>
  /// Same lookup over the station format list; an unmatched code shows the 1+00 station format
  /// label.
  /// </summary>
  protected NLSmartString GetStationFormatText(int unit)
  {
    foreach (EntryItem<int> e in UnitsList.StationFormatsList)
    {
      if (unit == e.Key)
      {
        return e.ToSmartString();
      }
    }
    return Brimeto.SCS900.Resources.SCS900Strings.Unit_StationFormat1Plus00;
  }
  #endregion
}

/*
 * Declares the static parameter keys, with their starting values, that the open-work-order
 * workflow stores. Unit and format choices are integers, chosen names are strings and options are
 * booleans. Recent builds three recent-item tables, each holding three string parameters. The last
 * group reuses Param objects from MapOptionArgs and MeasurementSettingWorkflowArgs rather than
 * building new ones, so those entries keep the other class's key.
 */
using System.Collections.Generic;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the open-work-order workflow: the site, work order and design chosen, and the
    /// site's units and settings. The host keeps them between starts.
    /// </summary>
    public class OpenWOWorkflowArgs : BaseWorkflowArgs
    {
        /// <summary>
        /// Every key made here is this prefix plus a name, for example
        /// "OpenWOWorkflowArgs.SurveyUnit".
        /// </summary>
        private const string Name = nameof(OpenWOWorkflowArgs) + ".";

        /// <summary>
        /// These five unit and format settings are integers that start at 0, except
        /// CoordinateOrder, which starts at 1.
        /// </summary>
        public static readonly Param SurveyUnit = new Param(Name + nameof(SurveyUnit), 0);
        public static readonly Param AngleUnit = new Param(Name + nameof(AngleUnit), 0);
        public static readonly Param CoordinateOrder = new Param(Name + nameof(CoordinateOrder), 1);
        public static readonly Param AzimuthFormat = new Param(Name + nameof(AzimuthFormat), 0);
        public static readonly Param GridCoord = new Param(Name + nameof(GridCoord), 0);
        /// <summary>
        /// The empty literal here is the same starting value as string.Empty used by the entries
        /// beside it.
        /// </summary>
        public static readonly Param SelectedWorkOrder = new Param(Name + nameof(SelectedWorkOrder), "");
        public static readonly Param IgnoreInvalidPtNameOnLoad = new Param(Name + nameof(IgnoreInvalidPtNameOnLoad), false);
        public static readonly Param SelectedSite = new Param(Name + nameof(SelectedSite), string.Empty);
        public static readonly Param SelectedDesign = new Param(Name + nameof(SelectedDesign), string.Empty);
        public static readonly Param StationFormat = new Param(Name + nameof(StationFormat), 0);
        /// <summary>
        /// Two flags for a site that is being created or downloaded; both start false.
        /// </summary>
        public static readonly Param IsCreatingNewSite = new Param(Name + nameof(IsCreatingNewSite), false);
        public static readonly Param IsDownloadingNewSite = new Param(Name + nameof(IsDownloadingNewSite), false);
        /// <summary>
        /// The operator's own name, kept separately from the JSON list of all operators below.
        /// </summary>
        public static readonly Param CurrentOperatorName = new Param(Name + nameof(CurrentOperatorName), string.Empty);

        /// <summary>The operators' names, as a JSON list.</summary>
        public static readonly Param OperatorNameList = new Param(Name + nameof(OperatorNameList), string.Empty);

        /// <summary>False: the start does not reopen the last work order by itself.</summary>
        public static readonly Param EnableAutoAccept = new Param(Name + nameof(EnableAutoAccept), true);
        /// <summary>
        /// The boolean entries from here through ResetSurfaceOffset start false, except
        /// ShowDesignUnitWarning, which starts true.
        /// </summary>
        public static readonly Param HideCancelButton = new Param(Name + nameof(HideCancelButton), false);
        public static readonly Param SucceedOpeningWOJob = new Param(Name + nameof(SucceedOpeningWOJob), false);
        public static readonly Param NeedToLogDcFile = new Param(Name + nameof(NeedToLogDcFile), false);
        public static readonly Param SiteUnitsMissing = new Param(Name + nameof(SiteUnitsMissing), false);
        public static readonly Param ShowDesignUnitWarning = new Param(Name + nameof(ShowDesignUnitWarning), true);
        public static readonly Param ResetSurfaceOffset = new Param(Name + nameof(ResetSurfaceOffset), false);
        public static readonly Param DescriptionForDataManager = new Param(Name + nameof(DescriptionForDataManager), string.Empty);

        /// <summary>The folder a file was last chosen from.</summary>
        public static readonly Param InitialFilePath = new Param(Name + nameof(InitialFilePath), string.Empty);

        /// <summary>The site, work order and design being created, and the files chosen for them.</summary>
        public static readonly Param NewSite = new Param(Name + nameof(NewSite), string.Empty);
        public static readonly Param NewWorkOrder = new Param(Name + nameof(NewWorkOrder), string.Empty);
        public static readonly Param NewDesign = new Param(Name + nameof(NewDesign), string.Empty);
        /// <summary>
        /// Site files chosen for a new site. SiteCalibrationFile and SiteCalFile are separate keys,
        /// and each starts empty.
        /// </summary>
        public static readonly Param SiteMapFile = new Param(Name + nameof(SiteMapFile), string.Empty);
        public static readonly Param SiteCalibrationFile = new Param(Name + nameof(SiteCalibrationFile), string.Empty);
        public static readonly Param SiteCalFile = new Param(Name + nameof(SiteCalFile), string.Empty);
        public static readonly Param SiteIniFile = new Param(Name + nameof(SiteIniFile), string.Empty);
        public static readonly Param SiteControlPtFile = new Param(Name + nameof(SiteControlPtFile), string.Empty);
        public static readonly Param SiteFxlFile = new Param(Name + nameof(SiteFxlFile), string.Empty);
        /// <summary>
        /// Design files chosen for a new design; each starts empty.
        /// </summary>
        public static readonly Param DesignFile = new Param(Name + nameof(DesignFile), string.Empty);
        public static readonly Param DesignMapFile = new Param(Name + nameof(DesignMapFile), string.Empty);
        public static readonly Param DesignStakeoutPtFile = new Param(Name + nameof(DesignStakeoutPtFile), string.Empty);

        /// <summary>The sites, work orders and designs opened last, the last first (three of each).</summary>
        public static Dictionary<int, StringParam> OldSelectedSites = Recent(nameof(OldSelectedSites));
        public static Dictionary<int, StringParam> OldSelectedWorkOrders = Recent(nameof(OldSelectedWorkOrders));
        public static Dictionary<int, StringParam> OldSelectedDesigns = Recent(nameof(OldSelectedDesigns));

        /// <summary>
        /// Builds one recent-item table of three StringParams under keys 0, 1 and 2. Each key is
        /// the prefix, the list name and the index, so OldSelectedSites yields
        /// "OpenWOWorkflowArgs.OldSelectedSites0" through "OpenWOWorkflowArgs.OldSelectedSites2",
        /// each starting empty.
        /// </summary>
        private static Dictionary<int, StringParam> Recent(string name)
        {
            Dictionary<int, StringParam> recent = new Dictionary<int, StringParam>();
            // The loop count fixes the table at three entries. Reading key 3 or higher through the
            // indexer throws KeyNotFoundException.
            for (int i = 0; i < 3; i++)
                recent[i] = new StringParam(Name + name + i, string.Empty);
            return recent;
        }

        /// <summary>What the map shows, and the measured surface's offset, under the names opening a work order sets them by.</summary>
        public static readonly Param ShowGrid = MapOptionArgs.ShowGrid;
        /// <summary>
        /// Each of these is the same Param object as the MapOptionArgs field of the same name, so
        /// both names share one parameter and one key.
        /// </summary>
        public static readonly Param ShowCutFillGrid = MapOptionArgs.ShowCutFillGrid;
        public static readonly Param ShowCutFillSurfaceGrid = MapOptionArgs.ShowCutFillSurfaceGrid;
        public static readonly Param ShowElevGrid = MapOptionArgs.ShowElevGrid;
        public static readonly Param IntervalDesignContours = MapOptionArgs.IntervalDesignContours;
        /// <summary>
        /// The only entry in this group that is built here rather than shared; it uses this class's
        /// prefix, starts at 10.0 and has no formatter.
        /// </summary>
        public static readonly Param CoverageSize = new Param(Name + nameof(CoverageSize), 10.0);
        /// <summary>
        /// Shares the Param of MeasurementSettingWorkflowArgs.SurfaceOffset, so it keeps that
        /// class's key and its distance formatter.
        /// </summary>
        public static readonly Param SurfaceOffset = MeasurementSettingWorkflowArgs.SurfaceOffset;
    }
}

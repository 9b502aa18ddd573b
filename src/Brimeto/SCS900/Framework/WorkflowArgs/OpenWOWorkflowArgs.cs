using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the open-work-order workflow: the site, work order and design chosen, and the
    /// site's units and settings. The host keeps them between starts.
    /// </summary>
    public class OpenWOWorkflowArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(OpenWOWorkflowArgs) + ".";

        public static readonly Param SurveyUnit = new Param(Name + nameof(SurveyUnit), 0);
        public static readonly Param AngleUnit = new Param(Name + nameof(AngleUnit), 0);
        public static readonly Param CoordinateOrder = new Param(Name + nameof(CoordinateOrder), 0);
        public static readonly Param AzimuthFormat = new Param(Name + nameof(AzimuthFormat), 0);
        public static readonly Param GridCoord = new Param(Name + nameof(GridCoord), 0);
        public static readonly Param SelectedWorkOrder = new Param(Name + nameof(SelectedWorkOrder), "");
        public static readonly Param IgnoreInvalidPtNameOnLoad = new Param(Name + nameof(IgnoreInvalidPtNameOnLoad), false);
        public static readonly Param SelectedSite = new Param(Name + nameof(SelectedSite), string.Empty);
        public static readonly Param SelectedDesign = new Param(Name + nameof(SelectedDesign), string.Empty);
        public static readonly Param StationFormat = new Param(Name + nameof(StationFormat), 0);
        public static readonly Param IsCreatingNewSite = new Param(Name + nameof(IsCreatingNewSite), false);
        public static readonly Param IsDownloadingNewSite = new Param(Name + nameof(IsDownloadingNewSite), false);
        public static readonly Param CurrentOperatorName = new Param(Name + nameof(CurrentOperatorName), string.Empty);
    }
}

using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>The site calibration's points, as a new site's calibration settings name them.</summary>
    public class CalibrationArgs : BaseWorkflowArgs
    {
        public static readonly Param CalibrationPoints = new Param(nameof(CalibrationArgs) + "." + nameof(CalibrationPoints), string.Empty);
    }

    /// <summary>The coverage map's settings, which opening another work order changes.</summary>
    public class ComputeCoverageMapArgs : BaseWorkflowArgs
    {
    }

    /// <summary>The groups (or categories) of the feature library's codes.</summary>
    public delegate List<NLSmartString> GetFxlCodeGroupNamesMethod();

    /// <summary>What the host's feature-code favourites editor lists its codes by: the library's groups and categories.</summary>
    public static class FxlFavoriteEditWorkflowArgs
    {
        /// <summary>The item that stands for all groups.</summary>
        public static readonly NLSmartString AllFxlGroup = NLSmartString.FromFixedText(nameof(AllFxlGroup));

        public static GetFxlCodeGroupNamesMethod GetGroupNames { get; private set; }
        public static GetFxlCodeGroupNamesMethod GetCategoryNames { get; private set; }

        public static void SetGetGroupNamesMethod(GetFxlCodeGroupNamesMethod groups, GetFxlCodeGroupNamesMethod categories)
        {
            GetGroupNames = groups;
            GetCategoryNames = categories;
        }
    }
}

using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>What the map shows: the kinds of points and design lines, and the contour interval.</summary>
    public class MapOptionArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(MapOptionArgs) + ".";

        public static readonly Param ShowControlPts = new Param(Name + nameof(ShowControlPts), true);
        public static readonly Param ShowStakeoutPts = new Param(Name + nameof(ShowStakeoutPts), true);
        public static readonly Param ShowDesignMap = new Param(Name + nameof(ShowDesignMap), true);
        public static readonly Param ShowCrossSectionLine = new Param(Name + nameof(ShowCrossSectionLine), false);
        public static readonly Param IntervalDesignContours = new Param(Name + nameof(IntervalDesignContours), 1.0);
        public static readonly Param CVMap_LastComputedDesignName = new Param(Name + nameof(CVMap_LastComputedDesignName), string.Empty);
        public static readonly Param CVMap_NeedUpdateElevation = new Param(Name + nameof(CVMap_NeedUpdateElevation), false);

        /// <summary>The map's factory that shows the reference alignment.</summary>
        public const string AlignmentFactoryId = "Alignment";
    }
}

using System.Collections.Generic;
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

        /// <summary>The coverage grid shown, if any (unset until a work order is first opened), and of what.</summary>
        public static readonly Param ShowGrid = new Param(Name + nameof(ShowGrid), string.Empty);
        public static readonly Param ShowCutFillGrid = new Param(Name + nameof(ShowCutFillGrid), false);
        public static readonly Param ShowCutFillSurfaceGrid = new Param(Name + nameof(ShowCutFillSurfaceGrid), false);
        public static readonly Param ShowElevGrid = new Param(Name + nameof(ShowElevGrid), false);
        public static readonly Param ShowDesignContours = new Param(Name + nameof(ShowDesignContours), false);
        public static readonly Param MapRotationType = new Param(Name + nameof(MapRotationType), 0);

        /// <summary>The design whose layers the layer settings are for, and each layer's shown flag by name.</summary>
        public static readonly Param LayerVisibilitySettingOnDesign = new Param(Name + nameof(LayerVisibilitySettingOnDesign), string.Empty);
        public static readonly Dictionary<string, BoolParam> ShowLayers = new Dictionary<string, BoolParam>();

        /// <summary>The map's factory that shows the reference alignment.</summary>
        public const string AlignmentFactoryId = "Alignment";
    }
}

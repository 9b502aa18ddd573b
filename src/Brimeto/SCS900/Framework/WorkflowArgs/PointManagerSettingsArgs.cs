using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// The point manager's settings: the kinds of point it shows, kept by the host.
    /// </summary>
    public class PointManagerSettingsArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(PointManagerSettingsArgs) + ".";

        public static readonly Param ShowControlPoints = new Param(Name + nameof(ShowControlPoints), true);
        public static readonly Param ShowDesignPoints = new Param(Name + nameof(ShowDesignPoints), true);
        public static readonly Param ShowMeasurePoints = new Param(Name + nameof(ShowMeasurePoints), true);
        public static readonly Param ShowStakeoutPoints = new Param(Name + nameof(ShowStakeoutPoints), true);
    }
}

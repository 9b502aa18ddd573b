using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the point manager: whether it lists the control points only.
    /// </summary>
    public class PointManagerWorkflowArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(PointManagerWorkflowArgs) + ".";

        public static readonly Param ControlPointsOnly = new Param(Name + nameof(ControlPointsOnly), false);
        public static readonly Param AccessFromTapHold = new Param(Name + nameof(AccessFromTapHold), false);
        public static readonly Param ShowPointInfoFirst = new Param(Name + nameof(ShowPointInfoFirst), false);
    }
}

using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the workflows that save a point or a line: the names, code and type last used,
    /// kept by the host.
    /// </summary>
    public class SaveObjectWorkflowArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(SaveObjectWorkflowArgs) + ".";

        public static readonly Param LastLineName = new Param(Name + nameof(LastLineName), string.Empty);
        public static readonly Param IsSurfaceLine = new Param(Name + nameof(IsSurfaceLine), false);
        public static readonly Param CloseOnCompletion = new Param(Name + nameof(CloseOnCompletion), false);
        public static readonly Param LineDataGroup = new Param(Name + nameof(LineDataGroup), (int)jobDataGroup.NonSurface);
        public static readonly Param LinePointSubType = new Param(Name + nameof(LinePointSubType), (int)jobPointSubType.Curve);
    }
}

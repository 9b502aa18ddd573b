using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of saving the measured surface as a new design: the design's name and the options
    /// last chosen (linework, merging, the surface file's kind), kept by the host.
    /// </summary>
    public class SaveSurfaceWorkflowArgs : BaseWorkflowArgs
    {
        private const string Prefix = nameof(SaveSurfaceWorkflowArgs) + ".";

        public static readonly Param LastDesignName = new Param(Prefix + nameof(LastDesignName), string.Empty);
        public static readonly Param LastSaveLinework = new Param(Prefix + nameof(LastSaveLinework), false);
        public static readonly Param LastCopyDesign = new Param(Prefix + nameof(LastCopyDesign), false);
        public static readonly Param LastMergeSurface = new Param(Prefix + nameof(LastMergeSurface), false);
        public static readonly Param LastUseTTM = new Param(Prefix + nameof(LastUseTTM), true);

        /// <summary>The key of the workflow's data item of the name (the boundary and lines the options hand on).</summary>
        public static string Name(string item)
        {
            return item;
        }
    }
}

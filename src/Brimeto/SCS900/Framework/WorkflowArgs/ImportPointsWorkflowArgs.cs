using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the point-file import: the style guide chosen last, the folder a file was last
    /// taken from, and whether the style-guide definition panel is to be shown next. The host keeps them.
    /// </summary>
    public class ImportPointsWorkflowArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(ImportPointsWorkflowArgs) + ".";

        public static readonly Param SelectedStyleGuideName = new Param(Name + nameof(SelectedStyleGuideName), string.Empty);
        public static readonly Param ImportFilePath = new Param(Name + nameof(ImportFilePath), string.Empty);
        public static readonly BoolParam IsEditingStyleGuide = new BoolParam(Name + nameof(IsEditingStyleGuide), false);

        /// <summary>True when the style-guide definition panel is to be shown next from the new design's panel.</summary>
        public static readonly BoolParam IsEditingStyleGuideDesign = new BoolParam(Name + nameof(IsEditingStyleGuideDesign), false);
    }
}

using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the document service's login settings: the service's URL, the user's name and
    /// password. The host keeps them between starts.
    /// </summary>
    public class VerityArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(VerityArgs) + ".";

        public static readonly Param URL = new Param(Name + nameof(URL), string.Empty);
        public static readonly Param Username = new Param(Name + nameof(Username), string.Empty);
        public static readonly Param Password = new Param(Name + nameof(Password), string.Empty);
    }
}

using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Select Point From DB workflow module
	/// </summary>
	public class SelectPointFromDBWorkflow : DataBaseSingleTaskWorkflow
	{
		/// <summary>
		/// Name of the module
		/// </summary>
		public override NLSmartString WorkflowName { get { return SCS900Strings.Workflow_SelectObjectFromDB; } }

		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="args">Workflow args</param>
		public SelectPointFromDBWorkflow(IWorkflowArgs args) : base(args, new PointSelectionTask(args)) { }
	}
}

using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Select Line From DB workflow module
	/// </summary>
	public class SelectLineRoadFromDBWorkflow : SelectObjectFromDBWorkflow
	{
		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="args">Workflow args</param>
		public SelectLineRoadFromDBWorkflow(IWorkflowArgs args)
			: base(args, SelectObjectsWorkflowArgs.SelectionFilters.LinesFromDB|SelectObjectsWorkflowArgs.SelectionFilters.RoadsFromDB)
        {
		}
	}
}

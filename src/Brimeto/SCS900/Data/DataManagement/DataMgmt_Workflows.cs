using Brimeto.Notelib;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Select Line From DB workflow module
	/// </summary>
	public class SelectLineFromDBWorkflow : DataBaseSingleTaskWorkflow
	{
		/// <summary>
		/// Name of the module
		/// </summary>
		public override NLSmartString WorkflowName { get { return SCS900Strings.Workflow_SelectObjectFromDB; } }

		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="args">Workflow args</param>
		public SelectLineFromDBWorkflow(IWorkflowArgs args) : base(args, new LineSelectTask(args)) { }
	}

	/// <summary>
	/// Select Road From DB workflow module
	/// </summary>
	public class SelectRoadFromDBWorkflow : DataBaseSingleTaskWorkflow
	{
		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="args">Workflow args</param>
		public SelectRoadFromDBWorkflow(IWorkflowArgs args) : base(args, new RoadSelectTask(args)) { }
	}

	/// <summary>
	/// Select Line Points From DB workflow module
	/// </summary>
	public class SelectPointLineFromDBWorkflow : SelectObjectFromDBWorkflow
	{
		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="args">Workflow args</param>
		public SelectPointLineFromDBWorkflow(IWorkflowArgs args) : base(args, SelectObjectsWorkflowArgs.SelectionFilters.PointsFromDB|SelectObjectsWorkflowArgs.SelectionFilters.LinesFromDB) { }
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Select Objects From DB workflow module
	/// </summary>
	public class SelectObjectFromDBWorkflow : DataPanelBasedWorkflow
    {
       

        private WorkflowPanelTask mFirstTask;

        private WorkflowPanelTask GetFirstTask()
        {
            return mFirstTask;
        }

        /// <summary>
        /// Name of the module
        /// </summary>
        public override NLSmartString WorkflowName { get { return SCS900Strings.Workflow_SelectObjectFromDB; } }

        /// <summary>
        /// When user presses Accept key. (convenience method to avoid repeating code in all derived classes)<br/>
        /// This method is the first step on the default behavior of accepting an action and switching to the next task in the sequence
        /// </summary>
        /// <returns>true if worflow can be ended after acceptance</returns>
        protected override bool OnWorkflowAccept()
        {
            return base.OnWorkflowAccept();
        }

        /// <summary>
        /// Constructor offering all object types.
        /// </summary>
        /// <param name="args">Mandatory workflow args</param>
        public SelectObjectFromDBWorkflow(IWorkflowArgs args) : this(args, unchecked((SelectObjectsWorkflowArgs.SelectionFilters)(-1)))
        {
        }


        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="args">Workflow args</param>
        public SelectObjectFromDBWorkflow(IWorkflowArgs args, SelectObjectsWorkflowArgs.SelectionFilters filter) : base(args)
        {
            ((SelectObjectsWorkflowArgs)this.Args).SelectionFilter = filter;
            // Tab order follows the order of the AddTask calls: points, lines, roads, then
            // calibration points.
            var tasks = new List<ListSelectionTask>();
            PointSelectionTask pointMgr = new PointSelectionTask(this.Args);
            AddTask(tasks, pointMgr, SelectObjectsWorkflowArgs.ObjectTypes.Point, SelectObjectsWorkflowArgs.SelectionFilters.PointsFromDB);

            AddTask(tasks, new LineSelectTask(args), SelectObjectsWorkflowArgs.ObjectTypes.Line, SelectObjectsWorkflowArgs.SelectionFilters.LinesFromDB);

            AddTask(tasks, new RoadSelectTask(args), SelectObjectsWorkflowArgs.ObjectTypes.Road, SelectObjectsWorkflowArgs.SelectionFilters.RoadsFromDB);

            // The calibration point tab is offered only when the stakeout module is licensed.
            bool isGnssLicensed = GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Stakeout);
            if (isGnssLicensed)
            {
                AddTask(tasks, new SurfaceSelectTask(args), SelectObjectsWorkflowArgs.ObjectTypes.GpsCalibrationPoint, SelectObjectsWorkflowArgs.SelectionFilters.GpsCalibrationPointsFromDB);
            }

            // A filter that matches no task leaves no tab to show, which is treated as invalid
            // arguments.
            if (tasks.Count < 1)
            {
                throw new ArgumentException();
            }

            // Falls back to the first added tab when no task matched the last object type.
            if (mFirstTask == null)
            {
                mFirstTask = tasks[0];
            }
          

            // The first tab is supplied through a delegate, so mFirstTask must be set before this
            // call.
            EnableTabView(tasks.ToArray(), this.GetFirstTask, false);
        }

        /// <summary>
        /// Adds the task only when every bit of flag is set in the current filter, and makes it the
        /// first tab when its type matches the last object type used.
        /// </summary>
        private void AddTask(List<ListSelectionTask> tasks, ListSelectionTask taskToAdd, SelectObjectsWorkflowArgs.ObjectTypes objectType, SelectObjectsWorkflowArgs.SelectionFilters flag)
        {
            // Masking with flag and comparing to flag needs all of its bits; with the all-bits
            // filter of -1 every task passes.
            if ((((SelectObjectsWorkflowArgs)this.Args).SelectionFilter & flag) != flag)
                return;

            // Whichever task matches the remembered type wins, so on return the user lands on the
            // tab used last time.
            if (SelectObjectsWorkflowArgs.LastObjectType.IntValue == (int)objectType)
            {
                mFirstTask = taskToAdd;
            }
            tasks.Add(taskToAdd);
        }
    }
}

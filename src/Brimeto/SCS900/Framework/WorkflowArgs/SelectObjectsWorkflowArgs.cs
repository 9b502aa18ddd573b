using System;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the workflows that pick an object from the job database: which kinds are
    /// offered, the kind picked last, and the object picked (DataItemKeys.InternalPoint).
    /// </summary>
    public class SelectObjectsWorkflowArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(SelectObjectsWorkflowArgs) + ".";

        /// <summary>The kinds of object, as LastObjectType keeps them.</summary>
        public enum ObjectTypes
        {
            Point = 0,
            Line = 1,
            Road = 2,
            GpsCalibrationPoint = 3
        }

        /// <summary>The kinds a workflow offers, one tab each.</summary>
        [Flags]
        public enum SelectionFilters
        {
            PointsFromDB = 1,
            LinesFromDB = 2,
            RoadsFromDB = 4,
            GpsCalibrationPointsFromDB = 8
        }

        public static readonly Param LastObjectType = new Param(Name + nameof(LastObjectType), 0);
        public static readonly Param IncludeArcsCircles = new Param(Name + nameof(IncludeArcsCircles), false);

        /// <summary>Lists every point and the job's own lines, until a caller sets other data.</summary>
        public SelectObjectsWorkflowArgs()
        {
            SetData(DataItemKeys.JobID, uint.MaxValue);
            SetData(WorkflowArgsParamId.Object, (Workflow.ObjectTypes)0);
        }

        public SelectionFilters SelectionFilter
        {
            get => (SelectionFilters)GetData(nameof(SelectionFilter));
            set => SetData(nameof(SelectionFilter), value);
        }
    }
}

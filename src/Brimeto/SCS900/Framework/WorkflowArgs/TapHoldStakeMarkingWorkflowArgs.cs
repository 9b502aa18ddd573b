using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// Arguments of the stake report of a tapped point: its title, the point's name and the kind of
	/// report.
	/// </summary>
	public class TapHoldStakeMarkingWorkflowArgs : BaseWorkflowArgs
	{
		public enum eTapHoldStakeReportType
		{
			Point, RoadSurfacePoint, PointForMarking, CheckPointForRecord, CheckPointForMarking, StakeReport,
			LineOutForMarking, NonRoadSurfacePoint
		}

		public NLSmartString StakeReportTitle
		{
			get { return (NLSmartString)GetData(nameof(StakeReportTitle)); }
			set { SetData(nameof(StakeReportTitle), value); }
		}

		public NLSmartString StakedPointName
		{
			get { return (NLSmartString)GetData(nameof(StakedPointName)); }
			set { SetData(nameof(StakedPointName), value); }
		}
	}
}

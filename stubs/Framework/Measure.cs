// Stand-in for the host's measure-points feature (Brimeto.SCS900.FeatureSet) and the keys of the data
// it hands the module's save-point workflow (WORKFLOW_ADD_POINT): a shot is taken with the instrument
// (the console asks for it) and saved through the module, as the host's measuring does.
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Framework.Workflow
{
	/// <summary>Keys of the measured point's data in the save-point workflow's args.</summary>
	public static class WorkflowConstant
	{
		/// <summary>The measured location (NLLocation).</summary>
		public const string RawLocation = "RawLocation";
		/// <summary>What the device measured (IDeviceData).</summary>
		public const string DeviceData = "DeviceData";
		/// <summary>The point's subtype (jobPointSubType).</summary>
		public const string PointType = "PointType";
		/// <summary>Which name the point takes (PointNameTypes).</summary>
		public const string PointNameType = "PointNameType";
		/// <summary>The name of a point that is measured again (string).</summary>
		public const string PointName = "PointName";
		/// <summary>The name of the string (line) the point is measured on; empty for none.</summary>
		public const string StreetName = "StreetName";
		public const string OffsetData = "OffsetData";
		public const string InspectionResultGroup = "InspectionResultGroup";
	}

	/// <summary>Which name a saved point takes.</summary>
	[Flags]
	public enum PointNameTypes
	{
		NextDefaultPointName = 1,
		NextDefaultLinePointName = 2,
		EditPointName = 4,
		PointManuallyEntered = 8,
		/// <summary>The next free name after the job's last point's.</summary>
		WholeNumber = 16
	}
}

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>Keys of the save-point panel's data in the workflow args.</summary>
	public static class WorkflowArgsNames
	{
		/// <summary>How the panel offers the name (PointNameTypes).</summary>
		public const string PointNameTypeParamName = "PointNameTypeParam";
		/// <summary>The check-report issue to send with the point.</summary>
		public const string IssueParamName = "Issue";
	}
}

namespace Brimeto.SCS900.FeatureSet
{
	/// <summary>
	/// Measures a point: the instrument takes the shot (typed at the console) and the module's
	/// WORKFLOW_ADD_POINT saves it, offering the next point name.
	/// </summary>
	public class MeasurePointWorkflow : IWorkflow
	{
		public MeasurePointWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public bool Execute()
		{
			TSShotData shot;
			NLLocation location = InstrumentsInterface.TheInstruments.MeasurePoint(out shot);
			if (location == null)
				return false;
			IWorkflow save = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_ADD_POINT);
			save.Args.SetData(WorkflowConstant.RawLocation, location);
			save.Args.SetData(WorkflowConstant.DeviceData, new TsDeviceData(shot));
			save.Args.SetData(WorkflowConstant.PointType, jobPointSubType.PlainPoint);
			save.Args.SetData(WorkflowConstant.PointNameType, PointNameTypes.NextDefaultPointName);
			save.Args.SetData(WorkflowArgsNames.PointNameTypeParamName, PointNameTypes.PointManuallyEntered);
			save.Args.SetData(WorkflowConstant.StreetName, string.Empty);
			return save.Execute();
		}
	}
}

namespace Brimeto.SCS900.Framework.Workflow
{
	/// <summary>
	/// Keys of the data that the total station's measuring workflows hand back (the shot) and that a
	/// measured point is handed to the save-point workflow under (those of WorkflowConstant).
	/// </summary>
	public static class DataTypes
	{
		/// <summary>False: the measuring workflow shows its panels.</summary>
		public const string HIDE_UI = "HIDE_UI";
		/// <summary>The shot a measuring workflow took (TSShotData).</summary>
		public const string TS_SHOT_DATA = "TS_SHOT_DATA";
		public const string POINT_LOCATION = WorkflowConstant.RawLocation;
		public const string CORRECTED_SHOT_DATA = WorkflowConstant.DeviceData;
		public const string POINT_FEATURE_TYPE = WorkflowConstant.PointType;
		public const string POINT_NAME_TYPE = WorkflowConstant.PointNameType;
		public const string POINT_NAME = WorkflowConstant.PointName;
		/// <summary>The string (line) the point is measured on: empty for none.</summary>
		public const string POINT_LIBRARY_LINEAR_FINISH_DATE = WorkflowConstant.StreetName;
	}
}

namespace Brimeto.SCS900.FeatureSet
{
	/// <summary>
	/// The total station's measuring (WORKFLOW_TOPOGRAPHY_TS_MEASURE) and averaging
	/// (WORKFLOW_TOPOGRAPHY_TS_AVERAGING): the instrument takes a shot (typed at the console) and
	/// hands it back under DataTypes.TS_SHOT_DATA; the instrument keeps it as its last shot.
	/// </summary>
	public class TsMeasureWorkflow : IWorkflow
	{
		public TsMeasureWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public bool Execute()
		{
			TSShotData shot;
			if (InstrumentsInterface.TheInstruments.MeasurePoint(out shot) == null)
				return false;
			InstrumentsInterface.TheInstruments.LastShot = shot;
			Args.SetData(DataTypes.TS_SHOT_DATA, shot);
			return true;
		}
	}

	/// <summary>
	/// The damping of the total station's averaged measurement (WORKFLOW_TOPOGRAPHY_DAMPING): hands back
	/// the instrument's last shot as it is (the stand-in instrument's shots need no damping).
	/// </summary>
	public class TsDampingWorkflow : IWorkflow
	{
		public TsDampingWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public bool Execute()
		{
			Args.SetData(DataTypes.TS_SHOT_DATA, InstrumentsInterface.TheInstruments.LastShot);
			return true;
		}
	}
}

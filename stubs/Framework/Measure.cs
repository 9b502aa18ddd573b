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
		PointManuallyEntered = 8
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

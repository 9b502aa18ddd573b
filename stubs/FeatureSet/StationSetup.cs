// Stand-in for the host's total-station setup (a known station and backsight): the station point (its
// name, north, east and elevation), the instrument height, the backsight point and its target height
// are typed at the console, the backsight is measured (a typed shot) and the setup is handed into the
// job as the host's setup hands it in (a station setup record of the job). The host's features build
// this against the module, so it is compiled with it.
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.FeatureSet
{
	/// <summary>
	/// Sets the total station up on a known station: asks the station (name north east elevation), the
	/// instrument height, the backsight (name north east elevation) and its target height, takes the
	/// shot to the backsight and keeps the setup in the job: the station, and the backsight with its
	/// observation from the station (horizontal angle from north, zenith angle, slope distance).
	/// </summary>
	public class StationSetupWorkflow : IWorkflow
	{
		public StationSetupWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public bool Execute()
		{
			ConsoleUIFactory ui = WorkflowManager.Instance.UIFactory;
			double[] station, instrumentHeight, backsight, targetHeight;
			string[] stationName = ui.ReadValues("station (name north east elevation):", 1, 3, out station);
			if (stationName == null || ui.ReadValues("instrument height:", 0, 1, out instrumentHeight) == null)
				return false;
			string[] backsightName = ui.ReadValues("backsight (name north east elevation):", 1, 3, out backsight);
			if (backsightName == null || ui.ReadValues("target height:", 0, 1, out targetHeight) == null)
				return false;
			TSShotData shot;
			NLLocation measured = InstrumentsInterface.TheInstruments.MeasurePoint(out shot);
			if (measured == null)
				return false;

			double north = measured.y - station[0], east = measured.x - station[1];
			double horizontal = Math.Sqrt(north * north + east * east), rise = measured.z + targetHeight[0] - station[2] - instrumentHeight[0];
			TsSetupRecord setup = (TsSetupRecord)SCS900ShapeObjectDB.Instance.CreateTsStationSetupRecord();
			setup.Points.Add(new JOB_TS_SETUP_POINT
			{
				wzPointName = stationName[0], ePointRecSubType = jobPointSubType.jobTSP_TS_STA_STATION, dInstrumentHeight = instrumentHeight[0],
				dDesignN = station[0], dDesignE = station[1], dDesignElv = station[2], dMeasuredN = station[0], dMeasuredE = station[1], dMeasuredElv = station[2]
			});
			setup.Points.Add(new JOB_TS_SETUP_POINT
			{
				wzPointName = backsightName[0], ePointRecSubType = jobPointSubType.jobTSP_TS_STA_BACKSIGHT, dTargetHeight = targetHeight[0],
				dDesignN = backsight[0], dDesignE = backsight[1], dDesignElv = backsight[2], dMeasuredN = measured.y, dMeasuredE = measured.x, dMeasuredElv = measured.z,
				dHA = NLMath.Mod2PI(Math.Atan2(east, north)), dVA = Math.Atan2(horizontal, rise), dSD = Math.Sqrt(horizontal * horizontal + rise * rise)
			});
			setup.Targets.Add(new JOB_TS_SETUP_POINT_TARGET_INFO());
			setup.Targets.Add(new JOB_TS_SETUP_POINT_TARGET_INFO { dTargetHeight = targetHeight[0] });
			setup.Accuracy = new JOB_TOTAL_STATION_ACCURACY { dHorzAngleAccuracy = NLConstants.MissingDoubleValue, dVertAngleAccuracy = NLConstants.MissingDoubleValue };
			return true;
		}
	}
}

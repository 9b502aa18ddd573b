/*
 * Base for workflow panel tasks that take a total station shot, turn it into a location and store
 * it as a job point. Static fields keep a reference point, check points, stored points and flags
 * shared by every instance and subclass; IsNearKnownPoint tests a location against some of them.
 * ApplyPrismSettings and ApplyTargetSettings push the prism type, target id and prism constant to
 * the instrument singleton, chosen from MeasureupSettings values. TryMeasurePoint runs a measure,
 * averaging or damping workflow, computes the point from the current station, then passes the shot
 * and location to AddMeasuredPoint, which runs the add-point workflow. The instrument's HR is set
 * to zero by ApplyTargetSettings, set to an excavator height by TryMeasurePoint for some settings,
 * and read as the target height on TryMeasurePoint's non-DR paths.
 */
using System.Drawing;
using System.Threading;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Authentication;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.GeoIDs;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.UI;
using Brimeto.SCS900.Framework.Units;
using Brimeto.SCS900.Framework.Utilities;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources.Strings;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement {
  /// <summary>
  /// Abstract base: OnAction does nothing but return true, so subclasses drive measuring through
  /// the protected methods.
  /// </summary>
  internal abstract class PointMeasureTask : WorkflowPanelTask {
    /// <summary>
    /// Static, so it is shared across all task instances; null means unset, and IsNearKnownPoint
    /// skips null slots.
    /// </summary>
    public static NLLocation ReferencePoint = null;
    /// <summary>
    /// Of these check points, IsNearKnownPoint reads only One, Two, Three, Six and Seven; the rest
    /// are not read in this file.
    /// </summary>
    public static NLLocation CheckPointOne = null;
    public static NLLocation CheckPointTwo = null;
    public static NLLocation CheckPointThree = null;
    public static NLLocation CheckPointFour = null;
    public static NLLocation CheckPointFive = null;
    public static NLLocation CheckPointSix = null;
    public static NLLocation CheckPointSeven = null;
    public static NLLocation CheckPointEight = null;
    public static NLLocation CheckPointNine = null;
    public static NLLocation CheckPointTen = null;
    public static NLLocation CheckPointEleven = null;
    public static NLLocation CheckPointTwelve = null;
    public static NLLocation CheckPointThirteen = null;
    public static NLLocation CheckPointFourteen = null;
    public static NLLocation CheckPointFifteen = null;
    public static NLLocation CheckPointSixteen = null;
    public static NLLocation CheckPointSeventeen = null;
    public static NLLocation CheckPointEighteen = null;
    public static NLLocation CheckPointNineteen = null;
    public static NLLocation CheckPointTwenty = null;
    public static NLLocation CheckPointTwentyOne = null;
    public static NLLocation CheckPointTwentyTwo = null;
    public static NLLocation CheckPointTwentyThree = null;
    public static NLLocation CheckPointTwentyFour = null;
    public static NLLocation CheckPointTwentyFive = null;
    /// <summary>
    /// Static flags shared by all tasks; nothing in this file reads or writes them.
    /// </summary>
    public static bool IsAutoRecordEnabled = false;
    public static bool IsWeakSignalEnabled = false;
    public static bool IsLaserPointerOn = false;
    /// <summary>
    /// Static stored-point slots shared by all tasks; nothing in this file reads them.
    /// </summary>
    public static NLLocation StoredPoint01 = null;
    public static NLLocation StoredPoint02 = null;
    public static NLLocation StoredPoint03 = null;
    public static NLLocation StoredPoint04 = null;
    public static NLLocation StoredPoint05 = null;
    public static NLLocation StoredPoint06 = null;
    public static NLLocation StoredPoint07 = null;
    public static NLLocation StoredPoint08 = null;
    public static NLLocation StoredPoint09 = null;
    public static NLLocation StoredPoint10 = null;
    public static NLLocation StoredPoint11 = null;
    public static NLLocation StoredPoint12 = null;
    public static NLLocation StoredPoint13 = null;
    public static NLLocation StoredPoint14 = null;
    public static NLLocation StoredPoint15 = null;
    public static NLLocation StoredPoint16 = null;
    public static NLLocation StoredPoint17 = null;
    public static NLLocation StoredPoint18 = null;
    public static NLLocation StoredPoint19 = null;
    public static NLLocation StoredPoint20 = null;
    public static NLLocation StoredPoint21 = null;
    public static NLLocation StoredPoint22 = null;
    public static NLLocation StoredPoint23 = null;
    public static NLLocation StoredPoint24 = null;
    public static NLLocation StoredPoint25 = null;
    public static NLLocation StoredPoint26 = null;
    public static NLLocation StoredPoint27 = null;
    public static NLLocation StoredPoint28 = null;
    public static NLLocation StoredPoint29 = null;
    public static NLLocation StoredPoint30 = null;
    public static NLLocation StoredPoint31 = null;
    public static NLLocation StoredPoint32 = null;
    public static NLLocation StoredPoint33 = null;
    public static NLLocation StoredPoint34 = null;
    public static NLLocation StoredPoint35 = null;
    public static NLLocation StoredPoint36 = null;
    public static NLLocation StoredPoint37 = null;
    public static NLLocation StoredPoint38 = null;
    public static NLLocation StoredPoint39 = null;
    public static NLLocation StoredPoint40 = null;
    public static NLLocation StoredPoint41 = null;
    public static NLLocation StoredPoint42 = null;
    public static NLLocation StoredPoint43 = null;
    public static NLLocation StoredPoint44 = null;
    public static NLLocation StoredPoint45 = null;
    public static NLLocation StoredPoint46 = null;
    public static NLLocation StoredPoint47 = null;
    public static NLLocation StoredPoint48 = null;

    /// <summary>
    /// Public and never assigned in this file.
    /// </summary>
    public IGCClickableTextControl ClickableTextControl;

    public PointMeasureTask(IWorkflowArgs args) : base(args) {}

    /// <summary>
    /// Returns false when the location lies under 0.1 slope distance from a checked point other
    /// than itself, and true otherwise. A slot counts only if it is non-null, differs from the
    /// argument under NLLocation's != and SlopeDistance succeeds. Machine 1 checks only
    /// ReferencePoint and CheckPointOne; any other machine checks CheckPointTwo, ReferencePoint,
    /// CheckPointThree, CheckPointOne, CheckPointSix and CheckPointSeven. Example: a location 0.05
    /// from CheckPointTwo on machine 2 returns false.
    /// </summary>
    internal bool IsNearKnownPoint(NLLocation location) {
      double distance;
      if (MeasureupSettings.Machine.IntValue == 1) {
        if (location != ReferencePoint && ReferencePoint != null && (location.SlopeDistance(ReferencePoint, out distance) && distance < 0.1))
          return false;
        if (location != CheckPointOne && CheckPointOne != null && (location.SlopeDistance(CheckPointOne, out distance) && distance < 0.1))
          return false;
        return true;
      }

      if (location != CheckPointTwo && CheckPointTwo != null && (location.SlopeDistance(CheckPointTwo, out distance) && distance < 0.1))
        return false;
      if (location != ReferencePoint && ReferencePoint != null && (location.SlopeDistance(ReferencePoint, out distance) && distance < 0.1))
        return false;
      if (location != CheckPointThree && CheckPointThree != null && (location.SlopeDistance(CheckPointThree, out distance) && distance < 0.1))
        return false;
      if (location != CheckPointOne && CheckPointOne != null && (location.SlopeDistance(CheckPointOne, out distance) && distance < 0.1))
        return false;
      if (location != CheckPointSix && CheckPointSix != null && (location.SlopeDistance(CheckPointSix, out distance) && distance < 0.1))
        return false;
      // Same skip as the earlier checks: a location that is CheckPointSeven is not compared with
      // itself, and since this is the last slot it can return true at once.
      if (location == CheckPointSeven)
        return true;
      if (CheckPointSeven != null && (location.SlopeDistance(CheckPointSeven, out distance) && (distance < 0.1)))
        return false;
      return true;
    }

    /// <summary>
    /// Chooses a prism type in one of three branches, then always sets the prism constant.
    /// </summary>
    protected void ApplyPrismSettings() {
      // Machine 2 configures a no-prism survey with USER_PRISM type, laser pointer off.
      if (MeasureupSettings.Machine.IntValue == 2) {
        InstrumentsInterface.TheInstruments.SetTargetId(0, InstrumentsInterface.PrismModes.NoPrism);
        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.USER_PRISM);
        // Weak-signal mode is set only on RLC-capable instruments, and DR distances and standard
        // deviation only on MD or SXMultiSensor ones.
        if (InstrumentsInterface.TheInstruments.IsInstrumentCapable(InstrumentCapabilities.RLC))
          InstrumentsInterface.TheInstruments.SetWeakSignalMode(TsSetupArgs.UseWeakSignal.BoolValue);
        if (InstrumentsInterface.TheInstruments.IsInstrumentCapable(InstrumentCapabilities.MD) ||
            InstrumentsInterface.TheInstruments.IsInstrumentCapable(InstrumentCapabilities.SXMultiSensor))
          InstrumentsInterface.TheInstruments.SetDRSettings(TsSetupArgs.LastDrMinDist.DoubleValue,
            TsSetupArgs.LastDrMaxDist.DoubleValue, TsSetupArgs.LastDrStdDev.DoubleValue);
        InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.SURVEY_NOPRISM);
        InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
      }
      else if (MeasureupSettings.DefaultPrismType.IntValue == 1) {
        InstrumentsInterface.TheInstruments.SetTargetId(0, InstrumentsInterface.PrismModes.NoPrism);
        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.SURVEY_POLE);
      }
      else {
        InstrumentsInterface.TheInstruments.SetTargetId(0, InstrumentsInterface.PrismModes.NoPrism);
        InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
      }

      // This runs after every branch above, including machine 2. A custom prism uses the user
      // constant as given; the other cases scale GetPrismConstant by 1000, so a constant of 0.03
      // is set as 30.
      if (ChangeTargetArgs.GetChangeTargetType == PrismTypes.CUSTOM_PRISM)
        InstrumentsInterface.TheInstruments.SetInstrumentPrismConstant(ChangeTargetArgs.ChangeTargetConstant.DoubleValue);
      else if (MeasureupSettings.DefaultPrismType.IntValue > 0)
        InstrumentsInterface.TheInstruments.SetInstrumentPrismConstant(
          InstrumentsInterface.TheInstruments.GetPrismConstant(PrismTypes.SURVEY_POLE) * 1000.0);
      else
        InstrumentsInterface.TheInstruments.SetInstrumentPrismConstant(
          InstrumentsInterface.TheInstruments.GetPrismConstant(ChangeTargetArgs.GetChangeTargetType) * 1000.0);
    }

    /// <summary>
    /// With LeftTargetType 0 the given targetId is used with ACQUIRE_RIGHT_PRISM and ROUND_MINI;
    /// otherwise targetId is ignored, the id is 0 with NoPrism and the type is CIRCULAR_PRISM.
    /// </summary>
    protected void ApplyTargetSettings(int targetId) {
      if (MeasureupSettings.LeftTargetType.IntValue == 0) {
        InstrumentsInterface.TheInstruments.SetTargetId(targetId, InstrumentsInterface.PrismModes.ACQUIRE_RIGHT_PRISM);
        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ROUND_MINI);
      }
      else {
        InstrumentsInterface.TheInstruments.SetTargetId(0, InstrumentsInterface.PrismModes.NoPrism);
        InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.CIRCULAR_PRISM);
      }
      // Resetting HR here makes it the target height that TryMeasurePoint's non-DR paths use,
      // unless that method overwrites it.
      InstrumentsInterface.TheInstruments.HR = 0;
      // Blocks the calling thread for half a second after the target changes.
      Thread.Sleep(500);
    }

    /// <summary>
    /// Returns false if a workflow fails or the computed location is invalid; location stays null
    /// when a workflow fails first. The result otherwise is AddMeasuredPoint's return value.
    /// </summary>
    protected bool TryMeasurePoint(out NLLocation location, string pointName) {
      double targetHeight = 0.0;
      location = null;
      // For machine 2 or 4 or curb counter 1, HR and the averaging height become target height
      // plus vertical offset, e.g. 1.5 + 0.2 = 1.7.
      if (MeasureupSettings.Machine.IntValue == 2 || MeasureupSettings.Curb_n_Gutter_Counter_ID.IntValue == 1 || MeasureupSettings.Machine.IntValue == 4) {
        SetDoubleParamValue(TsSetupArgs.LastAveragingModeHt,
          ChangeTargetArgs.Height_of_Target_Excavator.DoubleValue + ChangeTargetArgs.Height_of_Vertical_Offset_Excavator.DoubleValue);
        InstrumentsInterface.TheInstruments.HR =
          ChangeTargetArgs.Height_of_Target_Excavator.DoubleValue + ChangeTargetArgs.Height_of_Vertical_Offset_Excavator.DoubleValue;
      }

      // DR mode under those same settings: DR_AVG_Indicator 0 takes a single measurement, any
      // other value averages.
      if ((MeasureupSettings.Machine.IntValue == 2 || MeasureupSettings.Curb_n_Gutter_Counter_ID.IntValue == 1 || MeasureupSettings.Machine.IntValue == 4) &&
          InstrumentsInterface.TheInstruments.IsInDRMode) {
        if (MeasureupSettings.DR_AVG_Indicator.IntValue == 0) {
          var measureWorkflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_TOPOGRAPHY_TS_MEASURE);
          measureWorkflow.Args.SetData(DataTypes.HIDE_UI, false);
          if (!ExecuteWorkflow(measureWorkflow)) return false;
          var measuredShot = (TSShotData) measureWorkflow.Args.GetData(DataTypes.TS_SHOT_DATA);
          // Horizontal and vertical distances are computed into the shot in place before the point
          // is derived from it.
          InstrumentsInterface.TheInstruments.ComputeHdVd(ref measuredShot);
          // Without a valid station setup the point is computed from a 3D zero location instead.
          var measureStation = InstrumentsInterface.TheInstruments.StationSetupValid
            ? InstrumentsInterface.TheInstruments.CurrentStation.Location
            : NLLocation.Get3dZeroLocation();
          // The DR paths pass targetHeight, which is always 0.0, so the HR set above is not used
          // for this point.
          location = InstrumentsInterface.TheInstruments.CalculateNextPtFromShot(measureStation, measuredShot, targetHeight);
          if (!location.IsValid()) return false;
          return AddMeasuredPoint(measuredShot, location, pointName);
        }

        var averagingWorkflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_TOPOGRAPHY_TS_AVERAGING);
        averagingWorkflow.Args.SetData(DataTypes.HIDE_UI, false);
        if (!ExecuteWorkflow(averagingWorkflow)) return false;
        var averagedShot = (TSShotData) averagingWorkflow.Args.GetData(DataTypes.TS_SHOT_DATA);
        InstrumentsInterface.TheInstruments.ComputeHdVd(ref averagedShot);
        var averagingStation = InstrumentsInterface.TheInstruments.StationSetupValid
          ? InstrumentsInterface.TheInstruments.CurrentStation.Location
          : NLLocation.Get3dZeroLocation();
        location = InstrumentsInterface.TheInstruments.CalculateNextPtFromShot(averagingStation, averagedShot, targetHeight);
        if (!location.IsValid()) return false;
        return AddMeasuredPoint(averagedShot, location, pointName);
      }

      // Not in DR mode: Target_AVG_Indicator 0 takes a single measurement using HR as the target
      // height.
      if (MeasureupSettings.Target_AVG_Indicator.IntValue == 0) {
        var workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_TOPOGRAPHY_TS_MEASURE);
        workflow.Args.SetData(DataTypes.HIDE_UI, false);
        if (!ExecuteWorkflow(workflow)) return false;
        var shotData = (TSShotData) workflow.Args.GetData(DataTypes.TS_SHOT_DATA);
        InstrumentsInterface.TheInstruments.ComputeHdVd(ref shotData);
        var stationLocation = InstrumentsInterface.TheInstruments.StationSetupValid
          ? InstrumentsInterface.TheInstruments.CurrentStation.Location
          : NLLocation.Get3dZeroLocation();
        location = InstrumentsInterface.TheInstruments.CalculateNextPtFromShot(stationLocation, shotData,
          InstrumentsInterface.TheInstruments.HR);
        if (!location.IsValid()) return false;
        return AddMeasuredPoint(shotData, location, pointName);
      }

      // Averaging runs first and must succeed, but the shot is read from the damping workflow's
      // args, not from the averaging workflow.
      var averaging = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_TOPOGRAPHY_TS_AVERAGING);
      averaging.Args.SetData(DataTypes.HIDE_UI, false);
      if (!ExecuteWorkflow(averaging)) return false;
      var damping = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_TOPOGRAPHY_DAMPING);
      if (!ExecuteWorkflow(damping)) return false;
      var dampedShot = (TSShotData) damping.Args.GetData(DataTypes.TS_SHOT_DATA);
      InstrumentsInterface.TheInstruments.ComputeHdVd(ref dampedShot);
      var station = InstrumentsInterface.TheInstruments.StationSetupValid
        ? InstrumentsInterface.TheInstruments.CurrentStation.Location
        : NLLocation.Get3dZeroLocation();
      location = InstrumentsInterface.TheInstruments.CalculateNextPtFromShot(station, dampedShot, InstrumentsInterface.TheInstruments.HR);

      if (!location.IsValid()) return false;
      return AddMeasuredPoint(dampedShot, location, pointName);
    }

    /// <summary>
    /// Stores the point through the add-point workflow with its UI hidden, named by pointName with
    /// whole-number naming; returns true whatever ExecuteWorkflow returns.
    /// </summary>
    private bool AddMeasuredPoint(TSShotData shotData, NLLocation location, string pointName) {
      var workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WORKFLOW_ADD_POINT);
      workflow.Args.SetData(DataTypes.POINT_LIBRARY_LINEAR_FINISH_DATE, string.Empty);
      workflow.Args.SetData(DataTypes.POINT_LOCATION, location);
      workflow.Args.SetData(DataTypes.CORRECTED_SHOT_DATA, new TsDeviceData(shotData));
      workflow.Args.SetData(DataTypes.POINT_FEATURE_TYPE, jobPointSubType.Point);
      workflow.Args.SetData(DataTypes.POINT_NAME_TYPE, PointNameTypes.WholeNumber);
      workflow.Args.SetData(DataTypes.POINT_NAME, pointName);
      workflow.Args.HideUI = true;
      ExecuteWorkflow(workflow);
      return true;
    }

    /// <summary>
    /// Returns true with no further work.
    /// </summary>
    protected override bool OnAction() {
      return true;
    }
  }
}

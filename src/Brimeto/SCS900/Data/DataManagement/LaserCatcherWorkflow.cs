/*
 * Builds the excavator laser-catcher measurement panel as a clickable bitmap with five regions,
 * each wired to its own handler. Region 0 measures a point and stores it in the shared static
 * PointMeasureTask.StoredPoint09, which validation needs before the task can finish. Regions 1 to
 * 4 choose direct-reflex or target measurement, each single or averaged. Each does this by
 * highlighting its region, writing an averaging flag parameter, switching instrument modes and
 * running a sub-workflow. Bitmap index 1 marks a region as selected and 0 as unselected, and
 * OnCreatePanel must run before any handler because it assigns catcherControl.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Distance;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Common;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.ProData;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using System;
using System.Threading;

namespace Brimeto.SCS900.Data.DataManagement
{
	internal class LaserCatcherWorkflow : PointMeasureTask
	{
		/// <summary>
		/// Assigned only in OnCreatePanel, and every helper and handler below dereferences it, so
		/// none of them can run before the panel exists.
		/// </summary>
		private IGCClickableBitmapControl catcherControl;

		public override NLSmartString TaskName
		{
			get
			{
				return SCS900Strings.Task_Excavator_Laser_Catcher_measurement;
			}
		}

		public LaserCatcherWorkflow(IWorkflowArgs args) : base(args)
		{
		}

		/// <summary>
		/// The region numbers 0 to 4 wired here must match the fixed indices used by
		/// ResetStoredPoint, OnMeasurePointClick and the four Select handlers.
		/// </summary>
		protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory uiFactory)
		{
			this.catcherControl = uiFactory.CreateClickableBitmapControl(SCS900Bitmaps.Excavator_Laser_Catcher, "");
			this.catcherControl.SetRegionClickEventHandler(0, new EventHandler(this.OnMeasurePointClick));
			this.catcherControl.SetRegionClickEventHandler(1, new EventHandler(this.OnDirectReflexClick));
			this.catcherControl.SetRegionClickEventHandler(2, new EventHandler(this.OnTargetClick));
			this.catcherControl.SetRegionClickEventHandler(3, new EventHandler(this.OnDirectReflexAverageClick));
			this.catcherControl.SetRegionClickEventHandler(4, new EventHandler(this.OnTargetAverageClick));
			panel.AddControl(this.catcherControl);
			// Clears any point left in the static by an earlier run, so validation cannot pass on
			// stale data; it must come after the control is created because it also resets region
			// 0's bitmap.
			this.ResetStoredPoint();
			this.ApplyPrismSettings();
			// Blocks the calling thread for 500 ms after the prism settings are applied and before
			// the laser pointer is switched off.
			Thread.Sleep(500);
			InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
			return true;
		}

		/// <summary>
		/// Fails with Err_NeedAllPoints until region 0 has produced a point. On success it also
		/// writes 0 to DR_AVG_Indicator, while Target_AVG_Indicator keeps whatever the last target
		/// selection wrote.
		/// </summary>
		protected override bool OnValidateData(out NLSmartString errorMsg)
		{
			if (PointMeasureTask.StoredPoint09 == null)
			{
				errorMsg = SCS900Strings.Err_NeedAllPoints;
				return false;
			}
			this.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
			errorMsg = null;
			return true;
		}

		/// <summary>
		/// Highlights only the target region, writes 0 to Target_AVG_Indicator and puts the
		/// instrument into standard mode with direct reflex and the laser pointer off and autolock
		/// on, then runs the ChangeTarget workflow. If that workflow returns false, the method
		/// stops with these settings already applied. Otherwise it re-reads the prism type and
		/// configures the instrument for it: the three active-target types get a measure mode and
		/// the target ID from ChangeTargetArgs, Prism360 stays in standard mode, reflective tape
		/// drops autolock, and any other type takes ChangeTargetArgs.GetChangeTargetType.
		/// </summary>
		private void SelectTargetMeasurement(int directReflexRegion, int targetRegion, int directReflexAverageRegion, int targetAverageRegion)
		{
			this.catcherControl.SetRegionBitmapIndex(targetRegion, 1);
			this.catcherControl.SetRegionBitmapIndex(directReflexRegion, 0);
			this.catcherControl.SetRegionBitmapIndex(directReflexAverageRegion, 0);
			this.catcherControl.SetRegionBitmapIndex(targetAverageRegion, 0);
			this.SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 0);
			InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
			InstrumentsInterface.TheInstruments.SetDRMode(false);
			InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
			InstrumentsInterface.TheInstruments.SetAutolock(true);
			if (!base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.ChangeTarget)))
			{
				return;
			}
			if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget)
			{
				// For ActiveTarget the measure mode is given PrismModes.Passive while the target
				// ID is given PrismModes.Active, unlike the two branches below, which pass the
				// same mode to both calls.
				InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Passive, 4);
				InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Active);
				InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget);
			}
			else
			{
				if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTargetLongRange)
				{
					InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.ActiveLongRange, 4);
					InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveLongRange);
					InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTargetLongRange);
				}
				else
				{
					if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget360)
					{
						InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Active360, 4);
						InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Active360);
						InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget360);
					}
					else
					{
						if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() != PrismTypes.Prism360)
						{
							// Reflective tape is the only branch that turns off the autolock
							// enabled before the workflow ran.
							if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ReflectiveTape)
							{
								InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
								InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ReflectiveTape);
								InstrumentsInterface.TheInstruments.SetAutolock(false);
								return;
							}
							// Any type not matched above, such as a passive prism, is replaced by
							// the type chosen in the ChangeTarget workflow, with no measure mode
							// or target ID set.
							InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
							return;
						}
						InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
						InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Prism360);
					}
				}
			}
		}

		/// <summary>
		/// Differs from SelectTargetMeasurement only in which region is highlighted and in writing
		/// 1 to Target_AVG_Indicator. The prism branches after the workflow are identical, so a
		/// change to one method's branching should be mirrored in the other.
		/// </summary>
		private void SelectTargetAverageMeasurement(int directReflexRegion, int targetRegion, int directReflexAverageRegion, int targetAverageRegion)
		{
			this.catcherControl.SetRegionBitmapIndex(targetAverageRegion, 1);
			this.catcherControl.SetRegionBitmapIndex(1, 0);
			this.catcherControl.SetRegionBitmapIndex(directReflexAverageRegion, 0);
			this.catcherControl.SetRegionBitmapIndex(targetRegion, 0);
			this.catcherControl.SetRegionBitmapIndex(directReflexRegion, 0);
			this.SetIntParamValue(MeasureupSettings.Target_AVG_Indicator, 1);
			InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
			InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
			InstrumentsInterface.TheInstruments.SetDRMode(false);
			InstrumentsInterface.TheInstruments.SetAutolock(true);
			if (!base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.ChangeTarget)))
			{
				return;
			}
			if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget)
			{
				InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Passive, 4);
				InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Active);
				InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget);
			}
			else
			{
				if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTargetLongRange)
				{
					InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.ActiveLongRange, 4);
					InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.ActiveLongRange);
					InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTargetLongRange);
				}
				else
				{
					if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ActiveTarget360)
					{
						InstrumentsInterface.TheInstruments.SetMeasureMode(false, InstrumentsInterface.PrismModes.Active360, 4);
						InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.Active360);
						InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ActiveTarget360);
					}
					else
					{
						if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() != PrismTypes.Prism360)
						{
							if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.ReflectiveTape)
							{
								InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
								InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.ReflectiveTape);
								InstrumentsInterface.TheInstruments.SetAutolock(false);
								return;
							}
							InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
							return;
						}
						InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Standard);
						InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Prism360);
					}
				}
			}
		}

		/// <summary>
		/// Switches prism type, instrument mode and DR mode to direct reflex before running the
		/// DirectReflexMeasure workflow, and writes 0 to DR_AVG_Indicator. The laser pointer is
		/// turned off only when the workflow returns true; on false its state is left as the
		/// workflow left it.
		/// </summary>
		private void SelectDirectReflexMeasurement(int directReflexRegion, int targetRegion, int directReflexAverageRegion, int targetAverageRegion)
		{
			this.catcherControl.SetRegionBitmapIndex(directReflexRegion, 1);
			this.catcherControl.SetRegionBitmapIndex(targetRegion, 0);
			this.catcherControl.SetRegionBitmapIndex(directReflexAverageRegion, 0);
			this.catcherControl.SetRegionBitmapIndex(targetAverageRegion, 0);
			this.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 0);
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.DirectReflex);
			InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.DirectReflex);
			InstrumentsInterface.TheInstruments.SetDRMode(true);
			if (!base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.DirectReflexMeasure)))
			{
				return;
			}
			InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
		}

		/// <summary>
		/// Averaged counterpart of SelectDirectReflexMeasurement: it writes 1 to DR_AVG_Indicator,
		/// uses DirectReflexAveraging mode and the DirectReflexAverageMeasure workflow, and turns
		/// the laser pointer off only on success.
		/// </summary>
		private void SelectDirectReflexAverageMeasurement(int directReflexRegion, int targetRegion, int directReflexAverageRegion, int targetAverageRegion)
		{
			this.catcherControl.SetRegionBitmapIndex(directReflexAverageRegion, 1);
			this.catcherControl.SetRegionBitmapIndex(directReflexRegion, 0);
			this.catcherControl.SetRegionBitmapIndex(targetRegion, 0);
			this.catcherControl.SetRegionBitmapIndex(targetAverageRegion, 0);
			this.SetIntParamValue(MeasureupSettings.DR_AVG_Indicator, 1);
			InstrumentsInterface.TheInstruments.SetDRMode(true);
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.DirectReflex);
			InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.DirectReflexAveraging);
			if (base.ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.DirectReflexAverageMeasure)))
			{
				InstrumentsInterface.TheInstruments.SetLaserPointerState(false);
			}
		}

		/// <summary>
		/// Unhighlights region 0 and drops the stored point, so OnValidateData fails until a new
		/// point is measured.
		/// </summary>
		private void ResetStoredPoint()
		{
			this.catcherControl.SetRegionBitmapIndex(0, 0);
			PointMeasureTask.StoredPoint09 = null;
		}

		/// <summary>
		/// Highlights the region before measuring and reverts it to 0 when TryMeasurePoint returns
		/// false, so the bitmap shows whether a point was taken. The location is whatever
		/// TryMeasurePoint writes, whether or not it succeeds.
		/// </summary>
		private void MeasureRegionPoint(int region, out NLLocation location, string pointName)
		{
			this.catcherControl.SetRegionBitmapIndex(region, 1);
			if (!this.TryMeasurePoint(out location, pointName))
			{
				this.catcherControl.SetRegionBitmapIndex(region, 0);
			}
		}

		/// <summary>
		/// Wraps the measurement in ApplyTargetSettings(target) and then ApplyTargetSettings(0).
		/// The second call runs whether the measurement succeeds or fails, so the target setting is
		/// always restored.
		/// </summary>
		private void MeasureRegionPointWithTarget(int region, int target, out NLLocation location, string pointName)
		{
			this.catcherControl.SetRegionBitmapIndex(region, 1);
			this.ApplyTargetSettings(target);
			if (!this.TryMeasurePoint(out location, pointName))
			{
				this.catcherControl.SetRegionBitmapIndex(region, 0);
			}
			this.ApplyTargetSettings(0);
		}

		private void OnMeasurePointClick(object sender, EventArgs e)
		{
			// The out argument writes straight into the shared static, so every click overwrites
			// StoredPoint09 with TryMeasurePoint's output, even when the measurement fails.
			this.MeasureRegionPoint(0, out PointMeasureTask.StoredPoint09, StringXorCodec.ApplyXor("", 60983));
		}

		private void OnDirectReflexClick(object sender, EventArgs e)
		{
			// Region numbers match the wiring in OnCreatePanel: 1 is direct reflex, 2 is target, 3
			// is direct-reflex average and 4 is target average.
			this.SelectDirectReflexMeasurement(1, 2, 3, 4);
		}

		private void OnTargetClick(object sender, EventArgs e)
		{
			// Same fixed region order as the other selection handlers; changing the wiring in
			// OnCreatePanel requires changing these four argument lists too.
			this.SelectTargetMeasurement(1, 2, 3, 4);
		}

		private void OnDirectReflexAverageClick(object sender, EventArgs e)
		{
			this.SelectDirectReflexAverageMeasurement(1, 2, 3, 4);
		}

		private void OnTargetAverageClick(object sender, EventArgs e)
		{
			this.SelectTargetAverageMeasurement(1, 2, 3, 4);
		}
	}
}

/*
 * Collects three points through clickable bitmap regions and lets the user switch between a direct
 * measurement and a target-based setup. OnCreatePanel wires regions 0–2 to MeasurePoint, region 3
 * to MeasureDirect and region 4 to SelectTarget. SelectTarget sets Curb_n_Gutter_Counter_ID to 1.
 * OnValidateData checks the spacing between each pair of points and resets that counter to 0 only
 * after every check passes.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class MeasureupCurbGutterWorkflow : PointMeasureTask
{
	private IGCClickableBitmapControl bitmapControl;

	public override NLSmartString TaskName => SCS900Strings.Task_MeasureupTarget;

	public MeasureupCurbGutterWorkflow(IWorkflowArgs args)
		: base(args)
	{
	}

	/// <summary>
	/// Lights the target region and dims the measure region, so regions 3 and 4 behave as a pair.
	/// It then puts the instrument in prism mode with DR and the laser pointer off and autolock on,
	/// before opening the set-target page.
	/// </summary>
	private void SelectTarget(int measureRegion, int targetRegion)
	{
		bitmapControl.SetRegionBitmapIndex(targetRegion, 1);
		bitmapControl.SetRegionBitmapIndex(measureRegion, 0);
		SetIntParamValue(MeasureupSettings.Curb_n_Gutter_Counter_ID, 1);
		InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Prism);
		InstrumentsInterface.TheInstruments.SetDRMode(state: false);
		InstrumentsInterface.TheInstruments.SetLaserPointerState(state: false);
		InstrumentsInterface.TheInstruments.SetAutolock(true);
		// If the set-target page returns false, the prism-specific setup below is skipped. The
		// instrument then keeps the generic prism state set above.
		if (!ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.eJobSetTargetPage)))
		{
			return;
		}
		// The current prism type is read again for each branch. Tsc3, CookieCutter and Ccs1
		// receive the chosen target id with their own prism mode. PG1 and GMP111 only reassert
		// prism mode, and GMP111 turns autolock back off. Any other type takes the type from
		// ChangeTargetArgs.
		if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Tsc3)
		{
			InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.TARGET_DEFAULT);
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Tsc3);
		}
		else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.CookieCutter)
		{
			InstrumentsInterface.TheInstruments.SetMeasureMode(DRMode: false, InstrumentsInterface.PrismModes.CLEAR_TARGET, 4);
			InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.CLEAR_TARGET);
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.CookieCutter);
		}
		else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.Ccs1)
		{
			InstrumentsInterface.TheInstruments.SetMeasureMode(DRMode: false, InstrumentsInterface.PrismModes.TARGET_CROSS_HAIRS, 4);
			InstrumentsInterface.TheInstruments.SetTargetId(ChangeTargetArgs.TargetID.IntValue, InstrumentsInterface.PrismModes.TARGET_CROSS_HAIRS);
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.Ccs1);
		}
		else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.PG1)
		{
			InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Prism);
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.PG1);
		}
		else if (InstrumentsInterface.TheInstruments.GetCurrentPrismType() == PrismTypes.GMP111)
		{
			InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Prism);
			InstrumentsInterface.TheInstruments.SetAutolock(false);
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.GMP111);
		}
		else
		{
			InstrumentsInterface.TheInstruments.SetCurrentPrismType(ChangeTargetArgs.GetChangeTargetType);
		}
	}

	/// <summary>
	/// Works the opposite way to SelectTarget: it switches to GrZ1 in normal mode with DR and the
	/// laser pointer on. The measure workflow's result is ignored, and the counter is left
	/// unchanged.
	/// </summary>
	private void MeasureDirect(int measureRegion, int targetRegion)
	{
		bitmapControl.SetRegionBitmapIndex(measureRegion, 1);
		bitmapControl.SetRegionBitmapIndex(targetRegion, 0);
		InstrumentsInterface.TheInstruments.SetCurrentPrismType(PrismTypes.GrZ1);
		InstrumentsInterface.TheInstruments.SetInstrumentMode(MEASUREMODE.Normal);
		InstrumentsInterface.TheInstruments.SetDRMode(state: true);
		InstrumentsInterface.TheInstruments.SetLaserPointerState(state: true);
		ExecuteWorkflow(WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.eTaskMeasurePoint));
	}

	/// <summary>
	/// Uses the same highlight rule as the paver task, where image 1 remains only after a
	/// successful measurement.
	/// </summary>
	private void MeasurePoint(int region, out NLLocation point, string pointName)
	{
		bitmapControl.SetRegionBitmapIndex(region, 1);
		if (!TryMeasurePoint(out point, pointName))
		{
			bitmapControl.SetRegionBitmapIndex(region, 0);
		}
	}

	protected override bool OnBack()
	{
		ApplyPrismSettings();
		return true;
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		// Any nonzero mounting side picks the right-hand bitmap, and 0 picks the left. The
		// handlers are identical in both branches, so a change to one branch must be repeated in
		// the other.
		if (MeasureupSettings.Curb_n_Gutter_Mounting_side.IntValue != 0)
		{
			bitmapControl = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.SCS_V1_V2_MRP___Curb_RIGHT, StringXorCodec.ApplyXor("", 61883));
			bitmapControl.SetRegionClickEventHandler(0, delegate
			{
				MeasurePoint(0, out StoredPoint46, StringXorCodec.ApplyXor("", 58871));
			});
			bitmapControl.SetRegionClickEventHandler(1, delegate
			{
				MeasurePoint(1, out StoredPoint47, StringXorCodec.ApplyXor("", 59759));
			});
			bitmapControl.SetRegionClickEventHandler(2, delegate
			{
				MeasurePoint(2, out StoredPoint48, StringXorCodec.ApplyXor("", 61211));
			});
			bitmapControl.SetRegionClickEventHandler(3, delegate
			{
				MeasureDirect(3, 4);
			});
			bitmapControl.SetRegionClickEventHandler(4, delegate
			{
				SelectTarget(3, 4);
			});
			panel.AddControl(bitmapControl);
		}
		else
		{
			bitmapControl = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.SCS_V1_V2_MRP___Curb_LEFT, StringXorCodec.ApplyXor("", 62588));
			bitmapControl.SetRegionClickEventHandler(0, delegate
			{
				MeasurePoint(0, out StoredPoint46, StringXorCodec.ApplyXor("", 58871));
			});
			bitmapControl.SetRegionClickEventHandler(1, delegate
			{
				MeasurePoint(1, out StoredPoint47, StringXorCodec.ApplyXor("", 59759));
			});
			bitmapControl.SetRegionClickEventHandler(2, delegate
			{
				MeasurePoint(2, out StoredPoint48, StringXorCodec.ApplyXor("", 61211));
			});
			bitmapControl.SetRegionClickEventHandler(3, delegate
			{
				MeasureDirect(3, 4);
			});
			bitmapControl.SetRegionClickEventHandler(4, delegate
			{
				SelectTarget(3, 4);
			});
			panel.AddControl(bitmapControl);
		}
		return true;
	}

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		if (StoredPoint46 == null || StoredPoint47 == null || StoredPoint48 == null)
		{
			errorMsg = SCS900Strings.Err_NeedAllPoints;
			return false;
		}
		double firstSpacing = Math.Sqrt(Math.Pow(StoredPoint46.x - StoredPoint47.x, 2.0) + Math.Pow(StoredPoint46.y - StoredPoint47.y, 2.0) + Math.Pow(StoredPoint46.z - StoredPoint47.z, 2.0));
		double minimumSpacing = 0.75;
		if (firstSpacing < minimumSpacing)
		{
			errorMsg = SCS900Strings.Err_MRP_V1;
			return false;
		}
		if (Math.Sqrt(Math.Pow(StoredPoint46.x - StoredPoint48.x, 2.0) + Math.Pow(StoredPoint46.y - StoredPoint48.y, 2.0) + Math.Pow(StoredPoint46.z - StoredPoint48.z, 2.0)) < 0.75)
		{
			errorMsg = SCS900Strings.Err_MRP_V2;
			return false;
		}
		// The two later points may sit closer together than either sits to StoredPoint46. For
		// example, a spacing of 0.5 passes here but would fail the 0.75 checks above.
		if (Math.Sqrt(Math.Pow(StoredPoint47.x - StoredPoint48.x, 2.0) + Math.Pow(StoredPoint47.y - StoredPoint48.y, 2.0) + Math.Pow(StoredPoint47.z - StoredPoint48.z, 2.0)) < 0.4)
		{
			errorMsg = SCS900Strings.Err_V1_V2;
			return false;
		}
		// The counter is reset only on success. Any failed check returns early and leaves the
		// value that SelectTarget set.
		SetIntParamValue(MeasureupSettings.Curb_n_Gutter_Counter_ID, 0);
		errorMsg = null;
		return true;
	}
}

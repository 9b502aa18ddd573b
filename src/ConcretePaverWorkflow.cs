/*
 * Measures a left and a right target by tapping two regions of a bitmap, storing them in
 * CheckPointFour and CheckPointFive. It then checks them against the earlier checkpoints before
 * the task can continue. Both points are cleared whenever the panel is built.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class ConcretePaverWorkflow : PointMeasureTask
{
	private IGCClickableBitmapControl bitmapControl;

	public override NLSmartString TaskName => SCS900Strings.Task_MeasureupTarget;

	public ConcretePaverWorkflow(IWorkflowArgs args)
		: base(args)
	{
	}

	/// <summary>
	/// Region image 1 stays lit only if the measurement succeeds, and it goes back to 0 on failure.
	/// Target settings return to 0 either way.
	/// </summary>
	private void MeasureTarget(int region, int targetId, out NLLocation point, string pointName)
	{
		bitmapControl.SetRegionBitmapIndex(region, 1);
		ApplyTargetSettings(targetId);
		if (!TryMeasurePoint(out point, pointName))
		{
			bitmapControl.SetRegionBitmapIndex(region, 0);
		}
		ApplyTargetSettings(0);
	}

	protected override bool OnBack()
	{
		ApplyPrismSettings();
		return true;
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		bitmapControl = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.ConcretePaverBack, StringXorCodec.ApplyXor("", 61486));
		bitmapControl.SetRegionClickEventHandler(0, delegate
		{
			MeasureTarget(0, MeasureupSettings.LeftTargetId.IntValue, out CheckPointFour, StringXorCodec.ApplyXor("", 59322));
		});
		bitmapControl.SetRegionClickEventHandler(1, delegate
		{
			MeasureTarget(1, MeasureupSettings.RightTargetId.IntValue, out CheckPointFive, StringXorCodec.ApplyXor("", 61648));
		});
		panel.AddControl(bitmapControl);
		CheckPointFour = null;
		CheckPointFive = null;
		ApplyTargetSettings(0);
		return true;
	}

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		if (CheckPointFour == null || CheckPointFive == null)
		{
			errorMsg = SCS900Strings.Err_NeedAllPoints;
			return false;
		}
		// Targets closer than 0.1 by slope distance count as the same point. If SlopeDistance
		// returns false, this check is skipped.
		if (CheckPointFour.SlopeDistance(CheckPointFive, out var dist) && dist < 0.1)
		{
			errorMsg = SCS900Strings.Err_NonUniquePoints;
			return false;
		}
		if (MeasureupSettings.Machine.IntValue == 0)
		{
			// Only for machine 0, the left-to-right target direction must match the
			// ReferencePoint-to-CheckPointOne direction within the given tolerance. Otherwise the
			// targets are reported as swapped.
			double referenceAzimuth = ReferencePoint.Azimuth(CheckPointOne);
			double targetAzimuth = CheckPointFour.Azimuth(CheckPointFive);
			if (!NLMath.IsSameAngle(referenceAzimuth, targetAzimuth, 1.3089969389957472))
			{
				errorMsg = SCS900Strings.Err_TargetsSwapped;
				return false;
			}
			// Both targets must sit at least 0.1 above the highest earlier point. For example,
			// with a highest z of 2.0, a target at 2.05 fails.
			double minimumHeight = 0.1 + Math.Max(CheckPointTwo.z, Math.Max(CheckPointThree.z, Math.Max(ReferencePoint.z, CheckPointOne.z)));
			if (CheckPointFour.z < minimumHeight || CheckPointFive.z < minimumHeight)
			{
				errorMsg = SCS900Strings.Err_TargetsUnderneathPan;
				return false;
			}
		}
		errorMsg = null;
		return true;
	}
}

/*
 * Lets the user measure two curb targets by tapping regions of a clickable bitmap, then requires
 * both before the task validates. OnCreatePanel picks the left or right curb image from the
 * mounting-side setting and wires region 0 to the left target and region 1 to the right target.
 * Each tap goes through MeasureTargetPoint, which stores its result in a static slot shared on
 * PointMeasureTask. OnValidateData checks those slots, and OnBack restores prism settings.
 */
using System;
using System.Windows.Forms;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.Notelib;
using Brimeto.SCS900.Resources;

class CurbTargetWorkflow : PointMeasureTask
{
	/// <summary>
	/// Assigned only in OnCreatePanel, so MeasureTargetPoint must not run before the panel is
	/// built.
	/// </summary>
	IGCClickableBitmapControl _bmpTargetsSelector = null;
	public override NLSmartString TaskName
	{
		get
		{
			return Brimeto.SCS900.Resources.SCS900Strings.Task_MeasureupTarget;
		}
	}

	public CurbTargetWorkflow(IWorkflowArgs inputArgs)
		: base(inputArgs)
	{
	}

	/// <summary>
	/// Measure the point of the selected target
	/// </summary>
	/// <param name="regionIndex"></param>
	/// <param name="targetId"></param>
	/// <param name="location"></param>
	/// <param name="pointName"></param>
	private void MeasureTargetPoint(int regionIndex, int targetId, out NLLocation location, string pointName)
	{
		// Bitmap index 1 marks the region before measuring, and a failed TryMeasurePoint resets it
		// to 0, so only successful taps stay marked; the target's settings are applied first.
		_bmpTargetsSelector.SetRegionBitmapIndex(regionIndex, 1);
		ApplyTargetSettings(targetId);
		if (!TryMeasurePoint(out location, pointName))
			_bmpTargetsSelector.SetRegionBitmapIndex(regionIndex, 0);
	}

	protected override bool OnBack()
	{
		ApplyPrismSettings();
		return true;
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		int mountingSide = MeasureupSettings.Curb_n_Gutter_Mounting_side.IntValue;
		// Any value other than 0 selects the right-side bitmap; only the image differs between the
		// branches.
		if (mountingSide == 0)
		{
			_bmpTargetsSelector = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.SCS_Machine_Targets___Curb_LEFT,
			StringXorCodec.ApplyXor("", 58651));
			_bmpTargetsSelector.SetRegionClickEventHandler(0,
			delegate (object sender, EventArgs e)
			{
				MeasureTargetPoint(0, MeasureupSettings.LeftTargetId.IntValue, out PointMeasureTask.StoredPoint43, StringXorCodec.ApplyXor("", 61030));
			});

			_bmpTargetsSelector.SetRegionClickEventHandler(1,
			delegate (object sender, EventArgs e)
			{
				MeasureTargetPoint(1, MeasureupSettings.RightTargetId.IntValue, out PointMeasureTask.StoredPoint44, StringXorCodec.ApplyXor("", 58893));
			});
			panel.AddControl(_bmpTargetsSelector);
			// Clearing both slots keeps points from an earlier run from satisfying OnValidateData.
			PointMeasureTask.StoredPoint43 = null;
			PointMeasureTask.StoredPoint44 = null;
			ApplyTargetSettings(0);

		}
		else
		{
			_bmpTargetsSelector = UIFactory.CreateClickableBitmapControl(SCS900Bitmaps.SCS_Machine_Targets___Curb_RIGHT,
			StringXorCodec.ApplyXor("", 58651));
			_bmpTargetsSelector.SetRegionClickEventHandler(0,
			delegate (object sender, EventArgs e)
			{
				MeasureTargetPoint(0, MeasureupSettings.LeftTargetId.IntValue, out PointMeasureTask.StoredPoint43, StringXorCodec.ApplyXor("", 61030));
			});

			_bmpTargetsSelector.SetRegionClickEventHandler(1,
			delegate (object sender, EventArgs e)
			{
				MeasureTargetPoint(1, MeasureupSettings.RightTargetId.IntValue, out PointMeasureTask.StoredPoint44, StringXorCodec.ApplyXor("", 58893));
			});
			panel.AddControl(_bmpTargetsSelector);
			PointMeasureTask.StoredPoint43 = null;
			PointMeasureTask.StoredPoint44 = null;
			ApplyTargetSettings(0);

		}
		return true;
	}

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		// Both slots must be non-null; errorMsg is null only on success.
		if (PointMeasureTask.StoredPoint43 == null || PointMeasureTask.StoredPoint44 == null)
		{
			errorMsg = Brimeto.SCS900.Resources.SCS900Strings.Err_NeedAllPoints;
			return false;
		}
		errorMsg = null;
		return true;
	}
}

/*
 * A single-task workflow wraps MergeBoundariesTask, which draws polylines from the shape database
 * on the map and lets the user toggle which ones are selected by tapping them. OnCreatePanel has
 * to run first, because it stores the UI factory and fills the Boundaries list that tapping,
 * drawing and validation all read. Each tap collects the boundaries within a device-distance
 * tolerance. One hit is toggled directly, while several hits open a choice dialog. Validation
 * gathers the selected source polylines and stores them in the workflow args under a fixed key,
 * and it fails with an error message when none are selected.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Data.DataManagement
{
    // workflow to allow the user to select volume boundaries

    public class SelectVolumeBoundariesWorkflow : DataBaseSingleTaskWorkflow
    {
        /// <summary>
        /// The base receives a new MergeBoundariesTask built from the same args object, so the
        /// workflow and its task hold the same args.
        /// </summary>
        public SelectVolumeBoundariesWorkflow(IWorkflowArgs args) : base(args, new MergeBoundariesTask(args))
        {
        }
    }
}

// task for selecting map boundaries for ground modeler volume measurement
class MergeBoundariesTask : MapBasedWorkflowTask
{
    #region Private members
    /// <summary>
    /// Only OnCreatePanel assigns this, so tap handling and the choice dialog depend on the panel
    /// having been created first.
    /// </summary>
    protected IGCUIFactory UiFactory;

    // map objects to represent the boundaries
    protected List<MapPolylineItem> Boundaries = new List<MapPolylineItem>();
    #endregion

    #region Public members

    public override NLSmartString TaskName => SCS900Strings.Task_TapMergeBoundaries;
    #endregion

    #region Constructor

    public MergeBoundariesTask(IWorkflowArgs args)
        : base(args)
    {
    }

    #endregion //Constructor

    #region Abstract overrides
    /// <summary>
    /// These three overrides turn off the zoom-to-here, cross-section and vertical-profile buttons
    /// of the map task.
    /// </summary>
    protected override bool HasZoomToHereButton()
    {
        return false;
    }

    protected override bool HasXSectionButton()
    {
        return false;
    }

    protected override bool HasVProfileButton()
    {
        return false;
    }
    
    /// <summary>
    /// Called when the map is tap and held
    /// </summary>
    protected bool ProcessTapAndHold(int mapCode, object mapObj, NLLocation tapLoc)
    {
        // Tap-and-hold handling is delegated to TapHoldHelper, with this task's cancel and execute
        // methods passed along as callbacks.
        return TapHoldHelper.WorkflowProcessTapAndHold(mapCode, mapObj, tapLoc, UiFactory, m_mapManager, SendCancelEvent, ExecuteWorkflow);
    }

    // Exclude the default tap and hold for some maps. The return is according to this boolean. 
    protected virtual bool IsTapHoldDefaultEnabled(int mapCode, object mapObj)
    {
        // The stake and continue-measuring codes listed here switch the default tap-and-hold off,
        // and every other code keeps it on.
        if (mapCode == TapHoldHelper.constStakeLine ||
           mapCode == TapHoldHelper.constStakePoint ||
           mapCode == TapHoldHelper.constContinueMeasuring ||
           mapCode == TapHoldHelper.constStakeoutRoadway ||
           mapCode == TapHoldHelper.constStakeRoadSurface ||
           mapCode == TapHoldHelper.constStakeNonRoadSurface)
            return false;
        return true;
    }

    protected override void OnTapAndHold(NLLocation tapLoc)
    {
        // ProcessTapAndHold and IsTapHoldDefaultEnabled are handed over as delegates, and null is
        // passed as the second argument.
        TapHoldHelper.onTapAndHold(tapLoc, null, CurrentMapControl.MapFrame, UiFactory,
            new System.Func<int, object, NLLocation, bool>(ProcessTapAndHold),
            new System.Func<int, object, bool>(IsTapHoldDefaultEnabled));
    }

    /// <summary>
    /// Called when the map is tapped
    /// </summary>
    protected override void OnNewMapPosition(NLLocation loc, ref bool handled)
    {
        List<MapPolylineItem> clicked = new List<MapPolylineItem>();


        // The platform name is compared with a fixed string from StringXorCodec. On a match the
        // hit tolerance is 25 device units, otherwise it is 20, and either value is converted to a
        // map view distance.
        if (string.Compare(GCDocumentManager.Instance.Application.PlatformInternalName, StringXorCodec.ApplyXor("xgf^eS72OORUDxSaj", 59033)) == 0)
        {
            foreach (MapPolylineItem line in Boundaries)
            {
                if (line.Shape.IsSelected(loc.x, loc.y, CurrentMapControl.DeviceDistanceToView(25)))
                {
                    clicked.Add(line);
                }
            }
        }
        else
        {
            foreach (MapPolylineItem line in Boundaries)
            {
                if (line.Shape.IsSelected(loc.x, loc.y, CurrentMapControl.DeviceDistanceToView(20)))
                {
                    clicked.Add(line);
                }
            }
        }

        // Overlapping boundaries can all fall inside the tolerance. A single hit is toggled at
        // once, and more than one hit asks the user which boundary to toggle.
        if (clicked.Count > 0)
        {
            if (clicked.Count == 1)
            {
                clicked[0].ToggleSelection();
            }
            else
            {
                //show dialog
                IGCSimpleChoiceDialog choice = UiFactory.CreateSimpleChoiceDialog();
                foreach (MapPolylineItem line in clicked)
                {
                    choice.AddChoice(line);
                }
                // Cancelling leaves every selection as it was, but the map is still redrawn and
                // the tap is still marked as handled below.
                if (choice.ShowDialog(UiFactory.GetActiveForm().WinForm) != DialogResult.Cancel)
                {
                    MapPolylineItem selected = (MapPolylineItem)choice.Choice;
                    selected.ToggleSelection();
                }
            }

            // The redraw makes the changed colors visible. The tap is only marked as handled when
            // at least one boundary was within reach.
            UpdatePlanObjects();
            handled = true;
        }
    }

    protected override void OnUpdatePlanObjects(IMapTemporaryDB mapTempDB)
    {
        // Every boundary is added to the temporary map layer on each redraw, selected or not, and
        // its color shows its state.
        foreach (MapPolylineItem item in Boundaries)
        {
            mapTempDB.AddTempObject(item.Shape);
        }
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        UiFactory = UIFactory;
        //get the polylines
        var polylines = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 3u);
        
        foreach (var pl in polylines)
        {
            Boundaries.Add(new MapPolylineItem(pl));
        }

        return base.OnCreatePanel(panel, UIFactory);
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        
        errorMsg = null;
        List<IGCPolyline> selectedBoundaries = new List<IGCPolyline>();
        // Only items toggled into the selected state contribute, and what is collected is their
        // database polylines, not the map shapes.
        foreach (var line in Boundaries)
        {
            if (line.IsSelected)
            {
                selectedBoundaries.Add(line.SourcePolyline);
            }
        }

        if (selectedBoundaries.Count == 0)
        {
            errorMsg = SCS900Strings.Err_NoMergeBoundarySelected;
            return false;
        }

        // The list goes into the shared args under a key from StringXorCodec, so any code holding
        // the same args can read it.
        Args.SetData(StringXorCodec.ApplyXor("iojnqeMkP_CIRolpv", 57458), selectedBoundaries);
        return true;
    }

    protected override bool OnAction()
    {
        // This always accepts, because the selection was already placed in args by OnValidateData.
        return true; // accept
    }
    #endregion
}

using System;
using System.Collections.Generic;
using System.Linq;

using Brimeto.SCS900.Base;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.DataManagement.GpsBasedStakeout;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Drawing;
using Brimeto.SCS900.Extensions;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;

class SelectOneBoundaryTask : MapBasedWorkflowTask
{
    protected IGCUIFactory UiFactory = null;
    protected List<PolylineMapAdapter> Boundaries = new List<PolylineMapAdapter>();

    public override NLSmartString TaskName
    {
        get
        {
            return SCS900Strings.Workflow_SelectOneBoundary;
        }
    }

    public SelectOneBoundaryTask(IWorkflowArgs args) : base(args)
    {
    }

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

    protected void DeselectOthers(PolylineMapAdapter planPoly)
    {
        foreach (var otherPolyline in Boundaries)
        {
            if ((otherPolyline == planPoly) || (otherPolyline.IsFlagged))
            {
                otherPolyline.ToggleFlag();
            }
        }
    }

    protected override void OnNewMapPosition(NLLocation loc, ref bool handled)
    {
        // On tapping on the screen, get the breakline/boundary at the tap location.--
        // there could be more than one & let the user pick from the list.

        List<PolylineMapAdapter> selectedBM = new List<PolylineMapAdapter>();

        if (GCDocumentManager.Instance.Application.PlatformInternalName == "Ranger3")
        {
            // Some people have big old fat fingers, so make the search area bigger for them.
            foreach (PolylineMapAdapter bm in Boundaries)
            {
                // Find if a breakline/boundary was clicked & add it to the list
                if (bm.mapPolyline.IsSelected(loc.x, loc.y, CurrentMapControl.DeviceDistanceToView(25)))
                {
                    selectedBM.Add(bm);
                }
            }
        }
        else
        {
            // Everybody elese has nice tiny fingernails
            foreach (PolylineMapAdapter bm in Boundaries)
            {
                // Find if a breakline/boundary was clicked & add it to the list
                if (bm.mapPolyline.IsSelected(loc.x, loc.y, CurrentMapControl.DeviceDistanceToView(20)))
                {
                    selectedBM.Add(bm);
                }
            }
        }

        if (selectedBM.Count() > 0)
        {
            if (selectedBM.Count() == 1)
            {
                DeselectOthers(selectedBM[0]);
            }
            else
            {
                // Ask which breakline/boundary to select
                IGCSimpleChoiceDialog choicesDialog = UiFactory.CreateSimpleChoiceDialog();
                foreach (PolylineMapAdapter bm in selectedBM)
                {
                    choicesDialog.AddChoice(bm);
                }

                if (choicesDialog.ShowDialog(UiFactory.GetActiveForm().WinForm) != System.Windows.Forms.DialogResult.Cancel)
                {
                    PolylineMapAdapter newSelection = (PolylineMapAdapter)choicesDialog.Choice;
                    DeselectOthers(newSelection);
                }
            }

            // Update display
            UpdatePlanObjects();
            handled = true;
        }
    }

    protected override void OnUpdatePlanObjects(IMapTemporaryDB mapTempDB)
    {
        // Draw a temporary selection icon on the map for all boundaries/breaklines selected

        foreach (PolylineMapAdapter planPoly in Boundaries)
        {
            if (planPoly.IsFlagged)
            {
                mapTempDB.AddTempObject(planPoly.mapPolyline);
            }
        }
    }

    protected bool ProcessTapAndHold(int constProject, object data, NLLocation tapLoc)
    {
        return TapHoldHelper.WorkflowProcessTapAndHold(constProject, data, tapLoc, UiFactory, m_mapManager, base.SendCancelEvent, base.ExecuteWorkflow, null);
    }

    protected virtual Boolean IsTapHoldAllowed(int constProject, Object o)
    {
        if (constProject == TapHoldHelper.constStakeLine)
            return false;
        if (constProject == TapHoldHelper.constStakePoint)
            return false;
        if (constProject == TapHoldHelper.constStakeoutRoadway)
            return false;
        if (constProject == TapHoldHelper.constStakeRoadSurface)
            return false;
        if (constProject == TapHoldHelper.constStakeNonRoadSurface)
            return false;
        if (constProject == TapHoldHelper.constContinueMeasuring)
            return false;
        return true;
    }

    protected override void OnTapAndHold(NLLocation tapLoc)
    {
        TapHoldHelper.onTapAndHold(tapLoc, null, CurrentMapControl.MapFrame, UiFactory, ProcessTapAndHold, IsTapHoldAllowed);
    }

    // Read the boudaries/breaklines from the job & create a temporary list of boundaries
    // for the user to select the boundary.
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        this.UiFactory = UIFactory;
        
        // Create a list ordered by type - boundaries first, then open breaklines

        // First add all boundaries
        foreach (var polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), ((uint)GCShapeType.Boundary)))
        {
            Boundaries.Add(new PolylineMapAdapter(polyline));
        }

        // Next, add breaklines
        foreach (var polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), ((uint)GCShapeType.Breakline)))
        {
            // Add only polyline-type breaklines
            if(!(polyline.Closed))
            {
                Boundaries.Add(new PolylineMapAdapter(polyline));
            }
        }

        return base.OnCreatePanel(panel, UIFactory);
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = null;

        // Collect all IGCPolyline(s) for breaklines and boundary selected by user

        List<IGCPolyline> boundaries = new List<IGCPolyline> ();

        foreach (var bm in Boundaries)
        {
            if (bm.IsFlagged)
            {
                boundaries.Add (bm.polyline);
            }
        }

        int selectedPolylineCount = boundaries.Count;

        // Check if a boundary was selected
        if (selectedPolylineCount == 0)
        {
            errorMsg = SCS900Strings.Err_NoVolumeBoundaryOrBreaklineSel;
            return false;
        }

        Args.SetData(SCS900Data.SelectedTriangulationBoundaries, boundaries);

        return true;
    }

    protected override bool OnAction()
    {
        return true;
    }
}

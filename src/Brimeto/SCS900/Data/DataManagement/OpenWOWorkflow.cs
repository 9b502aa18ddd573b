/*
 * Drives the wizard that picks a site, work order and design and then loads them. The constructor
 * wires the selection steps and sub-wizards into a graph of conditional task links. OnInit can
 * pre-load site settings and snapshots the current selection. The WorkOrderOpenCommand built in
 * OnCreateFinalCommand does the load and records its result in IsNewLoadSuccess. OnWorkflowAccept
 * fills default grid and contour parameters and updates the recent-item lists;
 * AfterWorkflowAccepted then reapplies map, layer, coverage and rotation settings. Task execution
 * stopped in OnInit is restarted on cancel or at the end of AfterWorkflowAccepted.
 */
using System;
using System.Collections.Generic;
using Brimeto.SCS900.BlueBerryTask;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Strings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Driver.GPS;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;
using Brimeto.Notelib.Strings;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Resources;
using Settings = Brimeto.SCS900.Framework.Settings;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class OpenWOWorkflow : DataPanelBasedWorkflow
    {
        /// <summary>
        /// Set by OnCreateFinalCommand. AfterWorkflowAccepted reads its IsSuccess and IsCancelled
        /// when the load succeeded, so the command must exist before acceptance.
        /// </summary>
        private WorkOrderOpenCommand _OpenWOCommand;
        /// <summary>
        /// These three snapshots are taken in OnInit before the user changes anything, and are null
        /// when the parameter was not valid. The open command and AfterWorkflowAccepted compare
        /// them with the final selection to detect a change of site, work order or design.
        /// </summary>
        internal NLSmartString SiteName { get; private set; } = null;
        internal NLSmartString WorkOrderName { get; private set; } = null;
        internal NLSmartString DesignName { get; private set; } = null;
        /// <summary>
        /// Written by the open command with the load outcome. Only when it is true does
        /// AfterWorkflowAccepted reload all parameters and reset layer visibility for a new design.
        /// </summary>
        private bool IsNewLoadSuccess { get; set; } = false;

        /// <summary>
        /// OnInit clears AutoAccept when EnableAutoAccept is off, so the window is transparent only
        /// when both allow auto accept.
        /// </summary>
        public override bool IsTransparentWindow
        {
            get
            {
                return Args.AutoAccept;
            }
        }

        public override bool ShouldHandleAfterWorkflowAccepted
        {
            get { return true; }
        }

        public override NLSmartString WorkflowName
        {
            get { return SCS900Strings.Workflow_OpenSite; }
        }

        public override NLSmartString HideUICaption
        {
            get
            {
                // The wait caption shown while the UI is hidden names the selected work order.
                return SCS900Strings.Wait_OpenLastUsedWOFormat(WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.Value);
            }
        }

        /// <summary>
        /// The command is kept in a field as well as returned, because AfterWorkflowAccepted reads
        /// its outcome later.
        /// </summary>
        protected override WorkflowCommand OnCreateFinalCommand(WorkflowPanelTask task)
        {
            _OpenWOCommand = new WorkOrderOpenCommand(task, this);
            return _OpenWOCommand;
        }

        protected override bool OnInit()
        {
            // Execution stays stopped for the whole workflow. OnWorkflowCancel and
            // AfterWorkflowAccepted are the places that restart it.
            BlueBerryTaskManager.GetInstance().StopExecuting();
            // Auto accept requested by the caller is honoured only when the arguments also enable
            // it.
            if (Args.AutoAccept && !WorkflowArgs.OpenWOWorkflowArgs.EnableAutoAccept.BoolValue)
            {
                Args.AutoAccept = false;
            }

            // Site settings are loaded from file here only when a site is selected, no work order
            // is selected, and the site settings are not yet valid. This lets the wizard's
            // parameters reflect that site before any step is shown.
            if (WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid
                && !WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.IsValid
                && !Settings.SiteSettings.Instance.IsValid)
            {
                Settings.SiteSettings.Instance.SetSiteName(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue);
                if (System.IO.File.Exists(Settings.SiteSettings.Instance.Filename))
                {
                    // Reloading from the site settings refreshes every parameter before the work
                    // order settings are looked up.
                    WorkflowManager.Instance.ReloadAllParams(Settings.SiteSettings.Instance);
                    // Work order settings are reloaded only if a file for that name exists.
                    // Otherwise the work order selection is reset.
                    Settings.WOSettings.Instance.SetWOName(WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.StringValue);
                    if (System.IO.File.Exists(Settings.WOSettings.Instance.Filename))
                    {
                        WorkflowManager.Instance.ReloadAllParams(Settings.WOSettings.Instance);
                    }
                    else
                    {
                        this.ResetParamValue(WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder);
                    }
                }
                else
                {
                    // A missing site settings file resets the site selection and clears the site
                    // name, so the wizard starts without a site.
                    this.ResetParamValue(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite);
                    Settings.SiteSettings.Instance.SetSiteName("");
                }
            }
            // The snapshots are taken after the resets above, so a parameter that was just reset
            // yields null.
            SiteName = WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.IsValid ? WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.Value : null;
            WorkOrderName = WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.IsValid ? WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.Value : null;
            DesignName = WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.IsValid ? WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value : null;

            // Execution is disabled while the wizard runs. OnWorkflowCancel sets the flag back to
            // true.
            SetData(WorkflowConstants.Data_EnableExecute, false);
            return true;
        }

        public OpenWOWorkflow(IWorkflowArgs args)
            : base(args)
        {
            // The open command sets this flag once the load has run. It starts false so that
            // cancelling never triggers the post-load reload.
            IsNewLoadSuccess = false;

            // Wizard
            OpenWorkOrderSiteStep siteStep = new OpenWorkOrderSiteStep(Args);
            // The site step is the only initial task. Every other task is reached through the
            // links below.
            AddInitialTask(siteStep);

            WorkOrderSelectionTask woSelection = new WorkOrderSelectionTask(Args);
            NewWorkOrderWorkflow newWO = new NewWorkOrderWorkflow(Args);

            SiteSetupPage siteSetup = new SiteSetupPage(Args);
            ImportPointsPanel importPoints = new ImportPointsPanel(Args);

            DesignSelectionWorkflow designSelection = new DesignSelectionWorkflow(Args);
            CreateDesignTask createDesign = new CreateDesignTask(Args);

            OperatorNameTask operatorName = new OperatorNameTask(Args);
            AddNewDeviceOperatorNameTask opName = new AddNewDeviceOperatorNameTask(Args);

            StyleGuideDefinitionTask styleGuideTask = new StyleGuideDefinitionTask(Args);
            InstructionsTask instructions = new InstructionsTask(Args);

            SiteDownloadTask siteDownload = new SiteDownloadTask(Args);

            // From the site step: usable site units lead to work order selection. A new site or
            // missing units lead to site setup, and a download request leads to the download task.
            AddTaskLink(siteStep, new ConditionChecker(siteStep.CanUseSiteUnits), woSelection);
            AddTaskLink(siteStep, new ConditionChecker(siteStep.ShouldCreateNewSite), siteSetup);
            AddTaskLink(siteStep, new ConditionChecker(siteStep.ShouldDownloadNewSite), siteDownload);
            AddTaskLink(siteStep, new ConditionChecker(siteStep.AreSiteUnitsMissing), siteSetup);
            // A pending new site goes from setup to point import and then back to the site step.
            // Style guide editing branches off import and returns there while a new site is being
            // created.
            AddTaskLink(siteSetup, new ConditionChecker(siteSetup.IsNewSitePending), importPoints);
            AddTaskLink(importPoints, new ConditionChecker(importPoints.IsEditingStyleGuideSet), styleGuideTask);
            AddTaskLink(styleGuideTask, new ConditionChecker(siteStep.ShouldCreateNewSite), importPoints);
            // After setup of an existing site, or an allowed download, control returns to the site
            // step so the site can be chosen again.
            AddTaskLink(siteSetup, new ConditionChecker(siteSetup.IsExistingSitePending), siteStep);
            AddTaskLink(importPoints, siteStep);
            AddTaskLink(siteDownload, new ConditionChecker(siteDownload.IsDownloadAllowed), siteStep);
            // Work order selection shows instructions first when an instruction file exists, then
            // goes on to design selection. Choosing the new item opens the new work order wizard,
            // which loops back to selection.
            AddTaskLink(woSelection, new ConditionChecker(instructions.HasInstructionFile), instructions);
            AddTaskLink(instructions, designSelection);
            AddTaskLink(woSelection, new ConditionChecker(woSelection.HasValidSelectionChange), designSelection);
            AddTaskLink(woSelection, new ConditionChecker(woSelection.IsNewItemSelected), newWO);
            AddTaskLink(newWO, woSelection);
            // A new design goes through design creation, optionally the style guide, and back to
            // design selection. The style guide returns to design creation only when an existing
            // site is being opened.
            AddTaskLink(designSelection, new ConditionChecker(designSelection.IsNewDesignSelected), createDesign);
            AddTaskLink(createDesign, new ConditionChecker(createDesign.IsEditingStyleGuide), styleGuideTask);
            AddTaskLink(styleGuideTask, new ConditionChecker(siteStep.ShouldOpenExistingSite), createDesign);
            AddTaskLink(createDesign, designSelection);
            // Only this build type adds the operator step after design selection, with its own
            // add-operator loop.
            if (GCDocumentManager.Instance.IsBNABuild)
            {
                AddTaskLink(designSelection, operatorName);
                AddTaskLink(operatorName, new ConditionChecker(operatorName.IsNewOperatorSelected), opName);
                AddTaskLink(opName, operatorName);
            }

            // Task for New Site wizard 
            NLSmartString key = SCS900Strings.Task_NewSite;
            // The new-site wizard is gated on the IsCreatingNewSite parameter. The other wizards
            // below are added without a condition.
            ConditionChecker validator = this.CreateConditionChecker(WorkflowArgs.OpenWOWorkflowArgs.IsCreatingNewSite);
            AddWizard(key, validator, siteSetup, importPoints);

            // Task for Download Site wizard
            key = SCS900Strings.Task_DownloadSite;
            AddWizard(key, siteDownload);

            // Task for New WO wizard
            key = SCS900Strings.Task_NewWorkOrder;
            AddWizard(key, newWO);

            // Task for New Design wizard
            key = SCS900Strings.Task_NewDesign;
            AddWizard(key, createDesign);

            // Task for StyleGuide definition wizard
            key = SCS900Strings.Task_StyleGuideDefinition;
            AddWizard(key, styleGuideTask);

            // Task for Operator wizard
            if (GCDocumentManager.Instance.IsBNABuild)
            {
                key = SCS900Strings.Workflow_AddNewOperator;
                AddWizard(key, opName);
            }

            // The final task depends on the build type: the operator step or design selection. In
            // both cases it finishes only when the new item is not selected.
            if (GCDocumentManager.Instance.IsBNABuild)
            {
                SetFinalTask(operatorName, new ConditionChecker(operatorName.IsNewOperatorNotSelected));
            }
            else
            {
                SetFinalTask(designSelection, new ConditionChecker(designSelection.IsNewDesignNotSelected));
            }
        }

        /// <summary>
        /// Keeps a most-recent-first list of names. It collects valid entries in key order, removes
        /// entries equal to value ignoring case, puts value first, and writes back at most maxCount
        /// entries to keys 0, 1, 2 and so on. For example, entries A, B, C with value "b" become b,
        /// A, C. Writes use position as key, so keys 0 up to the written count minus one must
        /// exist. Keys beyond the written count keep their old values.
        /// </summary>
        private void SetParams(string value, ref Dictionary<int, StringParam> oldParamList, int maxCount)
        {
            int insertPos = 0;
            List<string> paramList = new List<string>();
            foreach (int i in oldParamList.Keys)
            {
                if (oldParamList[i].IsValid)
                {
                    paramList.Add(oldParamList[i].StringValue);
                }
            }

            for (int i = 0; i < paramList.Count; i++)
            {
                if (paramList[i].Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    paramList.RemoveAt(i);
                }
            }

            paramList.Insert(0, value);

            for (int i = 0; i < maxCount; i++)
            {
                if (insertPos < paramList.Count)
                {
                    SetParamValue(oldParamList[insertPos], NLSmartString.FromFixedText(paramList[insertPos]));
                    insertPos++;
                }
                else
                {
                    break;
                }
            }
        }

        protected override bool OnWorkflowCancel()
        {
            // Cancelling restores the execute flag and restarts task execution before the base
            // cancel runs, undoing what OnInit did.
            SetData(WorkflowConstants.Data_EnableExecute, true);
            BlueBerryTaskManager.GetInstance().StartExecuting();
            return base.OnWorkflowCancel();
        }

        protected override bool OnWorkflowAccept()
        {
            // Grid defaults are applied only while ShowGrid has never been set. The coverage size
            // is 10 in the current survey unit, converted to meters.
            if (!WorkflowArgs.OpenWOWorkflowArgs.ShowGrid.IsValid)
            {
                SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ShowGrid, true);
                SetDoubleParamValue(WorkflowArgs.OpenWOWorkflowArgs.CoverageSize,
                        NLConvert.UserUnitsToMeters(10.0, (SurveyUnits)WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IntValue));
                // With a design surface present, the cut/fill grid is the default; otherwise the
                // elevation grid is. The cut/fill surface grid starts off in both cases.
                if ((SCS900ShapeObjectDB.Instance.GetDesignSurface() != null)
                     && SCS900ShapeObjectDB.Instance.GetDesignSurface().HasDesignSurface())
                {
                    SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ShowCutFillGrid, true);
                    SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ShowCutFillSurfaceGrid, false);
                    SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ShowElevGrid, false);
                }
                else
                {
                    SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ShowCutFillGrid, false);
                    SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ShowCutFillSurfaceGrid, false);
                    SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ShowElevGrid, true);
                }
            }
            // The contour interval defaults to 3 survey units. This happens only when a design
            // surface exists and no interval has been set yet.
            if ((SCS900ShapeObjectDB.Instance.GetDesignSurface() != null)
                 && SCS900ShapeObjectDB.Instance.GetDesignSurface().HasDesignSurface()
                 && (!(WorkflowArgs.OpenWOWorkflowArgs.IntervalDesignContours).IsValid))
            {
                SetDoubleParamValue(WorkflowArgs.OpenWOWorkflowArgs.IntervalDesignContours,
                        NLConvert.UserUnitsToMeters(3.0, (SurveyUnits)WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IntValue));
            }
            // ResetSurfaceOffset is a one-shot flag. It zeroes the surface offset and the road
            // subgrade, then clears itself so the reset does not repeat.
            if (WorkflowArgs.OpenWOWorkflowArgs.ResetSurfaceOffset.BoolValue)
            {
                SetDoubleParamValue(WorkflowArgs.OpenWOWorkflowArgs.SurfaceOffset, 0.0);
                SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.ResetSurfaceOffset, false);
                WorkflowArgsQuickModifier roadAlign = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(StakeoutRoadSettingWorkflowArgs));
                roadAlign.SetDoubleValue(StakeoutRoadSettingWorkflowArgs.RoadSubgrade, 0.0);
            }

            // Save these Argument set in the runtime.
            if (WorkflowArgs.OpenWOWorkflowArgs.OldSelectedSites.Count > 0)
            {
                // Each recent list is updated only when it already has entries, and keeps at most
                // three names.
                SetParams(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue, ref WorkflowArgs.OpenWOWorkflowArgs.OldSelectedSites, 3);
            }
            if (WorkflowArgs.OpenWOWorkflowArgs.OldSelectedWorkOrders.Count > 0)
            {
                SetParams(WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.StringValue, ref WorkflowArgs.OpenWOWorkflowArgs.OldSelectedWorkOrders, 3);
            }
            if (WorkflowArgs.OpenWOWorkflowArgs.OldSelectedDesigns.Count > 0)
            {
                SetParams(WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.StringValue, ref WorkflowArgs.OpenWOWorkflowArgs.OldSelectedDesigns, 3);
            }

            return base.OnWorkflowAccept();
        }

        /// <summary>
        /// Runs after the base accept has completed. It applies the loaded parameters to the plan
        /// map in this order: parameters, scale factor, coverage, layer visibility, cross sections,
        /// contours, rotation, zoom and cursor. It ends by restarting task execution.
        /// </summary>
        protected override void AfterWorkflowAccepted()
        {
            IGCAlignmentBasedMap map = null;
            eCoverageType ct = eCoverageType.None;

            if (this.IsNewLoadSuccess)
            {
                // Parameters are reloaded first, so the checks below read values from the work
                // order just opened.
                WorkflowManager.Instance.ReloadAllParams();
                SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.SucceedOpeningWOJob, this._OpenWOCommand.IsSuccess || this._OpenWOCommand.IsCancelled);
                // When the design differs from the one the layer settings were recorded for, every
                // layer is made visible and the new design is recorded. This stops one design's
                // layer choices from carrying over to another.
                if (WorkflowArgs.MapOptionArgs.LayerVisibilitySettingOnDesign.Value != WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value)
                {
                    WorkflowArgsQuickModifier quick = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(MapOptionArgs));
                    foreach (BoolParam dt in WorkflowArgs.MapOptionArgs.ShowLayers.Values)
                    {
                        quick.SetBoolValue(dt, true);
                    }
                    quick.SetValue(WorkflowArgs.MapOptionArgs.LayerVisibilitySettingOnDesign, WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value);
                }
            }
            bool isCalibrated = false;
            if (SCS900ShapeObjectDB.Instance.GetProjectionEngine().IsCalibrated())
            {
                isCalibrated = true;
            }
            // The scale factor default is set only until the user has set the correction option.
            // It is applied only when the projection is not calibrated.
            if (!WorkflowArgs.AtmosphericCorrectionsArgs.CorrectionOptionSet.BoolValue)
            {
                WorkflowArgsQuickModifier corrModifier = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(AtmosphericCorrectionsArgs));
                corrModifier.SetBoolValue(AtmosphericCorrectionsArgs.ApplyScaleFactor, !isCalibrated);
            }

            IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
            map = feature.MapManager.GetPlanMap();
            // If all three snapshots existed and any of them differs from the final selection,
            // cached coverage is invalidated and rebuilt. The last computed design is cleared, an
            // elevation update is flagged, and the map's coverage is set with the extra flags.
            if ((this.SiteName != null)
                && (this.WorkOrderName != null)
                && (this.DesignName != null)
                && ((this.SiteName.ToString() != WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue)
                    || (this.WorkOrderName.ToString() != WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.StringValue)
                    || (this.DesignName.ToString() != WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.StringValue)))
            {
                WorkflowArgsQuickModifier quick1 = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(ComputeCoverageMapArgs));
                quick1.SetValue(MapOptionArgs.CVMap_LastComputedDesignName, NLSmartString.Empty);
                quick1.SetBoolValue(MapOptionArgs.CVMap_NeedUpdateElevation, true);
                map.SetCoverageMap(ct, WorkflowArgs.MeasurementSettingBaseArgs.GridSize.DoubleValue, true, true);
            }
            else
            {
                // Otherwise the coverage type follows the grid options in priority order:
                // cut/fill, then elevation, then cut/fill surface. It stays None when the grid is
                // off or no option is set.
                if (WorkflowArgs.MapOptionArgs.ShowGrid.BoolValue)
                {
                    if (WorkflowArgs.MapOptionArgs.ShowCutFillGrid.BoolValue)
                    {
                        ct = eCoverageType.CutFill;
                    }
                    else if (WorkflowArgs.MapOptionArgs.ShowElevGrid.BoolValue)
                    {
                        ct = eCoverageType.Elevation;
                    }
                    else if (WorkflowArgs.MapOptionArgs.ShowCutFillSurfaceGrid.BoolValue)
                    {
                        ct = eCoverageType.CutFillSurface;
                    }
                }
                map.SetCoverageMap(ct, WorkflowArgs.MeasurementSettingBaseArgs.GridSize.DoubleValue, false);
            }
            // Visibility is set once per distinct layer, first for layers holding points and then
            // for polylines. The shared list stops a layer that holds both from being processed
            // twice. Layers listed in ShowLayers take their flag; any other layer is made visible.
            List<IGCShapeLayer> lays = new List<IGCShapeLayer>();
            foreach (IGCPoint pnt in (SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents())))
            {
                if (pnt.GetLayer() != null)
                {
                    if (!lays.Exists(delegate (IGCShapeLayer lay)
                    {
                        return lay == pnt.GetLayer();
                    }))
                    {
                        if (WorkflowArgs.MapOptionArgs.ShowLayers.ContainsKey(pnt.GetLayer().LayerName()))
                        {
                            if (WorkflowArgs.MapOptionArgs.ShowLayers[pnt.GetLayer().LayerName()].BoolValue)
                            {
                                pnt.GetLayer().Visible = true;
                            }
                            else
                            {
                                pnt.GetLayer().Visible = false;
                            }
                        }
                        else
                        {
                            pnt.GetLayer().Visible = true;
                        }
                        lays.Add(pnt.GetLayer());
                    }
                }
            }
            foreach (IGCPolyline poly in (SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents())))
            {
                if (poly.GetLayer() != null)
                {
                    if (!lays.Exists(delegate (IGCShapeLayer lay)
                    {
                        return lay == poly.GetLayer();
                    }))
                    {
                        if (WorkflowArgs.MapOptionArgs.ShowLayers.ContainsKey(poly.GetLayer().LayerName()))
                        {
                            if (WorkflowArgs.MapOptionArgs.ShowLayers[poly.GetLayer().LayerName()].BoolValue)
                            {
                                poly.GetLayer().Visible = true;
                            }
                            else
                            {
                                poly.GetLayer().Visible = false;
                            }
                        }
                        else
                        {
                            poly.GetLayer().Visible = true;
                        }
                        lays.Add(poly.GetLayer());
                    }
                }
            }
            // Cross-section lines come from the working alignment when there is one. With no
            // working alignment, null is passed.
            map.ShowCrossSectionLines = WorkflowArgs.MapOptionArgs.ShowCrossSectionLine.BoolValue;
            if (SCS900ShapeObjectDB.Instance.GetWorkingAlignment() != null)
            {
                map.SetAlignmentCrossSectionLines(NLString.Empty, SCS900ShapeObjectDB.Instance.GetWorkingAlignment().GetXSectionLines());
            }
            else
            {
                map.SetAlignmentCrossSectionLines(NLString.Empty, null);
            }
            if (WorkflowArgs.MapOptionArgs.ShowDesignContours.BoolValue)
            {
                // An interval below the surface minimum is raised to that minimum. For example,
                // 0.5 with a minimum of 1.0 becomes 1.0.
                if (WorkflowArgs.MapOptionArgs.IntervalDesignContours.DoubleValue <
        SCS900ShapeObjectDB.Instance.GetDesignSurface().GetMinimumContourInterval())
                {
                    WorkflowArgsQuickModifier surfacemodifiermap = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(MapOptionArgs));
                    surfacemodifiermap.SetDoubleValue(WorkflowArgs.MapOptionArgs.IntervalDesignContours, SCS900ShapeObjectDB.Instance.GetDesignSurface().GetMinimumContourInterval());
                }
            }

            WorkflowArgsQuickModifier surfacemodifier = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(AvoidanceZoneSettingsArgs));
            // The tolerance is written back with its current value through the modifier.
            surfacemodifier.SetDoubleValue(WorkflowArgs.AvoidanceZoneSettingsArgs.Tolerance, WorkflowArgs.AvoidanceZoneSettingsArgs.Tolerance.DoubleValue);
            // Map rotation is turned off only for north rotation; every other rotation type turns
            // it on.
            if ((MapRotationTypes)WorkflowArgs.MapOptionArgs.MapRotationType.IntValue == MapRotationTypes.NorthRotation)
            {
                map.SetRotation(false);
            }
            else
            {
                map.SetRotation(true);
            }
            // The map is zoomed to full before the extents are read, so the centre computed below
            // is the centre of the whole map.
            map.ZoomFull();
            map.ReinitializeHiddenDxfLayers();
            NLExtents exts = map.GetMapExtents();
            if ((exts != null && !exts.IsEmpty()))
            {
                // The cursor goes to the centre of the extents. For example, left 0, right 100,
                // top 50 and bottom 10 give (50, 30). Both instruments and GPS receivers get that
                // position.
                double x = (exts.Left + exts.Right) / 2.0;
                double y = (exts.Top + exts.Bottom) / 2.0;
                NLLocation cursor = new NLLocation(x, y);
                InstrumentsInterface.TheInstruments.UpdateMouseClickedPosition(cursor);
                GPSInterface.TheReceivers.UpdateMouseClickedPosition(cursor);
            }
            // Restarts task execution stopped in OnInit. This completes the successful path, just
            // as OnWorkflowCancel completes the cancelled one.
            BlueBerryTaskManager.GetInstance().StartExecuting();
        }

        /// <summary>
        /// The command that loads the work order. OnExecute opens the files and collects an error
        /// and warnings; OnFinish shows them and handles duplicate points. It also passes the load
        /// result back to the workflow.
        /// </summary>
        private class WorkOrderOpenCommand : SynchronousCommand
        {
            private OpenWOWorkflow _Workflow;
            private NLSmartString _ErrorMessage;
            private List<WarningMessage> _Warnings;
            private bool _Result;

            public override bool IsCancelEnabled
            {
                get { return true; }
            }

            public WorkOrderOpenCommand(WorkflowPanelTask task, OpenWOWorkflow workflow)
                : base(task)
            {
                _Workflow = workflow;
                _Warnings = new List<WarningMessage>();
                _Result = false;
            }

            protected override bool OnExecute()
            {
                // All result state is reset so a repeated run does not show stale errors or
                // warnings.
                _Result = false;
                _ErrorMessage = null;
                _Workflow.Args.SetData(StringXorCodec.ApplyXor("", 61299), true);
                _Warnings.Clear();
                UpdateWaitMessageBox(SCS900Strings.Wait_Loading);
                string workOrder = WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
                string design = WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.StringValue;
                string site = WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue;

                // A grid coordinate setting is accepted only when it is unset or is 1 or 2. Any
                // other value fails with an error before any open files are closed.
                if (WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IsValid
                    && WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue != 1
                    && WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue != 2)
                {
                    _ErrorMessage = SCS900Strings.Err_Grid_Coordinate_Not_Supported;
                    return false;
                }

                IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
                // The current files are closed before the units are changed and the projection
                // engine is reinitialized for the new site.
                SiteManagmentUtilities.CloseFiles(feature.MapManager);
                Formatters.Instance.ChangeUnits(
                    (AngleUnits)WorkflowArgs.OpenWOWorkflowArgs.AngleUnit.IntValue,
                    (SurveyUnits)WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IntValue,
                    (AzimuthFormats)WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat.IntValue,
                    (GridCoordinate)WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue);
                SCS900ShapeObjectDB.Instance.GetProjectionEngine().Initialize();
                BlueBerryHintManager.GetInstance().SetHint(1, null, null);
                SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.IgnoreInvalidPtNameOnLoad, false);

                // OpenWorkOrder fills _ErrorMessage and _Warnings. Its return value decides the
                // rest of the method.
                bool success = SiteManagmentUtilities.OpenWorkOrder(this, Settings.AllSiteSettings.ProjectPath,
                    site, workOrder, WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.StringValue, feature.MapManager,
                    ref _ErrorMessage, _Warnings, Task.GetUIFactory(), false);

                if (success)
                {
                    // Only when the site and work order match the snapshots and just the design
                    // changed is a time-stamped design change logged.
                    if ((_Workflow.SiteName != null) && (_Workflow.SiteName.ToString() == site)
                        && (_Workflow.WorkOrderName != null) && (_Workflow.WorkOrderName.ToString() == workOrder)
                        && (_Workflow.DesignName != null) && (_Workflow.DesignName.ToString() != design))
                    {
                        IGCTaskSection section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Log_ChangeDesign, LoggerFlags.TimeStamp);
                        section.AddText(SCS900Strings.Log_DesignName, WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.Value);
                        section.Save();
                    }
                }
                else
                {
                    // On failure, collected warnings are dropped and any partly opened files are
                    // closed, leaving nothing loaded.
                    _Warnings.Clear();
                    SiteManagmentUtilities.CloseFiles(feature.MapManager);
                }

                BlueBerryHintManager.GetInstance().SetHint(2, null, null);
                BlueBerryHintManager.GetInstance().SetHint(5, null, null);
                // The workflow's flag decides whether AfterWorkflowAccepted reloads parameters.
                _Workflow.IsNewLoadSuccess = success;
                _Result = success;
                return _Result;
            }

            /// <summary>
            /// Shows the error, if any, then each warning. Each warning's own handler receives the
            /// user's answer.
            /// </summary>
            protected override bool OnFinish()
            {
                if (_ErrorMessage != null)
                {
                    ShowErrorMessage(_ErrorMessage);
                }

                if (_Warnings.Count != 0)
                {
                    foreach (WarningMessage warning in _Warnings)
                    {
                        warning.HandleResult(ShowMessageBox(warning.Msg, warning.MsgType));
                    }
                }

                // When duplicate points were found, the user is asked about them. Yes renames
                // them; any other answer ignores them.
                int duplicateCount = SCS900ShapeObjectDB.Instance.GetDuplicatePointCount();
                if (duplicateCount > 0)
                {
                    NLSmartString message = SCS900Strings.Err_DuplicatePointsFormat(NLSmartString.FromFixedText(duplicateCount.ToString()));
                    if (ShowMessageBox(message, MessageBoxType.YesNo) == MessageBoxResultType.Yes)
                    {
                        SCS900ShapeObjectDB.Instance.RenameDuplicatePoints();
                    }
                    else
                    {
                        SCS900ShapeObjectDB.Instance.IgnoreDuplicatePoints();
                    }
                }

                // The calibration file details are logged only when the projection is calibrated
                // and the parameter asks for it.
                if (SCS900ShapeObjectDB.Instance.GetProjectionEngine().IsCalibrated()
                    && WorkflowArgs.OpenWOWorkflowArgs.NeedToLogDcFile.BoolValue)
                {
                    SCS900ShapeObjectDB.Instance.GetProjectionEngine().LogDcFileInfo();
                }

                SetBoolParamValue(WorkflowArgs.OpenWOWorkflowArgs.HideCancelButton, false);
                return true;
            }

            /// <summary>
            /// Both settings checks return true for any input.
            /// </summary>
            public bool CanApplySiteSettings(Settings.AllSiteSettings settings)
            {
                return true;
            }

            public bool CanApplyWOSettings(Settings.WOSettings settings)
            {
                return true;
            }
        }
    }
}

/*
 * Imports points from a file as a task workflow plus an asynchronous write command.
 * ImportPointsWorkflow starts and ends on the point-file task, and can detour to a style-guide
 * definition task and come back. OnInit loads style guides from the project folder into a manager
 * and stores it as workflow data, so the tasks share one instance. OnAccept zooms and redraws the
 * map. WritePointsCommand turns each CSV line entry into a control or stakeout point and writes
 * them all between StartWritingPoints and EndWritingPoints. When duplicates are not being ignored,
 * it then reads the object database's ignored and duplicate counts, asks whether to rename the
 * duplicates, and reports how many points were processed.
 */
using System;
using System.Collections.Generic;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.UI.PanelImplementations;
using Brimeto.SCS900.UI.Panels;
using Brimeto.SCS900.Framework.Panels;
using Brimeto.SCS900.Resources;
using System.Windows.Forms;
using System.IO;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Data.DataManagement;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// This workflow contains the tasks required to import points from a file.
    /// </summary>
    public class ImportPointsWorkflow : DataPanelBasedWorkflow
    {
        /// <summary>
        /// The task for selecting the point file to import
        /// </summary>
        protected ImportPointFileTask m_importPointTask;

        /// <summary>
        /// Created in OnInit and handed to the tasks through SetData under the style-guide manager
        /// tag.
        /// </summary>
        private IStyleGuideManager m_styleGuideManager;

        /// <summary>
        /// Gets the workflow name.
        /// </summary>
        /// <value>The name of the workflow.</value>
        public override NLSmartString WorkflowName
        {
            get { return SCS900Strings.Workflow_ImportPointFile; }
        }

        /// <summary>
        /// constructor.
        /// </summary>
        public ImportPointsWorkflow(IWorkflowArgs args)
            : base(args)
        {
            // The same task instance is the initial task, the target of the return link and the
            // final task.
            m_importPointTask = new ImportPointFileTask(Args);

            StyleGuideDefinitionTask importTask = new StyleGuideDefinitionTask(Args);

            AddInitialTask(m_importPointTask);
            // The detour to the style-guide task is taken only when IsEditingStyleGuide reports
            // true.
            AddTaskLink(m_importPointTask, new ConditionChecker(m_importPointTask.IsEditingStyleGuide), importTask);

            // Unconditional link back, so the user always returns to file selection after defining
            // a style guide.
            AddTaskLink(importTask, m_importPointTask);
            SetFinalTask(m_importPointTask);

            ShouldAllTasksOpenable = true;
        }

        /// <summary>
        /// Called when [init].
        /// </summary>
        protected override bool OnInit()
        {
            // The coordinate-order setting is stored as an int and cast to the enum, so its
            // numbering must match CoordinateOrders.
            m_styleGuideManager = new DataModel.PointImportExport.StyleGuideManager
                ((Notelib.Units.CoordinateOrders)Framework.WorkflowArgs.OpenWOWorkflowArgs.CoordinateOrder.IntValue);

            StyleGuideErrors guideError = StyleGuideErrors.NONE;

            String projectPath = Framework.Settings.AllSiteSettings.ProjectPath;
            // The style-guide file is looked for directly inside the current project folder.
            String styleGuidePath = Path.Combine(projectPath, Constants.csStylegguideFile);

            // OnInit returns true whatever guideError the load reports.
            m_styleGuideManager.LoadStyleGuidesFromFile(styleGuidePath, out guideError);

            SetData(Constants.csStyleGuideMangerTag, m_styleGuideManager);

            return true;
        }

        protected override bool OnWorkflowCancel()
        {
            return base.OnWorkflowCancel();
        }

        protected override bool OnWorkflowAccept()
        {
            // The cast requires an IFeature to be stored under Feature_Data; a missing entry fails
            // here before the null map check.
            IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);

            IGCMapManager mapManager = feature.MapManager;

            // With no map manager the view is left as is, but the accept still proceeds.
            if (mapManager != null)
            {
                mapManager.GetPlanMap().ZoomFull();
                mapManager.RedrawAll();
            }

            return base.OnWorkflowAccept();
        }

        protected override void OnCleanUp()
        {
            base.OnCleanUp();
        }
    }

}

/// <summary>
/// This executes the import points command.
/// </summary>
internal class WritePointsCommand : AsynchronousCommand
{
    /// <summary>
    /// Supplied by the caller; WritePointsCommand writes into it, reads line entries from it and
    /// never replaces it.
    /// </summary>
    private IGCShapeCsvDocument m_CsvDocument;
    private List<CsvLineEntry> m_LineList;
    /// <summary>
    /// The caller's list is filled in place, so the caller sees the created points; any entries
    /// already in it are also written and counted.
    /// </summary>
    private List<IGCPoint> m_PointList;
    private Boolean m_IgnoreDuplicatePoints;

    /// <summary>
    /// Cancelling is disabled, the cancel button is hidden and OnCancel refuses, so a started
    /// import always runs to the end.
    /// </summary>
    public override bool IsCancelEnabled
    {
        get { return false; }
    }

    public override bool HideCancelButton
    {
        get { return true; }
    }

    public WritePointsCommand(WorkflowPanelTask workflowTask, IGCShapeCsvDocument csvDocument,
        List<CsvLineEntry> lineList, List<IGCPoint> pointList, Boolean ignoreDuplicatePoints)
        : base(workflowTask)
    {
        m_CsvDocument = csvDocument;
        m_LineList = lineList;
        m_PointList = pointList;
        m_IgnoreDuplicatePoints = ignoreDuplicatePoints;
    }

    protected override bool OnStart()
    {
        UpdateWaitMessageBox(SCS900Strings.Wait_CreatingPoints);
        return true;
    }

    protected override bool OnCancel()
    {
        return false;
    }

    protected override bool OnExecute()
    {
        ShowProgressBar(true);

        foreach (CsvLineEntry item in m_LineList)
        {
            // Null entries produce no point and are absent from the final count.
            if (item == null)
            {
                continue;
            }
            else
            {
                IGCPoint point = null;

                // The document type picks the point class, so every point in one import is either
                // control or stakeout.
                if (m_CsvDocument.IsControlDocument())
                {
                    point = new ControlShapePoint(null, item.Location, item.PointName, item.PointCode);
                }
                else
                {
                    point = new StakeoutShapePoint(null, item.Location, item.PointName, item.PointCode);
                }

                if (point == null)
                {
                    continue;
                }
                else
                {
                    m_PointList.Add(point);
                }
            }

        } // end forEach

        //now that we have a corresponding point object for every line, write that point to the folder
        m_CsvDocument.StartWritingPoints();

        foreach (IGCPoint iterDCPoint in m_PointList)
        {
            if (iterDCPoint != null)
            {
                // When duplicates are not ignored, the point is written from its location, name
                // and description against the shared object store; otherwise the point object
                // itself is written.
                if (true != m_IgnoreDuplicatePoints)
                {
                    m_CsvDocument.WritePoint(((INLPointLocation)iterDCPoint).Location,
                        (String)((IGCShapeObject)iterDCPoint)[PointAttributes.Name],
                        (String)((IGCShapeObject)iterDCPoint)[PointAttributes.Description],
                        SCS900ShapeObjectDB.Instance.ObjectStore);
                }
                else
                {
                    m_CsvDocument.WritePoint(iterDCPoint);
                }
            }
        }

        m_CsvDocument.EndWritingPoints(true);

        //create a message output for the number of points created
        if (true != m_IgnoreDuplicatePoints)
        {
            // The two ignored counters are read and then reset in the shared database, so the next
            // import starts from zero; the duplicate count is read but not cleared here.
            int numIgnoredPoints = SCS900ShapeObjectDB.Instance.GetIgnoredPointCount();

            SCS900ShapeObjectDB.Instance.ClearIgnoredPoints();

            int numDuplicateIgnored = SCS900ShapeObjectDB.Instance.GetDuplicateIgnoredPointCount();

            SCS900ShapeObjectDB.Instance.ClearDuplicateIgnoredPoints();

            int numDuplicatePoints = SCS900ShapeObjectDB.Instance.GetDuplicatePointCount();

            // Example with 10 points, 1 ignored and 2 duplicate-ignored: with 3 duplicates, Yes
            // renames them and reports 10-1-2=7, No ignores them and reports 10-1-2-3=4; with no
            // duplicates it reports 7 without asking.
            if (0 < numDuplicatePoints)
            {
                NLSmartString dupFound = SCS900Strings.Err_DuplicatePointsFormat(NLSmartString.FromFixedText(numDuplicatePoints.ToString()));

                if (MessageBoxResultType.Yes == this.ShowMessageBox(dupFound, MessageBoxType.YesNo))
                {
                    SCS900ShapeObjectDB.Instance.RenameDuplicatePoints();

                    int len = m_PointList.Count - numIgnoredPoints - numDuplicateIgnored;
                    this.ShowInfoMessage(SCS900Strings.Info_XImportPointsProcessedFormat(NLFixedTextSmartString.ConvertFixedText(len.ToString())));
                }
                else
                {
                    SCS900ShapeObjectDB.Instance.IgnoreDuplicatePoints();

                    int len = m_PointList.Count - numIgnoredPoints - numDuplicateIgnored - numDuplicatePoints;
                    this.ShowInfoMessage(SCS900Strings.Info_XImportPointsProcessedFormat(NLFixedTextSmartString.ConvertFixedText(len.ToString())));
                }
            }
            else
            {
                int len = m_PointList.Count - numIgnoredPoints - numDuplicateIgnored;
                this.ShowInfoMessage(SCS900Strings.Info_XImportPointsProcessedFormat(NLFixedTextSmartString.ConvertFixedText(len.ToString())));
            }
        }

        // The progress bar is hidden only after any duplicate prompt and summary message have been
        // shown.
        ShowProgressBar(false);

        return true;
    }

    protected override bool OnFinish()
    {
        return true;
    }

}

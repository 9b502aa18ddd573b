/*
 * Runs the stakeout line settings as a one-step workflow built around a single settings panel. A
 * static helper picks the first elevation method that the panel reports as enabled for the given
 * flags. Cleanup clears the drawn-feature flag and the stakeout mode from the workflow data before
 * the base cleanup runs.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Base;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Logging;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.VclData.IPC.Client;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    public class GetStakeoutLineParamsWorkflow : DataPanelBasedWorkflow
    {

        #region public functions

        /// <summary>
        /// Methods are checked in the order of stakeLineElevationMethods, and the first one the
        /// panel enables for these flags wins. If none is enabled the result is null, so callers
        /// must handle that case.
        /// </summary>
        public static StakeoutSettingArgs.StakeLineElevationMethod GetFirstValidMethod(bool excludeIngnore, bool is2D, bool hasDesign)
        {
            foreach (StakeoutSettingArgs.StakeLineElevationMethod method in StakeoutSettingArgs.stakeLineElevationMethods)
            {
                if (StakeoutLineSettingsPanel.IsElevationMethodEnabled(method, excludeIngnore, is2D, hasDesign))
                    return method;
            }
            return null;
        }
        #endregion

        #region properties
        /// <summary>
        /// Override IWorkflow method
        /// </summary>
        public override Brimeto.Notelib.NLSmartString WorkflowName 
        {
            get
            {
                return SCS900Strings.Workflow_StkOutLineSettings;
            }
        }

        #endregion

        #region construction/destruction

        /// <summary>
        /// create the task and add them to the workflow.
        /// </summary>
        /// <param name="args"></param>
        public GetStakeoutLineParamsWorkflow(IWorkflowArgs args) : base(args)
        {
            // One panel serves as both the initial and the final task, so the workflow ends when
            // that panel finishes.
            StakeoutLineSettingsPanel panel = new StakeoutLineSettingsPanel(this.Args);
            this.AddInitialTask(panel);
            this.SetFinalTask(panel);
        }

        #endregion

        #region IWorkflow interfaces

        protected override void OnCleanUp()
        {
            // FeatureIsDrawn is reset to false and StakeoutMode is set to null before the base
            // cleanup. A later run therefore starts without the values stored by this run.
            SetData(StakeoutSchema.FeatureIsDrawn, false);

            //clear all task panel stored data.
            this.SetData(StakeoutSchema.StakeoutMode, null);


            base.OnCleanUp();
        }
        #endregion
    }
}

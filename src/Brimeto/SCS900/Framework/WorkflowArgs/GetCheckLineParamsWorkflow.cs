/*
 * Workflow for choosing check-line elevation settings. It is built around one
 * StakeoutLineElevationTask that is both its first and its last task, so the workflow has a single
 * step. It also offers a static helper that picks the first usable elevation method. On cleanup it
 * resets one data flag before the base class cleans up.
 */
using System.Windows.Forms;
using Brimeto.Cogo;
using Brimeto.Notelib;
using Brimeto.Notelib.Localization;
using Brimeto.Notelib.LS4;
using Brimeto.Notelib.Units;
using Brimeto.Notelib.Units.Angle;
using Brimeto.Notelib.Units.ElectronicDistance;
using Brimeto.Notelib.Units.EndPoints;
using Brimeto.Notelib.Units.PointPositioning;
using Brimeto.Notelib.Units.Temperature;
using Brimeto.Notelib.Units.Length;
using Brimeto.Notelib.Units.Measure;
using Brimeto.Notelib.Units.Scale;
using Brimeto.SCS900;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Devices;
using Brimeto.SCS900.Framework.Graphics;
using Brimeto.SCS900.Framework.Preferences;
using Brimeto.SCS900.Framework.Preferences.DataManagement;
using Brimeto.SCS900.Framework.Reporting;
using Brimeto.SCS900.Framework.Selectors;
using Brimeto.SCS900.Framework.Steering;
using Brimeto.SCS900.Framework.Steering.WorkflowArgs;
using Brimeto.SCS900.Framework.UI;
using Brimeto.SCS900.Framework.UI.DataManagement;
using Brimeto.SCS900.Framework.UI.Panels;
using Brimeto.SCS900.Framework.Units;
using Brimeto.SCS900.Framework.Validation;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Workflow.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Framework.WorkflowArgs {
    public class GetCheckLineParamsWorkflow : DataPanelBasedWorkflow {
        public static CheckSettingArgs.CheckLineElevationMethod GetFirstValidMethod(bool excludeIngnore, bool is2D, bool hasDesign) {
            // Scans checkLineElevationMethods in array order and returns the first method that
            // IsElevationRequired accepts for the given flags, so array order sets the priority;
            // null comes back when no method qualifies or the array is empty.
            for (int i = 0; i < CheckSettingArgs.checkLineElevationMethods.Length; i++) {
                CheckSettingArgs.CheckLineElevationMethod method = CheckSettingArgs.checkLineElevationMethods[i];
                if (StakeoutLineElevationTask.IsElevationRequired(method, excludeIngnore, is2D, hasDesign)) {
                    return method;
                }
            }
            return null;
        }

        public override NLSmartString WorkflowName {
            get {
                return SCS900Strings.Workflow_StkOutLineSettings;
            }
        }

        public GetCheckLineParamsWorkflow(IWorkflowArgs args) : base(args) {
            StakeoutLineElevationTask task = new StakeoutLineElevationTask(base.Args);
            // Registering the same task instance as both the initial and the final task means that
            // completing it ends the workflow.
            this.AddInitialTask(task);
            this.SetFinalTask(task);
        }
        
        protected override void OnCleanUp() {
            // Sets the stored data entry to false first, then lets the base class run its own
            // cleanup.
            base.SetData(StringXorCodec.ApplyXor("", 59958), false);
            base.OnCleanUp();
        }
    }
}

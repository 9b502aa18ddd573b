/*
 * Applies the chosen second-surface design after the settings panel is accepted. The constructor
 * registers one SecondSurfaceSettingTask as both the first and the last task. The framework then
 * asks OnCreateFinalCommand for the command that runs after that task. The command reads the
 * folder stored in MeasurementSettingWorkflowArgs.SecondSurfaceDesign and opens a .ttm file from
 * it as a design surface, or closes the secondary design surface when nothing was opened. It then
 * refreshes heartbeat data.
 */
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SecondSurfaceSettingWorkflow : DataPanelBasedWorkflow
    {
        private SecondSurfaceSettingWorkflow.SecondSurfaceSettingCommand secondSurfaceSettingWorkflowCommand;

        public override NLSmartString WorkflowName => SCS900Strings.Workflow_SecondSurfaceSettings;

        protected override bool OnWorkflowAccept() => base.OnWorkflowAccept();

        public SecondSurfaceSettingWorkflow(IWorkflowArgs args) : base(args)
        {
            // The same task instance is both initial and final, so the workflow has a single panel
            // and accepting it leads straight to the final command.
            var task = new SecondSurfaceSettingTask(Args);
            AddInitialTask(task);
            SetFinalTask(task);
        }

        protected override WorkflowCommand OnCreateFinalCommand(WorkflowPanelTask task)
        {
            secondSurfaceSettingWorkflowCommand = new SecondSurfaceSettingCommand(task, this);
            return (WorkflowCommand)secondSurfaceSettingWorkflowCommand;
        }

        private class SecondSurfaceSettingCommand : SynchronousCommand
        {
            private SecondSurfaceSettingWorkflow parent;
            private NLManualResetEvent m_Event;
            private NLSmartString m_ErrorMessage;
            private bool m_Success;
            private List<WarningMessage> m_WarnMessages;

            public override bool IsCancelEnabled => true;

            public SecondSurfaceSettingCommand(WorkflowPanelTask task, SecondSurfaceSettingWorkflow p)
              : base(task)
            {
                parent = p;
                m_WarnMessages = new List<WarningMessage>();
                m_Success = false;
                m_Event = new NLManualResetEvent(false);
            }

            protected override bool OnExecute()
            {
                // Reset at the start so that a run that throws reports failure even if an earlier
                // run of this command succeeded.
                m_Success = false;
                try
                {
                    m_ErrorMessage = (NLSmartString)null;
                    m_WarnMessages.Clear();
                    base.UpdateWaitMessageBox(SCS900Strings.Wait_LoadingDesignSurface);
                    bool flag = false;
                    var Project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
                    string site = OpenWOWorkflowArgs.SelectedSite.StringValue;
                    var designs = Project.GetDesigns(site);
                    // Only the first design whose folder equals the stored setting is examined,
                    // because the outer break ends the search whether or not a .ttm file was
                    // found.
                    for (var i = 0; i < designs.Length; i++)
                    {
                        SCS900Design Design = designs[i];
                        if (Design.Folder != MeasurementSettingWorkflowArgs.SecondSurfaceDesign.StringValue)
                            continue;
                        string[] designFiles = Project.GetDesignFiles(site, Design.Folder);
                        for (var j = 0; j < designFiles.Length; j++)
                        {
                            string Path = designFiles[j];
                            // This is a case-sensitive suffix test, the same one the task uses to
                            // list folders. With files a.dxf, b.ttm and c.ttm, only b.ttm is
                            // opened, because the break stops at the first match.
                            if (Path.EndsWith(".ttm"))
                            {
                                IDesignSurface designSurface = SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.SurfaceDesign, true);
                                designSurface.OpenDesignSurfaceFile(Path, (object)null);
                                flag = true;
                                break;
                            }
                        }
                        break;
                    }
                    // Reached when no design folder matched the setting or the matching folder
                    // held no .ttm file, so the secondary surface is closed instead.
                    if (!flag)
                    {
                        SCS900ShapeObjectDB.Instance.CloseSecondaryDesignSurface();
                    }
                    SiteManagmentUtilities.UpdateHeartbeatDataAfterDesignChange();
                    m_Success = true;
                }
                catch
                {
                }

                // Any exception from project access or surface loading is swallowed and leaves
                // m_Success false, so the command reports failure without rethrowing.
                return m_Success;
            }

            protected override bool OnFinish()
            {
                // Shows the stored error first, then each queued warning in order, and passes each
                // message-box result back through HandleResult. The method returns true either
                // way.
                if (m_ErrorMessage != (NLSmartString)null)
                {
                    base.ShowErrorMessage(m_ErrorMessage);
                }
                if (m_WarnMessages.Count > 0)
                {
                    foreach (WarningMessage msg in m_WarnMessages)
                    {
                        msg.HandleResult(base.ShowMessageBox(msg.Msg, msg.MsgType));
                    }
                }
                return true;
            }
        }
    }
}

/*
 * Uploads the open job document's TAM issue items to a server as a cancellable asynchronous
 * workflow command, keeping the user informed through a wait message box. CanExecute allows the
 * command only when the document has current issue items. OnStart resets the shared cancel event.
 * OnExecute regenerates the issues, logs in through CheckLogIn and uploads them, reporting
 * progress through OnUploadingIssueProgress. OnFinish then confirms how many reports went out.
 * Failures become a localized message in m_LastError rather than escaping as exceptions, and
 * OnCancel sets the same event that the server login receives.
 */
using System;
using System.Linq;

using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Services;
using Brimeto.SCS900.Framework.Settings;

namespace Brimeto.SCS900.Data.DataManagement
{
public class SendCheckReportIssueToServerCommand : Brimeto.SCS900.Framework.Workflow.AsynchronousCommand
{
    #region Protected members.
    /// <summary>
    /// OnCancel sets this event and CheckLogIn passes it to the server login; OnStart resets it so
    /// that a cancel from an earlier run does not carry into a new one.
    /// </summary>
    protected Brimeto.Notelib.NLManualResetEvent m_cancelEvent;
    /// <summary>
    /// Written in OnExecute's finally block and read by OnFinish to decide whether to show the
    /// upload confirmation.
    /// </summary>
    protected int m_iCountReportsSent;
    protected override Brimeto.Notelib.NLSmartString InitMsg
    {
        get
        {
            return Brimeto.SCS900.Resources.SCS900Strings.Wait_CheckingForInternet;
        }
    }

    protected override bool ShouldDelayStart
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Holds the last failure as a localized message, with empty meaning none was recorded; outside
    /// code reads it through LastErrorMsg.
    /// </summary>
    protected NLSmartString m_LastError = NLSmartString.Empty;
    public NLSmartString LastErrorMsg { get { return m_LastError; } }

    #endregion

    #region Countructor & Overrides

    public SendCheckReportIssueToServerCommand(Brimeto.SCS900.Framework.Workflow.WorkflowPanelTask task)
        : base(task)
    {
        m_cancelEvent = new Brimeto.Notelib.NLManualResetEvent(false);
    }

    public override bool IsCancelEnabled
    {
        get
        {
            return true;
        }
    }

    public override bool CanExecute
    {
        get
        {
            // The command is unavailable when no job document is open or when the document has no
            // current TAM issue items.
            Brimeto.SCS900.Framework.Data.IGCJobDocument jobdoc = SCS900ShapeObjectDB.Instance.GetJobDoc();
            if (jobdoc == null)
            {
                return false;
            }

            return jobdoc.GetCurrentTAMIssueItems().Count() > 0;
        }
    }
    #endregion

    #region Protected Virtual Methods (Button-related)

    protected override bool OnStart()
    {
        m_cancelEvent.Reset();
        UpdateWaitMessageBox(InitMsg);
        return true;
    }

    protected override bool OnExecute()
    {
        // Issues are regenerated before counting, so n_prev reflects fresh data; a count of zero
        // is treated as success without contacting the server.
        Brimeto.SCS900.Framework.Data.IGCJobDocument jobdoc = SCS900ShapeObjectDB.Instance.GetJobDoc();
        m_iCountReportsSent = 0;
        jobdoc.GenerateTAMIssueItems();
        int n_prev = jobdoc.GetCurrentTAMIssueItems().Count();
        if (n_prev ==0)
        {
            return true;
        }

        bool Execute = false;
        m_LastError = NLSmartString.Empty;
        TAMIssueDataStore issueDataStore;
        try
        {
            // A failed or cancelled login returns false at once, but the finally block below still
            // runs and sets the sent count.
            if (!CheckLogIn(out issueDataStore,true))
            {
                return false;
            }
            UpdateWaitMessageBox(Brimeto.SCS900.Resources.SCS900Strings.Wait_SyncingIssues);
            bool bPhotoSentAll = false;
            Execute = jobdoc.UploadIssues(issueDataStore, Brimeto.SCS900.Framework.Settings.WOSettings.Instance.MediaPath, OnUploadingIssueProgress, out bPhotoSentAll);
            // A missing photo is shown to the user but does not change the upload result held in
            // Execute.
            if (!bPhotoSentAll)
            {
                ShowErrorMessage(Brimeto.SCS900.Resources.SCS900Strings.Err_NoPhotoFound);
            }          
        }
        catch (TAMException ex)
        {
            // Maps expected server errors to localized messages, using the same mapping as
            // CheckLogIn; a user cancel returns false and leaves no message.
            switch (ex.ErrorCode)
            {
                case TAMErrorCodes.NoNetwork:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_NoNetworkAvailable;
                    break;
                case TAMErrorCodes.CommunicationTimeout:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_CommunicationTimeout;
                    break;
                case TAMErrorCodes.ServerCredentialsBad:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_CredentialsToServerWereBad;
                    break;
                case TAMErrorCodes.BadDataReturned:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_BadDataReturnedFromServer;
                    break;
                case TAMErrorCodes.HttpWebErrorWithResponse:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_UnexpectedWebErrorFormat(
                        NLSmartString.FromFixedText(ex.Message));
                    break;
                case TAMErrorCodes.UserCancelled:
                    return false;
                default:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_UnrecognizedAppErrorCode;
                    break;
            }
        }
        catch (System.Exception ex)
        {
            m_LastError = Brimeto.Notelib.NLSmartString.FromFixedText(ex.Message);
        }
        finally
        {
            // This block runs on every exit path. For example, 5 items before the upload with 2
            // still queued afterward gives 3 reports sent.
            m_iCountReportsSent = n_prev-jobdoc.GetNumberOfQueuedInspectionIssues();                   
        }
        // A cancelled run returns true here so that it is not reported as a failure; OnFinish then
        // returns false for it.
        if(IsCancelled)
            return true;
        else
            return Execute;
    }

    protected override bool OnFinish()
    {
        if (IsCancelled)
        {
            return false;
        }
        // The loop body runs at most once, and the confirmation appears only on success with at
        // least one report counted as sent.
        while (IsSuccess)
        {
            if (m_iCountReportsSent > 0)
            {
                ShowInfoMessage(Brimeto.SCS900.Resources.SCS900Strings.Msg_ReportsUploadedOK);
            }
            break;
        }
        return IsSuccess;
    }

    protected override bool OnCancel()
    {      
        while(true)
        {
            UpdateWaitMessageBox(Brimeto.SCS900.Resources.SCS900Strings.Wait_Cancelling);
            m_cancelEvent.Set();
            break;
        }
        return true;
    }

    /// <summary>
    /// Reads the TAM user, organization and password from the workflow arguments and can optionally
    /// check for internet access first. It then builds a data store and logs in if the store is not
    /// already logged in. It returns true only when the store reports a logged-in state, and any
    /// error goes to m_LastError. dataStore can be non-null even when the result is false.
    /// </summary>
    protected bool CheckLogIn(out TAMIssueDataStore dataStore, bool bShouldCheckInternet)
    {        
        dataStore = null;
        string user, password, org = "";
        bool bReturn = false;
        try
        {
            user = Brimeto.SCS900.Framework.WorkflowArgs.TccArgs.GetTAMUserName(GCDocumentManager.Instance.Application);
            org = Brimeto.SCS900.Framework.WorkflowArgs.TccArgs.Org.Value.ToString();
            password = Brimeto.SCS900.Framework.WorkflowArgs.TccArgs.Password.Value.ToString();
            // If any credential is empty, the method stops before any network use.
            // LocalCredentialsMissing and NoInternet have no case of their own below, so both end
            // up with the unrecognized-code message.
            if ((user.Length == 0) || (org.Length == 0 || password.Length == 0))
            {
                throw new TAMException(TAMErrorCodes.LocalCredentialsMissing);
            }

            if (bShouldCheckInternet && !base.Task.GetUIFactory().Application.CheckForInternetConnection(null, false))
            {
                throw new TAMException(TAMErrorCodes.NoInternet);
            }

            Brimeto.SCS900.Framework.Data.IApplicationLogger applicationLogger = base.Task.GetUIFactory().Application.GetApplicationLogger(StringXorCodec.ApplyXor("", 60946));
            dataStore = new TAMIssueDataStore(applicationLogger, org, "", "");
            if (!dataStore.IsLoggedIntoServer)
            {
                // The organization token in the configured server URL is replaced with org. The
                // cancel event lets OnCancel interrupt a login that is in progress.
                dataStore.LoginToServer(user, password, Brimeto.SCS900.Framework.WorkflowArgs.TccArgs.ServerURL.StringValue.Replace(Brimeto.SCS900.Framework.WorkflowArgs.ObservationSimplified.CstmSrvrOrgToken, org), m_cancelEvent);
            }
            bReturn = dataStore.IsLoggedIntoServer;
        }
        catch (TAMException ex)
        {
            switch (ex.ErrorCode)
            {
                case TAMErrorCodes.NoNetwork:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_NoNetworkAvailable;
                    break;
                case TAMErrorCodes.CommunicationTimeout:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_CommunicationTimeout;
                    break;
                case TAMErrorCodes.ServerCredentialsBad:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_CredentialsToServerWereBad;
                    break;
                case TAMErrorCodes.BadDataReturned:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_BadDataReturnedFromServer;
                    break;
                case TAMErrorCodes.HttpWebErrorWithResponse:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_UnexpectedWebErrorFormat(
                        NLSmartString.FromFixedText(ex.Message));
                    break;
                case TAMErrorCodes.UserCancelled:
                    return false;
                default:
                    m_LastError = Brimeto.SCS900.Resources.SCS900Strings.Err_UnrecognizedAppErrorCode;
                    break;
            }
        }
        catch (System.Exception ex)
        {
            m_LastError = Brimeto.Notelib.NLSmartString.FromFixedText(ex.Message);
        }
        return bReturn;
    }

    private void OnUploadingIssueProgress(int current, int total)
    {
        // current is zero-based, so the first of four items shows the counter values 1 and 4.
        base.UpdateWaitMessageBox(Brimeto.SCS900.Resources.SCS900Strings.Wait_UploadingIssuesWithCounterFormat(NLSmartString.From(current + 1), NLSmartString.From(total)));
    }
    #endregion
}
}

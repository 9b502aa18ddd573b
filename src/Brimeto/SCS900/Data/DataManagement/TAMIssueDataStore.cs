using System;
using System.Collections.Generic;
using System.IO;

using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData.IssueReports;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Services;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Given the information in an Issue Object and a JobId, this will transfer the Issue data from the VCL data source to the TAM Data store using the appropriate TAM API
    /// </summary>
    public class TAMIssueDataStore : IIssueDataStore
    {
        // Define A logger for API events 
        // Private fields
        private IApplicationLogger m_Logger;
        private string m_Organization;
        private string m_ServerId;
        private string m_OrgDataRootPath;
        private TamApiClient m_Session;
        private bool m_OfflineMode;

        public string Organization
        {
            get
            {
                return m_Organization;
            }
            set
            {
                m_Organization = value;
            }
        }

        public string ServerId
        {
            get
            {
                return m_ServerId;
            }
            set
            {
                m_ServerId = value;
            }
        }
        
        public string OrgDataRootPath
        {
            get
            {
                return m_OrgDataRootPath;
            }
            private set
            {
                m_OrgDataRootPath = value;
            }
        }

        public TAMIssueDataStore(IApplicationLogger logger, string organization, string serverId, string orgDataRootPath)
        {
            m_Logger = logger;
            Organization = organization;
            OrgDataRootPath = orgDataRootPath;
        }

        #region Session
        /// <summary>
        /// The TAM session either to the core or a hosted org
        /// </summary>
        internal TamApiClient ActiveSession
        {
            get 
            {
                return this.m_Session;
            }
            private set
            {
                this.m_Session = value;
            }
        }

        /// <summary>
        /// Indicates a user is logged in and online or in offline mode
        /// </summary>
        public bool IsLoggedIn
        {
            get
            {
                return this.IsLoggedIntoServer || this.IsInOfflineMode;
            }
        }

        /// <summary>
        /// the user is logged in and online
        /// </summary>
        public bool IsLoggedIntoServer
        {
            get
            {
                return (this.ActiveSession != null && this.ActiveSession.IsLoggedIn);
            }
        }

        /// <summary>
        /// Indicates that the user is logged in in offline mode
        /// </summary>
        public bool IsInOfflineMode
        {
            get
            {
                return this.m_OfflineMode;
            }
            private set
            {
                this.m_OfflineMode = value;
            }
        }

        public void LoginToServer(string userName, string password, string tamURL, NLManualResetEvent cancelEvent)
        {
            string url = tamURL;
            if(tamURL.Contains("/t/weh/"))
            {
                string urlNew = tamURL.Replace("/t/weh/", "/" + this.Organization.Trim() + "/");
                url = urlNew;
            }

            TamApiClient session = new TamApiClient(m_Logger, url, cancelEvent);
            if (session.Login(userName, password, this.Organization))
            {
                this.ActiveSession = session;
            }
            else
            {
                session.Dispose();
                throw new TAMException(TAMErrorCodes.ServerCredentialsBad);
            }
        }

        public void Logout()
        {
            this.IsInOfflineMode = false;
            if (this.ActiveSession != null)
            {
                this.ActiveSession.Logout();
                this.ActiveSession.Dispose();
                this.ActiveSession = null;
            }
        }
        #endregion

        #region Issue
        /// <summary>
        /// Query the cloud for a specific Issue based on its sync id
        /// </summary>
        /// <param name="syncId">the key to look for</param>
        /// <param name="lastUpatedTime">output value of updatedTime</param>
        /// <returns>the guid of the corresponding issue in the cloud</returns>
        public Guid QueryForIssueId(Guid syncId, out DateTime lastUpatedTime)
        {
            lastUpatedTime = DateTime.MinValue;
            string syncIdStr = syncId.ToString();

            string filter = string.Format("syncId = '{0}'", syncIdStr);
            RequestParameters parameters = new RequestParameters();
            parameters.Set("$filter", filter);

            IssueResponse response = this.ActiveSession.GetWithParameters<IssueResponse>(VerbSelection.ForVerb(TAMVerbs.Issues), parameters);

            if (response.total == 0)
            {
                return Guid.Empty;
            }

            DateTime updatedTime = response.rows[0].updateDate;
            lastUpatedTime = updatedTime.ToLocalTime();

            return new Guid(response.rows[0].id);
        }

        /// <summary>
        /// Currently only returns the id and file name and file size of the issues
        /// </summary>
        /// <param name="issueId"></param>
        /// <returns></returns>
        public List<AttachmentFileInfo> QueryForIssuePhotos(Guid issueId)
        {
            AttachmentResponse response = this.ActiveSession.GetWithParameters<AttachmentResponse>(VerbSelection.WithRelated(TAMVerbs.Issues, TAMVerbs.Attachments, issueId), new RequestParameters());

            List<AttachmentFileInfo> attachmentFileInfoList = new List<AttachmentFileInfo>();
            if (response.total > 0 && response.rows.Count > 0)
            {
                foreach (AttachmentResponseRow issueAttachment in response.rows)
                {
                    string attachmentFileName = Path.GetFileName(issueAttachment.filename);
                    Guid attachmentId = new Guid(issueAttachment.id);
                    attachmentFileInfoList.Add(new AttachmentFileInfo(attachmentId, attachmentFileName, issueAttachment.size));
                }
            }

            return attachmentFileInfoList;
        }

        /// <summary>
            /// Upload an Issue object to the TAM cloud data store
            /// </summary>
            /// <param name="issueItem">The Issue object containing the data about the Issue.</param>
            /// <param name="issueId">The guid of the issue created in the guid.</param>
            /// <returns>true if data transfer is successful else false.</returns>
            public bool UploadIssue(TAMIssueItem issueItem, ref Guid issueId)
        {
            if (issueItem == null)
            {
                return false;
            }

            TAMIssueDeviceCreateItem issueDeviceItem = CreateIssueDeviceCreateItem(issueItem);

            bool success = false;
            VerbSelection command = VerbSelection.ForVerb(TAMVerbs.Issues);
            string output;
            if (issueId == Guid.Empty)
            {
                output = this.ActiveSession.PostMultipart(command, issueDeviceItem);
            }
            else
            {
                output = this.ActiveSession.PutById(command, issueDeviceItem, issueId);
            }
            if (output == null || output.Length <= 0)
            {
                return success;
            }

            //the attachments strings are in the format of: "attchments size = 2(0x2), attachmentStrings[0][size = 213(0xd5), content = (string as hex byte array)], attachmentStrings[1][size = 4(0x4), content = None]"
            //so add the " to the split charator
            char[] splitChar = new char[1] { '"' };
            var list = output.Split(splitChar);

            string issueStrId = string.Empty;
            string filter = string.Empty;
            string attchString = string.Empty;

            int ind = 0;
            while (ind < list.Length)
            {
                string str = list[ind];
                if (str.ToLower().Equals("id"))
                {
                    str = list[++ind];
                    if (str.ToLower().Equals(":"))
                    {
                        issueStrId = list[++ind];
                    }
                }
                if (str.ToLower().Equals("filter"))
                {
                    filter = list[++ind];
                }
                if (str.ToLower().Equals("attachments"))
                {
                    str = list[++ind];
                    if (str.ToLower().Equals(":"))
                    {
                        attchString = list[++ind];
                    }
                }
                ind++;
            }

            if (string.IsNullOrEmpty(issueStrId))
            {
                return success;
            }

            Guid tmpIssueId = new Guid(issueStrId);

            if (issueId == Guid.Empty && filter.ToLower().Contains(StringXorCodec.ApplyXor("", 59025)))
            {
                issueId = tmpIssueId;
                success = true;
                return success;
            }

            if (issueId == Guid.Empty)
            {
                return success;
            }

            if (attchString.Length > 0)
            {
                success = true;
            }

            return success;
        }

        public bool UploadAttachment(Guid issueId, string attachmentFileName, ref Guid imageIssueId)
        {
            if (issueId == Guid.Empty)
            {
                return false;
            }

            bool retVal = false;
            VerbSelection command = VerbSelection.WithRelated(TAMVerbs.Issues, TAMVerbs.Attachments, issueId);
            TAMFileAttachment localAttachmentData = new TAMFileAttachment(attachmentFileName);

            string result = this.ActiveSession.PostMultipart(command, localAttachmentData);

            //the attachments strings are in the format of: "attchments size = 2(0x2), attachmentStrings[0][size = 213(0xd5), content = (string as hex byte array)], attachmentStrings[1][size = 4(0x4), content = None]"
            //so add the " to the split charator
            if (result == null || result.Length <= 0)
            {
                return retVal;
            }
            char[] splitChar = new char[1] { '"' };
            var list = result.Split(splitChar);

            string issueStrId = string.Empty;
            string filter = string.Empty;

            int ind = 0;
            while (ind < list.Length)
            {
                string str = list[ind];
                if (str.ToLower().Equals("id"))
                {
                    str = list[++ind];
                    if (str.ToLower().Equals(":"))
                    {
                        issueStrId = list[++ind];
                    }
                }
                if (str.ToLower().Equals("filter"))
                {
                    filter = list[++ind];
                }
                ind++;
            }

            if (string.IsNullOrEmpty(issueStrId))
            {
                return retVal;
            }

            Guid tmpImageIssueId = new Guid(issueStrId);

            if (!filter.ToLower().Contains(StringXorCodec.ApplyXor("", 59025)))
            {
                return retVal;
            }

            imageIssueId = tmpImageIssueId;
            retVal = true;
            return retVal;
        }

        #endregion
        
        private TAMIssueDeviceCreateItem CreateIssueDeviceCreateItem(TAMIssueItem issueItem)
        {
            TAMIssueDeviceCreateItem deviceCreatedItem = new TAMIssueDeviceCreateItem(issueItem.CreatedByDeviceIdVal, issueItem.CreatedByCrewNameVal, 
                issueItem.CreationDateVal, issueItem.CreatorVal, issueItem.UpdateDateVal, issueItem.UpdaterVal, issueItem.ProjectID.ToString(), 
                new LocationItem(issueItem.LocationLat, issueItem.LocationLong, issueItem.LocationHeight), issueItem.ContentVal, issueItem.SeverityVal, 
                issueItem.StatusVal, issueItem.SubjectVal, issueItem.ObjectID.ToString(), issueItem.SyncID.ToString(), issueItem.Photos, issueItem.TagsVal);
            return deviceCreatedItem;
        }
    }
}

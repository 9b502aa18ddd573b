using System;
using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A new issue to send/create.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class IssueCreateItem : IssueUpdateItem, IIssueProperties, IIssueCreationProperties, IIssueCreated
    {
        /// <summary>
        /// The issue creation date.
        /// </summary>
        [JsonProperty("creationDate", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private DateTime? _creationDate;

        /// <summary>
        /// The person who created this issue.
        /// </summary>
        [JsonProperty("creator", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _creator;

        /// <summary>
        /// The issue last update date.
        /// </summary>
        [JsonProperty("updateDate", DefaultValueHandling = DefaultValueHandling.Ignore)]
        internal DateTime updateDate;

        /// <summary>
        /// The person who updated this issue.
        /// </summary>
        [JsonProperty("updater", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _updater;

        /// <summary>
        /// The project id this issue is contained in.
        /// </summary>
        [JsonProperty("projectId", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _projectID;

        /// <summary>
        /// The sync ID - when synchronizing issues with a central server, we need a record of what
        /// the central server thinks of this issue. This is that unique ID.
        /// </summary>
        [JsonProperty("syncId", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _syncID;

        /// <summary>
        /// The file names of the photos attached to this issue.
        /// </summary>        
        private string[] _photos;

        /// <summary>
        /// Gets or sets the issue creation date, stored in universal time.
        /// </summary>
        public DateTime? CreationDate
        {
            get => _creationDate;
            set => _creationDate = value?.ToUniversalTime();
        }

        /// <summary>
        /// Gets the creator, this is the user ID of the person that created this issue.
        /// </summary>
        public string Creator => _creator;

        /// <inheritdoc />
        public DateTime UpdateDate
        {
            get => updateDate;
            set => updateDate = value.ToUniversalTime();
        }

        /// <summary>
        /// Gets the name of person who last updated this issue (the user ID).
        /// </summary>
        public string Updater => _updater;

        /// <summary>
        /// Gets or sets the project ID.
        /// </summary>
        public string ProjectId
        {
            get => _projectID;
            set => _projectID = value;
        }

        /// <inheritdoc />
        public string SyncID => _syncID;

        /// <summary>
        /// Gets an array of photo file names.
        /// </summary>
        public string[] Photos => _photos;

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueCreateItem" /> class.
        /// </summary>
        /// <param name="creationDateVal">the creation date of this issue</param>
        /// <param name="creatorVal">the person who made the issue</param>
        /// <param name="updateDateVal">the last time someone updated this issue</param>
        /// <param name="updaterVal">the person who last updated the issue</param>
        /// <param name="projectIdVal">the project number that this issue is part of</param>
        /// <param name="locationVal">the location of the issue</param>
        /// <param name="contentVal">a content set, this is a longer description of the issue</param>
        /// <param name="severityVal">the issue severity - how critical is it</param>
        /// <param name="statusVal">the issue state - what state is the issue in</param>
        /// <param name="subjectVal">what is the issue about - a short description</param>
        /// <param name="objectIdVal">an object ID that is linked to this issue - possibly</param>
        /// <param name="syncIdVal">the sync ID, this is the central server's unique target ID.</param>
        /// <param name="photos">photos that we are linking to this item.</param>
        /// <param name="tagsVal">tags for this issue</param>
        public IssueCreateItem(
            DateTime? creationDateVal,
            string creatorVal,
            DateTime updateDateVal,
            string updaterVal,
            string projectIdVal,
            ILocation locationVal, 
            string contentVal, 
            string severityVal, 
            string statusVal, 
            string subjectVal, 
            string objectIdVal,
            string syncIdVal,
            string[] photos,
            string[] tagsVal) : 
            base(locationVal, contentVal, severityVal, statusVal, subjectVal, objectIdVal, tagsVal)
        {
            CreationDate = creationDateVal;
            _creator = creatorVal;
            UpdateDate = updateDateVal;
            _updater = updaterVal;
            _projectID = projectIdVal;
            _syncID = syncIdVal;
            _photos = photos;
        }
    }
}

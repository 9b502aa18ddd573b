using System;
using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A new issue created by a device and crew.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TAMIssueDeviceCreateItem : IssueCreateItem, IIssueProperties, IIssueCreationProperties, IIssueCreated, IIssueDeviceCreationProperties, IIssueDeviceCreated
    {
        /// <summary>
        /// The device ID.
        /// </summary>
        [JsonProperty("deviceId")]
        private string _createdByDeviceId;

        /// <summary>
        /// The crew name.
        /// </summary>
        [JsonProperty("crewName")]
        private string _createdByCrewName;

        /// <summary>
        /// Gets a string containing the device ID that created this issue.
        /// </summary>
        public string CreatedByDeviceID => _createdByDeviceId;

        /// <summary>
        /// Gets a string containing the crew name that created this issue.
        /// </summary>
        public string CreatedByCrewName => _createdByCrewName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TAMIssueDeviceCreateItem" /> class.
        /// </summary>
        /// <param name="createdByDeviceIdVal">the device ID of the device that created this issue</param>
        /// <param name="createdByCrewNameVal">the crew name from the device that created this issue</param>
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
        public TAMIssueDeviceCreateItem(
            string createdByDeviceIdVal,
            string createdByCrewNameVal,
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
            base(creationDateVal, creatorVal, updateDateVal, updaterVal, projectIdVal, locationVal, contentVal, severityVal, statusVal, subjectVal, objectIdVal, syncIdVal, photos, tagsVal)
        {
            _createdByDeviceId = createdByDeviceIdVal;
            _createdByCrewName = createdByCrewNameVal;
        }
    }
}

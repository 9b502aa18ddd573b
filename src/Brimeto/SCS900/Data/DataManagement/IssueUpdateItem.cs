using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// The issue update values.
    /// </summary>
    [JsonObject]
    public class IssueUpdateItem : VSObject, IIssueProperties
    {
        /// <summary>
        /// The issue location.
        /// </summary>
        [JsonProperty("geometry")]
        private LocationItem _geometry;

        /// <summary>
        /// The issue content.
        /// </summary>
        [JsonProperty("content", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _content;

        /// <summary>
        /// The issue subject.
        /// </summary>
        [JsonProperty("subject", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _subject;

        /// <summary>
        /// The issue object ID - possibly blank.
        /// </summary>
        [JsonProperty("objectId", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _objectID;

        /// <summary>
        /// The issue severity.
        /// </summary>
        [JsonProperty("severity", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _severity;

        /// <summary>
        /// The issue state.
        /// </summary>
        [JsonProperty("state", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string _state;

        /// <summary>
        /// The issue tags.
        /// </summary>
        [JsonProperty("tags", DefaultValueHandling = DefaultValueHandling.Ignore)]
        private string[] _tags;

        /// <summary>
        /// Gets the issue location. This is the location of the issue in world space.
        /// </summary>
        public LocationItem Location => _geometry;

        /// <summary>
        /// Gets or sets the issue content. This is a more detailed description of the issue.
        /// </summary>
        public string Content
        {
            get => _content;
            set => _content = value;
        }

        /// <summary>
        /// Gets or sets the issue subject, this is a short description of this issue.
        /// </summary>
        public string Subject
        {
            get => _subject;
            set => _subject = value;
        }

        /// <summary>
        /// Gets or sets the issue object ID.
        /// </summary>
        public string ObjectId
        {
            get => _objectID;
            set => _objectID = value;
        }

        /// <summary>
        /// Gets or sets the issue severity.
        /// </summary>
        public string Severity
        {
            get => _severity;
            set => _severity = value;
        }

        /// <summary>
        /// Gets or sets the issue state.
        /// </summary>
        public string State
        {
            get => _state;
            set => _state = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueUpdateItem" /> class.
        /// </summary>
        public IssueUpdateItem()
        {
            _geometry = null;
            Content = string.Empty;
            Subject = string.Empty;
            ObjectId = string.Empty;
            Severity = string.Empty;
            State = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueUpdateItem" /> class.
        /// </summary>
        /// <param name="original">the issue on which to base these values</param>
        public IssueUpdateItem(IIssueProperties original)
        {
            _geometry = new LocationItem(original.Location);
            Content = original.Content;
            Subject = original.Subject;
            ObjectId = original.ObjectId;
            Severity = original.Severity;
            State = original.State;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueUpdateItem" /> class.
        /// </summary>
        /// <param name="locationVal">the location of the issue in 3D space</param>
        /// <param name="contentVal">the content or general information around the issue</param>
        /// <param name="severityVal">the severity of the Issue - how critical is it?</param>
        /// <param name="statusVal">the state of the issue</param>
        /// <param name="subjectVal">the subject or general headline</param>
        /// <param name="objectIdVal">the object ID linked to this issue</param>
        /// <param name="tagsVal">the tags</param>
        public IssueUpdateItem(ILocation locationVal, string contentVal, string severityVal, string statusVal, string subjectVal, string objectIdVal, string[] tagsVal)
        {
            _geometry = new LocationItem(locationVal);
            Content = contentVal;
            Subject = subjectVal;
            ObjectId = objectIdVal;
            Severity = severityVal;
            State = statusVal;
            _tags = tagsVal;
        }
    }
}

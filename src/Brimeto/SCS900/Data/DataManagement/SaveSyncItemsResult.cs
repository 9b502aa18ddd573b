/*
 * Describes a verb path for remote requests and holds the issue and attachment response shapes
 * that go with it. A VerbSelection stores a main verb, an optional related verb and an optional
 * item id, and ToString turns them into either a bare verb name or a "Name(id)[RelatedName]"
 * segment. GetVerbName and GetVerbPath each map TAMVerbs values through their own switch and cover
 * different sets of verbs. The response classes are plain property holders, each a total plus a
 * list of rows.
 */
using System;
using System.Collections.Generic;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
/// <summary>
/// Immutable in its verbs but not in ItemId, so the text from ToString depends on the id held at
/// the moment it is called.
/// </summary>
internal class VerbSelection {
    public readonly TAMVerbs Verb;
    /// <summary>
    /// TAMVerbs.None marks "no related verb"; every check of the related verb goes through
    /// HasRelatedVerb against that value.
    /// </summary>
    private TAMVerbs relatedVerb;
    /// <summary>
    /// Public and writable after construction; only read by ToString, and only when a related verb
    /// is present.
    /// </summary>
    public Guid? ItemId;
    public bool HasRelatedVerb { get { return relatedVerb != TAMVerbs.None; } }
    /// <summary>
    /// Private so callers must pick ForVerb or WithRelated, which fix whether a related verb is
    /// present.
    /// </summary>
    private VerbSelection(TAMVerbs verb, TAMVerbs related, Guid? itemId) {
        Verb = verb;
        relatedVerb = related;
        ItemId = itemId;
    }
    /// <summary>
    /// Builds a single-verb selection with no related verb and no id, so ToString always returns
    /// just the verb's name.
    /// </summary>
    public static VerbSelection ForVerb(TAMVerbs verb) {
        return new VerbSelection(verb, TAMVerbs.None, null);
    }
    /// <summary>
    /// Passing TAMVerbs.None as related gives the same behaviour as ForVerb; itemId is then kept
    /// but never used by ToString.
    /// </summary>
    public static VerbSelection WithRelated(TAMVerbs verb, TAMVerbs related, Guid? itemId) {
        return new VerbSelection(verb, related, itemId);
    }
    /// <summary>
    /// Maps each listed verb to a fixed "TAMVerbs.X" label used only by ToString; the label spells
    /// out the enum member's name rather than relying on the enum's own ToString.
    /// </summary>
    private static string GetVerbName(TAMVerbs verb) {
        switch (verb) {
        case TAMVerbs.Assets:
            return "TAMVerbs.Assets";
        case TAMVerbs.Makes:
            return "TAMVerbs.Makes";
        case TAMVerbs.Models:
            return "TAMVerbs.Models";
        case TAMVerbs.Categories:
            return "TAMVerbs.Categories";
        case TAMVerbs.Sites:
            return "TAMVerbs.Sites";
        case TAMVerbs.Boundaries:
            return "TAMVerbs.Boundaries";
        case TAMVerbs.Identifiers:
            return "TAMVerbs.Identifiers";
        case TAMVerbs.Fields:
            return "TAMVerbs.Fields";
        case TAMVerbs.FieldTemplates:
            return "TAMVerbs.FieldTemplates";
        case TAMVerbs.Options:
            return "TAMVerbs.Options";
        case TAMVerbs.Values:
            return "TAMVerbs.Values";
        case TAMVerbs.Actions:
            return "TAMVerbs.Actions";
        case TAMVerbs.ActionTypes:
            return "TAMVerbs.ActionTypes";
        case TAMVerbs.ActionReasons:
            return "TAMVerbs.ActionReasons";
        case TAMVerbs.ActionGroups:
            return "TAMVerbs.ActionGroups";
        case TAMVerbs.Users:
            return "TAMVerbs.Users";
        case TAMVerbs.SyncThumbs:
            return "TAMVerbs.SyncThumbs";
        case TAMVerbs.SyncItems:
            return "TAMVerbs.SyncItems";
        case TAMVerbs.Events:
            return "TAMVerbs.Events";
        case TAMVerbs.Login:
            return "TAMVerbs.Login";
        case TAMVerbs.About:
            return "TAMVerbs.About";
        case TAMVerbs.Attachments:
            return "TAMVerbs.Attachments";
        case TAMVerbs.Sections:
            return "TAMVerbs.Sections";
        case TAMVerbs.VoyagerSettings:
            return "TAMVerbs.VoyagerSettings";
        case TAMVerbs.Issues:
            return "TAMVerbs.Issues";
        // Any verb not listed, including TAMVerbs.None and the SyncAsset verbs handled by
        // GetVerbPath, ends here, so ToString throws for those too.
        default:
            throw new ArgumentOutOfRangeException("verb" + verb.ToString());
        }
    }
    /// <summary>
    /// Returns the type id constant from CoreAssetOperations for a verb. Its set differs from
    /// GetVerbName: it covers SyncAssetIdentifiers, SyncAssetLocations and SyncAssetAttachments but
    /// not Options, SyncThumbs, SyncItems, Events, Login, About or VoyagerSettings, which throw.
    /// </summary>
    internal static string GetVerbPath(TAMVerbs verb) {
        switch (verb) {
        case TAMVerbs.Assets:
            return CoreAssetOperations.ASSET_TYPE_ID;
        case TAMVerbs.Makes:
            return CoreAssetOperations.ASSET_MAKE_TYPE_ID;
        case TAMVerbs.Models:
            return CoreAssetOperations.ASSET_MODEL_TYPE_ID;
        case TAMVerbs.Categories:
            return CoreAssetOperations.ASSET_CATEGORY_TYPE_ID;
        case TAMVerbs.Sites:
            return CoreAssetOperations.ASSET_SITE_TYPE_ID;
        case TAMVerbs.Boundaries:
            return CoreAssetOperations.ASSET_BOUNDARY_TYPE_ID;
        case TAMVerbs.Attachments:
            return CoreAssetOperations.ASSET_ATTACHMENT_TYPE_ID;
        case TAMVerbs.Identifiers:
            return CoreAssetOperations.ASSET_IDENTIFIER_TYPE_ID;
        case TAMVerbs.Fields:
            return CoreAssetOperations.ASSET_FIELD_TYPE_ID;
        case TAMVerbs.FieldTemplates:
            return CoreAssetOperations.ASSET_FIELD_TEMPLATE_TYPE_ID;
        case TAMVerbs.Values:
            return CoreAssetOperations.ASSET_VALUE_TYPE_ID;
        case TAMVerbs.Actions:
            return CoreAssetOperations.ACTION_TYPE_ID;
        case TAMVerbs.ActionGroups:
            return CoreAssetOperations.ACTION_GROUP_TYPE_ID;
        case TAMVerbs.ActionReasons:
            return CoreAssetOperations.ACTION_REASON_TYPE_ID;
        case TAMVerbs.ActionTypes:
            return CoreAssetOperations.ACTION_CLASSIFICATION_TYPE_ID;
        case TAMVerbs.Users:
            return CoreAssetOperations.USER_CREDENTIAL_TYPE_ID;
        case TAMVerbs.SyncAssetIdentifiers:
            return CoreAssetOperations.SYNC_ASSET_IDENTIFIER_TYPE_ID;
        case TAMVerbs.SyncAssetLocations:
            return CoreAssetOperations.SYNC_ASSET_LOCATION_TYPE_ID;
        case TAMVerbs.SyncAssetAttachments:
            return CoreAssetOperations.SYNC_ASSET_ATTACHMENT_TYPE_ID;
        case TAMVerbs.Sections:
            return CoreAssetOperations.ASSET_SECTION_TYPE_ID;
        case TAMVerbs.Issues:
            return CoreAssetOperations.ISSUES_TYPE_ID;
        default:
            throw new ArgumentOutOfRangeException("verb" + verb.ToString());
        }
    }
    /// <summary>
    /// With Verb Assets, related Attachments and ItemId g, this yields
    /// "TAMVerbs.Assets(g)[TAMVerbs.Attachments]", with the Guid in its default hyphenated form;
    /// with no related verb it yields "TAMVerbs.Assets".
    /// </summary>
    public override string ToString() {
        if (HasRelatedVerb) {
            if (ItemId.HasValue) {
                return string.Format("{0}({1})[{2}]",
                    GetVerbName(Verb),
                    ItemId.Value,
                    GetVerbName(relatedVerb));
            } else {
                // A related verb cannot be written without the id of the item it belongs to, so a
                // missing ItemId fails here rather than producing a segment with empty
                // parentheses.
                throw new ArgumentException("VERB " + relatedVerb.ToString() + " inside a Many requires an objectId");
            }
        } else {
            return GetVerbName(Verb);
        }
    }
}
namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// Geometry of an issue: a type string and a flat list of coordinate numbers; no count or order
    /// of coordinates is enforced here.
    /// </summary>
    public class IssueResponseGeometry {
        private string mType;
        public string type { get { return mType; } set { mType = value; } }
        private List<double> mCoordinates;
        public List<double> coordinates { get { return mCoordinates; } set { mCoordinates = value; } }
    }
}
namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// One issue record; every field is a plain read/write property with no checks, and ids are
    /// kept as strings rather than Guids.
    /// </summary>
    public class IssueResponseRow {
        private string mId;
        public string id { get { return mId; } set { mId = value; } }
        private List<object> mTags;
        public List<object> tags { get { return mTags; } set { mTags = value; } }
        private string mSubject;
        public string subject { get { return mSubject; } set { mSubject = value; } }
        private string mContent;
        public string content { get { return mContent; } set { mContent = value; } }
        private string mCreator;
        public string creator { get { return mCreator; } set { mCreator = value; } }
        /// <summary>
        /// DateTime is a value type, so an unset date reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime mCreationDate;
        public DateTime creationDate { get { return mCreationDate; } set { mCreationDate = value; } }
        private string mUpdater;
        public string updater { get { return mUpdater; } set { mUpdater = value; } }
        private DateTime mUpdateDate;
        public DateTime updateDate { get { return mUpdateDate; } set { mUpdateDate = value; } }
        private string mSeverity;
        public string severity { get { return mSeverity; } set { mSeverity = value; } }
        private string mState;
        public string state { get { return mState; } set { mState = value; } }
        private string mProjectId;
        public string projectId { get { return mProjectId; } set { mProjectId = value; } }
        private string mObjectId;
        public string objectId { get { return mObjectId; } set { mObjectId = value; } }
        private string mSyncId;
        public string syncId { get { return mSyncId; } set { mSyncId = value; } }
        /// <summary>
        /// Only a count; the attachments themselves come back as AttachmentResponse rows.
        /// </summary>
        private int mAttachmentCount;
        public int attachmentCount { get { return mAttachmentCount; } set { mAttachmentCount = value; } }
        private int mVersion;
        public int version { get { return mVersion; } set { mVersion = value; } }
        private string mSeverityLabel;
        public string severityLabel { get { return mSeverityLabel; } set { mSeverityLabel = value; } }
        private string mStateLabel;
        public string stateLabel { get { return mStateLabel; } set { mStateLabel = value; } }
        private IssueResponseGeometry mGeometry;
        public IssueResponseGeometry geometry { get { return mGeometry; } set { mGeometry = value; } }
    }
}
namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// A page of issues; total is set independently of rows, so nothing here ties it to rows.Count.
    /// </summary>
    public class IssueResponse {
        private int mTotal;
        public int total { get { return mTotal; } set { mTotal = value; } }
        private List<IssueResponseRow> mRows;
        public List<IssueResponseRow> rows { get { return mRows; } set { mRows = value; } }
    }
}
namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// One attachment record; size is a double and version an int, with no unit or range enforced.
    /// </summary>
    public class AttachmentResponseRow {
        private string mId;
        public string id { get { return mId; } set { mId = value; } }
        private string mFilename;
        public string filename { get { return mFilename; } set { mFilename = value; } }
        private string mDisplayName;
        public string displayName { get { return mDisplayName; } set { mDisplayName = value; } }
        private string mType;
        public string type { get { return mType; } set { mType = value; } }
        private double mSize;
        public double size { get { return mSize; } set { mSize = value; } }
        private int mVersion;
        public int version { get { return mVersion; } set { mVersion = value; } }
    }
}
namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// A page of attachments, shaped like IssueResponse: total is not checked against the number of
    /// rows.
    /// </summary>
    public class AttachmentResponse {
        private int mTotal;
        public int total { get { return mTotal; } set { mTotal = value; } }
        private List<AttachmentResponseRow> mRows;
        public List<AttachmentResponseRow> rows { get { return mRows; } set { mRows = value; } }
    }
}

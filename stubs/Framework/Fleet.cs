// Stand-ins for the host job data's fleet (TAM) types that the module's issue store and REST client
// use: a check-report issue of the job (TAMIssueItem), the store the job uploads its issues and their
// photos through (IIssueDataStore), and the ids of the core asset record types.
using System;

namespace Brimeto.SCS900.Data.JobData.IssueReports
{
	/// <summary>A check-report issue of the job, as it is sent to the fleet service.</summary>
	public class TAMIssueItem
	{
		public string CreatedByDeviceIdVal { get; set; }
		public string CreatedByCrewNameVal { get; set; }
		public DateTime? CreationDateVal { get; set; }
		public string CreatorVal { get; set; }
		public DateTime UpdateDateVal { get; set; }
		public string UpdaterVal { get; set; }
		public Guid ProjectID { get; set; }
		public double LocationLat { get; set; }
		public double LocationLong { get; set; }
		public double LocationHeight { get; set; }
		public string ContentVal { get; set; }
		public string SeverityVal { get; set; }
		public string StatusVal { get; set; }
		public string SubjectVal { get; set; }
		public Guid ObjectID { get; set; }
		public Guid SyncID { get; set; }

		/// <summary>The file names of the issue's photos.</summary>
		public string[] Photos { get; set; }

		public string[] TagsVal { get; set; }
	}

	/// <summary>Where the job uploads its issues (a new one when the id is empty) and their photos.</summary>
	public interface IIssueDataStore
	{
		bool UploadIssue(TAMIssueItem issueItem, ref Guid issueId);
		bool UploadAttachment(Guid issueId, string attachmentFileName, ref Guid imageIssueId);
	}
}

namespace Brimeto.SCS900.Data.JobData
{
	/// <summary>The ids of the core asset record types; each is its member's name.</summary>
	public static class CoreAssetOperations
	{
		public const string ASSET_TYPE_ID = nameof(ASSET_TYPE_ID);
		public const string ASSET_MAKE_TYPE_ID = nameof(ASSET_MAKE_TYPE_ID);
		public const string ASSET_MODEL_TYPE_ID = nameof(ASSET_MODEL_TYPE_ID);
		public const string ASSET_CATEGORY_TYPE_ID = nameof(ASSET_CATEGORY_TYPE_ID);
		public const string ASSET_SITE_TYPE_ID = nameof(ASSET_SITE_TYPE_ID);
		public const string ASSET_BOUNDARY_TYPE_ID = nameof(ASSET_BOUNDARY_TYPE_ID);
		public const string ASSET_ATTACHMENT_TYPE_ID = nameof(ASSET_ATTACHMENT_TYPE_ID);
		public const string ASSET_IDENTIFIER_TYPE_ID = nameof(ASSET_IDENTIFIER_TYPE_ID);
		public const string ASSET_FIELD_TYPE_ID = nameof(ASSET_FIELD_TYPE_ID);
		public const string ASSET_FIELD_TEMPLATE_TYPE_ID = nameof(ASSET_FIELD_TEMPLATE_TYPE_ID);
		public const string ASSET_VALUE_TYPE_ID = nameof(ASSET_VALUE_TYPE_ID);
		public const string ASSET_SECTION_TYPE_ID = nameof(ASSET_SECTION_TYPE_ID);
		public const string ACTION_TYPE_ID = nameof(ACTION_TYPE_ID);
		public const string ACTION_GROUP_TYPE_ID = nameof(ACTION_GROUP_TYPE_ID);
		public const string ACTION_REASON_TYPE_ID = nameof(ACTION_REASON_TYPE_ID);
		public const string ACTION_CLASSIFICATION_TYPE_ID = nameof(ACTION_CLASSIFICATION_TYPE_ID);
		public const string USER_CREDENTIAL_TYPE_ID = nameof(USER_CREDENTIAL_TYPE_ID);
		public const string SYNC_ASSET_IDENTIFIER_TYPE_ID = nameof(SYNC_ASSET_IDENTIFIER_TYPE_ID);
		public const string SYNC_ASSET_LOCATION_TYPE_ID = nameof(SYNC_ASSET_LOCATION_TYPE_ID);
		public const string SYNC_ASSET_ATTACHMENT_TYPE_ID = nameof(SYNC_ASSET_ATTACHMENT_TYPE_ID);
		public const string ISSUES_TYPE_ID = nameof(ISSUES_TYPE_ID);
	}
}

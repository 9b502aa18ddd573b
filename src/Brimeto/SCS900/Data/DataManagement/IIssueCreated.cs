using System;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// An issue as it is created: its content, who created it and when, and the values that the
    /// central server tracks it by.
    /// </summary>
    public interface IIssueCreated : IIssueProperties, IIssueCreationProperties
    {
        /// <summary>
        /// The last update time, in universal time.
        /// </summary>
        DateTime UpdateDate { get; set; }

        /// <summary>
        /// The central server's unique target ID of this issue.
        /// </summary>
        string SyncID { get; }
    }
}

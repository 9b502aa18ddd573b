/*
 * Exposes server-side issue metadata: the id, who created it and when, who last updated it and
 * when, and whether it has an attachment.
 */
using System;
namespace Brimeto.SCS900.Data.DataManagement
{
    public interface IIssueServerProperties
    {
        string ID { get; }
        DateTime Created { get; }
        string CreatedBy { get; }
        DateTime LastUpdated { get; }
        string LastUpdatedBy { get; }
        bool HasAttachment { get; }
    }
}

/*
 * Exposes who created an issue, its creation date if known, and its project.
 */
using System;
namespace Brimeto.SCS900.Data.DataManagement
{
    public interface IIssueCreationProperties
    {
        string Creator { get; }
        DateTime? CreationDate { get; }
        string ProjectId { get; }
    }
}

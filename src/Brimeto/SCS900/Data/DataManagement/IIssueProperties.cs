/*
 * Exposes an issue's location, subject, content, severity, state and object id, all read-only.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public interface IIssueProperties
    {
        LocationItem Location { get; }
        string Subject { get; }
        string Content { get; }
        string Severity { get; }
        string State { get; }
        string ObjectId { get; }
    }
}

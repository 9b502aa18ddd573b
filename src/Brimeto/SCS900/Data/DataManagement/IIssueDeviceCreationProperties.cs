/*
 * Exposes the device id and crew name that created an issue.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public interface IIssueDeviceCreationProperties
    {
        string CreatedByDeviceID { get; }
        string CreatedByCrewName { get; }
    }
}

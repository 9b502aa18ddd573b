namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// An issue created by a device and its crew.
    /// </summary>
    public interface IIssueDeviceCreated : IIssueCreated, IIssueDeviceCreationProperties
    {
    }
}

/*
 * Pairs a device or asset id with a position and device details.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public struct EventLocationUpdate
    {
        public string AssetOrDeviceId;
        public EventServicePosition Position;
        public EventDeviceInfo DeviceInfo;
    }
}

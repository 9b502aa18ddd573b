/*
 * Bundles a device or asset id and an observation time with optional OS, software and design-task
 * details, where a null part carries nothing.
 */
using System;
using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    public struct EventConfigurationUpdate
    {
        public string AssetOrDeviceId;
        public DateTime ObservedTime;
        public EventOSInfo? OSVersion;
        public EventSoftwareInfo? InstalledSoftware;
        public EventDesignTask? DesignTask;
    }
}

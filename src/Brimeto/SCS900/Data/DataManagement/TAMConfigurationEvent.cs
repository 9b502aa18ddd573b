/*
 * Defines the JSON shapes for a configuration event, in which a TAMConfigurationEvent carries
 * installed software, operating system, firmware and task entries, and each task lists its start,
 * end and designs. Every class opts in, so only members marked with JsonProperty are serialized.
 * Members with NullValueHandling.Ignore are left out of the output when null instead of being
 * written as null. The constructor fixes the event code to TAMEventCodes.Configuration and passes
 * the observed time and id to TAMAssetEvent.
 */
using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TAMOperatingSystem
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class TAMDesign
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class TAMTask
    {
        /// <summary>
        /// Nullable so an unknown start is omitted from the JSON; Designs has no null handling, so
        /// a null array is written as null.
        /// </summary>
        [JsonProperty(PropertyName = "start", NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? Start { get; set; }

        [JsonProperty(PropertyName = "end", NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? End { get; set; }

        [JsonProperty(PropertyName = "designs")]
        public TAMDesign[] Designs { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class TAMTaskItem
    {
        /// <summary>
        /// Each task is wrapped in an object under a "task" key rather than placed directly in the
        /// tasks array.
        /// </summary>
        [JsonProperty(PropertyName = "task")]
        public TAMTask Task { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class TAMConfigurationEvent : TAMAssetEvent
    {
        [JsonProperty(PropertyName = "software", NullValueHandling = NullValueHandling.Ignore)]
        public TAMSoftware[] InstalledSoftware { get; set; }

        [JsonProperty(PropertyName = "operatingSystem", NullValueHandling = NullValueHandling.Ignore)]
        public TAMOperatingSystem OperatingSystem { get; set; }

        [JsonProperty(PropertyName = "firmware", NullValueHandling = NullValueHandling.Ignore)]
        public TAMFirmware Firmware { get; set; }

        [JsonProperty(PropertyName = "tasks", NullValueHandling = NullValueHandling.Ignore)]
        public TAMTaskItem[] TaskItems { get; set; }

        public TAMConfigurationEvent(System.DateTime observedTime, string assetOrDeviceId) :
            base(TAMEventCodes.Configuration, observedTime, assetOrDeviceId)
        {
        }
    }
}

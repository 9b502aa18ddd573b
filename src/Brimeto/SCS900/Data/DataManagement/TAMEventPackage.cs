/*
 * Bundles a batch of events for sending with its send time and a count; EventCount is set
 * separately and is not derived from Events here.
 */
using RestSharp.Compact;
using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TAMEventPackage : VSObject
    {
        [JsonProperty(PropertyName = "sendDt")]
        public System.DateTime SendDate { get; set; }

        [JsonProperty(PropertyName = "eventCount")]
        public int EventCount { get; set; }

        [JsonProperty(PropertyName = "events")]
        public TAMEvent[] Events { get; set; }
    }
}

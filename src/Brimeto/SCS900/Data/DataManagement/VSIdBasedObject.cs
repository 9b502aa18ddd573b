using System;
using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Derive from this if the TAM interface of record contains an 'id' property
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class VSIdBasedObject : VSObject
    {
        /// <summary>
        /// All items have an ID.  If the ID is null or guid.empty, the
        /// TAM interface understands that this is a new object needing to be created.
        /// </summary>
        private Guid? _Id;
        private bool _Active = true;

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? Id { get { return _Id; } set { _Id = value; } }

        [JsonProperty("active")]
        public bool Active { get { return _Active; } set { _Active = value; } }
    }
}

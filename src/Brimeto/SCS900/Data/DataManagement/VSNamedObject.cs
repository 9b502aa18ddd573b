using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Represents a named object, because it has an ID and a name.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class VSNamedObject : VSIdBasedObject
    {
        /// <summary>
        /// The name.
        /// </summary>
        private string _name;

        /// <summary>
        /// Gets or sets the name of this object.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VSNamedObject" /> class.
        /// </summary>
        public VSNamedObject()
        {
            Active = true;
        }
    }
}

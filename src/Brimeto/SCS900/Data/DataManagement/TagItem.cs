using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// An item that will be tagged with a name.
    /// </summary>
    [JsonObject]
    public class TagItem
    {
        /// <summary>
        /// Tag name.
        /// </summary>
        public string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="TagItem" /> class.
        /// </summary>
        /// <param name="nameVal">the tag</param>
        public TagItem(string nameVal)
        {
            name = nameVal;
        }
    }
}

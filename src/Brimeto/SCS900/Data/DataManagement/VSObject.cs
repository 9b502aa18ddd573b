using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A base class for records sent to VSS.
    /// This base class allows you to add multiple blobs of data to
    /// a single object in a type-safe way.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class VSObject
    {
        public List<byte[]> MultiPartData { get; private set; }

        /// <summary>
        /// Add a part, which is one or many blobs of data associated with the object
        /// </summary>
        /// <param name="part"></param>
        public void AddPart(byte[] part)
        {
            if( null == MultiPartData)
            {
                MultiPartData = new List<byte[]>();
            }
            MultiPartData.Add(part);
        }
    }
}

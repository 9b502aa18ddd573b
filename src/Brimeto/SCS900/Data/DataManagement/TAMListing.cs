using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Describes a TAM magiclist, a generic listing (containing results of query and # of total rows in query that match query)
	/// </summary>
	/// <typeparam name="T">List's object's datatype</typeparam>
	[JsonObject(MemberSerialization.OptIn)]
	public class TAMListing<T>
	{
		[JsonProperty(PropertyName="total")]
		public int Total;
		[JsonProperty(PropertyName="rows")]
		public T[] Rows;
	}
}

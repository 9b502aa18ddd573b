using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Describes JSON serialized object to create a TAM asset in TAM server
	/// </summary>
	[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class TAMAsset
	{
		// uuid of asset. e.g. 30fd1cb9-ec05-4953-a0dc-08032f9adad3
		private string m_AssetUUID;

		/// <summary>
		/// Unique identifier (UUID) of the asset
		/// </summary>
		[JsonProperty(PropertyName="assetId")]
		public string AssetUniqueId
		{
			get
			{
				return m_AssetUUID;
			}
			set
			{
				m_AssetUUID = value;
			}
		}
	}
}

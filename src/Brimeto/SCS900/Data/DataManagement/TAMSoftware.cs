using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Describes Software in a TAM Event
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class TAMSoftware
	{
		private string m_Manufacturer;
		private string m_Name;
		private string m_Version;

		/// <summary>
		/// Software manufacturer
		/// </summary>
		[JsonProperty(PropertyName="manufacturer")]
		public string Manufacturer
		{
			get
			{
				return m_Manufacturer;
			}
			set
			{
				m_Manufacturer = value;
			}
		}
		/// <summary>
		/// Name of software
		/// </summary>
		[JsonProperty(PropertyName="name")]
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}
		/// <summary>
		/// Software version
		/// </summary>
		[JsonProperty(PropertyName="version")]
		public string Version
		{
			get
			{
				return m_Version;
			}
			set
			{
				m_Version = value;
			}
		}
	}
	/// <summary>
	/// Describes Firmware info in a TAM Event
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class TAMFirmware
	{
		private string m_Manufacturer;
		private string m_Version;
		/// <summary>
		/// Firmware manufacturer
		/// </summary>
		[JsonProperty(PropertyName="manufacturer")]
		public string Manufacturer
		{
			get
			{
				return m_Manufacturer;
			}
			set
			{
				m_Manufacturer = value;
			}
		}
		/// <summary>
		/// Firmware version
		/// </summary>
		[JsonProperty(PropertyName="version")]
		public string Version
		{
			get
			{
				return m_Version;
			}
			set
			{
				m_Version = value;
			}
		}
	}
}

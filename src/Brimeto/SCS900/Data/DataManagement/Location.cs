using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Floating point location object based on TAM server's POST API JSON format
	/// </summary>
	[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class TAMLocationLatLon
	{
		private double m_Latitude, m_Longitude;
		/// <summary>
		/// Latitude in radians
		/// </summary>
		[JsonProperty(PropertyName="lat")]
		public double Lat
		{
			get
			{
				return m_Latitude;
			}
			set
			{
				m_Latitude = value;
			}
		}
		/// <summary>
		/// Longitude in radians
		/// </summary>
		[JsonProperty(PropertyName="lon")]
		public double Lon
		{
			get
			{
				return m_Longitude;
			}
			set
			{
				m_Longitude = value;
			}
		}
	}
	/// <summary>
	/// Describes TAM Location object's wire protocol, stores location of a TAM event in lat lon + optional altitude
	/// </summary>
	[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class TAMEventLatLonAlt
	{
		private double m_Latitude, m_Longitude, m_Altitude;
		/// <summary>
		/// Latitude in radians
		/// </summary>
		[JsonProperty(PropertyName="lat")]
		public double Lat
		{
			get
			{
				return m_Latitude;
			}
			set
			{
				m_Latitude = value;
			}
		}
		/// <summary>
		/// Longitude in radians
		/// </summary>
		[JsonProperty(PropertyName="lon")]
		public double Lon
		{
			get
			{
				return m_Longitude;
			}
			set
			{
				m_Longitude = value;
			}
		}
		/// <summary>
		/// Altitude in meters
		/// </summary>
		[JsonProperty(PropertyName="alt")]
		public double Alt
		{
			get
			{
				return m_Altitude;
			}
			set
			{
				m_Altitude = value;
			}
		}
	}
}

using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Describes sensor of a Brimeto SCS900 using TAM generic event that stores lat/lon
	/// </summary>
	[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class TAMEventSensor
	{
		private string m_SerialNumber;
		private string m_Make;
		private string m_Model;

		public TAMEventSensor()
		{
			SerialNumber = string.Empty;
			Make = string.Empty;
			Model = string.Empty;
		}
		public TAMEventSensor(string serialNo, string make, string model)
		{
			SerialNumber = serialNo;
			Model = model;
			Make = make;
		}

		/// <summary>
		/// Serial number of sensor
		/// </summary>
		[JsonProperty(PropertyName="serialNumber")]
		public string SerialNumber
		{
			get
			{
				return m_SerialNumber;
			}
			set
			{
				m_SerialNumber = value;
			}
		}
		/// <summary>
		/// Manufacturer of sensor
		/// </summary>
		[JsonProperty(PropertyName="make")]
		public string Make
		{
			get
			{
				return m_Make;
			}
			set
			{
				m_Make = value;
			}
		}
		/// <summary>
		/// Model of sensor
		/// </summary>
		[JsonProperty(PropertyName="model")]
		public string Model
		{
			get
			{
				return m_Model;
			}
			set
			{
				m_Model = value;
			}
		}
	}
}

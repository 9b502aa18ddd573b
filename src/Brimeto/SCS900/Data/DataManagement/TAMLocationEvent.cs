/*
 * Holds one location report for an asset or device as a JSON object, with opt-in serialization so
 * only the properties marked with JsonProperty are written. The constructor passes the Location
 * event code, the time and the id to the base class. The base class stamps both the occurred and
 * observed dates with that one time. The constructor then wraps lat and lon in a TAMLocationLatLon
 * written under loc.
 */
using Newtonsoft.Json;
using System;
// ReSharper disable RedundantDefaultFieldInitializer

namespace Brimeto.SCS900.Data.DataManagement
{
	[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public class TAMLocationEvent : TAMAssetEvent
	{
		TAMLocationLatLon m_Location;
		private double m_HorizontalAccuracy;
		/// <summary>
		/// These are nullable so that unset values are dropped from the JSON instead of being
		/// written as 0.
		/// </summary>
		private double? m_Altitude = null;
		private double? m_AltitudeAccuracy = null;
		TAMEventSensor m_Sensor;

        public TAMLocationEvent(string assetOrDeviceId, DateTime observedTime, double lat, double lon, double? altitude, TAMEventSensor sensor) : 
			base(TAMEventCodes.Location, observedTime, assetOrDeviceId)
		{
			Location = new TAMLocationLatLon() {
				Lat = lat, 
				Lon = lon
			};
			Sensor = sensor;
            // A null altitude stays null and the alt key is then left out. AltitudeAccuracy is not
            // set here, so it is omitted unless a caller assigns it.
            Altitude = altitude;
		}
		/// <summary>
		/// Location object with lat/lon elements
		/// </summary>
		[JsonProperty(PropertyName="loc")]
		public TAMLocationLatLon Location
		{
			get
			{
				return m_Location;
			}
			set
			{
				m_Location = value;
			}
		}
        /// <summary>
        /// Accuracy in meters
        /// </summary>
		[JsonProperty(PropertyName="accuracy")]
		public double HorizontalAccuracy
		{
			// Not nullable, so accuracy is always written, as 0 when it was never assigned.
			get
			{
				return m_HorizontalAccuracy;
			}
			set
			{
				m_HorizontalAccuracy = value;
			}
		}
		[JsonProperty(PropertyName = "alt", NullValueHandling = NullValueHandling.Ignore)]
		public double? Altitude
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

		[JsonProperty(PropertyName = "altAccuracy", NullValueHandling = NullValueHandling.Ignore)]
		public double? AltitudeAccuracy
		{
			get
			{
				return m_AltitudeAccuracy;
			}
			set
			{
				m_AltitudeAccuracy = value;
			}
		}
		[JsonProperty(PropertyName="sensor")]
		public TAMEventSensor Sensor
		{
			get
			{
				return m_Sensor;
			}
			set
			{
				m_Sensor = value;
			}
		}
	}
}

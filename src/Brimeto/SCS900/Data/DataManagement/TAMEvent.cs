using Newtonsoft.Json;
using System;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// A TAM generic event resource
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class TAMEvent
	{
		private TAMEventCodes m_EventCode;
		private DateTime m_OccurredDate;
		private DateTime m_ObservedDate;

		/// <summary>
		/// Event code for the event
		/// </summary>
		[JsonProperty(PropertyName="eventCode")]
		public TAMEventCodes EventCode
		{
			get
			{
				return m_EventCode;
			}
			set
			{
				m_EventCode = value;
			}
		}
		/// <summary>
		/// Date and time the event occurred (Wed, 09 Aug 2010 15:58:05 EST)
		/// </summary>
		[JsonProperty(PropertyName="occurredDt")]
		public DateTime OccurredDate
		{
			get
			{
				return m_OccurredDate;
			}
			set
			{
				m_OccurredDate = value;
			}
		}
		/// <summary>
		/// Date and time the event was observed (Wed, 09 Aug 2010 15:58:05 EST)
		/// </summary>
		[JsonProperty(PropertyName="observedDt")]
		public DateTime ObservedDate
		{
			get
			{
				return m_ObservedDate;
			}
			set
			{
				m_ObservedDate = value;
			}
		}
		public TAMEvent(TAMEventCodes eventCode,  DateTime observedDate)
		{
			EventCode = eventCode;
			OccurredDate = observedDate;
			ObservedDate = observedDate;
		}
	}
	#region Asset Events
	/// <summary>
	/// Describes a TAMAsset event
	/// </summary>
	[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
	public abstract class TAMAssetEvent : TAMEvent
	{
		private string m_AssetId;
		private string m_AssetEventId;

		/// <summary>
		/// Type of the id given in AssetId
		/// </summary>
		[JsonProperty("idType")]
		public string EventTypeID
		{
			get
			{
				return m_AssetEventId;
			}
			set
			{
				m_AssetEventId = value;
			}
		}
		/// <summary>
		/// ID of this asset
		/// </summary>
		[JsonProperty(PropertyName="fromId")]
		public string AssetId
		{
			get
			{
				return m_AssetId;
			}
			set
			{
				m_AssetId = value;
			}
		}
		public TAMAssetEvent(TAMEventCodes eventCode, DateTime observedDate,string assetId) : base(eventCode, observedDate)
		{
			AssetId = assetId;
			EventTypeID = "DEVICE_ID";
		}
	}
	#endregion
}

using System;
using System.Linq;
using System.Threading;

using Newtonsoft.Json;
using RestSharp;

using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Event logging service client.
	/// </summary>
	public class EventServicesClient : IEventServicesClient
	{
		private int autoSendLocationEventInterval;
		private uint successiveFailedAttemptsCount;
		private Thread clientThread;
		private IEventDataStore dataStore;
		private IApplicationLogger logger;

		private EventServiceStatuses status = EventServiceStatuses.Stopped;
		private DateTime? timeLastSuccessfulEventUpload = null;
		private DateTime? lastSyncAttemptTime = null;
		private DateTime? timeLastEventUpload = null;
		private EventServicePosition? currentPosition = null;
		private object syncRoot = new object();
		private NLManualResetEvent terminationEvent = new NLManualResetEvent(false);
		private NLAutoResetEvent wakeEvent = new NLAutoResetEvent(false);
		private EventConfigurationUpdate sentConfiguration;
		private EventConfigurationUpdate pendingConfiguration;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="EventServicesClient"/> class.
		/// </summary>
		public EventServicesClient() { }

		/// <summary>
		/// Initializes the event service.
		/// </summary>
		/// <param name="dataStore">Event data store.</param>
		/// <param name="logger">Application logger.</param>
		/// <param name="deviceId">Device ID.</param>
		/// <param name="serialNo">Serial number (or other identifier) of the device.</param>
		/// <param name="make">Device manufacturer.</param>
		/// <param name="model">Device model description.</param>
		/// <param name="autoSendLocationEventInterval">The frequency in seconds at which the service should send location messages.</param>
		public void Initialize(IEventDataStore dataStore, IApplicationLogger logger, string deviceId, string serialNo, string make, string model, int autoSendLocationEventInterval)
		{
			this.DeviceId = deviceId;
			this.SerialNumber = serialNo;

			this.Make = make;
			this.Model = model;

			this.dataStore = dataStore;
			this.logger = logger;

			this.autoSendLocationEventInterval = autoSendLocationEventInterval;
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the current state of the event service.</summary>
		public EventServiceStatuses Status
		{
			get { return this.status; }
			set
			{
				if (this.status == value)
					return;

				this.status = value;

				if (this.StatusChanged != null)
					this.StatusChanged(this);
			}
		}

		/// <summary>Raised when the state of the event service changes.</summary>
		public event Action<IEventServicesClient> StatusChanged;

		/// <summary>Gets the time of the last successful synchronization.</summary>
		public DateTime? TimeLastSuccessfulEventUpload
		{
			get { lock (this.syncRoot) { return this.timeLastSuccessfulEventUpload; } }
			private set { lock (this.syncRoot) { this.timeLastSuccessfulEventUpload = value; } }
		}

		/// <summary>Gets the time of the last synchronization attempt.</summary>
		public DateTime? LastSyncAttemptTime
		{
			get { lock (this.syncRoot) { return this.lastSyncAttemptTime; } }
			private set { lock (this.syncRoot) { this.lastSyncAttemptTime = value; } }
		}

		/// <summary>Gets the time of the last event upload.</summary>
		public DateTime? TimeLastEventUpload
		{
			get { lock (this.syncRoot) { return this.timeLastEventUpload; } }
			private set { lock (this.syncRoot) { this.timeLastEventUpload = value; } }
		}

		/// <summary>Gets or sets the current position of the device.</summary>
		public EventServicePosition? CurrentPosition
		{
			get { lock (this.syncRoot) { return this.currentPosition; } }
			set { lock (this.syncRoot) { this.currentPosition = value; } }
		}

		/// <summary>Raised when the number of successive failed attempts is set.</summary>
		public event Action<IEventServicesClient, uint> SuccessiveFailedAttemptsCountChanged;

		/// <summary>Gets or sets the number of successive failed synchronization attempts.</summary>
		public uint SuccessiveFailedAttemptsCount
		{
			get { return this.successiveFailedAttemptsCount; }
			set
			{
				this.successiveFailedAttemptsCount = value;

				if (this.SuccessiveFailedAttemptsCountChanged != null)
					this.SuccessiveFailedAttemptsCountChanged(this, this.successiveFailedAttemptsCount);
			}
		}

		private string DeviceId { get; set; }

		private string SerialNumber { get; set; }

		private string Make { get; set; }

		private string Model { get; set; }

		#endregion

		#region Event service management

		/// <summary>
		/// Starts the event service.
		/// </summary>
		public void Start()
		{
			if (this.IsRunning)
				return;

			this.logger.Log(LoggingLevels.Uncategorized, "Starting event services.");

			// Start with a non-signalled event
			this.terminationEvent.Reset();

			this.clientThread = new Thread(this.ClientThreadProc);
			this.clientThread.Start();

			this.SuccessiveFailedAttemptsCount = 0;
			this.Status = EventServiceStatuses.Sleeping;

			this.logger.Log(LoggingLevels.Uncategorized, "Started event services.");
		}

		/// <summary>
		/// Stops the event service.
		/// </summary>
		public void Stop()
		{
			if (!this.IsRunning)
				return;

			this.logger.Log(LoggingLevels.Uncategorized, "Stopping event services.");

			this.Status = EventServiceStatuses.Stopped;

			// Signal to stop
			this.terminationEvent.Set();

			this.clientThread.Join();

			this.clientThread = null;

			this.logger.Log(LoggingLevels.Uncategorized, "Stopped event services.");
		}

		/// <summary>Gets a value indicating whether a logging service is currently running.</summary>
		/// <value><c>true</c> if a logging service is currently running; otherwise, <c>false</c>.</value>
		public bool IsRunning
		{
			get { return (this.clientThread != null); }
		}

		/// <summary>
		/// Thread which is supplied to Event Services which performs the actual sends.
		/// </summary>
		private void ClientThreadProc()
		{
			NLEventWaitHandle[] ewhs = new NLEventWaitHandle[] { this.terminationEvent, this.wakeEvent };

			int signalledEventIndex;

			do
			{
				this.Synchronize();
				// Wait until woken up, timeout triggering client send
				signalledEventIndex = NLEventWaitHandle.WaitAny(ewhs, this.autoSendLocationEventInterval * 1000);
			}
			while (signalledEventIndex != 0);	// Until termination signal
		}

		/// <summary>
		/// Client thread action -- send location and configuration, and record the outcome.
		/// </summary>
		private void Synchronize()
		{
			bool status = true;

			// Note that these failure paths behave as if the transmission is completed; they shouldn't be configured to be retried since there's nothing to retry.

			if (!this.IsPrimed)  // Skip until there's something to report.
			{
				this.logger.Log(LoggingLevels.Uncategorized, "Skipping status if all messages are empty.");
				return;
			}

			this.logger.Log(LoggingLevels.Uncategorized, "Beginning synchronization.");

			this.Status = EventServiceStatuses.Communicating;

			status = this.SendLocation(this.terminationEvent);

			if (status)
				status = this.SendConfiguration(this.terminationEvent);

			this.LastSyncAttemptTime = DateTime.Now;

			if (status)
			{
				this.SuccessiveFailedAttemptsCount = 0;
				this.TimeLastSuccessfulEventUpload = this.LastSyncAttemptTime;
				this.logger.Log(LoggingLevels.Uncategorized, "Synchronization succeeded.");
			}
			else
			{
				this.logger.Log(LoggingLevels.Uncategorized, "Synchronization failed: " + this.dataStore.LastError);
				this.SuccessiveFailedAttemptsCount += 1;
			}

			// Always after an update attempt -- reset the update period
			this.Status = EventServiceStatuses.Sleeping;
		}

		/// <summary>Gets a value indicating that a client is sufficiently primed to send a message.</summary>
		/// <remarks>
		/// <para>Requirements to be fulfilled to mark the client as being primed:</para>
		/// <para>- Something to send.</para>
		/// </remarks>
		/// <value><see langword="true"/> if a client is sufficiently primed to send a message; otherwise, <see langword="false"/>.</value>
		private bool IsPrimed
		{
			get { return this.HasConfigurationToSend || this.HasLocationToSend; }
		}

		private bool HasConfigurationToSend
		{
			get
			{
				return
					(this.pendingConfiguration.OSVersion != null)
					|| (this.pendingConfiguration.DesignTask != null)
					|| (this.pendingConfiguration.InstalledSoftware != null);
			}
		}

		private bool HasLocationToSend
		{
			get { return this.CurrentPosition != null; }
		}

		/// <summary>Send configuration updates.</summary>
		/// <returns><see langword="true"/> if the send attempt succeeded; otherwise, <see langword="false"/>.</returns>
		private bool SendConfiguration(NLManualResetEvent terminationEvent)
		{
			if (!this.HasConfigurationToSend)
			{
				this.logger.Log(LoggingLevels.Uncategorized, "Skipping configuration update.");
				return true;
			}

			this.logger.Log(LoggingLevels.Uncategorized, "Updating configuration information.");

			if (this.pendingConfiguration.OSVersion != null)
				this.logger.Log(LoggingLevels.Uncategorized, "- No OS version data provided.");
			if (this.pendingConfiguration.InstalledSoftware != null)
				this.logger.Log(LoggingLevels.Uncategorized, "- No installed software data provided.");
			if (this.pendingConfiguration.DesignTask != null)
				this.logger.Log(LoggingLevels.Uncategorized, "- No design task data provided.");

			EventConfigurationUpdate sentUpdate;
			lock (this.syncRoot)
			{
				this.pendingConfiguration.AssetOrDeviceId = this.DeviceId;
				this.pendingConfiguration.ObservedTime = DateTime.Now;
				sentUpdate = this.pendingConfiguration;
			}

			if (!this.dataStore.UploadConfiguration(terminationEvent, sentUpdate))
				return false;

			lock (this.syncRoot)
				if (this.pendingConfiguration.Equals(sentUpdate))
					this.pendingConfiguration = new EventConfigurationUpdate();

			return true;
		}

		/// <summary>Send location events.</summary>
		/// <returns><see langword="true"/> if the send attempt succeeded; otherwise, <see langword="false"/>.</returns>
		private bool SendLocation(NLManualResetEvent terminationEvent)
		{
			if (!this.HasLocationToSend)
			{
				this.logger.Log(LoggingLevels.Uncategorized, "Skipping location update; no position data provided.");
				return true;
			}

			EventDeviceInfo deviceInfo = new EventDeviceInfo();

			deviceInfo.Make = this.Make;
			deviceInfo.Model = this.Model;
			deviceInfo.SerialNumber = this.SerialNumber;

			EventLocationUpdate locationUpdate = new EventLocationUpdate();

			locationUpdate.Position = this.CurrentPosition.Value;

			locationUpdate.DeviceInfo = deviceInfo;
			locationUpdate.AssetOrDeviceId = this.DeviceId;

			return this.dataStore.UploadLocation(terminationEvent, locationUpdate);
		}

		/// <summary>Gets the description of the last error which occurred during unsuccessful update attempt.</summary>
		/// <value>If the last <c>Update</c> cycle was unsuccessful, a user-friendly description of the error which was observed; otherwise, <c>null</c>.</value>
		public NLSmartString LastError
		{
			get { return this.dataStore.LastError; }
		}

		/// <summary>
		/// Wakes the client up for an immediate check on pending messages.
		/// </summary>
		private void WakeClient()
		{
			this.wakeEvent.Set();
		}

		#endregion

		#region Configuration update

		/// <summary>Updates the communicated operating system configuration data.</summary>
		/// <param name="osVersion">Operating version description.</param>
		public void UpdateOSConfiguration(EventOSInfo osVersion)
		{
			if ((this.sentConfiguration.OSVersion != null) && (this.sentConfiguration.OSVersion == osVersion))
				return;

			lock (this.syncRoot) { this.pendingConfiguration.OSVersion = osVersion; }
			this.WakeClient();
		}

		/// <summary>Updates the communicated software version data.</summary>
		/// <param name="softwareVersion">Software version description.</param>
		public void UpdateSoftwareConfiguration(EventSoftwareInfo softwareVersion)
		{
			if ((this.sentConfiguration.InstalledSoftware != null) && (this.sentConfiguration.InstalledSoftware == softwareVersion))
				return;

			lock (this.syncRoot) { this.pendingConfiguration.InstalledSoftware = softwareVersion; }
			this.WakeClient();
		}

		/// <summary>Updates the communicated design task setting.</summary>
		/// <param name="designTask">Active design task description.</param>
		public void UpdateDesignTaskConfiguration(EventDesignTask designTask)
		{
			if (designTask.Designs == null)
				throw new ArgumentNullException("designTask.Designs");

			if ((this.sentConfiguration.DesignTask != null) && (this.sentConfiguration.DesignTask == designTask))
				return;

			lock (this.syncRoot) { this.pendingConfiguration.DesignTask = designTask; }
			this.WakeClient();
		}

		#endregion
	}
}

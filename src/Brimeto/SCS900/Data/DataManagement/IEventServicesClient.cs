/*
 * Describes a client that is given an event data store, a logger, device identity (id, serial
 * number, make, model) and an automatic sync interval through Initialize, and is then started and
 * stopped. It reports its status and its count of failures in a row, raising a change event for
 * each. Callers push the current position and OS, software or design-task configuration into it,
 * and can read the last error, the last sync attempt time and the last successful upload time,
 * both null until set.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
    #region event services structs
    public enum EventServiceStatuses
    {
        Sleeping = 0,
        Communicating = 1,
        Stopped = 2
    }
    #endregion

    #region interface
    public interface IEventServicesClient
    {
        EventServiceStatuses Status { get; }
        event Action<IEventServicesClient> StatusChanged;
        /// <summary>
        /// Counts failed attempts in a row; the change event passes the client and the new count.
        /// </summary>
        uint SuccessiveFailedAttemptsCount { get; }
        event Action<IEventServicesClient, uint> SuccessiveFailedAttemptsCountChanged;
        EventServicePosition? CurrentPosition { get; set; }

        void Initialize(IEventDataStore dataStore, IApplicationLogger logger, string deviceId, string serialNo, string make, string model, int autoSyncInterval);
        void Start();
        void Stop();

        NLSmartString LastError { get; }
        DateTime? LastSyncAttemptTime { get; }
        DateTime? TimeLastSuccessfulEventUpload { get; }
        void UpdateOSConfiguration(EventOSInfo osInfo);
        void UpdateSoftwareConfiguration(EventSoftwareInfo softwareVersion);
        void UpdateDesignTaskConfiguration(EventDesignTask designTask);
    }
    #endregion
}

namespace Brimeto.SCS900.Data.DataManagement
{
    #region enums


    /// <summary>
    /// Verbs used in TAIL REST requests
    /// </summary>
    public enum HttpVerb
    {
        /// <summary>
        /// The HTTP method of a request. Its names match the standard method names.
        /// </summary>
        GET,
        POST,
        PUT,
        DELETE
    }


    /// <summary>
    /// Top-level categories for error codes reported by TAIL commands
    /// </summary>
    public enum TAMErrorCodes : long
	{
        /// <summary>
        /// Zero is a cancellation, not a success. Callers must not treat a zero code as "no error".
        /// </summary>
        UserCancelled = 0,  // Valid enough to treat as one of ours
        /// <summary>
        /// The 1000 range covers transport and server-data failures.
        /// </summary>
        NoInternet = 1000,
        NoNetwork = 1001,
        HttpWebErrorWithResponse = 1002,
        CommunicationTimeout = 1003,
        UnexpectedWebError = 1004,
        BadDataReturned = 1005,
        BadDataFromServer = 1006,
        /// <summary>
        /// The 1100 range covers credential, version and configuration problems that block sending
        /// events.
        /// </summary>
        ServerCredentialsBad = 1100,    // Need to login again
        LocalCredentialsMissing = 1101, // Need 'du' and database ID to proceed. Even Voyager would disallow login at this point.
        LocalCredentialsBad = 1102,     // Local credentials (database) didn't confirm
        HHVersionNotSupportedByServer = 1103, // Too old to use the API
        ConfigError_MissingHeartbeatAsset = 1104, //Don't have a HEARTBEAT asset so can't send events
        /// <summary>
        /// Sits apart from the 1000 and 1100 ranges.
        /// </summary>
        IdentifierCantBeUsed = 2000
    }


    /// <summary>
    /// Verbs used in TAIL REST requests
    /// </summary>
    public enum TAMVerbs
    {
        None,
        Assets,
        Categories,
        Makes,
        Models,
        Sites,
        Boundaries,
        Identifiers,
        Fields,
        FieldTemplates,
        Options,
        Actions,
        ActionTypes,
        ActionGroups,
        ActionReasons,
        Users,
        Values,
        SyncItems,
        SyncAssetIdentifiers,
        SyncAssetLocations,
        Events,
        Login,
        About,
        SyncAssetAttachments,
        Attachments,
        SyncThumbs,
        Sections,
        VoyagerSettings,
        Issues,
        Logout
    }

    /// <summary>
    /// Event kinds sent to the asset-tracking server. These values go to the server, so existing
    /// numbers must not change.
    /// </summary>
    public enum TAMEventCodes
    {
        Location = 1,
        RFID = 2,
        Login = 3,
        EntryExit = 4,
        Configuration = 5,
        Status = 6
    }
    #endregion
}

namespace Brimeto.SCS900.Data.DataManagement
{
  using System;
  using SCS900;
  using SCS900.Framework.Data;
  using SCS900.Framework.WorkflowArgs;
  using SCS900.Resources;
  using System.Linq;
  using Notelib;

  /// <summary>
  /// An event data store which stores data to TAM.
  /// </summary>
  public class TAMEventDataStore : IEventDataStore
  {
    /// <summary>
    /// URL used for web services related to issues.
    /// </summary>
    public const string SERVICE_URL_ISSUES = "https://<org>.fleetportal.example/tam/api/";

    /// <summary>
    /// URL used for web services related to telemetry.
    /// </summary>
    public const string SERVICE_URL_HEARTBEAT = "https://<org>.fleetportal.example/tam/api/";

    private IApplicationLogger _logger;

    /// <summary>
    /// Gets or sets the organization.
    /// </summary>
    /// <value>The organization.</value>
    public string Organization { get; set; }

    /// <summary>
    /// Gets or sets the username.
    /// </summary>
    /// <value>The username.</value>
    public string Username { get; set; }
    
    /// <summary>
    /// Gets or sets the password.
    /// </summary>
    /// <value>The password.</value>
    public string Password { get; set; }

    /// <summary>
    /// Gets or sets the server URL.
    /// </summary>
    /// <value>The server URL.</value>
    public string ServerURL { get; set; }

    /// <summary>
    /// Gets or sets the server id.
    /// </summary>
    /// <value>The server id.</value>
    public string ServerId { get; set; }

    /// <summary>
    /// Last error received.
    /// </summary>
    /// <value>The error.</value>
    public NLSmartString LastError { get; private set; }

    /// <summary>
    /// Last error exception thrown.
    /// </summary>
    /// <value>The exception.</value>
    public Exception LastErrorException { get; private set; }

    /// <summary>
    /// Indicates whether the server should check to see if this device is tied to a machine
    /// if seems like a waste of time if this device was just tied in the last event but we do it because it would be
    /// possible for someone to unregister the device from TAM whereupon we would again try to upload retry
    /// </summary>
    /// <value>The check for device identifier.</value>
    public bool CheckForDeviceId { get; set; } = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="TAMEventDataStore" /> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    public TAMEventDataStore(IApplicationLogger logger)
    {
      _logger = logger;
    }

    /// <summary>
    /// The currently logged in to server.
    /// </summary>
    private TamApiClient _transApp;

    internal TamApiClient Connection
    {
      get => _transApp;
      private set => _transApp = value;
    }

    /// <summary>
    /// Gets a value indicating whether the caller is logged into either a server or offline
    /// </summary>
    /// <value><c>true</c> if this instance is logged in; otherwise, <c>false</c>.</value>
    public bool IsLoggedIn => IsLoggedIntoServer || IsInOfflineMode;

    /// <summary>
    /// Gets a value indicating whether this instance is logged into server.
    /// </summary>
    /// <value><c>true</c> if this instance is logged into a server; otherwise (such as going offline), <c>false</c>.</value>
    public bool IsLoggedIntoServer => Connection != null && Connection.IsLoggedIn;

    /// <summary>
    /// Gets a value indicating whether this instance is in offline mode.
    /// </summary>
    /// <value><c>true</c> if this instance is in offline mode; otherwise, <c>false</c>.</value>
    public bool IsInOfflineMode { get; private set; } = false;

    /// <summary>
    /// Login to server.
    /// </summary>
    /// <param name="userName">User name.</param>
    /// <param name="password">User password.</param>
    /// <param name="organization">Token of organization to connect to on the given server.</param>
    /// <param name="serverURL">Server URL(same for all organizations).</param>
    /// <param name="cancelEvent">Cancel event.</param>
    /// <exception cref="TAMException">LocalCredentialsMissing</exception>
    /// <exception cref="TAMException">ServerCredentialsBad</exception>
    public void LoginToServer(string userName, string password, string organization, string serverURL, NLManualResetEvent cancelEvent)
    {
      if (userName.Length <= 0 || organization.Length <= 0 || password.Length <= 0 || serverURL.Length <= 0)
      {
        throw new TAMException(TAMErrorCodes.LocalCredentialsMissing);
      }

      if (cancelEvent == null)
      {
        throw new TAMException(TAMErrorCodes.LocalCredentialsMissing);
      }

      if (serverURL.Contains(ObservationSimplified.CstmSrvrOrgToken))
      {
        serverURL = serverURL.Replace(ObservationSimplified.CstmSrvrOrgToken, organization.Trim());
      }

      Organization = organization;

      ServerURL = serverURL;
      Username = userName;
      Password = password;

      if (Connection == null)
      {
        Connection = new TamApiClient(_logger, serverURL, cancelEvent);
      }

      if (Connection.IsLoggedIn == false)
      {
        if (Connection.Login(userName, password, Organization) == false)
        {
          throw new TAMException(TAMErrorCodes.ServerCredentialsBad);
        }
      }
    }

    /// <summary>
    /// Logs out.
    /// </summary>
    public void Logout()
    {
      IsInOfflineMode = false;

      if (Connection != null)
      {
        Connection.Logout();
        Connection.Dispose();
        Connection = null;
      }
    }

    /// <summary>
    /// Uploads the location.
    /// </summary>
    /// <param name="cancelEvent">The cancel event.</param>
    /// <param name="updateInfo">The update information.</param>
    /// <returns>
    ///   <c>true</c> if successful
    ///   <c>false</c>none set
    /// </returns>
    public bool UploadLocation(NLManualResetEvent cancelEvent, EventLocationUpdate updateInfo)
    {
      var sensor = new TAMEventSensor();
      sensor.SerialNumber = updateInfo.DeviceInfo.SerialNumber;
      sensor.Make = updateInfo.DeviceInfo.Make;
      sensor.Model = updateInfo.DeviceInfo.Model;

      TAMEvent evt = new TAMLocationEvent(updateInfo.AssetOrDeviceId, updateInfo.Position.MeasuredTimeInUTC, updateInfo.Position.Latitude, updateInfo.Position.Longitude, null, sensor);

      return Upload(cancelEvent, evt);
    }

    /// <summary>
    /// Uploads the configuration.
    /// </summary>
    /// <param name="cancelEvent">The cancel event.</param>
    /// <param name="updateInfo">The update information.</param>
    /// <returns>
    ///   <c>true</c> if successful
    ///   <c>false</c>none set
    /// </returns>
    public bool UploadConfiguration(NLManualResetEvent cancelEvent, EventConfigurationUpdate updateInfo)
    {
      var evt = new TAMConfigurationEvent(updateInfo.ObservedTime, updateInfo.AssetOrDeviceId);

      if (updateInfo.OSVersion.HasValue)
      {
        var oi = updateInfo.OSVersion.Value;
        evt.OperatingSystem = new TAMOperatingSystem { Name = oi.OSName, Version = oi.OSVersion };

        if (!string.IsNullOrEmpty(oi.FirmwareManufacturer) && !string.IsNullOrEmpty(oi.FirmwareVersion))
        {
          evt.Firmware = new TAMFirmware { Manufacturer = oi.FirmwareManufacturer, Version = oi.FirmwareVersion };
        }
      }

      if (updateInfo.InstalledSoftware.HasValue)
      {
        var si = updateInfo.InstalledSoftware.Value;
        evt.InstalledSoftware = new[] { new TAMSoftware { Manufacturer = si.Manufacturer, Name = si.Name, Version = si.Version } };
      }

      if (updateInfo.DesignTask.HasValue)
      {
        var dt = updateInfo.DesignTask.Value;
        var tasks = dt.Designs.Select(c => new TAMDesign { Name = c }).ToArray();
        var task = new TAMTask { Start = dt.StartTime, End = dt.EndTime, Designs = tasks };
        evt.TaskItems = new[] { new TAMTaskItem { Task = task } };
      }

      return Upload(cancelEvent, evt);
    }

    /// <summary>
    /// Actually sends the given event to TAM.  
    /// </summary>
    /// <param name="cancelEvent">A way to possibly interrupt this call.</param>
    /// <param name="evt">The event to upload</param>
    /// <returns>
    ///   <c>true</c> if successful
    ///   <c>false</c> not so much
    /// </returns>
    private bool Upload(NLManualResetEvent cancelEvent, TAMEvent evt)
    {
      bool ret;
      LastErrorException = null;
      LastError = Notelib.NLSmartString.Empty;

      try
      {
        if (GCDocumentManager.Instance.Application.CheckForInternetConnection(null, false) == false)
        {
          throw new TAMException(TAMErrorCodes.NoInternet);
        }

        if (!IsLoggedIntoServer)
        {
          string assetID = TccArgs.GetTAMUserName(GCDocumentManager.Instance.Application);
          string organization = TccArgs.Org.Value.ToString();
          string password = TccArgs.Password.Value.ToString();
          string serverUrl = TccArgs.ServerURL.StringValue;

          if (assetID.Length == 0 || organization.Length == 0 || password.Length <= 0)
          {
            throw new TAMException(TAMErrorCodes.LocalCredentialsMissing);
          }

          LoginToServer(assetID, password, organization, serverUrl, cancelEvent);

          if (CheckForDeviceId && (evt is TAMAssetEvent))
          {
            if (GetAssetMatchingUniqueId(((TAMAssetEvent)evt).AssetId) == null)
            {
              Connection.Logout();
              throw new TAMException(TAMErrorCodes.ConfigError_MissingHeartbeatAsset);
            }

            CheckForDeviceId = false;
          }
        }

        ret = IsLoggedIntoServer ? SendToTam(cancelEvent, evt) : false;
      }
      catch (TAMException tamErr)
      {
        LastErrorException = tamErr;
        var tamWebErrorCode = tamErr.ErrorCode;

        switch (tamWebErrorCode)
        {
          case TAMErrorCodes.BadDataFromServer:
            LastError = SCS900Strings.Err_BadDataReturnedFromServer;
            ret = false;
            break;
          case TAMErrorCodes.CommunicationTimeout:
            LastError = SCS900Strings.Err_CommunicationTimeout;
            ret = false;
            break;
          case TAMErrorCodes.NoInternet:
            LastError = SCS900Strings.Err_NoNetworkAvailable;
            ret = false;
            break;
          case TAMErrorCodes.UnexpectedWebError:
            LastError = SCS900Strings.Err_UnexpectedWebErrorFormat(NLSmartString.FromFixedText(tamErr.Message));
            ret = false;
            break;
          case TAMErrorCodes.ServerCredentialsBad:
          case TAMErrorCodes.LocalCredentialsMissing:
            LastError = SCS900Strings.Err_CredentialsToServerWereBad;
            ret = false;
            break;
          case TAMErrorCodes.UserCancelled:
            ret = false;

            // make sure no error message appears
            break;
          case TAMErrorCodes.ConfigError_MissingHeartbeatAsset:
            LastError = SCS900Strings.Err_HBCouldNotFindAssetFormat(NLSmartString.FromFixedText(((TAMAssetEvent)evt).AssetId));
            ret = false;
            break;
          default:
            LastError = SCS900Strings.Err_UnrecognizedAppErrorCode;
            _logger.Log(LoggingLevels.Error, tamErr.ToString());
            ret = false;
            break;
        }
      }
      catch (Exception ex)
      {
        LastErrorException = ex;
        LastError = NLSmartString.FromFixedText(ex.Message);
        ret = false;
      }

      return ret;
    }

    /// <summary>
    /// Actually sends the given event to TAM.  
    /// </summary>
    /// <param name="cancelEvent">A way to possibly interrupt this call.</param>
    /// <param name="evt">The event to upload</param>
    /// <returns>
    ///   <c>true</c> if successful
    ///   <c>false</c> not so much
    /// </returns>
    private bool SendToTam(NLManualResetEvent cancelEvent, TAMEvent evt)
    {
      const string prefix = "OK:";
      var package = new TAMEventPackage();
      package.SendDate = DateTime.Now;
      package.EventCount = 1;
      package.Events = new[] { evt };
      var url = TAMVerbs.Events;
      var etask = VerbSelection.ForVerb(url);
      var result = Connection.PostMultipart<TAMEventPackage>(etask, package);

      if (result != null && result.Length > 0)
      {
        string[] parts = result.Split('"');
        string status = string.Empty;

        for (int i = 0; i < parts.Length; ++i)
        {
          if (parts[i].ToLower().Equals("responsestring"))
          {
            status = parts[i += 2];
            continue;
          }
        }

        if (status.ToLower().Contains(prefix.ToLower()))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Given a unique asset Id, returns the asset that has that id.
    /// </summary>
    /// <param name="uniqueId">Given asset Id</param>
    /// <returns>a TAMAsset if such a thing exists or null otherwise</returns>
    public TAMAsset GetAssetMatchingUniqueId(string uniqueId)
    {
      RequestParameters restFilter = new RequestParameters();
      restFilter.Set("Filter_UniqueID", string.Format("[{{\"UniqueID\":\"{0}\"}}]", uniqueId));

      TAMAsset[] result = Connection.GetListing<TAMAsset>(VerbSelection.ForVerb(TAMVerbs.Assets), false, restFilter);

      if (result != null && result.Length >= 1)
      {
        return result[0];
      }

      return null;
    }
  }
}

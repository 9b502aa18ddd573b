/*
 * Wraps a REST client for the TAM service: it turns typed VSObject records into JSON requests and
 * turns the JSON responses back into typed objects. The constructor fixes the JSON settings and
 * the user agent. IsLoggedIn becomes true only through a successful Login, and Logout clears it
 * even when the logout call fails. Posts and puts of records send the serialized object along with
 * any binary parts attached to it. Reads page through results PageSize rows at a time, can be
 * filtered by LastSyncTime, and can re-fetch each row by its id. Serialize and Deserialize share
 * one settings instance.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Resources.Strings;
using Brimeto.SCS900.Data.DataManagement;

internal class TamApiClient : RestClient2
{
    /// <summary>
    /// Used both as the "take" count of each page and as the step added to "skip", so the pages
    /// never overlap or leave gaps.
    /// </summary>
    internal const int PageSize = 40;

    private bool _LoggedIn = false;
    public bool IsLoggedIn
    {
        get { return _LoggedIn; }
        internal set { _LoggedIn = value; }
    }

    /// <summary>
    /// When set, GetListing sends it as "lastUpdated" so that only changed rows are returned,
    /// except for verbs that have a related verb.
    /// </summary>
    private DateTime? _since = null;
    public DateTime? LastSyncTime
    {
        get 
        { 
            return _since; 
        }
        set 
        { 
            _since = value; 
        }
    }

    private StringBuilder m_stringBuilder = new StringBuilder();
    private Newtonsoft.Json.JsonSerializerSettings m_serializerSettings = new Newtonsoft.Json.JsonSerializerSettings();

    public TamApiClient(IApplicationLogger logger, string userAgentExtra, NLManualResetEvent cancelEvent)
        : base(logger, userAgentExtra, cancelEvent)
    {
        // These converters and the null-ignoring rule apply to every call to Serialize and
        // Deserialize on this instance, in both directions.
        m_serializerSettings.Converters.Add(new NonFiniteFloatConverter());
        m_serializerSettings.Converters.Add(new Iso8601DateTimeConverter());
        m_serializerSettings.Converters.Add(new ColorJsonConverter());
        m_serializerSettings.NullValueHandling = NullValueHandling.Ignore;

        // ServicePointManager is process-wide, so this turns off the Expect: 100-continue
        // handshake for every HTTP request in the process, not just for this client.
        ServicePointManager.Expect100Continue = false;

        // Spaces are replaced with hyphens so that the name and platform stay single tokens inside
        // the user agent string.
        string applicationName = GCDocumentManager.Instance.Application.ApplicationFullname.Replace(' ', '-');
        string programVersion = GCDocumentManager.Instance.Application.ProgramVersion.ToString();
        string platform = StringXorCodec.ApplyXor("", 58181) + GCDocumentManager.Instance.Application.PlatformInternalName.Replace(' ', '-');
        string serialNumber = GCDocumentManager.Instance.Application.ControllerSerialNumber;
        string emulated = GCDocumentManager.Instance.Application.Emulated ? StringXorCodec.ApplyXor("", 57857) : string.Empty;

        // The user agent combines the application name, version, platform, controller serial
        // number and an emulated marker, which is empty on real hardware, using a format string
        // returned by StringXorCodec.
        userAgent = string.Format(StringXorCodec.ApplyXor("", 62128), applicationName, programVersion, platform, serialNumber, emulated);
    }

    /// <summary>
    /// Returns false when the response is empty or the server answers 401. Throws TAMException when
    /// the server replies without success, and rethrows any other web error. IsLoggedIn is set only
    /// on the success path.
    /// </summary>
    public bool Login(string username, string password, string entity)
    {
        var request = new LoginRequest() { UserName = username, Password = password, OrgName = entity };
        LoginResponse objResult = null;
        try
        {
            objResult = PostAndDeserialize<LoginRequest, LoginResponse>(VerbSelection.ForVerb(TAMVerbs.Login), request);
            if (objResult == null)
                return false;

            if (!objResult.Success)
            {
                throw new TAMException(TAMErrorCodes.ServerCredentialsBad);
            }
            IsLoggedIn = true;
            return true;
        }
        catch (TAMWebException e)
        {
            if (e.IsHttpException(HttpStatusCode.Unauthorized))
                return false; // authentication failed
            else
                throw;
        }
    }

    /// <summary>
    /// A call made while not logged in does nothing. Otherwise no request is sent to the server
    /// twice, and the local state is cleared even if the request throws.
    /// </summary>
    public void Logout()
    {
        if (IsLoggedIn == false)
            return;

        try
        {
            GetJsonWithQuery(TAMVerbs.Logout.ToString(), new string[0]);
        }
        catch
        {
            // We still need to be logged out even if there's a failure, so we just continue as if the call worked
        }

        IsLoggedIn = false;
    }

    /// <summary>
    /// Uses JsonConvert defaults rather than this instance's converters, which lets it be called
    /// without a client.
    /// </summary>
    public static ApiResult ParseApiResult(string rawGarbage)
    {
        return JsonConvert.DeserializeObject<ApiResult>(rawGarbage);
    }

    /// <summary>
    /// The ids are joined with commas into one "id" parameter; for example two ids give "a,b", and
    /// an empty sequence gives an empty value. Size and imageType are sent only when they have a
    /// value. The files come back from the single GET response.
    /// </summary>
    public NLWebResponse.FILE_DATA[] SyncThumbnails(IEnumerable<Guid> ids, int? size, int? imageType)
    {
        RequestParameters fdata = new RequestParameters();

        if (size.HasValue || imageType.HasValue)
        {
            if (size.HasValue)
                fdata.SetInt("size", size.Value);
            
            if (imageType.HasValue)
                fdata.SetInt("imageType", imageType.Value);
        }

        bool first = true;
        string thumbIds = string.Empty;
        foreach (var id in ids)
        {
            if (!first)
                thumbIds += ",";

            thumbIds += id.ToString();
            first = false;
        }

        fdata.Set("id", thumbIds);

        NLWebResponse res = RequestWithParameters(HttpVerb.GET, VerbSelection.ForVerb(TAMVerbs.SyncThumbs).ToString(), fdata);

        return res.GetFileData();
    }

    /// <summary>
    /// The response is read as an IdentifiedRecord, so only its id matters. If the server returns
    /// no id, calling Id.Value throws InvalidOperationException.
    /// </summary>
    internal Guid SaveAndGetId<T>(VerbSelection verb, T obj) where T : VSObject
    {
        return PostAndDeserialize<T, IdentifiedRecord>(verb, obj).Id.Value;
    }

    /// <summary>
    /// Returns the raw response text from PostFiles without parsing it.
    /// </summary>
    internal string PostMultipart<T>(VerbSelection verb, T obj) where T : VSObject
    {
        string multiPartRequestBody = Serialize<T>(obj);
        return PostFiles(verb.ToString(), multiPartRequestBody, obj.MultiPartData);
    }

    /// <summary>
    /// Post a JSON object and deserialize the response
    /// </summary>
    internal T1 PostAndDeserialize<T0, T1>(VerbSelection verb, T0 requestObj)
        where T0 : VSObject
        where T1 : VSObject
    {
        string sJSON = Serialize<T0>(requestObj);
        // The value returned by PostFiles is the response body, and that body is what gets
        // deserialized below.
        string multiPartURI = PostFiles(verb.ToString(), sJSON, requestObj.MultiPartData);
        try
        {
            return Deserialize<T1>(multiPartURI);
        }
        catch (Exception)
        {
            // Any parse failure is replaced by a generic exception whose message carries the raw
            // response text, so the server's reply can be seen in logs.
            throw new Exception(ScsStrings.TAMMobileClientFaultMsg + multiPartURI);
        }
    }

    internal string PutById<T0>(VerbSelection verb, T0 requestObj, Guid id) where T0 : VSObject
    {
        string sJSON = Serialize<T0>(requestObj);
        // The target is the verb path followed by "/" and the id, for example "verb/<guid>".
        return PutFiles(verb.ToString() + "/" + id, sJSON, requestObj.MultiPartData);
    }

    internal void DeleteById(VerbSelection verb, Guid id)
    {
        DeleteResource(verb.ToString() + "/" + id);
    }

    /// <summary>
    /// Builds {"files":[...]} by hand. JsonConvert.ToString quotes and escapes each path, so
    /// ["a","b"] becomes {"files":["a","b"]}, and an empty array gives {"files":[]}. The result is
    /// sent as a PUT to verb/id.
    /// </summary>
    protected void PostIdentifiers(VerbSelection verb, Guid id, string[] file_paths)
    {
        int fileNum;
        System.Text.StringBuilder json = new System.Text.StringBuilder();

        json.Append("{\"files\":[");

        for (fileNum = 0; fileNum < file_paths.Length; fileNum++) 
        {
            if (fileNum > 0)
                json.Append(",");

            json.Append(JsonConvert.ToString(file_paths[fileNum]));
        }

        json.Append("]}");

        PutJson(verb.ToString() + "/" + id, json.ToString());
    }

    /// <summary>
    /// Pages through every row with no extra filters and keeps the rows as the listing returned
    /// them.
    /// </summary>
    internal T0[] GetAll<T0>(VerbSelection verb) 
    {
        return GetListing<T0>(verb, false, null);
    }

    /// <summary>
    /// Get all pages
    /// </summary>
    /// <param name="verb"></param>
    /// <param name="fetchEachById"></param>
    /// <param name="urlParamaters"></param>
    /// <returns></returns>
    internal T0[] GetListing<T0>(VerbSelection verb, bool fetchEachById, RequestParameters urlParamaters)
    {
        TAMListing<T0> listing = default(TAMListing<T0>);
        var ids = new List<T0>();

        int skipRows = 0;
        int receivedRows = 0;

        do
        {
            RequestParameters fdata = new RequestParameters();

            fdata.SetInt("take", PageSize);
            fdata.SetInt("skip", skipRows);

            if (urlParamaters != null)
            {
                fdata.AddAll(urlParamaters);
            }

            // The timestamp is formatted exactly as stored, with milliseconds and a literal Z
            // suffix, so the caller decides which time zone it is in.
            if (this.LastSyncTime != null && this.LastSyncTime.HasValue)
            {
                if (!verb.HasRelatedVerb)
                {
                    string dtFormat = "yyyy-MM-ddTHH:mm:ss.fff'Z'";
                    string since = this.LastSyncTime.Value.ToString(dtFormat);

                    fdata.Set("lastUpdated", since);
                }
            }

            // Skip is advanced before the request, so the next iteration asks for the following
            // page. For example, skip values of 0, 40 and 80 fetch rows 1 to 120.
            skipRows += PageSize;

            // Retrieve this page as JSON
            string sJSON = GetJsonWithParameters(verb.ToString(), fdata);

            logger.Log(LoggingLevels.Info, sJSON);

            // Deserialize the listing
            listing = Deserialize<TAMListing<T0>>(sJSON);

            if (listing.Rows.Length > 0)
            {
                // Add the retrieved rows
                ids.AddRange(listing.Rows);

                receivedRows += listing.Rows.Length;
            }
        }
        while (listing.Rows.Length >= PageSize && receivedRows < listing.Total);

        // Re-fetching only happens for record types that carry an Id; for other types the flag is
        // ignored.
        if (fetchEachById && typeof(VSIdBasedObject).IsAssignableFrom(typeof(T0)))
        {
            for (int index = 0; index < ids.Count; index++)
            {
                Guid? rowId = (ids[index] as VSIdBasedObject).Id;
                if (!rowId.HasValue || rowId.Value == Guid.Empty)
                {
                    // Rows without a usable id are dropped. Decrementing the index makes the next
                    // pass look again at the row that moved into this slot.
                    ids.RemoveAt(index);
                    index--;
                }
                else
                {
                    // Each remaining row costs one extra GET, replacing the summary row with the
                    // full record.
                    ids[index] = GetById<T0>(verb, rowId.Value);
                }
            }
        }

        return ids.ToArray();
    }

    internal T0 GetSingle<T0>(VerbSelection verb)
    {
        RequestParameters fdata = new RequestParameters();
        string sJSON = GetJsonWithParameters(verb.ToString(), fdata);
        logger.Log(LoggingLevels.Info, sJSON);
        return Deserialize<T0>(sJSON);
    }

    internal T0 GetById<T0>(VerbSelection verb, Guid id)
    {
        RequestParameters fdata = new RequestParameters();
        string sJSON = GetJsonWithParameters(verb.ToString() + "/" + id, fdata);
        logger.Log(LoggingLevels.Info, sJSON);
        return Deserialize<T0>(sJSON);
    }

    /// <summary>
    /// Unlike GetById, this does not log the response. On a parse failure it throws with the raw
    /// JSON appended to the message.
    /// </summary>
    internal T0 GetWithParameters<T0>(VerbSelection verb, RequestParameters parameters)
    {
        string sJSON = GetJsonWithParameters(verb.ToString(), parameters);
        try
        {
            return Deserialize<T0>(sJSON);
        }
        catch (Exception)
        {
            throw new Exception(ScsStrings.TAMMobileClientFaultMsg + sJSON);
        }
    }

    public T0 Deserialize<T0>(string json)
    {
        return JsonConvert.DeserializeObject<T0>(json, m_serializerSettings);
    }

    public string Serialize<T0>(T0 obj)
    {
        return JsonConvert.SerializeObject(obj, Formatting.None, m_serializerSettings);
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class LoginRequest : VSObject
    {
        private string _userName;
        private string _password;
        private string _orgName;
        [JsonProperty("userName")]
        public string UserName { get { return _userName; } set { _userName = value; } }
        [JsonProperty("password")]
        public string Password { get { return _password; } set { _password = value; } }
        [JsonProperty("orgName")]
        public string OrgName { get { return _orgName; } set { _orgName = value; } }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class LoginResponse : VSObject
    {
        private bool _success;
        [JsonProperty("success")]
        public bool Success { get { return _success; } set { _success = value; } }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class VersionResponse : VSObject
    {
        private string _supportedTthhVersion;
        [JsonProperty("supportedTTHHVersion")]
        public string SupportedTthhVersion { get { return _supportedTthhVersion; } set { _supportedTthhVersion = value; } }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ApiResult : VSObject
    {
        private bool _success;
        private string _message;
        [JsonProperty("success")]
        public bool Success { get { return _success; } set { _success = value; } }
        [JsonProperty("message")]
        public string Message { get { return _message; } set { _message = value; } }
    }

    /// <summary>
    /// Lets SaveAndGetId read only the id and active flag from a save response, whatever record
    /// type was posted.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    protected class IdentifiedRecord : VSIdBasedObject
    {
    }
}

/*
 * Downloads documents and their files from a remote document service over HTTP for the configured
 * user. GetSession obtains a bearer token from the service's oauth/token endpoint and caches it in
 * a static field. Most other methods call GetSession and add the token as an Authorization header
 * when one was obtained, then either parse a JSON reply or stream the response body to a file
 * through CopyStream. The service base URL and the credentials are read from VerityArgs on every
 * call, so changing them affects the next request. The cached token is renewed when the configured
 * username changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using Brimeto.SCS900.Data.DataManagement;

    internal class RemoteDocumentClient
    {
        /// <summary>
        /// Process-wide cached session: FileName holds the bearer token text, FolderPath the
        /// username it was issued for, and Timestamp its absolute UTC expiry; null means no usable
        /// token.
        /// </summary>
        private static FileRecord _token;

        ////<summary>
        ////Generate token to authenticate http communcations
        ////</summary>
        ////<returns></returns>
        internal static FileRecord GetSession()
        {
            // A new token is requested when none is cached, its text is empty, it was issued for a
            // different username than the one now configured, or it expires within 30 seconds. For
            // example, with expires_in of 3600 it is renewed on the first call made 3570 or more
            // seconds after it was issued.
            if (_token == null || _token.FileName.Length <= 0 || _token.FolderPath != VerityArgs.Username.StringValue || _token.Timestamp <= DateTime.UtcNow.AddSeconds(30))
            {
                // Cleared first so that the stale token can no longer be returned once renewal is
                // due, even if building the request below throws.
                _token = null;

                // Form-urlencoded body; each value is escaped so that characters such as '&' or
                // '=' in the password cannot split or add fields.
                string request = string.Format("username={0}&password={1}&deviceId={2}",
                    Uri.EscapeDataString(VerityArgs.Username.StringValue),
                    Uri.EscapeDataString(VerityArgs.Password.StringValue),
                    Uri.EscapeDataString(TccArgs.GetDeviceId(GCDocumentManager.Instance.Application)));

                WebRequest webRequest = WebRequest.Create(String.Format("{0}/oauth/token", VerityArgs.URL.StringValue));
                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded";

                try
                {
                    using (MemoryStream payloadStream = new MemoryStream(Encoding.UTF8.GetBytes(request)))
                    {
                        // ContentLength is the UTF-8 byte count and must be set before the request
                        // stream is written; it can exceed the character count, since "é" is one
                        // character but two bytes.
                        webRequest.ContentLength = payloadStream.Length;
                        CopyStream(payloadStream, webRequest.GetRequestStream());
                    }

                    // GetResponse throws for error status codes, which sends control to the catch
                    // below rather than parsing an error body.
                    WebResponse webResponse = webRequest.GetResponse();

                    //// parse the response into an object using JSON.NET
                    string responseContent = ReadStreamText(webResponse.GetResponseStream());
                    // The reply is expected to carry a "token" string and an "expires_in" number
                    // of seconds.
                    JObject j = JObject.Parse(responseContent);

                    // The username is stored with the token so a later change of the configured
                    // user forces a new login.
                    _token = new FileRecord
                    {
                        FileName = j.Value<string>("token"),
                        FolderPath = VerityArgs.Username.StringValue,
                        Timestamp = DateTime.UtcNow.AddSeconds(j.Value<int>("expires_in"))
                    };
                }
                catch (Exception)
                {
                    // Any failure (network, error status, malformed JSON or missing fields) leaves
                    // no token, and callers then send their requests without an Authorization
                    // header.
                    _token = null;
                }           
            }            
            return _token;
        }

        //<summary>
        // Obtain user profile from verity
        //</summary>
        //<returns> Verity User Profile </returns>
        public static string FetchStringField(string userName)
        {
            // Unlike the other REST calls here, this request carries no Authorization header.
            RestClient client = new RestClient(VerityArgs.URL.StringValue);

            RestRequest request = new RestRequest(string.Format("/verity/api/userprofiles/{0}", userName), Method.GET);
            request.AddHeader("Accept", "application/json");

            IRestResponse response = client.Get(request);

            // Only a completed transport with status 200 is parsed; every other outcome returns
            // null.
            if (response.ResponseStatus == ResponseStatus.Completed && response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                JObject userProfile = JObject.Parse(response.Content);
                // Returns just the profile's "userName" field, which is null if the JSON lacks it.
                return userProfile.Value<string>("userName");
            }

            return null;
        }

        //<summary>
        //Obtains list of document IDs associated with the authenticated user
        //</summary>
        //<returns> List of Verity document id </returns>
        public static bool TryListDocumentIds(out List<string> fakeGcmDocumentIds)
        {

            // The out list is always assigned, even on failure, so callers can read it without a
            // null check.
            fakeGcmDocumentIds = new List<string>();

            RestClient client = new RestClient(VerityArgs.URL.StringValue);
            RestRequest request = new RestRequest("/verity/api/users/current/documents/", Method.GET);
            request.AddHeader("Accept", "application/json");

            var token = GetSession();

            // Without a token the request is still sent, unauthenticated, and its outcome depends
            // on the server.
            if (token != null)
            {
                request.AddHeader("Authorization", "Bearer " + token.FileName);
            }

            IRestResponse response = client.Get(request);

            if (response.ResponseStatus == ResponseStatus.Completed && response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Each listed document's Description is used as its id.
                IEnumerable<ViewSettings> result = JsonConvert.DeserializeObject<IEnumerable<ViewSettings>>(response.Content);

                foreach (ViewSettings document in result)
                {
                    // Duplicate Description values are kept once, in first-seen order.
                    if (!fakeGcmDocumentIds.Contains(document.Description))
                    {
                        fakeGcmDocumentIds.Add(document.Description);
                    }
                }
            }

            // False both when the request fails and when the user has no documents; the two cases
            // are not distinguished.
            return fakeGcmDocumentIds.Count > 0;
        }

        //<summary>
        //Obtains the specific document associated with the authenticated user
        //</summary>
        //<returns> Verity document </returns>
        public static ViewSettings FindDocument(string fakeGcmDocumentId)
        {
            RestClient client = new RestClient(VerityArgs.URL.StringValue);
            // Same listing endpoint as TryListDocumentIds; the document is found by scanning the
            // full list rather than by a per-document request.
            RestRequest request = new RestRequest("/verity/api/users/current/documents/", Method.GET);
            request.AddHeader("Accept", "application/json");

            var token = GetSession();

            if (token != null)
            {
                request.AddHeader("Authorization", "Bearer " + token.FileName);
            }

            IRestResponse response = client.Get(request);

            if (response.ResponseStatus == ResponseStatus.Completed && response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                IEnumerable<ViewSettings> result = JsonConvert.DeserializeObject<IEnumerable<ViewSettings>>(response.Content);

                foreach (ViewSettings document in result)
                {
                    // The first document whose Description equals the id is returned; null if none
                    // matches or the request fails.
                    if (document.Description == fakeGcmDocumentId)
                    {
                        return document;
                    }
                }
            }

            return null;
        }

        ////<summary>
        ////Obtains the details of a document
        ////</summary>
        ////<returns> Document details </returns>
        public static UnitSettings GetDocumentDetails(string fakeGcmDocumentId)
        {
            RestClient client = new RestClient(VerityArgs.URL.StringValue);

            // The id is inserted into the path as given.
            RestRequest request = new RestRequest(string.Format("/verity/api/documents/{0}", fakeGcmDocumentId), Method.GET);
            request.AddHeader("Accept", "application/json");

            var token = GetSession();

            if (token != null)
            {
                request.AddHeader("Authorization", "Bearer " + token.FileName);
            }

            IRestResponse response = client.Get(request);

            if (response.ResponseStatus == ResponseStatus.Completed && response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Deserializes the whole reply into UnitSettings; any non-200 or transport failure
                // yields null.
                return JsonConvert.DeserializeObject<UnitSettings>(response.Content);
            }

            return null;
        }

        /// <summary>
        /// Download a file of the specified document.
        /// </summary>
        /// <param name="fakeGcmDocumentId">Document to download.</param>
        /// <param name="downloadFilePath">Path to download file.</param>
        /// <returns></returns>
        public static bool DownloadPrimaryFile(string fakeGcmDocumentId, string downloadFilePath)
        {
            // Fetches the plans endpoint for the id and writes the body to "<id>.ndwg" in
            // downloadFilePath, replacing any existing file.
            var request = WebRequest.Create(String.Format("{0}/verity/api/extended/plans/{1}", VerityArgs.URL.StringValue, fakeGcmDocumentId));
            var token = GetSession();
            if (token != null)
                request.Headers.Add("Authorization: Bearer " + token.FileName);
            // Error status codes make GetResponse throw, and nothing here catches it, so the
            // exception reaches the caller; true therefore only means the body was fully written.
            WebResponse response = request.GetResponse();
            string downloadedFilePath = Path.Combine(downloadFilePath, fakeGcmDocumentId + ".ndwg");

            // FileMode.Create truncates an existing file of the same name; the using block closes
            // the file before the response is closed.
            using (FileStream fs = new FileStream(downloadedFilePath, FileMode.Create))
                CopyStream(response.GetResponseStream(), fs);
            response.Close();

            return true;
        }

        /// <summary>
        /// Download a file of the specified document.
        /// </summary>
        /// <param name="fakeGcmDocumentId">Document to download.</param>
        /// <param name="downloadFilePath">Path to download file.</param>
        /// <returns></returns>
        public static bool DownloadSecondaryFile(string fakeGcmDocumentId, string downloadFilePath)
        {
            // Same pattern as DownloadPrimaryFile, using the model endpoint and writing
            // "<id>.rvt".
            var request = WebRequest.Create(String.Format("{0}/verity/api/extended/models/{1}/model", VerityArgs.URL.StringValue, fakeGcmDocumentId));
            var token = GetSession();
            if (token != null)
                request.Headers.Add("Authorization: Bearer " + token.FileName);
            WebResponse response = request.GetResponse();
            string downloadedFilePath = Path.Combine(downloadFilePath, fakeGcmDocumentId + ".rvt");

            using (FileStream fs = new FileStream(downloadedFilePath, FileMode.Create))
                CopyStream(response.GetResponseStream(), fs);
            response.Close();

            return true;
        }

        /// <summary>
        /// Download a file of the specified document.
        /// </summary>
        /// <param name="fakeGcmDocumentId">Document to download.</param>
        /// <param name="downloadFilePath">Path to download file.</param>
        /// <returns></returns>
        public static bool DownloadArchiveFile(string fakeGcmDocumentId, string downloadFilePath)
        {
            // Same pattern, fetching the plan's PDF rendering into "<id>.pdf".
            var requestPdf = WebRequest.Create(String.Format("{0}/verity/api/plans/{1}/pdf", VerityArgs.URL.StringValue, fakeGcmDocumentId));
            var token = GetSession();
            if (token != null)
                requestPdf.Headers.Add("Authorization: Bearer " + token.FileName);
            WebResponse responsePdf = requestPdf.GetResponse();
            string downloadedPdfFilePath = Path.Combine(downloadFilePath, fakeGcmDocumentId + ".pdf");
            
            using (FileStream fs = new FileStream(downloadedPdfFilePath, FileMode.Create))
                CopyStream(responsePdf.GetResponseStream(), fs);
            responsePdf.Close();

            return true;
        }

        /// <summary>
        /// Download a file of the specified document.
        /// </summary>
        /// <param name="fakeGcmDocumentId"></param>
        /// <param name="downloadFilePath"></param>
        /// <returns></returns>
        public static bool DownloadPreviewFile(string fakeGcmDocumentId, string downloadFilePath)
        {
            // Same pattern, fetching the ifc2x3 endpoint into "<id>.ifc".
            var requestIFCFile = WebRequest.Create(String.Format("{0}/verity/api/extended/models/{1}/ifc2x3", VerityArgs.URL.StringValue, fakeGcmDocumentId));
            var token = GetSession();
            if (token != null)
                requestIFCFile.Headers.Add("Authorization: Bearer " + token.FileName);
            WebResponse responseIFCFile = requestIFCFile.GetResponse();
            var downloadedFilePath = Path.Combine(downloadFilePath, fakeGcmDocumentId + ".ifc");

            using (FileStream fs = new FileStream(downloadedFilePath, FileMode.Create))
                CopyStream(responseIFCFile.GetResponseStream(), fs);
            responseIFCFile.Close();

            return true;
        }

        /// <summary>
        /// Download a file of the specified document.
        /// </summary>
        /// <param name="fakeGcmDocumentId"></param>
        /// <param name="downloadFilePath"></param>
        /// <returns></returns>
        public static bool DownloadSourceFile(string fakeGcmDocumentId, string downloadFilePath)
        {
            var requestIFCFile = WebRequest.Create(String.Format("{0}/verity/api/extended/models/{1}/ifc4", VerityArgs.URL.StringValue, fakeGcmDocumentId));
            var token = GetSession();
            if (token != null)
                requestIFCFile.Headers.Add("Authorization: Bearer " + token.FileName);
            WebResponse responseIFCFile = requestIFCFile.GetResponse();
            // The file name matches the one DownloadPreviewFile writes, so calling both with the
            // same folder leaves only the body of the later call.
            var downloadedFilePath = Path.Combine(downloadFilePath, fakeGcmDocumentId + ".ifc");

            using (FileStream fs = new FileStream(downloadedFilePath, FileMode.Create))
                CopyStream(responseIFCFile.GetResponseStream(), fs);
            responseIFCFile.Close();

            return true;
        }

        /// <summary>
        /// Download the files of every entry of the specified document.
        /// </summary>
        /// <param name="fakeGcmDocumentId">Document to download.</param>
        /// <param name="downloadFilePath">Path to download files.</param>
        /// <returns>False when the entry list could not be obtained.</returns>
        public static bool DownloadAllDocumentFiles(string fakeGcmDocumentId, string downloadFilePath)
        {
            RestClient client = new RestClient(VerityArgs.URL.StringValue);
            // Lists the document's entries; each entry's Code names both its folder and its files.
            RestRequest request = new RestRequest(string.Format("/api/documents/{0}/entries", fakeGcmDocumentId), Method.GET);
            request.AddHeader("Accept", "application/json");

            // The token is fetched once and reused for every entry download below, so it is not
            // renewed during the loop.
            var token = GetSession();

            if (token != null)
            {
                request.AddHeader("Authorization", "Bearer " + token.FileName);
            }

            IRestResponse response = client.Get(request);

            // Only a failed entry listing returns false; failures of the individual downloads
            // below throw instead.
            if (response.ResponseStatus != ResponseStatus.Completed || response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            // Entry fields used below: Code for paths, IsActive, FirstIndex and LastIndex to
            // choose which files to fetch.
            IEnumerable<SortOption> entries = JsonConvert.DeserializeObject<IEnumerable<SortOption>>(response.Content);

            foreach (SortOption entry in entries)
            {
                // Everything for an entry is placed under "<downloadFilePath>/entries/<Code>".
                string entriesFolder = Path.Combine(downloadFilePath, "entries");
                string entryFolder = Path.Combine(entriesFolder, entry.Code);

                // Skips entries whose Code would place files outside the entries folder. A Code of
                // "..\x" resolves beside it, a rooted Code replaces the whole path, and an empty
                // Code makes entryFolder equal entriesFolder, which also fails because the folder
                // itself lacks the trailing separator. The second test checks the "<Code>/<Code>"
                // path against the entry folder.
                if (!IsInsideFolder(entriesFolder, entryFolder) || !IsInsideFolder(entryFolder, Path.Combine(entryFolder, entry.Code)))
                {
                    continue;
                }

                // Created only after the path checks pass; it does nothing if the folder already
                // exists.
                Directory.CreateDirectory(entryFolder);

                // Each of the up to three files is fetched only when its flag or index says it
                // exists; an entry with none of them leaves an empty folder.
                if (entry.IsActive)
                {
                    WebRequest activeRequest = WebRequest.Create(String.Format("{0}/api/documents/{1}/entries/{2}/active", VerityArgs.URL.StringValue, fakeGcmDocumentId, entry.Code));
                    if (token != null)
                        activeRequest.Headers.Add("Authorization: Bearer " + token.FileName);
                    WebResponse activeResponse = activeRequest.GetResponse();
                    string activeFilePath = Path.Combine(entryFolder, entry.Code + ".active");

                    using (FileStream fs = new FileStream(activeFilePath, FileMode.Create))
                        CopyStream(activeResponse.GetResponseStream(), fs);
                    activeResponse.Close();
                }

                // FirstIndex and LastIndex only act as presence flags here: any value above zero
                // triggers the download.
                if (entry.FirstIndex > 0)
                {
                    WebRequest firstRequest = WebRequest.Create(String.Format("{0}/api/documents/{1}/entries/{2}/first", VerityArgs.URL.StringValue, fakeGcmDocumentId, entry.Code));
                    if (token != null)
                        firstRequest.Headers.Add("Authorization: Bearer " + token.FileName);
                    WebResponse firstResponse = firstRequest.GetResponse();
                    string firstFilePath = Path.Combine(entryFolder, entry.Code + ".first");

                    using (FileStream fs = new FileStream(firstFilePath, FileMode.Create))
                        CopyStream(firstResponse.GetResponseStream(), fs);
                    firstResponse.Close();
                }

                if (entry.LastIndex > 0)
                {
                    WebRequest lastRequest = WebRequest.Create(String.Format("{0}/api/documents/{1}/entries/{2}/last", VerityArgs.URL.StringValue, fakeGcmDocumentId, entry.Code));
                    if (token != null)
                        lastRequest.Headers.Add("Authorization: Bearer " + token.FileName);
                    WebResponse lastResponse = lastRequest.GetResponse();
                    // The "last" file is saved with the .rvt extension, not ".last".
                    string lastFilePath = Path.Combine(entryFolder, entry.Code + ".rvt");

                    using (FileStream fs = new FileStream(lastFilePath, FileMode.Create))
                        CopyStream(lastResponse.GetResponseStream(), fs);
                    lastResponse.Close();
                }
            }

            // True once every entry has been processed, including entries skipped by the path
            // check.
            return true;
        }

        /// <summary>
        /// True when path resolves at or below baseFolder. A single separator is appended to the
        /// base so that "C:\dl\entries2" does not match base "C:\dl\entries"; the comparison
        /// ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Copies in 32 KB blocks until Read returns 0. Both streams are left open and unflushed,
        /// so the caller owns their disposal.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[32768];
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Disposing the reader also closes the given stream, so the stream cannot be read again
        /// afterwards.
        /// </summary>
        public static string ReadStreamText(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }

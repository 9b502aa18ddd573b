/*
 * Builds HTTP requests whose body sits in a 4 MiB in-memory mapped buffer, sends them with cookies
 * and an optional user agent, and turns the response into JSON text. Callers first fill the body
 * with the text or byte writers (or a multipart builder), then call a request method that reads
 * that same buffer. SendRequest loops, rebuilding the request each time, until it gets a response,
 * hits a non-retryable failure, or IsRetryable throws. The body buffer, the start tick and the
 * verb are instance fields, so all requests on one instance share them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;

/// <summary>
/// Sends REST requests whose body is kept in an in-memory mapped buffer.
/// </summary>
internal class RestClient2 : IDisposable
{
  /// <summary>
  /// Upper bound, in ticks from the start of SendRequest, within which CanRetry allows another
  /// attempt.
  /// </summary>
  private const uint RetryWindow = 0u;
  public readonly string BaseUrl;
  private NLManualResetEvent cancelEvent;
  private NLMemoryMappedFile bodyStream;
  private StreamWriter bodyWriter;
  protected string userAgent;
  protected IApplicationLogger logger;
  /// <summary>
  /// Set once per SendRequest call, not per attempt, so the window covers every retry together.
  /// </summary>
  private uint requestStartTick;
  private HttpVerb verb;
  private string contentType;
  private CookieJar cookies;

  public HttpVerb Verb
  {
    get { return this.verb; }
    set { this.verb = value; }
  }

  public string ContentType
  {
    get { return this.contentType; }
    set { this.contentType = value; }
  }

  public CookieJar Cookies
  {
    get { return this.cookies; }
    set { this.cookies = value; }
  }

  private bool CanRetry
  {
    // Unsigned subtraction, so a tick counter that wraps still gives the elapsed count.
    get { return NLHelpers.SafeGetTickCount() - this.requestStartTick < RetryWindow; }
  }

  public RestClient2(IApplicationLogger logger, NLManualResetEvent cancelEvent)
    : this(logger, "", HttpVerb.GET, cancelEvent)
  {
  }

  public RestClient2(IApplicationLogger logger, string baseUrl, NLManualResetEvent cancelEvent)
    : this(logger, baseUrl, HttpVerb.GET, cancelEvent)
  {
  }

  public RestClient2(IApplicationLogger logger, string baseUrl, HttpVerb verb, NLManualResetEvent cancelEvent)
  {
    this.BaseUrl = baseUrl;
    this.Verb = verb;
    this.logger = logger;
    this.cancelEvent = cancelEvent;
    this.ContentType = null;
    this.Cookies = new CookieJar();
    // 4194304 bytes is 4 MiB, the room the mapped body buffer is created with.
    this.bodyStream = NLMemoryMappedFile.CreateInMemoryMap(StringXorCodec.ApplyXor("", 57943), 4194304L);
    // UTF-8 without a byte order mark, so nothing precedes the JSON text in the body.
    this.bodyWriter = new StreamWriter(this.bodyStream, new UTF8Encoding(false), 16384);
    // AutoFlush pushes text into bodyStream at once, so text and later raw byte writes land in
    // call order.
    this.bodyWriter.AutoFlush = true;
  }

  public void Dispose()
  {
    this.bodyWriter.Dispose();
    this.bodyStream.Dispose();
  }

  public void AppendText(string text)
  {
    // Passes append as false, so this clears the buffer before writing rather than adding to it.
    this.ReplaceText(text, false);
  }

  public void ReplaceText(string text, bool append)
  {
    // Logs the body text before writing; Log skips null or empty text.
    this.Log(LoggingLevels.Debug, text);
    if (!append)
    {
      // Truncating and rewinding both matter: the length drops old data and the position makes the
      // next write start at zero.
      this.bodyStream.SetLength(0L);
      this.bodyStream.Seek(0L, SeekOrigin.Begin);
    }
    // A null or empty text still leaves the buffer cleared when append is false, which the JSON
    // GET helpers rely on.
    if (string.IsNullOrEmpty(text))
      return;
    this.bodyWriter.Write(text);
  }

  public void AppendBytes(byte[] bytes)
  {
    // Like AppendText, this clears first; SendMultipart uses it with null only to empty the
    // buffer.
    this.ReplaceBytes(bytes, false);
  }

  public void ReplaceBytes(byte[] bytes, bool append)
  {
    if (!append)
    {
      this.bodyStream.SetLength(0L);
      this.bodyStream.Seek(0L, SeekOrigin.Begin);
    }
    if (bytes == null || bytes.Length == 0)
      return;
    this.bodyStream.Write(bytes, 0, bytes.Length);
  }

  public NLWebResponse Request(HttpVerb verb, string path)
  {
    return this.SendRequest(verb, path, "");
  }

  public NLWebResponse RequestWithParameters(HttpVerb verb, string path, RequestParameters parameters)
  {
    return this.RequestWithQuery(verb, path, parameters.ToArray());
  }

  public NLWebResponse RequestWithQuery(HttpVerb verb, string path, params string[] query)
  {
    if (query == null)
      return this.SendRequest(verb, path, "");
    // Query items are name and value pairs, so an odd count has a name without a value.
    if (query.Length % 2 == 1)
      throw new ArgumentException(StringXorCodec.ApplyXor("", 58056));
    StringBuilder builder = new StringBuilder(1000);
    // An empty array yields an empty query string, the same as null.
    if (query.Length > 0)
    {
      builder.Append('?');
      for (int index = 0; index < query.Length; index += 2)
      {
        if (index > 0)
          builder.Append('&');
        // Each name and value is escaped on its own; for example {"a","1","b","x y"} gives
        // "?a=1&b=x%20y".
        builder.Append(Uri.EscapeDataString(query[index]));
        builder.Append('=');
        builder.Append(Uri.EscapeDataString(query[index + 1]));
      }
    }
    return this.SendRequest(verb, path, builder.ToString());
  }

  private NLWebResponse SendRequest(HttpVerb verb, string path, string query)
  {
    this.requestStartTick = NLHelpers.SafeGetTickCount();
    while (true)
    {
      // Stores the verb used, so the Verb property reflects the last request sent.
      this.Verb = verb;
      Uri uri = new Uri(this.BaseUrl + path + query);
      NLWebRequest request = NLWebRequest.CreateRequest(uri, this.Verb.ToString(), this.ContentType, this.bodyStream);
      if (this.IsLogEnabled(LoggingLevels.Info))
        this.Log(LoggingLevels.Info, string.Format(StringXorCodec.ApplyXor("", 58966), request.Method, request.Address));
      if (!string.IsNullOrEmpty(this.userAgent))
        request.UserAgent = this.userAgent;
      if (this.Cookies.Count > 0)
        request.CookieToSend = this.Cookies.ToString();
      if (this.cancelEvent == null)
        throw new InvalidOperationException(StringXorCodec.ApplyXor("", 62469));
      try
      {
        NLWebResponse response = request.Start(this.cancelEvent);
        if (response == null)
        {
          if (request.Exception != null)
            throw request.Exception;
          throw new TAMException(TAMErrorCodes.UserCancelled);
        }
        if (request.CookieReceived != null)
          this.Cookies.Load(request.CookieReceived);
        return response;
      }
      catch (Exception ex)
      {
        // IsRetryable may itself throw a wrapped web exception, which then leaves this method in
        // place of the original.
        if (!this.IsRetryable(ex))
          throw;
      }
      this.Log(LoggingLevels.Info, string.Concat(StringXorCodec.ApplyXor("", 59806), NLHelpers.SafeGetTickCount() - this.requestStartTick, StringXorCodec.ApplyXor("", 59517)));
      // Waits two seconds between attempts; the loop then rebuilds the request from scratch.
      Thread.Sleep(2000);
    }
  }

  public bool IsRetryable(Exception ex)
  {
    WebException webException = ex as WebException;
    if (webException != null)
    {
      this.Log(LoggingLevels.Error, StringXorCodec.ApplyXor("", 57837) + webException.Message);
      // Only these transport-level statuses are retried, and only while CanRetry holds.
      switch (webException.Status)
      {
        case WebExceptionStatus.NameResolutionFailure:
        case WebExceptionStatus.ConnectFailure:
        case WebExceptionStatus.ReceiveFailure:
        case WebExceptionStatus.SendFailure:
        case WebExceptionStatus.PipelineFailure:
        case WebExceptionStatus.ConnectionClosed:
        case WebExceptionStatus.SecureChannelFailure:
        case WebExceptionStatus.KeepAliveFailure:
        case WebExceptionStatus.Timeout:
        case WebExceptionStatus.ProxyNameResolutionFailure:
          if (this.CanRetry)
            return true;
          break;
      }
      // Other web errors, and retryable ones past the window, are wrapped so the HTTP code and
      // response body can be read.
      TAMWebException tamWebException = new TAMWebException(TAMErrorCodes.UnexpectedWebError, webException);
      // A 502 Bad Gateway reply gets the same time-limited retry as the transport failures.
      if (tamWebException.HttpCode.HasValue && tamWebException.HttpCode.Value == HttpStatusCode.BadGateway && this.CanRetry)
        return true;
      this.Log(LoggingLevels.Error, StringXorCodec.ApplyXor("", 59631) + tamWebException.Response);
      throw tamWebException;
    }
    if (ex is SocketException)
    {
      this.Log(LoggingLevels.Error, StringXorCodec.ApplyXor("", 62511) + ex.Message);
      return this.CanRetry;
    }
    if (ex is TAMException)
    {
      this.Log(LoggingLevels.Warning, StringXorCodec.ApplyXor("", 59439));
      return false;
    }
    this.Log(LoggingLevels.Error, StringXorCodec.ApplyXor("", 57553) + ex.Message);
    return false;
  }

  public bool IsLogEnabled(LoggingLevels level)
  {
    return this.logger.IsLevelEnabled(level);
  }

  public void Log(LoggingLevels level, string message)
  {
    if (string.IsNullOrEmpty(message))
      return;
    // Messages containing a given marker are rewritten by a regex before they reach the logger.
    if (message.Contains(StringXorCodec.ApplyXor("", 62308)))
      message = Regex.Replace(message, StringXorCodec.ApplyXor("", 63191), StringXorCodec.ApplyXor("", 63394));
    this.logger.Log(level, message);
  }

  protected string GetJsonWithParameters(string path, RequestParameters parameters)
  {
    this.ContentType = StringXorCodec.ApplyXor("", 58525);
    // Null text empties the body, so a GET sends no leftover data from an earlier request.
    this.AppendText(null);
    return this.RequestWithParameters(HttpVerb.GET, path, parameters).GetAsJson();
  }

  protected string GetJsonWithQuery(string path, params string[] query)
  {
    this.ContentType = StringXorCodec.ApplyXor("", 58525);
    this.AppendText(null);
    return this.RequestWithQuery(HttpVerb.GET, path, query).GetAsJson();
  }

  protected string PostJson(string path, string json)
  {
    this.ContentType = StringXorCodec.ApplyXor("", 58525);
    this.AppendText(json);
    return this.Request(HttpVerb.POST, path).GetAsJson();
  }

  protected string PostFiles(string path, string json, List<byte[]> parts)
  {
    // The json argument is used only when there are no parts; otherwise just the parts are sent.
    if (parts == null || parts.Count < 1)
      return this.PostJson(path, json);
    return this.SendMultipart(HttpVerb.POST, path, parts);
  }

  protected string PutJson(string path, string json)
  {
    this.ContentType = StringXorCodec.ApplyXor("", 58525);
    this.AppendText(json);
    return this.Request(HttpVerb.PUT, path).GetAsJson();
  }

  protected string PutFiles(string path, string json, List<byte[]> parts)
  {
    if (parts == null || parts.Count < 1)
      return this.PutJson(path, json);
    return this.SendMultipart(HttpVerb.PUT, path, parts);
  }

  protected string SendMultipart(HttpVerb verb, string path, List<byte[]> parts)
  {
    // A fresh GUID per call keeps the boundary unlikely to occur inside part data.
    string boundary = string.Format(StringXorCodec.ApplyXor("", 58151), Guid.NewGuid());
    this.ContentType = StringXorCodec.ApplyXor("", 62765) + boundary;
    byte[] boundaryBytes = Encoding.ASCII.GetBytes(StringXorCodec.ApplyXor("", 57592) + boundary + StringXorCodec.ApplyXor("", 61604));
    this.AppendBytes(null);
    // Each part gets a leading boundary line and a trailing CRLF; part bytes are written as given,
    // so any part headers must already be inside them.
    for (int index = 0; index < parts.Count; ++index)
    {
      this.ReplaceBytes(boundaryBytes, true);
      this.ReplaceBytes(parts[index], true);
      this.ReplaceBytes(new byte[] { 13, 10 }, true);
    }
    // The closing boundary uses a different suffix from the per-part one to end the body.
    this.ReplaceBytes(Encoding.ASCII.GetBytes(StringXorCodec.ApplyXor("", 57592) + boundary + StringXorCodec.ApplyXor("", 59903)), true);
    return this.Request(verb, path).GetAsJson();
  }

  protected void DeleteResource(string path)
  {
    // The response is discarded; failures still surface through the exceptions from SendRequest.
    this.Request(HttpVerb.DELETE, path);
  }
}

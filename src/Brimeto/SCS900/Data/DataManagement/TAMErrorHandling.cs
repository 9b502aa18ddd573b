using System;
using System.Net;
using System.IO;
using System.Text;

namespace Brimeto.SCS900.Data.DataManagement
{
    #region "Exceptions"

    /// <summary>
    /// Exception class for the TAM
    /// </summary>
    public class TAMException : Exception
    {
        /// <summary>
        /// The TAM Error code.
        /// </summary>
        public TAMErrorCodes ErrorCode { get; private set; }

        /// <summary>
        /// Initialize a new instance of TAMException.
        /// </summary>
        /// <param name="errorCode"></param>
        public TAMException(TAMErrorCodes errorCode)
        {
            // Only the code is set here, so Message is the base default and InnerException is
            // null.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Initialize a new instance of TAMException.
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="internalMessage"></param>
        /// <param name="innerException"></param>
        public TAMException(TAMErrorCodes errorCode, string internalMessage, Exception innerException)
            : base(internalMessage, innerException)
        {
            ErrorCode = errorCode;
        }
    }

    /// <summary>
    /// Special case of TAM Exception that carries with it the details of a web exception.
    /// </summary>
    public class TAMWebException : TAMException
    {
        /// <summary>
        /// If the inner exception was received from a successful HTTP request that yielded a non-OK response, the status code will be here. If the
        /// inner exception was not as a result of such a request, this will be null.
        /// </summary>
        public HttpStatusCode? HttpCode { get; private set; }

        /// <summary>
        /// If the inner exception was received from a successful HTTP request that yielded a non-OK status response, this will yield 
        /// whatever response data came back from the request. If the inner exception is not HTTP-related, this will be empty.
        /// Note: This property may contain sensitive information related to the destination request
        /// </summary>
        public string Response { get; private set; }

        /// <summary>
        /// The status of the inner web exception.
        /// </summary>
        public WebExceptionStatus Status { get; private set; }

        /// <summary>
        /// The stack trace of the inner web exception, or an empty string if it has none.
        /// </summary>
        public string LocalStackTrace { get; private set; }

        /// <summary>
        /// Initialize a new TAMWebException.
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="innerException"></param>
        public TAMWebException(TAMErrorCodes errorCode, WebException innerException) : base(errorCode, innerException.Message, innerException)
        {
            // The status code is taken from this exception first, then from a WebException nested
            // one level down; deeper nesting is not searched.
            HttpStatusCode code;
            if (GetHttpCode(innerException, out code))
            {
                HttpCode = code;
            }
            else if ((innerException.InnerException as WebException) != null && GetHttpCode((WebException)innerException.InnerException, out code))
            {
                HttpCode = code;
            }
            else
                HttpCode = null;

            // The response body is read once here, so later readers of Response get the text
            // rather than the stream.
            Response = GetErrorStream(innerException);
            Status = innerException.Status;

            // LocalStackTrace is never null: a missing or empty trace becomes an empty string.
            if (String.IsNullOrEmpty(innerException.StackTrace))
            {
                LocalStackTrace = string.Empty;
            }
            else
            {
                LocalStackTrace = innerException.StackTrace;
            }
        }

        /// <summary>
        /// Attempts to extract the HTTP code from the web exception
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="httpCode">The HTTP code if found</param>
        /// <returns>True if the HTTP code was retrieved</returns>
        public static bool GetHttpCode(WebException ex, out HttpStatusCode httpCode)
        {
            // The out value must be set on every path; when false is returned it holds 0 and has
            // no meaning.
            httpCode = default(HttpStatusCode);

            if (ex == null)
                return false;

            // Only ProtocolError means the server answered with a status. Timeouts, connection or
            // name failures yield false even if a response object exists.
            if (ex.Status != WebExceptionStatus.ProtocolError)
                return false;

            var response = ex.Response as HttpWebResponse;

            if (response == null)
                return false;

            httpCode = response.StatusCode;
            return true;
        }

        /// <summary>
        /// Attempts to extract the error response from the web exception
        /// </summary>
        public static string GetErrorStream(WebException ex)
        {
            if (ex == null || ex.Response == null)
                return string.Empty;

            try
            {
                // A response that is not an HttpWebResponse throws on this cast, and the catch
                // below turns that into an empty string.
                var response = (HttpWebResponse)ex.Response;
                using (var errorResponse = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return errorResponse.ReadToEnd();
            }
            catch
            {
                // Any failure while reading the body gives an empty string, so building a
                // TAMWebException never throws from here.
                return string.Empty;
            }
        }

        /// <summary>
        /// Method asserts that this is an HTTP exception, and if that is true, the HTTP code matches the code that was supplied.
        /// </summary>
        /// <param name="httpCode"></param>
        /// <returns></returns>
        public bool IsHttpException(HttpStatusCode httpCode)
        {
            // A null HttpCode never matches, so non-HTTP failures always return false.
            return HttpCode != null && HttpCode.GetValueOrDefault() == httpCode;
        }
    }
    #endregion
}

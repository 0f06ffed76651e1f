/*
 * Sends one HTTP request and reduces the outcome to a uint code and a response body. The request
 * runs inside an internet-availability wrapper. A readable response yields its HTTP status code
 * and its body. A missing response, a missing stream or any exception yields one of three small
 * constants with an empty body, and each of those paths writes a log entry with the method and
 * URL.
 */
using System;
using SolleNix.Utils;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Http;
using SolleNix.Utils.IO;
using SolleNix.Utils.Network;
using Sollenix.Commons.Backend;
using Sollenix.Core.Api.Common;
using IoUtils = Sollenix.Commons.IO.IoUtils;

namespace Sollenix.Service.Core
{
    public abstract class BaseRequestCallback : IHttpRequestCallback
    {
        #region RequestResult enum

        /// <summary>
        /// These codes are returned in place of an HTTP status. Real statuses start at 100, so 0, 1
        /// and 2 cannot overlap them.
        /// </summary>
        private const uint Success = 0;
        private const uint InternetConnection = 1;
        private const uint InternalError = 2;

        #endregion

        private const string RequestLogFormat = "{0} {1}";

        #region public methods

        /// <summary>
        /// Main logic to process request and response
        /// </summary>
        /// <param name="method">Request method ("GET"/"POST")</param>
        /// <param name="url">Complete request url</param>
        /// <param name="bodyBuffer">Request body</param>
        /// <param name="responseBuffer">Response</param>
        /// <returns>Status code</returns>
        public uint OnRequest(string method, string url, byte[] bodyBuffer, out byte[] responseBuffer)
        {
            try
            {
                // The using block disposes the response on every path out of it, including the
                // early returns below.
                using (var response = InternetCheckingHelper.TryIfInternetAvailableWrapper(() => HttpUtils.GetWebResponse(url, method, bodyBuffer), null))
                {
                    // A null response is reported as Success with an empty body, not as an error.
                    if (response == null)
                    {
                        Logger.Verbose(RequestLogFormat, method, url);

                        responseBuffer = ArrayUtils.EmptyByteArray;
                        return Success;
                    }

                    var responseStream = response.GetResponseStream();

                    if (responseStream == null)
                    {
                        Logger.Verbose(RequestLogFormat, method, url);

                        responseBuffer = ArrayUtils.EmptyByteArray;
                        return InternetConnection;
                    }

                    responseBuffer = IoUtils.ReadToEndQuietlyWithoutUtf8BOM(responseStream, response.ContentLength);

                    // The status is passed through unchanged, so for example 404 is returned as
                    // 404.
                    return (uint)WebResponseHelper.GetStatusCode(response);
                }
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, RequestLogFormat, method, url);

                responseBuffer = ArrayUtils.EmptyByteArray;
                return InternalError;
            }
        }

        #endregion
    }
}

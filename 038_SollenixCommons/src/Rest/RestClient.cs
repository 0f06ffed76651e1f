/*
 * Base for HTTP clients that send query-string or form-encoded requests and turn the response body
 * into an object. Derived classes call Post or Get, which go through Execute. Execute URL-encodes
 * the parameters into a format string, builds a request with the global proxy, then reads the
 * body, undoes gzip and deserializes the result as a string, XML or JSON. BeforeRequest and
 * AfterResponse let derived classes hook into each exchange and share one RequestContext per call.
 * The typed path retries once without the proxy on some web errors; the untyped path makes a
 * single attempt and discards the body.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Newtonsoft.Json;

namespace Sollenix.Commons.Rest
{
    public abstract class RestClient
    {
        protected T Post<T>(string uri, string format, params object[] parameters) where T : class
        {
            return Execute<T>(uri, "POST", format, parameters);
        }
        protected void Post(string uri, string format, params object[] parameters)
        {
            Execute(uri, "POST", format, parameters);   
        }

        protected T Get<T>(string uri, string format, params object[] parameters) where T : class
        {
            return Execute<T>(uri, "GET", format, parameters);
        }
        protected void Get(string uri, string format, params object[] parameters)
        {
            Execute(uri, "GET", format, parameters);
        }

        private HttpWebRequest CreateRequest(string uri, string method, string requestData, RequestContext context, bool keepAlive, IWebProxy proxy)
        {
            var requestUri = new StringBuilder(uri);

            if (method != "POST")
            {
                var parsedUri = new Uri(uri);
                requestUri.Append(string.IsNullOrEmpty(parsedUri.Query) ? "?" : "&");
                requestUri.Append(requestData);
            }

            var request = (HttpWebRequest)WebRequest.Create(requestUri.ToString());
            request.Method = method;
            request.KeepAlive = keepAlive;
            request.Proxy = proxy;

            // Default credentials are sent only when no proxy is set.
            request.UseDefaultCredentials = request.Proxy == null;

            request.Headers["Accept-Encoding"] = "gzip";

            // The hook runs before the body is written, because headers can no longer be changed
            // once the request stream has been opened.
            BeforeRequest(context, request);

            // For POST the same data is written as a form-encoded body instead of going into the
            // URL.
            if (method == "POST")
            {
                request.ContentLength = requestData.Length;
                request.ContentType = "application/x-www-form-urlencoded";
                using (var stream = request.GetRequestStream())
                using (var writer = new StreamWriter(stream))
                    writer.Write(requestData);
            }

            return request;
        }

        protected virtual void BeforeRequest(RequestContext context, HttpWebRequest request)
        {
        }
        protected virtual void AfterResponse(RequestContext context, HttpWebResponse response)
        {
        }

        /// <summary>
        /// Converts each parameter to its string and URL-encodes it. Null entries stay null in the
        /// result, and string.Format renders them as empty text.
        /// </summary>
        protected object[] PrepareParameters(params object[] parameters)
        {
            var result = new object[parameters.Length];

            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] != null)
                {
                    var paramString = parameters[i].ToString();
                    result[i] = paramString.UrlEncode();
                }
            }
            return result;
        }

        protected T Execute<T>(string uri, string method, string format, params object[] parameters) where T : class
        {
            using (var context = new RequestContext(uri, method))
            {
                var preparedParameters = PrepareParameters(parameters);
                // With no parameters, format is used as it stands, so braces in it need no
                // escaping; otherwise each {n} is filled with the encoded value at that position.
                var requestData = (parameters == null || parameters.Length == 0) ? format : string.Format(format, preparedParameters);

                try
                {
                    var request = CreateRequest(uri, method, requestData, context, true, GlobalProxy.Instance);    
                    return InnerExecute<T>(uri, method, format, request, context);
                }
                catch (WebException e)
                {
                    // The request is repeated without a proxy and with keep-alive off when no
                    // response arrived or the exception's Status value is below 500; otherwise the
                    // error is rethrown. The retry reuses the same context and request data.
                    if (e.Response == null || (int)e.Status < 500)
                    {
                        // retry without proxy
                        var request = CreateRequest(uri, method, requestData, context, false, null);
                        return InnerExecute<T>(uri, method, format, request, context);
                    }
                    throw;
                }
            }
        }

        protected T InnerExecute<T>(string uri, string method, string format, HttpWebRequest request, RequestContext context) where T : class 
        {
            try
            {
                Logger.Verbose("Starting {0} request to {1}. Parameters {2}", method, uri, method == "POST" ? "length " + request.ContentLength : request.RequestUri.Query);
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // Log response
                    AfterResponse(context, response);
                    // The whole body is read into memory. Gzip is undone only when
                    // Content-Encoding names it, which is the encoding CreateRequest asks for.
                    var resultBuffer = response.GetResponseStream().ReadToEnd();

                    if (response.ContentEncoding.Contains("gzip"))
                    {
                        resultBuffer = resultBuffer.DecompressGzip();
                    }

                    // An empty body gives null without any deserializing.
                    if (resultBuffer.Length == 0)
                        return default(T);
                    return DeserializeResponse<T>(response, resultBuffer);
                }
            }
            catch (WebException e)
            {
                // On a web error, the details, including the proxy in use and any HTTP status, are
                // only logged, and the original exception is rethrown to the caller.
                var builder = new StringBuilder();
                if (request != null)
                {
                    builder.Append(string.Format("Error message: {0}", e.Message));
                    builder.AppendLine();
                    string proxyState;
                    if (request.Proxy != null)
                    {
                        var requestUri = new Uri(uri);
                        // Reports Bypassed when the proxy skips this address; otherwise it reports
                        // the proxy address chosen for it.
                        proxyState = request.Proxy.IsBypassed(requestUri) ? "Bypassed" : request.Proxy.GetProxy(requestUri).OriginalString;
                    }
                    else
                        proxyState = "Not set";

                    builder.AppendFormat("request.Proxy = {0}. request.UseDefaultCredentials = {1}.", proxyState, request.UseDefaultCredentials);                    
                }
                if (e.Response != null)
                    builder.AppendFormat("Response from {0}:\r\nStatusCode: {1}\r\nDescription: {2}\r\n Params: {3}", 
                        uri, (int)((HttpWebResponse) e.Response).StatusCode, ((HttpWebResponse) e.Response).StatusDescription, format);


                Logger.Verbose("Error while call to: {0}. Method: {1}. Error details: {2}", uri, method, builder.ToString());
                throw;
            }
        }

        private static T DeserializeResponse<T>(WebResponse response, byte[] bytes) where T : class
        {
            try
            {
                // A string result is the body decoded as UTF-8, with no parsing.
                if (typeof(T) == typeof(string))
                {
                    return Encoding.UTF8.GetString(bytes) as T;
                }

                bool xmlResponse = false;
                bool jsonResponse = false;

                // the content type is unknown, so try both xml and json
                if (string.IsNullOrEmpty(response.ContentType))
                {
                    Logger.Verbose("Cannot detect response type.");
                    xmlResponse = jsonResponse = true;
                }
                else
                {
                    // Detect response type using content type
                    if (response.ContentType.Contains("xml"))
                    {
                        Logger.Verbose("XML response type detected.");
                        xmlResponse = true;
                    }
                    if (response.ContentType.Contains("json"))
                    {
                        Logger.Verbose("JSON response type detected.");
                        jsonResponse = true;
                    }
                }

                // XML is tried before JSON. A content type such as application/json selects only
                // JSON, and a missing content type tries both. A failed attempt is logged and the
                // next one tried, and null is returned when none succeeds, so a parse failure
                // looks the same to callers as an empty body.
                if (xmlResponse)
                {
                    try
                    {
                        return DeserializeXmlResponse<T>(bytes);
                    }
                    catch (Exception e)
                    {
                        Logger.Warn("Error while deserializing XML response: {0}.", e);
                    }
                }
                if (jsonResponse)
                {
                    try
                    {
                        return DeserializeJsonResponse<T>(bytes);
                    }
                    catch (Exception e)
                    {
                        Logger.Warn("Error while deserializing JSON response: {0}.", e);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.Error("Error while deserializing output stream: {0}", ex);
                return null;
            }
        }
        private static T DeserializeXmlResponse<T>(byte[] bytes) where T : class
        {
            using (var stream = new MemoryStream(bytes))
                return stream.Deserialize<T>();
        }

        /// <summary>
        /// Decodes the body as UTF-8 and parses it with Json.NET.
        /// </summary>
        private static T DeserializeJsonResponse<T>(byte[] bytes) where T : class 
        {
            string s = Encoding.UTF8.GetString(bytes);
            return JsonConvert.DeserializeObject<T>(s);
        }

        /// <summary>
        /// Unlike Execute&lt;T&gt;, this method always passes format through string.Format, so
        /// literal braces must be doubled. It makes a single attempt with the global proxy and
        /// never reads the response body; the response is closed right after AfterResponse.
        /// </summary>
        protected void Execute(string uri, string method, string format, params object[] parameters)
        {
            var preparedParameters = PrepareParameters(parameters);
            var requestData = String.Format(format, preparedParameters);

            using (var context = new RequestContext(uri, method))
            {
                var request = CreateRequest(uri, method, requestData, context, true, GlobalProxy.Instance);
                var response = (HttpWebResponse)request.GetResponse();

                // Log response
                AfterResponse(context, response);

                response.Close();
            }
        }
    }

}

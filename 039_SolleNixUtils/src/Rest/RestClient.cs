using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace SolleNix.Utils.Rest
{
    /// <summary>
    /// Helper class for RESTful services. Webclient abstraction
    /// </summary>
    public abstract class RestClient
    {
        #region  Public Methods

        /// <summary>
        /// Sends post request to the specified url and parses response as a JSON string
        /// </summary>
        /// <typeparam name="T">Expected response type</typeparam>
        /// <param name="url">Url to post data to</param>
        /// <param name="format">Data format</param>
        /// <param name="parameters">Request data (Ex: SomeType)</param>
        /// <returns>Instance of the parsed response</returns>
        protected T Post<T>(string url, string format, params object[] parameters) where T : class
        {
            // Null headers; the headers argument is not passed on to Prepare in any overload.
            return Post<T>(url, format, null, parameters);
        }

        /// <summary>
        /// Sends post request to the specified url and parses response as a JSON string
        /// </summary>
        /// <typeparam name="T">POC# generic type for json deserialization</typeparam>
        /// <param name="url">Url to post data to</param>
        /// <param name="format">Data format</param>
        /// <param name="headers">Request headers</param>
        /// <param name="parameters">Request data (Ex: pairs of Type-Value or Type1-Value1, Type2-Value2 and etc.)</param>
        /// <returns>Instance of the parsed response</returns>
        protected T Post<T>(string url, string format, Dictionary<string, string> headers, params object[] parameters) where T : class
        {
            string method = "POST";

            // Null arguments become the text "null", so a format such as "{{\"id\":{0}}}" with a
            // null argument writes {"id":null}.
            object[] preparedParameters = PrepareParameters(parameters);
            using (var context = new RequestContext(url, method))
            {
                // BeforeRequest runs inside Prepare, before the body is written, so hooks can
                // still change headers.
                var request = Prepare(url, method, format, context, false, null);
                using (var postStream = request.GetRequestStream())
                using (var postStreamWriter = new StreamWriter(postStream))
                {
                    // The format is a composite format string, so literal braces in JSON must be
                    // doubled; too few arguments for its placeholders throws FormatException.
                    postStreamWriter.Write(format, preparedParameters);
                    // Flush must come before GetResponse so the whole body is sent.
                    postStreamWriter.Flush();

                    return InnerExecute<T>(url, method, format, request, context);
                }
            }
        }
        /// <summary>
        /// Sends post request (without any response)
        /// </summary>
        /// <param name="url">Url to post data to</param>
        /// <param name="format">Data format</param>
        /// <param name="parameters">Request data (Ex: SomeType)</param>
        protected void Post(string url, string format, params object[] parameters)
        {
            Post(url, format, null, parameters);
        }

        /// <summary>
        /// Sends post request (without any response)
        /// </summary>
        /// <param name="url">Url to post data to</param>
        /// <param name="format">Data format</param>
        /// <param name="headers">Request headers</param>
        /// <param name="parameters">Request data (Ex: pairs of Type-Value or Type1-Value1, Type2-Value2 and etc.)</param>
        protected void Post(string url, string format, Dictionary<string, string> headers, params object[] parameters)
        {
            string method = "POST";

            object[] preparedParameters = PrepareParameters(parameters);
            using (var context = new RequestContext(url, method))
            {
                var request = Prepare(url, method, format, context, false, null);
                using (var postStream = request.GetRequestStream())
                using (var postStreamWriter = new StreamWriter(postStream))
                {
                    postStreamWriter.Write(format, preparedParameters);
                    postStreamWriter.Flush();

                    InnerExecute<object>(url, method, format, request, context);
                }
            }
        }

        /// <summary>
        /// Sends post request (without any response)
        /// </summary>
        /// <param name="url">Url to post data to</param>
        /// <param name="multipartFields">Multipart fields</param>
        protected void Post(string url, List<MultipartField> multipartFields)
        {
            string method = "POST";
            // The body is built before the request so Prepare can take its headers from the
            // content.
            var httpContent = GenerateHttpContent(multipartFields);

            using (var context = new RequestContext(url, method))
            {
                var request = Prepare(url, httpContent, context, false, null);
                // Blocks until the whole multipart body is copied into the request stream, before
                // the response is requested.
                httpContent.CopyToAsync(request.GetRequestStream()).Wait();
                // A null format makes an error message quote the raw url.
                InnerExecute<object>(url, method, null, request, context);
            }
        }

        /// <summary>
        /// Sends get request and reads response as a JSON string
        /// </summary>
        /// <typeparam name="T">JSON deserialization type</typeparam>
        /// <param name="uri">Url to send request to</param>
        /// <param name="format">URL format</param>
        /// <param name="headers">Request headers</param>
        /// <param name="parameters">Url parameters (Ex: pairs of Type-Value or Type1-Value1, Type2-Value2 and etc.)</param>
        /// <returns>Instance of the parsed response</returns>
        protected T Get<T>(string uri, string format, Dictionary<string, string> headers, params object[] parameters) where T : class
        {
            string method = "GET";
            object[] preparedParameters = PrepareParameters(parameters);
            // The path and query format are joined before formatting, so placeholders may appear
            // in either part.
            string url = string.Format(uri + format, preparedParameters);

            using (var context = new RequestContext(url, method))
            {
                var request = Prepare(url, method, null, context, false, null);
                // The response is read in full before the context is disposed.
                return InnerExecute<T>(url, "GET", format, request, context);
            }
        }

        /// <summary>
        /// Sends get request (without any response)
        /// </summary>
        /// <param name="uri">Url to send request to</param>
        /// <param name="format">URL format</param>
        /// <param name="parameters">Url parameters (Ex: SomeType)</param>
        protected void Get(string uri, string format, params object[] parameters)
        {
            Get(uri, format, null, parameters);
        }

        /// <summary>
        /// Sends get request (without any response)
        /// </summary>
        /// <param name="uri">Url to send request to</param>
        /// <param name="format">URL format</param>
        /// <param name="headers">Request headers</param>
        /// <param name="parameters">Url parameters (Ex: pairs of Type-Value or Type1-Value1, Type2-Value2 and etc.)</param>
        protected void Get(string uri, string format, Dictionary<string, string> headers, params object[] parameters)
        {
            string method = "GET";
            object[] preparedParameters = PrepareParameters(parameters);
            string url = string.Format(uri + format, preparedParameters);

            using (var context = new RequestContext(url, method))
            {
                var request = Prepare(url, method, null, context, false, null);
                InnerExecute<object>(url, "GET", format, request, context);
            }
        }

        #endregion


        #region Private Methods and Properties

        /// <summary>
        /// Inner Execution logic for the HTTP request. Method performs
        /// execution and deserialization of the HTTP request result
        /// </summary>
        /// <typeparam name="T">Type of the response</typeparam>
        /// <param name="url">URL of the HTTP service method</param>
        /// <param name="method">HTTP Method</param>
        /// <param name="format">HTTP Request format</param>
        /// <param name="request">HTTP Request Object</param>
        /// <param name="context">HTTP Request context object</param>
        /// <returns>Parsed response</returns>
        protected T InnerExecute<T>(string url, string method, string format, HttpWebRequest request, RequestContext context) where T : class
        {
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // AfterResponse runs before the body is read, so a hook can inspect status and
                    // headers.
                    AfterResponse(context, response);

                    // For Stream, the returned stream belongs to a response that is disposed on
                    // return.
                    return ReadResponse<T>(response);
                }
            }
            catch (Exception e)
            {
                string errorMessage = "";
                // When a format is known, the url is passed through WebRequestUtil.FormatUrl
                // before it goes into the message.
                if (format != null)
                {
                    string data = WebRequestUtil.FormatUrl(url);
                    errorMessage = string.Format("{0} {1} request for url '{2}' has failed: {3}", method, format, data, e);
                }
                else
                {
                    errorMessage = string.Format("{0} request for url '{1}' has failed: {2}", method, url, e);
                }
                throw new Exception(errorMessage, e);
            }
        }

        /// <summary>
        /// Parses the request Http stream as a string
        /// </summary>
        /// <typeparam name="T">Generic response type</typeparam>
        /// <param name="response">Web response</param>
        /// <returns>Parsed string</returns>
        protected T ReadResponse<T>(HttpWebResponse response) where T : class
        {
            // string and Stream are returned raw; every other type is parsed as JSON.
            if (typeof(T) == typeof(string))
            {
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd() as T;
                }
            }

            if (typeof(T) == typeof(Stream))
            {
                return response.GetResponseStream() as T;
            }

            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var resStr = reader.ReadToEnd();
                // An empty or whitespace body gives null rather than a parse error.
                return !string.IsNullOrWhiteSpace(resStr) ? JsonConvert.DeserializeObject<T>(resStr) : null;
            }
        }

        private static MultipartFormDataContent GenerateHttpContent(List<MultipartField> fields)
        {
            var formData = new MultipartFormDataContent();

            foreach (var field in fields)
            {
                if (field.Type == MultipartFieldType.Text)
                {
                    // A null value is sent as an empty part, not left out.
                    formData.Add(new StringContent(field.Value ?? ""), field.Name);
                    continue;
                }

                if (field.Type == MultipartFieldType.File && field.FileName != null)
                {
                    // File content is sent as text built from Value, not read from disk.
                    formData.Add(new StringContent(field.Value ?? ""), field.Name, field.FileName);
                }
            }
            return formData;
        }

        private HttpWebRequest Prepare(string url, string method, string format, RequestContext context, bool elevate, IWebProxy clientWebProxy)
        {
            // The elevate flag is accepted but not used here.
            var request = HttpTools.GetRequest(method, url, format, clientWebProxy);

            BeforeRequest(context, request);
            return request;
        }

        private HttpWebRequest Prepare(string url, MultipartFormDataContent content, RequestContext context, bool elevate, IWebProxy clientWebProxy)
        {
            var request = HttpTools.GetRequest(url, content, clientWebProxy);
            BeforeRequest(context, request);
            return request;
        }

        /// <summary>
        /// Allows client to define some parameters before request being send
        /// </summary>
        /// <param name="context">HTTP Request context object</param>
        /// <param name="request">HTTP Request Object</param>
        protected virtual void BeforeRequest(RequestContext context, HttpWebRequest request)
        {
        }
        /// <summary>
        /// Allows client to get some parameters from response
        /// </summary>
        /// <param name="context">HTTP Request context object</param>
        /// <param name="response">HTTP Response Object</param>
        protected virtual void AfterResponse(RequestContext context, HttpWebResponse response)
        {
        }

        /// <summary>
        /// Prepares the HTTP parameters: replaces null parameters
        /// with the "null" string and keeps any other value as is
        /// </summary>
        /// <param name="parameters">HTTP parameters</param>
        /// <returns>Prepared HTTP parameters</returns>
        protected object[] PrepareParameters(params object[] parameters)
        {
            // A null parameters array throws here; an empty one gives an empty array.
            int length = parameters.Length;
            object[] preparedParameters = new object[length];

            for (int i = 0; i < length; i++)
            {
                object value = parameters[i];

                if (value == null)
                {
                    preparedParameters[i] = "null";
                }
                else
                {
                    preparedParameters[i] = value;
                }
            }

            return preparedParameters;
        }
        #endregion
    }
}

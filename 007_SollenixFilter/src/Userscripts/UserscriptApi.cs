using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Sollenix.Commons.IO;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Http;
using Sollenix.Http.Protocol;
using HttpHeader = Sollenix.Http.Protocol.HttpHeader;

namespace Sollenix.Filter.Userscripts
{
	/// <summary>
	/// API methods implementation for userscripts
	/// </summary>
	internal class UserscriptApi : IUserscriptApi
	{
		#region Private Fields

		private readonly IGmStorage m_GmStorage;

		/// <summary>
		/// List of userscripts
		/// </summary>
		private readonly List<IUserscript> m_RegisteredUserscripts;

		/// <summary>
		/// List of restricted in userscript request headers
		/// </summary>
		private static readonly List<string> RESTRICTED_HEADERS = new List<string>
		{
			"Accept",
			"Connection",
			"Content-Length",
			"Content-Type",
			"Date",
			"Host",
			"If-Modified-Since",
			"User-Agent",
			"Range",
			"Referer",
			"Expect"
		};

		/// <summary>
		/// List of denied in userscript response headers
		/// </summary>
		private static readonly List<string> DENIED_HEADERS = new List<string>
		{
			"Range",
			"Referer",
			"Expect",
			"Cookie",
			"Host",
			"TE",
			"Content-Length",
			"Transfer-Encoding",
			"Content-Encoding",
			"Alternate-Protocol",
			"Set-Cookie",
			"Content-Disposition"
		};

		#endregion
		#region Constructor

		/// <summary>
		/// Initializes UserscriptApi
		/// </summary>
		/// <param name="gmStorage">Gm storage</param>
		/// <param name="userscripts">List of userscripts</param>
		public UserscriptApi(IGmStorage gmStorage, List<IUserscript> userscripts)
		{
			m_GmStorage = gmStorage;
			m_RegisteredUserscripts = userscripts;
		}

		#endregion

		#region IUserscriptApi

		/// <summary>
		/// Set a value associated with the given key.
		/// </summary>
		/// <param name="scriptName">Script name</param>
		/// <param name="key">The key to store the value under</param>
		/// <param name="value">The value for the given key</param>
		/// <returns>True if value was set, false otherwise</returns>
		public bool GmSetValue(string scriptName, string key, string value)
		{
			VerifyFunctionAccess("GM_setValue", scriptName);
			VerifyStorageAccess(scriptName, key);

			var result = m_GmStorage.SetValue(scriptName, key, value);

			if (result)
			{
				FilteringServiceLocator.FilteringManager.UserscriptsLastModifiedTime = DateUtils.NowMilliseconds;
			}

			return result;
		}

		/// <summary>
		/// Delete a value associated with the given key.
		/// </summary>
		/// <param name="scriptName">Script name</param>
		/// <param name="key">The key to delete</param>
		/// <returns>True if the key was deleted, false otherwise</returns>
		public bool GmDeleteValue(string scriptName, string key)
		{
			VerifyFunctionAccess("GM_deleteValue", scriptName);
			VerifyStorageAccess(scriptName, key);

			var result = m_GmStorage.DeleteValue(scriptName, key);

			if (result)
			{
				FilteringServiceLocator.FilteringManager.UserscriptsLastModifiedTime = DateUtils.NowMilliseconds;
			}

			return result;
		}

		/// <summary>
		/// Send any HTTP request from JavaScript to any domain, unrestricted by the Same Origin Policy.  
		/// The callbacks are provided with a response object representing the website's response as it completes.
		/// </summary>
		/// <param name="scriptName">Script name</param>
		/// <param name="url">The URL to request</param>
		/// <param name="data">Data to POST</param>
		/// <param name="headers">Headers to add to the request (in "key1:value1, key2:value2" format)</param>
		/// <param name="method">The HTTP method to use. Defaults to "GET" if not specified</param>
		/// <param name="overridemimetype">A MIME type to pretend the server returned with the response</param>
		/// <param name="username">A username for authentication. Defaults to null</param>
		/// <param name="password">A password for authentication. Defaults to null</param>
		/// <param name="request">Original request object</param>
		/// <returns>Blocked http response</returns>
		public HttpBlockedResponse GmXmlHttpRequest(string scriptName, string url, string data, string headers, string method, string overridemimetype, string username, string password, HttpRequest request)
		{
			VerifyFunctionAccess("GM_xmlhttpRequest", scriptName);
			VerifyUrlAccess(scriptName, url);

			Logger.Verbose("Processing GM_xmlhttprequest to {0}", url);

			try
			{
				var webRequest = CreateHttpWebRequest(url, data, headers, method, overridemimetype, username, password, request);

				using (var webResponse = GetWebResponse(webRequest))
				using (var stream = webResponse.GetResponseStream())
				{
					// Stream should be set even in case of null response body
					if (stream == null)
						throw new InvalidOperationException("Response stream is null");

					Logger.Verbose("Got response for GM_xmlhttpRequest to {0}.", url);

					var statusCode = (int)webResponse.StatusCode;
					var statusDesc = webResponse.StatusCode.ToString();
					var contentType = webResponse.ContentType;
					var content = StatusCode.HasEntityBody(statusCode) ? stream.ReadToEnd(-1) : new byte[0];

					var response = new HttpBlockedResponse(
						statusCode,
						statusDesc,
						contentType,
						content);

					// Copy response headers to result object
					CopyResponseHeaders(webResponse, response);

					// Adding redirect final url
					response.Headers.SetHeader("X-Sollenix-Final-Url", webResponse.ResponseUri.ToString());

					if (method == "HEAD")
					{
						response.ContentLength = webResponse.ContentLength;
					}

					return response;
				}
			}
			catch (Exception ex)
			{
				Logger.Warn("Error sending GM_xmlhttpRequest. ScriptName: {0}, url: {1}, data: {2}, method: {3} Error: {4}", scriptName, url, data, method, ex);
				return HttpBlockedResponse.CreateErrorResponse(ex.Message);
			}
			finally
			{
				Logger.Verbose("Finished GM_xmlhttprequest to {0}", url);
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Gets web response, if error occured returns error response as web response
		/// </summary>
		/// <param name="webRequest">Web request</param>
		/// <returns>Web response</returns>
		private HttpWebResponse GetWebResponse(HttpWebRequest webRequest)
		{
			try
			{
				var webResponse = (HttpWebResponse)webRequest.GetResponse();

				return webResponse;
			}
			catch (WebException ex)
			{
				// this exception can be thrown in case of error http code such as 403, 500, etc.
				// return response in this case
				if (ex.Response != null)
				{
					return (HttpWebResponse)ex.Response;
				}

				throw;
			}
		}

		/// <summary>
		/// Copies response from web response to http blocked response
		/// </summary>
		/// <param name="webResponse">HttpWebResponse instance</param>
		/// <param name="response">Http response</param>
		private void CopyResponseHeaders(HttpWebResponse webResponse, HttpResponse response)
		{
			// Copy response headers to result object using default cookie operations!
			foreach (var headerName in webResponse.Headers)
			{
				if (RESTRICTED_HEADERS.Contains((string)headerName, StringComparer.OrdinalIgnoreCase) || DENIED_HEADERS.Contains((string)headerName, StringComparer.OrdinalIgnoreCase))
					continue; // Exclude restricted response headers

				try
				{
					response.Headers.SetHeader((string)headerName, webResponse.GetResponseHeader((string)headerName));
				}
				catch (Exception ex)
				{
					Logger.Warn("GM_xmlhttprequest error setting response header {0}: {1}", headerName, ex);
				}
			}

		}

		/// <summary>
		/// Creates an http web request from passed parameters
		/// </summary>
		/// <param name="url">Url</param>
		/// <param name="data">Request body</param>
		/// <param name="headers">Headers</param>
		/// <param name="method">Method</param>
		/// <param name="overridemimetype">Override mime type</param>
		/// <param name="username">Username</param>
		/// <param name="password">Password</param>
		/// <param name="request">Original request model</param>
		/// <returns></returns>
		private HttpWebRequest CreateHttpWebRequest(string url, string data, string headers, string method,
			string overridemimetype, string username, string password, HttpRequest request)
		{
			// Create webrequest instance
			var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);

			httpWebRequest.Method = !string.IsNullOrEmpty(method) ? method : "GET";

			var httpHeaders = GetHeadersFromOriginalRequest(request);
			OverrideHeaders(httpHeaders, headers);
			PrepareHeaders(httpHeaders, httpWebRequest);

			httpWebRequest.Headers["Accept-Encoding"] = "gzip";

			if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
			{
				var credCache = new CredentialCache
				{
					{new Uri(url), "Basic", new NetworkCredential(username, password)}
				};

				httpWebRequest.Credentials = credCache;
			}

			httpWebRequest.Proxy = GlobalProxy.Instance;
			httpWebRequest.AllowAutoRedirect = true;
			httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip;

			if (httpWebRequest.Method == "POST")
			{
				MakePostRequest(httpWebRequest, overridemimetype, data);
			}

			return httpWebRequest;
		}

		/// <summary>
		/// Prepares http user script web request
		/// </summary>
		/// <param name="httpWebRequest">Http web request</param>
		/// <param name="overridemimetype">Overridden mime type, if specified</param>
		/// <param name="data">Body of request</param>
		private void MakePostRequest(HttpWebRequest httpWebRequest, string overridemimetype, string data)
		{
			var encoding = HttpUtils.DefaultHttpEncoding;

			if (!string.IsNullOrEmpty(httpWebRequest.ContentType))
			{
				var charset = HttpUtils.GetCharsetFromContentType(httpWebRequest.ContentType);
				if (charset != null)
				{
					encoding = charset;
				}
			}

			if (!string.IsNullOrEmpty(overridemimetype))
			{
				encoding = HttpUtils.GetCharsetFromContentType(overridemimetype) ?? encoding;
				httpWebRequest.ContentType = overridemimetype;
			}

			if (string.IsNullOrEmpty(httpWebRequest.ContentType))
			{
				httpWebRequest.ContentType = "application/x-www-form-urlencoded";
			}

			var bytesData = encoding.GetBytes(!string.IsNullOrEmpty(data) ? data : "");
			httpWebRequest.ContentLength = bytesData.Length;

			using (var stream = httpWebRequest.GetRequestStream())
			{
				stream.Write(bytesData);
			}
		}

		/// <summary>
		/// Gets headers from original web request
		/// </summary>
		/// <param name="request">Original web request</param>
		/// <returns>Http headers collection</returns>
		private static HttpHeadersCollection GetHeadersFromOriginalRequest(HttpRequest request)
		{
			// clone headers from original request
			var headers = (HttpHeadersCollection)request.Headers.Clone();
			headers.RemoveHeaders(DENIED_HEADERS);

			return headers;
		}

		/// <summary>
		/// Overrides headers with values from stirng in 'key:value, key2: value2' format
		/// </summary>
		/// <param name="headers">Headers collection</param>
		/// <param name="headersParameter">Strings collection of new headers</param>
		private static void OverrideHeaders(HttpHeadersCollection headers, string headersParameter)
		{
			if (string.IsNullOrEmpty(headersParameter))
				return;

			var pairs = headersParameter.Split(',');

			foreach (var pair in pairs)
			{
				var chunks = pair.Split(new[] { ':' }, 2);

				if (chunks.Length != 2)
					continue;

				var headerName = chunks[0].Trim();
				var headerValue = chunks[1].Trim();

				headers.SetHeader(headerName, headerValue);
			}
		}

		/// <summary>
		/// Prepares http web request headers
		/// </summary>
		/// <param name="headers">Header collection</param>
		/// <param name="httpWebRequest">Http web request</param>
		private static void PrepareHeaders(HttpHeadersCollection headers, HttpWebRequest httpWebRequest)
		{
			// Copy all headers expect those that have restrictions
			if (httpWebRequest.Headers == null)
			{
				httpWebRequest.Headers = new WebHeaderCollection();
			}

			foreach (var header in headers)
			{
				try
				{
					if (!RESTRICTED_HEADERS.Contains(header.Key, StringComparer.OrdinalIgnoreCase))
					{
						httpWebRequest.Headers.Add(header.Value.HeaderName, header.Value.Value);
					}
					else
					{
						SetRestrictedHeader(httpWebRequest, header.Value);
					}
				}
				catch (Exception ex)
				{
					Logger.Warn("Cannot add header {0}: {1}", header.Value, ex);
				}
			}
		}

		/// <summary>
		/// Sets Restricted header to http request
		/// </summary>
		/// <param name="httpWebRequest">Http web request</param>
		/// <param name="header">Header</param>
		private static void SetRestrictedHeader(HttpWebRequest httpWebRequest, HttpHeader header)
		{
			switch (header.HeaderName.ToLower())
			{
				case ("accept"): httpWebRequest.Accept = header.Value; break;
				case ("content-length"): httpWebRequest.ContentLength = Int64.Parse(header.Value); break;
				case ("connection"): httpWebRequest.KeepAlive = StringUtils.ContainsIgnoreCase(header.Value, "keep-alive"); break;
				case ("content-type"): httpWebRequest.ContentType = header.Value; break;
				case ("date"):
					{
						DateTime date;
						if (!DateTime.TryParse(header.Value, out date)) break;
						httpWebRequest.Date = date;
						break;
					}
				case ("expect"): httpWebRequest.Expect = header.Value; break;
				case ("host"): httpWebRequest.Host = header.Value; break;
				case ("if-modified-since"):
					{
						DateTime date;
						if (!DateTime.TryParse(header.Value, out date)) break;
						httpWebRequest.IfModifiedSince = date;
						break;
					}

				case ("referer"): httpWebRequest.Referer = header.Value; break;
				case ("user-agent"): httpWebRequest.UserAgent = header.Value; break;
			}
		}

		#endregion Private methods

		#region Restrictions Verification

		/// <summary>
		/// Gets list of userscript grants. If there are no grants - exception is throwing
		/// </summary>
		/// <param name="scriptName">Script name</param>
		private List<string> GetUserscriptGrants(string scriptName)
		{
			var exceptionMessage = string.Format("{0} userscript does not have access to API", scriptName);

			if (m_RegisteredUserscripts == null || m_RegisteredUserscripts.Count == 0)
				throw new AccessViolationException(exceptionMessage);

			var scriptInfo = m_RegisteredUserscripts.FirstOrDefault(u => u.Name == scriptName);

			if (scriptInfo == null || scriptInfo.Grant == null || scriptInfo.Grant.Count == 0)
				throw new AccessViolationException(exceptionMessage);

			return scriptInfo.Grant;
		}

		/// <summary>
		/// Gets connect premissions for userscript. If there are no connect permissions - returns null
		/// </summary>
		/// <param name="scriptName">Script name</param>
		private List<string> ConnectPermissions(string scriptName)
		{
			if (m_RegisteredUserscripts == null || m_RegisteredUserscripts.Count == 0)
				return null;

			var scriptInfo = m_RegisteredUserscripts.FirstOrDefault(u => u.Name == scriptName);

			if (scriptInfo == null)
				return null;

			return scriptInfo.Connect;
		}

		/// <summary>
		/// Verifies function access
		/// </summary>
		/// <param name="functionName">Function name</param>
		/// <param name="scriptName">Script name</param>
		private void VerifyFunctionAccess(string functionName, string scriptName)
		{
			var grants = GetUserscriptGrants(scriptName);

			if (!grants.Contains(functionName))
			{
				throw new AccessViolationException(string.Format("{0} userscript does not have access to {1}", scriptName, functionName));
			}
		}

		/// <summary>
		/// Checks storage access
		/// </summary>
		/// <param name="scriptName">Script name</param>
		/// <param name="key">Key to access</param>
		private void VerifyStorageAccess(string scriptName, string key)
		{
			var grants = GetUserscriptGrants(scriptName);

			var isVerificationPerformed = false;
			foreach (var grant in grants)
			{
				if (grant.StartsWith("property:"))
				{
					isVerificationPerformed = true;
					if (grant.EndsWith("property:" + key))
						return;
				}
			}

			if (isVerificationPerformed)
			{
				throw new AccessViolationException(string.Format("{0} does not have access to {1}", scriptName, key));
			}
		}

		/// <summary>
		/// Verifies connect url access
		/// </summary>
		/// <param name="scriptName">Script name</param>
		/// <param name="url">Url to check</param>
		private void VerifyUrlAccess(string scriptName, string url)
		{
			var domain = UrlUtils.GetHost(url);
			var isVerificationPerformed = false;

			var connect = ConnectPermissions(scriptName);
			if (connect != null && connect.Any())
			{
				isVerificationPerformed = true;
				if (connect.Contains("*"))
				{
					return;
				}

				foreach (var perm in connect)
				{
					if (IsDomainMatch(domain, perm))
					{
						return;
					}
				}
			}

			if (isVerificationPerformed)
			{
				throw new AccessViolationException(string.Format("{0} does not have access to {1}", scriptName, domain));
			}
		}

		/// <summary>
		/// Checks if domain is equal to the permitted domain or is its subdomain
		/// </summary>
		/// <param name="domain">Domain to check</param>
		/// <param name="perm">Permitted domain</param>
		/// <returns>True if domain matches</returns>
		private static bool IsDomainMatch(string domain, string perm)
		{
			if (string.IsNullOrEmpty(domain) || string.IsNullOrEmpty(perm))
				return false;

			if (string.Equals(domain, perm, StringComparison.OrdinalIgnoreCase))
				return true;

			var suffix = perm.StartsWith(".") ? perm : "." + perm;
			return domain.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);
		}

		#endregion
	}
}

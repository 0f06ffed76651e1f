/*
 * Routes browser-extension calls sent to the filter's ajax api path to named command handlers and
 * turns each result into an HttpBlockedResponse. A caller first checks a URL with IsBrowserApiUrl,
 * then passes the request to ExecuteApiCommand, which looks up the "type" parameter in a table
 * filled by the constructor. Rule and password commands go to the injected IBrowserApiService,
 * while gm-* commands go to a UserscriptApi built over a GM storage. Any exception from lookup or
 * handler, including a missing parameter or an unknown command, is logged and answered with an
 * error response.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sollenix.Commons.Lang;
using Sollenix.Filter.Http;
using Sollenix.Filter.Userscripts;
using Sollenix.Http.Protocol;

#endregion

namespace Sollenix.Filter.Assistant
{
    /// <summary>
    /// Browser extensions api
    /// </summary>
    public class BrowserApi
    {
        #region Private fields

        /// <summary>
        /// Compiled, case-insensitive pattern built from a wildcard for the api path;
        /// IsBrowserApiUrl is its only user.
        /// </summary>
        private readonly Regex m_BrowserApiMapping;
        private readonly IBrowserApiService m_BrowserApiService;
        private readonly IUserscriptApi m_UserscriptApi;

        /// <summary>
        /// Maps the "type" value to its handler; keys use the default case-sensitive comparison, so
        /// "Add" does not find "add".
        /// </summary>
        private readonly Dictionary<string, Func<Dictionary<string, string>, HttpRequest, HttpBlockedResponse>> m_ApiCommands = new Dictionary<string, Func<Dictionary<string, string>, HttpRequest, HttpBlockedResponse>>();

        private const string PARAM_TYPE = "type";
        private const string PARAM_RULE = "rule";
        private const string PARAM_URL = "url";
        private const string PARAM_DOMAIN = "domain";
        private const string PARAM_PASSWORD = "password";

        private const string PARAM_SCRIPT_UNIQUE_NAME = "unique_name";
        private const string PARAM_VARIABLE_KEY = "variable_key";
        private const string PARAM_VARIABLE_VALUE = "variable_value";
        private const string PARAM_TIMEOUT = "timeout";
        private const int DEFAULT_TIMEOUT = 30;
        /// <summary>
        /// Token that stands in for each "%" in gm-* parameters; see ReplaceInvalidSymbol.
        /// </summary>
        private const string PEPRCENT_REPLACER = "$sollenix_percent$";

        #endregion

        #region Constructors

        public BrowserApi(IBrowserApiService browserApiService, IGmStorage gmStorage)
        {
            m_BrowserApiMapping = new Regex(StringUtils.WildcardToRegex("/sollenix-ajax-api/api*"), RegexOptions.Compiled | RegexOptions.IgnoreCase);
            m_BrowserApiService = browserApiService;
            // When no storage is given, userscript values go to a DefaultGmStorage.
            m_UserscriptApi = new UserscriptApi(gmStorage ?? new DefaultGmStorage());

            // Dictionary.Add throws on a repeated name, so each command name can be registered
            // only once.
            m_ApiCommands.Add("add", OnAddNewRule);
            m_ApiCommands.Add("notblock", OnTemporaryDontBlock);
            m_ApiCommands.Add("remove", OnRemoveRule);
            m_ApiCommands.Add("sfbr-tmp-exception", OnAddSafebrowsingTmpException);
            m_ApiCommands.Add("check-password", OnCheckParentalControlPassword);

            m_ApiCommands.Add("gm-set-value", OnGmSetValue);
            m_ApiCommands.Add("gm-get-value", OnGmGetValue);
            m_ApiCommands.Add("gm-delete-value", OnGmDeleteValue);
            m_ApiCommands.Add("gm-list-values", OnGmListValues);
            m_ApiCommands.Add("gm-xml-http-request", OnGmXmlHttpRequest);
        }

        #endregion

        /// <summary>
        /// Determines if url specified is browser extension api call
        /// </summary>
        /// <param name="rawUrl">Url to execute command request</param>
        public bool IsBrowserApiUrl(string rawUrl)
        {
            return m_BrowserApiMapping.IsMatch(rawUrl);
        }

        /// <summary>
        /// Executes api command
        /// </summary>
        /// <param name="request">Http request</param>
        /// <returns>Http response to the browser</returns>
        public HttpBlockedResponse ExecuteApiCommand(HttpRequest request)
        {
            // A missing "type" or an unregistered name makes a lookup throw KeyNotFoundException,
            // which the catch turns into an error response like any handler failure.
            try
            {
                var parameters = request.Parameters;
                var commandName = parameters[PARAM_TYPE];
                return m_ApiCommands[commandName](parameters, request);
            }
            catch (Exception ex)
            {
                // Parameters are logged through FormatParameters so the password value is masked
                // in the log.
                Logger.Error("Error while processing API command: {0}; Parameters: {1}", ex, FormatParameters(request.Parameters));
                return HttpBlockedResponse.CreateErrorResponse(ex.Message);
            }
        }

        /// <summary>
        /// Converts request parameters to string
        /// </summary>
        private string FormatParameters(Dictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return string.Empty;
            }

            // Produces "key=value" pairs joined by commas, with the value of "password" shown as
            // "***"; for example {type=check-password, password=x} logs as
            // "type=check-password,password=***".
            return string.Join(",",
                               parameters.Select(
                                   x =>
                                   x.Key.ToString(System.Globalization.CultureInfo.InvariantCulture) + "=" +
                                   (x.Key == PARAM_PASSWORD ? "***" : x.Value.ToString(System.Globalization.CultureInfo.InvariantCulture))).ToArray());
        }

        #region Command handlers

        /// <summary>
        /// Adds new user rule
        /// </summary>
        /// <param name="parameters">Command parameters</param>
        /// <param name="request">Http request</param>
        private HttpBlockedResponse OnAddNewRule(Dictionary<string, string> parameters, HttpRequest request)
        {
            // Starts as true, so a missing or empty rule is answered with success without calling
            // the service.
            var result = true;

            if (parameters.ContainsKey(PARAM_RULE))
            {
                // The rule arrives percent-encoded and is decoded before use.
                var rule = Uri.UnescapeDataString(parameters[PARAM_RULE]);
                if (!String.IsNullOrEmpty(rule))
                {
                    result = m_BrowserApiService.AddNewRule(rule);
                }
            }

            if (!result)
            {
                return HttpBlockedResponse.CreateErrorResponse("Can't add new rule");
            }

            return HttpBlockedResponse.CreateResponse();
        }

        /// <summary>
        /// Removes user rule
        /// </summary>
        /// <param name="parameters">Command parameters</param>
        /// <param name="request">Http request</param>
        /// <returns>Http blocked response</returns>
        private HttpBlockedResponse OnRemoveRule(Dictionary<string, string> parameters, HttpRequest request)
        {
            // As in OnAddNewRule, a missing or empty rule counts as success; only a false from the
            // service yields the error response.
            var result = true;

            if (parameters.ContainsKey(PARAM_RULE))
            {
                var rule = Uri.UnescapeDataString(parameters[PARAM_RULE]);
                if (!String.IsNullOrEmpty(rule))
                {
                    result = m_BrowserApiService.RemoveRule(rule);
                }
            }

            if (!result)
            {
                return HttpBlockedResponse.CreateErrorResponse("Can't remove rule");
            }

            return HttpBlockedResponse.CreateResponse();
        }

        /// <summary>
        /// Adds not blocking rule for the specified filter rule
        /// </summary>
        /// <param name="parameters">Command parameters</param>
        /// <param name="request">Http request</param>
        /// <returns>Http blocked response</returns>
        private HttpBlockedResponse OnTemporaryDontBlock(Dictionary<string, string> parameters, HttpRequest request)
        {
            // Without a rule parameter nothing is done and success is returned.
            if (parameters.ContainsKey(PARAM_RULE))
            {
                var rule = Uri.UnescapeDataString(parameters[PARAM_RULE]);
                int timeout;
                string timeoutValue;
                parameters.TryGetValue(PARAM_TIMEOUT, out timeoutValue);
                // TryParse fails on a missing (null) or non-numeric timeout, which then falls back
                // to DEFAULT_TIMEOUT seconds.
                var result = int.TryParse(timeoutValue, out timeout);

                if (!result)
                    timeout = DEFAULT_TIMEOUT;

                // Converts seconds to milliseconds: "5" becomes 5000, and the default becomes
                // 30000.
                timeout *= 1000;

                if (!String.IsNullOrEmpty(rule))
                {
                    m_BrowserApiService.TemporaryDoNotBlock(rule, timeout);
                }
            }

            return HttpBlockedResponse.CreateResponse(); ;
        }

        private HttpBlockedResponse OnAddSafebrowsingTmpException(Dictionary<string, string> parameters, HttpRequest request)
        {
            // Without a url parameter a plain success response is returned with no cookie.
            if (parameters.ContainsKey(PARAM_URL))
            {
                var url = Uri.UnescapeDataString(parameters[PARAM_URL]);
                // A malformed URL makes the Uri constructor throw, which ExecuteApiCommand reports
                // as an error response.
                var uri = new Uri(url);

                var response = HttpBlockedResponse.CreateResponse();
                response.SetCookie = string.Format("{0}=true; Path=/; domain=.{1};",
                                                    "__sollenix_sb_whitelisted",
                                                    uri.DnsSafeHost);
                return response;
            }

            return HttpBlockedResponse.CreateResponse(); ;
        }

        /// <summary>
        /// Checks Parental Control password
        /// </summary>
        /// <param name="parameters">Command parameters</param>
        /// <param name="request">Http request</param>
        /// <returns>Http blocked response</returns>
        private HttpBlockedResponse OnCheckParentalControlPassword(Dictionary<string, string> parameters, HttpRequest request)
        {
            // Missing password or domain parameters are treated as empty strings rather than
            // failing.
            var password = string.Empty;
            if (parameters.ContainsKey(PARAM_PASSWORD))
            {
                password = Uri.UnescapeDataString(parameters[PARAM_PASSWORD]);
            }

            var domain = string.Empty;
            if (parameters.ContainsKey(PARAM_DOMAIN))
            {
                domain = Uri.UnescapeDataString(parameters[PARAM_DOMAIN]);
            }

            var result = m_BrowserApiService.CheckPassword(password);

            // The body is the bool's text, "True" or "False".
            var response = HttpBlockedResponse.CreateResponse(result.ToString());

            if (result)
            {
                // localhost gets an empty cookie domain, giving "domain=;", while any other host
                // gets a leading dot, so "example.com" becomes ".example.com".
                domain = domain.ToLowerInvariant() == "localhost" ? string.Empty : "." + domain;

                response.SetCookie = string.Format("{0}=true; Path=/; domain={1};",
                                                   "__sollenix_parental_whitelisted",
                                                   domain);
            }

            return response;
        }

        private HttpBlockedResponse OnGmSetValue(Dictionary<string, string> parameters, HttpRequest request)
        {
            // Percent signs are swapped for the token first, so the unescape below finds no escape
            // sequences and the stored key and value keep the token in place of each "%". All
            // three parameters are required; a missing one throws and becomes an error response.
            parameters = ReplaceInvalidSymbol(parameters);
            var scriptUniqueName = Uri.UnescapeDataString(parameters[PARAM_SCRIPT_UNIQUE_NAME]);
            var variableKey = Uri.UnescapeDataString(parameters[PARAM_VARIABLE_KEY]);
            var variableValue = Uri.UnescapeDataString(parameters[PARAM_VARIABLE_VALUE]);

            var result = m_UserscriptApi.GmSetValue(scriptUniqueName, variableKey, variableValue);

            // Success returns an empty body.
            return result ? HttpBlockedResponse.CreateResponse(string.Empty) : HttpBlockedResponse.CreateErrorResponse("Error while saving key to GM_Storage");
        }

        private HttpBlockedResponse OnGmDeleteValue(Dictionary<string, string> parameters, HttpRequest request)
        {
            parameters = ReplaceInvalidSymbol(parameters);
            var scriptUniqueName = Uri.UnescapeDataString(parameters[PARAM_SCRIPT_UNIQUE_NAME]);
            var variableKey = Uri.UnescapeDataString(parameters[PARAM_VARIABLE_KEY]);
            var result = m_UserscriptApi.GmDeleteValue(scriptUniqueName, variableKey);

            return result ? HttpBlockedResponse.CreateResponse(string.Empty) : HttpBlockedResponse.CreateErrorResponse("Error while deleting key from GM_Storage");
        }

        private HttpBlockedResponse OnGmListValues(Dictionary<string, string> parameters, HttpRequest request)
        {
            parameters = ReplaceInvalidSymbol(parameters);
            var scriptUniqueName = Uri.UnescapeDataString(parameters[PARAM_SCRIPT_UNIQUE_NAME]);
            // Each key is wrapped in double quotes and the list joined into a JSON-style array:
            // keys a and b give ["a","b"], and no keys give [].
            var variableKeys = m_UserscriptApi.GmListValues(scriptUniqueName).Select(x => "\"" + x + "\"");
            var response = string.Format("[{0}]", string.Join(",", variableKeys));

            return HttpBlockedResponse.CreateResponse(response);
        }

        /// <summary>
        /// Builds a new dictionary in which every "%" in keys and values becomes PEPRCENT_REPLACER;
        /// for example "a%20b" becomes "a$sollenix_percent$20b". Keys are changed as well, and
        /// lookups by the constant names still work because those names contain no "%".
        /// </summary>
        private Dictionary<string, string> ReplaceInvalidSymbol(Dictionary<string, string> parameters)
        {
            var newParameters = new Dictionary<string, string>();
            foreach(var param in parameters)
            {
                var key = param.Key.Replace("%", PEPRCENT_REPLACER);
                var value = param.Value.Replace("%", PEPRCENT_REPLACER);
                newParameters.Add(key, value);
            }
            return newParameters;
        }

        /// <summary>
        /// Reverses ReplaceInvalidSymbol on one string, turning each token back into "%".
        /// </summary>
        private string ReplaceInvalidSymbolBack(string parameter)
        {
            return parameter.Replace(PEPRCENT_REPLACER, "%");
        }

        private HttpBlockedResponse OnGmGetValue(Dictionary<string, string> parameters, HttpRequest request)
        {
            parameters = ReplaceInvalidSymbol(parameters);
            var scriptUniqueName = Uri.UnescapeDataString(parameters[PARAM_SCRIPT_UNIQUE_NAME]);
            var variableKey = Uri.UnescapeDataString(parameters[PARAM_VARIABLE_KEY]);

            // Stored values still hold the tokens written by OnGmSetValue, so converting them back
            // returns the text with its "%" characters restored.
            var value = ReplaceInvalidSymbolBack(m_UserscriptApi.GmGetValue(scriptUniqueName, variableKey));
            return (value != null) ? HttpBlockedResponse.CreateResponse(value) : HttpBlockedResponse.CreateErrorResponse("Error while getting item from GM_Storage");
        }

        private HttpBlockedResponse OnGmXmlHttpRequest(Dictionary<string, string> parameters, HttpRequest request)
        {
            // All seven parameters must be present; data is passed on as received, while the other
            // six are percent-decoded.
            var url = Uri.UnescapeDataString(parameters["url"]);
            var data = parameters["data"];
            var headers = Uri.UnescapeDataString(parameters["headers"]);
            var method = Uri.UnescapeDataString(parameters["method"]);
            var overrideMimeType = Uri.UnescapeDataString(parameters["overridemimetype"]);
            var user = Uri.UnescapeDataString(parameters["user"]);
            var password = Uri.UnescapeDataString(parameters["password"]);

            // The incoming request is passed along, and the UserscriptApi's response is returned
            // unchanged.
            return m_UserscriptApi.GmXmlHttpRequest(url, data, headers, method, overrideMimeType, user, password, request);
        }

        #endregion
    }
}

using Sollenix.Commons.Cryptography;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Http;
using Sollenix.Filter.Rules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using TinyMessenger;
using Newtonsoft.Json;

namespace Sollenix.Filter.Api
{
    /// <summary>
    /// Front API
    /// 
    /// API over ajax requests (/sollenix-ajax-api/api?type={type}&sn={signature}&...)
    /// add
    /// remove
    /// notblock
    /// change-filtering-state
    /// is-filtered
    /// send-abuse
    /// gm-set-value
    /// gm-delete-value
    /// gm-xml-http-request
    /// sfbr-tmp-exception
    /// check-password
    /// 
    /// API over websocket callbacks
    /// add
    /// remove
    /// notblock
    /// change-filtering-state
    /// is-filtered
    /// send-abuse
    /// ping
    /// gm-set-value
    /// gm-delete-value
    /// </summary>
    public class BrowserApi
    {
        #region Private constants

        //Default timeout for temporary don't block (in seconds)
        private const int DEFAULT_TEMPORARY_DONT_BLOCK_PERIOD = 30;

        #endregion

        #region PARAM_* constants

        /// <summary>
        /// Request param type
        /// </summary>
        public const string PARAM_TYPE = "type";
        /// <summary>
        /// Request param token
        /// </summary>
        private const string PARAM_TOKEN = "token";
        /// <summary>
        /// Request param signature (sn)
        /// </summary>
        private const string PARAM_SIGNATURE = "sn";
        /// <summary>
        /// Request param rule text
        /// </summary>
        private const string PARAM_RULE = "rule";
        /// <summary>
        /// Request param filtering state
        /// </summary>
        private const string PARAM_STATE = "state";
        /// <summary>
        /// Request param url
        /// </summary>
        private const string PARAM_URL = "url";
        /// <summary>
        /// Request param domain
        /// </summary>
        private const string PARAM_DOMAIN = "domain";
        /// <summary>
        /// Request param password
        /// </summary>
        private const string PARAM_PASSWORD = "password";
        /// <summary>
        /// Request param unique_name
        /// </summary>
        private const string PARAM_SCRIPT_UNIQUE_NAME = "unique_name";

        /// <summary>
        /// Request param variable_key
        /// </summary>
        private const string PARAM_VARIABLE_KEY = "variable_key";

        /// <summary>
        /// Request param variable_value
        /// </summary>
        private const string PARAM_VARIABLE_VALUE = "variable_value";

        /// <summary>
        /// Request param timeout
        /// </summary>
        private const string PARAM_TIMEOUT = "timeout";

        /// <summary>
        /// Request param referrer
        /// </summary>
        private const string PARAM_REFERRER = "referrer";

        #endregion

        #region Private fields

        /// <summary>
        /// Random generated left token for hash-protection
        /// </summary>
        public static readonly string LEFT_TOKEN;

        /// <summary>
        /// Random generated right token for hash-protection
        /// </summary>
        public static readonly string RIGHT_TOKEN;

        /// <summary>
        /// Ajax api url mapping regex
        /// </summary>
        private readonly Regex m_AjaxBrowserApiMapping;

        /// <summary>
        /// Web socket api url mapping regex
        /// </summary>
        private readonly Regex m_BrowserApiMapping;

        /// <summary>
        /// Userscript API provider (GM_xml_http_request and so on)
        /// </summary>
        private readonly Userscripts.IUserscriptApi m_UserscriptApi;

        /// <summary>
        /// Array of request parameters that should be presented in the signature
        /// </summary>
        private readonly string[] m_SignParameters = new[] { PARAM_TYPE, PARAM_SCRIPT_UNIQUE_NAME, PARAM_VARIABLE_KEY, PARAM_VARIABLE_VALUE, "url" };

        /// <summary>
        /// Array of authorized tokens
        /// (JS API tokens)
        /// </summary>
        private readonly Dictionary<string, string> m_AuthorizedApiTokens;

        /// <summary>
        /// Api methods for using by jsHelper
        /// </summary>
        private readonly Dictionary<string, Func<IDictionary<string, string>, FilteringContext, HttpBlockedResponse>> m_AjaxApiCommands = new Dictionary<string, Func<IDictionary<string, string>, FilteringContext, HttpBlockedResponse>>();

        /// <summary>
        /// Api methods for using by Api object
        /// </summary>
        private readonly Dictionary<string, Func<BrowserApiMessage, FilteringContext, BrowserApiMessage>> m_ApiCommands = new Dictionary<string, Func<BrowserApiMessage, FilteringContext, BrowserApiMessage>>();

        /// <summary>
        /// Parental control filter
        /// </summary>
        private readonly ParentalControlFilter m_ParentalControlFilter;

        /// <summary>
        /// Gets the filter, that contains GENERAL and SPECIAL rules. Used in temp. white-list
        /// </summary>
        private readonly RequestFilter m_RequestFilter;

        #endregion

        /// <summary>
        /// Static constructor
        /// </summary>
        static BrowserApi()
        {
            //We need to initialize tokens here
            var random = new Random();

            LEFT_TOKEN = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            LEFT_TOKEN = LEFT_TOKEN.Substring(0, random.Next(5, 60));

            RIGHT_TOKEN = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            RIGHT_TOKEN = RIGHT_TOKEN.Substring(0, random.Next(5, 60));
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public BrowserApi(RequestFilter requestFilter, ParentalControlFilter parentalControlFilter, Userscripts.IUserscriptApi userscriptApi, Dictionary<string, string> authorizedApiTokens)
        {
            m_RequestFilter = requestFilter;
            m_ParentalControlFilter = parentalControlFilter;

            //In case of ********* errors in the .net - we must compile regexes with the RegexOptions.Compiled parameter
            m_AjaxBrowserApiMapping = new Regex(StringUtils.WildcardToRegex("/sollenix-ajax-api/api*"), RegexOptions.IgnoreCase | RegexOptions.Compiled);
            m_BrowserApiMapping = new Regex(StringUtils.WildcardToRegex("/sollenix-ws-api/api*"), RegexOptions.IgnoreCase | RegexOptions.Compiled);
            m_UserscriptApi = userscriptApi;
            m_AuthorizedApiTokens = authorizedApiTokens;
            m_ApiCommands.Add("add", OnAddNewRule);
            m_ApiCommands.Add("remove", OnRemoveRule);
            m_ApiCommands.Add("notblock", OnTemporaryDontBlock);
            m_ApiCommands.Add("gm-set-value", OnGmSetValue);
            m_ApiCommands.Add("gm-delete-value", OnGmDeleteValue);
            m_ApiCommands.Add("change-filtering-state", OnChangeFilteringState);
            m_ApiCommands.Add("is-filtered", OnIsFiltered);
            m_ApiCommands.Add("send-abuse", OnSendWebsiteReport);
            m_ApiCommands.Add("ping", OnPing);

            m_AjaxApiCommands.Add("add", OnAddNewRule);
            m_AjaxApiCommands.Add("remove", OnRemoveRule);
            m_AjaxApiCommands.Add("notblock", OnTemporaryDontBlock);
            m_AjaxApiCommands.Add("gm-set-value", OnGmSetValue);
            m_AjaxApiCommands.Add("gm-delete-value", OnGmDeleteValue);
            m_AjaxApiCommands.Add("change-filtering-state", OnChangeFilteringState);
            m_AjaxApiCommands.Add("is-filtered", OnIsFiltered);
            m_AjaxApiCommands.Add("send-abuse", OnSendWebsiteReport);
            m_AjaxApiCommands.Add("gm-xml-http-request", OnGmXmlHttpRequest);
            m_AjaxApiCommands.Add("sfbr-tmp-exception", OnAddSafebrowsingTmpException);
            m_AjaxApiCommands.Add("check-password", OnCheckParentalControlPassword);
        }

        /// <summary>
        /// Checks if url is Browser Api request or not
        /// </summary>
        /// <param name="rawUrl">Raw URL</param>
        /// <returns>true - BrowserApi request</returns>
        public bool IsBrowserApiUrl(string rawUrl)
        {
            return m_BrowserApiMapping.IsMatch(rawUrl);
        }

        /// <summary>
        /// Checks if url is Ajax Api request or not
        /// </summary>
        /// <param name="rawUrl">Raw URL</param>
        /// <returns>true - BrowserApi request</returns>
        public bool IsAjaxApiUrl(string rawUrl)
        {
            return m_AjaxBrowserApiMapping.IsMatch(rawUrl);
        }

        /// <summary>
        /// Executes browser api command
        /// </summary>
        /// <param name="commandJson">api message</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Response json message</returns>
        public string ExecuteApiCommand(string commandJson, FilteringContext filteringContext)
        {
            try
            {
                if (String.IsNullOrEmpty(commandJson))
                {
                    Logger.Verbose("Invalid message: commandJson is null or empty, request {0}", filteringContext.RequestUrl);
                    var result = BrowserApiHelper.CreateErrorMessage(new BrowserApiMessage(), "Invalid message");
                    return JsonConvert.SerializeObject(result);
                }

                var apiMessage = JsonConvert.DeserializeObject<BrowserApiMessage>(commandJson);
                if (apiMessage.Payload == null || !apiMessage.Payload.ContainsKey(PARAM_TYPE) ||
                    !apiMessage.Payload.ContainsKey(PARAM_TOKEN))
                {
                    Logger.Verbose("Wrong request: 'type' is not specified, request {0}", filteringContext.RequestUrl);
                    var result = BrowserApiHelper.CreateErrorMessage(apiMessage, "Invalid message");
                    return JsonConvert.SerializeObject(result);
                }

                var token = apiMessage.Payload[PARAM_TOKEN];
                if (String.IsNullOrEmpty(token) || !m_AuthorizedApiTokens.ContainsValue(token))
                {
                    Logger.Verbose("Wrong request: request is not authorized, request {0}", filteringContext.RequestUrl);
                    var result = BrowserApiHelper.CreateErrorMessage(apiMessage, "Unauthorized token");
                    return JsonConvert.SerializeObject(result);
                }

                //Detecting command type
                string commandType = apiMessage.Payload[PARAM_TYPE];
                BrowserApiMessage resultMessage = m_ApiCommands[commandType].Invoke(apiMessage, filteringContext);
                if (resultMessage == null)
                {
                    resultMessage = BrowserApiHelper.CreateMessage(apiMessage, null);
                }

                return JsonConvert.SerializeObject(resultMessage);
            }
            catch (Exception ex)
            {
                Logger.Error("Error while executing API command: {0}.", ex);
                var result = BrowserApiHelper.CreateErrorMessage(new BrowserApiMessage(), "Internal server error");
                return JsonConvert.SerializeObject(result);
            }
        }

        /// <summary>
        /// Executes api command and returns response
        /// </summary>
        /// <param name="filteringContext">Filtering context (http request)</param>
        /// <returns>Http response</returns>
        public HttpBlockedResponse ExecuteAjaxApiCommand(FilteringContext filteringContext)
        {
            //GET parameters
            IDictionary<string, string> parameters = filteringContext.Request.Parameters;
            if (parameters == null)
            {
                Logger.Verbose("Wrong request: parameters is null, request {0}", filteringContext.RequestUrl);
                return BrowserApiHelper.CreateErrorResponse(new Dictionary<string, string>(), "Wrong request");
            }

            try
            {
                if(!parameters.ContainsKey(PARAM_TYPE))
                {
                    Logger.Verbose("Wrong request: 'type' is not specified, request {0}", filteringContext.RequestUrl);
                    return BrowserApiHelper.CreateErrorResponse(parameters, "Wrong request");
                }
                //Detecting command type
                string commandType = parameters[PARAM_TYPE];
                
                //Checking signature
                var signature = parameters.ContainsKey(PARAM_SIGNATURE) ? parameters[PARAM_SIGNATURE] : string.Empty;
                if (!IsAuthorizedRequest(signature, filteringContext))
                {
                    Logger.Verbose("Access Denied: request is not authorized, request {0}", filteringContext.RequestUrl);
                    return BrowserApiHelper.CreateErrorResponse(parameters, "Access Denied");
                }

                return m_AjaxApiCommands[commandType].Invoke(parameters, filteringContext);
            }
            catch (AccessViolationException)
            {
                return BrowserApiHelper.CreateErrorResponse(parameters, "Access Denied");
            }
            catch (Exception ex)
            {
                Logger.Error("Error while processing API command: {0}; Parameters: {1}", ex, FormatParameters(parameters));

                return BrowserApiHelper.CreateErrorResponse(parameters, ex.Message);
            }
        }

        /// <summary>
        /// Just checks javascript signature
        /// </summary>
        private bool IsAuthorizedRequest(string signature, FilteringContext context)
        {
            //Check that request provided from old IE, that doesn't support js with base64 binary data
            if (context.UserAgent != null && context.UserAgent.BrowserVersion != null &&
                context.UserAgent.Browser == Browser.INTERNET_EXPLORER &&
                context.UserAgent.BrowserVersion.Major < 10)
            {
                return false;
            }

            var calculatedSignature = CalculateSignature(context.Request.Parameters);
            if (calculatedSignature.Equals(signature, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            //One more chance - check referrer
            var referrerHost = UrlUtils.GetHost(context.Referrer);
            if (InjectionSettings.IsInjectionDomain(referrerHost))
            {
                // If injection
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calculates signature of the specified payload
        /// </summary>
        private string CalculateSignature(IDictionary<string, string> payload)
        {
            var builder = new StringBuilder(LEFT_TOKEN);

            //adding all parameters which should be presented in the signature
            var realPayload = payload;
            foreach (var param in m_SignParameters)
            {
                if (realPayload.ContainsKey(param))
                {
                    builder.Append(realPayload[param]);
                }
            }

            builder.Append(RIGHT_TOKEN);
            var str = builder.ToString();

            //protecting binary chars by replacing them to spaces
            //because js-tests use base64-encoded string, but IE < 10 doesn't support atob - so all binary chars are ignored
            var sha256Str = Regex.Replace(str, @"[^\u0020-\u007E]", " ");

            return Sha256Utils.ComputeHashString(Encoding.UTF8.GetBytes(sha256Str));
        }

        /// <summary>
        /// Formats parameters
        /// </summary>
        private string FormatParameters(IDictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return string.Empty;
            }

            return string.Join(",", parameters.Select(x => x.Key.ToString(System.Globalization.CultureInfo.InvariantCulture) + "=" + (x.Key == PARAM_PASSWORD ? "***" : x.Value.ToString(System.Globalization.CultureInfo.InvariantCulture))).ToArray());
        }

        /// <summary>
        /// Adds custom user rule to the apply list
        /// </summary>
        /// <param name="apiMessage">Request api message</param>
        /// <param name="filteringContext"> Filtering context</param>
        /// <returns>API answer message</returns>
        private BrowserApiMessage OnAddNewRule(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            string ruleText;
            apiMessage.Payload.TryGetValue(PARAM_RULE, out ruleText);

            var error = AddRule(ruleText);
            if (error != null)
            {
                return BrowserApiHelper.CreateErrorMessage(apiMessage, error);
            }
            return BrowserApiHelper.CreateMessage(apiMessage, null);
        }

        /// <summary>
        /// Marks rule as deleted
        /// </summary>
        /// <param name="apiMessage">Request message</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>API answer message</returns>
        private BrowserApiMessage OnRemoveRule(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            string ruleText;
            apiMessage.Payload.TryGetValue(PARAM_RULE, out ruleText);

            var error = RemoveRule(ruleText);
            if (error != null)
            {
                return BrowserApiHelper.CreateErrorMessage(apiMessage, error);
            }
            return BrowserApiHelper.CreateMessage(apiMessage, null);
        }

        /// <summary>
        /// Temporarily disables rule action
        /// </summary>
        /// <param name="apiMessage">Request message</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>API answer message</returns>
        private BrowserApiMessage OnTemporaryDontBlock(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            string ruleText;
            apiMessage.Payload.TryGetValue(PARAM_RULE, out ruleText);
            string timeout;
            apiMessage.Payload.TryGetValue(PARAM_TIMEOUT, out timeout);

            var error = AddTemporaryRule(ruleText, timeout);
            if (error != null)
            {
                return BrowserApiHelper.CreateErrorMessage(apiMessage, error);
            }
            return BrowserApiHelper.CreateMessage(apiMessage, null);
        }

        /// <summary>
        /// GM_set_value API
        /// </summary>
        private BrowserApiMessage OnGmSetValue(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            var payload = apiMessage.Payload;
            var uniqueName = UrlUtils.UrlDecode(payload[PARAM_SCRIPT_UNIQUE_NAME]);
            var variableKey = UrlUtils.UrlDecode(payload[PARAM_VARIABLE_KEY]);
            var variableValue = UrlUtils.UrlDecode(payload[PARAM_VARIABLE_VALUE]);

            bool result = m_UserscriptApi.GmSetValue(uniqueName, variableKey, variableValue);
            if (result)
            {
                return BrowserApiHelper.CreateMessage(apiMessage, null);
            }
            return BrowserApiHelper.CreateErrorMessage(apiMessage, "Error while saving key to the GM_Storage");
        }

        /// <summary>
        /// GM_delete_value API
        /// </summary>
        private BrowserApiMessage OnGmDeleteValue(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            var payload = apiMessage.Payload;
            var uniqueName = UrlUtils.UrlDecode(payload[PARAM_SCRIPT_UNIQUE_NAME]);
            var variableKey = UrlUtils.UrlDecode(payload[PARAM_VARIABLE_KEY]);

            bool result = m_UserscriptApi.GmDeleteValue(uniqueName, variableKey);
            if (result)
            {
                return BrowserApiHelper.CreateMessage(apiMessage, null);
            }
            return BrowserApiHelper.CreateErrorMessage(apiMessage, "Error while deleting key from the GM_Storage");
        }

        /// <summary>
        /// Changes filtering state for the domain
        /// </summary>
        /// <param name="apiMessage">Request message</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>API answer message</returns>
        private BrowserApiMessage OnChangeFilteringState(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            string domain;
            apiMessage.Payload.TryGetValue(PARAM_DOMAIN, out domain);
            string state;
            apiMessage.Payload.TryGetValue(PARAM_STATE, out state);

            var error = ChangeFilteringState(domain, state);
            if (error != null)
            {
                return BrowserApiHelper.CreateErrorMessage(apiMessage, error);
            }
            return BrowserApiHelper.CreateMessage(apiMessage, null);
        }

        /// <summary>
        /// Checks if url is filtered or not
        /// </summary>
        /// <param name="apiMessage">Request message</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>API answer message</returns>
        private BrowserApiMessage OnIsFiltered(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            string url;
            apiMessage.Payload.TryGetValue(PARAM_URL, out url);

            string value = IsFiltered(url);
            return BrowserApiHelper.CreateMessage(apiMessage, value);
        }

        /// <summary>
        /// Ping (for web socket api)
        /// </summary>
        /// <param name="apiMessage">Incoming message</param>
        /// <param name="filteringContext">Filtering context</param>
        private BrowserApiMessage OnPing(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            BrowserApiMessage result = BrowserApiHelper.CreateMessage(apiMessage, null);
            result.Payload[PARAM_TYPE] = "pong";
            return result;
        }

        /// <summary>
        /// Sent website report api method
        /// </summary>
        /// <param name="apiMessage">Request message</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns></returns>
        private BrowserApiMessage OnSendWebsiteReport(BrowserApiMessage apiMessage, FilteringContext filteringContext)
        {
            string url;
            apiMessage.Payload.TryGetValue(PARAM_URL, out url);
            string referrer;
            apiMessage.Payload.TryGetValue(PARAM_REFERRER, out referrer);

            SendWebsiteReport(url, referrer, filteringContext);

            return BrowserApiHelper.CreateMessage(apiMessage, null);
        }

        /// <summary>
        /// Adds custom user rule to the apply list
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Api response</returns>
        private HttpBlockedResponse OnAddNewRule(IDictionary<string, string> parameters,
            FilteringContext filteringContext)
        {
            if (!parameters.ContainsKey(PARAM_RULE))
            {
                return BrowserApiHelper.CreateErrorResponse(parameters, "Cannot add specified rule");
            }

            var error = AddRule(parameters[PARAM_RULE]);
            if (error != null)
            {
                return BrowserApiHelper.CreateErrorResponse(parameters, error);
            }
            return BrowserApiHelper.CreateResponse(parameters, null);
        }

        /// <summary>
        /// Checks if url is filtered or not
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Api response</returns>
        private HttpBlockedResponse OnIsFiltered(IDictionary<string, string> parameters,
            FilteringContext filteringContext)
        {
            if (!parameters.ContainsKey(PARAM_URL))
            {
                return
                    BrowserApiHelper.CreateErrorResponse(parameters,
                        "Cannot check if site is filtered or not - params don't contain \"url\" parameter");
            }

            string value = IsFiltered(parameters[PARAM_URL]);
            return BrowserApiHelper.CreateResponse(parameters, value);
        }

        /// <summary>
        /// Changes filtering state for the domain
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Api response</returns>
        private HttpBlockedResponse OnChangeFilteringState(IDictionary<string, string> parameters,
            FilteringContext filteringContext)
        {
            if (!parameters.ContainsKey(PARAM_STATE))
            {
                return
                    BrowserApiHelper.CreateErrorResponse(parameters,
                        "Cannot change rule filtering state - params don't contain \"state\" parameter");
            }
            if (!parameters.ContainsKey(PARAM_DOMAIN))
            {
                return
                    BrowserApiHelper.CreateErrorResponse(parameters,
                        "Cannot change rule filtering state - params don't contain \"domain\" parameter ");
            }

            var error = ChangeFilteringState(parameters[PARAM_DOMAIN], parameters[PARAM_STATE]);
            if (error != null)
            {
                return BrowserApiHelper.CreateErrorResponse(parameters, error);
            }
            return BrowserApiHelper.CreateResponse(parameters, null);
        }

        /// <summary>
        /// Marks rule as deleted
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Api response</returns>
        private HttpBlockedResponse OnRemoveRule(IDictionary<string, string> parameters,
            FilteringContext filteringContext)
        {
            if (!parameters.ContainsKey(PARAM_RULE))
            {
                return BrowserApiHelper.CreateErrorResponse(parameters, "Cannot remove specified rule");
            }
            var error = RemoveRule(parameters[PARAM_RULE]);
            if (error != null)
            {
                return BrowserApiHelper.CreateErrorResponse(parameters, error);
            }
            return BrowserApiHelper.CreateResponse(parameters, null);
        }

        /// <summary>
        /// Sent website report api method
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns></returns>
        private HttpBlockedResponse OnSendWebsiteReport(IDictionary<string, string> parameters,
            FilteringContext filteringContext)
        {
            SendWebsiteReport(parameters[PARAM_URL], parameters[PARAM_REFERRER], filteringContext);
            return BrowserApiHelper.CreateResponse(parameters, null);
        }

        /// <summary>
        /// Temporarily disable filtering
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Api response</returns>
        private HttpBlockedResponse OnTemporaryDontBlock(IDictionary<string, string> parameters,
            FilteringContext filteringContext)
        {
            if (!parameters.ContainsKey(PARAM_RULE))
            {
                //Just returning nothing
                return BrowserApiHelper.CreateResponse(parameters, null);
            }

            var ruleText = UrlUtils.UrlDecode(parameters[PARAM_RULE]);
            var timeout = UrlUtils.UrlDecode(parameters[PARAM_TIMEOUT]);

            var error = AddTemporaryRule(ruleText, timeout);
            if (error != null)
            {
                return BrowserApiHelper.CreateErrorResponse(parameters, error);
            }
            return BrowserApiHelper.CreateResponse(parameters, null);
        }

        /// <summary>
        /// Add safebrowsing exception for site
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Api response</returns>
        private HttpBlockedResponse OnAddSafebrowsingTmpException(IDictionary<string, string> parameters,
            FilteringContext filteringContext)
        {
            if (!parameters.ContainsKey(PARAM_URL))
            {
                return HttpBlockedResponse.CreateResponse(null, true);
            }
            var url = UrlUtils.UrlDecode(parameters[PARAM_URL]);
            var uri = new Uri(url);

            var response = HttpBlockedResponse.CreateResponse(null, true);

            WhitelistCookieManager.SetSessionCookie(uri.DnsSafeHost, response, WhitelistCookieManager.CookieType.BrowsingSecurity);

            return response;
        }

        /// <summary>
        /// Check parental control password
        /// </summary>
        private HttpBlockedResponse OnCheckParentalControlPassword(IDictionary<string, string> parameters, FilteringContext filteringContext)
        {
            var password = string.Empty;
            if (parameters.ContainsKey(PARAM_PASSWORD))
            {
                password = UrlUtils.UrlDecode(parameters[PARAM_PASSWORD]);
            }
            var url = string.Empty;
            if (parameters.ContainsKey(PARAM_DOMAIN))
            {
                url = UrlUtils.UrlDecode(parameters[PARAM_DOMAIN]);
            }

            //Сheck availability of parental control
            if (m_ParentalControlFilter == null)
            {
                return HttpBlockedResponse.CreateErrorResponse("Parental control is disabled");
            }

            return m_ParentalControlFilter.CheckPassword(url, password);
        }

        /// <summary>
        /// Sets value to the GM_Storage (userscripts API)
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Api response</returns>
        private HttpBlockedResponse OnGmSetValue(IDictionary<string, string> parameters, FilteringContext filteringContext)
        {
            var uniqueName = UrlUtils.UrlDecode(parameters[PARAM_SCRIPT_UNIQUE_NAME]);
            var variableKey = UrlUtils.UrlDecode(parameters[PARAM_VARIABLE_KEY]);
            var variableValue = UrlUtils.UrlDecode(parameters[PARAM_VARIABLE_VALUE]);

            bool result = m_UserscriptApi.GmSetValue(uniqueName, variableKey, variableValue);
            if (result)
            {
                return BrowserApiHelper.CreateResponse(parameters, null);
            }
            return BrowserApiHelper.CreateErrorResponse(parameters, "Error while saving key to the GM_Storage");
        }

        /// <summary>
        /// Deletes value from the GM_Storage (userscripts API)
        /// </summary>
        /// <param name="parameters">Parameters</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Api response</returns>
        private HttpBlockedResponse OnGmDeleteValue(IDictionary<string, string> parameters, FilteringContext filteringContext)
        {
            var uniqueName = UrlUtils.UrlDecode(parameters[PARAM_SCRIPT_UNIQUE_NAME]);
            var variableKey = UrlUtils.UrlDecode(parameters[PARAM_VARIABLE_KEY]);

            m_UserscriptApi.GmDeleteValue(uniqueName, variableKey);

            bool result = m_UserscriptApi.GmDeleteValue(uniqueName, variableKey);
            if (result)
            {
                return BrowserApiHelper.CreateResponse(parameters, null);
            }
            return BrowserApiHelper.CreateErrorResponse(parameters, "Error while deleting key from the GM_Storage");
        }

        /// <summary>
        /// GM_xml_http_request API
        /// </summary>
        private HttpBlockedResponse OnGmXmlHttpRequest(IDictionary<string, string> parameters, FilteringContext filteringContext)
        {
            var uniqueName = UrlUtils.UrlDecode(parameters[PARAM_SCRIPT_UNIQUE_NAME]);
            var url = UrlUtils.UrlDecode(parameters["url"]);
            var data = parameters["data"]; //should be encoded!
            var headers = UrlUtils.UrlDecode(parameters["headers"]);
            var method = UrlUtils.UrlDecode(parameters["method"]);
            var overrideMimeType = UrlUtils.UrlDecode(parameters["overridemimetype"]);
            var user = UrlUtils.UrlDecode(parameters["user"]);
            var password = UrlUtils.UrlDecode(parameters["password"]);

            var response = m_UserscriptApi.GmXmlHttpRequest(uniqueName, url, data, headers, method, overrideMimeType, user, password, filteringContext.Request);

            return response;
        }

        /// <summary>
        /// Adds new rule
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <returns>String error</returns>
        private string AddRule(string ruleText)
        {
            if (string.IsNullOrEmpty(ruleText))
            {
                return "Cannot add specified rule";
            }
            var ruleTextDecoded = UrlUtils.UrlDecode(ruleText);
            if (!IsValidRule(ruleTextDecoded))
            {
                return "Cannot add specified rule";
            }
            var message = new BrowserApiFilterRuleChangedMessage(this, ruleTextDecoded, null);
            FilteringServiceLocator.IoC.Resolve<ITinyMessengerHub>().PublishAsync(message);

            return null;
        }

        /// <summary>
        /// Removes rule
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <returns>String error</returns>
        private string RemoveRule(string ruleText)
        {
            if (string.IsNullOrEmpty(ruleText))
            {
                return "Cannot remove specified rule";
            }
            var ruleTextDecoded = UrlUtils.UrlDecode(ruleText);
            if (string.IsNullOrEmpty(ruleTextDecoded))
            {
                return "Cannot remove specified rule";
            }

            var message = new BrowserApiFilterRuleChangedMessage(this, null, ruleTextDecoded);
            FilteringServiceLocator.IoC.Resolve<ITinyMessengerHub>().PublishAsync(message);

            return null;
        }

        /// <summary>
        /// Adds temporary rule
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <param name="timeout">Time in which rule should work</param>
        /// <returns>String error</returns>
        private string AddTemporaryRule(string ruleText, string timeout)
        {
            if (m_RequestFilter == null)
            {
                return "Cannot add specified rule";
            }
            var ruleTextDecoded = UrlUtils.UrlDecode(ruleText);
            if (string.IsNullOrEmpty(ruleText))
            {
                return "Cannot add specified rule";
            }
            if (!IsValidRule(ruleTextDecoded))
            {
                return "Cannot add specified rule";
            }
            var period = NumberUtils.ToInt(timeout, DEFAULT_TEMPORARY_DONT_BLOCK_PERIOD) * 1000;

            //Use request filter here instead of event "DispatcherRulesEvent"
            //Because we want to catch event in the FilteringHandler.beginProcessRequest first!
            m_RequestFilter.AddRule(ruleTextDecoded, 0);
            ThreadPool.QueueUserWorkItem(x =>
            {
                Thread.Sleep(period);
                m_RequestFilter.RemoveRule(ruleTextDecoded);
            });

            return null;
        }

        /// <summary>
        /// Changes filtering state for website
        /// </summary>
        /// <param name="domain">Domain</param>
        /// <param name="filteringStateStr">Filtering state (string)</param>
        /// <returns>String error</returns>
        private string ChangeFilteringState(string domain, string filteringStateStr)
        {
            if (string.IsNullOrEmpty(domain) || string.IsNullOrEmpty(filteringStateStr))
            {
                return "Cannot change filtering state.";
            }

            var ruleText = string.Format("@@||{0}^$important,document,~extension", domain);

            bool filteringState = bool.Parse(filteringStateStr);

            // Adding new rule
            BrowserApiFilterRuleChangedMessage message = filteringState
                ? new BrowserApiFilterRuleChangedMessage(this, null, ruleText)
                : new BrowserApiFilterRuleChangedMessage(this, ruleText, null);
            FilteringServiceLocator.IoC.Resolve<ITinyMessengerHub>().PublishAsync(message);

            return null;
        }

        /// <summary>
        /// Checks if url is filtered or not
        /// </summary>
        /// <param name="url">Url to check</param>
        /// <returns>true - url is filtered</returns>
        private string IsFiltered(string url)
        {
            url = UrlUtils.UrlDecode(url);
            var filterRule = m_RequestFilter.FindRuleInWhitelist(url);
            if (filterRule == null)
            {
                return "{\"result\":true}";
            }
            //result should be false only if all rules are disabled
            if (filterRule.JsInject && filterRule.Elemhide && filterRule.Content && filterRule.UrlBlock)
            {
                return "{\"result\":false}";
            }
            return "{\"result\":true}";
        }

        /// <summary>
        /// Sends website report
        /// </summary>
        /// <param name="url">Page url</param>
        /// <param name="referrer">Referrer</param>
        /// <param name="filteringContext">Filtering content</param>
        private void SendWebsiteReport(string url, string referrer, FilteringContext filteringContext)
        {
            var message = new BrowserApiSendWebsiteReport(this)
            {
                PageUrl = url,
                Referrer = referrer,
                UserAgent = filteringContext.UserAgent.Value,
            };

            FilteringServiceLocator.IoC.Resolve<ITinyMessengerHub>().PublishAsync(message);
        }

        /// <summary>
        /// Validates rule
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <returns></returns>
        private bool IsValidRule(string ruleText)
        {
            if (String.IsNullOrEmpty(ruleText))
            {
                return false;
            }

            var createdRule = FilterRule.CreateRule(ruleText, 0);

            var cssSelectorRule = createdRule as CssFilterRule;
            if (cssSelectorRule != null)
            {
                //Don't allow any css injections, except stylesheet injections
                return !cssSelectorRule.IsStyleInjectRule &&
                       !StringUtils.Contains(ruleText, "<") &&
                       !StringUtils.Contains(ruleText, "{");
            }

            var urlRule = createdRule as UrlFilterRule;
            return urlRule != null && urlRule.Replace == null;
        }
    }
}

/*
 * Serves JavaScript for requests to the injection domain: FindInjectionContent checks the host,
 * parses the query string and chooses the content script or the userscripts bundle by path, then
 * wraps the text in a 200 response with a UTF-8 JavaScript content type. The content script is a
 * resource template with its configuration placeholder replaced by camel-cased JSON from the
 * request filter. The request filter's userscript manager builds the userscripts bundle from the
 * requested names, the token given at construction and the WebSocket API domain. Any other request
 * yields null.
 */
namespace Sollenix.Filter
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using Sollenix.Commons.Utils;
    using Sollenix.Filter.Http;
    using Sollenix.Filter.Rules;
    using Sollenix.Filter.Userscripts;
    using Resources = Sollenix.Filter.Properties.Resources;

    /// <summary>
    /// Answers the requests for the scripts that filtered pages link to on the injection domain:
    /// the content script (RequestFilter.BuildInjectionUrls) and the userscripts
    /// (UserscriptManager.BuildInjectionUrl).
    /// </summary>
    public class InjectionManager : IInjectionManager
    {
        private const string CONTENT_SCRIPT_PATH = Constants.INJECTIONS_BASE_URL + "content-script.js";
        private const string USERSCRIPTS_PATH = Constants.INJECTIONS_BASE_URL + "userscripts.js";
        private const string JAVASCRIPT_CONTENT_TYPE = "application/javascript; charset=utf-8";

        private readonly RequestFilter m_RequestFilter;
        private readonly IGmStorage m_GmStorage;
        private readonly string m_UserscriptsApiToken;

        public InjectionManager(RequestFilter requestFilter, IGmStorage gmStorage, string userscriptsApiToken)
        {
            m_RequestFilter = requestFilter;
            m_GmStorage = gmStorage;
            m_UserscriptsApiToken = userscriptsApiToken;
        }

        /// <summary>
        /// Domain of the userscripts WebSocket API, null when WebSocket is not supported.
        /// </summary>
        public string WebSocketApiDomain { get; set; }

        /// <summary>
        /// The script for an injection request, or null when the request is not one.
        /// </summary>
        public HttpBlockedResponse FindInjectionContent(FilteringContext filteringContext)
        {
            var uri = filteringContext.RequestUri;
            // With no request filter, no URI or a host outside the injection domain, the request
            // is not an injection request, so null is returned.
            if (m_RequestFilter == null || uri == null || !InjectionSettings.IsInjectionDomain(uri.Host))
                return null;

            var query = ParseQuery(uri.Query);
            string script;
            if (string.Equals(uri.AbsolutePath, CONTENT_SCRIPT_PATH, StringComparison.OrdinalIgnoreCase))
                script = BuildContentScript(filteringContext, query);
            else if (string.Equals(uri.AbsolutePath, USERSCRIPTS_PATH, StringComparison.OrdinalIgnoreCase))
                script = m_RequestFilter.UserscriptManager.BuildInjectionContent(m_GmStorage, GetValues(query, "name"),
                    m_UserscriptsApiToken, WebSocketApiDomain, InjectionSettings.InjectionDomainName);
            else
                return null;

            Logger.Verbose("TCP id={0} Injection content served for {1}", filteringContext.Id, uri.AbsolutePath);
            // A null script is sent as an empty body, so the answer is still a 200 JavaScript
            // response.
            return new HttpBlockedResponse(200, "OK", JAVASCRIPT_CONTENT_TYPE, Encoding.UTF8.GetBytes(script ?? string.Empty));
        }

        /// <summary>
        /// The content script is the Resources.content_script template filled with the page's
        /// configuration; without the template it yields nothing.
        /// </summary>
        private string BuildContentScript(FilteringContext filteringContext, Dictionary<string, List<string>> query)
        {
            var template = Resources.content_script;
            if (template == null)
                return string.Empty;

            int mask, limit;
            // TryParse leaves mask at 0 when the value is missing or not a number, e.g. mask=abc
            // gives 0; limit falls back to -1 in the same case.
            int.TryParse(GetValue(query, "mask"), out mask);
            if (!int.TryParse(GetValue(query, "limit"), out limit))
                limit = -1;

            var configuration = m_RequestFilter.GetContentScriptConfiguration(filteringContext,
                GetValue(query, "domain"), limit, (ContentScriptParameter)mask);
            var json = JsonConvert.SerializeObject(configuration,
                new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });
            return template.Replace("${configuration}", json);
        }

        private static Dictionary<string, List<string>> ParseQuery(string query)
        {
            var result = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            // Uri.Query starts with '?' when there is a query and is empty otherwise, so an empty
            // query gives an empty dictionary; empty pieces from "&&" are dropped.
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each pair is split at the first '=' only, so a=b=c yields key a and value b=c; a
                // pair without '=' gets an empty value, and only the value is unescaped.
                var parts = pair.Split(new[] { '=' }, 2);
                var value = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;
                List<string> values;
                // Repeated keys collect their values in order, e.g. ?name=x&name=y gives name with
                // [x, y], which is how several userscript names are passed on.
                if (!result.TryGetValue(parts[0], out values))
                    result[parts[0]] = values = new List<string>();
                values.Add(value);
            }

            return result;
        }

        private static List<string> GetValues(Dictionary<string, List<string>> query, string name)
        {
            List<string> values;
            return query.TryGetValue(name, out values) ? values : new List<string>();
        }

        private static string GetValue(Dictionary<string, List<string>> query, string name)
        {
            var values = GetValues(query, name);
            // Only the first value of a repeated key counts; an absent key gives null, so limit
            // then becomes -1.
            return values.Count > 0 ? values[0] : null;
        }
    }
}

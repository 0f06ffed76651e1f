/*
 * Holds rules that force safe search on search engines, each with a URL regex, a host substring,
 * an optional query key and value, and optional headers. DefaultEngines exposes the built-in
 * table. ForceSafeQuery applies one rule to a request's FilteringContext: it leaves POST requests
 * alone, appends key=value to the request URI and stores the path and query in RawUri, then sets
 * each of the rule's headers. It does not check Pattern or HostPattern; the caller chooses the
 * rule.
 */
using System.Collections.Generic;
using Sollenix.Commons.Network;
using Sollenix.Filter.Http;
namespace Sollenix.Filter.ParentalControl
{
    public class SearchEngineSafeQuery
    {
        #region DefaultSearchEngineSafeQuery
        /// <summary>
        /// Three entries share HostPattern "yandex"; the general pattern also matches video and
        /// image search paths, because the .* before "/search" can take in "/video".
        /// </summary>
        private static readonly SearchEngineSafeQuery[] ENGINE_SAFE_QUERYS =
        {
            new SearchEngineSafeQuery
            {
                Pattern = @".*google.*/search.*q=",
                Key = "safe",
                Value = "active",
                HostPattern = "google"
            },
            new SearchEngineSafeQuery
            {
                Pattern = @".*yandex.*/(yand)?search",
                HostPattern = "yandex",
                Headers = new List<HttpHeader>
                {
                    new HttpHeader("X-Yandex-Family-Search", "yes")
                }
                
            },
            new SearchEngineSafeQuery
            {
                Pattern = @".*bing.*/search",
                Key = "adlt",
                Value = "strict",
                HostPattern = "bing"
            },
            new SearchEngineSafeQuery
            {
                Pattern = @".*yahoo.*/search",
                Key = "vm",
                Value = "r",
                HostPattern = "yahoo"
            },
            new SearchEngineSafeQuery
            {
                Pattern = @".*rambler.*/search",
                Key = "adult",
                Value = "family",
                HostPattern = "rambler"
            },
            new SearchEngineSafeQuery
            {
                Pattern = @".*ask.*/web",
                Key = "adt",
                Value = "0",
                HostPattern = "ask"
            },
            new SearchEngineSafeQuery
            {
                Pattern = @".*yandex.*/video/search",
                Key = "family",
                Value = "1",
                HostPattern = "yandex"
            },
            new SearchEngineSafeQuery
            {
                HostPattern = "yandex",
                Pattern = @".*yandex.*/images/search",
                Headers = new List<HttpHeader>
                {
                    new HttpHeader("X-Yandex-Family-Search", "yes")
                }
            }
        };

        /// <summary>
        /// Returns the shared array itself, and its elements have public setters, so a change made
        /// through one caller is seen by all.
        /// </summary>
        public static SearchEngineSafeQuery[] DefaultEngines
        {
            get { return ENGINE_SAFE_QUERYS; }
        }
        #endregion

        public string Pattern { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string HostPattern { get; set; }
        public IEnumerable<HttpHeader> Headers { get; set; }

        public static void ForceSafeQuery(FilteringContext context, SearchEngineSafeQuery engine)
        {
            // POST requests keep their URI and headers unchanged.
            if (context.Request.Method == "POST")
            {
                return;
            }

            // Both Key and Value must be non-empty; rules without them, such as the header-only
            // yandex ones, only add headers.
            if (!string.IsNullOrEmpty(engine.Key) && !string.IsNullOrEmpty(engine.Value))
            {
                // GetComponents with PathAndQuery keeps only the escaped path and query string, so
                // RawUri gets no scheme or host.
                context.RawUri = context.RequestUri
                    .AddGetParameter(engine.Key, engine.Value, "&")
                    .GetComponents(System.UriComponents.PathAndQuery, System.UriFormat.UriEscaped);
            }

            if (engine.Headers != null)
            {
                // Headers are applied in list order, even when no query parameter was added.
                foreach (var header in engine.Headers)
                {
                    context.Request.Headers.SetHeader(header.HeaderName, header.Value);
                }
            }
        }
    }
}

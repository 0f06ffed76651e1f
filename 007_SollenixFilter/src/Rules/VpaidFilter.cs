using Sollenix.Commons.Lang;
using Sollenix.Http;
using Sollenix.Http.Protocol;
using System.Text;

namespace Sollenix.Filter.Rules
{
    /// <summary>
    /// VPAID - Video Player Ad Interface Definition
    /// http://www.iab.net/guidelines/508676/digitalvideo/vpaid
    /// </summary>
    public static class VpaidFilter
    {
        private const string VAST_1_0_EMPTY = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><VideoAdServingTemplate />";

        private const string VAST_2_0_EMPTY = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><VAST version=\"2.0\" />";

        /// <summary>
        /// Checks response filtering conditions
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="response">Http response</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>True if response could be filtered</returns>
        public static bool ShouldFilterResponse(HttpRequest request, HttpResponse response, FilteringContext filteringContext)
        {
            // A whitelist rule that allows content turns off VAST emptying for this request.
            if (filteringContext.FiredWhiteListFilterRule != null && filteringContext.FiredWhiteListFilterRule.Content)
            {
                return false;
            }

            if (request.Method == "GET" || request.Method == "POST")
            {
                if (response.StatusCode == 200)
                {
                    return request.IsXml(response);
                }
            }
            return false;
        }

        /// <summary>
        /// Filters the specified content found by request
        /// Content will be filtered if VAST content-type is detected
        /// </summary>
        /// <param name="content">Content bytes</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Filtered response</returns>
        public static string FilterResponse(byte[] content, FilteringContext filteringContext)
        {
            // Only the first 70 characters are examined, which is enough to reach the root element
            // after a typical XML declaration. Content whose root element begins later is not
            // recognised.
            var text = StringUtils.Substring(Encoding.UTF8.GetString(content), 0, 70);
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // The VAST 1.0 root element is tested first. A body containing neither root name
            // returns null, meaning the response stays unchanged.
            if (text.Contains("<VideoAdServingTemplate"))
            {
                Logger.Verbose("Vast 1.0 detected for request {0} content {1}", filteringContext.RequestUrl, text);
                filteringContext.IsBlockedByVpaidFilter = true;
                // 1.0 schema without xmlns validation for wide-suporting purpose
                return VAST_1_0_EMPTY;
            }
            if (text.Contains("<VAST"))
            {
                Logger.Verbose("Vast 2.0+ detected for request {0} content {1}", filteringContext.RequestUrl, text);
                filteringContext.IsBlockedByVpaidFilter = true;
                // Every version of 2.0 or later gets a 2.0 document, which holds no ads.
                return VAST_2_0_EMPTY;
            }
            return null;
        }
    }
}

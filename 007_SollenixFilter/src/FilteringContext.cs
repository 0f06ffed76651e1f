using System.Collections.Generic;
using System.Net;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Html;
using Sollenix.Filter.Http;
using Sollenix.Filter.Parser;
using Sollenix.Filter.Rules;
using Sollenix.Global.Model.Enums;
using Sollenix.Safebrowsing;
using Sollenix.Http.Protocol;

namespace Sollenix.Filter
{
    /// <summary>
    /// Filtering context is used to pass data between different filters.
    /// </summary>
    public class FilteringContext
    {
        #region Constants

        /// <summary>
        /// Request URLs longer than this are cut and end in a "[trimmed(n)]" marker.
        /// </summary>
        private const int MAX_REQUEST_URL_LENGTH = 4 * 1024;

        #endregion

        #region Private fields

        private HttpResponse m_HttpResponse;
        private string m_RelativeUri;
        private readonly string m_RequestUrl;

        #endregion

        /// <summary>
        /// Request counter
        /// </summary>
        private static long m_LastRequestId;

        #region Constructors

        /// <summary>
        /// Creates new filtering context
        /// </summary>
        /// <param name="id">Request id</param>
        /// <param name="request">HTTP request</param>
        /// <param name="remoteEndPoint">IP end point</param>
        /// <param name="appName">Application name</param>
        /// <param name="tlsServerName"></param>
        public FilteringContext(ulong id, HttpRequest request, IPEndPoint remoteEndPoint,
                                string appName = null, string tlsServerName = null)
        {
            Id = id;
            RemoteEndPoint = remoteEndPoint;
            AppName = appName;

            // We need to check both values because some apps by some reason remove "CONNECT https://" from request
            IsSslRequest = !string.IsNullOrEmpty(tlsServerName) || request.Method == "CONNECT";

            Request = request;

            // Save actual request Url before request headers were changed
            m_RequestUrl = GetRequestUrl(request);

            // Request content type has to be resolved in constructor otherwise all content type checks can return wrong results
            ContentType = HttpMimeUtils.GetContentType(request, RequestUrl);

            // Build request Url again now that the content type is known
            m_RequestUrl = GetRequestUrl(request);

            // Throws UriFormatException if the built URL is not absolute.
            RequestUri = new System.Uri(RequestUrl);

            Referrer = request.Referer;
            UserAgent = new UserAgent(request.UserAgent);

            // Origin stands in for a missing Referer, for example on CSP reports sent to a
            // report-uri.
            if (string.IsNullOrEmpty(Referrer))
            {
                // May be useful in some cases (example: CSP reports to report-uri)
                Referrer = request.Origin;
            }

            // Must run after Referrer falls back to Origin, or such requests would be judged
            // without a referrer.
            IsThirdParty = UrlUtils.IsThirdPartyRequest(RequestUrl, Referrer);

            WhitelistAdBlockerCookie = WhitelistCookieManager.GetWhitelistCookie(Request, RequestUrl, WhitelistCookieManager.CookieType.AdBlocker);
            WhitelistBrowsingSecurityCookie = WhitelistCookieManager.GetWhitelistCookie(Request, RequestUrl, WhitelistCookieManager.CookieType.BrowsingSecurity);
            WhitelistParentalControlCookie = WhitelistCookieManager.GetWhitelistCookie(Request, RequestUrl, WhitelistCookieManager.CookieType.ParentalControl);

            FiredContentRules = new List<HtmlElementRulePair>();

            // Host header wins; the URL is parsed only when the header is absent.
            RequestDomainName = request.Host ?? UrlUtils.GetHost(RequestUrl);

            // WebSocket requests never get a BaseUri, so it stays null for them.
            if (!IsContentType(ContentType.WEBSOCKET))
            {
                BaseUri = UrlUtils.GetBaseUri(RequestUri);
            }

            ElementsToDelete = new Dictionary<HtmlElement, ContentFilterRule>();
            Statistics = new Parser.FilteringPageStatistics();

            // Process-wide counter, separate from the caller's Id; Interlocked keeps it unique
            // across threads.
            RequestId = System.Threading.Interlocked.Increment(ref m_LastRequestId);
        }

        /// <summary>
        /// Useful for any method outside of filtering flow when you only need to construct RequestUri
        /// </summary>
        public FilteringContext(HttpRequest request)
            : this(0, request, null, null)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Request id
        /// </summary>
        public long RequestId { get; private set; }

        /// <summary>
        /// Request id
        /// </summary>
        public ulong Id { get; private set; }

        /// <summary>
        /// Application name
        /// </summary>
        public string AppName { get; private set; }

        /// <summary>
        /// Request
        /// </summary>
        public HttpRequest Request { get; private set; }

        /// <summary>
        /// Response
        /// </summary>
        public HttpResponse Response
        {
            get { return m_HttpResponse; }
            // A response whose headers change the content type flags the request filter to run
            // again.
            set
            {
                m_HttpResponse = value;

                ContentType newContentType = HttpMimeUtils.GetContentType(this);
                if (newContentType != ContentType)
                {
                    ContentType = newContentType;
                    ShouldReApplyRequestFilter = true;
                }
            }
        }

        /// <summary>
        /// Request Url
        /// </summary>
        public System.Uri RequestUri { get; private set; }

        /// <summary>
        /// Request raw uri.
        /// </summary>
        public string RawUri
        {
            get { return Request.RawUri; }
            set { Request.RawUri = value; }
        }

        /// <summary>
        /// Relative uri (may be different from raw uri)
        /// </summary>
        public string RelativeUri
        {
            // Computed once from RawUri; later changes to RawUri through the setter do not refresh
            // this cached value.
            get { return m_RelativeUri ?? (m_RelativeUri = UrlUtils.GetRelativeUri(Request.RawUri)); }
        }

        /// <summary>
        /// Absolute request url. Applied for secured requests as well.
        /// </summary>
        public string RequestUrl
        {
            // Fixed at construction; header changes made later do not alter it.
            get { return m_RequestUrl; }
        }

        /// <summary>
        /// Request content type
        /// </summary>
        public ContentType ContentType { get; private set; }

        /// <summary>
        /// ShouldReApplyRequestFilter becomes true when content types were changed after RequestFilter applying.
        /// It is used while request is being processed to re-apply RequestFilter.
        /// </summary>
        public bool ShouldReApplyRequestFilter { get; private set; }

        /// <summary>
        /// Check request content type
        /// </summary>
        /// <param name="contentType">Type to check</param>
        /// <returns>true if request content type is correct</returns>
        public bool IsContentType(ContentType contentType)
        {
            return HttpMimeUtils.CheckContentType(ContentType, contentType);
        }

        /// <summary>
        /// Referrer
        /// </summary>
        public string Referrer { get; private set; }

        /// <summary>
        /// User-Agent
        /// </summary>
        public UserAgent UserAgent { get; private set; }

        /// <summary>
        /// Request domain name
        /// </summary>
        public string RequestDomainName { get; private set; }

        /// <summary>
        /// Base URI
        /// </summary>
        public System.Uri BaseUri { get; internal set; }

        /// <summary>
        /// Is it a third-party request?
        /// </summary>
        public bool? IsThirdParty { get; private set; }

        /// <summary>
        /// Indicates if request is SSL
        /// </summary>
        private bool IsSslRequest { get; set; }

        /// <summary>
        /// Request remote IP endpoint
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; private set; }

        /// <summary>
        /// Process id, associated with network request
        /// </summary>
        public int ProcessId { get; set; }

        /// <summary>
        /// Adblocker whitelist cookie
        /// </summary>
        public WhitelistCookieManager.WhitelistCookie WhitelistAdBlockerCookie { get; private set; }

        /// <summary>
        /// Browser security module cookie
        /// </summary>
        public WhitelistCookieManager.WhitelistCookie WhitelistBrowsingSecurityCookie { get; private set; }

        /// <summary>
        /// Parental control cookie
        /// </summary>
        public WhitelistCookieManager.WhitelistCookie WhitelistParentalControlCookie { get; private set; }

        #endregion

        #region Whitelist

        /// <summary>
        /// Should we filter response?
        /// </summary>
        public bool FilterContent
        {
            // The whitelist members below all follow one rule: true when no whitelist rule fired,
            // or the fired rule lacks the matching option.
            get { return FiredWhiteListFilterRule == null || !FiredWhiteListFilterRule.Content; }
        }

        /// <summary>
        /// Should we inject CSS?
        /// </summary>
        public bool InjectCss
        {
            get { return FiredWhiteListFilterRule == null || !FiredWhiteListFilterRule.Elemhide; }
        }

        /// <summary>
        /// Should we inject generic CSS rules?
        /// </summary>
        public bool InjectGenericCss
        {
            get { return FiredWhiteListFilterRule == null || !FiredWhiteListFilterRule.GenericHide; }
        }

        /// <summary>
        /// Should we inject JS?
        /// </summary>
        public bool InjectJs
        {
            get { return FiredWhiteListFilterRule == null || !FiredWhiteListFilterRule.JsInject; }
        }

        /// <summary>
        /// Should we inject extensions?
        /// </summary>
        public bool InjectExtensions
        {
            get { return FiredWhiteListFilterRule == null || !FiredWhiteListFilterRule.ExtensionsInject; }
        }

        /// <summary>
        /// Should we apply referrer-rule?
        /// </summary>
        public bool ReferrerRuleElemhide
        {
            // Same rule as above, applied to the referrer-exception rule.
            get { return FiredReferrerWhiteListFilterRule == null || !FiredReferrerWhiteListFilterRule.Elemhide; }
        }

        /// <summary>
        /// Should we apply referrer-exception-rule? (i.e. $jsinject)
        /// </summary>
        public bool ReferrerRuleJsInject
        {
            get { return FiredReferrerWhiteListFilterRule == null || !FiredReferrerWhiteListFilterRule.JsInject; }
        }
        #endregion

        #region Injection Flags

        /// <summary>
        /// This flag indicates that head injection is done.
        /// </summary>
        public bool HeadInjected { get; internal set; }

        /// <summary>
        /// This flag indicates that body injection is done.
        /// </summary>
        public bool BodyInjected { get; set; }

        #endregion

        #region Filtration results

        /// <summary>
        /// The dictionary contains DOM-elements to be deleted and the corresponding rules
        /// </summary>
        public Dictionary<HtmlElement, ContentFilterRule> ElementsToDelete { get; private set; }

        /// <summary>
        /// True if request was filtered at least with one rule.
        /// This property is used to track requests, that have content filter enabled, but no filter rules have applied.
        /// </summary>
        public bool IsPageFiltered { get;  set; }

        /// <summary>
        /// Set to true if replace-rule was triggered.
        /// </summary>
        public bool IsReplaceRuleApplied { get; set; }

        /// <summary>
        /// Request filter rule on last filtration stage
        /// </summary>
        public UrlFilterRule FiredUrlFilterRule { get; internal set; }

        /// <summary>
        /// Whitelist rule fired
        /// </summary>
        public UrlFilterRule FiredWhiteListFilterRule { get; internal set; }

        /// <summary>
        /// Referrer-exception rule fired
        /// </summary>
        public UrlFilterRule FiredReferrerWhiteListFilterRule { get; internal set; }

        /// <summary>
        /// Stealth-mode Whitelist rule fired
        /// </summary>
        public UrlFilterRule FiredStealthWhiteListFilterRule { get; internal set; }

        /// <summary>
        /// Fired content-filtering rules (css rules or other which affect content).
        /// </summary>
        public List<HtmlElementRulePair> FiredContentRules { get; private set; }

        /// <summary>
        /// Safebrowsing filter list fired
        /// </summary>
        public SafebrowsingList FiredSafebrowsingFilter { get; set; }

        /// <summary>
        /// Information about removed element's id and selectors.
        /// </summary>
        public Parser.FilteringPageStatistics Statistics { get; private set; }

        /// <summary>
        /// Is request blocked by parental control?
        /// </summary>
        public bool IsBlockedByParentalControl { get; set; }

        /// <summary>
        /// Readable reason of the parental control block.
        /// </summary>
        public string ParentalControlControlBlockReason { get; set; }

        /// <summary>
        /// Is request safe searched by parental control module?
        /// </summary>
        public bool IsModifiedBySafeSearch { get; set; }

        /// <summary>
        /// Is executable download blocked by parental control settings?
        /// </summary>
        public bool IsExecutableDownloadBlocked { get; set; }

        /// <summary>
        /// Request was checked by parental control filter
        /// </summary>
        public bool IsCheckedByParentalControl { get; set; }

        #endregion

        #region Stealth mode

        /// <summary>
        /// Stealth mode options
        /// </summary>
        public StealthModeOption AppliedStealthModeOptions { get; set; }

        /// <summary>
        /// The response was a VAST document that the VPAID filter emptied
        /// </summary>
        public bool IsBlockedByVpaidFilter { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds current request url
        /// </summary>
        /// <param name="httpRequest"></param>
        private string GetRequestUrl(HttpRequest httpRequest)
        {
            // Request URL is actual only for the first stage of request
            // There may be change of content-type on other request stages.  (i.e. delete without content-inspection)
            string requestUrl;

            // Sometimes HTTP proxy does not receive full request.Url
            if (httpRequest.RawUri.StartsWith("/") || httpRequest.Method == "CONNECT")
            {
                //Protocol prefix is needed to build a proper request url later
                string protocol = GetRequestUrlProtocolPrefix();
                // Relative or CONNECT requests carry no scheme, so one is added from the SSL flag
                // and content type.
                requestUrl = protocol + httpRequest.RawUrl;
            }
            else
            {
                requestUrl = httpRequest.RawUrl;
            }

            // Too long request urls are trimmed to prevent some potential problems
            int requestLength = requestUrl.Length;
            // Example: a 5000-char URL becomes 4082 chars plus "[trimmed(5000)]" (14 chars),
            // exactly 4096 in total.
            if (requestLength > MAX_REQUEST_URL_LENGTH)
            {
                string removedPart = "[trimmed(" + requestLength + ")]";

                requestUrl = StringUtils.Substring(requestUrl, 0, MAX_REQUEST_URL_LENGTH - removedPart.Length);
                requestUrl += removedPart;
            }

            return requestUrl;
        }
        /// <summary>
        /// Provides protocol to write as URL, such as "http://" or "ws://"
        /// </summary>
        private string GetRequestUrlProtocolPrefix()
        {
            AppLayerProtocolType protocol;
            // Depends on ContentType, which is why the constructor builds the URL a second time.
            if (IsContentType(ContentType.WEBSOCKET)) // WebSockets
                protocol = IsSslRequest ? AppLayerProtocolType.WSS : AppLayerProtocolType.WS;
            else
                protocol = IsSslRequest ? AppLayerProtocolType.HTTPS : AppLayerProtocolType.HTTP;

            return protocol.ToString().ToLower() + "://";
        }

        #endregion
    }
}

/*
 * Decides what happens to each proxied HTTP request and HTML page: whether a request is answered
 * with a canned blocked response, which HTML elements are removed or collapsed, and what CSS and
 * script text is injected at three places in a page. Parsed rules are routed by type into a
 * white-list URL filter, a black-list URL filter, a CSS filter, a script filter and a content
 * filter. For a request, injection content is checked first, then a bypass cookie, then the white
 * list, the referrer's white list and the black list, and finally the same chain again with the
 * host replaced by a resolved IP address. White-list hits write flags into the FilteringContext
 * (FilterContent, InjectCss, InjectJs), and FilterElement and BuildInjectionContent later read
 * those flags. Content-filter, collapse and injection timings are added to context.Statistics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using Sollenix.Commons.Culture;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Filter.Http;
using Sollenix.Filter.Properties;
using Sollenix.Filter.Rules;
using Sollenix.Filter.Userscripts;
using Sollenix.Html;
using Sollenix.Http;
using Sollenix.Http.Protocol;
using DocumentLocation = Sollenix.Filter.Rules.DocumentLocation;

namespace Sollenix.Filter
{
    /// <summary>
    /// Class for filtering http requests and responses
    /// </summary>
    public class RequestFilter
    {
        #region Constants

        /// <summary>
        /// Size of each peek into the response body when deciding whether it is HTML, and the
        /// length below which a short read is accepted as the whole page.
        /// </summary>
        private const int HTML_TAG_SEARCH_BLOCK_LENGTH = 512; //Bytes
        /// <summary>
        /// Count of non-whitespace bytes IsValidBlock needs to see before it accepts a block as
        /// enough to run the marker search.
        /// </summary>
        private const int LENGTH_ENOUGH_FOR_VALIDATION = 12;
        /// <summary>
        /// Substrings searched in the lowercased first block by CanFilterPage; a single match lets
        /// the page be filtered. They are compared in lowercase, so any new entry must be lowercase
        /// too.
        /// </summary>
        private static readonly String[] HTML_MARKERS = new [] { "!doctype", "<body", "<html", "<head", "<div", "<script", "<meta" };
        
        /// <summary>
        /// Markers that wrap injected content; START_INJECT and END_INJECT are always used as a
        /// pair.
        /// </summary>
        private const string START_INJECT = "\r\n<!-- Start: injected by Sollenix -->\r\n";
        private const string END_INJECT = "\r\n<!-- End: injected by Sollenix -->\r\n";

        /// <summary>
        /// Element names CheckCollapseRules will test against URL rules; any element not in this
        /// list is never collapsed.
        /// </summary>
        private static readonly List<string> COLLAPSE_ELEMENTS = new List<string> { "img", "iframe", "object", "embed", "a", "script" };

        #endregion

        #region Private fields

        //Injection filter uses for inject js script and css content in a target page
        private readonly InjectionFilter m_InjectionFilter;

        //Userscript manager injects a user javascript on a target page
        private readonly IUserscriptManager m_UserscriptManager;

        //Content filter removes all elements by specified rules
        private readonly ContentFilter m_ContentFilter;

        //CSS Filter parsers specified cosmetic rules and removes all elements by specified css selector
        private readonly CssFilter m_CssFilter;

        //Filter uses to execute javascript on target pages
        private readonly ScriptFilter m_ScriptFilter;

        //Black list. Accepts dynamically added filter rules
        private readonly UrlFilter m_UrlBlockingFilter;

        //White list. Accepts dynamically added filter rules
        private readonly UrlFilter m_UrlWhiteFilter;
        #endregion
        

        /// <summary>
        /// Constructor
        /// </summary>
        public RequestFilter()
        {
            // One InjectionFilter instance is shared: the userscript manager and the CSS filter
            // get the same object that FilterHttpRequest and the Build* methods use, so injections
            // registered through either of them are served and injected by this class.
            m_InjectionFilter = new InjectionFilter("/sollenix-ajax-api/injections/", FilteringGlobalSettings.InjectionApiDomain);
            m_UserscriptManager = new UserscriptManager(m_InjectionFilter);
            m_UrlBlockingFilter = new UrlFilter();
            m_UrlWhiteFilter = new UrlFilter();

            m_CssFilter = new CssFilter(m_InjectionFilter);
            m_ScriptFilter = new ScriptFilter();
            m_ContentFilter = new ContentFilter();
        }

        #region Public properties

        /// <summary>
        /// Gets user script manager
        /// </summary>
        public IUserscriptManager UserscriptManager
        {
            get { return m_UserscriptManager; }
        }

        #endregion

        #region AddRule/RemoveRule methods

        /// <summary>
        /// Parses and adds filter rule
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <param name="filterId">Filter identifier</param>
        /// <returns>True if rule was parsed successfully</returns>
        public bool AddRule(String ruleText, Int32 filterId)
        {
            // A null result means the text could not be parsed; the method then reports false and
            // nothing is stored.
            var rule = FilterRule.CreateRule(ruleText, filterId);
            if (rule != null)
            {
                AddRule(rule);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds filter rule to collections
        /// </summary>
        /// <param name="filterRule">Rule</param>
        public void AddRule(FilterRule filterRule)
        {
            if (filterRule == null)
            {
                throw new ArgumentNullException("filterRule");
            }

            // Rules are routed by runtime type, and URL rules are split again by WhiteListRule. A
            // rule of any other type falls through every branch and is dropped without an error,
            // yet AddRule(string) still returns true for it.
            if (filterRule is UrlFilterRule)
            {
                var urlRule = (UrlFilterRule) filterRule;
                if (urlRule.WhiteListRule)
                {
                    m_UrlWhiteFilter.AddRule(urlRule);
                }
                else
                {
                    m_UrlBlockingFilter.AddRule(urlRule);
                }
            }

            else if (filterRule is CssFilterRule)
            {
                m_CssFilter.AddRule((CssFilterRule)filterRule);
            }

            else if (filterRule is ScriptFilterRule)
            {
                m_ScriptFilter.AddRule((ScriptFilterRule)filterRule);
            }

            else if (filterRule is ContentFilterRule)
            {
                m_ContentFilter.AddRule((ContentFilterRule)filterRule);
            }
        }

        /// <summary>
        /// Removes rules from collections
        /// </summary>
        /// <param name="ruleTexts">Collection of rules' text</param>
        public void RemoveRules(IEnumerable<String> ruleTexts)
        {
            // Each text is parsed and removed separately; texts that fail to parse are skipped
            // silently.
            foreach (String ruleText in ruleTexts)
            {
                RemoveRule(ruleText);
            }
        }

        /// <summary>
        /// Removes rule from collections
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        public void RemoveRule(String ruleText)
        {
            // The text is parsed again with filter id 0 and the new object is passed to the typed
            // removal; whether it matches the stored rule depends on how the sub-filter compares
            // rules.
            var rule = FilterRule.CreateRule(ruleText, 0);
            if (rule != null)
            {
                RemoveRule(rule);
            }
        }

        /// <summary>
        /// Removes rule from collections
        /// </summary>
        /// <param name="filterRule">Rule</param>
        public void RemoveRule(FilterRule filterRule)
        {
            if (filterRule == null)
            {
                throw new ArgumentNullException("filterRule");
            }
            // Uses the same type dispatch as AddRule, so a rule is removed from the same
            // collection it was added to.
            if (filterRule is UrlFilterRule)
            {
                var urlRule = (UrlFilterRule) filterRule;
                if (urlRule.WhiteListRule)
                {
                    m_UrlWhiteFilter.RemoveRule(urlRule);
                }
                else
                {
                    m_UrlBlockingFilter.RemoveRule(urlRule);
                }
            }

            else if (filterRule is CssFilterRule)
            {
                m_CssFilter.RemoveRule((CssFilterRule)filterRule);
            }

            else if (filterRule is ScriptFilterRule)
            {
                m_ScriptFilter.RemoveRule((ScriptFilterRule) filterRule);
            }
            
            else if (filterRule is ContentFilterRule)
            {
                m_ContentFilter.RemoveRule((ContentFilterRule)filterRule);
            }
        }

        /// <summary>
        /// Removes all filter rules
        /// </summary>
        public void ClearRules()
        {
            // Only the five rule collections are emptied; the injection filter and the userscript
            // manager keep their state.
            m_ContentFilter.ClearRules();
            m_CssFilter.ClearRules();            
            m_ScriptFilter.ClearRules();
            m_UrlBlockingFilter.ClearRules();
            m_UrlWhiteFilter.ClearRules();
        }

        #endregion

        #region FilterHttpRequest methods

        /// <summary>
        /// Checks request with black and white lists
        /// </summary>
        /// <param name="request">Http request</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Http blocked response or null if request wasn't blocked</returns>
        public HttpBlockedResponse FilterHttpRequest(HttpRequest request, FilteringContext filteringContext)
        {
            // Returns null to let the request through and an HttpBlockedResponse to answer it
            // locally instead.
            string requestUrl = request.RequestUrl;
            string referrer = request.Referer;

            Logger.Verbose("Filtering http request: url={0} referrer={1}", requestUrl, referrer);

            //Check injection
            HttpBlockedResponse response = m_InjectionFilter.FindInjectionContent(request);
            // Injection content is served before any rule check, so requests for injected
            // resources are never blocked by URL rules. The bypass cookie check comes next and
            // skips every URL rule, including the IP-address pass.
            if (response != null)
            {
                Logger.Verbose("Found injection for {0}", requestUrl);
                return response;
            }

            //Check temporary exception
            if (IsTemporaryException(request))
            {
                Logger.Verbose("This is temporary exception, allow request.");
                return null;
            }

            // The IP-address pass runs only when the hostname pass finds no rule at all, white or
            // black. For example, a URL whose hostname matches a white-list rule never reaches DNS
            // resolution.
            bool isThirdParty = UrlUtils.IsThirdPartyRequest(requestUrl, referrer);
            UrlFilterRule rule = InnerFilterHttpRequest(requestUrl, referrer, filteringContext, isThirdParty, request.IsAjaxRequest, request.IsSubdocument, request.IsObjectSubrequest) ??
                                 FilterIpAddresses(requestUrl, referrer, filteringContext, isThirdParty, request.IsAjaxRequest, request.IsSubdocument, request.IsObjectSubrequest);
            if (rule == null)
            {
                Logger.Verbose("No url filter rule found for {0}", requestUrl);

                return null;
            }

            // A white-list hit lets the request through; InnerFilterHttpRequest has already
            // written its options into the context.
            if (rule.WhiteListRule)
            {
                Logger.Verbose("White-list filter rule {0} is found for {1}", rule.RuleText, requestUrl);

                return null;
            }

            Logger.Verbose("Black-list filter rule {0} found for {1}", rule.RuleText, requestUrl);

            // Only black-list rules reach here; CreateBlockedResponse chooses the kind of
            // replacement body.
            return CreateBlockedResponse(request, rule);
        }

        /// <summary>
        /// Returns the content rule that matches a script's source text, or null. The page
        /// (referer) is looked up in the white list with the referer as both URL and referrer, and
        /// a white-list rule with the Content option turns the check off. The bytes are decoded
        /// with the default HTTP encoding, whatever the script's declared charset. Any exception,
        /// from the lookup, the decoding or the match, is swallowed and reported as null, so a
        /// failure never blocks a script.
        /// </summary>
        public ContentFilterRule CheckJavascriptFilter(byte[] scriptBytes, string requestUrl, string referer, bool isAjaxRequest, bool isSubdocument, bool isObjectSubrequest)
        {
            try
            {
                UrlFilterRule whiteListRule = m_UrlWhiteFilter.IsFiltered(referer, referer, false, isAjaxRequest, isSubdocument, isObjectSubrequest);
                if (whiteListRule != null && whiteListRule.Content)
                {
                    // content filter turned off
                    return null;
                }

                var scriptCode = HttpUtils.DefaultHttpEncoding.GetString(scriptBytes);
                var contentRule = m_ContentFilter.IsFilteredScript(scriptCode);
                return contentRule;
            }
            catch
            {
                //ignore
                return null;
            }
        }

        /// <summary>
        /// Peeks at the start of the body without consuming it and returns true only when one of
        /// HTML_MARKERS appears in it. An empty or unreadable body returns false, so the page
        /// passes unfiltered.
        /// </summary>
        public static bool CanFilterPage(long contentLength, PeekingStream inputStream, Encoding pageEncoding )
        {
            //Collect first 512 bytes to validate if this page could be filtered

            byte[] firstBlock = GetValidationBlock(contentLength, inputStream);
            if (firstBlock == null || firstBlock.Length == 0)
            {
                return false;
            }

            // The text is lowercased so markers match however the page spells them, for example
            // "<HTML" matches "<html".
            var encodedBlockText = pageEncoding.GetString(firstBlock).ToLowerInvariant();
            var checkResult = HTML_MARKERS.Any(encodedBlockText.Contains);

            return checkResult;
        }

        #endregion

        #region FilterElement

        /// <summary>
        /// Removes html elements by content and cosmetic filtering rules
        /// </summary>
        /// <param name="element">Http response</param>
        /// <param name="context">Filtering context</param>
        /// <returns>True if specified element was removed from dom tree</returns>
        public Boolean FilterElement(HtmlElement element, FilteringContext context)
        {
            // Elements with no name are never filtered.
            if (element.Name == null)
            {
                return false;
            }

            // Content and collapse rules run only while FilterContent is on (a white-list rule
            // with the Content option turns it off) and only for elements whose ContentLength is
            // below 16384. Content rules are tried before collapse rules, and the first one that
            // fires ends the check.
            if (context.FilterContent && element.ContentLength < 16384)
            {
                if (CheckContentFilterRules(element, context))
                {
                    return true;
                }

                // Check collapse
                if (CheckCollapseRules(element, context))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the text to insert at the given location, or an empty string for any location
        /// other than the three handled. Elapsed ticks are added to the statistics in the finally
        /// block, so time spent before an exception is still counted.
        /// </summary>
        public String BuildInjectionContent(FilteringContext context, DocumentLocation location, Boolean injectStatistic)
        {
            var sw = new Stopwatch();
            sw.Start();
            try
            {
                switch (location)
                {
                    case DocumentLocation.DocumentHeadStart:
                        return BuildDocumentHeadStartContent(context);
                    case DocumentLocation.DocumentBodyEnd:
                        return BuildDocumentEndOfBodyContent(context, injectStatistic);
                    case DocumentLocation.DocumentHeadEnd:
                        return BuildDocumentEndOfHeadContent(context);
                    default:
                        return String.Empty;
                }
            }
            finally
            {
                sw.Stop();
                context.Statistics.AddContentInjectionTime(sw.ElapsedTicks);
            }
        }

        /// <summary>
        /// Returns nothing unless CSS or JS injection is on. The injection text is wrapped in the
        /// markers only when it is non-empty, so a page with nothing to inject gets no empty marker
        /// pair.
        /// </summary>
        private String BuildDocumentHeadStartContent(FilteringContext context)
        {
            if (!context.InjectCss && !context.InjectJs)
            {
                //No content to inject
                return String.Empty;
            }

            Logger.Verbose("Building document head content for {0}", context.RequestUrl);

            var result = new StringBuilder();

            String injection = m_InjectionFilter.BuildHtmlInjection(context.RequestUrl, context.InjectCss, context.InjectJs, DocumentLocation.DocumentHeadStart);
            if (!String.IsNullOrEmpty(injection)) {
                result.Append(START_INJECT);
                result.Append(injection);
                result.Append(END_INJECT);
            }

            Logger.Verbose("Finishing building content. Injection length {0}", result.Length);

            return result.ToString();
        }

        /// <summary>
        /// Unlike the head-start and body-end builders, this always writes both markers once CSS or
        /// JS injection is on, even when every piece is empty. The order inside is fixed: CSS for
        /// the request domain, then the injection filter's head-end HTML, then script rules for the
        /// domain.
        /// </summary>
        private String BuildDocumentEndOfHeadContent(FilteringContext context)
        {
            if (!context.InjectCss && !context.InjectJs)
            {
                //No content to inject
                return String.Empty;
            }

            Logger.Verbose("Building end of head content for {0}", context.RequestUrl);

            var result = new StringBuilder();
            // AppendLine adds a line break after each piece, including empty ones.
            result.Append(START_INJECT);

            // CSS is added only when cosmetic rules are not disabled by a white-list rule's
            // Elemhide option.
            if (context.InjectCss)
            {
                String cssContent = m_CssFilter.BuildCss(context.RequestDomainName);
                result.AppendLine(cssContent);
            }

            String injection = m_InjectionFilter.BuildHtmlInjection(context.RequestUrl, context.InjectCss, context.InjectJs, DocumentLocation.DocumentHeadEnd);
            result.AppendLine(injection);

            if (context.InjectJs)
            {
                String jsContent = m_ScriptFilter.BuildScriptRules(context.RequestDomainName);
                result.AppendLine(jsContent);
            }

            result.Append(END_INJECT);

            Logger.Verbose("Finishing building content. Injection length {0}", result.Length);

            return result.ToString();
        }

        /// <summary>
        /// Returns text for the end of the body. Statistics alone are enough to produce output,
        /// even when CSS and JS injection are both off.
        /// </summary>
        private String BuildDocumentEndOfBodyContent(FilteringContext context, Boolean injectStatistics)
        {
            if (!context.InjectCss && !context.InjectJs && !injectStatistics)
            {
                //No content to inject
                return String.Empty;
            }

            Logger.Verbose("Building end of body content for {0}", context.RequestUrl);

            var result = new StringBuilder();

            String injection = m_InjectionFilter.BuildHtmlInjection(context.RequestUrl, context.InjectCss, context.InjectJs, DocumentLocation.DocumentBodyEnd);

            if (!String.IsNullOrEmpty(injection))
            {
                result.Append(START_INJECT);
                result.Append(injection);
                result.Append(END_INJECT);
            }

            // Statistics go after the closing marker, so they sit outside the wrapped block.
            // StringBuilder.Append(object) writes the statistics object's ToString() result.
            if (injectStatistics)
            {
                result.Append(context.Statistics);
            }

            Logger.Verbose("Finishing building content. Injection length {0}", result.Length);

            return result.ToString();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Checks one URL against the lists in a fixed order and returns the first rule found, or
        /// null. The request's own white-list match wins and returns at once. Next, a white-list
        /// rule matching the referrer counts only if it has the UrlBlock option. Only then is the
        /// black list consulted. A null filteringContext, as passed by CheckCollapseRules, makes
        /// the lookup free of side effects.
        /// </summary>
        private UrlFilterRule InnerFilterHttpRequest(string requestUrl, string referrer, FilteringContext filteringContext, bool isThirdParty = false, bool isAjaxRequest = false, bool isSubdocument = false, bool isObjectSubrequest = false)
        {
            Logger.Verbose("Filtering http request url: url={0} referrer={1}", requestUrl, referrer);

            //Check white list
            UrlFilterRule whiteListRule = CheckWhiteList(requestUrl, referrer, isThirdParty, isAjaxRequest, isSubdocument, isObjectSubrequest);
            if (whiteListRule != null)
            {
                Logger.Verbose("White list rule found: {0}", whiteListRule.RuleText);

                if (filteringContext != null)
                {
                    // The white-list rule's options are inverted into context flags. For example,
                    // a rule with Elemhide set turns InjectCss off, so
                    // BuildDocumentEndOfHeadContent omits the CSS. The flags are written only
                    // here, so a request that hits no white-list rule keeps whatever flags the
                    // context already had.
                    filteringContext.FiredWhiteListFilterRule = whiteListRule;
                    filteringContext.FilterContent = !whiteListRule.Content;
                    filteringContext.InjectCss = !whiteListRule.Elemhide;
                    filteringContext.InjectJs = !whiteListRule.JsInject;
                }

                return whiteListRule;
            }

            //Check referrer white list
            UrlFilterRule referrerWLRule = CheckWhiteList(referrer, referrer, isThirdParty, isAjaxRequest, isSubdocument, isObjectSubrequest);

            // The referrer is used as both URL and referrer here, so this matches rules aimed at
            // the page that made the request. A referrer white-list rule without UrlBlock is
            // ignored and the black list is still checked.
            if (referrerWLRule != null && referrerWLRule.UrlBlock)
            {
                Logger.Verbose("Referrer white list rule found: {0}", referrerWLRule.RuleText);

                if (filteringContext != null)
                {
                    filteringContext.FiredReferrerWhiteListFilterRule = referrerWLRule;
                }

                return referrerWLRule;
            }

            //Check blocking list
            UrlFilterRule blockingRule = CheckUrlBlockingList(requestUrl, referrer, isThirdParty, isAjaxRequest,
                                                              isSubdocument, isObjectSubrequest);
            // The black-list rule is recorded only when a context is supplied, but it is returned
            // either way.
            if (blockingRule != null && filteringContext != null)
            {
                Logger.Verbose("Black list rule found: {0}", blockingRule.RuleText);

                filteringContext.FiredUrlFilterRule = blockingRule;
            }

            return blockingRule;
        }

        //Trying to filter requests to resources using hosts ip address
        private UrlFilterRule FilterIpAddresses(string requestUrl, string referrer, FilteringContext filteringContext, bool isThirdParty, bool isAjaxRequest, bool isSubdocument, bool isObjectSubrequest)
        {
            // Runs the whole InnerFilterHttpRequest chain again on the URL with its host replaced
            // by a resolved IP address. Any exception, for example from parsing a URL that is not
            // absolute, is logged and treated as no match.
            try
            {
                Logger.Verbose("Start filtering ip address: url={0}, referer={1}", requestUrl, referrer);

                UriBuilder uriBuilder = ReplaceHostToIp(requestUrl);

                Logger.Verbose("Replaced host to ip: url={0}, referer={1}", uriBuilder, referrer);

                // When no IP URL can be built, a null URL is passed. The white-list and black-list
                // helpers return null for it, and the referrer check was already null in the
                // hostname pass, so the result is null.
                return InnerFilterHttpRequest(uriBuilder == null ? null : uriBuilder.ToString(), referrer, filteringContext, isThirdParty, isAjaxRequest, isSubdocument, isObjectSubrequest);
            }
            catch (Exception ex)
            {
                Logger.Verbose("Error checking rules for {0}: {1}", requestUrl, ex);
            }
                
            return null;
        }

        /// <summary>
        /// Picks the replacement body by the first branch that applies, in this order:
        /// popup-closing page, empty response, MP4 video, transparent PNG for image requests, empty
        /// body for AJAX, a JavaScript message for script requests, and an HTML block page
        /// otherwise. A popup rule therefore wins even for an image URL.
        /// </summary>
        private HttpBlockedResponse CreateBlockedResponse(HttpRequest request, UrlFilterRule rule)
        {
            HttpBlockedResponse response;

            if (rule.BlockPopups)
            {
                response = CreateBlockedResponse(CreateBlockedPopupContent(request, rule), "text/html; charset=utf-8");
            }
            else if (rule.IsEmptyResponse)
            {
                response = HttpBlockedResponse.CreateEmptyResponse();
            }
            else if (rule.ReplaceWithMp4)
            {
                response = HttpBlockedResponse.CreateResponse(Resources.video_mp4, "video/mp4");
            }
            else if (HttpMimeUtils.IsImageRequest(request))
            {
                response = HttpBlockedResponse.CreateResponse(Resources.transparent, "image/png");
            }
            else if (request.IsAjaxRequest)
            {
                response = HttpBlockedResponse.CreateEmptyResponse();
            }
            else if (HttpMimeUtils.IsJavascriptRequest(request))
            {
                response = CreateBlockedResponse(FilteringGlobalSettings.BLOCKED_BY_SOLLENIX_JS_MESSAGE, "text/javascript");
            }
            else
            {
                response = CreateBlockedResponse(CreateBlockedPageContent(request, rule), "text/html; charset=utf-8");
            }

            // Every blocked response carries the rule's header text, whichever branch built it.
            response.SollenixRule = rule.ToStringForSollenixRuleHeader();
            return response;
        }

        /// <summary>
        /// Blocked bodies with content are always sent with status 500 and the reason "Request
        /// Blocked".
        /// </summary>
        private HttpBlockedResponse CreateBlockedResponse(Byte[] content, string contentType)
        {
            return HttpBlockedResponse.CreateResponse(500, "Request Blocked", content, contentType);
        }

        /// <summary>
        /// The request and rule details are serialized to JSON and dropped into the block page
        /// template, then encoded as UTF-8 to match the charset in the content type passed by
        /// CreateBlockedResponse.
        /// </summary>
        private Byte[] CreateBlockedPageContent(HttpRequest request, UrlFilterRule rule)
        {
            var builder = new JsonBuilder();
            builder.Append("locale", Localization.ApplicationLanguage.TwoLetterISOLanguageName);
            builder.Append("domainName", request.Host);
            builder.Append("ruleText", rule.RuleText);
            builder.Append("requestMethod", request.Method);
            builder.Append("requestUrl", request.RequestUrl);

            // Plain string replacement: every occurrence of the placeholder in the template
            // receives the same JSON.
            String template = Resources.blocked_page.Replace("{JSON_PLACEHOLDER}", builder.Build());
            return Encoding.UTF8.GetBytes(template);
        }

        /// <summary>
        /// Same as CreateBlockedPageContent, but on the popup-closing template and without the
        /// request method and URL.
        /// </summary>
        private Byte[] CreateBlockedPopupContent(HttpRequest request, UrlFilterRule rule)
        {
            var builder = new JsonBuilder();
            builder.Append("locale", Localization.ApplicationLanguage.TwoLetterISOLanguageName);
            builder.Append("domainName", request.Host);
            builder.Append("ruleText", rule.RuleText);

            String template = Resources.popup_close_page.Replace("{JSON_PLACEHOLDER}", builder.Build());
            return Encoding.UTF8.GetBytes(template);
        }

        /// <summary>
        /// Returns true when this element should be removed by a content rule, and records the
        /// element and rule pair in FiredContentRules. ElementsToDelete maps ancestors scheduled by
        /// earlier calls to the rule that scheduled them.
        /// </summary>
        private Boolean CheckContentFilterRules(HtmlElement element, FilteringContext context)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                if (m_ContentFilter == null)
                {
                    return false;
                }

                //Check if this is element we're goind to delete earlier
                if (context.ElementsToDelete.Count > 0 && context.ElementsToDelete.ContainsKey(element))
                {
                    // A scheduled ancestor is removed with the rule recorded when one of its
                    // descendants matched.
                    ContentFilterRule rule = context.ElementsToDelete[element];

                    Logger.Verbose("Filtered element {0} ({1}-{2}) with rule {3}", element + "", element.StartTagStartIdx, element.EndTagEndIdx, rule);

                    context.FiredContentRules.Add(new Parser.HtmlElementRulePair(element, rule));

                    return true;
                }

                // Rules are matched against this element for the current request domain.
                ContentFilterRule firedRule = m_ContentFilter.IsFiltered(element, context.RequestDomainName);

                if (firedRule != null)
                {
                    // A rule that has parent conditions does not remove the matched element
                    // itself. The method schedules the ancestor found by the rule and returns
                    // false for this element, so the element is removed only if that ancestor is
                    // passed to this method afterwards.
                    if (firedRule.ParentElements != null && firedRule.ParentElements.Count > 0)
                    {
                        /* 
                         * For this case rule fires on child elements 
                         * We must delete some of it's ancestors too.
                         * So we search for parent element by rule filters.
                         * Then delete it. 
                         * If we don't do this child element would be deleted anyway
                         */

                        HtmlElement parentElement = firedRule.SearchForParentElement(element);
                        // The first rule to schedule an ancestor is kept; later matches for the
                        // same ancestor do not replace it, and a missing ancestor schedules
                        // nothing.
                        if (parentElement != null && !context.ElementsToDelete.ContainsKey(parentElement))
                        {
                            context.ElementsToDelete.Add(parentElement, firedRule);
                        }

                        Logger.Verbose("Rule {0} has been fired on element {1} ({2}-{3}). Parent element is {4}.", firedRule, element + "", element.StartTagStartIdx, element.EndTagEndIdx
                                                                                                                   , parentElement == null ? "not found" : "found");
                    }
                    else
                    {
                        Logger.Verbose("Filtered element {0} ({1}-{2}) with rule {3}", element + "", element.StartTagStartIdx, element.EndTagEndIdx, firedRule);

                        context.FiredContentRules.Add(new Parser.HtmlElementRulePair(element, firedRule));

                        return true;
                    }
                }

                // Reached when no rule fired or when only an ancestor was scheduled.
                return false;
            }
            finally
            {
                // Runs on every return path, so the content-filter time includes early exits.
                sw.Stop();
                context.Statistics.AddContentFilterTime(sw.ElapsedTicks);
            }
        }

        /// <summary>
        /// Collapses an element when the URL it loads or links to is blocked by a black-list rule.
        /// The check reuses InnerFilterHttpRequest with the page URL as referrer and a null
        /// context, so collapse lookups never change the page's white-list flags.
        /// </summary>
        private bool CheckCollapseRules(HtmlElement element, FilteringContext context)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {

                // Names are compared as they stand, so only the lowercase spellings in
                // COLLAPSE_ELEMENTS match.
                if (!COLLAPSE_ELEMENTS.Contains(element.Name))
                {
                    return false;
                }

                if (element.Name == "a" && element.ChildElements.Count == 0)
                {
                    // Fix for pixel.quantserv.com cookie usage
                    return false;
                }

                // Elements with no usable src, data, embed src or href attribute cannot be
                // collapsed.
                string url = GetElementUrl(element, context);
                if (String.IsNullOrEmpty(url))
                {
                    return false;
                }

                string requestUrl = context.RequestUrl;
                // Third-party status is judged against the page URL. Only iframes are flagged as
                // subdocuments; AJAX and object-subrequest flags are always false here.
                bool isThirdParty = UrlUtils.IsThirdPartyRequest(url, requestUrl);
                bool isSubdocument = element.Name == "iframe";
                // The IP-address pass used for real requests is not run here, so collapsing relies
                // on hostname matches only.
                UrlFilterRule rule = InnerFilterHttpRequest(url, requestUrl, null, isThirdParty, false, isSubdocument, false);
                // A white-list match keeps the element, since it means the URL would be allowed.
                if (rule != null && !rule.WhiteListRule)
                {
                    Logger.Verbose("Collapsed element {0} ({1}-{2}) with rule {3}", element + "", element.StartTagStartIdx, element.EndTagEndIdx, rule);

                    context.FiredContentRules.Add(new Parser.HtmlElementRulePair(element, rule));

                    return true;
                }

                return false;
            }
            finally
            {
                sw.Stop();
                context.Statistics.AddCollapseTime(sw.ElapsedTicks);
            }
        }

        /// <summary>
        /// Plain substring test on the whole Cookie header, so the name matches anywhere in it,
        /// including inside another cookie's value.
        /// </summary>
        internal bool IsTemporaryException(HttpRequest request)
        {
            // check cookie __sollenix_adblock_whitelisted
            return StringUtils.Contains(request.Cookie, "__sollenix_adblock_whitelisted");
        }

        /// <summary>
        /// Sets the cookie with an expiry in the past so the browser discards it. Assigning
        /// SetCookie sets the response's Set-Cookie value.
        /// </summary>
        internal void RemoveTemporaryException(HttpResponse response)
        {
            // remove cookie     /set cookie to expire
            response.SetCookie = String.Format("{0}; expires=Thu, 01 Jan 1970 00:00:00 UTC", "__sollenix_adblock_whitelisted");
        }

        /// <summary>
        /// Peeks blocks from the stream until one is short (the body ends within it) or has enough
        /// non-whitespace for IsValidBlock. Returns null when the peek yields no bytes. Each pass
        /// sizes the buffer from GetNextBlockSize and the running bytesRead count.
        /// </summary>
        private static byte[] GetValidationBlock(long contentLength, PeekingStream inputStream )
        {
            // Number of bytes read for the current page
            // The purpose of this variable is to avoid reading after current page ends with the next http response
            int bytesRead = 0;
            // Recursion here could cause stack overflow
            while (true)
            {
                long nextBlockSize = GetNextBlockSize(contentLength, bytesRead);    

                var buff = new byte[nextBlockSize];
                // Peek reads without consuming, so the page body stays intact for later
                // processing.
                int readCount = inputStream.Peek(buff, 0, (int) nextBlockSize);
                if (readCount == 0)
                {
                    return null;
                }
                var firstBlock = IoUtils.ResizeByteArray(buff, readCount);

                // A read shorter than the full block length is returned as is, whether or not it
                // is valid, since no more data is expected.
                if (readCount < HTML_TAG_SEARCH_BLOCK_LENGTH)
                {
                    return firstBlock;
                }

                // A full block that is mostly whitespace fails this test, so the loop goes round
                // again with bytesRead advanced.
                if (IsValidBlock(firstBlock))
                {
                    return firstBlock;
                }

                // bytesRead feeds GetNextBlockSize only, and shrinks the last block so it never
                // asks for more than contentLength allows.
                bytesRead += firstBlock.Length;
            }
        }

        /// <summary>
        /// Chooses how many bytes to peek next. A contentLength of -1 always gives 512. A body
        /// shorter than 512 gives its whole length: contentLength 300 gives 300. Otherwise the
        /// result is 512 until the remainder is smaller: contentLength 1000 gives 512 at bytesRead
        /// 0, then 1000 - 512 = 488 at bytesRead 512.
        /// </summary>
        private static long GetNextBlockSize(long contentLength, long bytesRead)
        {
            if (contentLength == -1)
            {
                // Special response. Chunked encoding or web socket  
                return HTML_TAG_SEARCH_BLOCK_LENGTH;
            }

            if (HTML_TAG_SEARCH_BLOCK_LENGTH > contentLength)
            {
                return contentLength;
            }

            if(bytesRead + HTML_TAG_SEARCH_BLOCK_LENGTH <= contentLength)
            {
                return HTML_TAG_SEARCH_BLOCK_LENGTH;
            }

            return contentLength - bytesRead;
        }


        /// <summary>
        /// Returns true as soon as the index minus the whitespace bytes seen so far exceeds
        /// LENGTH_ENOUGH_FOR_VALIDATION. With no whitespace, that happens at index 13. A block made
        /// only of whitespace, or shorter than 14 bytes, returns false.
        /// </summary>
        private static Boolean IsValidBlock(Byte[] block)
        {
            int emptySymbolCount = 0;
            for (int i = 0; i < block.Length; i++)
            {
                if (IoUtils.IsEmptyOrWhitespace(block[i]))
                {
                    emptySymbolCount++;
                }

                //12 chars count (see lowercase html list above) we found string '!doctype', the last combination
                //after which we could not determine is this a page or not
                if (i - emptySymbolCount > LENGTH_ENOUGH_FOR_VALIDATION)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the absolute URL an element loads or links to, or null. img, iframe, embed and
        /// script use src and fall back to data-rocketsrc, object is handled by GetObjectUrl, and a
        /// uses href. Any other name gives null.
        /// </summary>
        private static String GetElementUrl(HtmlElement element, FilteringContext context)
        {
            switch (element.Name)
            {
                case "img":
                case "iframe":
                case "embed":
                case "script":
                    HtmlAttribute src = element.GetAttribute("src");
                    if (src != null)
                    {
                        return GetAbsoluteUrl(src.Value, context);
                    }

                    // Checked only when src is absent; an element that has a src, even an empty
                    // one, never uses this attribute.
                    HtmlAttribute rocketSrc = element.GetAttribute("data-rocketsrc");
                    return rocketSrc != null ? GetAbsoluteUrl(rocketSrc.Value, context) : null;

                case "object":
                    return GetObjectUrl(element, context);
                case "a":
                    HtmlAttribute href = element.GetAttribute("href");
                    return href != null ? GetAbsoluteUrl(href.Value, context) : null;
            }

            return null;
        }

        /// <summary>
        /// Builds a copy of the URL with its host replaced by the first address DNS returns.
        /// Returns null for an empty URL, for https URLs, for hosts that are already IPv4 or IPv6
        /// literals, and when resolution returns nothing. Relative URLs make the Uri constructor
        /// throw; FilterIpAddresses catches that.
        /// </summary>
        private UriBuilder ReplaceHostToIp(string requestUrl)
        {
            if (String.IsNullOrEmpty(requestUrl))
            {
                return null;
            }

            //Only http is supported
            if (requestUrl.StartsWith("https://"))
            {
                return null;
            }

            // Only an https scheme is excluded by the check above, so any other absolute scheme
            // reaches this point.
            var requestUri = new Uri(requestUrl);
            if (requestUri.HostNameType == UriHostNameType.IPv4 || requestUri.HostNameType == UriHostNameType.IPv6)
            {
                return null;
            }

            //Try to resolve this host as an IP address
            IPAddress[] ipAddress = DnsUtils.ResolveQuietly(requestUri.DnsSafeHost);
            if (ipAddress == null || ipAddress.Length == 0)
            {
                return null;
            }

            //OK, we found something. Let's choose first one
            var result = new UriBuilder(requestUri);
            // Only the host changes; scheme, port, path and query are kept from the original URI.
            result.Host = ipAddress[0].ToString();

            return result;
        }

        /// <summary>
        /// Uses the object's data attribute when present, and otherwise the src of a child embed
        /// element. Returns null when neither is found.
        /// </summary>
        private static String GetObjectUrl(HtmlElement element, FilteringContext context)
        {
            HtmlAttribute data = element.GetAttribute("data");
            if (data != null)
            {
                return GetAbsoluteUrl(data.Value, context);
            }

            //Usually internet explorer rendering < object data="" type="application/x-shockwave-flash"><embed src=" and so on
            HtmlElement embed = element.GetChildElement("embed");
            if (embed != null)
            {
                HtmlAttribute src = embed.GetAttribute("src");
                if (src != null)
                {
                    return GetAbsoluteUrl(src.Value, context);
                }
            }

            return null;
        }

        /// <summary>
        /// Makes an element URL absolute by plain string concatenation, not full path resolution.
        /// Absolute http and https URLs are returned unchanged, and an empty URL gives null.
        /// </summary>
        private static String GetAbsoluteUrl(String url, FilteringContext context)
        {
            if (String.IsNullOrEmpty(url))
            {
                return null;
            }

            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                //It is relative url
                if (url.StartsWith("//"))
                {
                    return "http:" + url;
                }

                bool needSlash = !context.BaseUrl.EndsWith("/") && !url.StartsWith("/");
                return context.BaseUrl + (needSlash ? "/" : "") + url;
            }

            return url;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Checks white list filter for specified url
        /// </summary>
        /// <param name="requestUrl">Request url</param>
        /// <param name="referrer">Request url referrer</param>
        /// <param name="isThirdParty">Is request for third-party resource</param>
        /// <param name="isAjaxRequest">Is request ajax</param>
        /// <param name="isSubdocument">Is subdocument</param>
        /// <param name="isObjectSubrequest">Is object sub request</param>
        /// <returns>Fired rule or null if it wasn't found</returns>
        public UrlFilterRule CheckWhiteList(string requestUrl, string referrer, bool isThirdParty, bool isAjaxRequest = false, bool isSubdocument = false, bool isObjectSubrequest = false)
        {
            // A null or empty URL never matches; InnerFilterHttpRequest relies on this when given
            // a null referrer or a null IP URL.
            if(String.IsNullOrEmpty(requestUrl))
            {
                return null;
            }

            return m_UrlWhiteFilter.IsFiltered(requestUrl, referrer, isThirdParty, isAjaxRequest, isSubdocument, isObjectSubrequest);
        }

        /// <summary>
        /// Checks black list filter for specified url
        /// </summary>
        /// <param name="requestUrl">Request url</param>
        /// <param name="referrer">Request url referrer</param>
        /// <param name="isThirdParty">Is request for third-party resource</param>
        /// <param name="isAjaxRequest">Is request ajax</param>
        /// <param name="isSubdocument">Is subdocument</param>
        /// <param name="isObjectSubrequest">Is object sub request</param>
        /// <returns>Fired rule or null if it wasn't found</returns>
        public UrlFilterRule CheckUrlBlockingList(string requestUrl, string referrer, bool isThirdParty, bool isAjaxRequest = false, bool isSubdocument = false, bool isObjectSubrequest = false)
        {
            // Same guard as CheckWhiteList; a null or empty URL is never blocked.
            if(String.IsNullOrEmpty(requestUrl))
            {
                return null;
            }

            return m_UrlBlockingFilter.IsFiltered(requestUrl, referrer, isThirdParty, isAjaxRequest, isSubdocument, isObjectSubrequest);
        }

        #endregion
        
    }
}

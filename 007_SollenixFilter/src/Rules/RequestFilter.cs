/*
 * Routes parsed filtering rules into six stores: URL blocking, URL whitelist, URL stealth
 * whitelist, CSS, script and content. It then answers questions about HTTP requests, raw
 * connections and HTML elements. InnerFilterHttpRequest is the shared decision core: it weighs the
 * request's whitelist rule, a whitelist rule on the referrer and a blacklist rule, and, when given
 * a FilteringContext, records which rules fired on it. FilterHttpRequest turns a winning blocking
 * rule into a 500 response whose body depends on rule options and content type. Element filtering
 * defers some removals through the context's ElementsToDelete map. Content-script injection
 * encodes options as a ContentScriptParameter bitmask in a URL, which
 * GetContentScriptConfiguration later decodes into script and stylesheet text.
 */
namespace Sollenix.Filter.Rules
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Text;
    using Sollenix.Filter.Http;
    using Sollenix.Filter.Html;
    using Sollenix.Safebrowsing;
    using Logger = Commons.Utils.Logger;
    using UserAgent = Commons.Network.UserAgent;
    using DateTime = System.DateTime;
    using Newtonsoft.Json;
    using Sollenix.Commons.Utils;
    using Sollenix.Global.Localization;
    using Sollenix.Commons.Network;
    using Sollenix.Filter.Parser;
    using Sollenix.Filter.Userscripts;
    using Sollenix.Http.Protocol;
    using HttpMethod = Sollenix.Http.Protocol.HttpMethod;
    using Localization = Sollenix.Commons.Culture.Localization;

    #endregion

    /// <summary>
    /// Class of filtering rules and methods
    /// </summary>
    public class RequestFilter
    {
        /// <summary>
        /// Selector limit sent as the "limit" query parameter of the content-script URL when the
        /// browser is Internet Explorer with a known major version below 10.
        /// </summary>
        private const int CSS_MAX_SELECTORS_PER_BLOCK_IE = 3000;

        /// <summary>
        /// Selector limit sent for Internet Explorer 10 or later, and also when the IE version
        /// could not be determined.
        /// </summary>
        private const int CSS_MAX_SELECTORS_PER_BLOCK_IE10_PLUS = 65534;

        /// <summary>
        /// Element names that CheckCollapseRules will consider; any other name returns false before
        /// any URL lookup. GetElementUrl also handles "a", but "a" is not listed here, so anchors
        /// are never collapsed.
        /// </summary>
        private static readonly List<string> COLLAPSIBLE_ELEMENTS = new List<string>
		{
			"img", 
            "iframe", 
            "object", 
            "embed", 
            "script", 
            "link"
		};

        /// <summary>
        /// Created once in the constructor, exposed through UserscriptManager and used by
        /// BuildInjectionUrls to produce the extension iframe URL.
        /// </summary>
        private readonly IUserscriptManager m_UserscriptManager;

        private readonly ContentFilter m_ContentFilter;

        private readonly CssFilter m_CssFilter;

        private readonly ScriptFilter m_ScriptFilter;

        /// <summary>
        /// Holds every URL rule whose WhiteListRule flag is false, whatever its Stealth flag.
        /// </summary>
        private readonly UrlFilter m_UrlBlockingFilter;

        /// <summary>
        /// Holds whitelist URL rules without the Stealth flag; InnerFilterHttpRequest queries it
        /// for both the request URL and the referrer.
        /// </summary>
        private readonly UrlFilter m_UrlWhiteListFilter;

        /// <summary>
        /// Holds whitelist URL rules with the Stealth flag. AddRule puts a whitelist rule in
        /// exactly one of this store or m_UrlWhiteListFilter.
        /// </summary>
        private readonly UrlFilter m_UrlStealthWhiteListFilter;

        /// <summary>
        /// All stores start empty. Nothing is filtered until rules arrive through AddRule.
        /// </summary>
        public RequestFilter()
        {

            m_UserscriptManager = new UserscriptManager();
            m_UrlBlockingFilter = new UrlFilter();
            m_UrlWhiteListFilter = new UrlFilter();
            m_UrlStealthWhiteListFilter = new UrlFilter();
            m_CssFilter = new CssFilter();
            m_ScriptFilter = new ScriptFilter();
            m_ContentFilter = new ContentFilter();
        }

        /// <summary>
        ///	Gets userscript manager instance.
        /// </summary>
        public IUserscriptManager UserscriptManager
        {
            get { return m_UserscriptManager; }
        }

        /// <summary>
        ///		Adds filtering rule
        /// </summary>
        /// <param name="ruleText">Filtering rule text</param>
        /// <param name="filterId">Filter identifier</param>
        public bool AddRule(string ruleText, int filterId)
        {
            // The text is parsed with the given filter id. A null result means the text is not a
            // rule CreateRule recognises, and the method returns false without touching any store.
            FilterRule filterRule = FilterRule.CreateRule(ruleText, filterId);
            if (filterRule != null)
            {
                AddRule(filterRule);
                return true;
            }
            return false;
        }

        /// <summary>
        ///		Adds filtering rule
        /// </summary>
        /// <param name="filterRule">Filtering rule</param>
        private void AddRule(FilterRule filterRule)
        {
            if (filterRule == null) throw new ArgumentNullException("filterRule");

            // Dispatch is by runtime type. A parsed rule that is none of these four types is
            // accepted by the public AddRule, which returns true, but is stored nowhere.
            if (filterRule is UrlFilterRule)
            {
                var urlRule = (UrlFilterRule)filterRule;
                if (!urlRule.WhiteListRule)
                {
                    m_UrlBlockingFilter.AddRule(urlRule);
                }
                else
                {
                    // The Stealth flag is only consulted for whitelist rules. A blocking rule
                    // always goes to m_UrlBlockingFilter.
                    if (urlRule.Stealth)
                    {
                        m_UrlStealthWhiteListFilter.AddRule(urlRule);
                    }
                    else
                    {
                        m_UrlWhiteListFilter.AddRule(urlRule);
                    }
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
        /// Removes rules from filtering rules list
        /// </summary>
        /// <param name="ruleTexts">Filtering rules texts collection</param>
        public void RemoveRules(IEnumerable<string> ruleTexts)
        {
            // Each text is parsed and removed independently. A text that fails to parse is skipped
            // without affecting the rest.
            foreach (string ruleText in ruleTexts)
            {
                RemoveRule(ruleText);
            }
        }

        /// <summary>
        ///		Removes specific rule from filtering rules list
        /// </summary>
        /// <param name="ruleText">Filtering rule text</param>
        public void RemoveRule(string ruleText)
        {
            // The rule is rebuilt from its text with filter id 0, so the store receives a new
            // object rather than the instance that was added. Whether it matches the stored rule
            // is decided by each store's RemoveRule.
            FilterRule filterRule = FilterRule.CreateRule(ruleText, 0);
            if (filterRule == null)
            {
                return;
            }

            RemoveRule(filterRule);
        }

        /// <summary>
        ///		Removes specific rule
        /// </summary>
        /// <param name="filterRule">Filtering rule to remove</param>
        private void RemoveRule(FilterRule filterRule)
        {
            if (filterRule == null) throw new ArgumentNullException("filterRule");

            // Uses the same type, WhiteListRule and Stealth routing as AddRule, so a rule is
            // looked for in the store its flags send it to.
            if (filterRule is UrlFilterRule)
            {
                var urlRule = (UrlFilterRule)filterRule;
                if (!urlRule.WhiteListRule)
                {
                    m_UrlBlockingFilter.RemoveRule(urlRule);
                }
                else
                {
                    if (urlRule.Stealth)
                    {
                        m_UrlStealthWhiteListFilter.RemoveRule(urlRule);
                    }
                    else
                    {
                        m_UrlWhiteListFilter.RemoveRule(urlRule);
                    }
                }
            }
            else if (filterRule is CssFilterRule)
            {
                m_CssFilter.RemoveRule((CssFilterRule)filterRule);
            }
            else if (filterRule is ScriptFilterRule)
            {
                m_ScriptFilter.RemoveRule((ScriptFilterRule)filterRule);
            }
            else if (filterRule is ContentFilterRule)
            {
                m_ContentFilter.RemoveRule((ContentFilterRule)filterRule);
            }
        }

        /// <summary>
        /// Queries only the non-stealth whitelist. The URL is treated as a Document request with no
        /// referrer, no app name and third-party false. The final true sits in the position that
        /// InnerFilterHttpRequest uses for its genericBlock value.
        /// </summary>
        public UrlFilterRule FindRuleInWhitelist( string url)
        {
            UrlFilterRule urlWhitelitstRule = m_UrlWhiteListFilter.IsFiltered(url, null, null, false, ContentType.Document, true);
            return urlWhitelitstRule;
        }

        /// <summary>
        ///		Filters HTTP request
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>Http blocked response</returns>
        public HttpBlockedResponse FilterHttpRequest(FilteringContext filteringContext)
        {
            Logger.Verbose("TCP id={0} Filtering http request. With response: {1}", new object[] { filteringContext.Id, filteringContext.Response != null });
            string requestUrl = filteringContext.RequestUrl;
            string referrerHeader = filteringContext.Referrer;

            // The lookup runs before the temporary-exception check. The fired-rule properties on
            // the context are therefore updated even when the cookie then lets the request
            // through.
            UrlFilterRule filteringRule = InnerFilterHttpRequest(requestUrl, referrerHeader,
                filteringContext.AppName, filteringContext, filteringContext.IsThirdParty, filteringContext.ContentType);

            // A non-null WhitelistAdBlockerCookie allows the request whatever rule was found,
            // including an important blacklist rule.
            if (filteringContext.WhitelistAdBlockerCookie != null)
            {
                Logger.Verbose("TCP id={0} This is temporary exception, allow request.", filteringContext.Id);
                return null;
            }

            if (filteringRule == null)
            {
                Logger.Verbose("TCP id={0} No url filter rule found for {1}", new object[] { filteringContext.Id, requestUrl });
                return null;
            }

            // A whitelist rule, or a rule carrying Replace, is not turned into a blocked response.
            // Returning null lets the request proceed.
            if (filteringRule.WhiteListRule || filteringRule.Replace != null)
            {
                Logger.Verbose("TCP id={0} Filter rule {1} is found for {2}", new object[] { filteringContext.Id, filteringRule.RuleText, requestUrl });
                return null;
            }

            Logger.Verbose("TCP id={0} Black-list filter rule {1} found for {2}", new object[] { filteringContext.Id, filteringRule.RuleText, requestUrl });

            // Only a blacklist rule without Replace reaches this point.
            return CreateBlockedResponse(filteringContext, filteringRule);
        }

        /// <summary>
        ///		Filters html element
        /// </summary>
        /// <param name="element">Html element to filter</param>
        /// <param name="context">Filtering context</param>
        /// <returns>True if element is filtered/removed</returns>
        public bool FilterElement(HtmlElement element, FilteringContext context)
        {
            if (element.Name == null)
            {
                // Ignoring comments
                return false;
            }

            // When FilterContent is false, neither content rules nor collapse rules are evaluated,
            // and every element is kept.
            if (!context.FilterContent)
            {
                return false;
            }

            // WARN! WE HAVE TWO DIFFERENT METHODS CALLING THE SAME CONTEXT HASHSET. THIS CAN CAUSE MEMORY SYNC ERRORS!

            // 1. Checking content rules
            if (CheckContentFilterRules(element, context))
            {
                // A content-rule match ends the check, so an element gets at most one
                // HtmlElementRulePair from this method, and collapse rules are not evaluated for
                // it.
                return true;
            }

            // 2. Checking collapse rules
            if (CheckCollapseRules(element, context))
            {
                return true;
            }

            // Neither check matched, so the element stays in the document.
            return false;
        }

        /// <summary>
        ///		Find url filter rule for connection
        /// </summary>
        /// <param name="id">Connection ID</param>
        /// <param name="remoteEndPoint">Connection remote ip end point</param>
        /// <param name="appName">Application name</param>
        /// <returns>Url filter rule</returns>
        public UrlFilterRule FindConnectionProcessingRule(ulong id, System.Net.IPEndPoint remoteEndPoint, string appName = null)
        {
            // The endpoint's string form stands in for a URL, with no referrer, no context and
            // ContentType.TcpConnection. With a null context, content-modifying blacklist rules
            // are discarded and nothing is recorded. The winning rule is returned whether it is a
            // whitelist or a blacklist rule.
            UrlFilterRule filteringRule = InnerFilterHttpRequest(remoteEndPoint.ToString(), null, appName, null, null, ContentType.TcpConnection);
            if (filteringRule == null)
            {
                return null;
            }

            Logger.Verbose("TCP id={0} Connection is processed with rule {1}", new object[] { id, filteringRule.RuleText });
            return filteringRule;
        }

        /// <summary>
        /// Builds injection content
        /// </summary>
        /// <param name="context">Filtering context</param>
        /// <returns>Content for injection</returns>
        public string BuildInjectionUrls(FilteringContext context)
        {
            // Ticks are taken before the early return, and the finally block records the elapsed
            // time on every path, including the empty-result one.
            long start = DateTime.Now.Ticks;
            try
            {
                // With none of the three injection flags set, nothing is logged or built.
                if (!context.InjectCss && !context.InjectJs && !context.InjectExtensions)
                {
                    return string.Empty;
                }

                Logger.Verbose("TCP id={0} Building document injection content for {1}", context.Id, context.RequestUrl);

                var builder = new StringBuilder();
                // A single content-script link serves both CSS and JS. The individual options
                // travel in its "mask" parameter, built by GetContentScriptParameter.
                if (context.InjectCss || context.InjectJs)
                {
                    var scriptUrl = BuildContentScriptUrl(context);
                    builder.AppendLine(scriptUrl);

                    Logger.Verbose("TCP id={0} Finished building injection content. Length={1}", context.Id, builder.Length);
                }

                // The extension iframe link is skipped for XHTML responses, and also when the
                // userscript manager returns an empty URL for this page.
                if (context.InjectExtensions && !HttpMimeUtils.IsXhtml(context.Response))
                {
                    var iframeUrl = m_UserscriptManager.BuildInjectionUrl(context.RequestUrl);
                    if (!string.IsNullOrEmpty(iframeUrl))
                    {
                        builder.AppendLine(iframeUrl);
                    }
                }

                return builder.ToString();
            }
            finally
            {
                context.Statistics.AddContentInjectionTime(DateTime.Now.Ticks - start);
            }
        }

        /// <summary>
        /// Builds injection content
        /// </summary>
        /// <param name="filteringContext"></param>
        /// <param name="domainName"> </param>
        /// <param name="limit"> </param>
        /// <param name="contentScriptParameter"></param>
        /// <returns>Content for injection</returns>
        public ContentScriptConfiguration GetContentScriptConfiguration(FilteringContext filteringContext,
            string domainName, int limit, ContentScriptParameter contentScriptParameter)
        {
            // Decodes the ContentScriptParameter bits, the same bits GetContentScriptParameter
            // sets, into the script and stylesheet text returned to the content script.
            var result = new ContentScriptConfiguration();
            var builder = new StringBuilder();
            
            var injectJs = CheckContentScriptParameter(contentScriptParameter, ContentScriptParameter.InjectJs);
 			var injectStealth =  CheckContentScriptParameter(contentScriptParameter, ContentScriptParameter.InjectStealth);
            var isReferrerHidden = CheckContentScriptParameter(contentScriptParameter, ContentScriptParameter.IsReferrerHidden);
			var injectCss = CheckContentScriptParameter(contentScriptParameter, ContentScriptParameter.InjectCss);
			var injectGeneric = CheckContentScriptParameter(contentScriptParameter, ContentScriptParameter.InjectGeneric);
            var referrerRuleJsInject = CheckContentScriptParameter(contentScriptParameter, ContentScriptParameter.ReferrerRuleJsInject);
            var referrerRuleElemhide = CheckContentScriptParameter(contentScriptParameter, ContentScriptParameter.ReferrerRuleElemhide);


            // Script content is built only when the InjectJs bit is set. Stealth content is added
            // only when InjectStealth is also set and a StealthModeFilter exists.
            if (injectJs)
            {
                builder.AppendLine(m_ScriptFilter.BuildInjectionContent( domainName));

            	if (FilteringServiceLocator.FilteringManager.StealthModeFilter != null)
            	{
					if (injectStealth)
					{
						// The applied stealth options are saved on the context before
						// BuildInjectionContent runs with that same context.
						FilteringServiceLocator.FilteringManager.StealthModeFilter.SaveInjectedAppliedStealthModeOptions(filteringContext);

						var content = FilteringServiceLocator.FilteringManager.StealthModeFilter.BuildInjectionContent(filteringContext, isReferrerHidden);
						builder.AppendLine(content);
					}
				}

            }
            // When InjectJs is unset, the builder is empty and Script becomes an empty string.
            result.Script = builder.ToString();

            // CommonCss is assigned only when both InjectCss and InjectGeneric are set. Otherwise
            // it keeps whatever default ContentScriptConfiguration gives it.
            if (injectCss)
            {
                if (injectGeneric)
                {
                    result.CommonCss = limit == -1
                        ? m_CssFilter.GetCommonCss() //Because old injection script doesn't save info about browser buform, we save value == -1  
                        : m_CssFilter.BuildStyleSheet(true, null, -1); //New injection script doesn't save in it; we use new methods.
                }
            }
            if (injectCss)
            {
                // SpecificCss and ExtendedCss are built for the requested domain. The same
                // injectGeneric flag decides whether generic rules are mixed in, and the limit
                // caps selectors for IE.
                result.SpecificCss = m_CssFilter.BuildStyleSheet(injectGeneric, domainName, limit);
                result.ExtendedCss = m_CssFilter.BuildCssExtendedSyntax(domainName, injectGeneric);
            }

            // The two referrer-rule bits are echoed back to the content script unchanged.
            result.FilteringContext = new ContentScriptFilteringContext(referrerRuleJsInject, referrerRuleElemhide);

            return result;
        }

        #region Private methods

        /// <summary>
        ///		Filters HTTP request
        /// </summary>
        /// <param name="requestUrl">Http request url</param>
        /// <param name="referrer">Http request referrer header value</param>
        /// <param name="filteringContext">Filtering context</param>
        /// <returns>UrlFilterRule rule if this request is filtered</returns>
        private UrlFilterRule InnerFilterHttpRequest(string requestUrl, string referrer, string appName, FilteringContext filteringContext, bool? isThirdParty, ContentType contentType)
        {
            // Callers that pass no context, such as connection lookups and collapse checks, skip
            // the stealth lookup and leave no trace on any context.
            if (filteringContext != null)
            {
                // Stealth exceptions are looked up first for the request itself. Only when that
                // finds nothing is the referrer checked, as a Document request. The result is
                // stored on the context and never changes the rule this method returns.
                Logger.Verbose("TCP id={0} Looking for URL rules", filteringContext.Id);

                //First of all, we're trying to find $stealth exception rule
                filteringContext.FiredStealthWhiteListFilterRule = m_UrlStealthWhiteListFilter.IsFiltered(requestUrl, referrer, appName, isThirdParty, contentType, true)
                    ?? m_UrlStealthWhiteListFilter.IsFiltered(referrer, referrer, appName, null, ContentType.Document, true);


                if (filteringContext.FiredStealthWhiteListFilterRule != null)
                {
                    Logger.Verbose("TCP id={0} Fired $stealth rule found: {1}", filteringContext.Id,filteringContext.FiredStealthWhiteListFilterRule.RuleText);
                }
            }

            // The request's own whitelist match is looked up with generic rules allowed (true).
            UrlFilterRule urlWhitelitstRule = m_UrlWhiteListFilter.IsFiltered(requestUrl, referrer, appName, isThirdParty, contentType, true);

            // First of all we should find out rule for referrer
            UrlFilterRule urlReferWhitelitstRule = m_UrlWhiteListFilter.IsFiltered(referrer, referrer, appName, null, ContentType.Document, true);

            // The referrer's whitelist rule can weaken blocking. With GenericBlock set,
            // genericBlock becomes false and is passed to the blacklist lookup. With UrlBlock set,
            // urlBlock becomes false and the method later returns the referrer rule. With no
            // referrer rule, both stay true.
            bool genericBlock = urlReferWhitelitstRule == null || !urlReferWhitelitstRule.GenericBlock;
            bool urlBlock = urlReferWhitelitstRule == null || !urlReferWhitelitstRule.UrlBlock;

            // Then search within black list rules
            var urlBlacklitstRule = m_UrlBlockingFilter.IsFiltered(requestUrl, referrer, appName, isThirdParty, contentType, genericBlock);
            // Without a context, content-modifying blacklist rules are dropped, so connection
            // lookups and collapse checks never act on them.
            if (urlBlacklitstRule != null && filteringContext == null && urlBlacklitstRule.IsContentModifyingRule)
            {
                urlBlacklitstRule = null;
            }

            // The whitelist wins unless only the blacklist rule is important. For example, a
            // non-important whitelist rule with an important blacklist rule falls through to the
            // blacklist path, while an important whitelist rule wins in every case.
            if (urlWhitelitstRule != null)
            {
                // If this white-list rule is important or if black-list rule is NOT important, then we should return whitelist rule
                if (urlWhitelitstRule.IsImportant || urlBlacklitstRule == null || !urlBlacklitstRule.IsImportant)
                {
                    if (filteringContext != null)
                    {
                        Logger.Verbose("TCP id={0} White list rule found: {1}", filteringContext.Id, urlWhitelitstRule);
                        filteringContext.FiredWhiteListFilterRule = urlWhitelitstRule;
                    }
                    return urlWhitelitstRule;
                }
            }
            // Cleared whenever the request's whitelist rule is absent or has lost to an important
            // blacklist rule.
            if (filteringContext != null)
            {
                filteringContext.FiredWhiteListFilterRule = null;
            }

            // The referrer rule is recorded only if it actually weakened blocking through
            // GenericBlock or UrlBlock.
            if (!genericBlock || !urlBlock)
            {
                // we didn't found whitelist rule but found whitelist rule for referer
                if (filteringContext != null)
                {
                    Logger.Verbose("TCP id={0} Referrer white list rule found: {1}", filteringContext.Id, urlReferWhitelitstRule);
                    filteringContext.FiredReferrerWhiteListFilterRule = urlReferWhitelitstRule;
                }
            }
            else
            {
                if (filteringContext != null)
                {
                    filteringContext.FiredReferrerWhiteListFilterRule = null;
                }
            }

            // With urlBlock false, the referrer rule is returned even when a blacklist rule
            // matched. It came from m_UrlWhiteListFilter, so its WhiteListRule is true and
            // FilterHttpRequest lets the request through.
            if(!urlBlock)
            {
                if (filteringContext != null)
                {
                    filteringContext.FiredUrlFilterRule = null;
                }
                return urlReferWhitelitstRule;
            }

            // A blacklist match replaces any referrer rule recorded above. When there is no
            // blacklist match, FiredReferrerWhiteListFilterRule keeps the value set above.
            if (urlBlacklitstRule != null && filteringContext != null)
            {
                Logger.Verbose("TCP id={0} Black list rule found: {1}", filteringContext.Id, urlBlacklitstRule);
                filteringContext.FiredUrlFilterRule = urlBlacklitstRule;
                filteringContext.FiredReferrerWhiteListFilterRule = null;
            }
            else
            {
                if (filteringContext != null)
                {
                    filteringContext.FiredUrlFilterRule =  null;
                }
            }

            // Null when no rule applies; otherwise a blacklist rule, possibly important, that beat
            // any whitelist rule.
            return urlBlacklitstRule;
        }

        /// <summary>
        ///     Creates blocked http response, so the request won't be sent to remote host
        /// </summary>
        /// <param name="context">Request context</param>
        /// <param name="rule">Request rule</param>
        /// <returns>Http response or null if we don't want to block this request</returns>
        private HttpBlockedResponse CreateBlockedResponse(FilteringContext context, UrlFilterRule rule)
        {
            // The checks run in order. BlockPopups gives the HTML block page, then the
            // empty-response option, then the MP4 replacement, then image requests get a
            // transparent PNG and script requests a JS message. Anything else gets the HTML block
            // page.
            HttpBlockedResponse response;
            if (rule.BlockPopups)
            {
                response = CreateBlockedResponse(CreateBlockedPageContent(context, rule), "text/html; charset=utf-8");
            }
            else if (rule.IsEmptyResponse)
            {
                response = HttpBlockedResponse.CreateEmptyResponse();
            }
            else if (rule.ReplaceWithMp4)
            {
                response = HttpBlockedResponse.CreateResponse(Properties.Resources.video_mp4, "video/mp4");
            }
            else if (context.IsContentType(ContentType.Image))
            {
                response = CreateBlockedResponse(Properties.Resources.transparent, "image/png");
            }
            else if (context.IsContentType(ContentType.Script) || context.IsContentType(ContentType.ScriptOrStyleSheet))
            {
                response = CreateBlockedResponse(FilteringGlobalSettings.BLOCKED_BY_SOLLENIX_JS_MESSAGE, "text/javascript");
            }
            else
            {
                response = CreateBlockedResponse(CreateBlockedPageContent(context, rule), "text/html; charset=utf-8");
            }

            // The rule's text form is attached to the response whatever body branch was chosen
            // above.
            response.SollenixRule = rule.ToStringForSollenixRuleHeader();

            //This will resolve webrtc problem
            if(HttpMethod.HasEntityBody(context.Request.Method)
                || context.IsThirdParty.GetValueOrDefault(false))
            {
                // Requests whose method has a body, and third-party requests, get a non-keep-alive
                // response. An unknown IsThirdParty counts as false.
                response.IsKeepAlive = false;
            }

            // With an Origin header, that origin is echoed with credentials allowed. Without one,
            // "*" is sent and credentials are not allowed, since CORS forbids credentials with a
            // wildcard origin.
            var origin = context.Request.Origin;
            if (origin != null)
            {
                response.Headers.SetHeader("Access-Control-Allow-Origin", origin);
                response.Headers.SetHeader("Access-Control-Allow-Credentials", "true");
            }
            else
            {
                response.Headers.SetHeader("Access-Control-Allow-Origin", "*");
            }

            var requestHeaders = context.Request.Headers;

            // Preflight request headers and method are echoed back as allowed, so the blocked
            // response answers a CORS preflight with whatever was asked for.
            if (requestHeaders.ContainsKey("Access-Control-Request-Headers"))
            {
                var requestHeadersHeader = requestHeaders.GetHeader("Access-Control-Request-Headers");                
                response.Headers.SetHeader("Access-Control-Allow-Headers", requestHeadersHeader);
            }

            if (requestHeaders.ContainsKey("Access-Control-Request-Method"))
            {
                var requestMethodHeader = requestHeaders.GetHeader("Access-Control-Request-Method");
                response.Headers.SetHeader("Access-Control-Allow-Methods", requestMethodHeader);
            }

            return response;
        }

        /// <summary>
        ///     Creates blocked http response, so the request won't be sent to remote host
        /// </summary>
        /// <param name="content">Response block page contents</param>
        /// <param name="contentType">Response content-type</param>
        /// <returns>Http response or null if we don't want to block this request</returns>
        private HttpBlockedResponse CreateBlockedResponse(byte[] content, string contentType)
        {
            // Every body-carrying block response built through this overload uses status 500
            // "Request Blocked". The empty-response and MP4 branches use other HttpBlockedResponse
            // factories.
            return HttpBlockedResponse.CreateResponse(500, "Request Blocked", content, contentType);
        }

        /// <summary>
        ///     Creates block page content, if the user is loading web page.
        /// </summary>
        /// <param name="filteringContext">Filtering context</param>
        /// <param name="rule">Request rule</param>
        /// <returns>Content if we want to block the whole page. Otherwise null.</returns>
        private byte[] CreateBlockedPageContent(FilteringContext filteringContext, UrlFilterRule rule)
        {
            // Loads the localized strings whose resource names start with "BlockedPage_" for the
            // application language. They reach the page under the "l18n" key.
            var dict = ResourcesUtils.GetLocalizationResources(Properties.Resources.ResourceManager,
                Localization.ApplicationLanguage, "BlockedPage_", true, true);

            // These values are serialized to JSON for the block page. The cookie name is derived
            // from the request URL with the AdBlocker cookie type, the same kind of cookie whose
            // presence FilterHttpRequest checks through WhitelistAdBlockerCookie.
            var arguments = new Dictionary<string, object>
                {
                    {"locale", Localization.ApplicationLanguage},
                    {"domainName", filteringContext.Request.Host},
                    {"ruleText", rule.RuleText},
                    {"requestMethod", filteringContext.Request.Method},
                    {"requestUrl", filteringContext.RequestUrl},
                    {"l18n", dict},
                    {"blockPopups", rule.BlockPopups},
                    {"cookieName", WhitelistCookieManager.GenerateCookieName(filteringContext.RequestUrl, WhitelistCookieManager.CookieType.AdBlocker)}
                };
            var serializeObject = JsonConvert.SerializeObject(arguments);

            // string.Replace substitutes every occurrence of the placeholder in the page template.
            // The result is encoded as UTF-8 to match the charset declared by the caller.
            var blockedPage = Properties.Resources.blocked_page.Replace("{JSON_PLACEHOLDER}", serializeObject);
            return Encoding.UTF8.GetBytes(blockedPage);
        }

        #region Element filtering

        /// <summary>
        ///     Checks content filter rules for html element
        /// </summary>
        /// <param name="element">Html elemtn</param>
        /// <param name="context">Filtering context</param>
        /// <returns>True if content filter is applied</returns>
        private bool CheckContentFilterRules(HtmlElement element, FilteringContext context)
        {
            // Elapsed ticks are added to the content-filter statistics in the finally block, on
            // every return path.
            long start = DateTime.Now.Ticks;
            try
            {
                if (m_ContentFilter == null)
                {
                    return false;
                }

                // Content filter works only with non-whitelisted documents
                // Check if current element is going to be deleted
                if (context.ElementsToDelete.Count > 0 && context.ElementsToDelete.ContainsKey(element))
                {
                    // The element was registered as a parent by an earlier call, in which a
                    // descendant matched a rule with ParentElements. It is now removed with that
                    // stored rule.
                    var contentRule = context.ElementsToDelete[element];
                    Logger.Verbose("TCP id={0} Filtered element {1} ({2}-{3}) with rule {4}", context.Id, element, element.StartTagStartIdx, element.EndTagEndIdx, contentRule);

                    context.FiredContentRules.Add(new HtmlElementRulePair(element,contentRule, null));
                    return true;
                }

                // Looking for filter rule
                var filteringRule = m_ContentFilter.IsFiltered(element, context.RequestDomainName);
                if (filteringRule == null)
                {
                    return false;
                }

                // For rules with ParentElements, the matching element itself is kept. The rule's
                // SearchForParentElement picks an ancestor to remove instead.
                if (filteringRule.ParentElements != null && filteringRule.ParentElements.Count > 0)
                {
                    // If we found filtering rule and it has parentElements property
                    // We won't remove element now. Instead, we need to save parent element for removal
                    var parent = filteringRule.SearchForParentElement(element);
                    // No parent found, or the parent is already registered. Each parent is stored
                    // once, with the first rule that named it.
                    if (parent == null || context.ElementsToDelete.ContainsKey(parent))
                    {
                        // We don't need to delete it
                        return false;
                    }

                    // Remember parent to delete it when we find it in the response
                    context.ElementsToDelete.Add(parent, filteringRule);

                    Logger.Verbose("TCP id={0} Rule {1} has been fired on element {2} ({3}-{4}). Parent element is {5}",
                                context.Id, filteringRule, element, element.StartTagStartIdx, element.EndTagEndIdx, parent);

                }
                else
                {
                    Logger.Verbose("TCP id={0} Filtered element {1} ({2}-{3}) with rule {4}", context.Id, element, element.StartTagStartIdx, element.EndTagEndIdx, filteringRule);

                    context.FiredContentRules.Add(new HtmlElementRulePair(element, filteringRule, null));
                    return true;
                }

                // The parent was registered but the current element stays. The parent is removed
                // only if FilterElement is later called with it.
                return false;
            }
            finally
            {
                context.Statistics.AddContentFilterTime(DateTime.Now.Ticks - start);
            }
        }

        /// <summary>
        ///     Checks collapse rules for specific element
        /// </summary>
        /// <param name="element">Html element to filter</param>
        /// <param name="context">Filtering context</param>
        /// <returns>True if we should collapse this html element</returns>
        private bool CheckCollapseRules(HtmlElement element, FilteringContext context)
        {
            long start = DateTime.Now.Ticks;
            try
            {
                // Only names in COLLAPSIBLE_ELEMENTS are considered; any other element is never
                // collapsed.
                if (!COLLAPSIBLE_ELEMENTS.Contains(element.Name))
                {
                    return false;
                }

                // A null or empty result means no usable URL, for example a missing attribute or a
                // "data:" URL, so there is nothing to check.
                string elementUrl = GetElementUrl(element, context);
                if (string.IsNullOrEmpty(elementUrl))
                {
                    return false;
                }

                string siteUrl = context.RequestUrl;
                // Third-party status compares the element URL with the page URL, and the content
                // type is derived from the element name. For example, an img on another site is
                // checked as a third-party request of the type derived from "img".
                var isThirdParty = UrlUtils.IsThirdPartyRequest(elementUrl, siteUrl);
                var contentType = HttpMimeUtils.GetContentTypeByElementName(element.Name);

                // The page URL acts as the referrer. The null context keeps this lookup from
                // overwriting the fired-rule properties of the page request, and makes
                // content-modifying blacklist rules count as no match.
                UrlFilterRule filterRule = InnerFilterHttpRequest(elementUrl, siteUrl, context.AppName, null, isThirdParty, contentType);

                // Only a real blocking result collapses the element. Whitelist, Replace and
                // empty-response rules leave it in place.
                if (filterRule != null && !filterRule.WhiteListRule && filterRule.Replace == null && !filterRule.IsEmptyResponse)
                {
                    Logger.Verbose("TCP id={0} Collapsed element {1} ({2}-{3}) with rule {4}", context.Id, element, element.StartTagStartIdx, element.EndTagEndIdx, filterRule);

                    // The resolved element URL is stored with the pair, unlike content-rule pairs,
                    // which pass null.
                    context.FiredContentRules.Add(new HtmlElementRulePair(element, filterRule, elementUrl));
                    return true;
                }

                return false;
            }
            finally
            {
                context.Statistics.AddCollapseTime(DateTime.Now.Ticks - start);
            }
        }

        #endregion

        #region injection


        /// <summary>
        /// Builds javascript URL to inject content script (cosmetic)
        /// </summary>
        /// <param name="context">Http filter context</param>
        /// <returns>Content script js url</returns>
        private static string BuildContentScriptUrl(FilteringContext context)
        {
            // The timestamp of the last rule change goes into the URL, so the script URL changes
            // whenever LastModifiedTime changes.
            string timeStamp = FilteringServiceLocator.FilteringManager.LastModifiedTime.ToString();
            var parameter = GetContentScriptParameter(context);

            // "mask" carries the ContentScriptParameter bits as an integer, and
            // GetContentScriptConfiguration tests the same bits.
            var requestCollection = new Dictionary<string, string>
                {
                    {"ts", timeStamp},
                    {"domain", context.RequestDomainName},
                    {"mask", ((int) parameter).ToString()}
                };

            var browser = context.UserAgent.Browser;
            // The limit parameter is added only for Internet Explorer. For example, IE 9 gets
            // CSS_MAX_SELECTORS_PER_BLOCK_IE, while IE 11 or an unknown version gets
            // CSS_MAX_SELECTORS_PER_BLOCK_IE10_PLUS. Other browsers send no limit.
            if (browser != null && browser.Name == Browser.INTERNET_EXPLORER.Name)
            {
                var version = context.UserAgent.BrowserVersion;
                int limit = (version == null || version.Major >= 10) ? CSS_MAX_SELECTORS_PER_BLOCK_IE10_PLUS : CSS_MAX_SELECTORS_PER_BLOCK_IE;

                requestCollection.Add("limit", limit.ToString());
            }

            // Parameters are joined with "&amp;" because the link is written into HTML markup.
            string request = UrlUtils.DictionaryToQuery(requestCollection, "&amp;");
            // Produces a protocol-relative URL ("//host/path?query") on the injection domain, so
            // it follows the page's own scheme.
            string url = string.Format("//{0}{1}?{2}", InjectionSettings.InjectionDomainName, "/sollenix-ajax-api/injections/content-script.js", request);

            // The wrapped link is what BuildInjectionUrls appends as one line of the injection
            // content.
            return FilteringGlobalSettings.WrapScriptLink(url);
        }

        private static ContentScriptParameter GetContentScriptParameter(FilteringContext context)
        {
            // Each context setting maps to one flag, starting from None, so a context with no
            // settings yields a zero mask.
            var parameter = ContentScriptParameter.None;

            if (context.InjectCss)
            {
                parameter |= ContentScriptParameter.InjectCss;
            }

            if (context.InjectJs)
            {
                parameter |= ContentScriptParameter.InjectJs;
            }

            if (context.InjectGenericCss)
            {
                parameter |= ContentScriptParameter.InjectGeneric;
            }

			// The stealth bit depends on StealthModeFilter.IsApplicable. The hidden-referrer bit
			// is set separately from the applied stealth options, so either can be set without the
			// other.
			if (Filter.StealthMode.StealthModeFilter.IsApplicable(context))
			{
				parameter |= ContentScriptParameter.InjectStealth;			
			}

			if ((context.AppliedStealthModeOptions & Global.Model.Enums.StealthModeOption.HidingReferrer) != 0)
			{
				parameter |= ContentScriptParameter.IsReferrerHidden;
			}

            if (context.ReferrerRuleElemhide)
            {
                parameter |= ContentScriptParameter.ReferrerRuleElemhide;
            }

            if (context.ReferrerRuleJsInject)
            {
                parameter |= ContentScriptParameter.ReferrerRuleJsInject;
            }

            return parameter;
        }

        private bool CheckContentScriptParameter(ContentScriptParameter checkedContentScriptParameter, ContentScriptParameter targetContentScriptParameter)
        {
            // True if any bit of the target is also set in the checked value. For a single-flag
            // target, that means the flag is present.
            return (checkedContentScriptParameter & targetContentScriptParameter) != 0;
        }


        #endregion

        #region Element URL processing

        /// <summary>
        ///		Gets the most appropriate url for filtered element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="context">The context.</param>
        /// <returns>Filtered url</returns>
        private static string GetElementUrl(HtmlElement element, FilteringContext context)
        {
            // img, iframe, embed and script use src. If src is absent, the break falls through to
            // the data-rocketsrc lookup below. object has its own lookup. a and link use href and
            // never look at data-rocketsrc.
            switch (element.Name)
            {
                case "img":
                case "iframe":
                case "embed":
                case "script":
                    {
                        // Getting src attribute value
                        var attribute = element.GetAttribute("src");
                        if (attribute != null)
                        {
                            // A present src returns here even when it resolves to null, for
                            // example "data:". In that case data-rocketsrc is not consulted.
                            return GetAbsoluteUrl(attribute.Value, context, element.Context);
                        }
                    }
                    break;
                case "object":
                    return GetObjectUrl(element, context);

                case "a":
                case "link":
                    {
                        // Getting href attribute value
                        var attribute = element.GetAttribute("href");
                        if (attribute != null)
                        {
                            return GetAbsoluteUrl(attribute.Value, context, element.Context);
                        }
                    }
                    return null;
                default:
                    return null;
            }

            // RocketJS support
            var rocketSrcAttribute = element.GetAttribute("data-rocketsrc");
            // Reached only for img, iframe, embed or script elements without a src attribute. For
            // example, a script with only data-rocketsrc="x.js" resolves x.js.
            if (rocketSrcAttribute != null)
            {
                return GetAbsoluteUrl(rocketSrcAttribute.Value, context, element.Context);
            }

            return null;
        }

        /// <summary>
        /// Gets url for html &lt;object&gt; element.
        /// </summary>
        /// <param name="element">Html element</param>
        /// <param name="context">Filtering context</param>
        /// <returns>Html object element source url</returns>
        private static string GetObjectUrl(HtmlElement element, FilteringContext context)
        {
            // First we're trying to get data attribute
            var dataAttribute = element.GetAttribute("data");
            // The object's data attribute takes priority over any src on a child embed.
            if (dataAttribute != null)
            {
                return GetAbsoluteUrl(dataAttribute.Value, context, element.Context);
            }

            // If data attribute is not set, we're trying to find src attribute in underlying embed element
            var childEmbed = element.GetChildElement("embed");
            if (childEmbed != null)
            {
                var srcAttribute = childEmbed.GetAttribute("src");
                if (srcAttribute != null)
                {
                    // The child embed's src is resolved with the object element's parsing context.
                    return GetAbsoluteUrl(srcAttribute.Value, context, element.Context);
                }
            }

            // Return null if we can't find element source
            return null;
        }

        /// <summary>
        /// Gets absolute URL form relative
        /// </summary>
        /// <param name="url">URL (may be relative)</param>
        /// <param name="context">Filtering context</param>
        /// <param name="parsingContext">Html parsing context</param>
        /// <returns>Absolute URL</returns>
        private static string GetAbsoluteUrl(string url, FilteringContext context, ParsingContext parsingContext)
        {
            // Empty input and "data:" URLs produce null, which callers treat as "no URL to
            // filter".
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            if (url.StartsWith("data:"))
            {
                return null;
            }

            // A pending base value is applied once. It is made absolute against the current
            // BaseUri and, if well formed, replaces context.BaseUri. It is then cleared even when
            // malformed, so later URLs in the same parsing context reuse the updated BaseUri.
            if (parsingContext != null && parsingContext.Base != null)
            {
                // Resolving relative base address
                // http://www.w3schools.com/tags/tag_base.asp
                string fullBase = UrlUtils.GetAbsoluteUrl(context.BaseUri, parsingContext.Base);
                if (Uri.IsWellFormedUriString(fullBase, UriKind.Absolute))
                {
                    context.BaseUri = UrlUtils.GetBaseUri(new Uri(fullBase));
                }
                parsingContext.Base = null;
            }

            // Resolution always uses context.BaseUri, which the branch above may just have
            // changed. That shared context value affects every later resolution for this document.
            return UrlUtils.GetAbsoluteUrl(context.BaseUri, url);
        }
        #endregion

        #endregion
    }
}

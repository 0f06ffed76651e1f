using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ValbeTor.TrafInsp.Database;
using ValbeTor.TrafInsp.Domain.Model;
using ValbeTor.TrafInsp.Domain.Service;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Commons.Orm;
using SolleNix.Utils.Orm;
using Sollenix.Filter;
using Sollenix.Filter.Parser;
using Sollenix.Filter.Rules;
using Sollenix.Filter.Userscripts;
using Sollenix.Http;
using Sollenix.Http.Protocol;
using Sollenix.Html;
using Sollenix.Filter.Html;
using RuleSizing;
using TrafInsp;

namespace Sollenix.TrafInsp.Domain.Service
{
    /// <summary>
    ///     AdblockService class handles block ad filtering events and calls handlers
    /// </summary>
    public class AdBlockService : IAdBlockService
    {
        #region Private fields

        /// <summary>
        ///     Plugin host object
        /// </summary>
        private readonly IApplicationService _applicationService;

        /// <summary>
        ///     Lock object to synchronize request filter changing
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        ///     Sollenix filter request core object
        /// </summary>
        private RequestFilter _requestFilter;

        /// <summary>
        ///     FilterListRules mapper
        /// </summary>
        private DataMapper<FilterListRule> _subscriptionRulesMapper;
        
        #endregion

        #region Constructors

        /// <summary>
        ///     Constructor. Creates the object and subscribe to required events.
        /// </summary>
        /// <param name="applicationService">Plugin host</param>
        public AdBlockService(IApplicationService applicationService)
        {
            Logger.Info("(AdBlockService) initializing");

            _applicationService = applicationService;

            // The filter is built before the handlers are attached, so requests served right after
            // construction already have a rule set if configuration exists.
            ApplyFilterConfiguration();

            _applicationService.ConfigurationChanged += OnConfigurationChanged;
            _applicationService.FilterVersionChanged += OnFiltersVersionChange;

            Logger.Info("(AdBlockService) initialized");
        }

        #endregion

        #region Private properties

        /// <summary>
        ///     Request filter, accessed under lock
        /// </summary>
        private RequestFilter Requestfilter
        {
            get
            {
                // Reads and writes take the same lock so the filter reference is swapped
                // atomically while other threads are filtering.
                lock (locker)
                {
                    return _requestFilter;
                }
            }
            set
            {
                lock (locker)
                {
                    _requestFilter = value;
                }
            }
        }

        #endregion

        #region IAdBlockService implementation

        /// <summary>
        ///     Fired when blockign is happened
        ///     If there are no subscribers, blocking event is not fired
        /// </summary>
        public event EventHandler<AdvertsBlockedEventArgs> AdvertsBlocked;

        /// <summary>
        ///     Check if request content should be filtered
        /// </summary>
        /// <param name="statusCode">Http response code</param>
        /// <param name="contentType">Request content type</param>
        /// <returns>True if request should be probably filtered</returns>
        public bool ShouldFilter(int statusCode, string contentType)
        {
            // Only a successful HTML response is rewritten; redirects, errors and other content
            // types pass through unchanged. A content type with a charset suffix such as
            // "text/html; charset=utf-8" still matches because of the prefix test.
            return statusCode == 200 && !string.IsNullOrEmpty(contentType) && contentType.StartsWith("text/html");
        }

        /// <summary>
        ///     Check if URL is blocked
        ///     Used for blocking ads unencrypted http requests ("firstRequest")
        /// </summary>
        /// <param name="requestUrl">Request URL</param>
        /// <param name="referrerUrl">Referrer URL</param>
        /// <param name="request">Http request (to determine method)</param>
        /// <returns>True if URL is blocked</returns>
        public bool IsUrlFiltered(string requestUrl, string referrerUrl, HTTPRequest request)
        {
            var requestMethod = request.Method;
            // A CONNECT request names only the tunnel target, so it is matched as a GET for the
            // same URL so that URL rules still apply to it.
            if ("CONNECT".Equals(request.Method, StringComparison.InvariantCultureIgnoreCase))
            {
                requestMethod = "GET";
            }

            var httpRequest = new HttpRequest(requestMethod, new Uri(requestUrl));
            httpRequest.Headers.AddHeader("Referer", referrerUrl);
            var context = new FilteringContext(httpRequest);

            Requestfilter.FilterHttpRequest(context);

            // A fired whitelist rule means the URL is explicitly allowed, so only a non-whitelist
            // rule counts as a block.
            var blocked = context.FiredUrlFilterRule != null && !context.FiredUrlFilterRule.WhiteListRule;

            if (blocked)
            {
                // The listener always receives a list, here holding exactly the one URL rule that
                // fired.
                var rules = new List<FilterRule>();
                rules.Add(context.FiredUrlFilterRule);
                OnAdvertsBlocked(rules);
            }

            return blocked;
        }

        /// <summary>
        ///     Filter HTTP response content.
        ///     Removes element according to CSS rules. Injects style with "display: none" to hide elements matching cosmetic rules.
        /// </summary>
        /// <param name="requestUrl">Request URL</param>
        /// <param name="referrer">Referrer header value</param>
        /// <param name="content">Content to be filtered</param>
        /// <param name="statusCode">Response status code</param>
        /// <param name="contentType">Response content type</param>
        /// <param name="fireAdvertsBlockedEvent">True if we should reort about blocked adverts in the event</param>
        /// <returns>Filtered content</returns>
        public byte[] FilterContent(string requestUrl, string referrer, byte[] content, int statusCode,
            string contentType, bool fireAdvertsBlockedEvent)
        {
            MemoryStream contentInStream = null;
            Encoding charset = null;
            ContentEditor contentEditor = null;
            FilteringContext context = null;
            byte[] result;

            // Empty or missing content is returned as given, without parsing.
            var shouldFilter = ShouldFilter(statusCode, contentType) && content != null && content.Length > 0;

            if (shouldFilter)
            {
                // The charset from the Content-Type header tells the parser how to decode the
                // bytes.
                charset = HttpUtils.GetCharsetFromContentType(contentType);
                context = new FilteringContext(new HttpRequest("GET", new Uri(requestUrl)) { Referer = referrer });
                contentEditor = new ContentEditor(context, _requestFilter);
                contentInStream = new MemoryStream(content);
                // Rewinds to the start so the parser reads the whole body.
                contentInStream.Seek(0, SeekOrigin.Begin);
            }

            if (shouldFilter)
                using (contentInStream)
                using (var output = new MemoryStream())
                {
                    // The parser reads from the input stream and writes the edited HTML to the
                    // output stream; the editor records fired rules
                    // in the context.
                    var parser = new ContentEditingHtmlParser(contentInStream, output, charset, contentEditor);
                    parser.StartEdit();

                    // Reporting only if fireAdvertsBlockedEvent is true
                    if (fireAdvertsBlockedEvent)
                    {
                        // Fired rules are gathered from the context only after StartEdit returns,
                        // because the parser fills the context while editing.
                        OnAdvertsBlocked(ConstructFiredRulesList(context));
                    }

                    result = output.ToArray();
                }
            else
                result = content;

            return result;
        }

        #endregion

        #region Event handlers

        /// <summary>
        ///     Calls AdvertsBlocked event if possible
        /// </summary>
        /// <param name="firedRules">List of rules fired</param>
        protected void OnAdvertsBlocked(List<FilterRule> firedRules)
        {
            // With no subscribers the rule sizes are not summed at all.
            if (AdvertsBlocked == null)
            {
                return;
            }
            
            var blockedAdsSize = RuleSizeCalculator.SumRuleSizes(firedRules);
            
            // The first argument is the number of fired rules; the second is the summed size of
            // those rules.
            AdvertsBlocked(this, new AdvertsBlockedEventArgs(firedRules.Count, blockedAdsSize));
        }

        /// <summary>
        ///     Configuration loaded / changed
        /// </summary>
        /// <param name="sender">Sender. Usually is not valid.</param>
        /// <param name="e">Event args</param>
        protected void OnConfigurationChanged(object sender, EventArgs e)
        {
            // The mapper is rebuilt from the current plugin data folder before reloading, so rules
            // are read from the database of the new configuration.
            var config = _applicationService.PluginConfiguration;
            var databaseManager = new DatabaseManager(config.GetPluginDataFolder());
            _subscriptionRulesMapper = MappingController.GetInstance(databaseManager.ConnectionString,
                databaseManager.DbProviderFactory).GetMapper<FilterListRule>(null, null);
            ApplyFilterConfiguration();
        }

        /// <summary>
        ///     Handles filter version change.
        ///     Reloads filter by calling ApplyFilterConfiguration method.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        protected void OnFiltersVersionChange(object sender, EventArgs e)
        {
            ApplyFilterConfiguration();
        }

        #endregion

        #region Private methods

        private List<FilterRule> ConstructFiredRulesList(FilteringContext context)
        {
            var rules = new List<FilterRule>();

            // Both content rules and element deletions are counted, so one page can report several
            // blocked ads.
            if (context.FiredContentRules.Count > 0)
            {
                foreach (var pair in context.FiredContentRules)
                {
                    rules.Add(pair.FilterRule);
                }
            }

            if (context.ElementsToDelete.Count > 0)
            {
                foreach (var hdnRulePair in context.ElementsToDelete)
                {
                    // Each deleted element contributes its rule, so a rule that removes two
                    // elements is counted twice.
                    rules.Add(hdnRulePair.Value);
                }
            }

            return rules;
        }

        /// <summary>
        ///     Load and apply filter configuration. Called during initialization and then when settings (or list of
        ///     filter subscriptions) are changed
        /// </summary>
        private void ApplyFilterConfiguration()
        {
            var configuration = _applicationService.PluginConfiguration;

            // Without configuration the current filter is kept as it is.
            if (configuration == null)
            {
                return;
            }

            // Each reload starts from an empty filter, so rules from disabled or removed
            // subscriptions do not remain.
            var filter = new RequestFilter();
            LoadFiltersFromDatabase(filter, configuration);
            AddLinkedImagesRule(filter, configuration);

            // The new filter is fully built before it is published through the locked setter, so a
            // request in flight sees either the old rule set or the new one, never a partly loaded
            // one.
            Requestfilter = filter;
        }

        /// <summary>
        ///     Load local and remote filters from the database
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="configuration"></param>
        private void LoadFiltersFromDatabase(RequestFilter filter, Configuration configuration)
        {
            // With no subscription list, no database rules are loaded; the linked images rule may
            // still be added.
            if (configuration.FilterListSubscriptions == null)
            {
                return;
            }

            foreach (var subscription in configuration.FilterListSubscriptions)
            {
                // Disabled subscriptions contribute no rules.
                if (!subscription.Enabled)
                {
                    continue;
                }
                
                // Rules are read per subscription by its filter id, joined to the filter table.
                var rules = _subscriptionRulesMapper.SelectWhere(
                    string.Format(
                        "SELECT fr.id, fr.text, f.enabled FROM filterrule AS fr INNER JOIN filter AS f ON (fr.filter_id = f.id) WHERE fr.filter_id = {0}"
                        , subscription.FilterId));

                foreach (var rule in rules)
                {
                    // Rule text that AddRule cannot turn into a rule is skipped, so one bad line
                    // does not stop loading the rest.
                    filter.AddRule(rule.RuleText, (int)subscription.FilterId);
                }
            }
        }

        /// <summary>
        ///     Adds the linked images rule if it is enabled in the configuration
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="configuration"></param>
        private static void AddLinkedImagesRule(RequestFilter filter, Configuration configuration)
        {
            // The extra rule is added only when blocking linked images is turned on.
            if (!configuration.BlockLinkedImages)
            {
                return;
            }

            filter.AddRule("content-blocker.example/injections/inject.js", 0);
        }

        #endregion
    }
}

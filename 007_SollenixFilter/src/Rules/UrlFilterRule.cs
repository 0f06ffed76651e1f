namespace Sollenix.Filter.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Commons.Network;
    using Commons.Utils;

    /// <summary>
    /// Lookup table that maps url shortcuts to url filtering rules
    /// </summary>
    public class ShortcutsLookupTable
    {
        /// <summary>
        /// Rules shortcut length
        /// url shortcut - most informative part of url which is not going to be changed.
        /// for example: http://example.com/ad_super_ad/660_90.swf , shortcut is "super"
        /// </summary>
        public const int SHORTCUT_LENGTH = 6;

        /// <summary>
        /// Shortcuts starting with a bare scheme prefix would appear in almost every URL, so
        /// AddRule rejects them and such rules go to the other tables.
        /// </summary>
        private const string ANY_HTTP_URL = "http:/";
        private const string ANY_HTTPS_URL = "https:";

        /// <summary>
        /// Maps the shortcut to rules list
        /// </summary>
        private readonly Dictionary<string, List<UrlFilterRule>> m_LookupTable = new Dictionary<string, List<UrlFilterRule>>();

        /// <summary>
        /// Creates an instance of ShortcutsLookupTable class.
        /// </summary>
        public ShortcutsLookupTable()
        {
        }

        /// <summary>
        /// Creates an instance of ShortcutsLookupTable class.
        /// </summary>
        public ShortcutsLookupTable(IEnumerable<UrlFilterRule> rules)
        {
            foreach (var rule in rules)
            {
                AddRule(rule);
            }
        }

        /// <summary>
        /// Adds new rule to the table
        /// </summary>
        /// <param name="rule">Rule to add</param>
        public bool AddRule(UrlFilterRule rule)
        {
            // Shortcuts shorter than six chars cannot produce a key; returning false lets the
            // caller store the rule elsewhere.
            if (string.IsNullOrEmpty(rule.Shortcut) || rule.Shortcut.Length < SHORTCUT_LENGTH)
            {
                return false;
            }

            // Only the first six chars of the shortcut form the key; the full shortcut is checked
            // again in LookupRules.
            var shortcut = rule.Shortcut.Substring(0, SHORTCUT_LENGTH);
            if (ANY_HTTP_URL.Equals(shortcut) || ANY_HTTPS_URL.Equals(shortcut))
            {
                return false;
            }

            if (!m_LookupTable.ContainsKey(shortcut))
            {
                m_LookupTable[shortcut] = new List<UrlFilterRule>();
            }
            m_LookupTable[shortcut].Add(rule);

            return true;
        }

        /// <summary>
        /// Removes value from the table
        /// </summary>
        /// <param name="rule">Rule to remove</param>
        public void RemoveRule(UrlFilterRule rule)
        {
            if (string.IsNullOrEmpty(rule.Shortcut) || rule.Shortcut.Length < SHORTCUT_LENGTH)
            {
                return;
            }

            var shortcut = rule.Shortcut.Substring(0, SHORTCUT_LENGTH);
            if (!m_LookupTable.ContainsKey(shortcut))
            {
                return;
            }
                
            // Empty lists are left in the table after removal; lookups tolerate them because they
            // simply yield no rules.
            m_LookupTable[shortcut].RemoveAll(existingRule => Equals(existingRule, rule));
        }

        /// <summary>
        /// Clears rules
        /// </summary>
        public void ClearRules()
        {
            // Clean shortcuts
            m_LookupTable.Clear();
        }

        /// <summary>
        /// Gets list of rules by URL
        /// </summary>
        /// <param name="urlLowerCase">URL</param>
        /// <returns>rule or null</returns>
        public List<UrlFilterRule> LookupRules(string urlLowerCase)
        {
            // The URL must already be lower case, since keys are matched with ordinal dictionary
            // lookups.
            var urlLength = urlLowerCase.Length;
            if (urlLength < SHORTCUT_LENGTH)
            {
                return null;
            }

            List<UrlFilterRule> result = null;
            // Every six-char window of the URL is tried, e.g. a 10-char URL gives start indexes 0
            // to 4, five lookups in all.
            for (var startIndex = 0; startIndex <= urlLength - SHORTCUT_LENGTH; startIndex++)
            {
                var shortcut = urlLowerCase.Substring(startIndex, SHORTCUT_LENGTH);

                List<UrlFilterRule> rulesByShortcut;
                if (m_LookupTable.TryGetValue(shortcut, out rulesByShortcut) && rulesByShortcut != null)
                {
                    foreach (var rule in rulesByShortcut)
                    {
                        // A key hit only means the first six chars matched, so the full shortcut
                        // must still occur in the URL.
                        if (!urlLowerCase.Contains(rule.Shortcut))
                        {
                            continue;
                        }
                        if (result == null)
                        {
                            result = new List<UrlFilterRule>();
                        }
                        // A rule can be added more than once if its key occurs at several places
                        // in the URL; a null result means no candidate at all.
                        result.Add(rule);
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// UrlFilter class allows to analyze http(s) urls and check if they match the filtering rules.
    /// </summary>
    public class UrlFilter
    {
        /// <summary>
        /// Rules are stored in lookup tables by shortcut (a part of the url) and by domain.
        /// In order to find the rule for the given url, we iterate through all substrings of SHORTCUT_LENGTH.
        /// </summary>
        private sealed class UrlFilterRuleLookupTable
        {
            /// <summary>
            /// Rules with no shortcut found
            /// </summary>
            private readonly List<UrlFilterRule> m_RulesWithoutShortcuts;

            /// <summary>
            /// Rules lookup table by shortcuts
            /// </summary>
            private readonly ShortcutsLookupTable m_ShortcutsLookupTable;

            /// <summary>
            /// Rules lookup table by domains
            /// </summary>
            private readonly DomainsLookupTable m_DomainsLookupTable;

            public UrlFilterRuleLookupTable()
            {
                m_RulesWithoutShortcuts = new List<UrlFilterRule>();
                m_ShortcutsLookupTable = new ShortcutsLookupTable();
                m_DomainsLookupTable = new DomainsLookupTable();
            }

            /// <summary>
            /// Adds new rule to the table
            /// </summary>
            /// <param name="rule">Rule to add</param>
            public void AddRule(UrlFilterRule rule)
            {
                // Each rule lives in exactly one place: the shortcut table if it has a usable
                // shortcut, else the domain table, else the fallback list.
                if (m_ShortcutsLookupTable.AddRule(rule))
                {
                    return;
                }
                if (m_DomainsLookupTable.AddRule(rule))
                {
                    return;
                }
                m_RulesWithoutShortcuts.Add(rule);
            }

            /// <summary>
            /// Removes value from the table
            /// </summary>
            /// <param name="rule">Rule to remove</param>
            public void RemoveRule(UrlFilterRule rule)
            {
                // Removal is tried in all three places because the table the rule was placed in is
                // not recorded.
                m_ShortcutsLookupTable.RemoveRule(rule);
                m_DomainsLookupTable.RemoveRule(rule);
                m_RulesWithoutShortcuts.Remove(rule);
            }

            /// <summary>
            /// Looks up a rule by the given url
            /// </summary>
            /// <param name="url">Url</param>
            /// <param name="referrer">If this is an embedded object, referrer url is the page where it is being loaded from</param>
            /// <param name="appName">The real name of the application</param>
            /// <param name="thirdParty">Is third-party request</param>
            /// <param name="contentType">Content type</param>
            /// <param name="genericRulesAllowed">Are generic rules allowed.</param>
            /// <returns>Rule or null</returns>
            public UrlFilterRule FindRule(string url, string referrer, string appName, bool? thirdParty, ContentType contentType, bool genericRulesAllowed)
            {
                if (string.IsNullOrEmpty(url))
                {
                    return null;
                }

                // Domain-table lookups and domain permission checks use the referrer host, not the
                // request URL host.
                var referrerHost = UrlUtils.GetHost(referrer);
                var urlLower = url.ToLowerInvariant();

                // Shortcut candidates are checked first; the domain table and the fallback list
                // are only consulted when no candidate matched.
                var rules = m_ShortcutsLookupTable.LookupRules(urlLower);
                if (!CollectionUtils.IsNullOrEmpty(rules))
                {
                    var rule = FindRule(url, referrerHost, appName, rules, thirdParty, contentType, genericRulesAllowed);
                    if (rule != null)
                    {
                        return rule;
                    }
                }

                rules = m_DomainsLookupTable.LookupRules(referrerHost);
                if (rules != null)
                {
                    var rule = FindRule(url, referrerHost, appName, rules, thirdParty, contentType, genericRulesAllowed);
                    if (rule != null)
                    {
                        return rule;
                    }
                }

                if (!CollectionUtils.IsNullOrEmpty(m_RulesWithoutShortcuts))
                {
                    var rule = FindRule(url, referrerHost, appName, m_RulesWithoutShortcuts, thirdParty, contentType, genericRulesAllowed);
                    if (rule != null)
                    {
                        return rule;
                    }
                }

                return null;
            }

            /// <summary>
            /// Iterates through the rules and checks if there is a matching rule for specified parameters
            /// </summary>
            /// <param name="url">Url</param>
            /// <param name="referrerHost">If this is an embedded object, referrer url host is the page where it is being loaded from</param>
            /// <param name="appName">The real name of the application</param>
            /// <param name="rules">List of rules to check</param>
            /// <param name="thirdParty">Is third-party request</param>
            /// <param name="contentType">Content type</param>
            /// <param name="genericRulesAllowed">Are generic rules allowed</param> 
            /// <returns>Rule or null</returns>
            private static UrlFilterRule FindRule(string url, string referrerHost, string appName, List<UrlFilterRule> rules, bool? thirdParty, ContentType contentType, bool genericRulesAllowed)
            {
                var urlLowerCase = url.ToLowerInvariant();
                // For document requests, document-level rules are checked in a first pass so they
                // take precedence over ordinary rules in the same list.
                if ((contentType & ContentType.Document) > 0)
                {
                    foreach (var rule in rules)
                    {
                        if (rule.IsDocumentLevel && IsFiltered(rule, referrerHost, appName, url, urlLowerCase, genericRulesAllowed, thirdParty, contentType))
                        {
                            return rule;
                        }
                    }
                }

                foreach (var rule in rules)
                {
                    if (!rule.IsDocumentLevel && IsFiltered(rule, referrerHost, appName, url, urlLowerCase, genericRulesAllowed, thirdParty, contentType))
                    {
                        return rule;
                    }
                }
                return null;
            }

            /// <summary>
            /// Checks if the url is filtered.
            /// </summary>
            /// <param name="rule">Rule</param>
            /// <param name="referrerHost">If this is an embedded object, referrer url is the page where it is being loaded from.</param>
            /// <param name="appName">The real name of the application</param>
            /// <param name="url">URL</param>
            /// <param name="urlLowerCase">URL lower case</param>
            /// <param name="genericRulesAllowed">Are generic rules allowed</param> 
            /// <param name="thirdParty">is a third party request</param>
            /// <param name="contentType">Request content type</param>
            /// <returns>true if url is filtered</returns>
            private static bool IsFiltered(UrlFilterRule rule, string referrerHost, string appName, string url, string urlLowerCase, bool genericRulesAllowed, bool? thirdParty, ContentType contentType)
            {
                // The shortcut is checked again because domain-table and fallback rules never
                // passed the shortcut filter.
                if (rule.Shortcut == null || urlLowerCase.Contains(rule.Shortcut))
                {
                    if (rule.IsPermittedDomain(referrerHost) && rule.IsPermittedApp(appName))
                    {
                        // Generic rules are skipped when the caller disallows them; non-generic
                        // rules are always considered.
                        if (genericRulesAllowed || !rule.IsGeneric)
                        {
                            // The rule's own match uses the original-case URL.
                            return rule.IsFiltered(url, thirdParty, contentType);
                        }
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// RW lock for the whole UrlFilter class
        /// </summary>
        private readonly ReaderWriterLockSlim m_ReaderWriterLock = new ReaderWriterLockSlim();
    
        /// <summary>
        /// Rules lookup table for basic rules
        /// </summary>	
        private readonly UrlFilterRuleLookupTable m_BasicRulesTable;

        /// <summary>
        /// Rules lookup table for important rules
        /// </summary>	
        private readonly UrlFilterRuleLookupTable m_ImportantRulesTable;

        /// <summary>
        /// Creates an instance of UrlFilter class.
        /// </summary>
        public UrlFilter()
        {
            m_BasicRulesTable = new UrlFilterRuleLookupTable();
            m_ImportantRulesTable = new UrlFilterRuleLookupTable();
        }

        /// <summary>
        /// Creates an instance of UrlFilter class.
        /// </summary>
        public UrlFilter(IEnumerable<UrlFilterRule> rules) : this()
        {
            foreach (var rule in rules)
            {
                AddRule(rule);
            }
        }

        /// <summary>
        /// Adds new rule to the appropriate table (basic or important)
        /// </summary>
        /// <param name="rule">Rule to add</param>
        public void AddRule(UrlFilterRule rule)
        {
            m_ReaderWriterLock.EnterWriteLock();
            try
            {
                // IsImportant chooses the table, so it must not change while the rule is stored,
                // otherwise RemoveRule searches the wrong table.
                if (rule.IsImportant)
                {
                    m_ImportantRulesTable.AddRule(rule);
                }
                else
                {
                    m_BasicRulesTable.AddRule(rule);
                }
            }
            finally
            {
                m_ReaderWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes value from the table
        /// </summary>
        /// <param name="rule">Rule to remove</param>
        public void RemoveRule(UrlFilterRule rule)
        {
            m_ReaderWriterLock.EnterWriteLock();
            try
            {
                if (rule.IsImportant)
                {
                    m_ImportantRulesTable.RemoveRule(rule);
                }
                else
                {
                    m_BasicRulesTable.RemoveRule(rule);
                }
            }
            finally
            {
                m_ReaderWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Checks URL and returns the matching rule
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="referrer">If this is an embedded object, referrer url is the page where it is being loaded from</param>
        /// <param name="appName">The real name of the application</param>
        /// <param name="thirdParty">Is third-party request</param>
        /// <param name="contentType">Content type of the request</param>
        /// <param name="isGenericRulesAllowed">if true, allow generic rules</param>
        /// <returns>Matching rule or null</returns>
        public UrlFilterRule IsFiltered(string url, string referrer, string appName = null, bool? thirdParty = null, ContentType contentType = ContentType.Other, bool isGenericRulesAllowed = true)
        {
            m_ReaderWriterLock.EnterReadLock();
            try
            {
                // Important rules win: basic rules are only searched when no important rule
                // matched. The read lock allows concurrent lookups while blocking AddRule and
                // RemoveRule.
                var result =
                        m_ImportantRulesTable.FindRule(url, referrer, appName, thirdParty, contentType, isGenericRulesAllowed)
                        ??
                        m_BasicRulesTable.FindRule(url, referrer, appName, thirdParty, contentType, isGenericRulesAllowed);
                return result;
            }
            finally
            {
                m_ReaderWriterLock.ExitReadLock();
            }
        }
    }

    /// <summary>
    /// Url blocking rule (and its "@@" exception form): a pattern over the request url with
    /// "$" options that restrict it by content type, party, domain and application.
    /// </summary>
    public class UrlFilterRule : FilterRule
    {
        private const string OPTIONS_DELIMITER = "$";
        private const string MASK_START_URL = "||";
        private const string MASK_PIPE = "|";
        private const string MASK_SEPARATOR = "^";
        private const string MASK_ANY_SYMBOL = "*";
        private const string REGEX_SEPARATOR = "([^ a-zA-Z0-9.%_-]|$)";
        private const string REGEX_START_URL = "^(http|https|ws|wss)://([a-z0-9-_.]+\\.)?";
        private const string SOLLENIX_RULE_HEADER_FORMAT = "{0};{1}";

        private static readonly Dictionary<string, ContentType> CONTENT_TYPE_OPTIONS = new Dictionary<string, ContentType>
        {
            {"script", ContentType.Script},
            {"stylesheet", ContentType.Stylesheet},
            {"image", ContentType.Image},
            {"object", ContentType.Object},
            {"object-subrequest", ContentType.Object},
            {"xmlhttprequest", ContentType.XmlHttpRequest},
            {"subdocument", ContentType.Subdocument},
            {"media", ContentType.Media},
            {"font", ContentType.Font},
            {"websocket", ContentType.WEBSOCKET},
            {"other", ContentType.Other}
        };

        private readonly Regex m_UrlRegex;
        private readonly bool? m_ThirdParty;
        private readonly ContentType m_PermittedContentType = ContentType.All;
        private readonly ContentType m_RestrictedContentType;
        private HashSet<string> m_PermittedApps;
        private HashSet<string> m_RestrictedApps;

        public UrlFilterRule(string ruleText, int filterId)
            : base(ruleText, filterId)
        {
            var urlRuleText = ruleText;
            if (urlRuleText.StartsWith(MASK_WHITE_LIST))
            {
                IsWhiteListRule = true;
                urlRuleText = urlRuleText.Substring(MASK_WHITE_LIST.Length);
            }

            var matchCase = false;
            // A whole "/regex/" has no options even when it holds a "$".
            var optionsIndex = IsRegexPattern(urlRuleText) ? -1 : urlRuleText.LastIndexOf(OPTIONS_DELIMITER, StringComparison.Ordinal);
            if (optionsIndex >= 0)
            {
                var options = urlRuleText.Substring(optionsIndex + 1);
                urlRuleText = urlRuleText.Substring(0, optionsIndex);
                foreach (var option in SplitOptions(options))
                {
                    var name = option;
                    string value = null;
                    var equalIndex = option.IndexOf(EQUAL, StringComparison.Ordinal);
                    if (equalIndex > 0)
                    {
                        name = option.Substring(0, equalIndex);
                        value = option.Substring(equalIndex + 1);
                    }

                    var negated = name.StartsWith(NOT_MARK);
                    if (negated)
                    {
                        name = name.Substring(1);
                    }
                    name = name.ToLowerInvariant();

                    ContentType contentType;
                    if (CONTENT_TYPE_OPTIONS.TryGetValue(name, out contentType))
                    {
                        if (negated)
                        {
                            m_RestrictedContentType |= contentType;
                        }
                        else
                        {
                            m_PermittedContentType = (m_PermittedContentType == ContentType.All ? 0 : m_PermittedContentType) | contentType;
                        }
                        continue;
                    }

                    switch (name)
                    {
                        case "third-party":
                            m_ThirdParty = !negated;
                            break;
                        case "domain":
                            LoadDomains(value);
                            break;
                        case "app":
                            LoadApps(value);
                            break;
                        case "match-case":
                            matchCase = true;
                            break;
                        case "important":
                            IsImportant = true;
                            break;
                        case "popup":
                            BlockPopups = true;
                            break;
                        case "empty":
                            IsEmptyResponse = true;
                            break;
                        case "mp4":
                            ReplaceWithMp4 = true;
                            break;
                        case "replace":
                            // $replace=/pattern/replacement/modifiers: ReplaceOption takes it without the leading slash.
                            Replace = new ReplaceOption(value != null && value.StartsWith(MASK_REGEX_RULE) ? value.Substring(1) : value);
                            break;
                        case "document":
                            IsDocumentLevel = true;
                            m_PermittedContentType = (m_PermittedContentType == ContentType.All ? 0 : m_PermittedContentType) | ContentType.Document;
                            break;
                        case "elemhide":
                            Elemhide = true;
                            break;
                        case "generichide":
                            GenericHide = true;
                            break;
                        case "genericblock":
                            GenericBlock = true;
                            break;
                        case "urlblock":
                            UrlBlock = true;
                            break;
                        case "content":
                            Content = true;
                            break;
                        case "jsinject":
                            JsInject = true;
                            break;
                        case "stealth":
                            Stealth = true;
                            break;
                        case "extension":
                            ExtensionsInject = true;
                            break;
                        default:
                            throw new ArgumentException("Unknown option " + option + " in the rule " + ruleText, "options");
                    }
                }
            }

            // Exception rules with page-level options apply to the page (document) request.
            if (IsWhiteListRule && (Elemhide || GenericHide || GenericBlock || UrlBlock || Content || JsInject || ExtensionsInject))
            {
                IsDocumentLevel = true;
            }

            var regexOptions = (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase) | (CompileRegexes ? RegexOptions.Compiled : RegexOptions.None);
            if (IsRegexPattern(urlRuleText))
            {
                var regex = urlRuleText.Substring(1, urlRuleText.Length - 2);
                m_UrlRegex = new Regex(regex, regexOptions);
            }
            else
            {
                Shortcut = FindShortcut(urlRuleText);
                m_UrlRegex = new Regex(CreateRegexFromPattern(urlRuleText), regexOptions);
            }
        }

        /// <summary>
        /// When set, the URL regexes of rules created afterwards are compiled (RegexOptions.Compiled): slower to
        /// create, faster to match. The gateway plug-in sets it before it loads its rules.
        /// </summary>
        public static bool CompileRegexes { get; set; }

        /// <summary>The most informative literal part of the pattern, lower case (null for regex rules)</summary>
        public string Shortcut { get; private set; }

        /// <summary>Exception rule ("@@")</summary>
        public bool WhiteListRule
        {
            get { return IsWhiteListRule; }
        }

        public bool IsImportant { get; private set; }
        public bool IsDocumentLevel { get; private set; }
        public bool BlockPopups { get; private set; }
        public bool IsEmptyResponse { get; private set; }
        public bool ReplaceWithMp4 { get; private set; }
        public ReplaceOption Replace { get; private set; }
        public bool Elemhide { get; private set; }
        public bool GenericHide { get; private set; }
        public bool GenericBlock { get; private set; }
        public bool UrlBlock { get; private set; }
        public bool Content { get; private set; }
        public bool JsInject { get; private set; }
        public bool Stealth { get; private set; }
        /// <summary>Exception option "extension": no userscripts on the page</summary>
        public bool ExtensionsInject { get; private set; }

        /// <summary>Rule that changes the response instead of blocking the request</summary>
        public bool IsContentModifyingRule
        {
            get { return !IsWhiteListRule && (Replace != null || IsEmptyResponse || ReplaceWithMp4); }
        }

        /// <summary>
        /// Rules without $domain apply to requests with no referrer too.
        /// </summary>
        public override bool IsPermittedDomain(string domainName)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                return PermittedDomains == null || PermittedDomains.Count == 0;
            }
            return base.IsPermittedDomain(domainName);
        }

        /// <summary>
        /// Checks the $app option against the application name (a missing name passes)
        /// </summary>
        public bool IsPermittedApp(string appName)
        {
            if (string.IsNullOrEmpty(appName))
            {
                return true;
            }
            if (m_RestrictedApps != null && m_RestrictedApps.Contains(appName))
            {
                return false;
            }
            return m_PermittedApps == null || m_PermittedApps.Contains(appName);
        }

        /// <summary>
        /// Checks the url, the party and the content type of a request against this rule
        /// </summary>
        public bool IsFiltered(string url, bool? thirdParty, ContentType contentType)
        {
            if (m_ThirdParty.HasValue && thirdParty.HasValue && m_ThirdParty.Value != thirdParty.Value)
            {
                return false;
            }
            if ((contentType & m_RestrictedContentType) != 0)
            {
                return false;
            }
            if (m_PermittedContentType != ContentType.All && (contentType & m_PermittedContentType) == 0)
            {
                return false;
            }
            return m_UrlRegex.IsMatch(url);
        }

        /// <summary>
        /// Value of the header that tells which rule (and filter) blocked the request
        /// </summary>
        public string ToStringForSollenixRuleHeader()
        {
            return string.Format(SOLLENIX_RULE_HEADER_FORMAT, FilterId, RuleText);
        }

        private void LoadApps(string apps)
        {
            if (string.IsNullOrEmpty(apps))
            {
                return;
            }
            foreach (var app in apps.Split(LINE_DELIMITER))
            {
                if (app.StartsWith(NOT_MARK))
                {
                    (m_RestrictedApps ?? (m_RestrictedApps = new HashSet<string>(StringComparer.OrdinalIgnoreCase))).Add(app.Substring(1));
                }
                else
                {
                    (m_PermittedApps ?? (m_PermittedApps = new HashSet<string>(StringComparer.OrdinalIgnoreCase))).Add(app);
                }
            }
        }

        private static bool IsRegexPattern(string pattern)
        {
            return pattern.Length > 2 && pattern.StartsWith(MASK_REGEX_RULE) && pattern.EndsWith(MASK_REGEX_RULE);
        }

        /// <summary>
        /// Splits "$" options by commas that the escape character does not protect (as in $replace)
        /// </summary>
        private static IEnumerable<string> SplitOptions(string options)
        {
            var result = new List<string>();
            var current = new StringBuilder();
            for (var i = 0; i < options.Length; i++)
            {
                var c = options[i];
                if (c == ESCAPE_CHARACTER && i + 1 < options.Length && options[i + 1] == COMMA_DELIMITER)
                {
                    current.Append(COMMA_DELIMITER);
                    i++;
                }
                else if (c == COMMA_DELIMITER)
                {
                    result.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }
            result.Add(current.ToString());
            return result;
        }

        /// <summary>
        /// Longest part of the pattern without special characters
        /// </summary>
        private static string FindShortcut(string pattern)
        {
            var longest = string.Empty;
            foreach (var part in pattern.Split('*', '^', '|'))
            {
                if (part.Length > longest.Length)
                {
                    longest = part;
                }
            }
            return longest.Length == 0 ? null : longest.ToLowerInvariant();
        }

        /// <summary>
        /// Turns a rule pattern into a regular expression: "||" anchors to the domain, "|" to the
        /// start or the end, "^" is a separator and "*" any characters.
        /// </summary>
        private static string CreateRegexFromPattern(string pattern)
        {
            var result = new StringBuilder();
            var text = pattern;
            if (text.StartsWith(MASK_START_URL))
            {
                result.Append(REGEX_START_URL);
                text = text.Substring(MASK_START_URL.Length);
            }
            else if (text.StartsWith(MASK_PIPE))
            {
                result.Append('^');
                text = text.Substring(MASK_PIPE.Length);
            }

            var anchorEnd = text.EndsWith(MASK_PIPE);
            if (anchorEnd)
            {
                text = text.Substring(0, text.Length - MASK_PIPE.Length);
            }

            foreach (var c in text)
            {
                var s = c.ToString();
                if (s == MASK_ANY_SYMBOL)
                {
                    result.Append(".*");
                }
                else if (s == MASK_SEPARATOR)
                {
                    result.Append(REGEX_SEPARATOR);
                }
                else
                {
                    result.Append(Regex.Escape(s));
                }
            }

            if (anchorEnd)
            {
                result.Append('$');
            }
            return result.ToString();
        }
    }
}

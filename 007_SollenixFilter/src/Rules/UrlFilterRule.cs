namespace Sollenix.Filter.Rules
{
    using System;
    using System.Collections.Generic;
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
}

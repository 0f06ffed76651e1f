using Sollenix.Commons.Utils;
using Sollenix.Filter.Html;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Sollenix.Filter.Rules
{

    /// <summary>
    /// Base class for content filter
    /// </summary>
    public class ContentFilter
    {
        /// <summary>
        /// Content filter content rules lookup table
        /// </summary>
        private readonly Dictionary<string, List<ContentFilterRule>> m_LookupTable = new Dictionary<string, List<ContentFilterRule>>();

        /// <summary>
        /// Content filter content rules exception table
        /// </summary>
        private readonly Dictionary<string, List<ContentFilterRule>> m_ExceptionRules = new Dictionary<string, List<ContentFilterRule>>();

        /// <summary>
        /// Reader-writer lock
        /// </summary>
        private readonly ReaderWriterLockSlim m_ReaderWriterLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Indicator that lookup table is dirty and should be rebuild
        /// </summary>
        private bool m_IsDirty = true;

        /// <summary>
        /// Constructor. Creates empty instance of content filter
        /// </summary>
        public ContentFilter()
        { }

        /// <summary>
        /// Constructor. Creates instance of content filter with the provided rules.
        /// </summary>
        /// <param name="rules">Content filter rules</param>
        public ContentFilter(IEnumerable<ContentFilterRule> rules)
        {
            // Every rule goes through AddRule, so the same tag-name and whitelist routing applies
            // and the table starts dirty.
            foreach (var rule in rules)
            {
                AddRule(rule);
            }
        }

        /// <summary>
        /// Adds the rule to lookup table
        /// </summary>
        /// <param name="rule">Rule, which should be added to lookup table</param>
        public void AddRule(ContentFilterRule rule)
        {
            m_ReaderWriterLock.EnterWriteLock();
            try
            {
                // A rule without a tag name is silently dropped and leaves the dirty flag as it
                // was.
                if (!String.IsNullOrEmpty(rule.TagName))
                {
                    if (rule.IsWhiteListRule)
                    {
                        // Exception rules are keyed by ElementsFilter, while blocking rules are
                        // keyed by tag name. Rebuild matches a blocking rule to its exceptions
                        // through ElementsFilter.
                        CollectionUtils.AddItemToDictionaryList(m_ExceptionRules, rule.ElementsFilter, rule);
                    }
                    else
                    {
                        CollectionUtils.AddItemToDictionaryList(m_LookupTable, rule.TagName, rule);
                    }
                    // Any addition forces the next IsFiltered call to reapply exception domains
                    // before matching.
                    m_IsDirty = true;
                }
            }
            finally
            {
                m_ReaderWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes rule from lookup table
        /// </summary>
        /// <param name="rule">Rule, which should be removed from lookup table</param>
        public void RemoveRule(ContentFilterRule rule)
        {
            m_ReaderWriterLock.EnterWriteLock();
            try
            {
                // The rule is removed from both tables, whichever kind it is; removing from the
                // table that never held it has no effect.
                CollectionUtils.RemoveValueFromDictionaryList(m_ExceptionRules, rule.ElementsFilter, rule);
                CollectionUtils.RemoveValueFromDictionaryList(m_LookupTable, rule.TagName, rule);
                // For an exception rule, its permitted domains are taken back out of the
                // restricted sets of blocking rules with the same tag name.
                RollbackExceptionRule(rule);
                m_IsDirty = true;
            }
            finally
            {
                m_ReaderWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Determines whether html element should be filtered
        /// </summary>
        /// <param name="element">Block that should be checked for filtering</param>
        /// <param name="domainName">Domain Name</param>
        /// <returns>Rule that matches the requested element</returns>
        public ContentFilterRule IsFiltered(HtmlElement element, string domainName)
        {
            m_ReaderWriterLock.EnterReadLock();
            try
            {
                // Rebuild runs under the read lock, so several readers can enter at once. The
                // Synchronized attribute and the re-check of m_IsDirty inside Rebuild keep the
                // work to a single pass.
                if (m_IsDirty)
                {
                    Rebuild();
                }

                if (element.Name == null || !m_LookupTable.ContainsKey(element.Name))
                {
                    return null;
                }
                var candidates = m_LookupTable[element.Name];
                // The first rule in insertion order that both allows the domain and matches the
                // element wins. Null means the element stays.
                return candidates.FirstOrDefault(rule => rule.IsPermittedDomain(domainName) && rule.IsFiltered(element));
            }
            finally
            {
                m_ReaderWriterLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Method for applying exception rules to filter rules
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void Rebuild()
        {
            // This second check lets a thread that waited on the lock return once another thread
            // has already rebuilt.
            if (!m_IsDirty)
            {
                return;
            }

            // Applying exception rules to filter rules
            if (m_ExceptionRules.Count != 0)
            {
                // Adding the same domain again has no effect on a set, so reapplying all
                // exceptions on every rebuild does not duplicate entries.
                foreach (var filterRule in m_LookupTable.Values)
                {
                    foreach (var rule in filterRule)
                    {
                        ApplyExceptionRulesToRule(rule);
                    }
                }
            }

            m_IsDirty = false;
        }

        /// <summary>
        /// Applies exception rules to filter rule
        /// </summary>
        /// <param name="contentFilterRule">ContentFilterRule instance</param>
        private void ApplyExceptionRulesToRule(ContentFilterRule contentFilterRule)
        {
            var exceptionRules = CollectionUtils.GetValueFromDictionaryList(m_ExceptionRules, contentFilterRule.ElementsFilter);
            if (CollectionUtils.IsNullOrEmpty(exceptionRules))
            {
                return;
            }
            foreach (var exceptionRule in exceptionRules)
            {
                RemoveExceptionDomains(contentFilterRule, exceptionRule);
            }
        }

        /// <summary>
        /// Adds exceptionRule permitted domains to contentRule restricted domains
        /// </summary>
        /// <param name="contentRule">Content filter rule</param>
        /// <param name="exceptionRule">Exception content rule</param>
        private void RemoveExceptionDomains(ContentFilterRule contentRule, ContentFilterRule exceptionRule)
        {
            // An exception rule's permitted domains become restricted domains of the blocking
            // rule. Example: a blocking rule with an exception for example.com stops matching on
            // example.com and its subdomains.
            contentRule.AddRestrictedDomains(exceptionRule.PermittedDomains);
        }

        /// <summary>
        /// Remove exceptionRule white domains from filterRule restricted domains
        /// </summary>
        /// <param name="exceptionRule">Rule, that should be removed from filterRule restricted domains</param>
        private void RollbackExceptionRule(ContentFilterRule exceptionRule)
        {
            // Only exception rules have domains to roll back.
            if (!exceptionRule.IsWhiteListRule)
            {
                return;
            }

            foreach (var filterRules in m_LookupTable)
            {
                for (var i = 0; i < filterRules.Value.Count; i++)
                {
                    var filterRule = filterRules.Value[i];
                    RollbackExceptionRule(filterRule, exceptionRule);
                }
            }
        }

        /// <summary>
        ///  Remove exceptionRule white domains for filterRule restricted domains
        /// </summary>
        /// <param name="contentFilterRule">Current html element filtering rule, which should be rollbacked</param>
        /// <param name="exceptionRule">Exception content rule</param>
        private void RollbackExceptionRule(ContentFilterRule contentFilterRule, ContentFilterRule exceptionRule)
        {
            // The match here is by TagName, while ApplyExceptionRulesToRule matches by
            // ElementsFilter.
            if (contentFilterRule.TagName != exceptionRule.TagName)
            {
                return;
            }
            contentFilterRule.RemoveRestrictedDomains(exceptionRule.PermittedDomains);
        }
    }
}

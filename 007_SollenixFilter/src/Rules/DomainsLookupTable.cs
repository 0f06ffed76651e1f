/*
 * Indexes URL filter rules by each of their permitted domains, so one call gathers the rules for a
 * host and all of its parent domains. AddRule files a rule under every permitted domain,
 * RemoveRule takes it out of those same lists, and LookupRules walks the host's suffixes from the
 * two-label one upward and joins what it finds. The dictionary is the only state, and its keys
 * match by the default ordinal, case-sensitive string comparison.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Utils;

namespace Sollenix.Filter.Rules
{
    /// <summary>
    /// This collection is used mostly for #domain#selector rules (domains are used as keys)
    /// </summary>
    public class DomainsLookupTable
    {
        /// <summary>
        /// Rule lookup table
        /// Maps domainName -> UrlFilterRule
        /// </summary>
        private readonly Dictionary<string, List<UrlFilterRule>> m_LookupTable = new Dictionary<string, List<UrlFilterRule>>();

        /// <summary>
        /// Returns false and stores nothing when the rule has no permitted domains. A rule added
        /// twice is listed twice under each of its domains.
        /// </summary>
        public bool AddRule(UrlFilterRule rule)
        {
            var permittedDomains = rule.PermittedDomains;
            if (permittedDomains.IsNullOrEmpty())
                return false;

            List<UrlFilterRule> val;
            foreach (var domain in permittedDomains)
            {
                m_LookupTable.TryGetValue(domain, out val);
                if (val == null)
                {
                    val = new List<UrlFilterRule>();
                    m_LookupTable[domain] = val;
                }
                val.Add(rule);
            }
            return true;
        }

        public void RemoveRule(UrlFilterRule rule)
        {
            var permittedDomains = rule.PermittedDomains;
            if (permittedDomains.IsNullOrEmpty())
                return;

            List<UrlFilterRule> val;
            foreach (var domain in permittedDomains)
            {
                if (m_LookupTable.ContainsKey(domain))
                {
                    val = m_LookupTable[domain];
                    // List.Remove drops only the first matching entry, and a list emptied this way
                    // stays in the table; LookupRules skips such empty lists.
                    val.Remove(rule);
                }
            }
        }

        public void ClearRules()
        {
            m_LookupTable.Clear();
        }

        /// <summary>
        /// Returns null rather than an empty list for an empty name, a name without a dot, or no
        /// match at all. Any result is a new list, so callers never hold the table's own lists.
        /// </summary>
        public List<UrlFilterRule> LookupRules(string domainName)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                return null;
            }
            
            // Breaking name into parts
            var parts = domainName.Split(new[] {'.'});
            if (parts.Length < 2)
            {
                return null;
            }

            List<UrlFilterRule> result = null;

            string maskedDomainName = parts[parts.Length - 1];
            // Instead of checking whole domain name "a.b.c.d", checking one by one, first "c.d", then "b.c.d"
            for (int i = parts.Length-2; i >= 0; i--)
            {
                // For "a.b.c.d" the keys tried are "c.d", "b.c.d", then "a.b.c.d", so matches come
                // shortest suffix first and the last label alone is never looked up. A rule filed
                // under two of these keys appears twice.
                maskedDomainName = parts[i] + "." + maskedDomainName;

                List<UrlFilterRule> rules;
                m_LookupTable.TryGetValue(maskedDomainName, out rules);
                if (!rules.IsNullOrEmpty())
                {
                    if (result == null)
                    {
                        result = new List<UrlFilterRule>();
                    }

                    result.AddRange(rules);
                }
            }
            
            return result;
        }
    }
}

using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Sollenix.Filter.Rules
{
    /// <summary>
    /// Base class for rules. 
    /// </summary>
    public abstract class FilterRule
    {
        #region Rule syntax masks

        /// <summary>
        /// White list marker
        /// </summary>
        public const string MASK_WHITE_LIST = "@@";

        /// <summary>
        /// Regex rule mask
        /// </summary>
        protected const string MASK_REGEX_RULE = "/";

        /// <summary>
        /// Obsolete script injection rule tag.
        /// </summary>
        private const string MASK_OBSOLETE_SCRIPT_INJECTION = "###cyvinix_start_script_inject";

        /// <summary>
        /// Obsolete style injection rule tag.
        /// </summary>
        private const string MASK_OBSOLETE_STYLE_INJECTION = "###cyvinix_start_style_inject";

        /// <summary>
        /// Comment in rule text
        /// </summary>
        public const string COMMENT = "!";

        /// <summary>
        /// Adblock meta information mask
        /// </summary>
        public const string ADBLOCK_META_START = "[Adblock";

        /// <summary>
        /// Option rule part delimiter
        /// </summary>
        protected const string EQUAL = "=";

        /// <summary>
        /// ESCAPE CHARACTER
        /// </summary>
        protected const char ESCAPE_CHARACTER = '\\';

        /// <summary>
        /// COMMA DELIMITER
        /// </summary>
        public const char COMMA_DELIMITER = ',';

        /// <summary>
        /// Modifier delimiter symbol
        /// </summary>
        protected const char LINE_DELIMITER = '|';

        /// <summary>
        /// "Not" mark
        /// </summary>
        protected const string NOT_MARK = "~";

        #endregion

        #region Instance fields

        /// <summary>
        /// Equality and hash code depend only on this text, so two rules with the same text from
        /// different filters compare equal.
        /// </summary>
        private readonly string m_RuleText;

        private readonly int m_FilterId;

        #endregion

        #region Public properties

        public bool IsWhiteListRule { get; set; }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ruleText">Rule Text</param>
        /// <param name="filterId">Filter Id</param>
        protected FilterRule(string ruleText, int filterId)
        {
            // Null or empty text is rejected; CreateRule screens these out before calling here.
            if (string.IsNullOrEmpty(ruleText))
            {
                throw new ArgumentException("ruleText");
            }

            m_RuleText = ruleText;
            m_FilterId = filterId;
        }

        /// <summary>
        /// Finds rule marker in the rule string.
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <param name="ruleMarkers">List of markers to find</param>
        /// <param name="ruleMarkerFirstChar">First char of markers from the list</param>
        /// <returns>found string or null otherwise</returns>
        protected static string FindRuleMarker(string ruleText, List<string> ruleMarkers, char ruleMarkerFirstChar)
        {
            // Only the first occurrence of the marker's first character is checked. A marker that
            // appears only later in the text is not found.
            var markerIndex = ruleText.IndexOf(ruleMarkerFirstChar);
            if (markerIndex == -1)
            {
                return null;
            }

            foreach (var ruleMarker in ruleMarkers)
            {
                // Markers are tried in list order and the first match wins, so a longer marker
                // must come before any of its own prefixes.
                if (StringUtils.StartsAtIndexWith(ruleText, markerIndex, ruleMarker))
                {
                    return ruleMarker;
                }
            }

            return null;
        }

        #region Properties

        /// <summary>
        /// Gets rule text
        /// </summary>
        public string RuleText
        {
            get
            {
                return m_RuleText;
            }
        }

        /// <summary>
        /// Gets filter Id
        /// </summary>
        public int FilterId
        {
            get
            {
                return m_FilterId;
            }
        }

        /// <summary>
        /// White domains for filter rule 
        /// </summary>
        public HashSet<string> PermittedDomains { get; private set; }

        /// <summary>
        /// Restricted domains for filter rule 
        /// </summary>
        public HashSet<string> RestrictedDomains { get; private set; }

        /// <summary>
        /// Gets if rule contains no white domain names
        /// </summary>
        public bool IsGeneric
        {
            get
            {
                // Restricted domains do not affect this; a rule with only excluded domains still
                // counts as generic.
                return PermittedDomains == null || PermittedDomains.Count == 0;
            }
        }

        /// <summary>
        /// Determines if rule contains any white domains or any restricted domains
        /// </summary>
        public bool IsDomainSensitive
        {
            get
            {
                return (PermittedDomains != null && PermittedDomains.Count > 0) ||
                    (RestrictedDomains != null && RestrictedDomains.Count > 0);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Determines whether the specified domain could be filtered by this rule
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <returns>True if the specified domain could be filtered by this rule</returns>
        public virtual bool IsPermittedDomain(String domainName)
        {
            // An empty domain is never permitted, even for a rule with no domain lists.
            if (String.IsNullOrEmpty(domainName))
            {
                return false;
            }

            if (RestrictedDomains != null && RestrictedDomains.Count > 0 && UrlUtils.IsDomainOrSubDomain(domainName, RestrictedDomains))
            {
                return false;
            }

            // With no permitted domains, the rule applies to every domain that is not excluded.
            return (PermittedDomains == null || PermittedDomains.Count <= 0) || UrlUtils.IsDomainOrSubDomain(domainName, PermittedDomains);
        }

        /// <summary>
        /// Loads included and excluded domains. 
        /// </summary>
        protected void LoadDomains(string domains)
        {
            if (String.IsNullOrEmpty(domains))
            {
                return;
            }

            // Both sets are replaced on each call, so any domains loaded before are lost.
            PermittedDomains = new HashSet<string>();
            RestrictedDomains = new HashSet<string>();

            // Commas and pipes both separate entries. A doubled or trailing delimiter produces an
            // empty entry and aborts the load.
            string[] rules = domains.Split(new char[] { COMMA_DELIMITER, LINE_DELIMITER });
            try
            {
                foreach (var rule in rules)
                {
                    // If an empty domain name is supplied the rule is not valid. 
                    if (String.IsNullOrEmpty(rule))
                    {
                        // The exception is caught below and only logged. Entries parsed before the
                        // empty one stay in the sets and the rule is still created.
                        string message = String.Format("Invalid rule: empty domain in domains collection {0} for rule {1}", domains, RuleText);
                        throw new ArgumentException(message);
                    }

                    // Add domain to restricted domain set if the domain begins with the NOT mark. 
                    if (rule.StartsWith(NOT_MARK))
                    {
                        // The "~" is removed before trimming, so "~ a.com" still yields "a.com".
                        // Names are stored in punycode so they compare with punycode request
                        // hosts.
                        var restrictedName = rule.Substring(1).Trim();
                        var punycodeName = UrlUtils.ToPunycode(restrictedName);
                        // Names that convert to an empty string are skipped instead of being
                        // stored.
                        if (punycodeName != String.Empty)
                            RestrictedDomains.Add(punycodeName);
                    }

                    // Else add the domain name to permitted domain set. 
                    else
                    {
                        var permittedDomainName = rule.Trim();
                        var punycodeName = UrlUtils.ToPunycode(permittedDomainName);
                        if (punycodeName != String.Empty)
                            PermittedDomains.Add(punycodeName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while loading domains: {0}", ex);
            }
        }

        /// <summary>
        /// Removes restricted domain by name
        /// </summary>
        /// <param name="domainName">Domain name</param>
        private void RemoveRestrictedDomain(string domainName)
        {
            if (String.IsNullOrEmpty(domainName))
            {
                return;
            }

            if (RestrictedDomains == null)
            {
                return;
            }

            // Removal is exact and does not extend to subdomains.
            RestrictedDomains.Remove(domainName);
        }

        /// <summary>
        /// Removes restricted domains by names from domainNames list 
        /// </summary>
        /// <param name="domainNames">List of domain names</param>
        public void RemoveRestrictedDomains(IEnumerable<string> domainNames)
        {
            if (domainNames == null)
            {
                return;
            }

            foreach (var domainName in domainNames)
            {
                RemoveRestrictedDomain(domainName);
            }
        }

        /// <summary>
        /// Adds restricted domain to filter rule
        /// </summary>
        /// <param name="domainName">Domain name</param>
        private void AddRestrictedDomain(string domainName)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                return;
            }

            if (RestrictedDomains == null)
            {
                // Created lazily, so a rule with no domain list can still gain exclusions from
                // exception rules.
                RestrictedDomains = new HashSet<string>();
            }

            RestrictedDomains.Add(domainName);
        }

        /// <summary>
        /// Adds restricted domains to filter rule
        /// </summary>
        /// <param name="domainNames">List of domain names</param>
        public void AddRestrictedDomains(IEnumerable<string> domainNames)
        {
            if (domainNames == null)
            {
                return;
            }

            foreach (var domainName in domainNames)
            {
                AddRestrictedDomain(domainName);
            }
        }

        /// <summary>
        /// Creates rule object from the input string.
        /// </summary>
        /// <param name="rawRuleText">Text with rule to parse</param>
        /// <param name="filterId">Filter unique id</param>
        /// <returns>Filter rule instance or null</returns>
        public static FilterRule CreateRule(string rawRuleText, int filterId)
        {
            // Comments, Adblock header lines and the obsolete injection tags yield null rather
            // than a rule.
            var ruleText = StringUtils.Trim(rawRuleText);
            if (string.IsNullOrEmpty(ruleText) || ruleText.StartsWith(COMMENT) || ruleText.StartsWith(ADBLOCK_META_START)
                || ruleText.Contains(MASK_OBSOLETE_SCRIPT_INJECTION)
                || ruleText.Contains(MASK_OBSOLETE_STYLE_INJECTION))
            {
                return null;
            }

            try
            {
                // Any rule starting with "@@" is treated as a URL rule, even when it would
                // otherwise look like a content, CSS or script rule.
                if (ruleText.StartsWith(MASK_WHITE_LIST))
                {
                    return new UrlFilterRule(ruleText, filterId);
                }
                else if (ContentFilterRule.IsContentFilterRule(ruleText))
                {
                    return new ContentFilterRule(ruleText, filterId);
                }
                else if (CssFilterRule.IsCssFilterRule(ruleText))
                {
                    return new CssFilterRule(ruleText, filterId);
                }
                else if (ScriptFilterRule.IsScriptFilterRule(ruleText))
                {
                    return new ScriptFilterRule(ruleText, filterId);
                }
                // Text matching none of the other formats falls back to a URL rule.
                return new UrlFilterRule(ruleText, filterId);
            }
            catch (ArgumentException ex)
            {
                // Unsupported options are expected in rule lists, so they are logged at a lower
                // level. Either way the rule is dropped and null is returned.
                if (ex.ParamName == "options")
                {
                    // Full details of unsupported options are logged only at Verbose log level
                    if (Logger.Level == TraceLevel.Verbose)
                        Logger.Warn("Ignoring rule {0} due to {1}", ruleText, ex);
                    else
                        Logger.Info("Ignoring rule: {0}", ruleText);
                }
                else
                {
                    Logger.Warn("Error creating filter rule {0}: {1}", ruleText, ex);
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.Warn("Error creating filter rule {0}: {1}", ruleText, ex);
                return null;
            }
        }

        /// <summary>
        /// Converts filter rule to string
        /// </summary>
        /// <returns>String instance</returns>
        public override string ToString()
        {
            return RuleText;
        }

        /// <summary>
        /// Compares to object
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if objects similar, otherwise - false</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (!(obj is FilterRule)) return false;
            return Equals((FilterRule)obj);
        }

        /// <summary>
        /// Compares filter rule with other instance
        /// </summary>
        /// <param name="other">Filter rule instance</param>
        /// <returns>True if filter rule instance is similar with other instance</returns>
        private bool Equals(FilterRule other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The comparison is ordinal and ignores FilterId and the domain sets, which change at
            // runtime.
            return Equals(other.m_RuleText, m_RuleText);
        }

        /// <summary>
        /// Gets filter rule instance hashcode
        /// </summary>
        /// <returns>Filter rule instance hashcode</returns>
        public override int GetHashCode()
        {
            if (m_RuleText == null)
            {
                return 0;
            }
            return m_RuleText.GetHashCode();
        }

        #endregion
    }
}

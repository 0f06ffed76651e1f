using System;

namespace Sollenix.Filter
{
    /// <summary>
    /// Правило фильтрации CSS
    /// </summary>
    public class CssFilterRule : FilterRule
    {
        /// <summary>
        /// Конструктор фильтра CSS
        /// </summary>
        /// <param name="rule">Правило фильтрации</param>
        public CssFilterRule(string rule)
            : base(rule)
        {
            string containsCssFilter = MASK_CSS_RULE;

            int containsStart = rule.IndexOf(containsCssFilter, StringComparison.Ordinal);
            // Any text before "##" is the domain list; the rest is the selector, e.g. "a.com##.ad"
            // gives ".ad".
            if (containsStart > 0)
            {
                var domains = rule.Substring(0, containsStart);
                LoadDomains(domains);
            }

            CssSelector = rule.Substring(containsStart + containsCssFilter.Length);
        }

        /// <summary>
        /// CSS Selector, к которму примененяется правило
        /// </summary>
        public string CssSelector { get; private set; }
    }
}

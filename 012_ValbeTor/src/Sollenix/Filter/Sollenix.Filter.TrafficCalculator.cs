/*
 * Turns filter rules into a random byte count. The collection overloads add up the per-rule
 * values. The per-rule overload sends content rules to a draw chosen by tag name and URL rules to
 * a kilobyte draw, with both drawing from one shared Random. Null input and any other rule type
 * give 0, and the same input can give a different total on each call.
 */
namespace Sollenix.Filter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Sollenix.Filter.Parser;
    using Sollenix.Filter.Rules;
    internal class TrafficCalculator
    {
        public static long Calculate(IEnumerable<FilterRule> filterRules)
        {
            if (filterRules == null) return 0L;
            return filterRules.Sum(rule => Calculate(rule));
        }
        public static long Calculate(IEnumerable<HtmlElementRulePair> elementRulePairs)
        {
            if (elementRulePairs == null) return 0L;
            // A pair whose FilterRule is null adds 0, because the single-rule overload handles
            // null.
            return elementRulePairs.Sum(pair => Calculate(pair.FilterRule));
        }
        public static long Calculate(FilterRule rule)
        {
            if (rule == null) return 0L;
            if (rule is ContentFilterRule) return CalculateContentFilterRule((ContentFilterRule)rule);
            if (rule is UrlFilterRule) return CalculateUrlFilterRule((UrlFilterRule)rule);
            return 0L;
        }
        private static long CalculateUrlFilterRule(UrlFilterRule rule)
        {
            // Random.Next leaves out its upper bound, so this draws 2 to 14 KB. For example, a
            // draw of 7 returns 7168 bytes.
            return GENERATOR.Next(MIN_URL_FILTER_KB, MAX_URL_FILTER_KB) * 1024;
        }
        private static long CalculateContentFilterRule(ContentFilterRule rule)
        {
            // Tag names are matched exactly and case-sensitively, so "IMG" or an unknown tag falls
            // through to 0.
            switch (rule.TagName)
            {
                case "img":
                case "iframe":
                    return GENERATOR.Next(MIN_IMG_FILTER_KB, MAX_IMG_FILTER_KB) * 1024;
                case "object":
                    // Object and script rules draw from the wider 2 to 24 KB range.
                    return GENERATOR.Next(MIN_OBJECT_FILTER_KB, MAX_OBJECT_FILTER_KB) * 1024;
                case "script":
                    return GENERATOR.Next(MIN_SCRIPT_FILTER_KB, MAX_SCRIPT_FILTER_KB) * 1024;
            }
            return 0L;
        }
        private const int MIN_URL_FILTER_KB = 2;
        private const int MAX_URL_FILTER_KB = 15;
        private const int MIN_IMG_FILTER_KB = 2;
        private const int MAX_IMG_FILTER_KB = 15;
        private const int MIN_OBJECT_FILTER_KB = 2;
        private const int MAX_OBJECT_FILTER_KB = 25;
        private const int MIN_SCRIPT_FILTER_KB = 2;
        private const int MAX_SCRIPT_FILTER_KB = 25;
        /// <summary>
        /// One instance serves every call, so results depend on how many draws came before.
        /// </summary>
        private static readonly Random GENERATOR = new Random();
    }
}

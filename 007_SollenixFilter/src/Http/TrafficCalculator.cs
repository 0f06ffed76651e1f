using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Filter.Parser;
using Sollenix.Filter.Rules;

namespace Sollenix.Filter.Http
{
    /// <summary>
    /// Calculates traffic amount
    /// </summary>
    internal class TrafficCalculator
    {
        #region Constants
        /// <summary>
        /// Minimum bounds for URL filtration
        /// </summary>
        private const int MIN_URL_FILTER_KB = 2;
        /// <summary>
        /// Maximum bounds for URL filtration
        /// </summary>
        private const int MAX_URL_FILTER_KB = 15;
        /// <summary>
        /// Minimum bounds for IMG tag filetering
        /// </summary>
        private const int MIN_IMG_FILTER_KB = 2;
        /// <summary>
        /// Maximum bounds for IMG tag filtering
        /// </summary>
        private const int MAX_IMG_FILTER_KB = 15;
        /// <summary>
        /// Minimum bounds for OBJECT tag filtering
        /// </summary>
        private const int MIN_OBJECT_FILTER_KB = 2;
        /// <summary>
        /// Maximum bounds for OBJECT tag filtering
        /// </summary>
        private const int MAX_OBJECT_FILTER_KB = 25;
        /// <summary>
        /// Minimum bounds for SCRIPT tag filtering
        /// </summary>
        private const int MIN_SCRIPT_FILTER_KB = 2;
        /// <summary>
        /// Maximum bounds for SCRIPT tag filtering
        /// </summary>
        private const int MAX_SCRIPT_FILTER_KB = 25;
        #endregion

        /// <summary>
        /// Random generator
        /// </summary>
        private static readonly Random GENERATOR = new Random();

        /// <summary>
        /// Calculates saved traffic
        /// </summary>
        /// <param name="filterRules">Filtering rules</param>
        /// <returns>Number of saved bytes</returns>
        public static long Calculate(IEnumerable<FilterRule> filterRules)
        {
            if (filterRules == null)
            {
                return 0;
            }

            return filterRules.Sum(rule => Calculate(rule));
        }

        /// <summary>
        /// Calculates saved traffic
        /// </summary>
        /// <param name="elementRulePairs">Items processed, found matching filter rules</param>
        /// <returns>Number of saved bytes</returns>
        public static long Calculate(IEnumerable<HtmlElementRulePair> elementRulePairs)
        {
            if (elementRulePairs == null)
            {
                return 0;
            }

            return elementRulePairs.Sum(pair => Calculate(pair.FilterRule));
        }

        /// <summary>
        /// Calculates saved traffic
        /// </summary>
        /// <param name="rule">Filtering Rule</param>
        /// <returns>Number of saved bytes</returns>
        public static long Calculate(FilterRule rule)
        {
            if (rule == null)
            {
                return 0;
            }

            ContentFilterRule contentFilterRule = rule as ContentFilterRule;
            if (contentFilterRule != null)
            {
                return CalculateContentFilterRule(contentFilterRule);
            }

            UrlFilterRule urlFilterRule = rule as UrlFilterRule;
            if (urlFilterRule != null)
            {
                return CalculateUrlFilterRule(urlFilterRule);
            }

            return 0;
        }

        private static long CalculateUrlFilterRule(UrlFilterRule rule)
        {
            return GENERATOR.Next(MIN_URL_FILTER_KB, MAX_URL_FILTER_KB)*1024;
        }

        private static long CalculateContentFilterRule(ContentFilterRule rule)
        {
            switch (rule.TagName)
            {
                case "img":
                case "iframe":
                    return GENERATOR.Next(MIN_IMG_FILTER_KB, MAX_IMG_FILTER_KB)*1024;
                case "object":
                    return GENERATOR.Next(MIN_OBJECT_FILTER_KB, MAX_OBJECT_FILTER_KB)*1024;
                case "script":
                    return GENERATOR.Next(MIN_SCRIPT_FILTER_KB, MAX_SCRIPT_FILTER_KB)*1024;
            }

            return 0;
        }
    }
}

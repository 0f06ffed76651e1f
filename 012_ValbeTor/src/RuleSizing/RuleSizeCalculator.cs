/*
 * Estimates a byte size for filter rules by summing over rule collections and dispatching each
 * rule on its runtime type to a per-type estimator. Every estimator returns a random multiple of
 * 1024, drawn from one shared Random that the static constructor creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Lang;
using Sollenix.Filter;
using Sollenix.Filter.Parser;
using Sollenix.Filter.Rules;

namespace RuleSizing
{
    internal class RuleSizeCalculator
    {
        private static readonly Random _monoRandom;
        public static long SumRuleSizes(IEnumerable<FilterRule> filterRules)
        {
            if (filterRules == null)
            {
                return 0;
            }
            // A null collection gives 0, and each element goes through GetRuleSize, so elements of
            // unrecognised types add 0 to the sum.
            return filterRules.Sum(x => GetRuleSize(x));
        }
        public static long SumHtmlRulePairSizes(IEnumerable<HtmlElementRulePair> filterRules)
        {
            if (filterRules == null)
            {
                return 0;
            }
            return filterRules.Sum(x => GetRuleSize(x.FilterRule));
        }
        /// <summary>
        /// Null, and any object that is neither a UrlFilterRule nor a ContentFilterRule, falls
        /// through both checks and gives 0.
        /// </summary>
        public static long GetRuleSize(object rule)
        {
            long requiredSize = 0;
            if (rule != null)
            {
                if (rule is UrlFilterRule)
                {
                    requiredSize = GetUrlFilterRuleSize(rule);
                }
                else if (rule is ContentFilterRule)
                {
                    requiredSize = GetContentFilterRuleSize(rule);
                }
            }
            return requiredSize;
        }
        private static long GetUrlFilterRuleSize(object rule)
        {
            // The upper bound of Random.Next is exclusive, so the result ranges from 2*1024 = 2048
            // to 14*1024 = 14336.
            return (_monoRandom.Next(2, 15) * 1024);
        }
        private static long GetContentFilterRuleSize(object rule)
        {
            long requiredSize = 0;
            // A null TagName becomes an empty string, which matches no branch and gives 0; string
            // == compares case-sensitively, so "IMG" also gives 0.
            string tagName = ((ContentFilterRule)rule).TagName!=null?((ContentFilterRule)rule).TagName:"";
            if ("img" == tagName)
            {
                requiredSize = (_monoRandom.Next(2, 15) * 1024);
            }
            else if ("TAG_PLACEHOLDER" == tagName)
            {
                requiredSize = (_monoRandom.Next(2, 15) * 1024);
            }
            else if ("div" == tagName)
            {
                // Next(2, 25) returns 2 to 24, so the result runs up to 24*1024 = 24576 bytes.
                requiredSize = (_monoRandom.Next(2, 25) * 1024);
            }
            else if("script" ==  tagName)
            {
                requiredSize = (_monoRandom.Next(2, 25) * 1024);
            }
            return requiredSize;
        }
        /// <summary>
        /// Runs once, before the class is first used, so every estimator draws from this single
        /// Random.
        /// </summary>
        static RuleSizeCalculator()
        {
            _monoRandom = new Random();
        }
    }
}

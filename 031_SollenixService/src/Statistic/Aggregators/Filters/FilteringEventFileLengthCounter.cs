/*
 * Estimates how many bytes filtering saved for a proxied request or a DNS request. The result is
 * whole kilobytes drawn at random from fixed ranges, not measured sizes. Request messages add one
 * estimate for each removed HTML element, based on its first content rule, plus one for the
 * applied URL rule. DNS messages add one estimate per rule. Only basic filter rules and cosmetic
 * CSS rules carrying one of four style fragments give a non-zero amount.
 */
using System;
using System.Linq;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Core.AGApi.urlfilter;
using Sollenix.Network.Messages;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Service.Statistic.Aggregators.Filters
{
    /// <summary>
    /// Calculate modified content length from request filtered events
    /// </summary>
    internal static class FilteringEventFileLengthCounter
    {
        private const string TITLE_RULE = "$${0}";
        private static readonly Random random = new Random();
        private static readonly int MIN_LENGTH_KB_UPPER_BOUND = 2;
        private static readonly int MAX_LENGTH_KB_UPPER_BOUND = 15;
        /// <summary>
        /// Random.Next excludes its upper bound, so MAX_LENGTH_KB_UPPER_BOUND gives 2 to 14 KB
        /// (2048 to 14336 bytes) and MAX_LENGTH_KB_LOWER_BOUND gives 2 to 24 KB (2048 to 24576
        /// bytes).
        /// </summary>
        private static readonly int MIN_LENGTH_KB_LOWER_BOUND = 2;
        private static readonly int MAX_LENGTH_KB_LOWER_BOUND = 25;

        public static long CalculateData(RequestFilteredMessage message)
        {
            long tempResultTemp = 0;

            var elementRemovedMessages = message.HtmlElementRemovedEventArgsWithId?
                .Select(x => x.Value)
                .ToList();

            if (elementRemovedMessages != null)
            {
                tempResultTemp += elementRemovedMessages
                    .Sum(x => CalculateData(x.ContentRules[0]));
            }

            // The basic URL rule takes priority and the referrer rule is used only when there is
            // no basic rule, so at most one URL rule is counted.
            FilterRule rule = message.RequestProcessedEventArgsWithId.Value?.AppliedRules?.BasicUrl
                              ?? message.RequestProcessedEventArgsWithId.Value?.AppliedRules?.ReferrerUrl;

            // With no URL rule the result is just the element-removal total, which is zero when no
            // elements were removed.
            if (rule == null)
                return tempResultTemp;

            tempResultTemp += CalculateData(rule);

            return tempResultTemp;
        }

        public static long CalculateData(DnsRequestFilteredMessage message)
        {
            long result = 0;

            if (message.DnsRequestProcessedEventArgs?.Rules == null)
            {
                return result;
            }

            // Each rule adds its own estimate whatever its text, so three rules give between 6144
            // and 43008 bytes.
            foreach (string filterRule in message.DnsRequestProcessedEventArgs.Rules)
            {
                result += CalculateLengthForBlockedDns();
            }

            return result;
        }

        private static long CalculateData(FilterRule rule)
        {
            if (rule == null)
            {
                return 0;
            }

            if (rule.Type == RuleType.CosmeticCssRule)
            {
                return CalculateCosmeticCssLength(rule);
            }

            if (rule.Type == RuleType.FilterRule)
            {
                return CalculateLengthForBlockedFilterRules();
            }

            return 0;
        }

        private static long CalculateLengthForBlockedFilterRules() => random.Next(MIN_LENGTH_KB_LOWER_BOUND, MAX_LENGTH_KB_UPPER_BOUND) * 1024;


        private static long CalculateLengthForBlockedDns() => random.Next(MIN_LENGTH_KB_LOWER_BOUND, MAX_LENGTH_KB_UPPER_BOUND) * 1024;

        private static long CalculateCosmeticCssLength(FilterRule rule)
        {
            // The first matching fragment wins. The first two fragments use the 2 to 14 KB range
            // and the last two use the wider 2 to 24 KB range.
            if (Contains(rule, "width:0"))
            {
                return random.Next(MIN_LENGTH_KB_LOWER_BOUND, MAX_LENGTH_KB_UPPER_BOUND) * 1024;
            }
            if (Contains(rule, "visibility:hidden"))
            {
                return random.Next(MIN_LENGTH_KB_LOWER_BOUND, MAX_LENGTH_KB_UPPER_BOUND) * 1024;
            }
            if (Contains(rule, "display:block;height:0;width:0;"))
            {
                return random.Next(MIN_LENGTH_KB_LOWER_BOUND, MAX_LENGTH_KB_LOWER_BOUND) * 1024;
            }
            if (Contains(rule, "display:none;height:0;width:0;"))
            {
                return random.Next(MIN_LENGTH_KB_LOWER_BOUND, MAX_LENGTH_KB_LOWER_BOUND) * 1024;
            }

            return 0;
        }

        private static bool Contains(FilterRule rule, string str)
        {
            // For "width:0" the text searched for in the rule is "$$width:0".
            return StringUtils.Contains(rule.RuleText, string.Format(TITLE_RULE, str));
        }
    }
}

using System;
using System.Linq;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Network.Messages;

namespace Sollenix.Service.Statistic.StatisticsCollectors.Implementations
{
    /// <summary>
    /// Estimates the traffic a filtered request saved, as the filter engine's TrafficCalculator does
    /// for its own rules: a blocked request counts as a URL rule, a removed element by its tag name.
    /// The savings are random estimates, not measured sizes.
    /// </summary>
    internal static class TrafficCalculator
    {
        private const int MIN_URL_FILTER_KB = 2;
        private const int MAX_URL_FILTER_KB = 15;

        private const int MIN_IMG_FILTER_KB = 2;
        private const int MAX_IMG_FILTER_KB = 15;

        private const int MIN_OBJECT_FILTER_KB = 2;
        private const int MAX_OBJECT_FILTER_KB = 25;

        private const int MIN_SCRIPT_FILTER_KB = 2;
        private const int MAX_SCRIPT_FILTER_KB = 25;

        private static readonly Random GENERATOR = new Random();

        /// <summary>
        /// Saved bytes of a request: the blocked request itself and each removed HTML element.
        /// </summary>
        public static long CalculateBlockedBytes(this RequestFilteredMessage message)
        {
            long result = 0;
            var args = message.RequestProcessedEventArgsWithId.Value;
            if (args != null && (args.MainRequestStatus & AGRequestStatus.AG_REQ_ST_BLOCKED) != 0)
            {
                result += Next(MIN_URL_FILTER_KB, MAX_URL_FILTER_KB);
            }

            if (message.HtmlElementRemovedEventArgsWithId != null)
            {
                result += message.HtmlElementRemovedEventArgsWithId.Values.Sum(e => CalculateElement(e.HtmlElementName));
            }

            return result;
        }

        /// <summary>
        /// Saved bytes of a DNS request: one blocked URL when a rule other than a whitelist one matched.
        /// </summary>
        public static long CalculateBlockedBytes(this DnsRequestFilteredMessage message)
        {
            var args = message.DnsRequestProcessedEventArgs;
            if (args?.Rules == null || !args.Rules.Any() || args.Whitelist)
            {
                return 0;
            }

            return Next(MIN_URL_FILTER_KB, MAX_URL_FILTER_KB);
        }

        private static long CalculateElement(string tagName)
        {
            switch (tagName)
            {
                case "img":
                case "iframe":
                    return Next(MIN_IMG_FILTER_KB, MAX_IMG_FILTER_KB);

                case "object":
                    return Next(MIN_OBJECT_FILTER_KB, MAX_OBJECT_FILTER_KB);

                case "script":
                    return Next(MIN_SCRIPT_FILTER_KB, MAX_SCRIPT_FILTER_KB);
            }

            return 0;
        }

        private static long Next(int minKb, int maxKb)
        {
            lock (GENERATOR)
            {
                return GENERATOR.Next(minKb, maxKb) * 1024L;
            }
        }
    }
}

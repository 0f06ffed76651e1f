using Sollenix.Commons.Model.AdBlocker;
using System.Collections.Generic;
using FilterSubscription = Sollenix.Commons.Model.AdBlocker.FilterSubscription;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Result of filter parser
    /// </summary>
    public class CustomFilterParserResult
    {
        /// <summary>
        /// Create custom filter parser result
        /// </summary>
        /// <param name="filterSubscription"></param>
        /// <param name="rules"></param>
        public CustomFilterParserResult(FilterSubscription filterSubscription, List<string> rules)
        {
            // The rule list passed in is kept as given, and the disabled list always starts empty,
            // so a freshly parsed custom filter has every rule active.
            FilterSubscription = filterSubscription;
            FilterSubscriptionRules = new FilterSubscriptionRules
            {
                Rules = rules,
                DisabledRules = new List<string>()
            };
        }

        /// <summary>
        /// Gets filter subscription
        /// </summary>
        public FilterSubscription FilterSubscription { get; private set; }

        /// <summary>
        /// Gets filter subscription rules
        /// </summary>
        public FilterSubscriptionRules FilterSubscriptionRules { get; private set; }
    }
}

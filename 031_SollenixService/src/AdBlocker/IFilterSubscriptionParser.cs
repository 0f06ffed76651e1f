using System.Collections.Generic;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    /// Parses the filter subscriptions information (meta info, file content).
    /// </summary>
    public interface IFilterSubscriptionParser
    {
        /// <summary>
        /// Gets the filter rules from the URL
        /// </summary>
        /// <param name="requestUri">URL to get the filter</param>
        /// <returns>List of rules (strings)</returns>
        List<string> GetRules(string requestUri);

        /// <summary>
        /// Parses the model from meta information
        /// </summary>
        /// <param name="subscriptionMeta">Filters metadata</param>
        /// <param name="type">Filters type</param>
        /// <returns>Model of filter subscription</returns>
        FilterSubscription ParseFromMeta(FilterSubscriptionMeta subscriptionMeta, FilterSubscriptionType type);

        /// <summary>
        /// Determines whether [is filter content changed] [the specified rules].
        /// </summary>
        /// <param name="rulesLocal">List of local rules</param>
        /// <param name="subscriptionPath">Path to fetch filter</param>
        /// <returns>
        ///   <c>true</c> if [is filter content changed] [the specified rules]; otherwise, <c>false</c>.
        /// </returns>
        bool IsFilterContentChanged(List<string> rulesLocal, string subscriptionPath);

        /// <summary>
        /// Parses the meta information of subscription
        /// </summary>
        /// <param name="subscriptionPath">Filter subscription path</param>
        /// <param name="subscriptionParameters">Additional parameters from dto</param>
        /// <returns>Filter subscription meta information</returns>
        FilterSubscriptionMeta ParseMeta(string subscriptionPath, Dictionary<string, string> subscriptionParameters = null);
    }
}

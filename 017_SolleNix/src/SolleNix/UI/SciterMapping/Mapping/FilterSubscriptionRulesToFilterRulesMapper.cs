/*
 * Converts a filter's active and disabled rule lists between the service model and the UI model,
 * turning the integer FilterId into a string FilterUid and back.
 */
using System.Linq;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping
{
    /// <summary>
    /// Maps <see cref="FilterSubscriptionRules"/> to <see cref="FilterRules"/>.
    /// </summary>
    [SupportedVersionHash(-586097219)]
    [CreatesMappingFor(typeof(FilterRules))]
    public class FilterSubscriptionRulesToFilterRulesMapper : AutoMapper<FilterSubscriptionRules, FilterRules>
    {
        /// <inheritdoc />
        protected override void MapInternal(FilterSubscriptionRules source, FilterRules target)
        {
            target.FilterUid = source.FilterId.ToString();

            // Cleared before adding, so mapping onto a reused target replaces its rules instead of
            // appending to them.
            target.Rules.Clear();
            target.Rules.Add(source.Rules);

            target.DisabledRules.Clear();
            target.DisabledRules.Add(source.DisabledRules);
        }

        /// <inheritdoc />
        protected override void MapInternal(FilterRules source, FilterSubscriptionRules target)
        {
            // int.Parse throws FormatException when FilterUid is not a whole number, so the uid
            // must be numeric, as the forward mapping writes it. Example: "42" becomes 42.
            target.FilterId = int.Parse(source.FilterUid);
            // ToList copies the UI collections into new lists.
            target.Rules = source.Rules.ToList();
            target.DisabledRules = source.DisabledRules.ToList();
        }
    }
}

/*
 * Converts a filter's UI subscription record to the Sciter Filter and back. The id becomes the Uid
 * string, the enabled flag and update time are copied, and the subscription type is translated
 * through one of two lookup tables that mirror each other.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Model;
using Sollenix.UI.Sciter;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;

namespace Sollenix.UI.SciterMapping.Mapping
{
    using Filter = SolleNix.Sciter.Types.Filter;
    /// <summary>
    /// Maps <see cref="FilterSubscriptionUI"/> to <see cref="Filter"/>.
    /// </summary>
    [SupportedVersionHash(-1786249236)]
    [CreatesMappingFor(typeof(Filter))]
    public class FilterSubscriptionUIToFilterMapper : AutoMapper<FilterSubscriptionUI, Filter>
    {
        /// <summary>
        /// Forward table. A type not listed here gets GetMappedValue's default instead of an
        /// exception.
        /// </summary>
        private readonly Dictionary<FilterSubscriptionType, FilterType> m_FilterSubscriptionTypeMap = new()
        {
            { FilterSubscriptionType.Standard, FilterType.AdBlocker },
            { FilterSubscriptionType.Dns, FilterType.Dns }
        };

        /// <summary>
        /// Must stay the exact inverse of the forward table, or a type would come back different
        /// after a round trip.
        /// </summary>
        private readonly Dictionary<FilterType, FilterSubscriptionType> m_FilterSubscriptionTypeMapReversed = new()
        {
            { FilterType.AdBlocker, FilterSubscriptionType.Standard },
            { FilterType.Dns, FilterSubscriptionType.Dns }
        };

        /// <inheritdoc />
        protected override void MapInternal(FilterSubscriptionUI source, Filter target)
        {
            target.Uid = source.FilterId.ToString();
            target.Enabled = source.IsEnabled;
            target.LastUpdateTime = source.LastUpdateTime.ToSciter();
            target.FilterType = GetMappedValue(m_FilterSubscriptionTypeMap, source.Type);
        }

        /// <inheritdoc />
        protected override void MapInternal(Filter source, FilterSubscriptionUI target)
        {
            // Only these three members are written, so target's FilterId is left as it was.
            target.IsEnabled = source.Enabled;
            target.LastUpdateTime = source.LastUpdateTime.FromSciter();
            target.Type = GetMappedValue(m_FilterSubscriptionTypeMapReversed, source.FilterType);
        }

        /// <summary>
        /// Returns the value stored for key, or default(TValue) when the key is absent. For an enum
        /// result that default is the zero value, so unlisted types map quietly instead of
        /// throwing.
        /// </summary>
        private static TValue? GetMappedValue<TKey, TValue>(Dictionary<TKey, TValue> map, TKey key)
        {
            if (!map.TryGetValue(key, out TValue? value))
                return default!;

            return value;
        }
    }
}

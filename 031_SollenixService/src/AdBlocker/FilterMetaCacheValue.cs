/*
 * Holds a filter subscription's metadata together with the time it expires, as one cache entry
 * whose two values are set only by the constructor.
 */
namespace Sollenix.Service.AdBlocker
{
    using System;

    using Sollenix.Service.Models.Model.AdBlocker;

    public class FilterMetaCacheValue
    {
        public FilterMetaCacheValue(FilterSubscriptionMeta meta, DateTime expired)
        {
            this.Meta = meta;
            this.Expired = expired;
        }
    
        public DateTime Expired { get; private set; }

        public FilterSubscriptionMeta Meta { get; private set; }
    }
}

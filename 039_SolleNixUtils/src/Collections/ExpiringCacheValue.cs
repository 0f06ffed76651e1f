/*
 * Pairs a cached payload with an absolute UTC deadline computed once at construction, so a
 * 10-minute ttl created at 08:00 UTC gives Expired 08:10.
 */
using System;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Collections.ExpiringCache
{
    public class ExpiringCacheValue<T>
        where T : class
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExpiringCacheValue(T cachedPayload, TimeSpan ttl)
        {
            CachedPayload = cachedPayload;
            // A negative ttl puts the deadline in the past.
            Expired = DateTime.UtcNow + ttl;
        }

        public T CachedPayload { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }
        public DateTime Expired { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }
    }
}

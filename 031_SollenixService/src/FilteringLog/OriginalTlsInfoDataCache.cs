using System;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Collections;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Network.Messages;
using TinyMessenger;

namespace Sollenix.Service.FilteringLog
{
    /// <summary>
    /// <see cref="IOriginalTlsInfoDataCache"/>
    /// </summary>
    public class OriginalTlsInfoDataCache : IOriginalTlsInfoDataCache, IDisposable
    {
        /// <summary>
        /// Message token
        /// </summary>
        private readonly TinyMessageSubscriptionToken mTlsInfoToken;

        /// <summary>
        /// Original server tls info cache
        /// </summary>
        private readonly Cache<ulong, TlsInfoEventArgs> mOriginalTlsInfoCache;

        /// <summary>
        /// Item count in cache.
        /// </summary>
        private const int CACHE_CAPACITY = 10000;

        /// <summary>
        /// Lock object
        /// </summary>
        private readonly object mLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public OriginalTlsInfoDataCache(ITinyMessengerHub hub)
        {
            // The cache holds up to 10000 connections' TLS info.
            mOriginalTlsInfoCache = new Cache<ulong, TlsInfoEventArgs>(CACHE_CAPACITY);

            // The subscription stays active until Dispose releases the token.
            mTlsInfoToken = hub.Subscribe<TlsInfoMessage>(OnTlsInfo);
        }

        /// <summary>
        /// <see cref="IOriginalTlsInfoDataCache.GetOriginalCertificateData(ulong)"/>
        /// </summary>
        public byte[] GetOriginalCertificateData(ulong connectionId)
        {
            // Returns null when the connection is not cached or has no certificate.
            return GetTlsInfo(connectionId)?.Certificate?.RawData;
        }

        /// <summary>
        /// Gets original server tls info from cache by <c>connectionId</c>
        /// </summary>
        /// <param name="connectionId">Connection id</param>
        /// <returns>Tls info</returns>
        public TlsInfoEventArgs GetTlsInfo(ulong connectionId)
        {
            // The lock serializes lookups against inserts from messenger callbacks and against
            // ClearCache.
            lock (mLock)
            {
                return mOriginalTlsInfoCache.TryGetValue(connectionId);
            }
        }

        /// <summary>
        /// Clears cache
        /// </summary>
        public void ClearCache()
        {
            lock (mLock)
            {
                mOriginalTlsInfoCache.Clear();
            }
        }

        /// <summary>
        /// Is Called when <see cref="TlsInfoMessage"/> sent
        /// </summary>
        /// <param name="message">Received <see cref="TlsInfoMessage"/></param>
        private void OnTlsInfo(TlsInfoMessage message)
        {
            AddInOriginalTlsInfoCache(message);
        }

        /// <summary>
        /// Adds info in cache if it doesn't contain it yet
        /// </summary>
        /// <param name="message">Request message</param>
        private void AddInOriginalTlsInfoCache(TlsInfoMessage message)
        {
            var connectionId = message.TlsInfoEventArgs.SessionId;
            var tlsInfo = message.TlsInfoEventArgs;

            try
            {
                lock (mLock)
                {
                    // The first TLS info seen for a session is kept; later messages for the same
                    // session do not replace it.
                    mOriginalTlsInfoCache.AddToCacheIfNeeded(connectionId, tlsInfo);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the messenger callback never throws.
                Logger.Warn("Error while adding original tls info in cache. Connection id - {0}. {1}", connectionId, ex);
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Only unsubscribes; cached entries are left in place.
            mTlsInfoToken?.Dispose();
        }
    }
}

/*
 * Keeps a process-wide table of host regex patterns, each with an expiry time and a history of
 * URLs already answered. ForceClearCache registers or replaces a pattern. ShouldClearCache reports
 * true only the first time each matching URL is seen while that pattern is live. A timer started
 * by the static constructor drops expired entries every 5 seconds. All table access is under one
 * lock, because the timer callback runs on another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Sollenix.Filter.Http
{
    public static class ProxyCacheManager
    {
        #region Private Fields

        /// <summary>
        /// The first cleanup runs 5000 ms after the type is initialised, then every 5000 ms.
        /// </summary>
        private const int MAINTANCE_DUE_TIME = 5000;

        private const int MAINTANCE_PERIOD = 5000; //in milliseconds

        private static readonly Timer MAINTANCE_WORKER = new Timer(MaintanceCallback);

        /// <summary>
        /// Regex does not compare by pattern, so ForceClearCache finds an existing entry by
        /// comparing each key's pattern text.
        /// </summary>
        private static readonly Dictionary<Regex, ProxyInfo> PROXY_INFO = new Dictionary<Regex, ProxyInfo>();

        private static readonly object SYNC_ROOT = new object();

        #endregion

        #region Constructors and Destructors

        static ProxyCacheManager()
        {
            MAINTANCE_WORKER.Change(MAINTANCE_DUE_TIME, MAINTANCE_PERIOD);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Registering the same pattern text again replaces the entry, resetting the expiry and
        /// emptying the history. Example: a timeout of 30000 expires the entry 30 s from now,
        /// removed at the next tick after that. An invalid pattern throws from the Regex
        /// constructor.
        /// </summary>
        public static void ForceClearCache(string hostRegex, int timeout)
        {
            lock (SYNC_ROOT)
            {
                var regex = new Regex(hostRegex);
                var proxyInfo = new ProxyInfo
                {
                    ManageExpireTime = DateTime.Now.AddMilliseconds(timeout),
                    RequestUrlHistory = new List<String>()
                };
                var item = PROXY_INFO.Where(info => info.Key.ToString().Equals(hostRegex)).ToArray();
                if (!item.Any())
                {
                    PROXY_INFO.Add(regex, proxyInfo);
                }
                else
                {
                    PROXY_INFO[item.FirstOrDefault().Key] = proxyInfo;
                }
            }
        }

        public static bool ShouldClearCache(string url)
        {
            lock (SYNC_ROOT)
            {
                if (PROXY_INFO.Count == 0)
                {
                    return false;
                }

                foreach (KeyValuePair<Regex, ProxyInfo> proxyInfo in PROXY_INFO)
                {
                    if (proxyInfo.Key.IsMatch(url))
                    {
                        if (proxyInfo.Value.RequestUrlHistory.Contains(url))
                        {
                            return false;
                        }

                        proxyInfo.Value.RequestUrlHistory.Add(url);
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region Methods

        private static void MaintanceCallback(object state)
        {
            ClearProxyList();
        }

        private static void ClearProxyList()
        {
            List<Regex> expiredProxyInfos;
            lock (SYNC_ROOT)
            {
                if (PROXY_INFO.Count == 0)
                {
                    return;
                }

                DateTime now = DateTime.Now;
                // Expired keys are copied to a list before removal, because removing entries while
                // enumerating the dictionary would throw.
                expiredProxyInfos = PROXY_INFO.Where(proxyInfo => proxyInfo.Value.ManageExpireTime < now).Select(proxyInfo => proxyInfo.Key).ToList();

                foreach (Regex expiredProxyInfo in expiredProxyInfos)
                {
                    PROXY_INFO.Remove(expiredProxyInfo);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Expiry is compared against DateTime.Now, so it is local time.
    /// </summary>
    internal class ProxyInfo
    {
        #region Public Properties

        public DateTime ManageExpireTime { get; set; }

        public List<string> RequestUrlHistory { get; set; }

        #endregion
    }
}

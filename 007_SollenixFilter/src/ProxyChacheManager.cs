/*
 * Keeps a process-wide table of host regexes, each with an expiry time and a history of URLs
 * already seen. ForceClearCache adds or replaces an entry. ShouldClearCache returns true the first
 * time each matching URL is seen while its entry is alive. A timer removes expired entries every
 * five seconds. Every access to the table happens under SYNC_ROOT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Sollenix.Filter
{
    public static class ProxyCacheManager
    {
        private const int MAINTANCE_DUE_TIME = 5000;
        private const int MAINTANCE_PERIOD = 5000;
        private static readonly Timer MAINTANCE_WORKER;
        private static readonly Dictionary<Regex, ProxyInfo> PROXY_INFO;
        private static readonly object SYNC_ROOT;

        /// <summary>
        /// The timer is created without starting. It is started only after the table and the lock
        /// exist, so the callback cannot see uninitialized fields.
        /// </summary>
        static ProxyCacheManager()
        {
            MAINTANCE_WORKER = new Timer(MaintanceCallback);
            PROXY_INFO = new Dictionary<Regex, ProxyInfo>();
            SYNC_ROOT = new object();

            MAINTANCE_WORKER.Change(MAINTANCE_DUE_TIME, MAINTANCE_PERIOD);
        }

        public static void ForceClearCache(string hostRegex, int timeout)
        {
            lock (SYNC_ROOT)
            {
                Regex regex = new Regex(hostRegex);
                var newInfo = new ProxyInfo
                {
                    ManageExpireTime = DateTime.Now.AddMilliseconds(timeout),
                    RequestUrlHistory = new List<string>()
                };

                // Keys are Regex instances, so an existing entry is found by comparing pattern
                // text. Registering the same pattern again resets its expiry time and clears its
                // URL history.
                var existedRegexList = PROXY_INFO.Where((info) => info.Key.ToString().Equals(hostRegex)).ToArray();

                if (!existedRegexList.Any())
                {
                    PROXY_INFO.Add(regex, newInfo);

                }
                else
                {
                    PROXY_INFO[existedRegexList.FirstOrDefault().Key] = newInfo;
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

                // Only the first matching entry in enumeration order is consulted. A repeated URL
                // returns false and does not go on to check other entries.
                foreach (var info in PROXY_INFO)
                {
                    if (info.Key.IsMatch(url))
                    {
                        if (info.Value.RequestUrlHistory.Contains(url))
                        {
                            return false;
                        }

                        info.Value.RequestUrlHistory.Add(url);
                        return true;
                    }
                }

                return false;
            }

        }

        private static void MaintanceCallback(object state)
        {
            ClearProxyList();
        }

        private static void ClearProxyList()
        {
            List<Regex> itemsForDelete;
            lock (SYNC_ROOT)
            {
                if (PROXY_INFO.Count == 0)
                {
                    return;
                }

                // This holds local time, like the expiry values set by ForceClearCache, so the
                // comparison is consistent.
                DateTime utcNow = DateTime.Now;

                itemsForDelete =
                    PROXY_INFO.Where(proxyInfo => proxyInfo.Value.ManageExpireTime < utcNow)
                    .Select(proxyInfo => proxyInfo.Key).ToList();

                foreach (var key in itemsForDelete)
                {
                    PROXY_INFO.Remove(key);
                }
            }
        }
    }

    internal class ProxyInfo
    {
        public DateTime ManageExpireTime { get; set; }
        public List<string> RequestUrlHistory { get; set; }
    }
}

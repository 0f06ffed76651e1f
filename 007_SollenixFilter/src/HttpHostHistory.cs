/*
 * Keeps one process-wide Cache, capped at HISTORY_LENGTH entries, of HostInfo by key;
 * FilteringProxyServer adds entries keyed by request URL after filtering an HTML page.
 */
using Sollenix.Commons.Collections;
using System.Collections.Generic;

namespace Sollenix.Filter
{
	public static class HttpHostHistory
	{
		public const int HISTORY_MINIMAL_LENGTH = 7;
		public const int HISTORY_LENGTH = 100;

		private static readonly Cache<string, HostInfo> HOST_DATA_LIST;

		static HttpHostHistory()
		{
			HOST_DATA_LIST = new Cache<string, HostInfo> { MaxItems = HISTORY_LENGTH };
		}

		public static Dictionary<string, HostInfo> FullHistory
		{
			// Hands out the cache itself as a dictionary, not a copy.
			get { return HOST_DATA_LIST; }
		}

		public static void AddHostInfo(string host, HostInfo hostInfo)
		{
			HOST_DATA_LIST.Add(host, hostInfo);
		}

		public static HostInfo GetHostInfo(string host)
		{
			return HOST_DATA_LIST.TryGetValue(host);
		}
	}
}

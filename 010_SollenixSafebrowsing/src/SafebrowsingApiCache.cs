/*
 * Remembers, for each pair of host name and host key, which list id a lookup resolved to, or
 * EMPTY_LIST_ID when nothing matched, for five minutes. Each entry is stamped with the time it was
 * added, and GetItem removes and reports as missing any entry older than that. Every public method
 * takes the same lock.
 */
using System;
using Sollenix.Commons.Collections;
using System.Collections.Generic;

namespace Sollenix.Safebrowsing {
	class SafebrowsingApiCache {
		/// <summary>
		/// Stored in place of a list id to record that a host key matched no list, so a cached miss
		/// can be told apart from no entry at all (null).
		/// </summary>
		public const int EMPTY_LIST_ID = -1;

		readonly object m_SyncRoot = new object();
		readonly Cache<CacheKey, CacheValue?> m_ApiCache = new Cache<CacheKey, CacheValue?>();
		readonly TimeSpan m_DefaultTtlTime = new TimeSpan(0, 0, 5, 0);

		public int? GetItem(string host, int hostKey) {
			lock (m_SyncRoot) {
				var key = new CacheKey(host, hostKey);
				var value = m_ApiCache.TryGetValue(key);
				if (value.HasValue) {
					//We should check ttl
					var ttl = DateTime.Now.Subtract(value.Value.TimeAdded);
					// Age is measured from DateTime.Now at insertion. For example, an entry added
					// 5 min 1 s ago exceeds the five-minute TTL, so it is removed and the caller
					// must query again.
					if (ttl > m_DefaultTtlTime) {
						//Value expired
						m_ApiCache.Remove(key);
						return null;
					}

					return value.Value.Value;
				}

				return null;
			}
		}

		public void AddItem(string host, int hostKey, int listId) {
			lock (m_SyncRoot) {
				m_ApiCache.Add(new CacheKey(host, hostKey), new CacheValue(DateTime.Now, listId));
			}
		}

		public void Clear() {
			lock (m_SyncRoot) {
				m_ApiCache.Clear();
			}
		}

		struct CacheValue {
			readonly DateTime m_TimeAdded;
			readonly int m_Value;

			public CacheValue(DateTime timeAdded, int value) {
				m_TimeAdded = timeAdded;
				m_Value = value;
			}

			public int Value { get { return m_Value; } }
			public DateTime TimeAdded { get { return m_TimeAdded; } }
		}

		struct CacheKey : IComparable<CacheKey> {
			readonly string m_Host;
			readonly int m_HostKey;

			public CacheKey(string host, int hostKey) {
				m_Host = host;
				m_HostKey = hostKey;
			}

			int HostKey { get { return m_HostKey; } }
			string Host { get { return m_Host; } }

			#region Equality members

			bool Equals(CacheKey other) {
				return HostKey == other.HostKey && string.Equals(Host, other.Host);
			}

			public int CompareTo(CacheKey other) {
				return HostKey.CompareTo(other.HostKey);
			}

			public override int GetHashCode() {
				unchecked {
					// Multiplying the host key by 397 before the XOR spreads keys that share a
					// host but differ in host key. The unchecked block lets the product wrap
					// rather than throw.
					return (HostKey * 397) ^ (Host != null ? Host.GetHashCode() : 0);
				}
			}

			public override bool Equals(object obj) {
				if (ReferenceEquals(null, obj)) return false;
				return obj is CacheKey && Equals((CacheKey)obj);
			}			

			#endregion
		}
	}
}

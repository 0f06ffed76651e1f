namespace Sollenix.Safebrowsing {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Sollenix.Commons.Utils;
	
	/// <summary>
	/// Represents Sollenix Safe Browsing API
	/// Sollenix Safe Browsing API is the API to Google Safe browsing database. It allows to check if target URL is listed in Google Safe browsing db
	/// </summary>
	public class SafebrowsingApi {
		/// <summary>
		/// Guards the backoff flag and the error state. The cache has its own lock.
		/// </summary>
		private readonly object m_SyncRoot = new object();
		private readonly SafebrowsingApiCache m_Cache = new SafebrowsingApiCache();
		private readonly BackoffPolicy m_BackoffPolicy;
		private readonly ErrorState m_ErrorState;
		/// <summary>
		/// Read and written through BackoffMode, so every access is locked.
		/// </summary>
		private bool m_IsBackoffMode;
		private readonly MaintenanceService m_MaintenanceService;
		private readonly SafebrowsingDao m_SafebrowsingDao;
		
		/// <summary>
		/// Gets a value indicating whether library in backoff mode
		/// It is done to prevent API usage violation.
		/// </summary>
		public bool BackoffMode {
			get { lock (m_SyncRoot) return m_IsBackoffMode; }
			private set { lock (m_SyncRoot) m_IsBackoffMode= value; }
		}

		/// <summary>
		/// Gets or sets the max age of cached data.
		/// When library found url in db, it makes request to safebrowsing API to check if url still safe
		/// If it less then <see cref="MaxAgeOfData"/> then we trust saved data, otherwise we send request to safebrowsing API
		/// </summary>
		public TimeSpan MaxAgeOfData { get; set; }

		/// <summary>
		/// Creates <see cref="SafebrowsingApi"/> instance
		/// </summary>
		/// <param name="databaseLocation">Database location</param>
		public SafebrowsingApi(string databaseLocation) : this(databaseLocation, null, new DbMaintenancePolicy()) { }

		/// <summary>
		/// Creates <see cref="SafebrowsingApi"/> instance
		/// </summary>
		/// <param name="databaseLocation">Database location</param>
		/// <param name="backoffPolicy">Backoff policy</param>
		/// <param name="dbMaintenancePolicy">DB maintenance policy</param>
		public SafebrowsingApi(string databaseLocation, BackoffPolicy backoffPolicy, DbMaintenancePolicy dbMaintenancePolicy) {
			// Only the location is checked. A null backoffPolicy falls back to defaults.
			if (databaseLocation == null) throw new ArgumentNullException("databaseLocation");

			m_SafebrowsingDao = new SafebrowsingDao(databaseLocation, dbMaintenancePolicy);
			m_MaintenanceService = new MaintenanceService(m_SafebrowsingDao);
			m_BackoffPolicy = backoffPolicy ?? new BackoffPolicy();
			m_ErrorState = new ErrorState();
			// Callers may override this after construction. It affects later full hash lookups.
			MaxAgeOfData = SafebrowsingConstants.MaxAgeOfData;
		    
			//Subscribe to update event
			m_MaintenanceService.SafebrowsingListUpdated += OnSafebrowsingListUpdated;
		}

		/// <summary>
		/// Checks for updates
		/// </summary>
		/// <param name="lists">List of <see cref="SafebrowsingList"/> that will be updated</param>
		public void CheckForUpdates(List<SafebrowsingList> lists) {
			m_MaintenanceService.CheckForUpdates(lists);
		}

		/// <summary>
		/// FInds if url belongs to the specified safebrowsing list
		/// </summary>
		/// <param name="uri">Uri to check</param>
		/// <param name="list">List to check</param>
		/// <returns>true if list contains url</returns>
		public bool LookupUrl(Uri uri, SafebrowsingList list) {
			// Returns false while backed off, so a host is reported as not listed without any
			// lookup.
			if (CheckBackoffMode()) {
				return false;
			}

			try {
				var dnsSafeHost = uri.DnsSafeHost;
				// Each host key is checked in turn. The first key that confirms a match ends the
				// loop.
				var hostKeys = SafebrowsingUtils.GetHostKeys(uri, true);

				//Check cache
				foreach (int hostKey in hostKeys) {
					var cachedValue = m_Cache.GetItem(dnsSafeHost, hostKey);
					// EMPTY_LIST_ID is a cached "no match" for this host and key, good until the
					// cache TTL ends.
					if (cachedValue.HasValue && cachedValue.Value == SafebrowsingApiCache.EMPTY_LIST_ID) {
						//This hostKey not found in db
						continue;
					}

					// A cached id for a different list is not trusted here. That key is looked up
					// again.
					if (cachedValue.HasValue && cachedValue.Value == list.ListId) {
						//This host blocked by one of lists
						return true;
					}

					//Finding source data
					var entries = m_SafebrowsingDao.FindUrlHashes(hostKey, list);
					if (entries == null || entries.Count == 0) {
						m_Cache.AddItem(dnsSafeHost, hostKey, SafebrowsingApiCache.EMPTY_LIST_ID);
						continue;
					}

					var entry = LookupFullHash(uri, entries);
					// Caches the result either way, so repeat lookups within the TTL skip the
					// database.
					m_Cache.AddItem(dnsSafeHost, hostKey, entry == null ? SafebrowsingApiCache.EMPTY_LIST_ID : list.ListId);
					if (entry != null) {
						return true;
					}
				}
			} catch (Exception ex) {
				Logger.Warn("Error lookuping url: {0}", ex);
				// Any failure counts toward backoff, and the call then reports no match.
				OnExceptionOccured();
			}

			return false;
		}

		/// <summary>
		/// FInds if url belongs to at least one of the specified safebrowsing lists
		/// </summary>
		/// <param name="uri">Uri to check</param>
		/// <param name="lists">List to check</param>
		/// <returns>Returns found list</returns>
		public SafebrowsingList LookupUrl(Uri uri, List<SafebrowsingList> lists) {
			if (CheckBackoffMode()) {
				return null;
			}

			// A new lookup starts with a clean error count and clears backoff. Unlike the
			// single-list overload, this one resets the state before it tries.
			if (m_ErrorState.ErrorsCount > 0) {
				//It means that the last lookup was failed
				m_ErrorState.Clean();
			}

			//It means that the last lookup in backoff mode, so we should clean this flag
			if (BackoffMode) {
				BackoffMode = false;
			}
		    
			try {
				var dnsSafeHost = uri.DnsSafeHost;
				var hostKeys = SafebrowsingUtils.GetHostKeys(uri, true);

				//Check cache
				foreach (int hostKey in hostKeys) {
					var cachedValue = m_Cache.GetItem(dnsSafeHost, hostKey);
					if (cachedValue.HasValue && cachedValue.Value == SafebrowsingApiCache.EMPTY_LIST_ID) {
						//This hostKey not found in db
						continue;
					}

					if (cachedValue.HasValue) {
						// The cached id may belong to a list outside the requested set. The code
						// then falls through to the database.
						var list = SafebrowsingList.GetListById(cachedValue.Value);
						if (lists.Contains(list)) {
							//This host blocked by one of lists. Yes, we have it!
							return list;
						}
					}

					//Finding source data
					var entries = m_SafebrowsingDao.FindUrlHashes(hostKey, lists);
					if (entries != null && entries.Count > 0) {
						var entry = LookupFullHash(uri, entries);
						m_Cache.AddItem(dnsSafeHost, hostKey, entry == null ? SafebrowsingApiCache.EMPTY_LIST_ID : entry.List.ListId);
						if (entry != null) {
							return entry.List;
						}
					}
					// This runs after a non-match too, so it overwrites the result just cached
					// with the same EMPTY_LIST_ID.
					m_Cache.AddItem(dnsSafeHost, hostKey, SafebrowsingApiCache.EMPTY_LIST_ID);
				}
			} catch (Exception ex) {
				Logger.Warn("Error lookuping url: {0}", ex);
				OnExceptionOccured();
				return null;
			}

			return null;
		}

		UrlHashEntry LookupFullHash(Uri uri, IEnumerable<UrlHashEntry> entries) {
			// Builds the hashed host suffix and path prefix forms of the URI to compare against
			// each entry's prefix.
			var hashedSuffixPrefixExpressions = SafebrowsingUtils.GetHashedSuffixPrefixExpressions(uri, 4, 4);

			foreach (var entry in entries) {
				if (LookupFullHash(hashedSuffixPrefixExpressions, entry)) {
					// Any lookup that ends without an exception counts as a success and clears
					// error state.
					CleanErrorState();
					return entry;
				}
			}

			CleanErrorState();
			return null;
		}

		bool LookupFullHash(IEnumerable<string> expressions, UrlHashEntry entry) {
			// With no stored prefix, the host key is used as the prefix: uppercase hex,
			// zero-padded to 8. For example, 0x1A2B gives "00001A2B" and -1 gives "FFFFFFFF".
			var prefix = entry.Prefix ?? entry.HostKey.ToString("X").PadLeft(8, '0');
			foreach (var expression in expressions) {
				if (!expression.StartsWith(prefix)) {
					continue;
				}
				// Full hashes are fetched only when some expression shares the prefix. This limits
				// network requests.
				var fullHashes = GetFullHashes(prefix, entry);
				// A match needs an exact equality with one returned full hash, not just a shared
				// prefix.
				if (fullHashes == null || !fullHashes.Any(hash => hash == expression)) {
					continue;
				}
				
				return true;
			}

			return false;
		}

		void CleanErrorState() {
			if (m_ErrorState.ErrorsCount > 0) {
				//It means that prev lookups has errors and we except error now.
				m_ErrorState.Clean();
			}

			//It means that this lookup is normal, so we should clean this flag
			if (BackoffMode) {
				BackoffMode = false;
			}
		}

		IEnumerable<string> GetFullHashes(string prefix, UrlHashEntry entry) {
			//Check if we have full_hash and it not expired. If all true, we return cached value.
			if (!string.IsNullOrEmpty(entry.FullHash)) {
				// The stored hash is reused only while the list's last update is younger than
				// MaxAgeOfData.
				var dt = m_SafebrowsingDao.GetTimeUpdated(entry.List);
				if (DateTime.Now.Subtract(dt) < MaxAgeOfData) {
					return entry.Hashes;
				}
			}
            
			SafebrowsingApiServicePoint servicePoint = entry.List.ApiServicePoint;
			var client = new SafebrowsingApiClient(servicePoint);

			var request = new HashRequest(prefix);
			// A network failure throws out of here. The public lookups catch it and count it
			// toward backoff.
			var response = client.RequestHash(request);
			
			if (response == null || response.HashResponseEntries == null || response.HashResponseEntries.Count == 0) {
				return null;
			}

			foreach (var hashResponseEntry in response.HashResponseEntries) {
				// Only the response entry for this chunk and list is used. The others are skipped.
				if (hashResponseEntry.AddChunkNumber != entry.ChunkNumber || hashResponseEntry.List != entry.List || hashResponseEntry.Hashes == null) {
					continue;
				}

				//Save fullHash
				var fullHash = String.Join(String.Empty, hashResponseEntry.Hashes.ToArray());
				if (fullHash != entry.FullHash) {
					m_SafebrowsingDao.SaveHash(entry.List, entry.ChunkNumber, entry.HostKey, entry.Prefix, fullHash);
				}

				return hashResponseEntry.Hashes;
			}

			return null;
		}

		bool CheckBackoffMode() {
			lock (m_SyncRoot) {
				if (!BackoffMode) {
					return false;
				}

				var nowtime = DateTime.Now;
				// When the last error is older than BackoffTimeout, the count is reset.
				if (nowtime.Subtract(m_ErrorState.LastErrorTime) > m_BackoffPolicy.BackoffTimeout) {
					//Clean errors. It means that problem was fixed
					m_ErrorState.Clean();
				}

				// Picks the wait for the current error count, clamped to the last interval. With 3
				// intervals, a count of 2 uses index 1 and a count of 5 uses index 2.
				var error_interval_time = m_ErrorState.ErrorsCount > (m_BackoffPolicy.ErrorIntervals.Length) ? m_BackoffPolicy.ErrorIntervals[m_BackoffPolicy.ErrorIntervals.Length - 1] : m_BackoffPolicy.ErrorIntervals[m_ErrorState.ErrorsCount - 1];
				if (DateTime.Now.Subtract(m_ErrorState.LastErrorTime) > error_interval_time) {
					return true;
				}
			}

			return false;
		}

		void OnExceptionOccured() {
			lock (m_SyncRoot) {
				if (BackoffMode) {
					// While backed off, each further error lengthens the count used to pick the
					// interval.
					m_ErrorState.ErrorsCount += 1;
					m_ErrorState.LastErrorTime = DateTime.Now;
					return;
				}

				// Backoff is entered only when the count equals the threshold exactly and the last
				// error is older than ErrorsTimeout seconds. Entering it resets the count to 0.
				if (m_ErrorState.ErrorsCount == m_BackoffPolicy.ErrorsCountToEnterBackoffMode) {
					if (DateTime.Now.Subtract(m_ErrorState.LastErrorTime) > new TimeSpan(0, 0, m_BackoffPolicy.ErrorsTimeout)) {
						m_ErrorState.LastErrorTime = DateTime.Now;
						m_ErrorState.ErrorsCount = 0;

						BackoffMode = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Occurs when safebrowsing list updated
		/// </summary>
		public event EventHandler<SafebrowsingListUpdatedEventArgs> SafebrowsingListUpdated;

		void OnSafebrowsingListUpdated(object sender, SafebrowsingListUpdatedEventArgs e) {
			//We should clean cache after list update
			m_Cache.Clear();

			//Invoke SafebrowsingListUpdated to notify API user
			var handler = SafebrowsingListUpdated;
			if (handler != null) {
				// A new args object is passed, and the sender becomes this API instead of the
				// maintenance service.
				handler(this, new SafebrowsingListUpdatedEventArgs(e.List));
			}
		}
	}
}

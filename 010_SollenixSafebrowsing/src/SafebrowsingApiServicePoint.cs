using System;

namespace Sollenix.Safebrowsing {
	/// <summary>
	/// Represents safebrowsing API service point
	/// </summary>
	public class SafebrowsingApiServicePoint {
		/// <summary>
		/// Creates <see cref="SafebrowsingApiServicePoint"/> instance
		/// </summary>
		/// <param name="dataRequestUri">Data request</param>
		/// <param name="hashRequestUri">Hash request</param>
		public SafebrowsingApiServicePoint(Uri dataRequestUri, Uri hashRequestUri) {
			DataRequestUri = dataRequestUri;
			HashRequestUri = hashRequestUri;
		}

		/// <summary>
		/// Data request uri
		/// </summary>
		public Uri DataRequestUri { get; private set; }

		/// <summary>
		/// Hash request uri
		/// </summary>
		public Uri HashRequestUri { get; private set; }

		#region Equality members

		/// <summary>
		/// Indicates whether the current <see cref="SafebrowsingApiServicePoint"/> is equal to another object of the same type
		/// </summary>
		/// <param name="other">An object to compare with this <see cref="SafebrowsingApiServicePoint"/> </param>
		public bool Equals(SafebrowsingApiServicePoint other) {
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Equal when both URIs are equal. Two null URIs also count as equal.
			return Equals(other.DataRequestUri, DataRequestUri) && Equals(other.HashRequestUri, HashRequestUri);
		}

		/// <summary>
		/// This function overrides <see cref="Object.GetHashCode"/>
		/// </summary>
		public override int GetHashCode() {
			unchecked {
				// Combines with the same 397 scheme as the cache key, so equal instances hash
				// alike.
				return ((DataRequestUri != null ? DataRequestUri.GetHashCode() : 0)*397) ^ (HashRequestUri != null ? HashRequestUri.GetHashCode() : 0);
			}
		}

		/// <summary>
		/// This function overrides <see cref="Object.Equals(object)"/>
		/// </summary>
		/// <param name="obj">Object to compare with the current object. </param>
		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Subclasses never compare equal to this type, because the runtime type must match
			// exactly.
			if (obj.GetType() != typeof (SafebrowsingApiServicePoint)) return false;
			return Equals((SafebrowsingApiServicePoint) obj);
		}

		#endregion

		/// <summary>
		/// This function overrides <see cref="Object.ToString"/>
		/// </summary>
		public override string ToString() {
			return string.Format("Service point. Data request uri: {0}. Hash request uri: {1}", DataRequestUri, HashRequestUri);
		}
	}
}

namespace Sollenix.Domain.Filters
{
	/// <summary>
	/// Class FilterLocalization.
	/// </summary>
	public class FilterLocalization
	{
		/// <summary>
		/// Gets or sets the language code.
		/// </summary>
		/// <value>The language code.</value>
		public string LanguageCode { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }

		#region Equals and GetHashCode implementation

		/// <summary>
		/// Determines whether the specified <see cref="FilterLocalization" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="FilterLocalization" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="FilterLocalization" />, is equal to this instance; otherwise, <c>false</c>.</returns>
		protected bool Equals(FilterLocalization other)
		{
			// Compares ordinally and case-sensitively; two nulls count as equal, a null and an
			// empty string do not.
			return
				string.Equals(LanguageCode, other.LanguageCode)
				&& string.Equals(Name, other.Name)
				&& string.Equals(Description, other.Description);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object" />, is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			// Equal only when the runtime types match, so a subclass instance never equals a base
			// FilterLocalization even with the same texts. A null argument returns false before
			// the protected overload runs.
			return !ReferenceEquals(null, obj)
						&& (ReferenceEquals(this, obj) || obj.GetType() == this.GetType() && Equals((FilterLocalization)obj));
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			// Multiplying by 397 can overflow int; unchecked lets it wrap instead of throwing,
			// even in a project built with overflow checking.
			unchecked
			{
				// Null fields hash as 0, matching Equals where two nulls are equal.
				var result = (LanguageCode != null ? LanguageCode.GetHashCode() : 0);
				// The odd multiplier makes field order matter, so swapping Name and Description
				// gives a different hash.
				result = (result * 397) ^ (Name != null ? Name.GetHashCode() : 0);
				result = (result * 397) ^ (Description != null ? Description.GetHashCode() : 0);
				return result;
			}
		}
		#endregion
	}
}

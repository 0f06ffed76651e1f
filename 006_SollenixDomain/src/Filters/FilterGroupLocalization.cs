namespace Sollenix.Domain.Filters
{
    /// <summary>
    /// Represents filters group name localization
    /// </summary>
    public class FilterGroupLocalization
    {
        /// <summary>
        /// Code of the language
        /// </summary>
        public string LanguageCode { get; set; }

        /// <summary>
        /// Name of this group in selected language
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Returns true if 2 filter groups localizations are equals
        /// </summary>
        /// <param name="other">filter group localization that compares with</param>
        /// <returns>true if 2 filter groups localizations are equals</returns>
        protected bool Equals(FilterGroupLocalization other)
        {
            // Both fields are compared ordinally and case-sensitively, so "en" and "EN" count as
            // different localizations; two nulls in the same field are equal.
            return string.Equals(LanguageCode, other.LanguageCode) &&
                string.Equals(GroupName, other.GroupName);
        }

        /// <summary>
        /// Returns true if 2 filter groups localizations are equals
        /// </summary>
        /// <param name="obj">filter group localization that compares with</param>
        /// <returns>true if 2 filter groups localizations are equals</returns>
        public override bool Equals(object obj)
        {
            // Null never matches, so the typed overload below always receives a non-null argument.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact runtime types must match, so a derived localization never equals a base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((FilterGroupLocalization)obj);
        }

        /// <summary>
        /// Returns hash code for this filter
        /// </summary>
        /// <returns>hash code for this filter</returns>
        public override int GetHashCode()
        {
            // Overflow from the multiplication is allowed to wrap instead of throwing when checked
            // arithmetic is turned on.
            unchecked
            {
                // A null field contributes 0, matching Equals treating two nulls as equal. The
                // shift by 397 stops swapped values from colliding, for example language "a" with
                // name "b" against language "b" with name "a".
                return ((LanguageCode != null ? LanguageCode.GetHashCode() : 0) * 397) ^ (GroupName != null ? GroupName.GetHashCode() : 0);
            }
        }
    }
}

/*
 * Holds one localization resource entry whose equality and hash use LanguageCode, Name and
 * Description but not GroupName, so two entries that differ only in group compare equal and share
 * a hash code.
 */
namespace Sollenix.Commons.Localization
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Item of localization resource
    /// </summary>
    public class LocalizationItem
    {
        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Uses ordinal string.Equals, so a null field matches only another null; callers must pass
        /// a non-null other.
        /// </summary>
        private bool Equals(LocalizationItem other)
        {
            return string.Equals(LanguageCode, other.LanguageCode)
                   && string.Equals(Name, other.Name)
                   && string.Equals(Description, other.Description);
        }

        /// <summary>
        /// Check objects on equals
        /// </summary>
        /// <param name="obj">Object to check</param>
        /// <returns>True if objects are equals. False otherwise</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type check means a derived instance never equals a base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((LocalizationItem)obj);
        }

        /// <summary>
        /// Gets hash code of object
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // A null field adds 0; multiplying by 397 before each XOR makes field order
                // matter, and unchecked lets the product wrap on overflow.
                int hashCode = (LanguageCode != null ? LanguageCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}

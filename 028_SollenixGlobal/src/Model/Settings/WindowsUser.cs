using System.Runtime.Serialization;
using System.Security.Principal;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// Windows user model
    /// </summary>
    [DataContract]
    public class WindowsUser
    {
        /// <summary>
        /// Gets user name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets user display name
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets user is protected flag
        /// </summary>
        [DataMember]
        public bool IsProtected { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Shows DisplayName, or Name when DisplayName is null or empty, followed by "[P]" for
            // a protected user or "[]" otherwise. For example, a user with Name "user1", no
            // DisplayName and IsProtected true prints "user1[P]".
            return (string.IsNullOrEmpty(DisplayName) ? Name : DisplayName) + "[" + (IsProtected ? "P" : null) + "]";
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A reference match short-circuits. Anything that is not a WindowsUser, including
            // null, compares unequal before the typed overload runs.
            return ReferenceEquals(this, obj) || obj is WindowsUser other && Equals(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="WindowsUser" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="WindowsUser" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="WindowsUser" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        protected bool Equals(WindowsUser other)
        {
            // Users match when their Name strings are equal by ordinal comparison. Otherwise both
            // Names are parsed as security identifier strings and compared as SIDs. DisplayName
            // and IsProtected never affect equality.
            return string.Equals(Name, other.Name) || new SecurityIdentifier(Name).Equals(new SecurityIdentifier(other.Name));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only Name, and a null Name hashes to 0.
            return Name != null ? Name.GetHashCode() : 0;
        }
    }
}

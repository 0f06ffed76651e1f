using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

namespace Sollenix.Domain.Settings
{
    /// <summary>
    /// Browser database model.
    /// </summary>
    [DataContract]
    public class Browser
    {
        /// <summary>
        /// Browser unique identifier.
        /// </summary>
        [DataMember]
        public int BrowserId { [MethodImpl(MethodImplOptions.NoInlining)]
		get; [MethodImpl(MethodImplOptions.NoInlining)]
		set; }

        /// <summary>
        /// Browser name.
        /// </summary>
        [DataMember]
        public string Name { [MethodImpl(MethodImplOptions.NoInlining)]
		get; [MethodImpl(MethodImplOptions.NoInlining)]
		set; }

        /// <summary>
        /// Browser path.
        /// </summary>
        [DataMember]
        public string Path { [MethodImpl(MethodImplOptions.NoInlining)]
		get; [MethodImpl(MethodImplOptions.NoInlining)]
		set; }

        /// <summary>
        /// Browser executable name.
        /// </summary>
        [DataMember]
        public string ExecutableName { [MethodImpl(MethodImplOptions.NoInlining)]
		get; [MethodImpl(MethodImplOptions.NoInlining)]
		set; }

        /// <summary>
        /// Flags indicating if filtration is enabled for this browser.
        /// </summary>
        [DataMember]
        public bool IsEnabled { [MethodImpl(MethodImplOptions.NoInlining)]
		get; [MethodImpl(MethodImplOptions.NoInlining)]
		set; }

        /// <summary>
        /// Update entity fields to the new values.
        /// </summary>
        /// <param name="browser">Browser with new fields values</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update(Browser browser)
        {
            // The id is copied too, so afterwards this record takes on the source's identity and
            // equals it by value. A null browser throws NullReferenceException before any field is
            // changed.
            BrowserId = browser.BrowserId;
            Name = browser.Name;
            Path = browser.Path;
            ExecutableName = browser.ExecutableName;
            IsEnabled = browser.IsEnabled;
        }

        /// <summary>
        /// Returns string representation of browser.
        /// </summary>
        /// <returns>Browser string representation</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            // Null names or paths print as empty text rather than throwing.
            s.AppendFormat("Browser: Id = {0}, Name = {1}, ExecutableName = {2}, Path = {3}, IsEnabled = {4}", BrowserId, Name,
                ExecutableName, Path, IsEnabled);
            return s.ToString();
        }

        /// <summary>
        /// Returns whether the obj object equals to the current object.
        /// </summary>
        /// <param name="obj">Object to be compared with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match, not "is": a subclass instance never equals a Browser, which keeps
            // Equals symmetric between the two types.
            if (obj.GetType() != typeof (Browser)) return false;
            return Equals((Browser) obj);
        }

        /// <summary>
        /// Indicates whether the other object is equal to the current object.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(Browser other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static object.Equals is null-safe, so two null names, paths or executable names
            // compare equal and a null on one side only compares unequal. Strings compare by
            // ordinal value, case-sensitive.
            return other.BrowserId == BrowserId && Equals(other.Name, Name) && Equals(other.Path, Path) &&
                   Equals(other.ExecutableName, ExecutableName) && other.IsEnabled.Equals(IsEnabled);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap on overflow instead of throwing when the project
            // builds with overflow checking on.
            unchecked
            {
                // Every field that Equals compares feeds the hash, so equal browsers always hash
                // alike; a mutated browser inside a dictionary or set can no longer be found under
                // its old hash.
                int result = BrowserId;
                // Null strings hash as 0, matching Equals, where two null names count as equal.
                result = (result * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                result = (result * 397) ^ (Path != null ? Path.GetHashCode() : 0);
                result = (result * 397) ^ (ExecutableName != null ? ExecutableName.GetHashCode() : 0);
                result = (result * 397) ^ IsEnabled.GetHashCode();
                return result;
            }
        }
    }
}

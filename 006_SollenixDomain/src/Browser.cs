using System;
using System.Text;
using System.Runtime.Serialization;

namespace Sollenix.Domain
{
    #region Browser

    /// <summary>
    /// Web browser
    /// </summary>
    [DataContract]
    public class Browser
    {
        #region Public properties

        /// <summary>
        /// Browser ID
        /// </summary>
        [DataMember]
        public int BrowserId { get; set; }

        /// <summary>
        /// Browser name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Path to the executable
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Executable names. Can be several separated by '#'
        /// </summary>
        [DataMember]
        public string ExecutableName { get; set; }

        /// <summary>
        /// Gets or sets whether was this browser checked in settings or not
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }

        #endregion

        #region Object overrides

        /// <summary>
        /// Updates browser information in the object with information from another one.
        /// </summary>
        /// <param name="browser">Browser to copy data from</param>
        public void Update(Browser browser)
        {
            // Copies every public field, including BrowserId. After the call this object is equal
            // to the source under Equals.
            BrowserId = browser.BrowserId;
            Name = browser.Name;
            Path = browser.Path;
            ExecutableName = browser.ExecutableName;
            IsEnabled = browser.IsEnabled;
        }

        /// <summary>
        /// Converts browser to string
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Field order here differs from the property order: ExecutableName comes before Path.
            sb.AppendFormat("BrowserId={0},Name={1},ExecutableName={2},Path={3},IsEnabled={4}", BrowserId, Name, ExecutableName, Path, IsEnabled);

            return sb.ToString();
        }

        /// <summary>
        /// Checks whether objects are equal
        /// </summary>
        /// <param name="obj">Object to compare</param>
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
            // An exact type match is required, so a derived browser type is never equal.
            if (obj.GetType() != typeof(Browser))
            {
                return false;
            }
            return Equals((Browser)obj);
        }

        /// <summary>
        /// Returns objects hashcode
        /// </summary>
        public override int GetHashCode()
        {
            // Overflow from repeated multiplication by 397 is expected and wraps.
            unchecked
            {
                // The hash uses exactly the fields Equals compares, so equal browsers always hash
                // alike. Changing IsEnabled changes the hash, so a browser should not be mutated
                // while it is a key in a hash-based collection.
                int result = BrowserId;
                result = (result * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                result = (result * 397) ^ (Path != null ? Path.GetHashCode() : 0);
                result = (result * 397) ^ (ExecutableName != null ? ExecutableName.GetHashCode() : 0);
                result = (result * 397) ^ IsEnabled.GetHashCode();
                return result;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Checks whether objects are equal
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(Browser other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // ExecutableName is compared as the whole '#'-joined string. "a.exe#b.exe" and
            // "b.exe#a.exe" are therefore unequal.
            return other.BrowserId == BrowserId && Equals(other.Name, Name) && Equals(other.Path, Path) && Equals(other.ExecutableName, ExecutableName) && other.IsEnabled == IsEnabled;
        }

        #endregion
    }

    #endregion
}

/*
 * Describes an application to filter as a serializable record: display fields, executable names, a
 * path, installed conditions, a type, a product name and three flags. Equality rests on the
 * executable names and installed conditions, compared element by element in order, plus the
 * application type and the exact product name. Name, FileDescription, AbsolutePath and the flags
 * take no part in it. The hash uses only product name and type, both of which Equals checks, so
 * equal objects always hash alike.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class FilteredApplication
    {
        private string fName;
        private List<string> fExecutableNames;
        /// <summary>
        /// These three flags start true for objects created with new; nothing else in this class
        /// sets them.
        /// </summary>
        private bool fEnabled = true;
        private bool fFilterHttps = true;
        private bool fBlockNetworkAccess = true;

        [DataMember]
        public string Name
        {
            get { return this.fName; }
            set { this.fName = value; }
        }

        [DataMember]
        public string FileDescription { get; set; }

        [DataMember]
        public List<string> ExecutableNames
        {
            get { return this.fExecutableNames; }
            set { this.fExecutableNames = value; }
        }

        [DataMember]
        public string AbsolutePath { get; set; }

        [DataMember]
        public List<ApplicationInstalledCondition> InstalledConditions { get; set; }

        [DataMember]
        public FilteredApplicationType ApplicationType { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public bool IsEnabled
        {
            get { return this.fEnabled; }
            set { this.fEnabled = value; }
        }

        [DataMember]
        public bool FilterHttps
        {
            get { return this.fFilterHttps; }
            set { this.fFilterHttps = value; }
        }

        [DataMember]
        public bool BlockNetworkAccess
        {
            get { return this.fBlockNetworkAccess; }
            set { this.fBlockNetworkAccess = value; }
        }

        public override string ToString()
        {
            // Joins the executable names with ", ", so ["a.exe", "b.exe"] gives "a.exe, b.exe"; a
            // null list gives an empty string.
            return this.ExecutableNames != null ? string.Join(", ", this.ExecutableNames) : string.Empty;
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;
            // The as cast accepts derived types, so a subclass instance can equal a base instance
            // here.
            var other = obj as FilteredApplication;
            if (object.ReferenceEquals(null, other)) return false;
            return this.EqualsCore(other);
        }

        private bool EqualsCore(FilteredApplication other)
        {
            // Order matters, so ["a", "b"] against ["b", "a"] is unequal; product names are
            // compared ordinally with case, while installed conditions use their own Equals, which
            // ignores the case of the pattern.
            return SequenceEquals(this.ExecutableNames, other.ExecutableNames) &&
                        this.ApplicationType == other.ApplicationType &&
                        string.Equals(this.ProductName, other.ProductName) &&
                        SequenceEquals(this.InstalledConditions, other.InstalledConditions);
        }

        private static bool SequenceEquals<T>(List<T> first, List<T> second)
        {
            // The same list or two nulls are equal; one null and one list, even an empty one, are
            // not.
            if (object.ReferenceEquals(first, second)) return true;
            if (first == null || second == null) return false;
            return first.SequenceEqual(second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The lists are left out of the hash, so objects with the same product and type
                // but different executables share a hash yet are not equal.
                var num = this.ProductName != null ? this.ProductName.GetHashCode() : 0;
                var num2 = this.ApplicationType.GetHashCode();
                return (num * 397) ^ num2;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Enums;
using SolleNix.Utils.Json;
using Newtonsoft.Json;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// FilteredApplication class
    /// </summary>
    [DataContract]
    [Obsolete("Use InstalledApplication or Application and ApplicationMeta")]
    public class FilteredApplication : ICloneable
    {
        /// <summary>
        /// Gets or sets Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets FileDescription
        /// </summary>
        [DataMember]
        public string FileDescription { get; set; }

        /// <summary>
        /// Gets or sets ExecutableNames
        /// </summary>
        [DataMember]
        public List<string> ExecutableNames { get; set; }

        /// <summary>
        /// Gets or sets AbsolutePath
        /// </summary>
        [DataMember]
        public string AbsolutePath { get; set; }

        /// <summary>
        /// Gets or sets the list of installed conditions
        /// </summary>
        [DataMember]
        public List<ApplicationInstalledCondition> InstalledConditions { get; set; }

        /// <summary>
        /// Gets or sets ApplicationType
        /// </summary>
        [DataMember]
        public FilteredApplicationType ApplicationType { get; set; }

        /// <summary>
        /// Gets or sets the ProductName
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// Is the filtering of the specified application enabled
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets is the specified application's https traffix filtered
        /// </summary>
        [DataMember]
        public bool FilterHttps { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // The text is the type name, a separator from StringUtils, then the whole object
            // serialized as indented JSON, so every serialized member shows up in logs.
            var sb = new StringBuilder();
            sb.Append(this.GetType().Name);
            sb.Append(StringUtils.TrueDoubleDots);
            sb.Append(this.Serialize(Formatting.Indented));

            return sb.ToString();
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any object that is not a FilteredApplication, including null, compares unequal;
            // derived types pass this cast.
            var exclusion = obj as FilteredApplication;
            if (exclusion == null)
            {
                return false;
            }

            return this.Equals(exclusion);
        }

        private bool Equals(FilteredApplication other)
        {
            var isNameEqual = string.Equals(this.Name, other.Name);
            // An empty or null FileDescription on either side matches anything, so two entries
            // differing only in a missing description are equal.
            var isFileDescriptionEqual = string.IsNullOrEmpty(this.FileDescription)
                                         || string.IsNullOrEmpty(other.FileDescription)
                                         || string.Equals(this.FileDescription, other.FileDescription);
            // AbsolutePath follows the same rule, and the result is not transitive: A with no path
            // equals B and C even when B and C have different paths.
            var isAbsolutePathEqual = string.IsNullOrEmpty(this.AbsolutePath)
                                      || string.IsNullOrEmpty(other.AbsolutePath)
                                      || string.Equals(this.AbsolutePath, other.AbsolutePath);
            // ExecutableNames, InstalledConditions, ApplicationType, ProductName and the flags
            // never affect equality.
            return isNameEqual && isFileDescriptionEqual && isAbsolutePathEqual;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Only Name feeds the hash, because the other compared fields may be blank and still
            // match; hashing them would split equal objects into different buckets.
            return (this.Name != null ? this.Name.GetHashCode() : 0) * 397;
        }

        /// <inheritdoc />
        public object Clone()
        {
            var application = (FilteredApplication)MemberwiseClone();
            // The list is copied so adding or removing names on the clone leaves the source list
            // untouched.
            application.ExecutableNames = this.ExecutableNames == null ? null : new List<string>(this.ExecutableNames);
            // Each condition is cloned as well, and null entries stay null rather than throwing.
            application.InstalledConditions = this.InstalledConditions?.Select(c => (ApplicationInstalledCondition)c?.Clone()).ToList();
            return application;
        }
    }
}

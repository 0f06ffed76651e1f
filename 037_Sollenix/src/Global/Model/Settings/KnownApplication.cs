using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Sollenix.Commons.Utils;
using SolleNix.Utils.Json;
using Newtonsoft.Json;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// KnownApplication class
    /// </summary>
    [DataContract]
    public class KnownApplication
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
        /// Gets or sets the ProductName
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets is the specified application's https traffic filtered
        /// </summary>
        [DataMember]
        public bool FilterHttps { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is this application a browser
        /// </summary>
        [DataMember]
        public bool IsBrowser { get; set; }

        /// <summary>
        /// Gets or sets the public issue url
        /// </summary>
        [DataMember]
        public string PublicIssueUrl { get; set; }

        /// <summary>
        /// Gets or sets the list of trusted root certificates aliases
        /// </summary>
        [DataMember]
        public List<string> TrustedRootCertificateAliases { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // The output is the type name, a separator, then indented JSON of all serialized
            // members, lists included.
            var sb = new StringBuilder();
            sb.Append(this.GetType().Name);
            sb.Append(StringUtils.TrueDoubleDots);
            sb.Append(this.Serialize(Formatting.Indented));

            return sb.ToString();
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Null and other types fail this cast and compare unequal.
            var exclusion = obj as KnownApplication;
            if (exclusion == null)
            {
                return false;
            }

            return this.Equals(exclusion);
        }

        private bool Equals(KnownApplication other)
        {
            var isNameEqual = string.Equals(this.Name, other.Name);
            // A blank FileDescription on either side acts as a wildcard, so a sparse entry matches
            // a fuller one with the same Name.
            var isFileDescriptionEqual = string.IsNullOrEmpty(this.FileDescription)
                                            || string.IsNullOrEmpty(other.FileDescription)
                                            || string.Equals(this.FileDescription, other.FileDescription);
            // AbsolutePath is matched the same lenient way; since blanks match anything, equality
            // is not transitive.
            var isAbsolutePathEqual = string.IsNullOrEmpty(this.AbsolutePath)
                                        || string.IsNullOrEmpty(other.AbsolutePath)
                                        || string.Equals(this.AbsolutePath, other.AbsolutePath);
            // Lists, ProductName, flags and the issue address take no part in equality.
            return isNameEqual && isFileDescriptionEqual && isAbsolutePathEqual;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash uses Name alone because the other compared fields can be blank and still
            // equal, and a null Name hashes to 0.
            return (this.Name != null ? this.Name.GetHashCode() : 0) * 397;
        }
    }
}

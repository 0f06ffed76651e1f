/*
 * UpdateInfo is a serializable record describing one available update: its version, links, release
 * notes, flags, required .NET details and a local downloaded path. ToString renders every property
 * as a labeled line. Equals and GetHashCode compare by value across all twelve properties, so two
 * separately built instances with identical values count as equal in sets and dictionaries.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Text;

namespace Sollenix.Domain.State
{
    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization, and every property
    /// here is marked, so each one round-trips.
    /// </summary>
    [DataContract]
    public class UpdateInfo
    {
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string UpdateUrl { get; set; }
        [DataMember]
        public string UpdatePageUrl { get; set; }
        [DataMember]
        public string ReleaseNotes { get; set; }
        [DataMember]
        public string MoreInfoUrl { get; set; }
        [DataMember]
        public bool Forced { get; set; }
        [DataMember]
        public bool Major { get; set; }
        [DataMember]
        public string DotNetVersion { get; set; }
        [DataMember]
        public string DotNetDownloadLink { get; set; }
        [DataMember]
        public string DotNetOfficialLink { get; set; }
        [DataMember]
        public bool IgnoreThisVersion { get; set; }
        [DataMember]
        public string DownloadedUpdatePath { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();

            // Each property gets its own line and there is no newline after the last. A null
            // string prints as nothing after the label, and bools print as True or False.
            sb.AppendFormat("Version: {0}", Version);
            sb.AppendLine();
            sb.AppendFormat("Update URL: {0}", UpdateUrl);
            sb.AppendLine();
            sb.AppendFormat("Update page URL: {0}", UpdatePageUrl);
            sb.AppendLine();
            sb.AppendFormat("Release notes: {0}", ReleaseNotes);
            sb.AppendLine();
            sb.AppendFormat("More Info URL: {0}", MoreInfoUrl);
            sb.AppendLine();
            sb.AppendFormat("Forced: {0}", Forced);
            sb.AppendLine();
            sb.AppendFormat("Major: {0}", Major);
            sb.AppendLine();
            sb.AppendFormat(".Net version required: {0}", DotNetVersion);
            sb.AppendLine();
            sb.AppendFormat(".Net download link: {0}", DotNetDownloadLink);
            sb.AppendLine();
            sb.AppendFormat(".Net official download link: {0}", DotNetOfficialLink);
            sb.AppendLine();
            sb.AppendFormat("IgnoreThisVersion: {0}", IgnoreThisVersion);
            sb.AppendLine();
            sb.AppendFormat("Downloaded update path: {0}", DownloadedUpdatePath);

            return sb.ToString();
        }

        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a derived type never equals a plain
            // UpdateInfo, so equality stays symmetric.
            return obj.GetType() == typeof (UpdateInfo) && Equals((UpdateInfo) obj);
        }

        public bool Equals(UpdateInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Static string.Equals is ordinal and null-tolerant: two nulls are equal, but null and
            // an empty string are not.
            return string.Equals(Version, other.Version) &&
                string.Equals(UpdateUrl, other.UpdateUrl) &&
                string.Equals(UpdatePageUrl, other.UpdatePageUrl) &&
                string.Equals(ReleaseNotes, other.ReleaseNotes) &&
                string.Equals(MoreInfoUrl, other.MoreInfoUrl) &&
                Forced.Equals(other.Forced) &&
                Major.Equals(other.Major) &&
                string.Equals(DotNetVersion, other.DotNetVersion) &&
                string.Equals(DotNetDownloadLink, other.DotNetDownloadLink) &&
                string.Equals(DotNetOfficialLink, other.DotNetOfficialLink) &&
                IgnoreThisVersion.Equals(other.IgnoreThisVersion) &&
                string.Equals(DownloadedUpdatePath, other.DownloadedUpdatePath);
        }

        /// <summary>
        /// The hash depends on every settable property, so changing one while the object is a key
        /// in a hashed collection leaves it under its old hash, where lookups no longer find it.
        /// </summary>
        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        public override int GetHashCode()
        {
            // Unchecked lets the repeated multiplication overflow and wrap instead of throwing.
            unchecked
            {
                // A null string hashes like an empty string. That can collide with a real empty
                // value but never breaks the rule that equal objects share a hash, since nulls
                // compare equal. Each later step folds in one property as h = h * 397 ^ next. For
                // example, h = 5 with a next hash of 3 gives 1985 ^ 3 = 1986.
                int hashCode = (Version != null ? Version.GetHashCode() : string.Empty.GetHashCode());
                hashCode = (hashCode * 397) ^ (UpdateUrl != null ? UpdateUrl.GetHashCode() : string.Empty.GetHashCode());
                hashCode = (hashCode * 397) ^ (UpdatePageUrl != null ? UpdatePageUrl.GetHashCode() : string.Empty.GetHashCode());
                hashCode = (hashCode * 397) ^ (ReleaseNotes != null ? ReleaseNotes.GetHashCode() : string.Empty.GetHashCode());
                hashCode = (hashCode * 397) ^ (MoreInfoUrl != null ? MoreInfoUrl.GetHashCode() : string.Empty.GetHashCode());
                // Bool hashes are 1 for true and 0 for false, so each flag still shifts the result
                // through the multiply.
                hashCode = (hashCode * 397) ^ Forced.GetHashCode();
                hashCode = (hashCode * 397) ^ Major.GetHashCode();
                hashCode = (hashCode * 397) ^ (DotNetVersion != null ? DotNetVersion.GetHashCode() : string.Empty.GetHashCode());
                hashCode = (hashCode * 397) ^ (DotNetDownloadLink != null ? DotNetDownloadLink.GetHashCode() : string.Empty.GetHashCode());
                hashCode = (hashCode * 397) ^ (DotNetOfficialLink != null ? DotNetOfficialLink.GetHashCode() : string.Empty.GetHashCode());
                hashCode = (hashCode * 397) ^ IgnoreThisVersion.GetHashCode();
                hashCode = (hashCode * 397) ^ (DownloadedUpdatePath != null ? DownloadedUpdatePath.GetHashCode() : string.Empty.GetHashCode());
                return hashCode;
            }
        }
    }
}

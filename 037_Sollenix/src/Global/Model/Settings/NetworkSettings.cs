/*
 * Holds the network filtering configuration as a data contract. It can render itself as indented
 * JSON text, compare itself with another instance, hash itself and make a deep copy. Both string
 * methods set up an IgnorableSerializerContractResolver to hide chosen members, then call the
 * Serialize extension. ToStringOnlyPlain also leaves out the obsolete lists and appends a one-line
 * summary of HttpsExclusionsList, which ExclusionsToString builds. Equals and GetHashCode work as
 * a pair over a subset of the members. Clone replaces the lists and ProxySettings with copies, so
 * changing the copy leaves the source untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Json;
using Newtonsoft.Json;
using Sollenix.Commons.Mapping;
using Newtonsoft.Json.Serialization;
using Sollenix.Global.Model.Enums;
using Sollenix.Service.Models.Models.Helpers;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class NetworkSettings : ICloneable
    {
        [DataMember]
        public FilteringMode FilteringMode { get; set; }

        [DataMember]
        public bool IsFilterHttpsEnabled { get; set; }

        [DataMember]
        public bool FilterEvCertificates { get; set; }

        [DataMember]
        public bool IsWfpDriverEnabled { get; set; }

        [DataMember]
        [NotMappedToSciter]
        public DriverType DriverType { get; set; }

        [DataMember]
        public int SollenixProxyPort { get; set; }

        [DataMember]
        [Obsolete("Use AppsManagementService")]
        public List<FilteredApplication> FilteredApplications { get; set; }

        [DataMember]
        [Obsolete("Use DomainsListService")]
        public List<HttpsExclusion> HttpsExclusionsList { get; set; }

        [DataMember]
        [Obsolete("Use DomainsListService")]
        public List<HttpsExclusion> EvFilterAnywayExclusionsList { get; set; }

        [DataMember]
        public ProxySettings ProxySettings { get; set; }

        [DataMember]
        public string CertificateInstallUrl { get; set; }

        public string ToStringOnlyPlain()
        {
            // Hides the three obsolete lists of this type and the two platform-specific plain
            // settings of ProxySettings, so the output holds the scalar settings and the rest of
            // ProxySettings.
            var contractResolver = new IgnorableSerializerContractResolver();
            contractResolver.Ignore(GetType(), nameof(FilteredApplications), nameof(HttpsExclusionsList), nameof(EvFilterAnywayExclusionsList));
            contractResolver.Ignore(typeof(ProxySettings), nameof(ProxySettings.PlainSettingsWindows), nameof(ProxySettings.PlainSettingsOsx));

            // Ignoring reference loops makes the serializer skip a member that points back to an
            // object it is already writing, instead of throwing.
            var serializerSettings = new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ContractResolver = contractResolver
            };

            var settingsStr = this.Serialize(Formatting.Indented, serializerSettings);

            var exclusionsStr = ExclusionsToString();

            // Trim strips the summary's leading tab and trailing CRLF. With no exclusions the
            // summary is empty, so the result ends with the bare CRLF.
            return settingsStr + "\r\n" + exclusionsStr.Trim();
        }

        public string ToStringOnlyExclusions()
        {
            // Writes the whole exclusion list, every entry included, as indented JSON.
            return this.HttpsExclusionsList.Serialize(Formatting.Indented);
        }

        [DataMember]
        public DateTime CertificateValidDateTime { get; set; }

        [DataMember]
        public bool IsCertificateValid { get; set; }

        public override string ToString()
        {
            var contractResolver = new IgnorableSerializerContractResolver();
            // Unlike ToStringOnlyPlain, this keeps all three lists in the output and hides only
            // the ProxySettings plain settings.
            contractResolver.Ignore(typeof(ProxySettings), nameof(ProxySettings.PlainSettingsWindows), nameof(ProxySettings.PlainSettingsOsx));

            var serializerSettings = new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ContractResolver = contractResolver
            };

            return this.Serialize(Formatting.Indented, serializerSettings);
        }

        /// <summary>
        /// Compares FilteringMode, IsFilterHttpsEnabled, DriverType and SollenixProxyPort, the
        /// three lists through CollectionUtils.CollectionsEquals, and ProxySettings through its own
        /// Equals. The other properties take no part.
        /// </summary>
        protected bool Equals(NetworkSettings other)
        {
            return FilteringMode == other.FilteringMode && IsFilterHttpsEnabled == other.IsFilterHttpsEnabled && DriverType == other.DriverType && SollenixProxyPort == other.SollenixProxyPort && CollectionUtils.CollectionsEquals(FilteredApplications, other.FilteredApplications) && CollectionUtils.CollectionsEquals(HttpsExclusionsList, other.HttpsExclusionsList) && CollectionUtils.CollectionsEquals(EvFilterAnywayExclusionsList, other.EvFilterAnywayExclusionsList) && Equals(ProxySettings, other.ProxySettings);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiply-and-xor chain wrap around on overflow instead of
            // throwing.
            unchecked
            {
                int hashCode = (int) FilteringMode;
                hashCode = (hashCode * 397) ^ IsFilterHttpsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ DriverType.GetHashCode();
                hashCode = (hashCode * 397) ^ SollenixProxyPort;
                // Lists add only their Count, so two instances whose lists hold different entries
                // of the same length hash alike. A null list counts as 0, the same as an empty
                // one.
                hashCode = (hashCode * 397) ^ (FilteredApplications != null ? FilteredApplications.Count : 0);
                hashCode = (hashCode * 397) ^ (HttpsExclusionsList != null ? HttpsExclusionsList.Count : 0);
                hashCode = (hashCode * 397) ^ (EvFilterAnywayExclusionsList != null ? EvFilterAnywayExclusionsList.Count : 0);
                hashCode = (hashCode * 397) ^ (ProxySettings != null ? ProxySettings.GetHashCode() : 0);
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            // Null gives false and the same reference gives true. Otherwise the runtime types must
            // match exactly, so a subclass instance never equals a base instance.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((NetworkSettings)obj);
        }

        private string ExclusionsToString()
        {
            // A null or empty list gives an empty summary, which ToStringOnlyPlain then trims to
            // nothing.
            if (HttpsExclusionsList == null || HttpsExclusionsList.Count == 0)
                return string.Empty;

            // Sums up the list by its total plus the flags of its first and last entries only. For
            // 5 entries, Details holds indices 0 and 4. For a single entry, both details describe
            // that same entry at index 0.
            var exclusionInfo = new ExclusionInfo
            {
                Total = HttpsExclusionsList.Count,
                Details = new[]
                {
                    new ExclusionDetails
                    {
                        Index = 0, 
                        IsDeleted = HttpsExclusionsList.First().IsDeleted,
                        IsAdded = HttpsExclusionsList.First().IsAdded
                    },
                    new ExclusionDetails
                    {
                        Index = HttpsExclusionsList.Count - 1, 
                        IsDeleted = HttpsExclusionsList.Last().IsDeleted,
                        IsAdded = HttpsExclusionsList.Last().IsAdded
                    }
                }
            };

            // Produces a tab-indented line shaped like a JSON property: the quoted name
            // HttpsExclusionsList, a colon, whatever ExclusionInfo.ToString returns, then CRLF.
            return string.Format("\t\"{0}\": {1}\r\n", nameof(HttpsExclusionsList), exclusionInfo);
        }

        public object Clone()
        {
            // MemberwiseClone copies value-type properties and string references. The following
            // lines replace the list and ProxySettings references, so the copy shares none of them
            // with the source.
            var copy = (NetworkSettings)MemberwiseClone();

            // Each element is cloned one by one. Null entries stay null, and a null list stays
            // null.
            copy.FilteredApplications = FilteredApplications?.Select(f => (FilteredApplication) f?.Clone()).ToList();

            copy.HttpsExclusionsList = HttpsExclusionsList?.Select(f => (HttpsExclusion) f?.Clone()).ToList();

            copy.EvFilterAnywayExclusionsList = EvFilterAnywayExclusionsList?.Select(f => (HttpsExclusion) f?.Clone()).ToList();

            copy.ProxySettings = (ProxySettings) ProxySettings?.Clone();

            return copy;
        }
    }
}

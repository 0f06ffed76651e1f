/*
 * Holds the DNS protection settings: an enable switch, the selected server in both the older
 * DnsServer form and the protobuf DnsServerExt form, a list of custom servers and a DNS filters
 * flag. ShouldEnableDnsFiltering combines the switch with a runtime Wi-Fi exclusion flag, and
 * ToString lists the properties by reflection. Equals, GetHashCode and Clone treat the object as a
 * value, and Clone copies its lists and servers deeply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using SolleNix.Utils.Base.Collections;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Dns;
using CollectionUtils = SolleNix.Utils.Base.Collections.CollectionUtils;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class DnsSettings : ICloneable
    {
        [DataMember]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Has no DataMember, so DataContract serialization skips it, and it reads false after a
        /// round trip.
        /// </summary>
        public bool ShouldDisableDnsByWifiExclusions { get; set; }

        [DataMember]
        [Obsolete("Use SelectedDnsServer instead")]
        public DnsServer SelectedServer { get; set; }

        [DataMember]
        public Protobuf.DnsServerExt SelectedDnsServer { get; set; }

        [DataMember]
        public List<Protobuf.DnsServerExt> CustomDnsServers { get; set; }

        [DataMember]
        public bool DnsFiltersEnabled { get; set; }

        /// <summary>
        /// Returns flag, which specifies whether dns filtering should be enabled
        /// </summary>
        public bool ShouldEnableDnsFiltering()
        {
            // For example, IsEnabled true with the exclusion flag true gives false;
            // DnsFiltersEnabled plays no part in this result.
            return IsEnabled && !ShouldDisableDnsByWifiExclusions;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            var reflection = GetType().GetProperties();

            StringBuilderUtils.AddPropertiesInfo(sb, reflection, this);

            return sb.ToString();
        }

        protected bool Equals(DnsSettings other)
        {
            // Compares the two flags, SelectedDnsServer, CustomDnsServers and DnsFiltersEnabled;
            // the obsolete SelectedServer is not part of equality.
            return IsEnabled == other.IsEnabled && ShouldDisableDnsByWifiExclusions == other.ShouldDisableDnsByWifiExclusions && 
                   Equals(SelectedDnsServer, other.SelectedDnsServer) &&
                   CollectionUtils.CollectionsEquals(CustomDnsServers, other.CustomDnsServers) &&
                   DnsFiltersEnabled == other.DnsFiltersEnabled;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((DnsSettings)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ ShouldDisableDnsByWifiExclusions.GetHashCode();
                hashCode = (hashCode * 397) ^ (SelectedDnsServer != null ? SelectedDnsServer.GetHashCode() : 0);
                // The custom list enters the hash only through its count, not its items.
                hashCode = (hashCode * 397) ^ (CustomDnsServers != null ? CustomDnsServers.Count : 0);
                hashCode = (hashCode * 397) ^ DnsFiltersEnabled.GetHashCode();
                return hashCode;
            }
        }

        public object Clone()
        {
            // Copies both forms of the selected server and the custom list; null entries in the
            // list stay null in the clone.
            var clone = (DnsSettings)MemberwiseClone();
            clone.SelectedServer = (DnsServer)SelectedServer?.Clone();
            clone.SelectedDnsServer = SelectedDnsServer?.Clone();
            clone.CustomDnsServers = CustomDnsServers?.Select(v => v?.Clone()).ToList();

            return clone;
        }
    }
}

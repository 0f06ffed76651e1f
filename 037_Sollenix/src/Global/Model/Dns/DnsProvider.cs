/*
 * Describes a DNS provider with its name, homepage, custom and built-in flags, its list of servers
 * and its per-language localizations, serialized as a data contract. Identity is the integer Id,
 * since equality and the hash use only Id. Update refreshes every other field from another
 * instance, so the object keeps its identity inside collections.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sollenix.Commons.Localization;

namespace Sollenix.Global.Model.Dns
{
    [DataContract]
    [System.Obsolete("Use Sciter.Types.DnsServer")]
    public class DnsProvider : ILocalizableModel
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Homepage { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public bool IsCustom { get; set; }

        [DataMember]
        public bool IsSollenix { get; set; }

        [DataMember]
        public List<DnsServer> Servers { set; get; }

        [DataMember]
        public List<LocalizationItem> Localizations { get; set; }

        private bool Equals(DnsProvider other)
        {
            return Id == other.Id;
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
            return Equals((DnsProvider)obj);
        }

        public override int GetHashCode()
        {
            return Id;
        }

        /// <summary>
        /// Leaves Id untouched, so a provider already stored in a hash set stays findable. Servers
        /// and Localizations take the same list references as the source, so later edits to those
        /// lists show through both objects.
        /// </summary>
        public void Update(DnsProvider dnsProvider)
        {
            Name = dnsProvider.Name;
            Description = dnsProvider.Description;
            Homepage = dnsProvider.Homepage;
            IsCustom = dnsProvider.IsCustom;
            IsSollenix = dnsProvider.IsSollenix;
            Localizations = dnsProvider.Localizations;
            Servers = dnsProvider.Servers;
        }
    }
}

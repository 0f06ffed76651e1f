using System.Collections.Generic;
using System.Runtime.Serialization;
using Sollenix.Commons.Localization;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Global.Model.Dns
{
    /// <summary>
    /// A DNS filtering feature as the settings configuration lists it (SettingsConfiguration.DnsFeatures): the
    /// service stores each one (PreferencesService.SaveDnsFeature) and the UI shows its localized name and
    /// description by type.
    /// </summary>
    [DataContract]
    public class DnsFeature : ILocalizableModel
    {
        [DataMember]
        public DnsServerFeatureType Type { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<LocalizationItem> Localizations { get; set; }
    }
}

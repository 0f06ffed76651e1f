/*
 * Carries a company's id, name, description, icon, URL and per-language localizations as a plain
 * data contract with no behaviour of its own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sollenix.Commons.Localization;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class Company : ILocalizableModel
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Icon { get; set; }

        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public List<LocalizationItem> Localizations { get; set; }
    }
}

namespace Sollenix.Commons.Model.Settings
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.Global.Model.Userscripts;
    using Sollenix.Global.Settings;

    /// <summary>
    /// Entire Configuration
    /// </summary>
    [DataContract]
    public class EntireConfiguration : SettingsConfiguration
    {
        /// <summary>
        /// Information about userscripts we had
        /// </summary>
        /// Meta fields: <see cref="UserscriptMeta"/>
        [DataMember]
        public List<UserscriptMeta> UserscriptsMeta { get; set; }

        /// <summary>
        /// Identifiers of subscribed regular filters
        /// </summary>
        [DataMember]
        public int[] RegularFilterList { get; set; }

        /// <summary>
        /// Identifiers of subscribed dns regular filters
        /// </summary>
        [DataMember]
        public int[] DnsRegularFilterList { get; set; }

        /// <summary>
        /// Lists of dns subscribed custom filters
        /// </summary>
        [DataMember]
        public List<string> DnsCustomFilterList { get; set; }

        /// <summary>
        /// Lists of subscribed custom filters
        /// </summary>
        [DataMember]
        public List<string> CustomFilterList { get; set; }

        /// <summary>
        /// Path to the exported file
        /// </summary>
        public string ExportPath { get; set; }

        /// <summary>
        /// Признак полного импорта, при котором профиль импортируемой конфигурации
        /// затрет текущий, а при модульном - сольет
        /// </summary>
        public bool IsFullImport { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntireConfiguration"/> class.
        /// </summary>
        public EntireConfiguration()
        {
        }
    }
}

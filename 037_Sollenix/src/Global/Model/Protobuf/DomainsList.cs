namespace Sollenix.Global.Model.Protobuf
{
    using Newtonsoft.Json;
    using Sollenix.Global.Model.Domains;
    using Sollenix.Service.Models.Models.SerializableMessages;

    /// <summary>
    /// A domains list made switched on or off (an empty list saved over a whole list, a fresh state's list)
    /// </summary>
    public sealed partial class DomainsList : ISchemaVersioned
    {
        /// <summary>
        /// The layout of an exported domains list; this is the first.
        /// </summary>
        [JsonIgnore]
        public uint SchemaVersion => 1;

        public DomainsList(bool enabled) : this()
        {
            Enabled = enabled;
        }

        /// <summary>
        /// The filter id a domains list's rules run under: the domains-lists base id plus the list type
        /// (the allow list is the UI's 900000).
        /// </summary>
        public static int TryGetAffiliatedFilterId(DomainsListType domainsListType)
        {
            return Sollenix.Commons.Constants.DOMAINS_LISTS_FILTERS_BASE_ID + (int)domainsListType;
        }
    }
}

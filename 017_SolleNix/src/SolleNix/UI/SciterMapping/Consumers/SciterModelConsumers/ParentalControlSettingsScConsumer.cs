/*
 * Applies parental control settings from the Sciter UI in two parts. First the block and allow
 * domain lists are mapped to domain list models and saved through the API client. Then the base
 * consumer maps the rest of the message into the protection settings storage. Both lists are saved
 * on every consume, whether or not they changed.
 */
namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Domains;
    using Sollenix.Global.Model.Settings;
    using Sollenix.Ipc.Client;
    using Sollenix.UI.SciterMapping.SourceModelStorage;

    using SolleNix.Sciter.Types;

    using G = Sollenix.Global.Model.Protobuf;
    using ParentalControlSettings = SolleNix.Sciter.Types.ParentalControlSettings;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Class is instantiated via autoinject")]
    public class ParentalControlSettingsScConsumer
        : SciterModelConsumerBase<ParentalControlSettings>
    {
        /// <summary>
        /// Mapper to get <see cref="DomainsList" /> from the <see cref="G.DomainsList" /> and back.
        /// </summary>
        private readonly IMapper<G.DomainsList, DomainsList> m_DomainsListMapper;

        /// <summary>
        /// Ui Application's api client.
        /// </summary>
        private readonly IUiApplicationApiClient m_ApiClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParentalControlSettingsScConsumer" /> class.
        /// </summary>
        /// <param name="domainsListMapper">Domains list mapper.</param>
        /// <param name="protectionSettingsProvider">protection settings provider.</param>
        /// <param name="apiClient">Ui Application's api client.</param>
        public ParentalControlSettingsScConsumer(
            IMapper<G.DomainsList, DomainsList> domainsListMapper,
            IReloadableStorage<ProtectionSettings> protectionSettingsProvider,
            IUiApplicationApiClient apiClient)
        {
            this.m_DomainsListMapper = domainsListMapper;
            this.m_ApiClient = apiClient;
            this.AddDestinationStorage(protectionSettingsProvider);
        }

        /// <inheritdoc />
        protected override void OnValueConsumed(ParentalControlSettings value)
        {
            // The mapper turns the Sciter list form into the model that SaveDomainsList takes; the
            // block list is saved before the allow list.
            var domainsBlocklist = this.m_DomainsListMapper.Map(value.DomainsBlocklist);
            this.m_ApiClient.SaveDomainsList(domainsBlocklist, DomainsListType.ParentalControlBlockList);

            var domainsAllowlist = this.m_DomainsListMapper.Map(value.DomainsAllowlist);
            this.m_ApiClient.SaveDomainsList(domainsAllowlist, DomainsListType.ParentalControlAllowList);

            // Storage mapping runs only after both list saves return, so a throw from either save
            // leaves the protection storage unsaved.
            base.OnValueConsumed(value);
        }
    }
}

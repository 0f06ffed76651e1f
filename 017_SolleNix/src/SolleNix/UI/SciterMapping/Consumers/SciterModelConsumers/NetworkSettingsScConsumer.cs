namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Global.Model.Domains;
    using Sollenix.Ipc.Client;
    using Sollenix.UI.SciterMapping.SourceModelStorage;

    using SolleNix.Sciter.Types;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Class is instantiated via autoinject")]
    public class NetworkSettingsScConsumer
        : SciterModelConsumerBase<NetworkSettings>
    {
        /// <summary>
        /// Ui Application's api client.
        /// </summary>
        private readonly IUiApplicationApiClient m_ApiClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkSettingsScConsumer" /> class.
        /// </summary>
        /// <param name="networkSettingsProvider">Network settings provider.</param>
        /// <param name="apiClient">Ui Application's api client.</param>
        public NetworkSettingsScConsumer(
            IReloadableStorage<Sollenix.Global.Model.Settings.NetworkSettings> networkSettingsProvider,
            IUiApplicationApiClient apiClient)
        {
            this.m_ApiClient = apiClient;
            this.AddDestinationStorage(networkSettingsProvider);
        }

        /// <inheritdoc />
        protected override void OnValueConsumed(NetworkSettings value)
        {
            // Https exclusions list is enabled or disabled along with the screen switch.
            var httpsExclusionsEnabled = value.HttpsSettings.HttpsExclusionsEnabled;
            this.UpdateDomainListState(httpsExclusionsEnabled, DomainsListType.HttpsExclusions);

            // The EV-certificate exclusions list is enabled only in the All (except listed) certificate mode;
            // every other mode disables it.
            var httpsStrictModeEnabled = value.HttpsSettings.FilterEVCertificateMode == FilterEvCertificateMode.All;
            this.UpdateDomainListState(httpsStrictModeEnabled, DomainsListType.EvExclusions);

            // Domain lists are saved before the network settings.
            base.OnValueConsumed(value);
        }

        /// <summary>
        /// Update <see cref="Sollenix.Global.Model.Protobuf.DomainsList"/> with setting <see cref="Sollenix.Global.Model.Protobuf.DomainsList.Enabled"/> to enabled parameter value.
        /// </summary>
        /// <param name="enabled">Enabled parameter value.</param>
        /// <param name="domainsListType">Domains list type to update.</param>
        private void UpdateDomainListState(bool enabled, DomainsListType domainsListType)
        {
            // The list is read and saved back whole, with only Enabled changed, so its domains are
            // kept.
            var domainsList = this.m_ApiClient.GetDomainsList(domainsListType);
            domainsList.Enabled = enabled;
            this.m_ApiClient.SaveDomainsList(domainsList, domainsListType);
        }
    }
}

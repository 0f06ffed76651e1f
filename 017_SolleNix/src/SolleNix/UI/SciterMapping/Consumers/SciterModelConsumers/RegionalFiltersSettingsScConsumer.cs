/*
 * Applies regional filter settings from the Sciter UI. The regional lists in the message are
 * handed to the client regions list service, and then the base consumer maps the message into the
 * protection settings storage.
 */
namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;
    using Sollenix.UI.SciterMapping.SourceModelStorage;
    using Sollenix.UI.Service;

    using SolleNix.Sciter.Types;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Class is instantiated via autoinject")]
    public class RegionalFiltersSettingsScConsumer
        : SciterModelConsumerBase<RegionalFiltersSettings>
    {
        /// <summary>
        /// Ui Client regions list.
        /// </summary>
        private readonly IClientRegionsListService m_RegionsListService;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionalFiltersSettingsScConsumer" /> class.
        /// </summary>
        /// <param name="protectionSettingsProvider">protection settings provider.</param>
        /// <param name="regionsListService">Ui Client regions list service.</param>
        public RegionalFiltersSettingsScConsumer(
            IReloadableStorage<ProtectionSettings> protectionSettingsProvider,
            IClientRegionsListService regionsListService)
        {
            this.AddDestinationStorage(protectionSettingsProvider);
            this.m_RegionsListService = regionsListService;
        }

        /// <inheritdoc />
        [CreatesMappingFor(typeof(RegionalFiltersList))]
        protected override void OnValueConsumed(RegionalFiltersSettings value)
        {
            // Replaces the service's list with the message's lists on every consume, before the
            // storage is saved.
            this.m_RegionsListService.RegionsList = value.RegionalLists;

            // Without this call the protection settings storage would never receive the message.
            base.OnValueConsumed(value);
        }
    }
}

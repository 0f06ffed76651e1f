namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Global.Model.Settings;
    using Sollenix.UI.SciterMapping.SourceModelStorage;

    using SolleNix.Sciter.Types;

    /// <inheritdoc />
    /// <summary>
    /// Sciter model annoyances blocking settings consumer.
    /// </summary>
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Instantiated via autowire")]
    public class AnnoyancesBlockingSettingsConsumer : SciterModelConsumerBase<AnnoyancesBlockingSettings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnoyancesBlockingSettingsConsumer"/> class.
        /// </summary>
        /// <param name="annoyancesSettingsStorage">Annoyances settings storage.</param>
        /// <param name="protectionSettingsStorage">Protection settings storage.</param>
        public AnnoyancesBlockingSettingsConsumer(
            IReloadableStorage<AnnoyancesSettings> annoyancesSettingsStorage,
            IReloadableStorage<ProtectionSettings> protectionSettingsStorage)
        {
            // The same screen value is written to both storages, in this order.
            this.AddDestinationStorage(annoyancesSettingsStorage);
            // A second destination is needed because part of these settings lives in protection
            // settings.
            this.AddDestinationStorage(protectionSettingsStorage);
        }
    }
}

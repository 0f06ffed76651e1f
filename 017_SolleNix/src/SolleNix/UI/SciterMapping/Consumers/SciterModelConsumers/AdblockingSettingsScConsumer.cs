/*
 * Pushes each adblocking settings message from the Sciter UI into the protection settings storage
 * and the general settings storage, in the order they are added here. It also tells the client
 * user preferences service when the OS-ads option flips. This override runs inside the base
 * consumer's lock, before the base maps the value into the storages. The last seen OS-ads flag is
 * kept between calls, so only a change is reported.
 */
namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Global.Model.Settings;
    using Sollenix.UI.SciterMapping.SourceModelStorage;
    using Sollenix.UI.Service;

    using SolleNix.Sciter.Types;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Instantiated via autowire")]
    public class AdblockingSettingsScConsumer
        : SciterModelConsumerBase<AdblockingSettings>
    {
        /// <summary>
        /// Sciter's client preferences service.
        /// </summary>
        private readonly IClientUserPreferencesService m_ClientUserPreferencesService;

        /// <summary>
        /// The previous state of <see cref="AdblockingSettings.DisabledOsAds"/>.
        /// </summary>
        private bool? m_PreviousDisabledOsAds;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdblockingSettingsScConsumer"/> class.
        /// </summary>
        /// <param name="protectionSettingsProvider">protection settings provider.</param>
        /// <param name="generalSettingsProvider">general settings provider.</param>
        /// <param name="clientUserPreferencesService">User preferences.</param>
        public AdblockingSettingsScConsumer(
            IReloadableStorage<ProtectionSettings> protectionSettingsProvider,
            IReloadableStorage<GeneralSettings> generalSettingsProvider,
            IClientUserPreferencesService clientUserPreferencesService)
        {
            this.AddDestinationStorage(protectionSettingsProvider);
            this.AddDestinationStorage(generalSettingsProvider);

            this.m_ClientUserPreferencesService = clientUserPreferencesService;
        }

        /// <inheritdoc />
        protected override void OnValueConsumed(AdblockingSettings value)
        {
            // On the first call the previous flag is null, so no preference call is made even if
            // OS ads are disabled. For example, null then true makes no call, while true then
            // false makes a call with false.
            if (this.m_PreviousDisabledOsAds.HasValue
                && this.m_PreviousDisabledOsAds.Value != value.DisabledOsAds)
            {
                this.m_ClientUserPreferencesService
                    .SetBlockOsAdsEnabled(value.DisabledOsAds, value.Enabled);
            }

            // Stored after the check, so the next call compares against this value.
            this.m_PreviousDisabledOsAds = value.DisabledOsAds;

            // Storage mapping happens after the preference update; without this call neither
            // storage would be written.
            base.OnValueConsumed(value);
        }
    }
}

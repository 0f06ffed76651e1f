namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using Sollenix.Commons.Model.Enums;
    using Sollenix.Global.Model.Settings;
    using Sollenix.Ipc.Client;
    using Sollenix.UI.SciterMapping.SourceModelStorage;
    using Sollenix.UI.Sciter;
    using Sollenix.UI.Service;

    using SolleNix.Sciter.Types;
    using SolleNix.Utils.Base.Logging;
    using UpdateChannel = Sollenix.Commons.Model.Enums.UpdateChannel;
    using LogLevel = SolleNix.Utils.Base.Logging.LogLevel;

    /// <inheritdoc />
    /// <summary>
    /// Application settings consumer.
    /// </summary>
    public class ApplicationSettingsScConsumer : SciterModelConsumerBase<ApplicationSettings>
    {
        /// <summary>
        /// General settings storage.
        /// </summary>
        private readonly IReloadableStorage<GeneralSettings> m_GeneralSettingsStorage;

        /// <summary>
        /// Ui Application's api client.
        /// </summary>
        private readonly IUiApplicationApiClient m_ApiClient;

        /// <summary>
        /// Client user preferences service.
        /// </summary>
        private readonly IClientUserPreferencesService m_ClientUserPreferencesService;

        /// <summary>
        /// Client Update service.
        /// </summary>
        private readonly IClientUpdateServiceLocal m_ClientUpdateService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationSettingsScConsumer"/> class.
        /// </summary>
        /// <param name="generalSettingsStorage">General settings storage.</param>
        /// <param name="apiClient">Ui Application's api client.</param>
        /// <param name="clientUserPreferencesService">Client user preferences service.</param>
        /// <param name="clientUpdateService">Client update service.</param>
        public ApplicationSettingsScConsumer(
            IReloadableStorage<GeneralSettings> generalSettingsStorage,
            IUiApplicationApiClient apiClient,
            IClientUserPreferencesService clientUserPreferencesService,
            IClientUpdateServiceLocal clientUpdateService)
        {
            this.m_GeneralSettingsStorage = generalSettingsStorage;
            this.m_ApiClient = apiClient;
            this.m_ClientUserPreferencesService = clientUserPreferencesService;
            this.m_ClientUpdateService = clientUpdateService;

            this.AddDestinationStorage(generalSettingsStorage);
        }

        /// <inheritdoc />
        protected override void OnValueConsumed(ApplicationSettings value)
        {
            // The channel must be read before the base call, which saves the new settings and
            // would make both values equal.
            var previousUpdateChannel = this.m_GeneralSettingsStorage.GetValue().UpdateChannel;

            // Saving first means the log level and channel check below read the updated general
            // settings.
            base.OnValueConsumed(value);

            // Trace takes precedence over debug mode; with neither set the level is Info.
            this.SetLogLevel();

            // Update info is refreshed only when the saved channel differs from the one read
            // before saving.
            this.RefreshUpdateInfoIfChannelChanged(previousUpdateChannel);

            // Theme and side panel are preferences applied directly, not stored in the general
            // settings.
            var colorTheme = SciterConversionHelper.FromSciter(value.ColorTheme);
            this.m_ClientUserPreferencesService.SetTheme(colorTheme);
            this.m_ClientUserPreferencesService.IsSidePanelShown = value.IsSidePanelShown;
        }

        /// <summary>
        /// Update info should be refreshed because of the channel changed.
        /// </summary>
        /// <param name="previousUpdateChannel">The previous update channel.</param>
        private void RefreshUpdateInfoIfChannelChanged(UpdateChannel previousUpdateChannel)
        {
            var currentUpdateChannel = this.m_GeneralSettingsStorage.GetValue().UpdateChannel;

            if (currentUpdateChannel == previousUpdateChannel)
            {
                return;
            }

            Logger.Info($"Update channel changed from {previousUpdateChannel} to {currentUpdateChannel}. It's required to refresh update info.");
            // Cached update info belongs to the old channel, so it is fetched again.
            this.m_ClientUpdateService.RefreshUpdateInfo();
        }

        /// <summary>
        /// Setup <see cref="LogLevel"/> by ui.
        /// </summary>
        private void SetLogLevel()
        {
            var generalSettings = this.m_GeneralSettingsStorage.GetValue();

            if (generalSettings.EnableTraceLogs)
            {
                Logger.Level = LogLevel.Trace;
            }
            else if (generalSettings.DebugMode)
            {
                Logger.Level = LogLevel.Debug;
            }
            else
            {
                Logger.Level = LogLevel.Info;
            }
        }
    }
}

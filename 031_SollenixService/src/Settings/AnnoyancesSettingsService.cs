/*
 * Caches the annoyances settings read from the preferences store and writes replacements back. The
 * getter loads them on first use under a lock, and ResetSettings clears the cache so the next read
 * goes to the store again. The setter saves to the store, replaces the cache, and publishes a
 * change message both over the communication service and on the in-process TinyMessenger hub.
 */
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using TinyMessenger;

namespace Sollenix.Service.Settings
{
    /// <summary>
    ///     Service for enabling/disabling annoyances
    /// </summary>
    public class AnnoyancesSettingsService : IAnnoyancesSettingsService
    {
        private readonly IPreferencesService _preferencesService;
        private AnnoyancesSettings _annoyancesSettings;
        private readonly ICommunicationService _communicationService;
        private readonly ITinyMessengerHub _hub;

        /// <summary>
        /// Guards the cache field in the getter and in ResetSettings.
        /// </summary>
        private readonly object _lockObject = new object();

        public AnnoyancesSettingsService(IPreferencesService preferencesService, ICommunicationService communicationService, ITinyMessengerHub hub)
        {
            _preferencesService = preferencesService;
            _communicationService = communicationService;
            _hub = hub;
        }

        public void ResetSettings()
        {
            lock (_lockObject)
            {
                // Drops the cache only; nothing is published, and the stored settings are
                // untouched until the next read reloads them.
                _annoyancesSettings = null;
            }
        }

        /// <summary>
        ///     Gets or sets the annoyances settings
        /// </summary>
        /// <returns> The annoyances settings </returns>
        public AnnoyancesSettings AnnoyancesSettings
        {
            get
            {
                AnnoyancesSettings annoyancesSettings;

                lock (_lockObject)
                {
                    // If the store returns null, the cache stays null and the next read queries
                    // the store again.
                    annoyancesSettings = _annoyancesSettings ?? (_annoyancesSettings = _preferencesService.GetAnnoyancesSettings());
                }

                return annoyancesSettings;
            }
            set
            {
                Logger.Info("[ag:AnnoyancesSettingsService.ProtectionSettings] Saving annoyances settings: {0}", value);

                // Saving annoyances settings to database and cache
                _preferencesService.SaveAnnoyancesSettings(value);
                // Set after the store call, so if saving throws, the cache keeps its old value and
                // neither message is sent.
                _annoyancesSettings = value;

                // Publishing message that indicates that annoyances settings have been changed
                _communicationService.Publish(new ServiceAnnoyancesSettingsChangedMessage());
                _hub.Publish(new ServiceAnnoyancesSettingsChangedMessage());

                Logger.Info("[ag:AnnoyancesSettingsService.ProtectionSettings] Settings have been saved");
            }
        }
    }
}

/*
 * Holds the DNS settings, loaded lazily from the preferences store and cached, and keeps the
 * selected server in step with the system DNS server. Every write goes through SaveSettings, which
 * persists, caches and publishes a change message; both of its callers hold _lockObject while
 * doing so. The setter replaces a selected system server with the current one from
 * ISystemDnsService, then swaps the selection for the custom-list entry with the same Uid, and
 * always saves. A hub subscription saves on system DNS changes only when the selected system
 * server is out of date, and Dispose ends that subscription.
 */
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using Sollenix.Service.Dns;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using System;
using System.Linq;
using TinyMessenger;

namespace Sollenix.Service.Settings
{
    /// <summary>
    ///     Provides methods for safe controlling SolleNix DNS settings
    /// </summary>
    public class DnsSettingsService : IDnsSettingsService, IDisposable
    {
        private readonly IPreferencesService _preferencesService;
        private readonly ICommunicationService _communicationService;
        private readonly ISystemDnsService _systemDnsService;

        private DnsSettings _dnsSettings;

        private readonly TinyMessageSubscriptionToken _systemDnsChangedMessageToken;
        private readonly object _lockObject = new object();

        /// <summary>
        ///     Initializes a new instance of <see cref="DnsSettingsService" />
        /// </summary>
        public DnsSettingsService(IPreferencesService preferencesService, ICommunicationService communicationService, ITinyMessengerHub hub, ISystemDnsService systemDnsService)
        {
            Logger.InfoStartCreating(this);

            _preferencesService = preferencesService;
            _communicationService = communicationService;
            _systemDnsService = systemDnsService;

            // The token is kept so that Dispose can end the subscription.
            _systemDnsChangedMessageToken = hub.Subscribe<ServiceSystemDnsServerChangedMessage>(OnSystemDnsChangedHandler);

            Logger.InfoCompleteCreating(this);
        }

        /// <summary>
        /// Handles system DNS server changed events
        /// </summary>
        /// <param name="message">New system DNS server</param>
        private void OnSystemDnsChangedHandler(ServiceSystemDnsServerChangedMessage message)
        {
            // C# locks are reentrant on the same thread, so reading DnsSettings here, whose getter
            // locks the same object, does not block.
            lock (_lockObject)
            {
                var dnsSettings = DnsSettings;

                // For example, if the selected server is flagged IsSystemDnsServer and the system
                // DNS has changed, the selection is replaced and saved. A non-system selection, or
                // an unchanged system server, writes nothing.
                if (!CheckSystemDnsSettingsHaveActualSelectedDnsServer(dnsSettings))
                {
                    return;
                }

                SaveSettings(dnsSettings);
            }
        }

        /// <summary>
        ///     Gets the  DNS settings
        /// </summary>
        /// <returns> DNS settings </returns>
        public DnsSettings DnsSettings
        {
            get
            {
                DnsSettings dnsSettings;

                lock (_lockObject)
                {
                    // If the store returns null, the cache stays null and the next read queries
                    // the store again.
                    dnsSettings = _dnsSettings ?? (_dnsSettings = _preferencesService.GetDnsSettings());
                }

                return dnsSettings;
            }
            set
            {
                lock (_lockObject)
                {
                    Logger.Info("[ag:DnsSettingsService.DnsSettings] Saving DNS settings: {0}", value);

                    // Its result is not used here: the setter saves in every case. This call only
                    // updates SelectedDnsServer in value when the system server differs.
                    CheckSystemDnsSettingsHaveActualSelectedDnsServer(value);

                    CheckSelectedDnsServerIsCorrect(value);

                    SaveSettings(value);

                    Logger.Info("[ag:DnsSettingsService.DnsSettings] DNS settings have been saved");
                }
            }
        }

        /// <summary>
        /// Replaces the selected DNS server with its actual version from the custom DNS servers list
        /// </summary>
        /// <param name="dnsSettings">dns server</param>
        private static void CheckSelectedDnsServerIsCorrect(DnsSettings dnsSettings)
        {
            // A null CustomDnsServers list yields null and leaves the selection unchanged.
            // Matching is by Uid only; the Equals check below then decides whether the stored
            // entry replaces the selection.
            var selectedDnsServer =
                 dnsSettings.CustomDnsServers?.FirstOrDefault(dnsServer => dnsServer.Uid == dnsSettings.SelectedDnsServer.Uid);

            if (selectedDnsServer == null)
            {
                Logger.Verbose("[ag:CheckSelectedDnsServerIsCorrect] DNS server ({0) was not found");
                return;
            }

            if (Equals(selectedDnsServer, dnsSettings.SelectedDnsServer))
            {
                Logger.Verbose("[ag:CheckSelectedDnsServerIsCorrect] DNS server ({0) is correct. No need to update");
                return;
            }

            dnsSettings.SelectedDnsServer = selectedDnsServer;
        }

        private void SaveSettings(DnsSettings value)
        {
            _preferencesService.SaveDnsSettings(value);
            // The cache is set only after the store call, so a failing save leaves the previous
            // cached settings in place.
            _dnsSettings = value;

            // Publishing message that indicates that DNS settings have been changed
            _communicationService.Publish(new ServiceDnsSettingsChangedMessage());
        }

        private bool CheckSystemDnsSettingsHaveActualSelectedDnsServer(DnsSettings dnsSettings)
        {
            // A selection that is not a system server is left unchanged and reported as false.
            if (!dnsSettings.SelectedDnsServer.IsSystemDnsServer)
            {
                return false;
            }

            var systemDns = _systemDnsService.SystemDnsServer;

            if (Equals(systemDns, dnsSettings.SelectedDnsServer))
            {
                Logger.Verbose("[ag:CheckSystemDnsSettingsHaveActualSelectedDnsServer] System DNS settings are actual. No need to update");
                return false;
            }

            // Mutates the passed object in place; both callers go on to save this same object.
            dnsSettings.SelectedDnsServer = systemDns;

            return true;
        }

        #region IDisposable implementation

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources
        /// </summary>
        public void Dispose()
        {
            _systemDnsChangedMessageToken?.Dispose();
        }

        #endregion
    }
}

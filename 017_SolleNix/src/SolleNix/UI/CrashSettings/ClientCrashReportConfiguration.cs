/*
 * Supplies the UI process's crash-report configuration. Most values come from the common base
 * class, and the general settings are fetched from the service through the IPC API client.
 * Settings are reloaded whenever the hub reports a successful client connection or a change of
 * general settings on the service. The constructor sets up both subscriptions and Dispose removes
 * them. CurrentCulture and GetCommonSettings read the cached settings, and GetCommonSettings waits
 * up to 30 seconds for the first load before falling back to a fixed text.
 */
namespace Sollenix.UI.CrashSettings
{
    using System;
    using SolleNix.CrashReporter;
    using SolleNix.CrashReporter.Service;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Threading;
    using Sollenix.Ipc.Client;
    using Sollenix.Ipc.Events;
    using Sollenix.UI.Events;
    using Commons.Settings;
    using TinyMessenger;

    public class ClientCrashReportConfiguration : CommonCrashReportConfiguration, 
        IProgramConfigurationService, ICrashConfigurationService, IDisposable
    {
        /// <summary>
        /// Upper bound for how long GetCommonSettings blocks while waiting for the first settings
        /// load.
        /// </summary>
        private const int GENERAL_SETTINGS_TIMEOUT_SECONDS = 30;

        private readonly IUiApplicationApiClient m_ApiClient;
        /// <summary>
        /// Null until the first reload returns settings. Afterwards it is only replaced, never
        /// cleared. It is written from hub handlers and read by the crash-report members.
        /// </summary>
        private Global.Model.Settings.GeneralSettings m_GeneralSettings;
        private readonly ITinyMessengerHub m_Hub;
        private readonly TinyMessageSubscriptionToken m_ClientConnectionSuccessMessageToken;
        private readonly TinyMessageSubscriptionToken m_ServiceGeneralSettingsChangedMessageToken;

        public ClientCrashReportConfiguration(IUiApplicationApiClient apiClient, ITinyMessengerHub hub)
        {
            m_ApiClient = apiClient;
            m_Hub = hub;

            // Both handlers do the same full reload. A connection success covers the case where
            // the first fetch failed because the service was not yet reachable.
            m_ClientConnectionSuccessMessageToken = m_Hub.Subscribe<ClientConnectionSuccessMessage>(m =>
            {
                this.ReloadGeneralSettings();
            });

            m_ServiceGeneralSettingsChangedMessageToken = m_Hub.Subscribe<ServiceGeneralSettingsChangedMessage>(m =>
            {
                this.ReloadGeneralSettings();
            });

            // Starts empty. The property has no setter, so the list instance stays the same, but
            // callers may add types to it.
            IgnorableExceptionTypes = new System.Collections.Generic.List<System.Type>();
        }

        public void SetUnhandledExceptionConfiguration(UnhandledExceptionConfiguration unhandledExceptionConfiguration)
        {
        }

        /// <summary>
        /// Fetches the settings synchronously over IPC and stores them only when the call succeeds
        /// with a non-null result.
        /// </summary>
        private void ReloadGeneralSettings()
        {
            try
            {
                var settings = m_ApiClient.GetGeneralSettings();

                // A null reply keeps the previously cached settings instead of wiping them.
                if(settings == null)
                {
                    return;
                }

                m_GeneralSettings = settings;
            }
            catch(Exception ex)
            {
                // Exceptions from the IPC call are logged and not rethrown, so a failed reload
                // keeps the old cache and does not escape the hub handler.
                Logger.Error(va.vb.aw(), ex);
            }
        }

        /// <summary>
        /// These explicit interface members all forward to the matching base-class values.
        /// </summary>
        string IProgramConfigurationService.UiProcessName => base.UiProcessName;

        string IProgramConfigurationService.CrashesDirectoryLocation => base.CrashesDirectoryLocation;

        System.Collections.Generic.Dictionary<string, string> IProgramConfigurationService.LogDirectories => base.LogDirectories;

        string IProgramConfigurationService.ShownVersion => base.ShownVersion;

        string IProgramConfigurationService.GetMiniDumpFilePath() => base.GetMiniDumpFilePath();

        string IProgramConfigurationService.GetSettingsDumpFilePath() => base.GetSettingsDumpFilePath();

        string IProgramConfigurationService.GetCrashInfoFilePath() => base.GetCrashInfoFilePath();

        string IProgramConfigurationService.SentryDumpApiUrl => base.SentryDumpApiUrl;

        string ICrashConfigurationService.ServiceProcessName => base.ServiceProcessName;

        string ICrashConfigurationService.ApplicationId => base.ApplicationId;

        string ICrashConfigurationService.PrivacyLink => base.PrivacyLink;

        string ICrashConfigurationService.ProductVersion => base.ProductVersion;

        string ICrashConfigurationService.ProductName => base.ProductName;

        string ICrashConfigurationService.SentryDsnUrl => base.SentryDsnUrl;

        /// <summary>
        /// The logger name reported to the crash service is the UI process name.
        /// </summary>
        string ICrashConfigurationService.Logger => base.UiProcessName;

        /// <summary>
        /// The language the user chose for the application, else the UI's own culture.
        /// </summary>
        string ICrashConfigurationService.CurrentCulture =>
            m_GeneralSettings?.ApplicationLanguage ?? System.Globalization.CultureInfo.CurrentUICulture.Name;

        /// <summary>
        /// Returns the cached settings as text. It blocks the caller until a reload fills the cache
        /// or 30 seconds pass.
        /// </summary>
        public string GetCommonSettings()
        {
            try
            {
                if (m_GeneralSettings != null)
                {
                    return m_GeneralSettings.ToString();
                }

                // res is true if the settings arrived within the timeout and false if the wait ran
                // out.
                var res = ThreadingUtils.WaitFor(() => m_GeneralSettings != null, TimeSpan.FromSeconds(GENERAL_SETTINGS_TIMEOUT_SECONDS));

                if (res)
                {
                    return m_GeneralSettings.ToString();
                }

                // On timeout a warning is logged and a fixed fallback text is returned instead of
                // throwing.
                Logger.Warn(va.vb.aX());
                return va.vb.ax();
            }
            catch (Exception ex)
            {
                // Any exception, including one from ToString, is logged and formatted into the
                // returned text, so callers get a string either way.
                Logger.Error(va.vb.aY(), ex);
                return string.Format(va.vb.ay(), ex);
            }
        }

        public System.Collections.Generic.List<System.Type> IgnorableExceptionTypes
        {
            get;
        }

        /// <summary>
        /// After both tokens are removed, hub messages no longer trigger reloads, and the last
        /// cached settings stay in place.
        /// </summary>
        public void Dispose()
        {
            m_Hub.Unsubscribe<ClientConnectionSuccessMessage>(m_ClientConnectionSuccessMessageToken);
            m_Hub.Unsubscribe<ServiceGeneralSettingsChangedMessage>(m_ServiceGeneralSettingsChangedMessageToken);
        }
    }
}

/*
 * Supplies crash-reporting settings for the service process by combining values from the common
 * crash configuration base class with the application's general settings. Most explicit interface
 * members forward to inherited members, while a few return fixed values suited to a process with
 * no user interface. SetUnhandledExceptionConfiguration pushes one shared configuration into both
 * the core API and the DNS API, each wrapped in its own adapter type. The ignorable exception list
 * starts empty, and the property hands out that same list instance, so entries a caller adds are
 * seen by later readers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SolleNix.CrashReporter;
using SolleNix.CrashReporter.Service;
using Sollenix.Commons.Settings;
using Sollenix.CoreApi.Api;
using Sollenix.DnsApi.Api;
using Sollenix.Service.Settings;

namespace Sollenix.Service.CrashReport
{
    /// <summary>
    /// Configuration for crashed reporter
    /// </summary>
    public class ServiceCrashReportConfiguration : CommonCrashReportConfiguration, IProgramConfigurationService, ICrashConfigurationService
    {
        private readonly IGeneralSettingsService _generalSettingsService;
        private readonly ICoreApi _coreApi;
        private readonly IDnsApi _dnsApi;
        /// <summary>
        /// Created once in the constructor and never replaced, so the list keeps the same identity
        /// for the object's lifetime.
        /// </summary>
        private readonly List<Type> _ignorableExceptionTypes;

        public ServiceCrashReportConfiguration(
            IGeneralSettingsService generalSettingsService, 
            ICoreApi coreApi,
            IDnsApi dnsApi)
        {
            _generalSettingsService = generalSettingsService;
            _coreApi = coreApi;
            _dnsApi = dnsApi;
            _ignorableExceptionTypes = new List<Type>();
        }

        public void SetUnhandledExceptionConfiguration(UnhandledExceptionConfiguration unhandledExceptionConfiguration)
        {
            // Both APIs receive wrappers around the same object, so one call sets
            // unhandled-exception handling for both.
            _coreApi.SetUnhandledExceptionConfiguration(new CoreUnhandledExceptionConfiguration(unhandledExceptionConfiguration));
            _dnsApi.SetUnhandledExceptionConfiguration(new DnsUnhandledExceptionConfiguration(unhandledExceptionConfiguration));
        }

        public List<Type> IgnorableExceptionTypes => _ignorableExceptionTypes;

        public string GetCommonSettings()
        {
            // Returns the current general settings as text through their ToString override, so the
            // format is set by that type.
            return _generalSettingsService.GeneralSettings.ToString();
        }

        #region implementation of IProgramConfigurationService
        /// <summary>
        /// These members expose the inherited values unchanged and add no logic of their own.
        /// </summary>
        string IProgramConfigurationService.UiProcessName => UiProcessName;

        string IProgramConfigurationService.CrashesDirectoryLocation => CrashesDirectoryLocation;

        Dictionary<string, string> IProgramConfigurationService.LogDirectories => LogDirectories;

        string IProgramConfigurationService.ShownVersion => ShownVersion;

        string IProgramConfigurationService.GetMiniDumpFilePath()
        {
            return GetMiniDumpFilePath();
        }

        string IProgramConfigurationService.GetSettingsDumpFilePath()
        {
            return GetSettingsDumpFilePath();
        }

        string IProgramConfigurationService.GetCrashInfoFilePath()
        {
            return GetCrashInfoFilePath();
        }

        string IProgramConfigurationService.SentryDumpApiUrl => SentryDumpApiUrl;
        
        #endregion

        #region implementation of ICrashConfigurationService

        string ICrashConfigurationService.ServiceProcessName => ServiceProcessName;

        string ICrashConfigurationService.ApplicationId => ApplicationId;

        string ICrashConfigurationService.PrivacyLink => PrivacyLink;

        string ICrashConfigurationService.ProductVersion => ProductVersion;

        string ICrashConfigurationService.ProductName => ProductName;

        string ICrashConfigurationService.SentryDsnUrl => SentryDsnUrl;

        /// <summary>
        /// The service runs for no signed-in person and shows no crash dialog; the rest comes from the common
        /// configuration.
        /// </summary>
        string ICrashConfigurationService.User => null;

        /// <summary>
        /// A width of zero fits the absence of a crash dialog to size.
        /// </summary>
        double ICrashConfigurationService.CrashReportControlWidth => 0;

        /// <summary>
        /// Log entries are tagged with the service process name, the same value ServiceProcessName
        /// returns.
        /// </summary>
        string ICrashConfigurationService.Logger => ServiceProcessName;

        /// <summary>
        /// The language the user chose for the application, else the service's own culture.
        /// </summary>
        string ICrashConfigurationService.CurrentCulture =>
            _generalSettingsService.GeneralSettings?.ApplicationLanguage ?? CultureInfo.CurrentUICulture.Name;

        #endregion
    }
}

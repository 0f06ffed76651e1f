/*
 * Turns telemetry events into JSON posts to the telemetry event endpoint. Events arrive through
 * SendTelemetryEvent or RecordEvent, or as ServiceTelemetryEventMessage on the hub, which the
 * constructor subscribes to until Dispose. An event is dropped if it is null or telemetry is not
 * enabled in general settings. Otherwise the base class builds the post object and AddLicenseInfo
 * adds the license status and, for active licenses, a subscription duration. Failures while
 * building or sending are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Sollenix.Commons;
using Sollenix.Commons.Localization;
using Localization = Sollenix.Commons.Culture.Localization;
using Sollenix.Commons.Model.License;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.License;
using Sollenix.Network.Messages;
using Sollenix.Service.Database;
using Sollenix.Service.License;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Http;
using SolleNix.Utils.Telemetry;
using Newtonsoft.Json;
using TinyMessenger;
using LicenseStatus = Sollenix.Global.Model.License.LicenseStatus;

namespace Sollenix.Service.Telemetry
{
    /// <summary>
    /// Service that sends telemetry events
    /// </summary>
    public class TelemetryService : TelemetryBaseService, ITelemetryService, IDisposable
    {
        #region Fields

        private readonly string _url;
        private readonly ILicenseService _licenseService;
        private readonly ITelemetryStateService _telemetryStateService;
        private readonly IGeneralSettingsService _generalSettingsService;
        private readonly ITinyMessengerHub _hub;
        private readonly TinyMessageSubscriptionToken _subscription;

        /// <summary>
        /// Checked in order by GetSubscriptionDuration: up to 31 days left is MONTHLY, up to 366 is
        /// ANNUAL, and anything higher falls to the int.MaxValue entry, LIFETIME.
        /// </summary>
        private readonly static SubscriptionDurationDefinition[] _subscriptionDurations = new[]
        {
            new SubscriptionDurationDefinition(31, "MONTHLY"),
            new SubscriptionDurationDefinition(366, "ANNUAL"),
            new SubscriptionDurationDefinition(int.MaxValue, "LIFETIME")
        };

        /// <summary>
        /// Statuses missing here are reported as EXPIRED by GetLicenseStatus.
        /// </summary>
        private static readonly Dictionary<LicenseStatus, string> _licenseStatuses = new Dictionary<LicenseStatus, string>()
        {
            [LicenseStatus.Active] = "ACTIVE",
            [LicenseStatus.Blocked] = "BANNED",
        };

        #endregion

        #region Public properties

        public override string AppType => "WINDOWS";

        /// <summary>
        /// Built on first read and cached in _userAgent, so the OS details are gathered once per
        /// instance.
        /// </summary>
        public override UserAgent UserAgent => _userAgent ?? (_userAgent = GetUserAgent());
        private UserAgent _userAgent;

        public override string AppId => _telemetryStateService.TelemetrySettings.AppId;

        /// <summary>
        /// Falls back to default(DateTime) when no telemetry settings are stored.
        /// </summary>
        public override DateTime FirstRunDateUtc =>
            _telemetryStateService.TelemetrySettings?.FirstRunDateUtc ?? default(DateTime);

        #endregion

        #region Construtor

        /// <summary>
        /// <see cref="TelemetryService"/> constructor
        /// </summary>
        /// <param name="licenseService">License service</param>
        /// <param name="telemetryStateService">Telemetry state service</param>
        /// <param name="generalSettingsService">General settings service</param>
        /// <param name="hub">Message receiver</param>
        public TelemetryService(ILicenseService licenseService, ITelemetryStateService telemetryStateService, IGeneralSettingsService generalSettingsService, ITinyMessengerHub hub)
        {
            _licenseService = licenseService;
            _telemetryStateService = telemetryStateService;
            _generalSettingsService = generalSettingsService;
            _hub = hub;
            // The method group binds to the private overload that takes the message; the token is
            // kept so Dispose can unsubscribe.
            _subscription = _hub.Subscribe<ServiceTelemetryEventMessage>(SendTelemetryEvent);

            _url = Urls.TelemetryUrl + "/api/v1/event";
        }

        #endregion

        #region Public methods

        public void SendTelemetryEvent(TelemetryEvent telemetryEvent)
        {
            if (telemetryEvent == null)
            {
                Logger.Verbose("Not sending a null telemetry event");
                return;
            }

            // The != true test also treats missing settings or a null flag as disabled.
            if (_generalSettingsService.GeneralSettings?.IsTelemetryEnabled != true)
            {
                Logger.Trace("Telemetry isn't enabled in the settings, quitting SendTelemetryEvent");
                return;
            }

            var telemetryPostObject = CreateTelemetryPostObject(telemetryEvent);
            if (telemetryPostObject == null)
            {
                Logger.Verbose("TelemetryPostObject from telemetry event is null, couldn't send a telemetry event");
                return;
            }

            // Not awaited, so this method returns before the post completes; send errors are only
            // logged inside PostTelemetry.
            PostTelemetry(telemetryPostObject);
        }

        public void RecordEvent(TelemetryEvent telemetryEvent)
        {
            SendTelemetryEvent(telemetryEvent);
        }

        #endregion

        #region TelemetryService

        /// <summary>
        /// Any exception, including the ArgumentException from GetSubscriptionDuration, is logged
        /// and turned into null, which SendTelemetryEvent treats as nothing to send.
        /// </summary>
        public override TelemetryPostObject CreateTelemetryPostObject(TelemetryEvent telemetryEvent)
        {
            try
            {
                var telemetryObject = base.CreateTelemetryPostObject(telemetryEvent);
                AddLicenseInfo(telemetryObject);
                return telemetryObject;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to create telemetry event");
            }

            return null;
        }

        public override AdditionalPropertiesBase GetAdditionalProperties()
        {
            return new AdditionalProperties
            {
                SystemLocale = CultureInfo.InstalledUICulture.Name,
                AppLocale = Localization.ApplicationLanguage.Name,
                UpdateInterval = GetUpdateInterval()
            };
        }

        private string GetUpdateInterval()
        {
            var generalSettings = _generalSettingsService.GeneralSettings;
            if (generalSettings == null)
            {
                Logger.Verbose("Got null general settings");
                return "AUTOMATIC";
            }

            // 0 is AUTOMATIC and any other value, -1 included, is MANUAL; missing settings also
            // count as AUTOMATIC above.
            return generalSettings.FiltersUpdatePeriod == 0
                ? "AUTOMATIC"
                : "MANUAL";
        }

        private string GetLicenseStatus(LicenseInfo licenseInfo)
        {
            string status;
            // Active gives ACTIVE and Blocked gives BANNED; any other status is reported as
            // EXPIRED.
            if(_licenseStatuses.TryGetValue(licenseInfo.Status, out status))
            {
                return status;
            }
            return "EXPIRED";
        }

        /// <summary>
        /// Dispatches subscription duration for sending in the telemetry event.
        /// LIFETIME, ANNUAL or MONTHLY
        /// </summary>
        /// <param name="info">License information from service</param>
        private string GetSubscriptionDuration(LicenseInfo info)
        {
            var daysLeft = info.DaysToExpire;

            // Picks the first definition whose threshold is not below daysLeft. For example, 20
            // days gives MONTHLY, 200 gives ANNUAL and 500 gives LIFETIME; zero or negative values
            // also give MONTHLY.
            var duration = _subscriptionDurations.FirstOrDefault(t => daysLeft <= t.Threshold);

            if (duration == null)
            {
                Logger.Error("Couldn't define subscription duration type from license info");
                throw new ArgumentException("Couldn't define subscription duration type from license info");
            }

            return duration.Duration;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Serializes the whole post object and sends it with the user agent string from
        /// UserAgentUtils, not the UserAgent property. Exceptions raised before or during the await
        /// are caught here.
        /// </summary>
        private async Task PostTelemetry(TelemetryPostObject telemetryPostObject)
        {
            try
            {
                var content = JsonConvert.SerializeObject(telemetryPostObject);
                await HttpUtils.SendPostMessageAsync(content, SolleNix.Utils.Http.UserAgentUtils.UserAgent, _url);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to send telemetry event");
            }
        }

        private UserAgent GetUserAgent()
        {
            string version = null;
            string platform = null;
            // GetOsIdentities fills both strings through ref. The OS Name comes from platform and
            // the Platform field from the architecture value, while Device stays null.
            SystemUtils.GetOsIdentities(ref version, ref platform);

            var architecture = WindowsTools.GetOsArchitecture();

            return new UserAgent
            {
                Device = null,
                Os = new OsConfig
                {
                   Name = platform,
                   Version = version,
                   Platform = architecture.ToString()
                },
            };
        }

        /// <summary>
        /// Disposes current instance
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }

        /// <summary>
        /// Handles the message received.
        /// </summary>
        /// <param name="message">Message from somewhere in the app</param>
        private void SendTelemetryEvent(ServiceTelemetryEventMessage message)
        {
            // Hub callback: a null message or null event is dropped, and exceptions from sending
            // are caught and logged here.
            if (message == null)
            {
                Logger.Verbose("ServiceTelemetryEventMessage is null");
                return;
            }

            if (message.TelemetryEvent == null)
            {
                Logger.Verbose("ServiceTelemetryEventMessage's TelemetryEvent is null");
                return;
            }

            try
            {
                SendTelemetryEvent(message.TelemetryEvent);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to process ServiceTelemetryEventMessage");
            }
        }

        private void AddLicenseInfo(TelemetryPostObject telemetryPostObject)
        {
            var licenseInfo = _licenseService.LicenseInfo;
            // The lifted comparisons make this false when licenseInfo is null. An Active license
            // with 0 or fewer days left triggers a license status check and a fresh read before
            // reporting.
            var isNeedRefresh = licenseInfo?.DaysToExpire <= 0 && licenseInfo?.Status == LicenseStatus.Active;
            if (isNeedRefresh)
            {
                _licenseService.CheckLicenseStatus();
                licenseInfo = _licenseService.LicenseInfo;
            }

            if (licenseInfo == null)
            {
                Logger.Verbose("Couldn't update telemetry object because licenseInfo is null");
                return;
            }

            telemetryPostObject.Properties.LicenseStatus = GetLicenseStatus(licenseInfo);

            // Only ACTIVE licenses get SubscriptionDuration; BANNED and EXPIRED leave it unset.
            if (telemetryPostObject.Properties.LicenseStatus != "ACTIVE")
            {
                Logger.Verbose("Not adding license duration for the license status different from ACTIVE");
                return;
            }

            telemetryPostObject.Properties.SubscriptionDuration = GetSubscriptionDuration(licenseInfo);
        }
        #endregion
    }
}

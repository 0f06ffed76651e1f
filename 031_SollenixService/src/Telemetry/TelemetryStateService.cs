/*
 * Holds the telemetry settings record, loading it lazily from the preferences service and writing
 * every change back, with _syncRoot guarding the cached copy. CreateTelemetrySettings makes the
 * record once. It takes an AppId from a flag file if that file has content, or else generates an
 * 8-letter random one, and stamps the first run time. SetTelemetryAppIdFlagFile writes that AppId
 * to a file when telemetry is enabled and deletes the file otherwise.
 */
using System.Security.Cryptography;
using System.Text;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Telemetry
{
    /// <summary>
    /// Telemetry state service implementation
    /// </summary>
    public class TelemetryStateService : ITelemetryStateService
    {
        #region Fields

        private readonly IPreferencesService _preferencesService;

        private TelemetrySettings _telemetrySettings;

        private readonly object _syncRoot = new object();

        #endregion Fields

        #region Constructor

        public TelemetryStateService(IPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;
        }

        #endregion Constructor

        #region Public properties

        public TelemetrySettings TelemetrySettings
        {
            get
            {
                TelemetrySettings result;
                lock (_syncRoot)
                {
                    // If the preferences service returns null, nothing is cached and the next read
                    // asks again.
                    result = _telemetrySettings ?? (_telemetrySettings = _preferencesService.GetTelemetrySettings());
                }
                return result;
            }

            private set
            {
                lock (_syncRoot)
                {
                    // The cache update and the save happen under the same lock the getter takes.
                    _telemetrySettings = value;

                    _preferencesService.SaveTelemetrySettings(value);
                }
            }
        }
        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Creates telemetry settings if it wasn't saved for some reason in the database.
        /// </summary>
        public void CreateTelemetrySettings()
        {
            // The getter may load from preferences here. Settings are created only when none are
            // stored, so an existing AppId and first run date are kept.
            if (TelemetrySettings != null)
            {
                Logger.Verbose("CreateTelemetrySettings() - telemetry settings already exist in the database");
                return;
            }

            var newAppId = GetAppId();
            var settings = new TelemetrySettings
            {
                AppId = newAppId,
                FirstRunDateUtc = DateTimeUtils.UtcNow
            };

            TelemetrySettings = settings;
        }

        /// <summary>
        /// Sets the telemetry AppId flag file if telemetry is enabled, <see cref="Commons.Settings.Locations.TelemetryAppIdFlagFile"/>.
        /// It is needed when external applications needed to know the current telemetry app Id.
        /// </summary>
        /// <param name="isTelemetryEnabled">Is telemetry enabled in the general settings</param>
        public void SetTelemetryAppIdFlagFile(bool isTelemetryEnabled)
        {
            lock (_syncRoot)
            {
                // The lock is reentrant for the same thread, so the TelemetrySettings getter
                // inside CreateTelemetryAppIdFlagFileNoLock can take it again without blocking.
                if (isTelemetryEnabled)
                {
                    Logger.Verbose("Creating telemetry AppId flag file");
                    CreateTelemetryAppIdFlagFileNoLock();
                }
                else
                {
                    FileUtils.DeleteQuietly(Commons.Settings.Locations.TelemetryAppIdFlagFile);
                }
            }
        }

        private void CreateTelemetryAppIdFlagFileNoLock()
        {
            var telemetrySettings = TelemetrySettings;
            if (telemetrySettings == null)
            {
                Logger.Warn("CreateTelemetryAppIdFlagFileNoLock() - cannot create telemetry AppId flag file, telemetry settings doesn't exist in the database.");
                return;
            }

            var appId = telemetrySettings.AppId;
            if (string.IsNullOrEmpty(appId))
            {
                Logger.Warn("CreateTelemetryAppIdFlagFileNoLock() - cannot create telemetry AppId flag file, AppId is null.");
                return;
            }

            // Reached only with settings and a non-empty AppId; the early returns leave any
            // existing file as it was.
            FileUtils.WriteQuietly(Commons.Settings.Locations.TelemetryAppIdFlagFile, appId);
        }

        private string GetAppId()
        {
            // A non-empty flag file's content becomes the AppId as read; an empty or unreadable
            // file falls back to a random id.
            var savedAppId = FileUtils.ReadQuietly(Commons.Settings.Locations.TelemetryEnabledFlagFile);
            if (!string.IsNullOrEmpty(savedAppId))
            {
                Logger.Verbose("GetAppId() returning saved AppId from file: {0}", savedAppId);
                return savedAppId;
            }

            savedAppId = GetRandomAppId();

            return savedAppId;
        }

        private static string GetRandomAppId()
        {
            Logger.Verbose("GetRandomAppId()");
            const string chars = "BCDFGHJKLMNPQRSTVWXYZ"; //Only upper latin consonants letters
            var letters = chars.ToCharArray();

            byte[] buffer = new byte[8];
            using (var provider = new RNGCryptoServiceProvider())
            {
                // GetNonZeroBytes fills the buffer from a cryptographic generator with values 1 to
                // 255, one byte per output letter.
                provider.GetNonZeroBytes(buffer);
            }

            var result = new StringBuilder(8);
            foreach (var value in buffer)
            {
                // Each byte picks one of the 21 consonants by remainder. For example, byte 200
                // gives 200 % 21 = 11, which is the letter P. The result always has 8 letters.
                result.Append(letters[value % letters.Length]);
            }

            return result.ToString();
        }

        #endregion Public methods
    }
}

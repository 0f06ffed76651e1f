/*
 * Sends installer usage events to a telemetry endpoint and records consent for later pickup. The
 * constructor fixes the mode: installing generates a fresh random eight-character AppId, and
 * uninstalling reads a stored one from a flag file. Every send first passes IsTelemetryEnabled,
 * which checks a Burn variable during install and the presence of an AppId during uninstall. It
 * then builds the post object through the base class, stamped with the bundle's PRETTYVERSION,
 * serializes it to JSON and posts it without waiting. CreateTelemetryEnabledFlagIfNeeded deletes
 * any earlier flag file and writes the AppId only when telemetry is enabled. Failures are logged
 * and swallowed rather than thrown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Sollenix.Burn.Misc;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Installer.Bootstrap;
using SolleNix.Utils.Telemetry;
using SolleNix.Utils.Http;
using Newtonsoft.Json;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Burn.Telemetry
{
    internal class InstallerTelemetryService : TelemetryBaseService, IInstallerTelemetryService
    {
        /// <summary>
        /// Null during uninstall when no stored AppId could be read; that null also disables
        /// sending in that mode.
        /// </summary>
        private readonly string m_AppId;
        private readonly bool m_IsInstalling;
        private UserAgent m_UserAgent;

        /// <summary>
        /// Captured once when the service is constructed, not read from any stored value.
        /// </summary>
        public override DateTime FirstRunDateUtc { get; } = DateTime.UtcNow;
                                             
        public InstallerTelemetryService(bool isInstalling)
        {
            m_IsInstalling = isInstalling;
            // Decides once per instance whether the id is freshly generated or read back from
            // disk.
            m_AppId = GenerateAppIdIfNeeded(isInstalling);
        }

        public override string AppType => "WINDOWS";

        public override string AppId => m_AppId;

        /// <summary>
        /// An environment variable, when set, overrides the production endpoint; it is read again
        /// on every access.
        /// </summary>
        public string TelemetryUrl => Environment.GetEnvironmentVariable("SOLLENIX_TELEMETRY_URL")
                                      ?? "https://telemetry.example/api/v1/event";

        /// <summary>
        /// Built on first use and cached for the service's lifetime.
        /// </summary>
        public override UserAgent UserAgent => m_UserAgent ??= CreateUserAgent();

        /// <summary>
        /// Both locales come from the OS installed UI culture, e.g. en-US.
        /// </summary>
        public override AdditionalPropertiesBase GetAdditionalProperties() =>
            new AdditionalPropertiesBase()
            {
                AppLocale = CultureInfo.InstalledUICulture.Name,
                SystemLocale = CultureInfo.InstalledUICulture.Name
            };


        public override TelemetryPostObject CreateTelemetryPostObject(TelemetryEvent telemetryEvent)
        {
            try
            {
                // The base object is stamped with the bundle's PRETTYVERSION Burn variable. Any
                // exception is logged and yields null, which SendTelemetryEvent treats as nothing
                // to send.
                var obj = base.CreateTelemetryPostObject(telemetryEvent);
                if (obj is not null)
                {
                    obj.Version = BootstrapperApplicationBase.Instance.BurnUtils.GetStringBurnVariable("PRETTYVERSION");
                }
                return obj;
            }
            catch (Exception ex)
            {
                Logger.Info("Can't create telemetry object: {0}", ex);
                return null;
            }
        }
        
        public void SendTelemetryEvent(TelemetryEvent telemetryEvent)
        {
            // The guards run in order: consent, a non-null event, an AppId, then a buildable post
            // object. Any failure ends quietly with a log line.
            if (!IsTelemetryEnabled())
            {
                Logger.Info("Usage data collection disabled, skipping");
                return;
            }

            if (telemetryEvent is null)
            {
                Logger.Info("Event is not specified, do nothing");
                return;
            }

            if (string.IsNullOrEmpty(AppId))
            {
                Logger.Info("AppId is not specified, skipping");
                return;
            }

            var telemetryPostObject = CreateTelemetryPostObject(telemetryEvent);
            if (telemetryPostObject is null)
            {
                Logger.Verbose("Event post object is not specified, do nothing");
                return;
            }

            // The returned task is not awaited, so this method returns before the HTTP post
            // finishes, and errors only reach the log.
            SendTelemetryDataQuietly(telemetryPostObject);
        }
        
        /// <summary>
        /// Creates and sends page view event
        /// </summary>
        public void SendTelemetryPageViewEvent(string pageName, string refPageName = "")
        {
            // A null refPageName becomes an empty string, so the event never carries a null
            // reference name.
            var telemetryEvent = new TelemetryEvent
            {
                PageView = new PageView()
                {
                    Name = pageName,
                    RefName = refPageName ?? string.Empty
                }
            };

            SendTelemetryEvent(telemetryEvent);
        }
        
        /// <summary>
        /// Creates a flag file for telemetry that main agent could pick up later
        /// </summary>
        public void CreateTelemetryEnabledFlagIfNeeded()
        {
            try
            {
                // Deleting first means a flag left by an earlier run does not survive when consent
                // is now off.
                CleanupTelemetryFlag();

                if (!IsTelemetryEnabled())
                {
                    Logger.Info("Usage data collection disabled - no flag file created");
                    return;
                }   

                // This is the flag for main agent to pull the appId from
                // Write our generated appId to the flag file
                FileUtils.WriteQuietly(Locations.TelemetryEnabledFlagFile, m_AppId);
            }
            catch (Exception ex)
            {
                Logger.Info("Error setting data collection configuration from installer: {0}", ex);
            }
        }

        /// <summary>
        /// Deletes the flag file only if it exists; its absence is just logged.
        /// </summary>
        private void CleanupTelemetryFlag()
        {
            if (!File.Exists(Locations.TelemetryEnabledFlagFile))
            {
                Logger.Info("No existing data collection flag file found, skipping cleanup");
                return;
            }

            FileUtils.DeleteQuietly(Locations.TelemetryEnabledFlagFile);
            Logger.Info("Cleaned up existing data collection flag file");
        }

        private bool IsTelemetryEnabled()
        {
            if (m_IsInstalling)
            {
                Logger.Info("Checking if telemetry is enabled during installation");
                // Only the exact, case-sensitive string YES enables telemetry; a value such as yes
                // counts as disabled.
                var isEnabled = BootstrapperApplicationBase.Instance.BurnUtils.GetStringBurnVariable("TELEMETRYENABLED") == "YES";
                Logger.Info("Telemetry enabled during installation: {0}", isEnabled);
                return isEnabled;
            }
            else
            {
                // On uninstall, always track if we have an appId - user had consented previously
                var hasAppId = !string.IsNullOrEmpty(m_AppId);
                Logger.Info("Telemetry enabled for uninstall: {0}", hasAppId);
                return hasAppId;
            }
        }
        
        private static string TryReadStoredAppId()
        {
            try
            {
                if (!File.Exists(Locations.TelemetryAppIdFlagFile))
                {
                    Logger.Info("AppId flag file does not exist");
                    return null;
                }

                // Surrounding whitespace and newlines are trimmed, so a file holding only
                // whitespace is treated as empty.
                var storedAppId = FileUtils.ReadQuietly(Locations.TelemetryAppIdFlagFile).Trim();
                
                if (!string.IsNullOrEmpty(storedAppId))
                {
                    Logger.Info("Read stored AppId from flag file: {0}", storedAppId);
                    return storedAppId;
                }
                
                Logger.Info("AppId flag file is empty");
                return null;
            }
            catch (Exception ex)
            {
                Logger.Info("Error reading stored AppId from flag file: {0}", ex);
                return null;
            }
        }

        private string GenerateAppIdIfNeeded(bool isInstalling)
        {
            if (isInstalling)
            {
                Logger.Info("Generating new AppId for installation");
                return GenerateAppId();
            }
            
            Logger.Info("Reading stored AppId for uninstallation");
            return TryReadStoredAppId();
        }

        /// <summary>
        /// Draws TELEMETRY_KEY_SIZE random nonzero bytes and maps each one to a character by its
        /// value modulo the alphabet length. With the fifteen-character alphabet, a byte of 17
        /// gives index 2, the character c.
        /// </summary>
        private static string GenerateAppId()
        {
            var chars = InstallerTelemetryConstants.TELEMETRY_KEY_CHARS.ToCharArray();
            var data = new byte[InstallerTelemetryConstants.TELEMETRY_KEY_SIZE];
            using (var crypto = new RNGCryptoServiceProvider())
            {
                crypto.GetNonZeroBytes(data);
            }
            
            var result = new StringBuilder(InstallerTelemetryConstants.TELEMETRY_KEY_SIZE);
            foreach (var b in data)
            {
                result.Append(chars[b % (chars.Length)]);
            }
            
            return result.ToString();
        }

        private static UserAgent CreateUserAgent()
        {
            var osVersion = WindowsTools.GetWindowsVersionWithOsName();
            // For example, Microsoft Windows 10 Pro becomes Windows 10 Pro as Version and Windows
            // as Name; Platform is the name of the architecture enum value.
            osVersion = osVersion.Replace("Microsoft ", "");
            
            var name = osVersion.Split(' ')[0];
            var platform = WindowsTools.GetOsArchitecture().ToString();

            return new UserAgent
            {
                Device = null,
                Os = new OsConfig
                {
                    Name = name,
                    Version = osVersion,
                    Platform = platform
                }
            };
        }

        /// <summary>
        /// Serializes with Json.NET and posts as application/json to the URL resolved at send time;
        /// exceptions are logged here instead of propagating.
        /// </summary>
        private async Task SendTelemetryDataQuietly(TelemetryPostObject telemetryPostObject)
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(telemetryPostObject);
                var url = TelemetryUrl;
                Logger.Info("Telemetry url is: {0}", url);
                await HttpUtils.SendPostMessageAsync(jsonString, "application/json", url);
            }
            catch (Exception ex)
            {
                Logger.Info("Unable to send telemetry request: {0}", ex);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Common;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// Ensures custom URI scheme registrations required by the desktop UI (e.g. sollenix-launcher://commandLine)
    /// are created on the service host.
    /// </summary>
    public class UriSchemeRegistrationService : IUriSchemeRegistrationService
    {
        /// <summary>
        /// The four delegates are the only external effects of this class, so tests can replace
        /// path lookup, file checks, registration and scheduling.
        /// </summary>
        private readonly Func<string> getLauncherPath;
        private readonly Func<string, bool> fileExists;
        private readonly Action<string, Dictionary<string, string>> ensureUriSchemesRegistered;
        private readonly Action<Action> submitTask;

        /// <summary>
        /// Constructor with default dependencies (production)
        /// </summary>
        public UriSchemeRegistrationService() : this(
            getLauncherPath: () => Sollenix.Commons.Settings.Locations.SollenixLauncherExecutablePath,
            fileExists: File.Exists,
            ensureUriSchemesRegistered: UriSchemeRegistrationHelper.EnsureUriSchemesRegistered,
            submitTask: FastThreadPool.SubmitTask)
        {
        }

        /// <summary>
        /// Constructor with injectable dependencies (exposed at internal scope for unit testing).
        /// </summary>
        internal UriSchemeRegistrationService(
            Func<string> getLauncherPath,
            Func<string, bool> fileExists,
            Action<string, Dictionary<string, string>> ensureUriSchemesRegistered,
            Action<Action> submitTask)
        {
            this.getLauncherPath = getLauncherPath;
            this.fileExists = fileExists;
            this.ensureUriSchemesRegistered = ensureUriSchemesRegistered;
            this.submitTask = submitTask;
        }

        /// <summary>
        /// Kinds of schemes that embedded UI requires with this service provider
        /// </summary>
        private static readonly Dictionary<string, string> requiredSchemes = new Dictionary<string, string>
        {
            { Global.Constants.ProtocolSchemes.LAUNCHER, Global.Constants.ProtocolSchemes.LAUNCHER_OPEN_COMMAND },
            { Global.Constants.ProtocolSchemes.Mobile.OAUTH, Global.Constants.ProtocolSchemes.Mobile.OAUTH_OPEN_COMMAND },
        };

        /// <inheritdoc/>
        public void EnsureUriSchemesRegistered()
        {
            // Запускаем в фоне.
            submitTask(RegisterForUiApp);
        }

        /// <summary>
        /// Runs on a pool thread, so every failure is caught and logged here; nothing reaches the
        /// caller of EnsureUriSchemesRegistered.
        /// </summary>
        private void RegisterForUiApp()
        {
            try
            {
                var launcherPath = getLauncherPath();
                // A missing or empty launcher path means registration is skipped with a warning
                // rather than pointing the schemes at a file that is not there.
                if (string.IsNullOrEmpty(launcherPath) || !fileExists(launcherPath))
                {
                    Logger.Warn($"Cannot register URI schemes for UI app: launcher executable is not available");
                    return;
                }

                // Both schemes in requiredSchemes are passed together to the same launcher path.
                ensureUriSchemesRegistered(launcherPath, requiredSchemes);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to ensure URI scheme registrations for UI app");
            }
        }
    }
}

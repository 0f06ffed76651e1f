/*
 * Sets up file logging and registers the services that depend on Locations.
 */
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Logging.TraceListeners;
using Sollenix.Commons.Settings;
using Sollenix.UI.Service;
using Sollenix.UI.Services;

namespace Sollenix
{
    public partial class App
    {
        private const string LOG_FILE_BASE_NAME = "sollenix_{0}";
        private const int MAX_LOG_FILES_COUNT = 3;

        static partial void InitializeLogging()
        {
            // Main calls this first, so even the startup log line reaches the file in the agent
            // log directory.
            Logger.SetCustomListener(new SimpleFileTraceListener(LOG_FILE_BASE_NAME, Locations.AgentLogDirectory, MAX_LOG_FILES_COUNT));
            Logger.Level = LogLevel.Info;
        }

        partial void RegisterLocationServices()
        {
            // Runs at the end of RegisterUiServices, after the other UI services are registered.
            IoC.Register<IApplicationStateService, ApplicationStateService>();
        }
    }
}

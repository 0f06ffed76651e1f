namespace Sollenix.UI.Service
{
    /// <summary>
    /// Controls shutting down and restarting the UI application.
    /// </summary>
    public interface IClientAppStateControlService
    {
        /// <summary>
        /// Closes the app.
        /// </summary>
        /// <param name="isWantStopFiltering">Stops filtering and closes the service too if it launched by UI. Doesn't work when launched the other way around</param>
        /// <param name="leaveServiceRunning">Leaves service running.</param>
        void CloseApp(bool isWantStopFiltering = true, bool leaveServiceRunning = true);

        /// <summary>
        /// Restarts the app
        /// </summary>
        void RestartApp();
    }
}

/*
 * Forwards close and restart requests from the service interface to the App.
 */
using Sollenix.UI.Service;

namespace Sollenix.UI.Services
{
    /// <inheritdoc cref="IClientAppStateControlService"/>
    public class ClientAppStateControlService : IClientAppStateControlService
    {
        private readonly App m_App;

        public ClientAppStateControlService(App app)
        {
            m_App = app;
        }

        /// <inheritdoc />
        public void CloseApp(bool isWantStopFiltering = true, bool leaveServiceRunning = true)
        {
            // Close goes through a static App member, while restart uses the injected instance.
            App.CloseApp(isWantStopFiltering, leaveServiceRunning);
        }

        /// <inheritdoc />
        public void RestartApp()
        {
            m_App.RestartApp();
        }
    }
}

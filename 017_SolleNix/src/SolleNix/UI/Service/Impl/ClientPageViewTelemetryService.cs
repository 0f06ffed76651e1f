/*
 * Builds page-view and custom-action telemetry events for the WPF windows and hands them to the
 * client telemetry service. That service creates the page-view event and does the sending, and a
 * null reference or action name becomes an empty string.
 */
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// The WPF windows' page views and actions, sent through the client telemetry service
    /// </summary>
    public sealed class ClientPageViewTelemetryService : IClientPageViewTelemetryService
    {
        private readonly IClientTelemetryService m_ClientTelemetryService;

        public ClientPageViewTelemetryService(IClientTelemetryService clientTelemetryService)
        {
            m_ClientTelemetryService = clientTelemetryService;
        }

        public void SendTelemetryPageViewEvent(string name, string refName = null)
        {
            var telemetryEvent = m_ClientTelemetryService.GetPageViewTelemetryEvent(name);
            // Set after creation because GetPageViewTelemetryEvent takes only the page name.
            telemetryEvent.PageView.RefName = refName ?? string.Empty;
            m_ClientTelemetryService.SendTelemetryEvent(telemetryEvent);
        }

        public void SendTelemetryActionEvent(string name, string refName = null, string action = null)
        {
            // Custom actions are built here directly and carry no PageView.
            m_ClientTelemetryService.SendTelemetryEvent(new TelemetryEvent
            {
                CustomEvent = new CustomTelemetryEvent { Name = name, RefName = refName ?? string.Empty, ActionName = action ?? string.Empty }
            });
        }

        public void SendTelemetryActionEvent(string name, bool action)
        {
            // The flag goes out as its text, "True" or "False", with an empty reference name.
            SendTelemetryActionEvent(name, null, action.ToString());
        }
    }
}

using Sollenix.Ipc.Client;
using SolleNix.Sciter.Types;
using ServiceTelemetry = SolleNix.Utils.Telemetry;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// Hands the UI's telemetry events to the service, which posts them (when telemetry is on in its settings)
    /// </summary>
    public sealed class ClientTelemetryService : IClientTelemetryService
    {
        private readonly IUiApplicationApiClient m_ApiClient;

        public ClientTelemetryService(IUiApplicationApiClient apiClient)
        {
            m_ApiClient = apiClient;
        }

        public int ThemeId { get; set; }

        /// <summary>
        /// Sends the event's page view, what the service's telemetry event carries; an event without one
        /// (a custom action) has nothing the service takes
        /// </summary>
        public void SendTelemetryEvent(TelemetryEvent telemetryEvent)
        {
            if (telemetryEvent?.PageView == null)
            {
                return;
            }

            m_ApiClient.SendTelemetryEvent(new ServiceTelemetry.TelemetryEvent
            {
                PageView = new ServiceTelemetry.PageView
                {
                    Name = telemetryEvent.PageView.Name,
                    RefName = telemetryEvent.PageView.RefName
                }
            });
        }

        public TelemetryEvent GetPageViewTelemetryEvent(string pageViewName)
        {
            return new TelemetryEvent { PageView = new PageView { Name = pageViewName } };
        }
    }
}

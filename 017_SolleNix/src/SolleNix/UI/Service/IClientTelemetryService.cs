using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Service for telemetry
    /// </summary>
    public interface IClientTelemetryService
    {
        /// <summary>
        /// Theme id attached to the telemetry events that are sent.
        /// </summary>
        int ThemeId { get; set; }

        /// <summary>
        /// Sends telemetry event for elements' visible and invisible status changes 
        /// </summary>
        void SendTelemetryEvent(TelemetryEvent telemetryEvent);

        /// <summary>
        /// Builds the event without sending it; pass it to SendTelemetryEvent.
        /// </summary>
        TelemetryEvent GetPageViewTelemetryEvent(string pageViewName);
    }
}

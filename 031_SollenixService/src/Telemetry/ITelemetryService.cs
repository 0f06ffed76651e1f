using SolleNix.Utils.Telemetry;
using System;

namespace Sollenix.Service.Telemetry
{
    /// <summary>
    /// Telemetry service for collect and send telemetry events
    /// </summary>
    public interface ITelemetryService : IDisposable
    {
        /// <summary>
        /// Immediately send <see cref="TelemetryEvent"/> to the sollenix telemetry server
        /// </summary>
        /// <param name="telemetryEvent">telemetry event</param>
        void SendTelemetryEvent(TelemetryEvent telemetryEvent);

        /// <summary>
        /// Record telemetry event for further sending to the AG telemetry server
        /// </summary>
        /// <param name="telemetryEvent">telemetry event</param>
        void RecordEvent(TelemetryEvent telemetryEvent);
    }
}

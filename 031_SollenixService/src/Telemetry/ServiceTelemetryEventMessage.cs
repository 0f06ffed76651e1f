using SolleNix.Utils.Telemetry;
using TinyMessenger;

namespace Sollenix.Service.Telemetry
{
    /// <summary>
    /// Hub message that hands a telemetry event to <see cref="TelemetryService"/>, which subscribes to it and sends
    /// the event (written for the build: TelemetryService subscribes to it, no file declared it).
    /// </summary>
    public class ServiceTelemetryEventMessage : TinyMessageBase
    {
        public ServiceTelemetryEventMessage(object sender, TelemetryEvent telemetryEvent) : base(sender)
        {
            TelemetryEvent = telemetryEvent;
        }

        public TelemetryEvent TelemetryEvent { get; private set; }
    }
}

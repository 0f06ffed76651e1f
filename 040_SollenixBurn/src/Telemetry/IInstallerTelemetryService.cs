/*
 * Installer telemetry contract: sending events and page views, and writing the consent flag file.
 */
using SolleNix.Utils.Telemetry;

namespace Sollenix.Burn.Telemetry;

internal interface IInstallerTelemetryService
{
    void SendTelemetryEvent(TelemetryEvent telemetryEvent);
    void SendTelemetryPageViewEvent(string pageName, string refPageName = "");
    void CreateTelemetryEnabledFlagIfNeeded();
}

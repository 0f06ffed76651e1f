using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Telemetry
{
    /// <summary>
    /// Telemetry state service for persist telemetry state
    /// </summary>
    public interface ITelemetryStateService
    {
        /// <summary>
        /// Telemetry settings
        /// </summary>
        TelemetrySettings TelemetrySettings { get; }

        /// <summary>
        /// Create <see cref="TelemetrySettings"/> from the <see cref="AnalyticsFlagFile"/>
        /// </summary>
        void CreateTelemetrySettings();

        /// <summary>
        /// Set new value to the <see cref="TelemetrySettings.IsTelemetryEnabled"/>
        /// </summary>
        /// <param name="isTelemetryEnabled"></param>
        void SetTelemetryAppIdFlagFile(bool isTelemetryEnabled);
    }
}

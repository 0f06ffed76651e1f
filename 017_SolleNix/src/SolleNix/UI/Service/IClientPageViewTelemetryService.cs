namespace Sollenix.UI.Service
{
    /// <summary>
    /// Service for page view telemetry
    /// </summary>
    public interface IClientPageViewTelemetryService
    {
        /// <summary>
        /// Sends telemetry event for pages view 
        /// </summary>
        /// <param name="name">Name of a telemetry event</param>
        /// <param name="refName">Reference name</param>
        void SendTelemetryPageViewEvent(string name, string refName = null);

        /// <summary>
        /// Sends action telemetry event for any action from the list
        /// </summary>
        /// <param name="name">Name of a telemetry event</param>
        /// <param name="refName">Reference name</param>
        /// <param name="action">The action's name</param>
        void SendTelemetryActionEvent(string name, string refName = null, string action = null);

        /// <summary>
        /// Sends action telemetry event for any action from the list
        /// </summary>
        /// <param name="name">Name of a telemetry event</param>
        /// <param name="action">The action's status</param>
        void SendTelemetryActionEvent(string name, bool action);
    }
}

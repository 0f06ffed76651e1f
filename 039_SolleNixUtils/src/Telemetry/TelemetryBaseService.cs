namespace SolleNix.Utils.Telemetry
{
    using System;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// Builds telemetry post objects from events; the service and the installer subclass it with
    /// their id, type, first-run date, user agent and properties, and post the result.
    /// </summary>
    public abstract class TelemetryBaseService
    {
        public abstract string AppType { get; }

        public abstract string AppId { get; }

        public abstract DateTime FirstRunDateUtc { get; }

        public abstract UserAgent UserAgent { get; }

        public virtual AdditionalPropertiesBase GetAdditionalProperties()
        {
            return new AdditionalPropertiesBase();
        }

        /// <summary>
        /// The post object for the event, with the version of the program that runs; null for no event.
        /// </summary>
        public virtual TelemetryPostObject CreateTelemetryPostObject(TelemetryEvent telemetryEvent)
        {
            if (telemetryEvent == null)
            {
                return null;
            }

            return new TelemetryPostObject
            {
                AppId = AppId,
                AppType = AppType,
                Version = GetProgramVersion(),
                FirstRunDateUtc = FirstRunDateUtc,
                UserAgent = UserAgent,
                PageView = telemetryEvent.PageView,
                Properties = GetAdditionalProperties()
            };
        }

        private static string GetProgramVersion()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion;
        }
    }
}

using System.Diagnostics;

namespace Sollenix.Global.Settings
{
    public static class DefaultSettings
    {
        /// <summary>
        /// Log level of the programs until settings say otherwise.
        /// </summary>
        public static TraceLevel LogLevel => TraceLevel.Info;
    }
}

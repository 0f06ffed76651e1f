namespace Sollenix.Commons
{
    using System.Collections.Generic;
    using System.Linq;

    using Sollenix.Commons.Resources;

    /// <summary>
    /// A util flags class that allows to easily use certain special flags in the startup logic.
    /// </summary>
    public static class StartupFlags
    {
        private const string CONSOLE_PARAMETER = "/console";

        public const string ARG_NO_SPLASH = "/nosplash";

        public const string ARG_OPEN_SETTINGS = "/settings";

        private const string TRACE_PARAMETER = "/trace";

        /// <summary>
        /// Starts out empty, so every flag reads as not set, and ShowWindow reads as true, until
        /// Initialize runs.
        /// </summary>
        private static List<string> arguments = new List<string>();

        public static void Initialize(string[] args)
        {
            // A null argument array keeps the previous list rather than clearing it.
            if (args is null)
            {
                return;
            }

            // Copies the args so that later changes to the caller's array don't affect the flags.
            // Matching is exact and case-sensitive, so "/Console" does not count.
            arguments = new List<string>(args);
        }

        /// <summary>
        /// Gets a value indicating, whether the console mode flag is enabled.
        /// </summary>
        public static bool ConsoleMode => arguments.Contains(CONSOLE_PARAMETER);

        /// <summary>
        /// Gets a value indicating, whether the window show flag is enabled.
        /// </summary>
        public static bool ShowWindow => !arguments.Contains(ARG_NO_SPLASH);

        /// <summary>
        /// Gets a value indicating, whether the open settings flag is enabled.
        /// </summary>
        public static bool OpenSettings => arguments.Contains(ARG_OPEN_SETTINGS);

        /// <summary>
        /// Returns, if the client should turn on the trace logs via config property or command-line option.
        /// </summary>
        public static bool EnableTraceLogs
        {
            get
            {
                const bool defaultValue = false;
                // Trace logging is on if either the dev config key or the /trace switch enables
                // it. Neither source can turn off the other.
                var cfgValue = DeveloperConfigUtils.GetConfigPropertyValue(Strings.DevEnableTraceConfigKey, defaultValue);
                return cfgValue || arguments.Contains(TRACE_PARAMETER);
            }
        }
    }
}

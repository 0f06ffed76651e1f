namespace SolleNix.Utils.Windows.Helpers
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using Microsoft.Win32;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// The Windows version, read from the registry (Windows 10 and later report their real major
    /// version there, unlike Environment.OSVersion).
    /// </summary>
    public static class PlatformUtils
    {
        public static Tuple<int, int> GetOSVersion()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    if (key?.GetValue("CurrentMajorVersionNumber") is int major)
                    {
                        return Tuple.Create(major, (key.GetValue("CurrentMinorVersionNumber") as int?) ?? 0);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Verbose("Cannot read the Windows version: {0}", e.Message);
            }

            return Tuple.Create(Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor);
        }
    }

    public static class StringUtils
    {
        /// <summary>
        /// Whether the text contains any of the values (compared as text, ignoring case).
        /// </summary>
        public static bool ExceptContain(string text, object[] values)
        {
            return text != null && values.Any(v => v != null && text.IndexOf(v.ToString(), StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }

    public static class ServerContext
    {
        public static void LogError(string message)
        {
            Logger.Error(message);
        }
    }

    public static class SessionUtils
    {
        /// <summary>
        /// Starts the program in the user's session: from the service (session 0) as the
        /// logged-on user, otherwise directly, elevated when asked.
        /// </summary>
        public static void RunOnActiveSession(string fileName, string arguments, bool elevate)
        {
            if (Process.GetCurrentProcess().SessionId == 0 && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                ProcessAsCurrentUser.CreateProcessAsCurrentUser(fileName, arguments);
                return;
            }

            using (Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = true, Verb = elevate ? "runas" : string.Empty }))
            {
            }
        }
    }
}

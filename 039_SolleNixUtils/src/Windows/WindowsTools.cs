using System;
using SolleNix.Utils.Windows.Helpers;

namespace SolleNix.Utils.Windows
{
    /// <summary>
    /// Command runner and Windows version checks that the tools programs (003, 022) call.
    /// </summary>
    public static class WindowsTools
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetShellWindow();

        [System.Runtime.InteropServices.DllImport("ntdll.dll")]
        private static extern int NtSetTimerResolution(uint desiredResolution, bool setResolution, out uint currentResolution);

        /// <summary>
        /// Whether the desktop shell runs (it has a shell window); without it no notification can
        /// be shown.
        /// </summary>
        public static bool IsWindowsShellLoaded()
        {
            try
            {
                return GetShellWindow() != IntPtr.Zero;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the window in the middle of the screen.
        /// </summary>
        public static void CenterWindow(System.Windows.Window window)
        {
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Requests the system timer resolution, in 100-nanosecond units (156250 is the default
        /// 15.625 ms); returns the resolution now in force, 0 when it can't be set.
        /// </summary>
        public static uint SetSystemTimerResolution(uint resolution)
        {
            try
            {
                NtSetTimerResolution(resolution, true, out var currentResolution);
                return currentResolution;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The real Windows version (read from the registry); 0.0 on other systems.
        /// </summary>
        public static Version OsVersion
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    return new Version(0, 0);
                }

                var version = PlatformUtils.GetOSVersion();
                return new Version(version.Item1, version.Item2);
            }
        }

        public static bool IsWindows8 => OsVersion.Major == 6 && (OsVersion.Minor == 2 || OsVersion.Minor == 3);

        public static bool IsWindows10 => OsVersion.Major >= 10;

        /// <summary>
        /// Runs a program with a hidden window; when waitForExit is set, returns its output (see
        /// Sollenix.Shared.WindowsTools.ExecuteCommand), otherwise an empty string.
        /// </summary>
        public static string ExecuteCommand(string fileName, string arguments = null, bool waitForExit = false, int timeoutMs = 0)
        {
            return Sollenix.Shared.WindowsTools.ExecuteCommand(fileName, arguments, waitForExit, timeoutMs, true);
        }

        /// <summary>
        /// Runs a command line through cmd.exe (/c).
        /// </summary>
        public static string ExecuteCommandWithinCmd(string command, bool waitForExit, int timeoutMs = 0)
        {
            return ExecuteCommand("cmd.exe", "/c " + command, waitForExit, timeoutMs);
        }

        /// <summary>
        /// The OS architecture under the core API's names; x64 and others are UnknownLocal.
        /// </summary>
        public static Models.ArchitectureLocal GetOsArchitecture()
        {
            switch (SolleNix.Utils.Base.Utils.WindowsTools.GetOsArchitecture())
            {
                case SolleNix.Utils.Base.DriverInstaller.ArchitectureLocal.X86: return Models.ArchitectureLocal.X86_local;
                case SolleNix.Utils.Base.DriverInstaller.ArchitectureLocal.Arm: return Models.ArchitectureLocal.Arm_local;
                case SolleNix.Utils.Base.DriverInstaller.ArchitectureLocal.Arm64: return Models.ArchitectureLocal.Arm_64_local;
                default: return Models.ArchitectureLocal.UnknownLocal;
            }
        }
    }
}

namespace SolleNix.Utils.Base.Utils
{
    using System;
    using System.Diagnostics;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using SolleNix.Utils.Base.DriverInstaller;

    /// <summary>
    /// Facts about the running Windows system, as 015's WorkaroundUtils reads them.
    /// </summary>
    public static class WindowsTools
    {
        private const int TOKEN_QUERY = 0x0008;
        private const int TOKEN_ELEVATION_CLASS = 20;

        /// <summary>
        /// The CLR version this process runs on.
        /// </summary>
        public static string DotNetVersion => Environment.Version.ToString();

        /// <summary>
        /// True when the operating system is 32-bit.
        /// </summary>
        public static bool IsX86System => !Environment.Is64BitOperatingSystem;

        /// <summary>
        /// True when the process token is elevated (UAC); off Windows, when the user is the administrator role.
        /// </summary>
        public static bool IsElevated
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                }

                IntPtr token = IntPtr.Zero;
                IntPtr buffer = IntPtr.Zero;
                try
                {
                    if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TOKEN_QUERY, out token))
                    {
                        return false;
                    }

                    int size = Marshal.SizeOf(typeof(TOKEN_ELEVATION));
                    buffer = Marshal.AllocHGlobal(size);
                    if (!GetTokenInformation(token, TOKEN_ELEVATION_CLASS, buffer, size, out _))
                    {
                        return false;
                    }

                    var elevation = (TOKEN_ELEVATION)Marshal.PtrToStructure(buffer, typeof(TOKEN_ELEVATION));
                    return elevation.TokenIsElevated != 0;
                }
                finally
                {
                    if (buffer != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(buffer);
                    }

                    if (token != IntPtr.Zero)
                    {
                        CloseHandle(token);
                    }
                }
            }
        }

        /// <summary>
        /// True when Windows draws applications in the light theme (the user's personalization
        /// setting; light when it is not set, as before Windows 10 1809).
        /// </summary>
        public static bool IsLightTheme
        {
            get
            {
                try
                {
                    object value = Microsoft.Win32.Registry.GetValue(SolleNix.Utils.Common.RegistryConstants.PERSONALIZE_WINDOWS_THEMES_KEY, "AppsUseLightTheme", null);
                    return !(value is int useLight) || useLight != 0;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// The system's name and version, e.g. "Microsoft Windows 10 Pro 10.0.19045"; off Windows,
        /// or when WMI can't be read, the runtime's OS version text.
        /// </summary>
        public static string GetWindowsVersionWithOsName()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                try
                {
                    using (var searcher = new ManagementObjectSearcher("SELECT Caption, Version FROM Win32_OperatingSystem"))
                    {
                        foreach (ManagementObject os in searcher.Get())
                        {
                            return string.Format("{0} {1}", os["Caption"], os["Version"]);
                        }
                    }
                }
                catch (Exception)
                {
                    // falls back to the runtime's text
                }
            }

            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// The architecture of the operating system (not of this process).
        /// </summary>
        public static ArchitectureLocal GetOsArchitecture()
        {
            switch (RuntimeInformation.OSArchitecture)
            {
                case Architecture.X86: return ArchitectureLocal.X86;
                case Architecture.X64: return ArchitectureLocal.X64;
                case Architecture.Arm: return ArchitectureLocal.Arm;
                case Architecture.Arm64: return ArchitectureLocal.Arm64;
                default: return ArchitectureLocal.Unknown;
            }
        }

        /// <summary>
        /// The account (DOMAIN\user) that owns the process, or null when it can't be read.
        /// </summary>
        public static string GetUserNameByPid(int processId)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process WHERE ProcessId = " + processId))
                {
                    foreach (ManagementObject process in searcher.Get())
                    {
                        var owner = new object[2];
                        if (Convert.ToInt32(process.InvokeMethod("GetOwner", owner)) == 0)
                        {
                            return owner[1] + "\\" + owner[0];
                        }
                    }
                }
            }
            catch (Exception)
            {
                // WMI is unavailable or the process has ended.
            }

            return null;
        }

        /// <summary>
        /// Runs a program and returns its output, as SolleNix.Utils.Windows.WindowsTools does.
        /// </summary>
        public static string ExecuteCommand(string fileName, string arguments) => SolleNix.Utils.Windows.WindowsTools.ExecuteCommand(fileName, arguments);

        /// <summary>
        /// The Run key that starts programs at logon. It is opened in the 32-bit view, so on x64 the
        /// value stands under WOW6432Node (see the service's UpgradeMoveStartupKeyToCorrectHive).
        /// </summary>
        private const string STARTUP_RUN_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Registers the program to start at logon: the quoted executable path with the arguments
        /// appended as given (callers put their own leading space).
        /// </summary>
        public static void AddToStartup(string name, string arguments, string executablePath)
        {
            using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32))
            using (var runKey = baseKey.CreateSubKey(STARTUP_RUN_KEY))
            {
                runKey?.SetValue(name, $"\"{executablePath}\"{arguments}");
            }
        }

        /// <summary>
        /// Removes the entry AddToStartup wrote under the same name, if there is one.
        /// </summary>
        public static void RemoveFromStartup(string name)
        {
            using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32))
            using (var runKey = baseKey.OpenSubKey(STARTUP_RUN_KEY, true))
            {
                runKey?.DeleteValue(name, false);
            }
        }

        /// <summary>
        /// Restarts the computer at once, as the installer's (040) WindowsTools does.
        /// </summary>
        public static void Reboot()
        {
            SolleNix.Utils.Base.Logging.Logger.Info("Reboot the computer.");
            Process.Start(new ProcessStartInfo("shutdown", "/r /t 0") { UseShellExecute = false, CreateNoWindow = true });
        }

        /// <summary>
        /// An HRESULT such as 0x80070643 keeps its low word, the Win32 error code (1603).
        /// </summary>
        public static int ConvertErrorCodeToShort(int errorCode) => errorCode & 0xFFFF;

        public static string GetSystemMessage(int errorCode) => new System.ComponentModel.Win32Exception(ConvertErrorCodeToShort(errorCode)).Message;

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, int desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(IntPtr tokenHandle, int tokenInformationClass, IntPtr tokenInformation, int tokenInformationLength, out int returnLength);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}

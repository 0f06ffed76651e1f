/*
 * Operating-system actions for the installer: restart, opening a link and autostart. The
 * architecture and error-code helpers forward to the base utilities library.
 */
namespace Sollenix.Burn.Commons
{
    using System.Diagnostics;
    using Sollenix.Burn.Actions;

    /// <summary>
    /// Operating-system calls the installer makes: reboot, opening a link, autostart and error texts.
    /// </summary>
    public static class WindowsTools
    {
        public static void Reboot()
        {
            // The message is logged before shutdown starts, so it is in the log before the system
            // goes down.
            SollenixBootstrap.Instance.Logger.Message("Reboot the computer.");
            // "/r /t 0" restarts with no delay.
            Process.Start(new ProcessStartInfo("shutdown", "/r /t 0") { UseShellExecute = false, CreateNoWindow = true });
        }

        public static SolleNix.Utils.Base.DriverInstaller.ArchitectureLocal GetOsArchitecture() => SolleNix.Utils.Base.Utils.WindowsTools.GetOsArchitecture();

        public static int ConvertErrorCodeToShort(int errorCode) => SolleNix.Utils.Base.Utils.WindowsTools.ConvertErrorCodeToShort(errorCode);

        public static string GetSystemMessage(int errorCode) => SolleNix.Utils.Base.Utils.WindowsTools.GetSystemMessage(errorCode);

        public static void OpenBrowser(string url)
        {
            // A URL is not an executable, so only the shell can hand it to its registered handler.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        public static void AddToAutostart()
        {
            CustomActions.AddToAutostart();
        }
    }
}

namespace Sollenix.Burn.Commons
{
    using System.ComponentModel;
    using System.Diagnostics;
    using Sollenix.Burn.Actions;

    /// <summary>
    /// Operating-system calls the installer makes: reboot, opening a link, autostart and error texts.
    /// </summary>
    public static class WindowsTools
    {
        public static void Reboot()
        {
            SollenixBootstrap.Instance.Logger.Message("Reboot the computer.");
            Process.Start(new ProcessStartInfo("shutdown", "/r /t 0") { UseShellExecute = false, CreateNoWindow = true });
        }

        /// <summary>
        /// An HRESULT such as 0x80070643 keeps its low word, the Win32 error code (1603).
        /// </summary>
        public static int ConvertErrorCodeToShort(int errorCode)
        {
            return errorCode & 0xFFFF;
        }

        public static string GetSystemMessage(int errorCode)
        {
            return new Win32Exception(ConvertErrorCodeToShort(errorCode)).Message;
        }

        public static void OpenBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        public static void AddToAutostart()
        {
            CustomActions.AddToAutostart();
        }
    }
}

namespace Sollenix.Burn.Commons
{
    using System;
    using System.Diagnostics;

    public static class WorkaroundUtils
    {
        private const string TDI_DRIVER_NAME = "adgnetworktdidrv";
        private const string DRIVER_RUNNING_MARKER = "RUNNING";

        /// <summary>
        /// Called once before the window is built. No step of the workaround is known from its
        /// callers, so it only records that it ran.
        /// </summary>
        public static void NgenWorkaround()
        {
            SollenixBootstrap.Instance.Logger.Message("Apply workarounds.");
        }

        /// <summary>
        /// Asks the service control manager about the TDI driver. A failed query counts as
        /// registered, so the caller rather offers a reboot than skips one.
        /// </summary>
        public static bool IsTdiDriverRegistered()
        {
            try
            {
                var startInfo = new ProcessStartInfo("sc", "query \"" + TDI_DRIVER_NAME + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                using (var process = Process.Start(startInfo))
                {
                    var output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return output.IndexOf(DRIVER_RUNNING_MARKER, StringComparison.OrdinalIgnoreCase) >= 0;
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on checking whether TDI driver is registered: {0}.", ex);
                return true;
            }
        }
    }
}

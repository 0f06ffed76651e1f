// Stand-in for the Windows service helper API that ProcessAsCurrentUser hands its work to when
// that API is present. The API is not part of this program, so ProcessAsCurrentUser reports it
// absent (Global.WinAPIProps.ServiceApiIsPresent) and does the work itself; this class only
// starts the program for the current user.
namespace Sollenix.Utils.WindowsServiceHelpers.Api
{
    using System.Diagnostics;

    public static class WindowsServicesUtils
    {
        public static bool CreateProcessAsCurrentUser(string processExe, string argument)
        {
            using (var process = Process.Start(new ProcessStartInfo(processExe, argument) { UseShellExecute = false }))
            {
                return process != null;
            }
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace Sollenix.UI.Helpers
{
    /// <summary>
    /// How long the user has given no input (written from its callers: the licence reminders and push notifications
    /// wait for a present user). Where the system call is missing (not Windows) the user counts as present.
    /// </summary>
    internal static class UserInputHelper
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Milliseconds since the last keyboard or mouse input.
        /// </summary>
        public static long GetIdleTickCount()
        {
            try
            {
                var info = new LASTINPUTINFO { cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO)) };
                if (!GetLastInputInfo(ref info))
                {
                    return 0;
                }

                return unchecked((uint)Environment.TickCount - info.dwTime);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return 0;
            }
        }
    }
}

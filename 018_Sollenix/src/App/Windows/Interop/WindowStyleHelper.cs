using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace App.Windows.Interop
{
    /// <summary>
    /// Helper class, which removes minimize and maximize buttons from window.
    /// </summary>
    internal static class WindowStyleHelper
    {
        #region Constants

        private const int GWL_STYLE = -16; // get style
        private const int WS_MINIMIZEBOX = 0x20000; // 131072
        private const int WS_MAXIMIZEBOX = 0x10000; // 65536

        #endregion

        #region User32 Dependencies

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex); // For 32 bit systems

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong); // For 32 bit systems

        #endregion

        #region Interaction Logic

        /// <summary>
        /// Removes minimize and maximize buttons from window.
        /// </summary>
        /// <param name="window">
        /// Window, where buttons will be removed.
        /// </param>
        internal static void DisableMinMaxButtons(this object window)
        {
            // The cast throws InvalidCastException for anything but a WPF Window. Handle stays
            // IntPtr.Zero until the window's native handle exists, so call this after
            // SourceInitialized or Show.
            var handle = new WindowInteropHelper((Window)window).Handle;
            var value = GetWindowLong(handle, GWL_STYLE);
            // Read-modify-write keeps all other style bits; for example, 0x16CF0000 becomes
            // 0x16CC0000.
            SetWindowLong(handle, GWL_STYLE, value & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }
        #endregion
    }
}

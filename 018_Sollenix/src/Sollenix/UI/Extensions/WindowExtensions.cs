/*
 * Removes a WPF window's minimize and maximize title-bar buttons. It clears WS_MINIMIZEBOX and
 * WS_MAXIMIZEBOX in the native window style through user32 GetWindowLong and SetWindowLong.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Sollenix.UI.Extensions
{
    static class WindowExtensions
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        internal static void HideMinimizeAndMaximizeButtons(this Window window)
        {

            // The handle is IntPtr.Zero until the native window exists, so this needs a window
            // whose handle has already been created.
            var hwnd = new WindowInteropHelper(window).Handle;
            var currentStyle = GetWindowLong(hwnd, GWL_STYLE);

            // Only those two bits are cleared; every other style bit keeps its current value.
            SetWindowLong(hwnd, GWL_STYLE, (currentStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
        }
    }
}

/*
 * Clears two bits of a WPF window's Win32 style by reading the style through its interop handle,
 * masking it, and writing it back.
 */
using System;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace WpfWindowHelpers
{
    internal static class WindowStyleHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveMinimizeMaximizeBoxes(this object window)
        {
            // The argument must be a Window or the cast throws, and the handle is nonzero only
            // once the native window exists.
            IntPtr handle = GetWindowHandle(new WindowInteropHelper((System.Windows.Window)window));
            int style = GetWindowLong(handle, -16);
            // Each mask is the complement of one bit, so 0x10000 and 0x20000 are cleared and all
            // other bits are kept.
            SetWindowLong(handle, -16, style & -65537 & -131073);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr GetWindowHandle(object helper)
        {
            return ((WindowInteropHelper)helper).Handle;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int index, int newLong);
    }
}

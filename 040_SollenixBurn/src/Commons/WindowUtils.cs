/*
 * Keeps one process-wide native window handle: SetWindowHandle records it from a WPF window,
 * GetWindowHandle returns IntPtr.Zero until then, and later calls overwrite it.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Sollenix.Burn.Commons
{
    public static class WindowUtils
    {
        private static IntPtr m_Hwnd = IntPtr.Zero;
        public static void SetWindowHandle(Window view)
        {
            m_Hwnd = new WindowInteropHelper(view).Handle;
        }
        public static IntPtr GetWindowHandle()
        {
            return m_Hwnd;
        }
    }
}

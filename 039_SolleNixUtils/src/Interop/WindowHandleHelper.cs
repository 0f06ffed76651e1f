namespace SolleNix.Utils.Interop
{
    using System;
    using System.Windows;
    using System.Windows.Interop;

    /// <summary>
    /// Helper for retriving main application window handle (view model returned value<see cref="Int32"/> is an <see cref="IntPtr"/>
    /// because value is a handle).
    /// </summary>
    public abstract class WindowHandleHelper
    {
        /// <summary>
        /// Application window handle.
        /// </summary>
        private static IntPtr windowHandle = IntPtr.Zero;

        /// <summary>
        /// Stores the handle of the main application window.
        /// </summary>
        /// <param name="view">Main application window.</param>
        public static void SetWindowHandle(Window view)
        {
            // The handle is IntPtr.Zero until the window's native source exists, and it is
            // captured once rather than tracked.
            windowHandle = new WindowInteropHelper(view).Handle;
        }

        /// <summary>
        /// Gets application window handle for native overlay windows to support z-order normal behaviour.
        /// </summary>
        /// <returns>Handle as <see cref="IntPtr"/>.</returns>
        public static IntPtr GetWindowHandle()
        {
            // IntPtr.Zero if SetWindowHandle was never called.
            return windowHandle;
        }
    }
}

/*
 * Returns the height a maximized window may use on the monitor showing the given window, using
 * WPF's value for the primary monitor.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Sollenix.Helpers
{
    public static class ScreenHelper
    {
        #region Public static methods
        public static int GetMaximizedScreenHeight(Window window)
        {
            var screen = Screen.FromHandle(new WindowInteropHelper(window).Handle);
            if (screen.Primary)
                return (int)SystemParameters.MaximizedPrimaryScreenHeight;

            return screen.WorkingArea.Height;
        }
        #endregion

    }
}

namespace SolleNix.Utils.Windows
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// user32/gdi32 calls for reading the screen's device context (DPI of the desktop).
    /// </summary>
    public static class WinApi
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
    }
}

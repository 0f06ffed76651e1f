namespace SolleNix.Utils.Windows
{
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides information about positions of applications and system taskbars
    /// </summary>
    public class AppBarInfo
    {
        #region import

        /// <summary>
        /// FindWindow returns IntPtr.Zero when no window matches the class and window name.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// The shell reads CbSize to tell which version of the structure it was given, so it must
        /// be set to the marshalled size before every call.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern UInt32 SHAppBarMessage(UInt32 dwMessage, ref AppBarData pData);
        /// <summary>
        /// For SystemParametersInfo, a nonzero return means success, so a zero return must be
        /// treated as a failure.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SystemParametersInfo(UInt32 flags, UInt32 param1, IntPtr param2, UInt32 param3);

        #endregion

        #region enum

        /// <summary>
        /// Specifies constants for application-desktop appbar position.
        /// </summary>
        public enum ScreenEdge
        {
            /// <summary>
            /// Undefined
            /// </summary>
            Undefined = -1,
            /// <summary>
            /// Left edge
            /// </summary>
            Left = 0,
            /// <summary>
            /// Top edge
            /// </summary>
            Top = 1,
            /// <summary>
            /// Right edge
            /// </summary>
            Right = 2,
            /// <summary>
            /// Bottom edge
            /// </summary>
            Bottom = 3
        }
        #endregion

        #region struct

        /// <summary>
        /// The field order must match the native RECT (left, top, right, bottom), and each field is
        /// a 32-bit value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NativeRect
        {
            public readonly Int32 Left2;
            public readonly Int32 Top2;
            public readonly Int32 Right2;
            public readonly Int32 Bottom2;
        }


        /// <summary>
        /// Sequential layout mirrors the native APPBARDATA. Reordering fields or changing their
        /// types breaks the size and offsets that SHAppBarMessage expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct AppBarData
        {
            /// <summary>
            /// This is the only writable field, because it is the only one the caller fills in
            /// before the call.
            /// </summary>
            public uint CbSize;
            public readonly IntPtr HWnd;
            public readonly uint CallbackMessage;
            /// <summary>
            /// Holds the native edge code, which lines up with the ScreenEdge values 0 to 3.
            /// </summary>
            public readonly uint EdgeSide;
            public readonly NativeRect Bounds;
            public readonly Int32 Param;
        }

        #endregion

        private const uint ABM_GETTASKBARPOS = 0x00000005;
        private const uint SPI_GETWORKAREA = 0x0030;

        /// <summary>
        /// Kept as a field so it can be passed by ref to SHAppBarMessage.
        /// </summary>
        private AppBarData _abd;

        /// <summary>
        /// Gets current position of the appbar
        /// </summary>
        public ScreenEdge Edge { get; private set; }
        /// <summary>
        /// Gets a value of appbar WorkArea
        /// </summary>
        public Rectangle WorkArea { get; private set; }

        /// <summary>
        /// Gets information about window position, edge and work area.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetPosition(string strClassName, string strWindowName)
        {
            IntPtr hWnd = FindWindow(strClassName, strWindowName);
            if (hWnd == IntPtr.Zero)
            {
                Edge = ScreenEdge.Undefined;
                return;
            }

            _abd.CbSize = (uint)Marshal.SizeOf(_abd);
            SHAppBarMessage(ABM_GETTASKBARPOS, ref _abd);
            Edge = (ScreenEdge)_abd.EdgeSide;

            IntPtr rect = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeRect)));
            try
            {
                if (SystemParametersInfo(SPI_GETWORKAREA, 0, rect, 0) != 0)
                {
                    var area = (NativeRect)Marshal.PtrToStructure(rect, typeof(NativeRect));
                    WorkArea = new Rectangle(area.Left2, area.Top2, area.Right2 - area.Left2, area.Bottom2 - area.Top2);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(rect);
            }
        }

        /// <summary>
        /// Gets information about window position, edge and work area of system taskbar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetSystemTaskBarPosition()
        {
            GetPosition("Shell_TrayWnd", null);
        }
    }
}

/*
 * Delivers a string to the main application's window with WM_COPYDATA. The handle comes from
 * WindowHandleSharing. The string is encoded with Encoding.Default into unmanaged memory described
 * by a COPYDATASTRUCT, and SendMessage blocks until the receiver has handled it. The method
 * returns false when no handle is available or any step throws, and true otherwise.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using SolleNix.Utils.Base.Logging;
using Sollenix.Launcher.Utils;

namespace Sollenix.Launcher;

public static class WindowsNativeUtils
{
    private const int WM_COPYDATA = 0x004A;

    /// <summary>
    /// Sequential layout and this field order must match the native structure, because it is passed
    /// by reference to SendMessage.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }

    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

    /// <summary>
    /// Sends a string message to the application's main window using a window message
    /// </summary>
    /// <param name="message">The message string to send</param>
    /// <returns>True if the message was sent successfully, false otherwise</returns>
    public static bool SendStringMessage(string message)
    {
        try
        {
            var windowHandle = WindowHandleSharing.GetMainWindowHandle();
            
            if (windowHandle == IntPtr.Zero)
            {
                Logger.Warn("Could not get main window handle from memory-mapped file");

                return false;
            }
            
            Logger.Info("Got main window handle from memory-mapped file, sending message");

            // No terminating zero is added, so cbData is the exact length; "abc" gives 3 bytes,
            // and the receiver has to rely on cbData.
            var messageBytes = Encoding.Default.GetBytes(message);
            var byteCount = messageBytes.Length;

            var copyDataStruct = new COPYDATASTRUCT
            {
                dwData = IntPtr.Zero,
                cbData = byteCount,
                lpData = Marshal.AllocHGlobal(byteCount)
            };
            
            Marshal.Copy(messageBytes, 0, copyDataStruct.lpData, byteCount);
            
            SendMessage(windowHandle, WM_COPYDATA, IntPtr.Zero, ref copyDataStruct);
            
            // Freeing right after the call works because SendMessage returns only once the
            // receiver has processed the data.
            Marshal.FreeHGlobal(copyDataStruct.lpData);

            return true;
        }
        catch (Exception ex)
        {
            Logger.Error("Error sending message to window: {0}", ex);
            return false;
        }
    }
}

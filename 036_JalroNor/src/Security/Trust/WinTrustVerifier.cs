/*
 * Asks WinVerifyTrust in wintrust.dll whether a file verifies. The path is wrapped in a
 * NativeStringBuffer and then a WinTrustFileInfo, and both are released after the call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Native.Interop;

namespace Security.Trust
{
    internal abstract class WinTrustVerifier
    {
        [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern TrustStatus WinVerifyTrust([In] IntPtr _, [In] [MarshalAs(UnmanagedType.LPStruct)] Guid actionId, [In] WinTrustFileInfo data);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTrusted(object filePath)
        {
            NativeStringBuffer fileInfo = null;
            WinTrustFileInfo trustData = null;
            bool result;
            try
            {
                fileInfo = new NativeStringBuffer((string)filePath);
                trustData = new WinTrustFileInfo(fileInfo);
                var s = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
                // The file counts as trusted only when the call returns TrustStatus.Success; any
                // other status yields false.
                result = (WinVerifyTrust(WinTrustVerifier.invalidHandle, s, trustData) == TrustStatus.Success);
            }
            finally
            {
                // If a constructor throws, any variable not yet assigned stays null and its
                // null-conditional call is skipped; the exception then propagates instead of
                // returning a result.
                fileInfo?.ReleaseHandle();
                trustData?.Release();
            }
            return result;
        }

        private static readonly IntPtr invalidHandle = new IntPtr(-1);
    }
}

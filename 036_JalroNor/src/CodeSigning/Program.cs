/*
 * Asks the Windows trust provider in wintrust.dll whether a file's signature verifies, and returns
 * true only when WinVerifyTrust reports success.
 */
namespace CodeSigning
{
    using System;
    using System.Runtime.InteropServices;

    internal abstract class SignatureVerifier
    {
        /// <summary>
        /// Passed as the window handle so that WinVerifyTrust runs without showing any user
        /// interface.
        /// </summary>
        private static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

        [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern WinTrustResult WinVerifyTrust([In] IntPtr windowHandle, [In, MarshalAs(UnmanagedType.LPStruct)] Guid actionId, [In] WinTrustContext trustData);

        internal static bool IsFileTrusted(string fileName)
        {
            WinTrustFileInfo winTrustFileInfo = null;
            WinTrustContext winTrustData = null;
            var trusted = false;
            try
            {
                winTrustFileInfo = new WinTrustFileInfo(fileName);
                winTrustData = new WinTrustContext(winTrustFileInfo);
                var action = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
                // Any result other than Success leaves trusted false, including every failure
                // code.
                trusted = WinVerifyTrust(InvalidHandleValue, action, winTrustData) == WinTrustResult.Success;
            }
            finally
            {
                // Each wrapper is disposed only if its constructor finished. An exception thrown
                // during construction still propagates after this cleanup.
                if (winTrustFileInfo != null)
                {
                    winTrustFileInfo.Dispose();
                }

                if (winTrustData != null)
                {
                    winTrustData.Dispose();
                }
            }

            return trusted;
        }
    }
}

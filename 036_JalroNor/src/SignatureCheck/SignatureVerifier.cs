/*
 * Checks whether a file carries a valid signature by calling the Windows trust API.
 * VerifyFileSignature wraps the path in a SafeTrustFile, builds a WinTrustData around it, calls
 * WinVerifyTrust and reduces the result to a bool. Its finally block disposes the file wrapper and
 * frees the native copy held by the WinTrustData, whether the call returned or threw.
 */
namespace SignatureCheck
{
    internal abstract class SignatureVerifier
    {
        /// <summary>
        /// Holds a pointer value of -1, set once by the static constructor and passed as the window
        /// handle on every trust call.
        /// </summary>
        private static readonly nint InvalidWindowHandle;

        static SignatureVerifier()
        {
            SignatureVerifier.InvalidWindowHandle = new global::System.IntPtr(-1);
        }

        [global::System.Runtime.InteropServices.DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", ExactSpelling = true, CharSet = global::System.Runtime.InteropServices.
            CharSet.Unicode)]
        private static extern TrustResult WinVerifyTrust
            ([global::System.Runtime.InteropServices.In] nint hwnd, [global::System.Runtime.InteropServices.In][global::
                System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPStruct)] global::System.Guid pgActionID,
            [global::System.Runtime.InteropServices.In] global::
                WinTrustInterop.WinTrustData pWinTrustData);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool VerifyFileSignature(object o)
        {
            SafeTrustFile fileInfo = null;
            global::WinTrustInterop.WinTrustData winTrustData = null;
            try
            {
                // The argument must be a string path; any other type throws InvalidCastException
                // before anything is allocated, leaving both locals null so the finally block
                // releases nothing.
                fileInfo = new SafeTrustFile((string)o);
                global::System.Guid guid = new global::System.Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
                winTrustData = new global::WinTrustInterop.WinTrustData(fileInfo);
                // Only TrustResult.Success yields true; every other result code, including every
                // failure, yields false.
                return SignatureVerifier.WinVerifyTrust(SignatureVerifier.InvalidWindowHandle, guid, winTrustData) == TrustResult.Success;
            }
            finally
            {
                if (fileInfo != null)
                {
                    // The file wrapper is closed before the native buffer is freed; if the
                    // WinTrustData constructor threw, winTrustData is still null and only this
                    // step runs.
                    SignatureVerifier.CloseTrustFile(fileInfo);
                }
                if (winTrustData != null)
                {
                    winTrustData.ReleaseNative();
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseTrustFile(object o)
        {
            ((SafeTrustFile)o).Dispose();
        }
    }
}

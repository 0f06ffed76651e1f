/*
 * Asks the Windows WinVerifyTrust API whether a file's signature verifies, returning true only
 * when it reports Success. IsSignatureValid builds a file-info object from the path, wraps it in
 * trust data and makes the call with no parent window. Both objects are released in a finally
 * block, so cleanup runs even when construction or the call throws.
 */
namespace SignatureVerification
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    internal abstract class SignatureVerifier
    {
        /// <summary>
        /// With SetLastError false no Win32 error code is kept, so the returned status is the only
        /// failure signal.
        /// </summary>
        [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, SetLastError = false)]
        private static extern Obw8L9laF5StGNU6W3.TrustStatus WinVerifyTrust([In] IntPtr window, [In] [MarshalAs(UnmanagedType.LPStruct)] Guid actionId, [In] WinTrustInterop.NativeStructure trustData);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSignatureValid(object filePath)
        {
            bool result;
            WinTrustInterop.NativeStructure trustData = null;
            d2RbpXDVRiyfCLnCtq.ServiceHandle fileInfo = null;
            try
            {
                fileInfo = new d2RbpXDVRiyfCLnCtq.ServiceHandle((string)filePath);
                trustData = new WinTrustInterop.NativeStructure(fileInfo);
                // Action identifier that tells WinVerifyTrust which verification to run.
                var actionId = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
                result =
                    SignatureVerifier.WinVerifyTrust(SignatureVerifier.InvalidHandleValue, actionId, trustData) ==
                    Obw8L9laF5StGNU6W3.TrustStatus.Success;
                return result;
            }
            finally
            {
                // The null checks cover a throw before either object existed; file info is
                // released before the trust data.
                if (fileInfo != null)
                {
                    fileInfo.Release();
                }

                if (trustData != null)
                {
                    SignatureVerifier.ReleaseState(trustData);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static SignatureVerifier()
        {
            // A handle of -1 is passed as the window argument on every call.
            SignatureVerifier.InvalidHandleValue = new IntPtr(-1);
        }

        /// <summary>
        /// The argument is cast, so anything other than a NativeStructure throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReleaseState(object trustData)
        {
            ((WinTrustInterop.NativeStructure)trustData).Release();
        }

        private static readonly IntPtr InvalidHandleValue;
    }
}

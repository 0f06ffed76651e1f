namespace Sollenix.BrowserExtensionHost.Helpers
{
    using System.Runtime.InteropServices;
    using System;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using SolleNix.Utils;
    using SolleNix.Utils.Logging;
    using SolleNix.Utils.Threading;
    using FastThreadPool = SolleNix.Utils.Base.Threading.FastThreadPool;
    using SolleNix.Utils.UI.Helpers;

    public static class CertificateViewer
    {
        // Constants needed for CryptUIDlgViewCertificate to hide "Add to store" and "Advanced"/"Edit properties" buttons
        private const Int32 CRYPTUI_DISABLE_ADDTOSTORE = 16;
        private const Int32 CRYPTUI_DISABLE_EDITPROPERTIES = 4;
        private const int DIALOG_OPEN_TIMEOUT = 500;
        /// <summary>
        /// Also used to locate the window by title, so changing it here changes both the dialog
        /// caption and the search.
        /// </summary>
        private const string CERT_INFO_WINDOW_TITLE = "Certificate Info";

        /// <summary>
        /// Opens certificate viewer window
        /// </summary>
        [DllImport("CryptUI.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool CryptUIDlgViewCertificate(ref CRYPTUI_VIEWCERTIFICATE_STRUCT pCertViewInfo, ref bool pfPropertiesChanged);

        public static bool ViewCertificate(X509Certificate2 certificate)
        {
            var certViewInfo = new CRYPTUI_VIEWCERTIFICATE_STRUCT();
            // The native side checks dwSize against its own struct size, so fields must not be
            // reordered, added or removed.
            certViewInfo.dwSize = Marshal.SizeOf(certViewInfo);
            // The certificate must stay undisposed until the dialog closes, since only its handle
            // is passed to the native call.
            certViewInfo.pCertContext = certificate.Handle;
            certViewInfo.szTitle = CERT_INFO_WINDOW_TITLE;
            certViewInfo.dwFlags = CRYPTUI_DISABLE_ADDTOSTORE | CRYPTUI_DISABLE_EDITPROPERTIES;
            certViewInfo.nStartPage = 0;

            bool fPropertiesChanged = false;

            var success = false;

            var dialogProceedEvent = new ManualResetEvent(false);

            // Call certificate info dialog from thread pool thread (Cause it waits for dialog close)
            FastThreadPool.SubmitTask(() =>
            {
                // Blocks until the user closes the dialog, so success is only final once the event
                // is set.
                success = CryptUIDlgViewCertificate(ref certViewInfo, ref fPropertiesChanged);

                if (!success)
                {
                    var lastCryptUiError = Marshal.GetLastWin32Error();
                    Logger.Info("Open certificate {0} failed with win32 error: {1}",
                        certificate.FriendlyName, lastCryptUiError);
                }

                dialogProceedEvent.Set();
            });

            // Wait 0.5 second to provide time to dialog to open before we try to find it
            Thread.Sleep(DIALOG_OPEN_TIMEOUT);

            // Get window handler searching by its title
            var certDialogHandler = WinApiHelper.FindWindow(null, CERT_INFO_WINDOW_TITLE);
            // A zero handle means no window with that exact title was found, for example because
            // the dialog took longer than the fixed delay to open; the dialog may still appear
            // later, just not raised.
            if (certDialogHandler != IntPtr.Zero)
            {
                // If handler was found - bring the window to top
                WindowUtils.ForciblyBringWindowToTheTopByHandle(certDialogHandler, false, false);
            }
            else
            {
                Logger.Warn("Certificate info window was not shown");
            }

            // Wait for dialog thread to finish execution
            dialogProceedEvent.WaitOne();

            // Returns false both when the call failed and when the user closed the dialog normally
            // if the native call reports failure.
            return success;
        }

        /// <summary>
        /// Structure passed to CryptUIDlgViewCertificate
        /// </summary>
        private struct CRYPTUI_VIEWCERTIFICATE_STRUCT
        {
            /// <summary>
            /// Field order and types mirror the native layout; Boolean marshals as a 4-byte BOOL.
            /// </summary>
            public Int32 dwSize;
            public IntPtr hwndParent;
            public Int32 dwFlags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public String szTitle;
            public IntPtr pCertContext;
            public IntPtr rgszPurposes;
            public Int32 cPurposes;
            public IntPtr pCryptProviderData;
            public Boolean fpCryptProviderDataTrustedUsage;
            public Int32 idxSigner;
            public Int32 idxCert;
            public Boolean fCounterSigner;
            public Int32 idxCounterSigner;
            public Int32 cStores;
            public IntPtr rghStores;
            public Int32 cPropSheetPages;
            public IntPtr rgPropSheetPages;
            public Int32 nStartPage;
        }
    }
}

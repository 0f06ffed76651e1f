namespace Sollenix.Commons.Utils
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Resources;
    using SolleNix.Utils.Base.Threading;
    using SolleNix.Utils.UI.Helpers;

    /// <summary>
    /// Shows an X509 certificate in the Windows CryptUI viewer and pushes the dialog window to the
    /// front.
    /// </summary>
    public static class CertificateViewer
    {
        #region Constants

        // Time we wait until certificate form displayed
        private const int DlgViewCertificateWaitTimeMs = 500;

        // Certificate viewer window title
        private const string CertificateViewerWindowTitle = "Certificate Info";

        // Error code if the 'Type of the file could' is not enabled
        private const int ERROR_FILE_TYPE_NOT_SUPPORTED = 1223;

        #endregion

        #region Attributes

        /// <summary>
        /// Imports the [DllImport("cryptui.dll")] public static extern bool CryptUIDlgViewCertificate method from the dynamic link library.
        /// This function returns true on success, or false on failure. To get extended error information, call GetLastWin32Error.
        /// </summary>
        /// <param name="certificateViewInfoParams">Pointer to the CryptUiViewCertificateInfo structure that contains information about the certificate to be displayed.</param>
        /// <param name="propertiesChanged">Pointer to a Boolean. If the certificate properties are changed, the value will be true. Otherwise, the Boolean will be false.</param>
        /// <returns>A bool value.</returns>
        [DllImport("CryptUI.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool CryptUIDlgViewCertificate(ref CertViewInfoParams certificateViewInfoParams, ref bool propertiesChanged);

        #endregion

        #region Public methods

        /// <summary>
        /// View a certificate contained in data.
        /// </summary>
        /// <param name="certificateData">an array of bytes that contain a certificate.</param>
        /// <returns>a bool value.</returns>
        public static bool ViewCertificate(byte[] certificateData)
        {
            // Null or empty input returns false without trying to parse.
            if (certificateData == null || certificateData.Length == 0)
            {
                Logger.Info(CertificateViewerResources.CertificateViewerIncorrectData);
                return false;
            }

            X509Certificate2 certificate;

            try
            {
                // Any parse failure is logged and reported as false rather than thrown.
                certificate = new X509Certificate2(certificateData);
            }
            catch (Exception ex)
            {
                Logger.Warn(CertificateViewerResources.CertificateViewerLoadCertException, ex);
                return false;
            }

            return LaunchCertificateViewerInThread(certificate);
        }

        /// <summary>
        /// View a certificate contained in a file.
        /// </summary>
        /// <param name="certificateFilePath">the path of the file that contains a certificate.</param>
        /// <returns>a bool value.</returns>
        public static bool ViewCertificate(string certificateFilePath)
        {
            X509Certificate2 certificate;

            try
            {
                // Loading from a path can fail on a missing file or bad format; both are caught
                // below.
                certificate = new X509Certificate2(certificateFilePath);
            }
            catch (Exception ex)
            {
                Logger.Warn(CertificateViewerResources.CertificateViewerLoadCertFileException, certificateFilePath, ex);
                return false;
            }

            return LaunchCertificateViewerInThread(certificate);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Launch the Certificate Viewer in a thread, to avoid the UI doesn't respond.
        /// </summary>
        /// <param name="certificate">the certificate.</param>
        /// <returns>a bool value.</returns>
        private static bool LaunchCertificateViewerInThread(X509Certificate2 certificate)
        {
            // Lets the caller block until the dialog thread has finished and result is written.
            var syncEvent = new ManualResetEvent(false);
            bool result = false;

            // prepare data for viewing certificate
            bool propertiesChanged = false;

            // Size must equal the managed struct size so the native call accepts this layout.
            var viewInfo = new CertViewInfoParams
            {
                Size = Marshal.SizeOf(typeof(CertViewInfoParams)),
                CertContext = certificate.Handle,
                Title = CertificateViewerWindowTitle,
                Flags = 20,
                StartPage = 0
            };

            // Show the dialog in a separate thread.
            SolleNix.Utils.Base.Threading.FastThreadPool.SubmitTask(
                () =>
                    {
                        // view certificate
                        result = CryptUIDlgViewCertificate(ref viewInfo, ref propertiesChanged);

                        // Stays 0 on success so the not-supported check below cannot match.
                        int lastWin32Err = 0;

                        if (!result)
                        {
                            // Read right after the call, because SetLastError=true keeps the error
                            // only until the next failing API call.
                            lastWin32Err = Marshal.GetLastWin32Error();
                        }

                        // error code if the 'Type of the file could' is not enabled
                        if (lastWin32Err == ERROR_FILE_TYPE_NOT_SUPPORTED)
                        {
                            // Error 1223 is treated as success, so callers get true and only a
                            // verbose log entry.
                            Logger.Verbose(CertificateViewerResources.CertificateViewerViewNotSupported);
                            result = true;
                        }

                        if (!result)
                        {
                            // Only real failures reach this log.
                            Logger.Info(CertificateViewerResources.CertificateViewerDisplayError, certificate.FriendlyName, lastWin32Err);
                        }

                        // Must run on every path; otherwise WaitOne below blocks forever.
                        syncEvent.Set();
                    });

            // wait before moving window to top
            Thread.Sleep(DlgViewCertificateWaitTimeMs);

            // forcibly bring dialog to the top
            IntPtr tmpCertificateWindowHandle = WinApiHelper.FindWindow(null, CertificateViewerWindowTitle);

            // The window is found by title, so another window with the same title could be picked
            // instead.
            if (tmpCertificateWindowHandle != IntPtr.Zero)
            {
                WindowUtils.ForciblyBringWindowToTheTopByHandle(tmpCertificateWindowHandle, false, false);
            }
            else
            {
                // A missed window is logged only; the dialog still stays open and the wait
                // continues.
                Logger.Warn(CertificateViewerResources.CertificateViewerWindowHasNotFound);
            }

            // Blocks the caller until the user closes the dialog.
            syncEvent.WaitOne();

            return result;
        }

        #endregion

        /// <summary>
        /// Parameters of the certificate viewer dialog, such as
        /// the parent window handle, the title and the certificate to display.
        /// </summary>
        private struct CertViewInfoParams
        {
            /// <summary>
            /// Field order and types must mirror the native structure exactly, since it is passed
            /// by reference to CryptUI.
            /// </summary>
            public int Size;

            public IntPtr HWndParent;

            public int Flags;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Title;

            public IntPtr CertContext;

            public IntPtr Purposes;

            public int PurposesCount;

            public IntPtr CryptProviderData;

            public bool IsCryptProviderDataTrustedUsage;

            public int SignerIndex;

            public int CertIndex;

            public bool IsCounterSigner;

            public int CounterSignerIndex;

            public int StoresCount;

            public IntPtr Stores;

            public int PropSheetPagesCount;

            public IntPtr PropSheetPages;

            public int StartPage;
        }
    }
}

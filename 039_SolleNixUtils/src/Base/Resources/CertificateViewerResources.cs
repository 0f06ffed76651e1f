namespace SolleNix.Utils.Base.Resources
{
    /// <summary>
    /// Log texts of Sollenix.Commons.Utils.CertificateViewer (its resource is not in the first
    /// commit; the texts are written plainly from the names and arguments).
    /// </summary>
    public static class CertificateViewerResources
    {
        public const string CertificateViewerIncorrectData = "Certificate viewer: the certificate data is empty";

        public const string CertificateViewerLoadCertException = "Certificate viewer: cannot load the certificate: {0}";

        public const string CertificateViewerLoadCertFileException = "Certificate viewer: cannot load the certificate file {0}: {1}";

        public const string CertificateViewerViewNotSupported = "Certificate viewer: viewing this certificate is not supported";

        public const string CertificateViewerDisplayError = "Certificate viewer: cannot show the certificate {0}, error {1}";

        public const string CertificateViewerWindowHasNotFound = "Certificate viewer: the certificate window was not found";
    }
}

/*
 * Runs CertificateUtils against a certificate store under a fresh temporary directory, which
 * SOLLENIX_CERT_STORE_DIR names, so each test gets a store of its own. SetUp writes the test CA
 * from its base64 DER text to a .cer file and loads it into one CertificateProperties with
 * ReadCaCertificate, and the tests install, check and uninstall that object. Install, IsInstalled
 * and Uninstall take an optional store that defaults to the system store. Failures come back as
 * result codes, except null or incomplete arguments, which throw. SetUp changes a process-wide
 * environment variable, and NonParallelizable keeps other tests from running alongside.
 */
using System;
using System.IO;
using NUnit.Framework;
using Sollenix.Core.Certificate;
using static Sollenix.Core.AGApi.AGWinCertificateApi;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// Installing and checking the root certificate through CertificateUtils, the certificate
    /// library binding, and the stand-in libSollenixCoreTools.so with its file-backed store.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class CertificateUtilsTests
    {
        // A self-signed test CA ("CN=Sollenix Test CA"), DER.
        internal const string TestCaDer = "MIIBjDCCATGgAwIBAgIUE3SVodzIoXLxvm3j82nPAVjwZG0wCgYIKoZIzj0EAwIwGzEZMBcGA1UEAwwQU29sbGVuaXggVGVzdCBDQTAeFw0yNjEyMTMxNjMzMDNaFw0zNjEyMTAxNjMzMDNaMBsxGTAXBgNVBAMMEFNvbGxlbml4IFRlc3QgQ0EwWTATBgcqhkjOPQIBBggqhkjOPQMBBwNCAAT5sJrkCnm6Cd3mpXNsuQqGZq23CuZToU7pdYoIIZvaKhvLmh38Ll2QobF83A6svoHm10GLStdZDrxNxlWje21Fo1MwUTAdBgNVHQ4EFgQUG2ymhcT+wd0MLtqRT6nUPRw9w50wHwYDVR0jBBgwFoAUG2ymhcT+wd0MLtqRT6nUPRw9w50wDwYDVR0TAQH/BAUwAwEB/zAKBggqhkjOPQQDAgNJADBGAiEA/xCm4Q55O/JU4+zdB0ntmD+FBgOXmM32v5DylG06PjECIQD6VNAVcgWPh5Sfq+SCzwZpsA79fYHY9IZDFcFHFt/e8Q==";

        private string directory;
        private CertificateProperties properties;

        [SetUp]
        public void SetUp()
        {
            directory = Path.Combine(Path.GetTempPath(), "sollenix-certs-" + Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            // The store sits under the per-test directory, so TearDown's recursive delete also
            // removes whatever the library wrote there.
            Environment.SetEnvironmentVariable("SOLLENIX_CERT_STORE_DIR", Path.Combine(directory, "store"));
            var certPath = Path.Combine(directory, "SollenixTestCA.cer");
            File.WriteAllBytes(certPath, Convert.FromBase64String(TestCaDer));
            // Only the store name is set here; ReadCaCertificate fills in Name, Subject and
            // CertData from the file.
            properties = new CertificateProperties { SystemStoreName = "Root" };
            CertificateUtils.ReadCaCertificate(certPath, properties);
        }

        [TearDown]
        public void TearDown() => Directory.Delete(directory, true);

        [Test]
        public void InstallIsReportedByTheCheckAndUndoneByUninstall()
        {
            // Name is the file name without its extension: SollenixTestCA.cer gives
            // SollenixTestCA.
            Assert.AreEqual("SollenixTestCA", properties.Name);
            StringAssert.Contains("Sollenix Test CA", properties.Subject);
            Assert.AreEqual(AGCIC_RESULT.AGCICR_NOT_INSTALLED, CertificateUtils.IsInstalled(properties));

            Assert.AreEqual(AGPC_RESULT.AGPCR_SUCCESS, CertificateUtils.Install(properties));
            Assert.AreEqual(AGCIC_RESULT.AGCICR_INSTALLED, CertificateUtils.IsInstalled(properties));
            // Installing a certificate that is already installed still reports success.
            Assert.AreEqual(AGPC_RESULT.AGPCR_SUCCESS, CertificateUtils.Install(properties));

            Assert.AreEqual(AGPC_RESULT.AGPCR_SUCCESS, CertificateUtils.Uninstall(properties));
            Assert.AreEqual(AGCIC_RESULT.AGCICR_NOT_INSTALLED, CertificateUtils.IsInstalled(properties));
        }

        [Test]
        public void TheStoreGivenReachesTheLibraryAndTheSystemStoreIsTheDefault()
        {
            // The store argument decides where the certificate goes: after a Firefox install, the
            // default system store still reports it as not installed.
            Assert.AreEqual(AGPC_RESULT.AGPCR_SUCCESS, CertificateUtils.Install(properties, CYVINIX_PROXY_CERT_STORE.FIREFOX));
            Assert.AreEqual(AGCIC_RESULT.AGCICR_INSTALLED, CertificateUtils.IsInstalled(properties, CYVINIX_PROXY_CERT_STORE.FIREFOX));
            Assert.AreEqual(AGCIC_RESULT.AGCICR_NOT_INSTALLED, CertificateUtils.IsInstalled(properties));
            Assert.AreEqual(AGPC_RESULT.AGPCR_SUCCESS, CertificateUtils.Uninstall(properties, CYVINIX_PROXY_CERT_STORE.FIREFOX));
            Assert.AreEqual(AGCIC_RESULT.AGCICR_NOT_INSTALLED, CertificateUtils.IsInstalled(properties, CYVINIX_PROXY_CERT_STORE.FIREFOX));
        }

        [Test]
        public void FailuresComeBackAsResultCodesOrArgumentErrors()
        {
            // Uninstalling from a store that never held the certificate gives AGPCR_SYS_NO_CERT,
            // not success.
            Assert.AreEqual(AGPC_RESULT.AGPCR_SYS_NO_CERT, CertificateUtils.Uninstall(properties));
            // Properties without CertData give AGPCR_BAD_DATA instead of an exception.
            Assert.AreEqual(AGPC_RESULT.AGPCR_BAD_DATA, CertificateUtils.Install(new CertificateProperties { Name = "Empty", Subject = "CN=Empty" }));
            Assert.Throws<ArgumentNullException>(() => CertificateUtils.Install(null));
            // A missing Subject throws ArgumentException, while a null object throws
            // ArgumentNullException.
            Assert.Throws<ArgumentException>(() => CertificateUtils.Uninstall(new CertificateProperties { Name = "NoSubject" }));

            var missing = new CertificateProperties();
            // A file that does not exist raises no exception; CertData is left null.
            CertificateUtils.ReadCaCertificate(Path.Combine(directory, "missing.cer"), missing);
            Assert.IsNull(missing.CertData);
        }
    }
}

using NUnit.Framework;
using SolleNix.Utils.Cryptography;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The support and licence e-mails the user typed are kept in the UI settings encrypted
    /// (ClientUserPreferencesSupportService); its settings class needs WPF, so the cipher it rests
    /// on is checked here.
    /// </summary>
    [TestFixture]
    public class UserPreferencesSupportTests
    {
        [Test]
        public void CipherTextOpensOnlyWithItsPassword()
        {
            string encrypted = AesCrypt.Encrypt("user@example.org", "one");
            Assert.That(AesCrypt.Encrypt("user@example.org", "one"), Is.Not.EqualTo(encrypted));
            Assert.That(AesCrypt.Decrypt(encrypted, "one"), Is.EqualTo("user@example.org"));
            // A wrong key mostly fails on the padding; now and then the padding happens to fit and garbage comes out.
            string opened = null;
            try { opened = AesCrypt.Decrypt(encrypted, "two"); } catch (System.Security.Cryptography.CryptographicException) { }
            Assert.That(opened, Is.Not.EqualTo("user@example.org"));
            Assert.That(AesCrypt.Decrypt(string.Empty, "one"), Is.Empty);
        }
    }
}

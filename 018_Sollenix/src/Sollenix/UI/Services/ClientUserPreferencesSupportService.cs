/*
 * Keeps two email settings in UiSettings in encrypted form. Setters encrypt before storing, and
 * getters decrypt the stored text.
 */
using SolleNix.Utils.Cryptography;
using Sollenix.UI.StateService;
using Sollenix.UI.Utilities;

namespace Sollenix.UI.Services
{
    /// <inheritdoc cref="IClientUserPreferencesSupportService"/>
    public class ClientUserPreferencesSupportService : IClientUserPreferencesSupportService
    {
        /// <summary>
        /// Both Encrypt and Decrypt use this one constant key, so a value written by a setter is
        /// read back by the matching getter.
        /// </summary>
        private const string ENCRYPTION_KEY = "<encryption-key>";

        public string UserEmailForSupportFeedback
        {
            get
            {
                // UiSettings holds only the encrypted text; decryption happens on every read.
                return Decrypt(UiSettings.Default.UserEmailForSupportFeedback);
            }
            set
            {
                // The plain value is never written to UiSettings; only the Encrypt output is
                // stored.
                var encryptedLicenseKey = Encrypt(value);

                UiSettings.Default.UserEmailForSupportFeedback = encryptedLicenseKey;
            }
        }

        public string LicenseAccountEmail
        {
            get
            {
                return Decrypt(UiSettings.Default.LicenseAccountEmail);
            }
            set
            {
                var encryptedLicenseKey = Encrypt(value);

                UiSettings.Default.LicenseAccountEmail = encryptedLicenseKey;
            }
        }

        /// <summary>
        /// Thin wrappers over AesCrypt with the fixed key, shared by both properties.
        /// </summary>
        private static string Encrypt(string text)
        {
            return AesCrypt.Encrypt(text, ENCRYPTION_KEY);
        }

        private static string Decrypt(string encryptedText)
        {
            return AesCrypt.Decrypt(encryptedText, ENCRYPTION_KEY);
        }
    }
}

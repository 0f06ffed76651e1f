/*
 * Holds the application's common settings (advanced view, run on startup, locale, auto-update)
 * plus a password key and salt. All six public properties are DataMembers of the data contract, so
 * all six are serialized. An instance is built empty, from the four settings, or by copying those
 * four settings from a Configuration's own CommonConfiguration. Equals and GetHashCode both cover
 * all six properties and agree with each other, while ToString prints only the four settings.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Sollenix.Domain.Settings
{
    [DataContract]
    public class CommonConfiguration
    {
        #region Fields

        private bool isAdvancedView;
        private bool isRunOnStartup;
        private string applicationLocale;
        private bool autoUpdate;
        /// <summary>
        /// Equals and GetHashCode compare and hash this array, and the salt array, by reference
        /// rather than by contents.
        /// </summary>
        private byte[] passwordKey;
        private byte[] passwordSalt;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every flag false and the locale, key and salt null.
        /// </summary>
        public CommonConfiguration()
        {
        }

        public CommonConfiguration(bool isAdvancedView, bool isRunOnStartup, string applicationLocale, bool autoUpdate)
        {
            IsAdvancedView = isAdvancedView;
            IsRunOnStartup = isRunOnStartup;
            ApplicationLocale = applicationLocale;
            AutoUpdate = autoUpdate;
        }

        /// <summary>
        /// Copies only the four settings, so PasswordKey and PasswordSalt stay null. The copy is
        /// therefore not Equals to a source whose key or salt is set.
        /// </summary>
        public CommonConfiguration(Configuration configuration)
        {
            IsAdvancedView = configuration.CommonConfiguration.IsAdvancedView;
            IsRunOnStartup = configuration.CommonConfiguration.IsRunOnStartup;
            ApplicationLocale = configuration.CommonConfiguration.ApplicationLocale;
            AutoUpdate = configuration.CommonConfiguration.AutoUpdate;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets advanced view flag.
        /// </summary>
        [DataMember]
        public bool IsAdvancedView
        {
            get { return isAdvancedView; }
            set { isAdvancedView = value; }
        }

        /// <summary>
        /// Gets or sets flag is run on startup.
        /// </summary>
        [DataMember]
        public bool IsRunOnStartup
        {
            get { return isRunOnStartup; }
            set { isRunOnStartup = value; }
        }

        /// <summary>
        /// Gets or sets application locale.
        /// </summary>
        [DataMember]
        public string ApplicationLocale
        {
            get { return applicationLocale; }
            set { applicationLocale = value; }
        }

        /// <summary>
        /// Gets or sets Auto-Update flag.
        /// </summary>
        [DataMember]
        public bool AutoUpdate
        {
            get { return autoUpdate; }
            set { autoUpdate = value; }
        }

        /// <summary>
        /// Gets or sets application key for encryption password.
        /// </summary>
        [DataMember]
        public byte[] PasswordKey
        {
            get { return passwordKey; }
            set { passwordKey = value; }
        }

        /// <summary>
        /// Gets or sets application salt for encryption password.
        /// </summary>
        [DataMember]
        public byte[] PasswordSalt
        {
            get { return passwordSalt; }
            set { passwordSalt = value; }
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Override ToString methods.
        /// </summary>
        public override string ToString()
        {
            // The key and salt are left out of the text, so two instances that differ only in
            // those print the same.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("IsAdvancedView = {0}", IsAdvancedView);
            sb.AppendLine();
            sb.AppendFormat("IsRunOnStartup = {0}", IsRunOnStartup);
            sb.AppendLine();
            sb.AppendFormat("ApplicationLocale = {0}", ApplicationLocale);
            sb.AppendLine();
            sb.AppendFormat("AutoUpdate = {0}", AutoUpdate);
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires an exact type match, so an instance of a derived type is never equal here,
            // even with the same values.
            if (obj.GetType() != typeof(CommonConfiguration))
            {
                return false;
            }

            return Equals((CommonConfiguration)obj);
        }

        public bool Equals(CommonConfiguration other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Check bool properties
            if (!other.IsAdvancedView.Equals(IsAdvancedView))
            {
                return false;
            }

            if (!other.IsRunOnStartup.Equals(IsRunOnStartup))
            {
                return false;
            }

            // Then check string properties
            if (!string.Equals(other.ApplicationLocale, ApplicationLocale))
            {
                // Reached when the locales differ under the ordinal, case-sensitive string
                // comparison; two null locales count as equal.
                return false;
            }

            if (!other.AutoUpdate.Equals(AutoUpdate))
            {
                return false;
            }

            // Check byte[] properties
            if (!object.Equals(other.PasswordKey, PasswordKey))
            {
                return false;
            }

            // object.Equals on arrays compares references, so two separate arrays holding
            // identical bytes make the instances unequal. The key gets the same test just above.
            return object.Equals(other.PasswordSalt, PasswordSalt);
        }

        /// <summary>
        /// Overrides GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            // Starts from IsAdvancedView and mixes in each later value by multiplying by 397 and
            // XOR-ing. For example, true, false, a null locale, false and null arrays give 1, then
            // 1*397^0 = 397, then the locale is skipped, then 397*397^0 = 157609.
            bool isAdvancedViewBool = IsAdvancedView;
            int result = isAdvancedViewBool.GetHashCode();
            result = (result * 397) ^ IsRunOnStartup.GetHashCode();
            // A null locale is skipped rather than mixed in, which fits Equals treating two null
            // locales as equal.
            if (ApplicationLocale != null)
            {
                result = (result * 397) ^ ApplicationLocale.GetHashCode();
            }
            result = (result * 397) ^ AutoUpdate.GetHashCode();
            if (PasswordKey != null)
            {
                // Array hash codes are per instance, which keeps hashing consistent with the
                // reference comparison in Equals.
                result = (result * 397) ^ PasswordKey.GetHashCode();
            }
            if (PasswordSalt != null)
            {
                result = (result * 397) ^ PasswordSalt.GetHashCode();
            }
            return result;
        }

        #endregion
    }
}

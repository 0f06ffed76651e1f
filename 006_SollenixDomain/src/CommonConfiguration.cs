using System;
using System.Text;
using System.Runtime.Serialization;
using Sollenix.Domain.State;

namespace Sollenix.Domain
{
    #region Common configuration

    /// <summary>
    /// Common configuration
    /// </summary>
    [DataContract]
    public class CommonConfiguration
    {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public CommonConfiguration()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isAdvancedView">Is advanced view flag</param>
        /// <param name="isRunOnStartup">Run on startup</param>
        /// <param name="applicationLocale">Application locale</param>
        /// <param name="autoUpdate">Auto update application anf filters flags</param>
        public CommonConfiguration(bool isAdvancedView, bool isRunOnStartup, string applicationLocale, bool autoUpdate)
        {
            // PasswordKey and PasswordSalt are not set here and stay null.
            IsAdvancedView = isAdvancedView;
            IsRunOnStartup = isRunOnStartup;
            ApplicationLocale = applicationLocale;
            AutoUpdate = autoUpdate;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configuration">Gets configuration to copy the data from</param>
        public CommonConfiguration(Configuration configuration)
        {
            // Precondition: configuration.CommonConfiguration must be non-null. PasswordKey and
            // PasswordSalt are not copied, so the new instance has null keys and can differ from
            // the source under Equals.
            ApplicationLocale = configuration.CommonConfiguration.ApplicationLocale;
            IsAdvancedView = configuration.CommonConfiguration.IsAdvancedView;
            IsRunOnStartup = configuration.CommonConfiguration.IsRunOnStartup;
            AutoUpdate = configuration.CommonConfiguration.AutoUpdate;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Is application in advanced view mode
        /// </summary>
        [DataMember]
        public bool IsAdvancedView
        {
            get; set;
        }

        /// <summary>
        /// Whether Sollenix should run on system startup
        /// </summary>
        [DataMember]
        public bool IsRunOnStartup
        {
            get; set;
        }

        /// <summary>
        /// Application locale
        /// </summary>
        [DataMember]
        public string ApplicationLocale
        {
            get;
            set;
        }

        /// <summary>
        /// Whether to automatically download updates for Sollenix and filters
        /// </summary>
        [DataMember]
        public bool AutoUpdate
        {
            get; set;
        }

        /// <summary>
        /// Encrypts password keys
        /// </summary>
        [DataMember]
        public byte[] PasswordKey
        { get; set;
        }

        /// <summary>
        /// Password key salt
        /// </summary>
        [DataMember]
        public byte[] PasswordSalt { get; set; }

        #endregion

        #region Object overrides

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("IsAdvancedView={0}", IsAdvancedView);
            sb.AppendLine();
            sb.AppendFormat("IsRunOnStartup={0}", IsRunOnStartup);
            sb.AppendLine();
            // The password key and salt are never written to the text.
            sb.AppendFormat("ApplicationLocale={0}", ApplicationLocale);
            sb.AppendLine();
            sb.AppendFormat("AutoUpdate={0}", AutoUpdate);

            return sb.ToString();
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to compare</param>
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
            // An exact type match is required.
            if (obj.GetType() != typeof(CommonConfiguration))
            {
                return false;
            }
            return Equals((CommonConfiguration)obj);
        }

        /// <summary>
        /// Gets hashcode
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = IsAdvancedView.GetHashCode();

                result = (result * 397) ^ IsRunOnStartup.GetHashCode();
                // A null locale is skipped, not mixed in as 0. So null and a locale whose hash is
                // 0 yield the same result.
                if (ApplicationLocale != null)
                {
                    result = (result * 397) ^ ApplicationLocale.GetHashCode();
                }

                result = (result * 397) ^ AutoUpdate.GetHashCode();
                // These are array reference hashes, matching the reference comparison in Equals.
                // Arrays with equal bytes but different instances hash differently.
                if (PasswordKey != null)
                {
                    result = (result * 397) ^ PasswordKey.GetHashCode();
                }
                if (PasswordSalt != null)
                {
                    result = (result * 397) ^ PasswordSalt.GetHashCode();
                }

                return result;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to compare</param>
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
            // object.Equals on byte arrays compares references, so two separately loaded keys with
            // identical bytes are unequal. The locale comparison is ordinal and case-sensitive.
            return other.IsAdvancedView.Equals(IsAdvancedView) && other.IsRunOnStartup.Equals(IsRunOnStartup) && string.Equals(other.ApplicationLocale, ApplicationLocale) && other.AutoUpdate.Equals(AutoUpdate) && Equals(other.PasswordKey, PasswordKey) && Equals(other.PasswordSalt, PasswordSalt);
        }

        #endregion
    }

    #endregion
}

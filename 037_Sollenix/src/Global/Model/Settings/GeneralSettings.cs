using Sollenix.Commons.Model.Enums;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Sollenix.Commons.Utils;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// Contains general app settings
    /// </summary>
    [DataContract]
    public class GeneralSettings
    {
        /// <summary>
        /// Is autoupdate enabled
        /// </summary>
        [DataMember]
        public bool IsAutoUpdateEnabled { get; set; }

        /// <summary>
        /// Gets or sets the application language
        /// </summary>
        [DataMember]
        public string ApplicationLanguage { get; set; }

        /// <summary>
        /// Gets or sets the setting of filters update period
        /// </summary>
        [DataMember]
        public long FiltersUpdatePeriod { get; set; }

        /// <summary>
        /// Gets or sets debug operating mode.
        /// </summary>
        [DataMember]
        public bool DebugMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to start the Sollenix when an operating system starts
        /// </summary>
        [DataMember]
        public bool IsRunOnStartup { get; set; }

        /// <summary>
        /// Gets or sets the value of the channel to retrieve updates
        /// </summary>
        [DataMember]
        public UpdateChannel UpdateChannel { get; set; }

        /// <summary>
        /// Gets or sets the path to the UserPreferences
        /// </summary>
        [DataMember]
        public string UserPreferencesPath { get; set; }

        /// <summary>
        /// Enables extended trace logging
        /// </summary>
        [DataMember]
        public bool EnableTraceLogs { get; set; }

        /// <summary>
        /// Gets or sets is telemetry enabled
        /// </summary>
        [DataMember]
        public bool IsTelemetryEnabled { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Reflection picks up every public property, so new properties appear in the text
            // without editing this method.
            PropertyInfo[] props = GetType().GetProperties();
            sb.AddPropertiesInfo(props, this);

            return sb.ToString();
        }

        /// <inheritdoc />
        protected bool Equals(GeneralSettings other)
        {
            // Strings are compared with ordinal ==, so language or path values differing only in
            // case are unequal.
            return this.IsAutoUpdateEnabled == other.IsAutoUpdateEnabled &&
                this.ApplicationLanguage == other.ApplicationLanguage &&
                this.FiltersUpdatePeriod == other.FiltersUpdatePeriod &&
                this.DebugMode == other.DebugMode &&
                this.IsRunOnStartup == other.IsRunOnStartup &&
                this.UpdateChannel == other.UpdateChannel &&
                this.UserPreferencesPath == other.UserPreferencesPath &&
                this.EnableTraceLogs == other.EnableTraceLogs &&
                this.IsTelemetryEnabled == other.IsTelemetryEnabled;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The null check comes first so the GetType call below never runs on null.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so a derived settings class never equals a base
            // instance even with the same values.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((GeneralSettings)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Multiplying by 397 overflows routinely, and unchecked keeps that from throwing in
            // checked builds.
            unchecked
            {
                // Every field compared in Equals is hashed here; a field added to one must be
                // added to the other to keep equal objects with equal hashes.
                var hashCode = this.IsAutoUpdateEnabled.GetHashCode();
                // Null strings hash to 0, matching Equals, which treats two nulls as equal.
                hashCode = (hashCode * 397) ^ (this.ApplicationLanguage != null ? this.ApplicationLanguage.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.FiltersUpdatePeriod.GetHashCode();
                hashCode = (hashCode * 397) ^ this.DebugMode.GetHashCode();
                hashCode = (hashCode * 397) ^ this.IsRunOnStartup.GetHashCode();
                // The enum is mixed in as its underlying integer value.
                hashCode = (hashCode * 397) ^ (int)this.UpdateChannel;
                hashCode = (hashCode * 397) ^ (this.UserPreferencesPath != null ? this.UserPreferencesPath.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.EnableTraceLogs.GetHashCode();
                hashCode = (hashCode * 397) ^ this.IsTelemetryEnabled.GetHashCode();
                return hashCode;
            }
        }
    }
}

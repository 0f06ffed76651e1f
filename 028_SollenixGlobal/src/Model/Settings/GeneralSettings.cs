/*
 * Holds the general application settings as a serializable object whose fields carry defaults:
 * auto-update, the useful-ad option and run-on-startup on, language "en-US", a filter update
 * period, debug and trace logging off, and the stable update channel. Each property only reads or
 * writes its backing field, with no checks or side effects. ToString gives a single line for
 * diagnostics that lists most of the fields.
 */
using System;
using System.Runtime.Serialization;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class GeneralSettings
    {
        private bool fEnableAutoUpdate = true;
        private bool fEnableJoinUsefulAd = true;
        /// <summary>
        /// The language is a culture name string; the property setter does not check its value.
        /// </summary>
        private string fApplicationLanguage = "en-US";
        /// <summary>
        /// The default period is a long literal; the setter accepts any value, zero and negatives
        /// included.
        /// </summary>
        private long fFiltersUpdatingPeriod = 43200000L;
        private bool fDebugModeEnabled;
        private bool fRunItemOnStartup = true;
        /// <summary>
        /// Nullable, so null can stand apart from an explicit false; this class never syncs it with
        /// fUpdateChannel.
        /// </summary>
        private bool? fUseBetaChannel;
        /// <summary>
        /// Starts as Stable whatever IsBetaChannel holds, since the two fields are stored
        /// separately.
        /// </summary>
        private UpdateChannel fUpdateChannel = UpdateChannel.Stable;
        /// <summary>
        /// Has no default, so it stays null until assigned.
        /// </summary>
        private string fUserPreferencesPath;
        private bool fEnableTraceLogging;

        [DataMember]
        public bool IsAutoUpdateEnabled
        {
            get { return this.fEnableAutoUpdate; }
            set { this.fEnableAutoUpdate = value; }
        }

        [DataMember]
        public bool IsShowUsefulAdEnabled
        {
            get { return this.fEnableJoinUsefulAd; }
            set { this.fEnableJoinUsefulAd = value; }
        }

        [DataMember]
        public string ApplicationLanguage
        {
            get { return this.fApplicationLanguage; }
            set { this.fApplicationLanguage = value; }
        }

        [DataMember]
        public long FiltersUpdatePeriod
        {
            get { return this.fFiltersUpdatingPeriod; }
            set { this.fFiltersUpdatingPeriod = value; }
        }

        [DataMember]
        public bool DebugMode
        {
            get { return this.fDebugModeEnabled; }
            set { this.fDebugModeEnabled = value; }
        }

        [DataMember]
        public bool IsRunOnStartup
        {
            get { return this.fRunItemOnStartup; }
            set { this.fRunItemOnStartup = value; }
        }

        [DataMember]
        [Obsolete("This property is obsolete. Please use UpdateChannel instead")]
        public bool? IsBetaChannel
        {
            get { return this.fUseBetaChannel; }
            set { this.fUseBetaChannel = value; }
        }

        [DataMember]
        public UpdateChannel UpdateChannel
        {
            get { return this.fUpdateChannel; }
            set { this.fUpdateChannel = value; }
        }

        [DataMember]
        public string UserPreferencesPath
        {
            get { return this.fUserPreferencesPath; }
            set { this.fUserPreferencesPath = value; }
        }

        [DataMember]
        public bool EnableTraceLogs
        {
            get { return this.fEnableTraceLogging; }
            set { this.fEnableTraceLogging = value; }
        }

        public override string ToString()
        {
            // The labels are the field names, not the property names. IsBetaChannel and
            // UserPreferencesPath are left out. The language sits in quotes, so a null one shows
            // as '' because string.Format turns a null argument into an empty string; with the
            // defaults the output begins "fEnableAutoUpdate True, fEnableJoinUsefulAd True,
            // fApplicationLanguage 'en-US'".
            return string.Format(
                "fEnableAutoUpdate {0}," +
                " fEnableJoinUsefulAd {1}," +
                " fApplicationLanguage '{2}'," +
                " fFiltersUpdatingPeriod {3}," +
                " fDebugModeEnabled {4}," +
                " fRunItemOnStartup {5}," +
                " fUpdateChannel {6}," +
                " fEnableTraceLogging {7}",
                this.fEnableAutoUpdate,
                this.fEnableJoinUsefulAd,
                this.fApplicationLanguage,
                this.fFiltersUpdatingPeriod,
                this.fDebugModeEnabled,
                this.fRunItemOnStartup,
                this.fUpdateChannel,
                this.fEnableTraceLogging);
        }
    }
}

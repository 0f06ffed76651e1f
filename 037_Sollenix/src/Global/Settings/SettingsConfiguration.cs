using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Feedback;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Statistics;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Models.Models.Obsolete.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Sollenix.Global.Settings
{
    /// <summary>
    /// Settings configuration class for Http user settings
    /// </summary>
    [DataContract]
    public class SettingsConfiguration : OldSettingsConfiguration
    {
        /// <summary>
        /// Protocol version
        /// </summary>
        [DataMember]
        public string ProtocolVersion { get; set; }

        /// <summary>
        /// Application version
        /// </summary>
        [DataMember]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Scheme version
        /// </summary>
        [DataMember]
        public string SchemeVersion { get; set; }

        /// <summary>
        /// Wizard version
        /// </summary>
        [DataMember]
        public string WizardVersion { get; set; }

        #region Main Sollenix Settings

        /// <summary>
        /// Gets or sets user protection settings
        /// </summary>
        [DataMember]
        public Global.Model.Settings.ProtectionSettings ProtectionSettings { get; set; }

        /// <summary>
        /// Gets or sets user userscript settings
        /// </summary>
        [DataMember]
        public Global.Model.Settings.UserscriptSettings UserscriptSettings { get; set; }

        /// <summary>
        /// Gets or sets user general settings
        /// </summary>
        [DataMember]
        public Global.Model.Settings.GeneralSettings GeneralSettings { get; set; }

        /// <summary>
        /// Gets or sets user advanced settings
        /// </summary>
        [Obsolete("This type is migrating to Sollenix.Global.Model.Settings.WindowsAdvancedSettings in 8.* versions")]
        [DataMember]
        public Global.Model.Settings.AdvancedSettings AdvancedSettings { get; set; }

        /// <summary>
        /// Gets or sets user advanced settings
        /// </summary>
        [DataMember]
        public Global.Model.Protobuf.WindowsAdvancedSettings WindowsAdvancedSettings { get; set; }

        /// <summary>
        /// Gets or sets user network server settings
        /// </summary>
        [DataMember]
        public Global.Model.Settings.NetworkSettings NetworkSettings { get; set; }

        /// <summary>
        /// Gets or sets user DNS filtration features availability
        /// </summary>
        [DataMember]
        public List<DnsFeature> DnsFeatures { get; set; }

        /// <summary>
        /// Gets or sets user DNS servers settings
        /// </summary>
        [DataMember]
        public Global.Model.Settings.DnsSettings DnsSettings { get; set; }

        /// <summary>
        /// Gets or sets user application management settings
        /// </summary>
        [DataMember]
        public Global.Model.Settings.AppManagementSettings AppManagementSettings { get; set; }

        /// <summary>
        /// Gets or sets user wizard settings
        /// </summary>
        [DataMember]
        public Global.Model.Settings.WizardSettings WizardSettings { get; set; }

        /// <summary>
        /// Gets or sets user DNS servers
        /// </summary>
        [DataMember]
        public List<DnsProvider> DnsProviders { get; set; }

        /// <summary>
        /// Gets or sets default userscripts beta paths
        /// </summary>
        [DataMember]
        public List<string> DefaultUserscriptsBetaPaths { get; set; }

        /// <summary>
        /// Gets or sets default userscripts stable paths
        /// </summary>
        [DataMember]
        public List<string> DefaultUserscriptsStablePaths { get; set; }

        /// <summary>
        /// Gets or set substitutes for default userscripts deleted from the SmartDefense list
        /// </summary>
        [DataMember]
        public Dictionary<string, string> DefaultUserscriptsSubstitutes { get; set; }

        /// <summary>
        /// Paths of disabled user scripts
        /// </summary>
        [DataMember]
        public List<string> DisabledUserscriptsPaths { get; set; }

        /// <summary>
        /// Gets or sets legacy userscripts meta data
        /// </summary>
        [DataMember]
        public List<UserscriptInfo> Userscripts { get; set; }

        /// <summary>
        /// GM-properties of userscripts
        /// userscriptId -> (key -> value)
        /// </summary>
        [DataMember]
        public Dictionary<string, Dictionary<string, string>> UserscriptGmProperties { get; set; }

        /// <summary>
        /// Gets or sets the filter lists
        /// </summary>
        [DataMember]
        public Dictionary<DomainsListType, DomainsList> DomainsLists { get; set; }

        /// <summary>
        /// Gets or sets companies that provide trackers
        /// </summary>
        [DataMember]
        public List<Global.Model.Settings.Company> Companies { get; set; }

        /// <summary>
        /// Gets or sets trackers that can be blocked when tracking protection is enabled
        /// </summary>
        [DataMember]
        public List<Global.Model.Settings.Tracker> Trackers { get; set; }

        /// <summary>
        /// Gets or sets applications to whom individual tracking protection settings can be applied
        /// </summary>
        [DataMember]
        public List<Application> Applications { get; set; }

        /// <summary>
        /// Gets or sets tracking protection settings preset
        /// </summary>
        [DataMember]
        public TrackingProtectionSettingsPreset TrackingProtectionSettingsPreset { get; set; }

        /// <summary>
        /// Gets or sets information about user's appreciation of the application (rate us)
        /// </summary>
        [DataMember]
        public RateUsInfo RateUsInfo { get; set; }

        /// <summary>
        /// Gets or sets general settings for tracking protection
        /// </summary>
        [DataMember]
        public GeneralTrackingProtectionSettings GeneralTrackingProtectionSettings { get; set; }

        /// <summary>
        /// Gets or sets settings of statistics collection
        /// </summary>
        [DataMember]
        public StatisticsSettings StatisticsSettings { get; set; }

        /// <summary>
        /// Gets or sets applications that are passed through the proxy list
        /// </summary>
        [DataMember]
        public Dictionary<Global.Model.Settings.ApplicationsListType, List<Global.Model.Settings.KnownApplication>> ApplicationsLists { get; set; }

        /// <summary>
        /// Gets or sets the full list of internet top domains that are considered
        /// browser public suffixes in tracking protection. This list is loaded from filter service.
        /// </summary>
        /// <remarks>
        /// This list is represented by a sorted array of the reversed top domains.
        /// For example, here's the beginning of the list:
        /// [ac, ad, co.ad, aero, af, com.af, net.af, org.af, ...].
        /// The validity of this list can be controlled by versions in filter metadata.
        /// Please see the corresponding code in service.
        /// </remarks>
        [DataMember]
        public List<string> PublicSuffixes { get; set; }

        /// <summary>
        /// Gets or sets settings of annoyances protection
        /// </summary>
        [DataMember]
        public Global.Model.Settings.AnnoyancesSettings AnnoyancesSettings { get; set; }

        #endregion

        /// <summary>
        /// Return full config contents as an indented string
        /// </summary>
        /// <returns>Json-formatted string</returns>
        public override string ToString()
        {
            // The parameterless override always produces indented JSON; callers that need compact
            // output must call ToString(false).
            return ToString(true);
        }

        /// <summary>
        /// Return full config contents as a string
        /// </summary>
        /// <param name="isIndented">Should json be indented</param>
        /// <returns>Json-formatted string</returns>
        public string ToString(bool isIndented)
        {
            // Any serialization failure is logged at verbose level and turned into an empty
            // string, so callers cannot tell an empty config from a failed one and never see the
            // exception.
            try
            {
                // DnsSelect is nullable in service config, so we should fix it for frontend compatibility
                if (DnsSettings != null && DnsSettings.SelectedServer == null)
                {
                    // This mutates the live object as a side effect of ToString: after the call, a
                    // null SelectedServer has been replaced by an empty DnsServer and stays that
                    // way. Callers that test SelectedServer for null will behave differently once
                    // the config has been printed.
                    DnsSettings.SelectedServer = new Global.Model.Dns.DnsServer();
                }

                // A new resolver is built on every call, so the ignore list is always applied to
                // the runtime type of this instance, including derived types.
                var resolver = new IgnorableSerializerContractResolver();
                // These five names are dropped from the output, so the exported JSON never carries
                // them even when the base configuration holds them.
                resolver.Ignore(GetType(), "OS", "OsArch", "OsVersion", "ServiceVersion", "ProductVersion");

                // Reference loops are skipped rather than thrown, so a settings graph that points
                // back to an ancestor still serializes; the looping member is simply left out of
                // the output.
                var serializerSettings = new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    ContractResolver = resolver
                };

                // isIndented only switches the Formatting value; the resolver and loop handling
                // stay the same in both cases.
                return JsonUtilsExt.Serialize(this, isIndented ? Formatting.Indented : Formatting.None, serializerSettings);
            }
            catch (Exception ex)
            {
                // The failure is logged at verbose level only and is not rethrown.
                Logger.Verbose("[SettingsConfiguration.ToString]Exception while trying to serialize settings object:", ex);

                return string.Empty;
            }
        }
    }
}

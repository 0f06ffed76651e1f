/*
 * Holds the service's settings as one mutable object and turns it into JSON text. The private
 * fields hold version strings, protection, userscript, filter subscription, general, advanced,
 * network and DNS data, and each public property reads or replaces one field directly. ToString()
 * delegates to ToString(bool), which sets Newtonsoft's process-wide default serializer settings
 * before serializing the object. Null members are left out of the output, so any section never
 * assigned does not appear in the JSON.
 */
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using System.Collections.Generic;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Settings configuration (service settings from json file config)
    /// </summary>
    public class SettingsConfiguration
    {
        // Backing fields
        private string protocolVersion, applicationVersion, schemeVersion, wizardVersion;
        /// <summary>
        /// Fields start as null, since no constructor or initializer assigns them; code reading
        /// them must handle null until something sets them.
        /// </summary>
        private ProtectionSettings protectionSettings;
        private UserscriptSettings userscriptSettings;
        private List<FilterSubscription> filterSubscriptions;
        private List<FilterSubscriptionGroup> filterSubscriptionGroups;
        private GeneralSettings generalSettings;
        private AdvancedSettings advancedSettings;
        private NetworkSettings networkSettings;
        private List<DnsFeature> dnsFeatures;
        private DnsSettings dnsSettings;
        private List<DnsProvider> dnsProviders;
        private List<string> defaultUserscriptsBetaPaths;
        private List<string> defaultUserscriptsStablePaths;
        private Dictionary<string, string> defaultUserscriptsSubstitutes;
        private List<string> disabledUserscriptsPaths;
        private List<UserscriptInfo> userscripts;
        /// <summary>
        /// Nested map: each outer string key selects its own string-to-string dictionary.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> userscriptGmProperties;
        private List<FilterSubscriptionRules> filterSubscriptionRules;
        private List<int> defaultCommonFiltersSubscription;
        private List<int> defaultExperimentalFiltersSubscription;

        /// <summary>
        /// The properties do no validation or copying: a setter stores the given reference, so
        /// later changes to a list or dictionary passed in are visible through this object, and
        /// null is accepted.
        /// </summary>
        public string ProtocolVersion { get => protocolVersion; set => protocolVersion = value; }
        public string ApplicationVersion { get => applicationVersion; set => applicationVersion = value; }
        public string SchemeVersion { get => schemeVersion; set => schemeVersion = value; }
        public string WizardVersion { get => wizardVersion; set => wizardVersion = value; }
        public ProtectionSettings ProtectionSettings { get => protectionSettings; set => protectionSettings = value; }
        public UserscriptSettings UserscriptSettings { get => userscriptSettings; set => userscriptSettings = value; }
        public List<FilterSubscription> FilterSubscriptions { get => filterSubscriptions; set => filterSubscriptions = value; }
        public List<FilterSubscriptionGroup> FilterSubscriptionGroups { get => filterSubscriptionGroups; set => filterSubscriptionGroups = value; }
        public GeneralSettings GeneralSettings { get => generalSettings; set => generalSettings = value; }
        public AdvancedSettings AdvancedSettings { get => advancedSettings; set => advancedSettings = value; }
        public NetworkSettings NetworkSettings { get => networkSettings; set => networkSettings = value; }
        public List<DnsFeature> DnsFeatures { get => dnsFeatures; set => dnsFeatures = value; }
        public DnsSettings DnsSettings { get => dnsSettings; set => dnsSettings = value; }
        public List<DnsProvider> DnsProviders { get => dnsProviders; set => dnsProviders = value; }
        public List<string> DefaultUserscriptsBetaPaths { get => defaultUserscriptsBetaPaths; set => defaultUserscriptsBetaPaths = value; }
        public List<string> DefaultUserscriptsStablePaths { get => defaultUserscriptsStablePaths; set => defaultUserscriptsStablePaths = value; }
        public Dictionary<string, string> DefaultUserscriptsSubstitutes { get => defaultUserscriptsSubstitutes; set => defaultUserscriptsSubstitutes = value; }
        public List<string> DisabledUserscriptsPaths { get => disabledUserscriptsPaths; set => disabledUserscriptsPaths = value; }
        public List<UserscriptInfo> Userscripts { get => userscripts; set => userscripts = value; }
        public Dictionary<string, Dictionary<string, string>> UserscriptGmProperties { get => userscriptGmProperties; set => userscriptGmProperties = value; }
        public List<FilterSubscriptionRules> FilterSubscriptionRules { get => filterSubscriptionRules; set => filterSubscriptionRules = value; }
        public List<int> DefaultCommonFiltersSubscription { get => defaultCommonFiltersSubscription; set => defaultCommonFiltersSubscription = value; }
        public List<int> DefaultExperimentalFiltersSubscription { get => defaultExperimentalFiltersSubscription; set => defaultExperimentalFiltersSubscription = value; }

        /// <summary>
        /// Normal string representation
        /// </summary>
        public override string ToString()
        {
            // Compact form: with isIndented false the JSON comes out on a single line.
            return ToString(false);
        }

        /// <summary>
        /// Config string representation
        /// </summary>
        public string ToString(bool isIndented)
        {
            // This assigns the global JsonConvert.DefaultSettings rather than passing settings to
            // one call, so every later JsonConvert call in the process that gives no settings of
            // its own also uses this formatting and null handling, until something reassigns it.
            Newtonsoft.Json.JsonConvert.DefaultSettings = () =>
                new Newtonsoft.Json.JsonSerializerSettings { Formatting = isIndented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore };
            // SerializeObject(this) is given no settings, so it uses the defaults set just above.
            // It writes the public properties; the private backing fields are not written again
            // under their own names.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}

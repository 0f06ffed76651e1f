/*
 * Bundles the whole settings state, including version strings, protection, userscript, filter
 * subscription, general, advanced and network settings, into one object and turns it into JSON
 * text. ToString() calls ToString(true) for indented output. The overload sets up Newtonsoft.Json
 * with a contract resolver that drops the bulkier userscript and rule collections, skips reference
 * loops, and returns an empty string if serialization throws.
 */
namespace Sollenix.Global.Model.Settings
{
    using System.Collections.Generic;

    using Sollenix.Global.Model.AdBlocker;
    using Sollenix.Global.Model.Userscripts;

    public class SettingsConfiguration
    {
        public string ProtocolVersion { get; set; }

        public string ApplicationVersion { get; set; }

        public string SchemeVersion { get; set; }

        public ProtectionSettings ProtectionSettings { get; set; }

        public UserscriptSettings UserscriptSettings { get; set; }

        public List<FilterSubscription> FilterSubscriptions { get; set; }

        public List<FilterSubscriptionGroup> FilterSubscriptionGroups { get; set; }

        public GeneralSettings GeneralSettings { get; set; }

        public AdvancedSettings AdvancedSettings { get; set; }
        
        public NetworkSettings NetworkSettings { get; set; }

        public List<string> DefaultUserscriptsBetaPaths { get; set; }

        public List<string> DefaultUserscriptsStablePaths { get; set; }

        public Dictionary<string, string> DefaultUserscriptsSubstitutes { get; set; }

        public List<string> DisabledUserscriptsPaths { get; set; }

        public List<UserscriptInfo> Userscripts { get; set; }

        public Dictionary<string, string> UserscriptGmProperties { get; set; }

        public List<FilterSubscriptionRules> FilterSubscriptionRules { get; set; }

        /// <summary>
        /// To string
        /// </summary>
        /// <returns>String representation</returns>
        public override string ToString()
        {
            // The parameterless form always asks for indented, multi-line JSON.
            return this.ToString(true);
        }

        /// <summary>
        /// To string
        /// </summary>
        /// <param name="isIndented">Boolean flag for text format</param>
        /// <returns>String representation</returns>
        public string ToString(bool isIndented)
        {
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();

                var contractResolver = new Sollenix.Commons.Json.IgnorableSerializerContractResolver();
                
                // Five properties are left out of the text: Userscripts, FilterSubscriptionRules
                // and the three default userscript collections. DisabledUserscriptsPaths,
                // UserscriptGmProperties and FilterSubscriptionGroups are still written.
                contractResolver.Ignore(this.GetType(), new string[] { "Userscripts", "FilterSubscriptionRules", "DefaultUserscriptsBetaPaths", "DefaultUserscriptsStablePaths", "DefaultUserscriptsSubstitutes" });

                // An object that refers back to one already being written is skipped rather than
                // raising a self-referencing loop error.
                jsonSettings.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore;
                jsonSettings.ContractResolver = contractResolver;
                
                return Newtonsoft.Json.JsonConvert.SerializeObject(this, isIndented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, jsonSettings);
            }
            catch (System.Exception ex)
            {
                // Any serialization failure is logged at verbose level and swallowed, so callers
                // get an empty string instead of an exception.
                Commons.Utils.Logger.Verbose("Cannot get string representation of the current instance of the settings configuration, error: {0}", ex);

                return string.Empty;
            }
        }
    }
}

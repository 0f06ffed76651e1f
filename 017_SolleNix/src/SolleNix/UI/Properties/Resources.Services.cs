/*
 * Exposes eight string resources, each read by its key through the shared ResourceManager with the
 * culture from Culture. No value is cached, so every read goes back to the manager and picks up a
 * Culture changed since the last read. GetString returns null when no resource set, after culture
 * fallback, holds the key.
 */
namespace Sollenix.UI.Properties {
    /// <summary>
    ///   Resources the client services read that no other Resources file holds (their .resx data is not in the first commit).
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        /// Each key is the property's own name written out as a string, so renaming a property
        /// without its key makes the lookup miss.
        /// </summary>
        public static string User_rules_saving_exception {
            get {
                // Reads resourceCulture on every call, so a null value falls back to the current
                // UI culture at the time of the read.
                return ResourceManager.GetString("User_rules_saving_exception", resourceCulture);
            }
        }
        
        public static string AdblockingAllowlistFilteringLogName {
            get {
                return ResourceManager.GetString("AdblockingAllowlistFilteringLogName", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionAllWebsites {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionAllWebsites", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionImportant {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionImportant", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionThirdParty {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionThirdParty", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionRemoveparam {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionRemoveparam", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionDnsTypeOption {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionDnsTypeOption", resourceCulture);
            }
        }
        
        public static string AddRuleDialogOptionApp {
            get {
                return ResourceManager.GetString("AddRuleDialogOptionApp", resourceCulture);
            }
        }
    }
}

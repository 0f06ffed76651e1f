namespace Sollenix.UI.Properties {
    /// <summary>
    ///   Resources the client services read that no other Resources file holds (their .resx data is not in the first commit).
    /// </summary>
    public partial class Resources {
        
        public static string User_rules_saving_exception {
            get {
                return ResourceManager.GetString("User_rules_saving_exception", resourceCulture);
            }
        }
        
        public static string AdblockingAllowlistFilteringLogName {
            get {
                return ResourceManager.GetString("AdblockingAllowlistFilteringLogName", resourceCulture);
            }
        }
    }
}

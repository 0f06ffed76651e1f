namespace Sollenix.UI.Properties {
    /// <summary>
    ///   The filtering log details tabs' titles; no other Resources file holds them (the data is not in the first commit).
    /// </summary>
    public partial class Resources {
        
        public static string GeneralFilteringLogRecordDetailsTab {
            get {
                return ResourceManager.GetString("GeneralFilteringLogRecordDetailsTab", resourceCulture);
            }
        }
        
        public static string NetworkFilteringLogRecordDetailsTab {
            get {
                return ResourceManager.GetString("NetworkFilteringLogRecordDetailsTab", resourceCulture);
            }
        }
    }
}

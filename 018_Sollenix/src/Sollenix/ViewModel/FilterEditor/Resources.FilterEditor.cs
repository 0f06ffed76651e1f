namespace Sollenix.UI.Properties {
    /// <summary>
    ///   Resource strings the filter editor reads that no other Resources file holds (their
    ///   text is not in the first commit).
    /// </summary>
    public partial class Resources {
        
        public static string CollectionModificationErrorLogMessage {
            get {
                return ResourceManager.GetString("CollectionModificationErrorLogMessage", resourceCulture);
            }
        }
        
        public static string AdblockerDialogRemoveFilterTitle {
            get {
                return ResourceManager.GetString("AdblockerDialogRemoveFilterTitle", resourceCulture);
            }
        }
        
        public static string AdblockerDialogRemoveFilterDescription {
            get {
                return ResourceManager.GetString("AdblockerDialogRemoveFilterDescription", resourceCulture);
            }
        }
        
        public static string DialogWindowTitle {
            get {
                return ResourceManager.GetString("DialogWindowTitle", resourceCulture);
            }
        }
    }
}

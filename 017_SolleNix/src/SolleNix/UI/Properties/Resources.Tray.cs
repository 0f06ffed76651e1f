namespace Sollenix.UI.Properties {
    /// <summary>
    ///   The resources the tray's list popup formats its "n of m" selector with and the tray tooltip starts with; no other Resources file holds them.
    /// </summary>
    public partial class Resources {
        
        public static string UnsafeRequestSelectorText {
            get {
                return ResourceManager.GetString("UnsafeRequestSelectorText", resourceCulture);
            }
        }

        public static string TaskbarMenuSolleNix {
            get {
                return ResourceManager.GetString("TaskbarMenuSolleNix", resourceCulture);
            }
        }
    }
}

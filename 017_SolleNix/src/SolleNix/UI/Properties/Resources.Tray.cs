namespace Sollenix.UI.Properties {
    /// <summary>
    ///   The resource the tray's list popup formats its "n of m" selector with; no other Resources file holds it.
    /// </summary>
    public partial class Resources {
        
        public static string UnsafeRequestSelectorText {
            get {
                return ResourceManager.GetString("UnsafeRequestSelectorText", resourceCulture);
            }
        }
    }
}

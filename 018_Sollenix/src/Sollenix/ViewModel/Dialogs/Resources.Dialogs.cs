/*
 * Adds eight string properties to the partial Resources class for the dialogs. Each getter calls
 * ResourceManager.GetString with its own name as the key and resourceCulture as the culture.
 * Nothing is cached, so every read looks the text up again.
 */
namespace Sollenix.UI.Properties {
    /// <summary>
    ///   Resource strings the dialogs read that no Resources*.Designer.cs part holds (their text is not in the first commit).
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        /// Because the lookup runs on each get, a change to resourceCulture shows up on the next
        /// read of this title or of any other property here.
        /// </summary>
        public static string ProgressDialogTitle {
            get {
                return ResourceManager.GetString("ProgressDialogTitle", resourceCulture);
            }
        }
        
        public static string DialogsOkButtonText {
            get {
                return ResourceManager.GetString("DialogsOkButtonText", resourceCulture);
            }
        }
        
        public static string DialogsCloseButtonText {
            get {
                return ResourceManager.GetString("DialogsCloseButtonText", resourceCulture);
            }
        }
        
        public static string CustomDialogDefaultTitle {
            get {
                return ResourceManager.GetString("CustomDialogDefaultTitle", resourceCulture);
            }
        }
        
        public static string EditExtensionTitle {
            get {
                return ResourceManager.GetString("EditExtensionTitle", resourceCulture);
            }
        }
        
        public static string CodeEditorGmPropertiesWindowTitle {
            get {
                return ResourceManager.GetString("CodeEditorGmPropertiesWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no dialog prefix. A renamed resource entry must still match this exact
        /// string, as GetString finds text only by that name.
        /// </summary>
        public static string FilterFile {
            get {
                return ResourceManager.GetString("FilterFile", resourceCulture);
            }
        }
            
        public static string CodeEditorWindowTitle {
            get {
                return ResourceManager.GetString("CodeEditorWindowTitle", resourceCulture);
            }
        }
    }
}

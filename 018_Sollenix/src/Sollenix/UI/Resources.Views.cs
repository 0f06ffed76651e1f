/*
 * Adds string accessors to the UI Resources class: byte size units, parental control filter level
 * names, About dialog captions and two labels. Each getter passes its property name as the key to
 * ResourceManager.GetString together with resourceCulture, and it reads the text afresh on every
 * call, so a change of resourceCulture shows in the next read. When resourceCulture is null,
 * GetString uses the current UI culture. When a key is in no resource set, it returns null.
 */
namespace Sollenix.UI.Properties {
    /// <summary>
    ///   The resources 018's views, formatters, helpers and tray read that no other Resources file holds (the data is not in
    ///   the first commit).
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        /// Singular and plural unit names are separate keys, so a size formatter can choose the
        /// form by count; the units run Byte, KByte, MByte, GByte and TByte, and only TByte has no
        /// plural key.
        /// </summary>
        public static string Byte {
            get {
                return ResourceManager.GetString("Byte", resourceCulture);
            }
        }
        
        public static string Bytes {
            get {
                return ResourceManager.GetString("Bytes", resourceCulture);
            }
        }
        
        public static string KByte {
            get {
                return ResourceManager.GetString("KByte", resourceCulture);
            }
        }
        
        public static string KBytes {
            get {
                return ResourceManager.GetString("KBytes", resourceCulture);
            }
        }
        
        public static string MByte {
            get {
                return ResourceManager.GetString("MByte", resourceCulture);
            }
        }
        
        public static string MBytes {
            get {
                return ResourceManager.GetString("MBytes", resourceCulture);
            }
        }
        
        public static string GByte {
            get {
                return ResourceManager.GetString("GByte", resourceCulture);
            }
        }
        
        public static string GBytes {
            get {
                return ResourceManager.GetString("GBytes", resourceCulture);
            }
        }
        
        public static string TByte {
            get {
                return ResourceManager.GetString("TByte", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four parental control level names are distinct keys, one per level, from early
        /// childhood through disabled.
        /// </summary>
        public static string ParentalControlFilterLevelEarlyChildhood {
            get {
                return ResourceManager.GetString("ParentalControlFilterLevelEarlyChildhood", resourceCulture);
            }
        }
        
        public static string ParentalControlFilterLevelYoung {
            get {
                return ResourceManager.GetString("ParentalControlFilterLevelYoung", resourceCulture);
            }
        }
        
        public static string ParentalControlFilterLevelTeen {
            get {
                return ResourceManager.GetString("ParentalControlFilterLevelTeen", resourceCulture);
            }
        }
        
        public static string ParentalControlFilterLevelDisabled {
            get {
                return ResourceManager.GetString("ParentalControlFilterLevelDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        /// Captions of the About dialog: the update notice, the last used version label and the
        /// button text.
        /// </summary>
        public static string AboutDialogUpdateAvailable {
            get {
                return ResourceManager.GetString("AboutDialogUpdateAvailable", resourceCulture);
            }
        }
        
        public static string AboutDialogLastVersionUsed {
            get {
                return ResourceManager.GetString("AboutDialogLastVersionUsed", resourceCulture);
            }
        }
        
        public static string AboutDialogWhatsNewButton {
            get {
                return ResourceManager.GetString("AboutDialogWhatsNewButton", resourceCulture);
            }
        }
        
        public static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled SolleNixDoesNotWork, with a different case from the namespace, and
        /// the lookup uses this exact key.
        /// </summary>
        public static string SolleNixDoesNotWork {
            get {
                return ResourceManager.GetString("SolleNixDoesNotWork", resourceCulture);
            }
        }
    }
}

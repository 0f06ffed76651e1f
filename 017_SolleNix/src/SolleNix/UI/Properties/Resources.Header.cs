/*
 * Holds the ResourceManager and the culture that every Resources property in this partial class
 * passes to GetString. The manager is built on the first read of ResourceManager and kept from
 * then on. A null Culture leaves the choice of language to the ResourceManager, which then uses
 * the current UI culture.
 */
namespace Sollenix.UI.Properties {
    /// <summary>
    ///   The header of the strongly-typed resource class whose properties stand in Resources*.Designer.cs
    ///   (written like Resources_ru's): the resource manager of Sollenix.UI.Properties.Resources and the culture.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set, and is passed unchanged to each lookup.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so no instance is needed to read a string.
        /// </summary>
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name has to match the name of the embedded resources in this
                    // assembly; resources for other cultures are looked up from the same name.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sollenix.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Affects only lookups made after the assignment; strings read earlier keep their
                // language.
                resourceCulture = value;
            }
        }
    }
}

/*
 * Gives typed access to the assembly's embedded resources named Sollenix.Properties.Resources
 * through one ResourceManager created on first use; the Alarm property reads its entry as a
 * stream.
 */
namespace Sollenix.Properties {
    /// <summary>
    ///   The program's own resources (the tray's alarm sound); the resource data is not in the first commit.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built on the first read and kept in the static field, so later
                // reads reuse it and the resource sets it has already loaded.
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Sollenix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.IO.UnmanagedMemoryStream Alarm {
            get {
                // No culture is passed, so the entry is looked up for the current UI culture.
                return ResourceManager.GetStream("Alarm");
            }
        }
    }
}

using Sollenix.Commons.Model.Browsers;
using Sollenix.Global.Model.Enums;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.UI.Annotations;


namespace Sollenix.UI.Model
{
    /// <summary>
    /// Filtered Browser UI
    /// </summary>
    public class FilteredBrowserUI : INotifyPropertyChanged
    {
        /// <summary>
        /// Browser state
        /// </summary>
        private BrowserApplicationState browserState;
        
        /// <summary>
        /// Browser Manifest 
        /// </summary>
        private ExtensionManifest manifest;
        
        /// <summary>
        /// Main Ui application 
        /// </summary>
        private FilteredApplicationUI mainAppInstance;
        
        /// <summary>
        /// Browser application
        /// </summary>
        private FilteredApplicationUI browser;

        /// <summary>
        /// The constructor for filtered browser UI object
        /// </summary>
        /// <param name="mainAppInstance">The main ui application</param>
        /// <param name="manifest">The browser extension</param>
        public FilteredBrowserUI(FilteredApplicationUI mainAppInstance, ExtensionManifest manifest)
        {
            // The constructor stores both values through the properties, but with no subscribers
            // attached yet no notification reaches anyone.
            MainAppInstance = mainAppInstance;
            Manifest = manifest;
        }

        /// <summary>
        /// Gets or sets the Browser state
        /// </summary>
        public BrowserApplicationState BrowserState
        {
            get => browserState;
            set
            {
                if (browserState == value) return;
                browserState = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the main filtered app UI instance
        /// </summary>
        public FilteredApplicationUI MainAppInstance
        {
            // This property reads and writes the browser field; the mainAppInstance field is never
            // assigned.
            get => browser;
            private set => browser = value;
        }

        /// <summary>
        /// Gets or sets the browser manifest
        /// </summary>
        public ExtensionManifest Manifest
        {
            get => manifest;
            set
            {
                // Reference comparison of manifests: an equal but distinct manifest instance still
                // raises a change.
                if (manifest == value) return;
                manifest = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Overrides method for formatting the browser to string
        /// </summary>
        /// <returns>The the browser manifest version and name in string format</returns>
        public override string ToString()
        {
            // Throws if Manifest is null.
            return $"{nameof(Manifest.Version)} = {Manifest.Version}, {nameof(Manifest.Name)} = {Manifest.Name}";
        }

        /// <summary>
        /// Checks if the object is equal to another
        /// </summary>
        /// <param name="obj">The object to compare with current object</param>
        /// <returns>True if the object is equal to the another object, otherwise false</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as FilteredBrowserUI);
        }

        /// <summary>
        /// Checks if the browser is equal to another
        /// </summary>
        /// <param name="other">The browser to compare with current browser</param>
        /// <returns>True if the object is equal to the another object, otherwise false</returns>
        private bool Equals(FilteredBrowserUI other)
        {
            // Equality rests only on the manifest's name, type and version, so two browsers with
            // different states or app instances compare equal. A null manifest, name or version on
            // either side throws.
            return other != null &&
                Manifest.Name.Equals(other.Manifest.Name) &&
                Manifest.Type == other.Manifest.Type &&
                Manifest.Version.Equals(other.Manifest.Version);
        }

        /// <summary>
        /// Gets hashCode of browser properties
        /// </summary>
        /// <returns>Is hashCode value</returns>
        public override int GetHashCode()
        {
            // Hashes the same three manifest fields that Equals compares, keeping equal objects
            // with equal hashes.
            var hashCode = Manifest.Name.GetHashCode();
            // Multiplying by the odd prime 397 before each XOR keeps the position of each field in
            // the hash, so swapped values rarely cancel out; overflow wraps, since the code runs
            // unchecked by default.
            hashCode = (hashCode * 397) ^ ((int)Manifest.Type);
            hashCode = (hashCode * 397) ^ Manifest.Version.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes When property of the event is changed 
        /// </summary>
        /// <param name="propertyName">The property name </param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Null-conditional invoke: raising with no subscribers does nothing, and the property
            // name comes from the calling member.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Holds the network filtering settings shown in the UI. Most setters store the value and then pass
 * the property's name to any registered change handlers. Handlers are not attached through a
 * public event. Callers register and unregister them with AddPropertyChangedHandler and
 * RemovePropertyChangedHandler, which combine them into one private delegate that
 * OnPropertyChanged reads. IsDriverModeUsed, IsProxyModeUsed and NullableSollenixProxyPort are
 * plain auto-properties and never notify.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    public class NetworkSettingsUI
    {
        private bool isFilterHttpsEnabled;
        private bool filterEvCertificates;
        private bool isWfpDriverEnabled;
        private int sollenixProxyPort;
        private ObservableCollection<FilteredApplicationUI> filteredApplications;
        private ObservableCollection<HttpsExclusionUI> httpsExclusions;
        private ObservableCollection<HttpsExclusionUI> evFilterAnywayExclusions;
        private ProxySettingsUI proxySettings;
        private string certificateInstallUrl;
        private FilteringMode filteringMode;
        /// <summary>
        /// Multicast delegate of every handler added through AddPropertyChangedHandler; it is null
        /// until the first one is added and again once all have been removed.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        public FilteringMode FilteringMode
        {
            get { return filteringMode; }
            // Notifies on every assignment, even when the new value equals the old one, so
            // handlers must tolerate repeated values.
            set
            {
                filteringMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Auto-property with no notification, so handlers are not told when this or
        /// IsProxyModeUsed changes.
        /// </summary>
        public bool IsDriverModeUsed { get; set; }
        public bool IsProxyModeUsed { get; set; }

        public bool IsFilterHttpsEnabled
        {
            get { return isFilterHttpsEnabled; }
            set
            {
                isFilterHttpsEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool FilterEvCertificates
        {
            get { return filterEvCertificates; }
            set
            {
                filterEvCertificates = value;
                OnPropertyChanged();
            }
        }

        public bool IsWfpDriverEnabled
        {
            get { return isWfpDriverEnabled; }
            set
            {
                isWfpDriverEnabled = value;
                OnPropertyChanged();
            }
        }

        public int SollenixProxyPort
        {
            get { return sollenixProxyPort; }
            set
            {
                sollenixProxyPort = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Separate from SollenixProxyPort: setting one never updates the other and this one raises
        /// no change event.
        /// </summary>
        public int? NullableSollenixProxyPort { get; set; }

        public ObservableCollection<FilteredApplicationUI> FilteredApplications
        {
            get { return filteredApplications; }
            // Only replacing the whole collection notifies here; items added to or removed from it
            // are reported by the ObservableCollection's own CollectionChanged, not by this class.
            set
            {
                filteredApplications = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<HttpsExclusionUI> HttpsExclusions
        {
            get { return httpsExclusions; }
            set
            {
                httpsExclusions = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<HttpsExclusionUI> EvFilterAnywayExclusions
        {
            get { return evFilterAnywayExclusions; }
            set
            {
                evFilterAnywayExclusions = value;
                OnPropertyChanged();
            }
        }

        public ProxySettingsUI ProxySettings
        {
            get { return proxySettings; }
            set
            {
                proxySettings = value;
                OnPropertyChanged();
            }
        }

        public string CertificateInstallUrl
        {
            get { return certificateInstallUrl; }
            set
            {
                certificateInstallUrl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Appends to the delegate chain, so adding the same handler twice makes it run twice per
        /// change.
        /// </summary>
        internal void AddPropertyChangedHandler(PropertyChangedEventHandler value)
        {
            propertyChanged += value;
        }

        /// <summary>
        /// Removes the last matching occurrence; removing a handler that was never added leaves the
        /// chain unchanged.
        /// </summary>
        internal void RemovePropertyChangedHandler(PropertyChangedEventHandler value)
        {
            propertyChanged -= value;
        }

        /// <summary>
        /// When a setter calls this with no argument, the compiler fills propertyName with that
        /// property's name, for example "SollenixProxyPort".
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Reading the field once into a local keeps the null check and the call on the same
            // delegate, even if a handler is removed in between.
            PropertyChangedEventHandler handler = propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

/*
 * Collects the top-level protection switches shown in the UI, plus two nested settings objects for
 * parental control and stealth mode, into one bindable object. Each switch setter stores a new
 * value and raises PropertyChanged under its own name only when the value differs. The
 * parental-control object is also watched: any property change inside it is raised again here as a
 * change of ParentalControlSettings, so a listener on this object alone learns of edits made
 * deeper down. The stealth-mode object is stored and announced but not watched, so edits inside it
 * raise nothing here.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    public class ProtectionSettingsUI : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Backing fields start false and null, so a new instance reports every feature off and no
        /// nested settings until values are assigned.
        /// </summary>
        private bool _isAdBlockerEnabled;
        private bool _isBrowsingSecurityEnabled;
        private bool _isParentalControlEnabled;
        private bool _isExtensionsEnabled;
        private bool _isStealthModeEnabled;
        /// <summary>
        /// This field's name differs from its property, IsLanguagesFiltersAutoDetectionEnabled. The
        /// notification uses the property name, which is the name bindings must match.
        /// </summary>
        private bool _isLanguagesFilterAutoDetectionEnabled;
        private bool _isAbpFiltersDetectionEnabled;
        private bool _isPopupNotificationsEnabled;
        private bool _isSoundNotificationsEnabled;
        private bool _isAnonymousStatisticEnabled;
        private ParentalControlSettingsUI _parentalControlSettings;
        private StealthModeSettingsUI _stealthModeSettings;

        #endregion // Fields

        #region Public Properties

        public bool IsAdBlockerEnabled
        {
            get { return _isAdBlockerEnabled; }
            set
            {
                if (value != _isAdBlockerEnabled)
                {
                    _isAdBlockerEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsBrowsingSecurityEnabled
        {
            get { return _isBrowsingSecurityEnabled; }
            set
            {
                if (value != _isBrowsingSecurityEnabled)
                {
                    _isBrowsingSecurityEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsParentalControlEnabled
        {
            get { return _isParentalControlEnabled; }
            set
            {
                if (value != _isParentalControlEnabled)
                {
                    _isParentalControlEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsExtensionsEnabled
        {
            get { return _isExtensionsEnabled; }
            set
            {
                if (value != _isExtensionsEnabled)
                {
                    _isExtensionsEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsStealthModeEnabled
        {
            get { return _isStealthModeEnabled; }
            set
            {
                if (value != _isStealthModeEnabled)
                {
                    _isStealthModeEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsLanguagesFiltersAutoDetectionEnabled
        {
            get { return _isLanguagesFilterAutoDetectionEnabled; }
            set
            {
                if (value != _isLanguagesFilterAutoDetectionEnabled)
                {
                    _isLanguagesFilterAutoDetectionEnabled = value;
                    OnPropertyChanged();
                }
            }
        }


        public bool IsAbpFiltersDetectionEnabled
        {
            get { return _isAbpFiltersDetectionEnabled; }
            set
            {
                if (value != _isAbpFiltersDetectionEnabled)
                {
                    _isAbpFiltersDetectionEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsPopupNotificationsEnabled
        {
            get { return _isPopupNotificationsEnabled; }
            set
            {
                if (value != _isPopupNotificationsEnabled)
                {
                    _isPopupNotificationsEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsSoundNotificationsEnabled
        {
            get { return _isSoundNotificationsEnabled; }
            set
            {
                if (value != _isSoundNotificationsEnabled)
                {
                    _isSoundNotificationsEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsAnonymousStatisticEnabled
        {
            get { return _isAnonymousStatisticEnabled; }
            set
            {
                if (value != _isAnonymousStatisticEnabled)
                {
                    _isAnonymousStatisticEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public ParentalControlSettingsUI ParentalControlSettings
        {
            get { return _parentalControlSettings; }
            set
            {
                // Comparison is by reference, so a different instance with equal contents still
                // counts as a change and gets a subscription.
                if (value != _parentalControlSettings)
                {
                    _parentalControlSettings = value;
                    // A null value is stored and announced but has no event to subscribe to, so
                    // the handler is attached only to a non-null instance.
                    if (_parentalControlSettings != null)
                        _parentalControlSettings.PropertyChanged += ParentalControlSettingsOnPropertyChanged;
                    // The notification is raised after the subscription, so a listener that reacts
                    // to it already has later inner changes forwarded.
                    OnPropertyChanged();
                }
            }
        }

        public StealthModeSettingsUI StealthModeSettings
        {
            get { return _stealthModeSettings; }
            set
            {
                // Unlike ParentalControlSettings, no handler is attached here, so only replacing
                // the whole object raises a notification.
                if (value != _stealthModeSettings)
                {
                    _stealthModeSettings = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // Public Properties

        #region Event HAndlers

        /// <summary>
        /// Ignores the sender and which inner property changed. Every inner change becomes one
        /// ParentalControlSettings notification, so toggling one field of the nested object makes
        /// bindings on ParentalControlSettings read the whole object again.
        /// </summary>
        private void ParentalControlSettingsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ParentalControlSettings));
        }

        #endregion // Event Handlers

        #region INotifyPropertyChanged
        
        public event PropertyChangedEventHandler PropertyChanged;

        #region OnPropertyChanged

        /// <summary>
        /// Setters call this without an argument, and CallerMemberName supplies the property name.
        /// The forwarding handler passes the name explicitly because the handler is not itself that
        /// property.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // OnPropertyChanged

        #endregion // INotifyPropertyChanged
    }
}

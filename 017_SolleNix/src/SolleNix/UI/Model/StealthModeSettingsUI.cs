/*
 * Bindable set of stealth-mode options. It holds switches for cookies, WebRTC, caching, browser
 * APIs, request headers, URL stripping, user agent, referrer and IP, plus several Windows options,
 * along with the values that go with some of them. Each setter compares the new value with the
 * stored one and raises PropertyChanged under the property's own name only when they differ. Flags
 * and their companion values are independent fields, and the class keeps no rule tying them
 * together.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollenix.UI.Annotations;

namespace Sollenix.UI.Model
{
    public class StealthModeSettingsUI : INotifyPropertyChanged
    {
        #region Fileds

        /// <summary>
        /// All flags start false, both integer values 0, and the three strings and the parameter
        /// list null, so a new instance describes stealth mode with every option off.
        /// </summary>
        private bool _blockThirdPartyCookies;
        private bool _blockFirstPartyCookies;
        private bool _blockWebRtc;
        private bool _disableThirdPartyCache;
        private bool _blockBrowserPushApi;
        private bool _blockBrowserLocationApi;
        private bool _blockBrowserFlash;
        private bool _removeXClientDataHeader;
        private bool _stripUrl;
        private bool _hideSearchQueries;
        private bool _sendDoNotTrackHeader;
        private bool _removeReferrerFromThirdPartyRequests;
        private bool _hideUserAgent;
        private bool _hideIp;
        private bool _disableWindowsTelemetry;
        private bool _turnOffAdvertisingId;
        private bool _disableWindowsDefender;
        /// <summary>
        /// The integer values have no range check, so zero, negative or very large numbers are
        /// stored as given.
        /// </summary>
        private int _blockThirdPartyCookiesPeriodMin;
        /// <summary>
        /// Its property is BlockFirstPartyCookiesMin, without the Period wording of its third-party
        /// counterpart, and bindings must use that exact name.
        /// </summary>
        private int _blockFirstPartyCookiesMin;
        private string _customUserAgent;
        private string _customReferrer;
        private string _customIp;
        private bool _blockThirdPartyAuthorization;
        /// <summary>
        /// Held by reference: the property hands out this same list, so Add or Remove through it
        /// changes the stored list in place.
        /// </summary>
        private List<string> _strippedUrlParameters;
        private bool _disableWAPPushMessageRoutingService;

        #endregion // Fields

        #region Public properties
        /// <summary>
        /// The cookie switches and their integer values are separate properties, so turning a
        /// switch off leaves its value as it was.
        /// </summary>
        public bool BlockThirdPartyCookies
        {
            get { return _blockThirdPartyCookies; }
            set
            {
                if (value != _blockThirdPartyCookies)
                {
                    _blockThirdPartyCookies = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Compared as ints, so setting the same number again, for example 60 after 60, raises
        /// nothing.
        /// </summary>
        public int BlockThirdPartyCookiesPeriodMin
        {
            get { return _blockThirdPartyCookiesPeriodMin; }
            set
            {
                if (value != _blockThirdPartyCookiesPeriodMin)
                {
                    _blockThirdPartyCookiesPeriodMin = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool BlockFirstPartyCookies
        {
            get { return _blockFirstPartyCookies; }
            set
            {
                if (value != _blockFirstPartyCookies)
                {
                    _blockFirstPartyCookies = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Paired with BlockFirstPartyCookies the same way the previous integer pairs with
        /// BlockThirdPartyCookies, and neither setter checks the other.
        /// </summary>
        public int BlockFirstPartyCookiesMin
        {
            get { return _blockFirstPartyCookiesMin; }
            set
            {
                if (value != _blockFirstPartyCookiesMin)
                {
                    _blockFirstPartyCookiesMin = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>
        /// Each boolean setter compares with != and stores on a difference, so setting true and
        /// then false raises two notifications, while repeating the current value raises none.
        /// </summary>
        public bool BlockWebRtc
        {
            get { return _blockWebRtc; }
            set
            {
                if (value != _blockWebRtc)
                {
                    _blockWebRtc = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool DisableThirdPartyCache
        {
            get { return _disableThirdPartyCache; }
            set
            {
                if (value != _disableThirdPartyCache)
                {
                    _disableThirdPartyCache = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool BlockBrowserPushApi
        {
            get { return _blockBrowserPushApi; }
            set
            {
                if (value != _blockBrowserPushApi)
                {
                    _blockBrowserPushApi = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool BlockBrowserLocationApi
        {
            get { return _blockBrowserLocationApi; }
            set
            {
                if (value != _blockBrowserLocationApi)
                {
                    _blockBrowserLocationApi = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool BlockBrowserFlash
        {
            get { return _blockBrowserFlash; }
            set
            {
                if (value != _blockBrowserFlash)
                {
                    _blockBrowserFlash = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool RemoveXClientDataHeader
        {
            get { return _removeXClientDataHeader; }
            set
            {
                if (value != _removeXClientDataHeader)
                {
                    _removeXClientDataHeader = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// This only turns the option on. Which parameters are stripped is held separately in
        /// StrippedUrlParameters, which is null until assigned.
        /// </summary>
        public bool StripUrl
        {
            get { return _stripUrl; }
            set
            {
                if (value != _stripUrl)
                {
                    _stripUrl = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool HideSearchQueries
        {
            get { return _hideSearchQueries; }
            set
            {
                if (value != _hideSearchQueries)
                {
                    _hideSearchQueries = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool SendDoNotTrackHeader
        {
            get { return _sendDoNotTrackHeader; }
            set
            {
                if (value != _sendDoNotTrackHeader)
                {
                    _sendDoNotTrackHeader = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool RemoveReferrerFromThirdPartyRequests
        {
            get { return _removeReferrerFromThirdPartyRequests; }
            set
            {
                if (value != _removeReferrerFromThirdPartyRequests)
                {
                    _removeReferrerFromThirdPartyRequests = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// HideUserAgent and CustomUserAgent are stored independently, so setting the custom string
        /// does not switch the flag on.
        /// </summary>
        public bool HideUserAgent
        {
            get { return _hideUserAgent; }
            set
            {
                if (value != _hideUserAgent)
                {
                    _hideUserAgent = value;
                    OnPropertyChanged();
                }
            }
        }

        public string CustomUserAgent
        {
            get { return _customUserAgent; }
            set
            {
                // String comparison is by value, so an equal string built elsewhere raises
                // nothing, while null and an empty string count as different.
                if (value != _customUserAgent)
                {
                    _customUserAgent = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Stored independently of RemoveReferrerFromThirdPartyRequests, and the class does not
        /// check its format.
        /// </summary>
        public string CustomReferrer
        {
            get { return _customReferrer; }
            set
            {
                if (value != _customReferrer)
                {
                    _customReferrer = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// HideIp and CustomIp are two fields, so turning HideIp off leaves CustomIp as it was.
        /// </summary>
        public bool HideIp
        {
            get { return _hideIp; }
            set
            {
                if (value != _hideIp)
                {
                    _hideIp = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// No parsing or address check happens here, so any string, null included, is accepted.
        /// </summary>
        public string CustomIp
        {
            get { return _customIp; }
            set
            {
                if (value != _customIp)
                {
                    _customIp = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool BlockThirdPartyAuthorization
        {
            get { return _blockThirdPartyAuthorization; }
            set
            {
                if (value != _blockThirdPartyAuthorization)
                {
                    _blockThirdPartyAuthorization = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<string> StrippedUrlParameters 
        {
            get { return _strippedUrlParameters; }
            set
            {
                // Reference comparison means a new list with the same items still raises a
                // notification. Adding or removing items in the current list raises none, so a
                // listener sees in-place edits only once the list is reassigned.
                if (value != _strippedUrlParameters)
                {
                    _strippedUrlParameters = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// This and the next three properties are switches like the others. The class only stores
        /// and announces them and applies nothing itself.
        /// </summary>
        public bool DisableWindowsTelemetry
        {
            get { return _disableWindowsTelemetry; }
            set
            {
                if (value != _disableWindowsTelemetry)
                {
                    _disableWindowsTelemetry = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool TurnOffAdvertisingId
        {
            get { return _turnOffAdvertisingId; }
            set
            {
                if (value != _turnOffAdvertisingId)
                {
                    _turnOffAdvertisingId = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool DisableWindowsDefender
        {
            get { return _disableWindowsDefender; }
            set
            {
                if (value != _disableWindowsDefender)
                {
                    _disableWindowsDefender = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool DisableWAPPushMessageRoutingService
        {
            get { return _disableWAPPushMessageRoutingService; }
            set
            {
                if (value != _disableWAPPushMessageRoutingService)
                {
                    _disableWAPPushMessageRoutingService = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // Public properties

        #region INotifyPropertyChanged
        
        public event PropertyChangedEventHandler PropertyChanged;

        #region OnPropertyChanged

        /// <summary>
        /// The compiler fills in the calling setter's name, so every notification from this class
        /// carries the name of the property whose setter ran. With no subscribers nothing is
        /// raised.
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

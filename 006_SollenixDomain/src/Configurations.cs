/*
 * Builds the defaults that the rest of the program falls back on: a full ApplicationState with
 * every configuration section filled in, the default protection switches, the default ad-blocking
 * and antiphishing filter lists, and the built-in browser list. Each default is created on the
 * first read of its property and kept in a static field, so every later read returns the same
 * instance and any change made through it is seen by later callers. The default application state
 * takes its Browsers array from DefaultBrowsers, so the two share one array, and its network
 * section reads IsWfpDriverEnabledByDefault while being built.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Culture;
using Sollenix.Commons.Windows;
using Sollenix.Domain.State;
using Sollenix.Domain.ParentalControl;
using FiltrationMode = Sollenix.Domain.Settings.FiltrationMode;
using ProxySettings = Sollenix.Domain.Settings.ProxySettings;

namespace Sollenix.Domain
{
    /// <summary>
    /// Provides helper methods for getting the default configuration
    /// </summary>
    public static class Configurations
    {
        #region Private static variables

        /// <summary>
        /// Lazily filled caches behind the properties below; each stays null until its property is
        /// first read.
        /// </summary>
        private static Browser[] m_DefaultBrowsers;
        private static ApplicationState m_DefaultApplicationState;
        private static List<AntibannerFilter> m_DefaultAntibannerFilters;
        private static List<AntiphishingFilter> m_DefaultAntiphishingFilters;
        private static ProtectionState m_DefaultProtectionState;
        #endregion

        #region Public static properties

        /// <summary>
        /// Gets default browsers
        /// </summary>
        private static Browser[] DefaultBrowsers {
            get {
                // The ?? assignment runs the builder only while the field is null, then stores and
                // returns the result; after that the cached array comes back without being
                // rebuilt.
                return m_DefaultBrowsers ?? (m_DefaultBrowsers = GetDefaultBrowsers());
            }
        }

        /// <summary>
        /// Gets default SOLLENIX state
        /// </summary>
        public static ApplicationState DefaultApplicationState {
            get {
                // Building this state also reads DefaultBrowsers, so the first read here fills the
                // browser cache too, and the state's Browsers property is that same cached array.
                return m_DefaultApplicationState ?? (m_DefaultApplicationState = GetDefaultApplicationState());
            }
        }

        /// <summary>
        /// Gets default protection state
        /// </summary>
        public static ProtectionState DefaultProtectionState {
            get {
                // Returned by reference, so setting a switch on this object changes the default
                // seen by every later reader.
                return m_DefaultProtectionState ?? (m_DefaultProtectionState = GetDefaultProtectionState());
            }
        }

        /// <summary>
        /// Gets list of default filters
        /// </summary>
        public static List<AntibannerFilter> DefaultAntibannerFilters {
            get {
                // Callers get the cached list itself, so adding, removing or editing entries
                // changes the default list for every later reader.
                return m_DefaultAntibannerFilters ?? (m_DefaultAntibannerFilters = GetDefaultAntibannerFilters());
            }
        }

        /// <summary>
        /// Gets the default antiphishing filter list, built once by GetDefaultAntiphishingFilter
        /// and cached like the other defaults.
        /// </summary>
        public static List<AntiphishingFilter> DefaultAntiphishingFilters {
            get
            {
                return m_DefaultAntiphishingFilters ?? (m_DefaultAntiphishingFilters = GetDefaultAntiphishingFilter());
            }
        }

        /// <summary>
        /// Indicates whether current OS supports new filtering mode or not
        /// </summary>
        public static bool IsWfpDriverSupported {
            get {
                // Not cached: the value comes straight from WindowsTools.IsWindows7 on every read.
                return WindowsTools.IsWindows7;
            }
        }

        /// <summary>
        /// Indicates whether new filtering mode is enabled by default or not
        /// </summary>
        public static bool IsWfpDriverEnabledByDefault {
            get {
                // Also not cached; it forwards WorkaroundUtils.IsWfpDriverEnabledByDefault each
                // time, and GetDefaultApplicationState passes it into the network section it
                // builds.
                return WorkaroundUtils.IsWfpDriverEnabledByDefault;
            }
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Gets default browsers
        /// </summary>
        /// <returns>Default browsers.</returns>
        private static Browser[] GetDefaultBrowsers()
        {
            // BrowserId values run 1 to 19, 21 to 25 and 1026 to 1029. Every entry starts enabled
            // and none sets Path, so Path stays null. ExecutableName may list several process
            // names joined by '#', as with Safari's two names or Avant's three, so anything
            // matching processes has to split on that character.
            return new[]
                {
                    new Browser {BrowserId = 1, ExecutableName = "iexplore.exe", IsEnabled = true, Name = "Internet Explorer"},
                    new Browser {BrowserId = 2, ExecutableName = "chrome.exe", IsEnabled = true, Name = "Google Chrome"},
                    new Browser {BrowserId = 3, ExecutableName = "firefox.exe", IsEnabled = true, Name = "Mozilla Firefox"},
                    new Browser {BrowserId = 4, ExecutableName = "safari.exe#webkit2webprocess.exe", IsEnabled = true, Name = "Safari"},
                    new Browser {BrowserId = 5, ExecutableName = "opera.exe", IsEnabled = true, Name = "Opera"},
                    new Browser {BrowserId = 6, ExecutableName = "maxthon.exe", IsEnabled = true, Name = "Maxthon"},
                    new Browser {BrowserId = 7, ExecutableName = "browser.exe#yabrowser.exe", IsEnabled = true, Name = "Yandex.Browser"},
                    new Browser {BrowserId = 8, ExecutableName = "netscape.exe", IsEnabled = true, Name = "Netscape Navigator"},
                    new Browser {BrowserId = 9, ExecutableName = "flock.exe", IsEnabled = true, Name = "Flock"},
                    new Browser {BrowserId = 10, ExecutableName = "iron.exe", IsEnabled = true, Name = "SRWare Iron"},
                    new Browser {BrowserId = 11, ExecutableName = "lunascape.exe", IsEnabled = true, Name = "Lunascape"},
                    new Browser {BrowserId = 12, ExecutableName = "kmeleon.exe#k-meleon.exe", IsEnabled = true, Name = "K-Meleon"},
                    new Browser {BrowserId = 13, ExecutableName = "greenbrowser.exe", IsEnabled = true, Name = "GreenBrowser"},
                    new Browser {BrowserId = 14, ExecutableName = "orca.exe", IsEnabled = true, Name = "Orca"},
                    new Browser {BrowserId = 15, ExecutableName = "myie.exe", IsEnabled = true, Name = "MyIE"},
                    new Browser {BrowserId = 16, ExecutableName = "dragon.exe", IsEnabled = true, Name = "Comodo Dragon"},
                    new Browser {BrowserId = 17, ExecutableName = "seamonkey.exe", IsEnabled = true, Name = "SeaMonkey"},
                    new Browser {BrowserId = 18, ExecutableName = "palemoon.exe", IsEnabled = true, Name = "Pale Moon"},
                    new Browser {BrowserId = 19, ExecutableName = "avant.exe#ybrowser.exe#xbrowser.exe", IsEnabled = true, Name = "Avant"},
                    new Browser {BrowserId = 21, ExecutableName = "nichrome.exe", IsEnabled = true, Name = "Nichrome"},
                    new Browser {BrowserId = 22, ExecutableName = "SBRender.exe", IsEnabled = true, Name = "FlashPeak SlimBrowser"},
                    new Browser {BrowserId = 23, ExecutableName = "waterfox.exe", IsEnabled = true, Name = "Waterfox"},
                    new Browser {BrowserId = 24, ExecutableName = "sleipnir_engine_cv.exe", IsEnabled = true, Name = "Sleipnir"},
                    new Browser {BrowserId = 25, ExecutableName = "QtWeb.exe", IsEnabled = true, Name = "QtWeb Internet Browser"},
                    new Browser {BrowserId = 1026, ExecutableName = "icedragon.exe", IsEnabled = true, Name = "Comodo IceDragon"},
                    new Browser {BrowserId = 1027, ExecutableName = "cyberfox.exe", IsEnabled = true, Name = "CyberFox Browser"},
                    new Browser {BrowserId = 1028, ExecutableName = "tbb-firefox.exe", IsEnabled = true, Name = "Tor"},
                    new Browser {BrowserId = 1029, ExecutableName = "amigo.exe", IsEnabled = true, Name = "Amigo"}
                };
        }

        /// <summary>
        /// Gets default SOLLENIX state
        /// </summary>
        /// <returns>Default SOLLENIX state.</returns>
        private static ApplicationState GetDefaultApplicationState()
        {
            // Fills every section explicitly. The locale is resolved when this runs, so the cached
            // default keeps whatever locale was chosen on the first read. The antiphishing flags
            // repeat the all-true values that AntiphishingConfiguration's default constructor
            // already sets. The antibanner section sets its flags here because that class's
            // default constructor leaves them false, and here only the assistant and filter
            // detection start on, with IsAssistantFirstStart true. Parental control starts with
            // safe search on, executable download blocking off and the Young sensitivity level.
            return new ApplicationState
                {
                    Configuration = new Configuration
                        {
                            CommonConfiguration = new CommonConfiguration()
                            {
                                IsAdvancedView = false,
                                IsRunOnStartup = true,
                                ApplicationLocale = Localization.GetAppropriateLocale(null).ShortName,
                                AutoUpdate = true
                            },
                            AntibannerConfiguration = new AntibannerConfiguration()
                            {
                                IsAssistantEnabled = true,
                                IsFilterDetectionEnabled = true,
                                IsAssistantLeftOriented = false,
                                IsAssistantUpOriented = false,
                                IsAssistantLargeIcon = false,
                                IsAssistantFirstStart = true
                            },
                            AntiphishingConfiguration = new AntiphishingConfiguration()
                            {
                                NeedToShowUnsafeRequestBlocked = true,
                                SendAnonymousStatistic = true,
                                IsSoundAlertsUsed = true
                            },
                            NetworkConfiguration = new NetworkConfiguration(FiltrationMode.Redirect, ProxySettings.UseDefaultProxy, true, IsWfpDriverEnabledByDefault),
                            ParentalControlConfiguration = new ParentalControlConfiguration()
                            {
                                IsBlockDownloadExecutable = false,
                                IsSafeSearchEnabled = true,
                                SelectedSensitivityLevel = ParentalControlSensitivity.Young,
                            },
                            Browsers = DefaultBrowsers
                        }
                };
        }

        /// <summary>
        /// Gets default list of filters
        /// </summary>
        /// <returns>Default list of filters.</returns>
        private static List<AntibannerFilter> GetDefaultAntibannerFilters()
        {
            // FilterId 0 is the only entry with a null Version; every other one starts at version
            // 0.0.0.0. Only filters 0, 2 and 3 start enabled, and both timestamps are
            // DateTime.MinValue for every entry. The list is not in FilterId order (0, 2, 1, 3, 4,
            // 6, 5, 7, ...), so code that walks it by position sees this sequence.
            return new List<AntibannerFilter>()
                {
                    new AntibannerFilter { FilterId = 0, IsEnabled = true, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = null },
                    new AntibannerFilter { FilterId = 2, IsEnabled = true, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },

                    new AntibannerFilter { FilterId = 1, IsEnabled = false, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },
                    new AntibannerFilter { FilterId = 3, IsEnabled = true, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },
                    new AntibannerFilter { FilterId = 4, IsEnabled = false, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },
                    new AntibannerFilter { FilterId = 6, IsEnabled = false, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },
                    new AntibannerFilter { FilterId = 5, IsEnabled = false, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },
                    new AntibannerFilter { FilterId = 7, IsEnabled = false, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },
                    new AntibannerFilter { FilterId = 8, IsEnabled = false, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },
                    new AntibannerFilter { FilterId = 9, IsEnabled = false, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" },
                    new AntibannerFilter { FilterId = 10, IsEnabled = false, LastUpdateTime = DateTime.MinValue, LastCheckTime = DateTime.MinValue, Version = "0.0.0.0" }
                };
        }

        /// <summary>
        /// Gets default protection state
        /// </summary>
        /// <returns>Default state for SOLLENIX protection.</returns>
        private static ProtectionState GetDefaultProtectionState()
        {
            // Ad blocking and browsing security start on and parental control starts off; the
            // record uses Id 0.
            return new ProtectionState
                {
                    Id = 0,
                    IsAdblockerEnabled = true,
                    IsBrowsingSecurityEnabled = true,
                    IsParentalControlEnabled = false
                };
        }

        /// <summary>
        /// Gets default antiphishing filters
        /// </summary>
        /// <returns>Default list of filters.</returns>
        private static List<AntiphishingFilter> GetDefaultAntiphishingFilter()
        {
            // Two of the four named lists start enabled and two start disabled; the name is the
            // primary key column of AntiphishingFilter, so each name must stay unique.
            return new List<AntiphishingFilter>()
                {
                    new AntiphishingFilter { Name= "sollenix-phishing-shavar", IsEnabled = true },
                    new AntiphishingFilter { Name= "sollenix-malware-shavar", IsEnabled = true },
                    new AntiphishingFilter { Name= "googpub-phish-shavar", IsEnabled = false },
                    new AntiphishingFilter { Name= "goog-malware-shavar", IsEnabled = false }
                };
        }
        #endregion
    }
}

/*
 * Supplies the built-in starting values for the application's settings: a fixed table of browser
 * executables, a list of host names exempt from HTTPS handling, a default application state, a
 * default protection state and a default anti-phishing filter list. The three state-like defaults
 * are built lazily: each public property checks its private backing field, builds the object on
 * its first read and returns that same instance afterwards. The default application state takes in
 * the browser table, the current locale and the WFP default flag at the moment it is first built,
 * so those inputs are frozen into the cached copy.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Culture;
using Sollenix.Commons.Windows;
using Sollenix.Domain.Safebrowsing;
using Sollenix.Domain.State;

namespace Sollenix.Domain.Settings
{
    /// <summary>
    /// Default settings
    /// </summary>
    public static class ConfigurationDefaults
    {
        /// <summary> List of web browsers for which Sollenix provides Https filtering </summary>
        private static readonly Browser[] browsers =
        {
            new Browser { BrowserId = 1, ExecutableName = "iexplore.exe", IsEnabled = true, Name = "Internet Explorer" },
            new Browser { BrowserId = 2, ExecutableName = "microsoftedge.exe", IsEnabled = true, Name = "Microsoft Edge" },
            new Browser { BrowserId = 3, ExecutableName = "chrome.exe", IsEnabled = true, Name = "Google Chrome" },
            new Browser { BrowserId = 4, ExecutableName = "firefox.exe", IsEnabled = true, Name = "Mozilla Firefox" },
            new Browser { BrowserId = 5, ExecutableName = "safari.exe", IsEnabled = true, Name = "Safari" },
            new Browser { BrowserId = 6, ExecutableName = "opera.exe", IsEnabled = true, Name = "Opera" },
            new Browser { BrowserId = 7, ExecutableName = "launcher.exe", IsEnabled = true, Name = "Opera touch" },
            new Browser { BrowserId = 8, ExecutableName = "yandex.exe", IsEnabled = true, Name = "Yandex" },
            new Browser { BrowserId = 9, ExecutableName = "ubrowser.exe", IsEnabled = true, Name = "UC browser"},
            new Browser { BrowserId = 10, ExecutableName = "brave.exe", IsEnabled = true, Name = "Brave" },
            new Browser { BrowserId = 11, ExecutableName = "vivaldi.exe", IsEnabled = true, Name = "Vivaldi" },
            new Browser { BrowserId = 12, ExecutableName = "browser.exe", IsEnabled = true, Name = "Chromium" },
            new Browser { BrowserId = 13, ExecutableName = "coccoc.exe", IsEnabled = true, Name = "Cốc Cốc" },
            new Browser { BrowserId = 14, ExecutableName = "dragon.exe", IsEnabled = true, Name = "CentBrowser" },
            new Browser { BrowserId = 15, ExecutableName = "twinkstar.exe", IsEnabled = true, Name = "Titan" },
            new Browser { BrowserId = 16, ExecutableName = "blisk.exe", IsEnabled = true, Name = "Blisk" },
            new Browser { BrowserId = 17, ExecutableName = "mxplay.exe", IsEnabled = true, Name = "Maxthon" },
            new Browser { BrowserId = 18, ExecutableName = "slimjet.exe", IsEnabled = true, Name = "Slimjet" },
            new Browser { BrowserId = 19, ExecutableName = "surf.exe", IsEnabled = true, Name = "Secure Browser" },
            new Browser { BrowserId = 21, ExecutableName = "epic.exe", IsEnabled = true, Name = "Epic Privacy Browser" },
            new Browser { BrowserId = 22, ExecutableName = "waterfox.exe", IsEnabled = true, Name = "Waterfox" },
            new Browser { BrowserId = 23, ExecutableName = "avast.exe", IsEnabled = true, Name = "Avast browser" },
            new Browser { BrowserId = 24, ExecutableName = "aviator.exe", IsEnabled = true, Name = "Aviator" },
            new Browser { BrowserId = 25, ExecutableName = "tbrowser.exe", IsEnabled = true, Name = "TenBrowser" },
            new Browser { BrowserId = 1026, ExecutableName = "launch.exe", IsEnabled = true, Name = "Dolphin" },
            new Browser { BrowserId = 1027, ExecutableName = "seamonkey.exe", IsEnabled = true, Name = "SeaMonkey" },
            new Browser { BrowserId = 1028, ExecutableName = "srwareiron.exe", IsEnabled = true, Name = "SRWare Iron" },
            new Browser { BrowserId = 1029, ExecutableName = "chedot.exe", IsEnabled = true, Name = "Chedot" },
            new Browser { BrowserId = 1030, ExecutableName = "qqbrowser.exe", IsEnabled = true, Name = "QQ Browser" },
            new Browser { BrowserId = 1031, ExecutableName = "mst.exe", IsEnabled = true, Name = "Mail.ru Atom" },
            new Browser { BrowserId = 1032, ExecutableName = "811chrome.exe", IsEnabled = true, Name = "Chromium GOST" },
        };

        /// <summary>
        /// Cache for DefaultApplicationState, null until that property is first read. After that it
        /// holds the one instance every caller receives, so a caller that changes its members
        /// changes the default that later callers see.
        /// </summary>
        private static ApplicationState _defaultApplicationState;

        /// <summary>
        /// Cache for DefaultProtectionState, filled on first read by the null-coalescing assignment
        /// in its getter and reused afterwards.
        /// </summary>
        private static ProtectionState _defaultProtectionState;

        /// <summary>
        /// Cache for DefaultAntiphishingFilters. The list it holds is the same mutable List
        /// returned to every caller, so entries added or removed through it persist.
        /// </summary>
        private static List<AntiphishingFilter> _defaultAntiphishingFilters;

        /// <summary>
        /// readonly fixes only the field reference: the List itself stays mutable, so any Add or
        /// Remove through this field is visible to every reader for the life of the process.
        /// Entries are bare host names with no scheme or path, and a few hosts appear both as a
        /// parent domain and as separate subdomains.
        /// </summary>
        public static readonly List<String> HttpsExclusions = new List<string>
        {
            "teredo.ipv6.microsoft.com", // Force Teredo to work just by resolving this name.
            "yastatic.net", // Yandex service required for some services.
            "sollenix.com", // Required for SolleNix to update.
            "adcash.com", // Used by some video online services.
            "translate.google.com", // Translation service.
            "translate.googleapis.com", // Translation service.
            "afs.googlesyndication.com", // Google ads, adsense.
            "paddle.com", // Payment system service.
            "plausible.io", // Analytics script.
            "hcaptcha.com", // captcha
            "accounts.google.com",
            "www.google.com",
            "apis.google.com",
            "www.googletagmanager.com",
            "www.gstatic.com",

            // Porn exceptions
            "mygf.chat", // mygf.chat uses js-challenge without an onclick handler, and Chrome sometimes doesn't wait for the cookie setting to be completed via js before redirecting to the site home page.
            "photofap.chat", // photofap.chat uses js-challenge without an onclick handler, and Chrome sometimes doesn't wait for the cookie setting to be completed via js before redirecting to the site home page.
            "porn24.tv", // porn24.tv uses scripts on the site ko-fi.com
            "ko-fi.com", 
            "strippchat.com",   // Fast and full https-filtering slows down the page loading
            "stripchat.com",
            "images.stripchat.com",
            "static.stripchat.com",
            "support.stripchat.com",
            "assets.highwebmedia.com",
            "cdn.stripchat.com",
            "images.highwebmedia.com",
            "akamaized.net"
        };

        /// <summary>  Default application state. </summary>
        public static ApplicationState DefaultApplicationState
        {
            // Each read after the first returns the cached object without rebuilding it.
            get
            {
                // The ?? returns the cached state when it is present; otherwise the assignment
                // inside the parentheses builds, stores and returns it in one expression.
                // Everything below is evaluated only on that first build: the locale comes from
                // Localization.GetAppropriateLocale(null) at that moment, and
                // httpsFiltrationEnabled takes the current IsWfpDriverEnabledByDefault value, so
                // later changes to either are not reflected. Browsers receives a reference to the
                // static array rather than a copy, so edits to its elements show through both.
                // Filter auto-update starts off while application auto-update starts on.
                return _defaultApplicationState ?? (_defaultApplicationState = new ApplicationState
                {
                    Configuration = new Configuration
                    {
                        CommonConfiguration = new CommonConfiguration(
                            autoFiltersUpdateEnabled: false,
                            autoUpdateEnabled: true,
                            locale: Localization.GetAppropriateLocale(null).ShortName,
                            fixApiHooksWorkflowEnabled: true),
                        AntibannerConfiguration = new AntibannerConfiguration
                        {
                            IsAssistantEnabled = true,
                            IsFilterDetectionEnabled = true
                        },
                        AntiphishingConfiguration = new AntiphishingConfiguration(
                            isEnabled: true, usePhishingSite: true, useMalwareSite: true),
                        NetworkConfiguration = new NetworkConfiguration(
                            filtrationMode: FiltrationMode.Redirect,
                            proxySettings: ProxySettings.UseDefaultProxy,
                            browserExtensionEnabled: true,
                            httpsFiltrationEnabled: IsWfpDriverEnabledByDefault),

                        ParentalControlConfiguration = new Sollenix.Domain.ParentalControl.ParentalControlConfiguration
                        {
                            IsBlockDownloadExecutable = false,
                            IsSafeSearchEnabled = true,
                            SelectedSensitivityLevel = Sollenix.Domain.ParentalControl.ParentalControlSensitivity.Young
                        },
                        Browsers = browsers
                    }
                });
            }
        }

        /// <summary> Default protection state. </summary>
        public static ProtectionState DefaultProtectionState
        {
            // As with the application state, the first read builds the object and every later read
            // returns that same instance.
            get
            {
                // Parental control is switched off here even though the default application
                // configuration carries parental-control settings (safe search on, Young
                // sensitivity), so the defaults pair configured parental-control settings with the
                // feature itself disabled. Id is set to 0 explicitly.
                return _defaultProtectionState ?? (_defaultProtectionState = new ProtectionState
                {
                    IsAdblockerEnabled = true,
                    IsBrowsingSecurityEnabled = true,
                    IsParentalControlEnabled = false,
                    Id = 0
                });
            }
        }

        // The names of the anti-phishing list/s used by default.
        public static List<AntiphishingFilter> DefaultAntiphishingFilters => _defaultAntiphishingFilters ??
                                                                            (_defaultAntiphishingFilters =
                                        new List<AntiphishingFilter>
                                        {
                                            new AntiphishingFilter
                                            {
                                                // Both default filters are created enabled, their
                                                // names are kept exactly as written, and the list is
                                                // built once and then cached in
                                                // _defaultAntiphishingFilters.
                                                Name = "cert.gov.ua.txt-dns",
                                                IsEnabled = true
                                            },
                                            new AntiphishingFilter
                                            {
                                                Name = "csirt.gov.lt.txt-dns",
                                                IsEnabled = true
                                            },
                                        }); 

        /// <summary>
        /// Checks if the WFP driver is supported.
        /// </summary>
        public static bool IsWfpDriverSupported => WindowsTools.IsWindows7;

        /// <summary>
        /// Unlike IsWfpDriverSupported, which reads WindowsTools.IsWindows7, this flag is delegated
        /// entirely to WorkaroundUtils. Both are expression-bodied, so they are re-evaluated on
        /// every read, but DefaultApplicationState captures this value only once, when it is first
        /// built.
        /// </summary>
        public static bool IsWfpDriverEnabledByDefault => WorkaroundUtils.IsWfpDriverEnabledByDefault;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sollenix.Commons;
using Sollenix.Commons.Model.Browsers;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Events;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Json;
using SolleNix.Utils.Threading;
using SolleNix.Utils.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using CollectionUtils = SolleNix.Utils.Base.Collections.CollectionUtils;

namespace Sollenix.Service.Browsers
{
    /// <inheritdoc />
    public class BrowserService : IBrowserService, IDisposable
    {
        /// <summary>
        /// Communication service
        /// </summary>
        private readonly ICommunicationService _communicationService;

        /// <summary>
        /// Lock object
        /// </summary>
        private readonly object _lock = new();

        /// <summary>
        /// Manifest updated key
        /// </summary>
        private const string UpdateManifestKey = "UpdateManifest";

        /// <summary>
        /// Default browser check timeout in milliseconds
        /// </summary>
        private const int DefaultBrowserCheckTimeout = 1000;

        /// <summary>
        /// Browser enabled string flag
        /// </summary>
        private const string BrowserEnabledFlag = "1";

        /// <summary>
        /// Browser disabled string flag
        /// </summary>
        private const string BrowserDisabledFlag = "0";

        /// <summary>
        /// Disable reasons
        /// </summary>
        private const string DisableReasonsProperty = "disable_reasons";

        /// <summary>
        /// State
        /// </summary>
        private const string ExtensionStateProperty = "state";

        #region Browsers constants

        /// <summary>
        /// Yandex secure preferences path (with placeholder)
        /// </summary>
        private const string YandexSecurePreferencesPath = @"%LOCALAPPDATA%\Yandex\YandexBrowser\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Yandex local state path
        /// </summary>
        private const string YandexLocalStatePath = @"%LOCALAPPDATA%\Yandex\YandexBrowser\User Data\Local State";

        /// <summary>
        /// Brave secure preferences path (with placeholder)
        /// </summary>
        private const string BraveSecurePreferencesPath = @"%LOCALAPPDATA%\BraveSoftware\Brave-Browser\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Brave local state path
        /// </summary>
        private const string BraveLocalStatePath = @"%LOCALAPPDATA%\BraveSoftware\Brave-Browser\User Data\Local State";

        /// <summary>
        /// Brave Origin secure preferences path (with placeholder)
        /// </summary>
        private const string BraveOriginSecurePreferencesPath = @"%LOCALAPPDATA%\BraveSoftware\Brave-Origin\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Brave Origin local state path
        /// </summary>
        private const string BraveOriginLocalStatePath = @"%LOCALAPPDATA%\BraveSoftware\Brave-Origin\User Data\Local State";

        /// <summary>
        /// Cent browser secure preferences path (with placeholder)
        /// </summary>
        private const string CentSecurePreferencesPath = @"%LOCALAPPDATA%\CentBrowser\User Data\{0}\Preferences";

        /// <summary>
        /// Cent browser local state path
        /// </summary>
        private const string CentLocalStatePath = @"%LOCALAPPDATA%\CentBrowser\User Data\Local State";

        /// <summary>
        /// 360 Sefe browser secure preferences path (with placeholder)
        /// </summary>
        private const string SefeSecurePreferencesPath = @"%AppData%\360se6\User Data\{0}\Preferences";

        /// <summary>
        /// 360 Sefe browser local state path
        /// </summary>
        private const string SefeLocalStatePath = @"%AppData%\360se6\User Data\Local State";

        /// <summary>
        /// Chromium secure preferences path (with placeholder)
        /// </summary>
        private const string ChromiumSecurePreferencesPath = @"%LOCALAPPDATA%\Chromium\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Chromium local state path
        /// </summary>
        private const string ChromiumLocalStatePath = @"%LOCALAPPDATA%\Chromium\User Data\Local State";

        /// <summary>
        /// Format with indicated extension id json path
        /// </summary>
        internal const string BraveSecurePreferencesExtensionsSettingsPathFormat = "$.extensions.settings['{0}']";

        /// <summary>
        /// Chrome last seen profile json path
        /// </summary>
        private const string ChromeLastSeenProfileSettingpath = "$.profile.last_used";

        /// <summary>
        /// Google Chrome secure preferences path (with placeholder)
        /// </summary>
        private const string ChromeSecurePreferencesPath = @"%LOCALAPPDATA%\Google\Chrome\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Google Chrome local state preferences path
        /// </summary>
        private const string ChromeLocalStatePath = @"%LOCALAPPDATA%\Google\Chrome\User Data\Local State";

        /// <summary>
        /// Default profile name of Chromium-based browsers
        /// </summary>
        private const string DefaultProfileName = "Default";

        /// <summary>
        /// Sidekick secure preferences path (with placeholder)
        /// </summary>
        private const string SidekickSecurePreferencesPath = @"%LOCALAPPDATA%\Sidekick\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Sidekick local state path
        /// </summary>
        private const string SidekickLocalStatePath = @"%LOCALAPPDATA%\Sidekick\User Data\Local State";

        /// <summary>
        /// Regex patter to read profiles.ini files in Mozilla family browsers
        /// </summary>
        private const string InstallersProfilesRegexPattern = @"\[Install[0-9a-zA-Z]+\][^\[]+Default=([^\n]+)";

        /// <summary>
        /// Regex patter to read profiles.ini files in Mozilla family browsers
        /// </summary>
        private const string ProfilesRegexPattern = @"\[Profile[0-9]+\][^\[]+IsRelative=([0-1])[^\[]+\bPath\b=([^\n]+)";

        /// <summary>
        /// Extensions file in Firefox
        /// </summary>
        private const string FirefoxExtensionsFile = "extensions.json";

        /// <summary>
        /// Format for checking if the extension is installed in firefox
        /// </summary>
        private const string FirefoxExtensionJsonPath = "$.addons[?(@.id == '{0}')]";

        /// <summary>
        /// The path to the profiles.ini file in the Firefox
        /// </summary>
        private const string FirefoxProfilesDirectoryPath = @"%APPDATA%\Mozilla\Firefox\profiles.ini";

        /// <summary>
        /// The path to the secure preferences file of the root Opera profile
        /// </summary>
        private const string OperaProfilesDirectoryPath = @"%APPDATA%\Opera Software\Opera Stable\Secure Preferences";

        /// <summary>
        /// Format of the extension settings json path in the Opera
        /// </summary>
        internal const string OperaExtensionSettingsPath = "$.extensions.opsettings['{0}']";

        /// <summary>
        /// Opera secure preferences file path
        /// </summary>
        private const string OperaSecurePreferencesPath = @"%APPDATA%\Opera Software\Opera Stable\{0}\Secure Preferences";

        /// <summary>
        /// Opera local state path
        /// </summary>
        private const string OperaLocalStatePath = @"%APPDATA%\Opera Software\Opera Stable\Local State";

#pragma warning disable
        /// <summary>
        /// Microsoft edge secure preferences path (with placeholder)
        /// </summary>
        private const string MsEdgeSecurePreferencesPath = @"%LOCALAPPDATA%\Microsoft\Edge\User Data\{0}\Secure Preferences";
#pragma warning restore

        /// <summary>
        /// Microsoft edge local state path
        /// </summary>
        private const string MsEdgeLocalStatePath = @"%LOCALAPPDATA%\Microsoft\Edge\User Data\Local State";

        /// <summary>
        /// Vivaldi secure preferences path (with placeholder)
        /// </summary>
        private const string VivaldiSecurePreferencesPath = @"%LOCALAPPDATA%\Vivaldi\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Vivaldi local state path
        /// </summary>
        private const string VivaldiLocalStatePath = @"%LOCALAPPDATA%\Vivaldi\User Data\Local State";

        /// <summary>
        /// The path to the profiles.ini file in the Waterfox
        /// </summary>
        private const string WaterfoxProfilesDirectoryPath = @"%APPDATA%\Waterfox\profiles.ini";

        /// <summary>
        /// The path to the profiles.ini file in the Floorp
        /// </summary>
        private const string FloorpProfilesDirectoryPath = @"%APPDATA%\Floorp\profiles.ini";

        /// <summary>
        /// The path to the profiles.ini file in the Zen
        /// </summary>
        private const string ZenProfilesDirectoryPath = @"%APPDATA%\zen\profiles.ini";

        /// <summary>
        /// The path to the profiles.ini file in the Cliqz
        /// </summary>
        private const string CliqzProfilesDirectoryPath = @"%APPDATA%\Cliqz\profiles.ini";

        /// <summary>
        /// Thorium local state path
        /// </summary>
        private const string ThoriumLocalStatePath = @"%LOCALAPPDATA%\Thorium\User Data\Local State";

        /// <summary>
        /// Thorium secure preferences path (with placeholder)
        /// </summary>
        private const string ThoriumPreferencesPath = @"%LOCALAPPDATA%\Thorium\User Data\{0}\Preferences";

        /// <summary>
        /// Catsxp secure preferences path (with placeholder)
        /// </summary>
        private const string CatsxpSecurePreferencesPath = @"%LOCALAPPDATA%\CatsxpSoftware\Catsxp-Browser\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Catsxp local state path
        /// </summary>
        private const string CatsxpLocalStatePath = @"%LOCALAPPDATA%\CatsxpSoftware\Catsxp-Browser\User Data\Local State";

        /// <summary>
        /// Comet secure preferences path (with placeholder)
        /// </summary>
        private const string CometSecurePreferencesPath = @"%LOCALAPPDATA%\Perplexity\Comet\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Comet local state path
        /// </summary>
        private const string CometLocalStatePath = @"%LOCALAPPDATA%\Perplexity\Comet\User Data\Local State";

        /// <summary>
        /// Helium secure preferences path (with placeholder)
        /// </summary>
        private const string HeliumSecurePreferencesPath = @"%LOCALAPPDATA%\imput\Helium\User Data\{0}\Secure Preferences";

        /// <summary>
        /// Helium local state path
        /// </summary>
        private const string HeliumLocalStatePath = @"%LOCALAPPDATA%\imput\Helium\User Data\Local State";

        #endregion

        /// <summary>
        /// Browsers extensions file watchers
        /// </summary>
        private Dictionary<string, FileSystemWatcher> _browserFileSystemWatchers;

        /// <summary>
        /// Dictionary of browser name and extension state getter
        /// </summary>
        private Dictionary<string, Func<ClientIdentity, ExtensionManifest>> _supportedBrowsers;

        /// <summary>
        /// Client identity cache
        /// </summary>
        private ClientIdentity _clientIdentity;

        /// <summary>
        /// Creates new instance of browser service
        /// </summary>
        public BrowserService(ICommunicationService communicationService)
        {
            Logger.InfoStartCreating(this);

            _communicationService = communicationService;

            _supportedBrowsers = new Dictionary<string, Func<ClientIdentity, ExtensionManifest>>
            {
                { BrowserUtils.GOOGLE_CHROME, GetChromeExtension },
                { BrowserUtils.MICROSOFT_EDGE, GetMsEdgeExtension },
                { BrowserUtils.SEFE, GetSefeExtension },
                { BrowserUtils.MOZILLA_FIREFOX, GetFirefoxExtension },
                { BrowserUtils.OPERA, GetOperaExtension },
                { BrowserUtils.YANDEX_BROWSER, GetYandexExtension },
                { BrowserUtils.VIVALDI, GetVivaldiExtension },
                { BrowserUtils.WATERFOX, GetWaterfoxExtension },
                { BrowserUtils.FLOORP, GetFloorpExtension },
                { BrowserUtils.ZEN, GetZenExtension },
                { BrowserUtils.CLIQZ, GetCliqzExtension },
                { BrowserUtils.CATSXP, GetCatsxpExtension },
                { BrowserUtils.CHROMIUM, GetChromiumExtension },
                { BrowserUtils.BRAVE, GetBraveExtension },
                { BrowserUtils.BRAVE_ORIGIN, GetBraveOriginExtension },
                { BrowserUtils.COMODO_DRAGON, GetComodoDragonExtension },
                { BrowserUtils.COMET, GetCometExtension },
                { BrowserUtils.THORIUM, GetThoriumExtension },
                { BrowserUtils.CENTBROWSER, GetCentExtension },
                { BrowserUtils.HELIUM, GetHeliumExtension },
                { BrowserUtils.SIDEKICK, GetSidekickExtension }
            };

            _browserFileSystemWatchers = new Dictionary<string, FileSystemWatcher>();

            Logger.InfoCompleteCreating(this);
        }

        /// <inheritdoc />
        public BrowsersList GetActualBrowsersList(string clientId, List<InstalledApplication> browsersApplications)
        {
            var clientIdentity = GetClientIdentity(clientId);

            // Ordered by name so clients get a stable listing; Uid is fresh on every call, so two
            // lists never share an id.
            var result = browsersApplications
                .Select(x => GetBrowser(clientIdentity, x))
                .OrderBy(x => x.Name)
                .ToList();

            return new BrowsersList
            {
                Browsers = { result },
                Uid = Guid.NewGuid().ToString()
            };
        }

        #region Private

        /// <summary>
        /// Get the browser by its name
        /// </summary>
        /// <param name="clientIdentity">Client identity</param>
        /// <param name="browserApplication">Browser application name</param>
        /// <returns>Browser state</returns>
        private Browser GetBrowser(ClientIdentity clientIdentity, InstalledApplication browserApplication)
        {
            // Maps a vendor display name, such as one with a suffix, onto a supported key;
            // unmatched browsers are reported as NotInstalled rather than omitted.
            var supportedBrowserName = GetSimilarBrowserName(browserApplication.Name, _supportedBrowsers.Keys);
            Func<ClientIdentity, ExtensionManifest> stateGetter = null;
            if (supportedBrowserName != null)
            {
                stateGetter = _supportedBrowsers[supportedBrowserName];
            }

            // NotInstalled means unsupported browser; a supported browser whose files or extension
            // entry cannot be read yields a null manifest, reported as Unknown.
            var state = stateGetter == null
                ? BrowserApplicationState.NotInstalled 
                : GetBrowserApplicationState(stateGetter(clientIdentity));

            var browser = new Browser
            {
                Uid = browserApplication.Id,
                Name = supportedBrowserName ?? browserApplication.Name,
                ApplicationState = state
            };

            if (browserApplication.IconBase64 != null)
            {
                browser.Icon = browserApplication.IconBase64;
            }

            return browser;
        }

        /// <summary>
        /// Get the browser enabled state by its manifest
        /// </summary>
        /// <param name="browserManifest">Browser manifest</param>
        private static BrowserApplicationState GetBrowserApplicationState(ExtensionManifest browserManifest)
        {
            // Only IsEnabled is checked; a found but disabled extension maps to Disabled, a
            // missing one to Unknown.
            return browserManifest == null
                ? BrowserApplicationState.Unknown
                : browserManifest.IsEnabled 
                    ? BrowserApplicationState.Installed 
                    : BrowserApplicationState.Disabled;
        }

        /// <summary>
        /// Gets similar browser name for supported browsers
        /// </summary>
        /// <param name="browserName">Browser name</param>
        /// <param name="supported">Supported browsers</param>
        /// <returns>Supported Similar browser name if found</returns>
        internal static string GetSimilarBrowserName(string browserName, IEnumerable<string> supported)
        {
            const string comment = nameof(GetSimilarBrowserName);

            if (string.IsNullOrEmpty(browserName))
            {
                Logger.Warn($"{comment} {nameof(browserName)} is null or empty");
                return null;
            }

            if (supported == null)
            {
                Logger.Warn($"{comment} {nameof(supported)} is null");
                return null;
            }

            // Matching runs in three passes, each case-insensitive: exact name; then the longest
            // supported name contained in the given name, for example "Brave Origin Beta" picks
            // "Brave Origin" over "Brave"; then the shortest supported name that contains the
            // given name.
            var supportedBrowsers = supported.ToArray();

            var equalName = supportedBrowsers.FirstOrDefault((x) => x.EqualsIgnoreCase(browserName));
            if (equalName != null)
            {
                return equalName;
            }

            var acceptableName = supportedBrowsers
                .Where((x) => browserName.ContainsIgnoreCase(x))
                .OrderByDescending((x) => x.Length)
                .FirstOrDefault();
            if (acceptableName != null)
            {
                return acceptableName;
            }

            var matchedName = supportedBrowsers
                .Where((x) => x.ContainsIgnoreCase(browserName))
                .OrderBy((x) => x.Length)
                .FirstOrDefault();
            return matchedName;
        }

        #endregion

        #region Implementation of IBrowserService

        /// <inheritdoc />
        public ExtensionManifest GetDefaultBrowserManifest(string clientId, string defaultBrowser)
        {
            // Serialized with watcher bookkeeping; AddWatcher takes the same lock re-entrantly
            // from this thread, which Monitor allows.
            lock (_lock)
            {
                try
                {
                    var clientIdentity = GetClientIdentity(clientId);
                    if (clientIdentity == null)
                    {
                        Logger.Info($"{nameof(GetDefaultBrowserManifest)}: can't get client identity by id: {clientId}");
                        return null;
                    }

                    // check if default browser is not null
                    if (defaultBrowser == null)
                    {
                        // get default browser from the registry
                        defaultBrowser = BrowserUtils.GetSystemDefaultBrowser(clientIdentity.Sid);

                        if (defaultBrowser == null)
                        {
                            Logger.Info($"{nameof(GetDefaultBrowserManifest)}: can't get default browser by Sid: {clientIdentity.Sid}");
                            return null;
                        }
                    }

                    // get ext status of default browser and check if it's supported
                    var getBrowserManifest = _supportedBrowsers.TryGetValue(defaultBrowser, out var func);
                    if (!getBrowserManifest)
                    {
                        Logger.Info($"{nameof(GetDefaultBrowserManifest)}: browser: {defaultBrowser} is not supported");
                        return null;
                    }

                    // get ext status of this browser
                    var manifest = func(clientIdentity);

                    return manifest;
                }
                catch (Exception ex)
                {
                    Logger.Error($"{nameof(GetDefaultBrowserManifest)}: ", ex);
                    return null;
                }
            }
        }

        /// <inheritdoc />
        public bool IsSupported(string browserName)
        {
            return _supportedBrowsers.ContainsKey(browserName);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Gets client identity by id.
        /// If it cached, the client identity will return from cache,
        /// Otherwise will try to get client identity from communication service
        /// </summary>
        /// <param name="clientId">Client Id</param>
        /// <returns>Returns client identity by id</returns>
        private ClientIdentity GetClientIdentity(string clientId)
        {
            try
            {
                // A null answer reuses the last identity seen, from any client id; a thrown error
                // returns null and leaves the cache untouched.
                var clientIdentity = _communicationService.GetClientIdentity(clientId);
                if (clientIdentity == null)
                {
                    clientIdentity = _clientIdentity;
                }
                else
                {
                    _clientIdentity = clientIdentity;
                }

                return clientIdentity;
            }
            catch (Exception exception)
            {
                Logger.Error($"{nameof(GetClientIdentity)} failed on getting client identity by id: {clientId} with error: {exception}");
            }

            return null;
        }

        /// <summary>
        /// Adds file system watcher for specified filepath
        /// </summary>
        private void AddWatcher(string filepath)
        {
            if (filepath == null)
            {
                return;
            }

            lock (_lock)
            {
                // Keyed by full path, so repeated reads of the same file never add a second
                // watcher.
                if (_browserFileSystemWatchers.ContainsKey(filepath))
                {
                    return;
                }

                FileSystemWatcher watcher = null;
                try
                {
                    var directory = Path.GetDirectoryName(filepath);
                    // The returned null and the added branch both keep the dictionary consistent;
                    // on a failure after Add, RemoveWatcher drops the entry again so a later read
                    // can retry.
                    if(directory == null) 
                    {
                        return;
                    }

                    watcher = new FileSystemWatcher(directory)
                    {
                        Filter = Path.GetFileName(filepath),
                        NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
                    };
                    watcher.Changed += OnChanged;
                    watcher.Created += OnChanged;
                    watcher.Deleted += OnChanged;
                    watcher.Renamed += OnChanged;
                    watcher.Error += OnError;
                    // Registered before enabling events so an immediate error can find and remove
                    // this watcher by value.
                    _browserFileSystemWatchers.Add(filepath, watcher);

                    watcher.EnableRaisingEvents = true;
                    Logger.Verbose($"{nameof(AddWatcher)} {filepath}");
                }
                catch (Exception ex)
                {
                    Logger.Error($"{nameof(AddWatcher)} {filepath} error:", ex);
                    if (watcher != null)
                    {
                        RemoveWatcher(watcher);
                    }
                }
            }
        }

        /// <summary>
        /// The watcher event handler, sends publish message
        /// </summary>
        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            SchedulePublishMessage();
        }

        /// <summary>
        /// The watcher event handler for errors(overflow), sends publish message and remove failed watcher from collection
        /// </summary>
        private void OnError(object sender, ErrorEventArgs e)
        {
            Logger.Warn($"{nameof(OnError)} ", e.GetException());

            // An error permanently drops the watcher; it is re-created only the next time the file
            // is read through a manifest lookup.
            if (sender is not FileSystemWatcher watcher)
            {
                Logger.Warn($"{nameof(OnError)} watcher is null");
                return;
            }

            RemoveWatcher(watcher);

            SchedulePublishMessage();
        }

        /// <summary>
        /// Removes failed watcher from collection
        /// </summary>
        private void RemoveWatcher(FileSystemWatcher watcher)
        {
            lock (_lock)
            {
                // Lookup by value; the returned key is null when the watcher is already gone, in
                // which case only disposal is done.
                var filepath = _browserFileSystemWatchers.FirstOrDefault((x) => x.Value == watcher).Key;
                if (filepath != null)
                {
                    _browserFileSystemWatchers.Remove(filepath);
                }
            }

            // Disposed on a pool thread rather than inline, since this can run from the watcher's
            // own Error callback.
            FastThreadPool.SubmitTask(() => FreeWatcher(watcher));
            Logger.Warn($"{nameof(RemoveWatcher)} remove watcher");
        }

        /// <summary>
        /// Frees resources of file changes watcher
        /// </summary>
        /// <param name="watcher">The watcher</param>
        private void FreeWatcher(FileSystemWatcher watcher)
        {
            try
            {
                watcher.Changed -= OnChanged;
                watcher.Created -= OnChanged;
                watcher.Deleted -= OnChanged;
                watcher.Renamed -= OnChanged;
                watcher.Error -= OnError;
                watcher.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Error($"{nameof(FreeWatcher)} failed with error: ", ex);
            }
        }

        /// <summary>
        /// Throttles the publishing of the extension changed message
        /// </summary>
        private void SchedulePublishMessage()
        {
            // Bursts of file events within one second collapse into a single publish under one
            // shared key, whichever file changed.
            ThrottleEvent.Throttle(UpdateManifestKey, PublishMessage, TimeSpan.FromMilliseconds(DefaultBrowserCheckTimeout));
        }

        private void PublishMessage()
        {
            _communicationService.Publish(new ServiceBrowserExtensionChangedMessage());
        }

        /// <summary>
        /// Gets the path of the profile directory in Mozilla family browsers
        /// </summary>
        /// <param name="clientIdentity">Client identity</param>
        /// <param name="profilesIniPath">Path to the profiles.ini file</param>
        private string GetMozillaProfilePath(ClientIdentity clientIdentity, string profilesIniPath)
        {
            var profilesPath = GetPathForClientIdentity(profilesIniPath, clientIdentity);
            if (!File.Exists(profilesPath))
            {
                Logger.Info($"{nameof(GetMozillaProfilePath)}: path not found: {profilesPath}");
                return null;
            }

            var profilesDirectory = Path.GetDirectoryName(profilesPath);
            if (profilesDirectory == null)
            {
                Logger.Info($"{nameof(GetMozillaProfilePath)}: profiles directory is null!");
                return null;
            }

            // Every [InstallXXXX] section's Default= entry is paired against every [ProfileN]
            // section; the first profile whose Path equals an install default wins immediately.
            var content = File.ReadAllText(profilesPath);
            var installs = Regex.Matches(content, InstallersProfilesRegexPattern);
            var profiles = Regex.Matches(content, ProfilesRegexPattern);
            // Without at least one install section and one profile section no profile is chosen,
            // even if a single profile exists.
            if (installs.Count == 0 || profiles.Count == 0)
            {
                return null;
            }

            var candidates = new HashSet<string>();
            foreach (Match install in installs)
            {
                // profiles.ini uses forward slashes; converting both sides to backslashes makes
                // the equality check below and Path.Combine agree on separators.
                var defaultProfile = install.Groups[1].Value.Replace("/", @"\");
                foreach (Match profile in profiles)
                {
                    var isRelative = profile.Groups[1].Value == "1";
                    var profilePath = profile.Groups[2].Value.Replace("/", @"\");
                    var fullProfilePath = isRelative ? Path.Combine(profilesDirectory, profilePath) : profilePath;
                    // The comparison uses the raw Path value, not the combined full path, which is
                    // how Default= entries are written for relative profiles.
                    if (defaultProfile == profilePath)
                    {
                        return fullProfilePath;
                    }

                    candidates.Add(fullProfilePath);
                }
            }

            // No install default matched any profile: fall back to the first listed profile whose
            // directory exists. HashSet enumeration order is not guaranteed, so with several
            // existing profiles the choice is not defined.
            return candidates.FirstOrDefault(Directory.Exists);
        }

        /// <summary>
        /// Gets the profile name from the local state file
        /// </summary>
        /// <param name="jsonPath">Json path to the profile name</param>
        /// <param name="localStatePath">Local state path</param>
        /// <param name="clientIdentity">Client identity</param>
        private string GetProfileName(string jsonPath, string localStatePath, ClientIdentity clientIdentity)
        {
            localStatePath = GetPathForClientIdentity(localStatePath, clientIdentity);
            if (!File.Exists(localStatePath))
            {
                Logger.Info($"{nameof(GetProfileName)}: path not found: {localStatePath}");
                return null;
            }

            // Watches Local State so switching the last used profile republishes the state even
            // though the preferences file of the new profile is not yet watched.
            AddWatcher(localStatePath);

            // Starts as "Default" so a Local State file without profile.last_used still resolves
            // to the default profile directory; a null file or missing path returns null instead.
            var profileName = DefaultProfileName;
            JsonUtilsExt.FileStreamJsonReader(localStatePath, json =>
            {
                var token = json.SelectToken(jsonPath);
                if (token == null)
                {
                    return;
                }

                profileName = token.Value<string>();
            });

            return profileName;
        }

        /// <summary>
        /// Reads the extension manifest from the preferences file
        /// </summary>
        /// <param name="preferencesPath">Preferences file path</param>
        /// <param name="clientIdentity">Client identity</param>
        /// <param name="extensionSettingsPath">Format of the extension settings json path</param>
        /// <param name="extensionIds">Extension ids</param>
        private ExtensionManifest GetExtensionManifestFromFile(string preferencesPath, ClientIdentity clientIdentity,
            string extensionSettingsPath, string[] extensionIds)
        {
            preferencesPath = GetPathForClientIdentity(preferencesPath, clientIdentity);
            if (!File.Exists(preferencesPath))
            {
                Logger.Info($"{nameof(GetExtensionManifestFromFile)}: path not found: {preferencesPath}");
                return null;
            }

            // The watcher is registered before reading, so a change made during or after this read
            // still triggers a publish.
            AddWatcher(preferencesPath);

            ExtensionManifest manifest = null;
            JsonUtilsExt.FileStreamJsonReader(preferencesPath, json =>
            {
                manifest = GetChromiumBasedExtensionManifest(json, extensionSettingsPath, extensionIds);
            });

            return manifest;
        }

        /// <summary>
        /// Gets the preferences file path of the specified profile
        /// </summary>
        /// <param name="profileName">Profile name</param>
        /// <param name="preferencesPathFormat">Preferences path with placeholder</param>
        /// <param name="clientIdentity">Client identity</param>
        private string GetProfilePreferencesPath(string profileName, string preferencesPathFormat, ClientIdentity clientIdentity)
        {
            var profilePath = string.Format(preferencesPathFormat, profileName);
            var fullPath = GetPathForClientIdentity(profilePath, clientIdentity);
            if (File.Exists(fullPath))
            {
                return fullPath;
            }

            Logger.Info($"{nameof(GetProfilePreferencesPath)}: path not found: {fullPath}");
            return null;
        }

        /// <summary>
        /// Gets extension state of Yandex.Browser
        /// </summary>
        private ExtensionManifest GetYandexExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, YandexLocalStatePath, YandexSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Brave
        /// </summary>
        private ExtensionManifest GetBraveExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, BraveLocalStatePath, BraveSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Brave Origin
        /// </summary>
        private ExtensionManifest GetBraveOriginExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, BraveOriginLocalStatePath, BraveOriginSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Sidekick
        /// </summary>
        private ExtensionManifest GetSidekickExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, SidekickLocalStatePath, SidekickSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Firefox
        /// </summary>
        private ExtensionManifest GetFirefoxExtension(ClientIdentity clientIdentity)
        {
            return GetMozillaFamilyExtension(clientIdentity, FirefoxProfilesDirectoryPath);
        }

        /// <summary>
        /// Gets extension state of Opera
        /// </summary>
        private ExtensionManifest GetOperaExtension(ClientIdentity clientIdentity)
        {
            // Opera keeps settings under extensions.opsettings instead of the standard Chromium
            // key, so the settings path is overridden.
            var extension = GetChromiumBasedExtensionManifest(clientIdentity, OperaLocalStatePath, OperaSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds, OperaExtensionSettingsPath);

            if (extension != null)
            {
                Logger.Info($"{nameof(GetOperaExtension)}: got Opera extension from the last used profile");

                return extension;
            }

            // if we're here, then the profile data may be stored in the root folder of Opera
            extension = GetManifestFromOperaStableProfile(clientIdentity);

            return extension;
        }

        /// <summary>
        /// Gets manifest from the root Opera profile
        /// </summary>
        private ExtensionManifest GetManifestFromOperaStableProfile(ClientIdentity clientIdentity)
        {
            var fullPath = GetPathForClientIdentity(OperaProfilesDirectoryPath, clientIdentity);
            var operaFileExists = File.Exists(fullPath);
            if (!operaFileExists)
            {
                Logger.Info($"{nameof(GetManifestFromOperaStableProfile)} failed: path does not exists: {fullPath}");
                return null;
            }

            return GetExtensionManifestFromFile(fullPath, clientIdentity, OperaExtensionSettingsPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Vivaldi
        /// </summary>
        private ExtensionManifest GetVivaldiExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, VivaldiLocalStatePath, VivaldiSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Waterfox browser
        /// </summary>
        private ExtensionManifest GetWaterfoxExtension(ClientIdentity clientIdentity)
        {
            return GetMozillaFamilyExtension(clientIdentity, WaterfoxProfilesDirectoryPath);
        }

        /// <summary>
        /// Gets extension state of Floorp browser
        /// </summary>
        private ExtensionManifest GetFloorpExtension(ClientIdentity clientIdentity)
        {
            return GetMozillaFamilyExtension(clientIdentity, FloorpProfilesDirectoryPath);
        }

        /// <summary>
        /// Gets extension state of Zen browser
        /// </summary>
        private ExtensionManifest GetZenExtension(ClientIdentity clientIdentity)
        {
            return GetMozillaFamilyExtension(clientIdentity, ZenProfilesDirectoryPath);
        }

        /// <summary>
        /// Gets extension state of Cliqz browser
        /// </summary>
        private ExtensionManifest GetCliqzExtension(ClientIdentity clientIdentity)
        {
            return GetMozillaFamilyExtension(clientIdentity, CliqzProfilesDirectoryPath);
        }

        /// <summary>
        /// Gets extension state of Thorium
        /// </summary>
        private ExtensionManifest GetThoriumExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, ThoriumLocalStatePath, ThoriumPreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Catsxp
        /// </summary>
        private ExtensionManifest GetCatsxpExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, CatsxpLocalStatePath, CatsxpSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Comet
        /// </summary>
        private ExtensionManifest GetCometExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, CometLocalStatePath, CometSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Gets extension state of Helium
        /// </summary>
        private ExtensionManifest GetHeliumExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, HeliumLocalStatePath, HeliumSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        private ExtensionManifest GetChromiumBasedExtensionManifest(
            ClientIdentity clientIdentity, string localStatePath, string securePreferencesPath,
            string[] extensionIds, string extensionSettingsPath = null)
        {
            // get the last used profile name from the local state file
            var profileName = GetProfileName(ChromeLastSeenProfileSettingpath, localStatePath, clientIdentity);
            if (profileName == null)
            {
                Logger.Info(
                    $"{nameof(GetChromiumBasedExtensionManifest)}: profile name not found!");

                return null;
            }

            // get the preferences file of this profile
            var profilePreferencesPath = GetProfilePreferencesPath(profileName, securePreferencesPath, clientIdentity);
            // The profile named in Local State may have no preferences file; no fallback to the
            // default profile is attempted.
            if (profilePreferencesPath == null)
            {
                Logger.Info(
                    $"{nameof(GetChromiumBasedExtensionManifest)}: profile preferences not found!");

                return null;
            }

            // Without an override the standard Chromium extension settings path is used.
            var settingsPath = extensionSettingsPath ?? ToolsConstants.IdJsonPathSettings;
            return GetExtensionManifestFromFile(profilePreferencesPath, clientIdentity, settingsPath, extensionIds);
        }

        /// <summary>
        /// Get extension status from Google Chrome
        /// </summary>
        private ExtensionManifest GetChromeExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, ChromeLocalStatePath, ChromeSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds, null);
        }

        /// <summary>
        /// Gets extension status from Microsoft Edge
        /// </summary>
        private ExtensionManifest GetMsEdgeExtension(ClientIdentity clientIdentity)
        {
            // Edge checks both the Chrome store ids and the Edge store ids, since either build of
            // the extension can be installed there.
            return GetChromiumBasedExtensionManifest(clientIdentity, MsEdgeLocalStatePath, MsEdgeSecurePreferencesPath, CollectionUtils.UnionCollections(ToolsConstants.BrowserExtensionChromeIds, ToolsConstants.BrowserExtensionMSEdgeIds).ToArray(), null);
        }

        /// <summary>
        /// Gets extension status from Comodo Dragon
        /// </summary>
        private ExtensionManifest GetComodoDragonExtension(ClientIdentity clientIdentity)
        {
            // Reads the Chromium user data paths, so this entry reports the same profile data as
            // the Chromium entry.
            return GetChromiumBasedExtensionManifest(clientIdentity, ChromiumLocalStatePath, ChromiumSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds, null);
        }

        /// <summary>
        /// Get extension status from Sefe - 360 Secure Browser
        /// </summary>
        private ExtensionManifest GetSefeExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, SefeLocalStatePath, SefeSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds, null);
        }

        /// <summary>
        /// Get extension status from Chromium
        /// </summary>
        private ExtensionManifest GetChromiumExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, ChromiumLocalStatePath, ChromiumSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds);
        }

        /// <summary>
        /// Get extension status from Cent Browser
        /// </summary>
        private ExtensionManifest GetCentExtension(ClientIdentity clientIdentity)
        {
            return GetChromiumBasedExtensionManifest(clientIdentity, CentLocalStatePath, CentSecurePreferencesPath, ToolsConstants.BrowserExtensionChromeIds, null);
        }

        /// <summary>
        /// Gets the extension status from Mozilla family browsers.
        /// </summary>
        private ExtensionManifest GetMozillaFamilyExtension(ClientIdentity clientIdentity, string profilesDirectoryPath)
        {
            // get the path to the profile directory
            var profilePath = GetMozillaProfilePath(clientIdentity, profilesDirectoryPath);
            if (profilePath == null)
            {
                Logger.Info($"{nameof(GetMozillaFamilyExtension)}: path not found!");
                return null;
            }

            // get the full path to extensions.json file
            var path = Path.Combine(profilePath, FirefoxExtensionsFile);
            if (!File.Exists(path))
            {
                Logger.Info($"{nameof(GetMozillaFamilyExtension)}: extensions file not found!");
                return null;
            }

            AddWatcher(path);

            ExtensionManifest manifest = null;
            JsonUtilsExt.FileStreamJsonReader(path, json =>
            {
                manifest = GetFirefoxExtensionManifest(json);
            });

            return manifest;
        }

        /// <summary>
        /// Gets the extension manifest from the extensions.json content of Mozilla family browsers
        /// </summary>
        /// <param name="json">Content of extensions.json</param>
        internal ExtensionManifest GetFirefoxExtensionManifest(JObject json)
        {
            JToken extension = null;
            // The first id with an entry in addons is used; later ids are not examined even if the
            // matched entry turns out incomplete.
            foreach (var extId in ToolsConstants.BrowserExtensionFirefoxIds)
            {
                var extensionPath = string.Format(FirefoxExtensionJsonPath, extId);
                extension = json.SelectToken(extensionPath);
                if (extension != null)
                {
                    break;
                }
            }

            if (extension == null)
            {
                Logger.Verbose($"{nameof(GetFirefoxExtensionManifest)}: extension not found");
                return null;
            }

            // The display name sits under defaultLocale in extensions.json, not at the top level
            // of the addon entry.
            if (!TryGetValueAsStringFromJsonT(extension["defaultLocale"], ToolsConstants.NameJsonPathSettings, out var extensionName))
            {
                extensionName = string.Empty;
                Logger.Warn($"{nameof(GetFirefoxExtensionManifest)}: extension name not found");
            }

            if (!TryGetValueAsStringFromJsonT(extension, ToolsConstants.VersionJsonPathSettings, out string version))
            {
                version = string.Empty;
                Logger.Warn($"{nameof(GetFirefoxExtensionManifest)}: extension version not found");
            }

            // Missing or unparsable disable flags default to false, so an entry with no flags is
            // reported as enabled.
            if (!TryGetValueFromJsonT(extension, "userDisabled", out bool isUserDisabled))
            {
                isUserDisabled = false;
                Logger.Warn($"{nameof(GetFirefoxExtensionManifest)}: user disabled flag not found");
            }

            if (!TryGetValueFromJsonT(extension, "appDisabled", out bool isAppDisabled))
            {
                isAppDisabled = false;
                Logger.Warn($"{nameof(GetFirefoxExtensionManifest)}: app disabled flag not found");
            }

            // Disabled if either the user or the application disabled it.
            var isDisabled = isUserDisabled | isAppDisabled;

            var result = new ExtensionManifest
            {
                Name = extensionName,
                Version = version
            };
            result.State = isDisabled ? BrowserDisabledFlag : BrowserEnabledFlag;

            Logger.Verbose($"{nameof(GetFirefoxExtensionManifest)}: extension manifest was successfully gotten");
            return result;
        }

        /// <summary>
        /// Tries each id in order and returns the first whose settings entry yields a manifest with
        /// both name and version; an entry that exists but lacks them does not stop the search.
        /// Returns null when no id matches or every matched entry is incomplete. A foreach with
        /// early return keeps the "found but incomplete, keep looking" logic explicit.
        /// </summary>
        internal static ExtensionManifest GetChromiumBasedExtensionManifest(JObject json, string jsonPathSettings, string[] extensionIds)
        {
            var wasFound = false;
            // please don't try to change it to LINQ :)
            foreach (var extId in extensionIds)
            {
                // jsonPathSettings is a format with one placeholder for the id, for example
                // "$.extensions.settings['{0}']" becomes the settings node of that single
                // extension.
                var settingsPath = string.Format(jsonPathSettings, extId);
                var token = json.SelectToken(settingsPath);
                if (token == null)
                {
                    continue;
                }
                    
                // Set before validating the entry so the "not found" log below fires only when no
                // id had any settings node at all.
                wasFound = true;
                var extension = GetExtensionManifest(token, extId);

                if (extension != null)
                {
                    return extension;
                }
            }

            if (!wasFound)
            {
                Logger.Verbose($"{nameof(GetChromiumBasedExtensionManifest)}: No suitable extension json path found!");
            }

            return null;
        }

        /// <summary>
        /// Gets extension status from Google Chrome or Chromium
        /// </summary>
        private static ExtensionManifest GetExtensionManifest(JToken jToken, string extId)
        {
            var manifest = (jToken as JObject)?[ToolsConstants.ManifestJsonPathSettings];

            var getName = TryGetValueFromJsonT(manifest, ToolsConstants.NameJsonPathSettings, out string name);
            var getVersion = TryGetValueFromJsonT(manifest, ToolsConstants.VersionJsonPathSettings, out string version);
            if (!getName || !getVersion)
            {
                Logger.Verbose($"{nameof(GetExtensionManifest)}: Name or version of extensions {extId} was not found");
                return null;
            }

            var extension = new ExtensionManifest
            {
                Name = name,
                Version = version,
                State = GetState(jToken)
            };

            Logger.Verbose($"{nameof(GetExtensionManifest)}: Extension {extId} manifest was successfully gotten");

            return extension;
        }

        /// <summary>
        /// Returns disabled, if required disable flags exist or state flag holds != 1;
        /// Otherwise enabled.
        /// </summary>
        private static string GetState(JToken manifest)
        {
            // A present, non-null disable_reasons decides the result on its own; the state
            // property is consulted only when disable_reasons is absent or JSON null.
            var disableReasons = manifest[DisableReasonsProperty];
            if (disableReasons != null && disableReasons.Type != JTokenType.Null)
            {
                return CheckDisableReasons(disableReasons)
                    ? BrowserDisabledFlag
                    : BrowserEnabledFlag;
            }


            // The state value is passed through as written in the file, so a value other than "0"
            // or "1" reaches the manifest unchanged.
            if (TryGetValueAsStringFromJsonT(manifest, ExtensionStateProperty, out var state))
            {
                return state;
            }

            Logger.Verbose($"{nameof(GetState)}: Extension {ExtensionStateProperty} is null");
            
            // Neither disable_reasons nor state present: treated as enabled.
            return BrowserEnabledFlag;
        }

        /// <summary>
        /// Returns true when the extension should count as disabled. An array counts as disabled
        /// when it has any element; a scalar when it parses to a non-zero integer; anything else
        /// (object, non-numeric string) is treated as disabled.
        /// </summary>
        private static bool CheckDisableReasons(JToken disableReasons)
        {
            if(disableReasons.Type == JTokenType.Array)
            {
                return disableReasons.HasValues;
            }

            // The string cast covers both integer and string JSON values, so 4 and "4" both give 4
            // here; a float such as 1.5 does not parse and falls through to the disabled default.
            if(disableReasons is JValue disableReasonsValue && int.TryParse((string) disableReasonsValue, out var number))
            {
                return number != 0;
            }

            Logger.Warn($"{nameof(GetState)}: Incorrect disable reasons content: {disableReasons.Type}");
            return true;
        }

        /// <summary>
        /// Gets value as string from json <see cref="JToken"/>
        /// </summary>
        /// <param name="object">Json data</param>
        /// <param name="path">Path to value in json data</param>
        /// <param name="value">Retrieved value</param>
        /// <returns>True if value exists and is not empty or whitespace</returns>
        private static bool TryGetValueFromJsonT(JToken @object, string path, out string value)
        {
            if(!TryGetValueAsStringFromJsonT(@object, path, out value))
            {
                return false;
            }

            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Gets value as string from json <see cref="JToken"/>
        /// </summary>
        /// <param name="object">Json data</param>
        /// <param name="path">Path to value in json data</param>
        /// <param name="value">Retrieved value</param>
        /// <returns>True if value exists and successfully converted to string</returns>
        private static bool TryGetValueAsStringFromJsonT(JToken @object, string path, out string value)
        {
            value = null;
            if(!(@object is JObject objectJObject)) 
            {
                return false;
            }

            var content = objectJObject[path];
            if(content == null || content.Type == JTokenType.Null)
            {
                return false;
            }

            if(!(content is JValue))
            {
                return false;
            }

            value = (string)content;
            return value != null;
        }

        /// <summary>
        /// Gets value as <see cref="bool"/> from json <see cref="JToken"/>
        /// </summary>
        /// <param name="object">Json data</param>
        /// <param name="path">Path to value in json data</param>
        /// <param name="value">Retrieved value</param>
        /// <returns>True if value exists and successfully converted to boolean value</returns>
        private static bool TryGetValueFromJsonT(JToken @object, string path, out bool value)
        {
            value = false;
            if(!(@object is JObject objectJObject)) 
            {
                return false;
            }

            var content = objectJObject[path];
            if(content == null || content.Type == JTokenType.Null )
            {
                return false;
            }

            if(!(content is JValue)) 
            {
                return false;
            }

            if (content.Type == JTokenType.Boolean)
            {
                value = (bool) content;
                return true;
            }

            var stringContent = (string)content;
            if(bool.TryParse(stringContent, out bool boolResult))
            {
                value = boolResult;
                return true;
            }

            if(int.TryParse(stringContent, out int intResult))
            {
                value = intResult != 0;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Gets con path with placeholder for current user 
        /// </summary>
        /// <param name="profileConfigPath">Path with placeholders to expand for the current user</param>
        /// <param name="clientIdentity">Current OS Client identity</param>
        private string GetPathForClientIdentity(string profileConfigPath, ClientIdentity clientIdentity)
        {
            const string comment = nameof(GetPathForClientIdentity);

            if (profileConfigPath == null || clientIdentity == null)
            {
                Logger.Info($"{comment}: arguments equals null!");
                return null;
            }

            try
            {
                // Only the first placeholder found is replaced (the loop breaks), so a path must
                // carry at most one of these. Keys are matched case-sensitively, so the constants'
                // "%LOCALAPPDATA%" and "%APPDATA%" spellings do not match here and are instead
                // expanded below against the service process environment.
                var replacements = new Dictionary<string, string>();
                replacements.Add(@"%AppData%", clientIdentity.AppDataFolderPath);
                replacements.Add(@"%localAppdata%", clientIdentity.LocalAppDataFolderPath);

                foreach (var replacement in replacements)
                {
                    if (!profileConfigPath.Contains(replacement.Key))
                        continue;

                    profileConfigPath = profileConfigPath.Replace(replacement.Key, replacement.Value);
                    break;
                }
                // Expands whatever placeholders the replacement step left, using the environment
                // of this process rather than the client's.
                profileConfigPath = Environment.ExpandEnvironmentVariables(profileConfigPath);

                return profileConfigPath;
            }
            catch (Exception ex)
            {
                Logger.Error($"{comment}: {profileConfigPath} sid: {clientIdentity.Sid} ", ex);
            }

            return null;
        }

        public void Dispose()
        {
            // Watchers are copied and cleared under the lock, then disposed outside it, so event
            // callbacks needing the lock cannot deadlock with disposal.
            FileSystemWatcher[] watchers;
            lock (_lock)
            {
                watchers = _browserFileSystemWatchers.Values.ToArray();
                _browserFileSystemWatchers.Clear();
            }

            foreach (var watcher in watchers)
            {
                FreeWatcher(watcher);
            }
        }

        #endregion
    }
}

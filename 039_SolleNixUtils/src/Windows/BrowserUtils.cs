/*
 * Identifies and launches web browsers on Windows. The first twelve browser display names are keys
 * in tables that map each one to a User-Agent token, an executable file name and a process name.
 * GetSystemDefaultBrowser reads the http association from the registry and turns it into a display
 * name, falling back to Microsoft Edge when no key can be opened. ExtractBrowserName matches
 * User-Agent text against the token table. Both OpenBrowser overloads go through OpenBrowserCore,
 * which builds the executable and quoted-URL arguments, rewrites a few special install paths, and
 * then either hands the result to caller-supplied callbacks or starts it in the active user
 * session.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace SolleNix.Utils.Windows
{
    public abstract partial class BrowserUtils
    {
        #region Constants

        /// <summary>
        /// ExtractBrowserName returns one of these twelve names, and UserAgentsMap,
        /// SPECIAL_APPNAMES_MAPPING and BROWSERS_PROCESS_NAMES all use exactly these twelve as
        /// keys.
        /// </summary>
        public const string CLIQZ = "Cliqz";
        public const string GOOGLE_CHROME = "Google Chrome";
        public const string MICROSOFT_EDGE = "Microsoft Edge";
        public const string MICROSOFT_EDGE_LEGACY = "Microsoft Edge Legacy";
        public const string MOZILLA_FIREFOX = "Mozilla Firefox";
        public const string OPERA = "Opera";
        public const string VIVALDI = "Vivaldi";
        public const string WATERFOX = "Waterfox";
        public const string YANDEX_BROWSER = "Yandex.Browser";
        public const string BRAVE = "Brave";
        public const string SIDEKICK = "Sidekick";
        public const string CENTBROWSER = "Cent Browser";
        // Browsers that 031 BrowserService supports and no other file names: each stands under its own name.
        public const string SEFE = "Sefe";
        public const string FLOORP = "Floorp";
        public const string ZEN = "Zen";
        public const string CATSXP = "Catsxp";
        public const string CHROMIUM = "Chromium";
        public const string BRAVE_ORIGIN = "Brave Origin";
        public const string COMODO_DRAGON = "Comodo Dragon";
        public const string COMET = "Comet";
        public const string THORIUM = "Thorium";
        public const string HELIUM = "Helium";

        #endregion

        #region Constructions

        /// <summary>
        /// ExtractBrowserName uses each value as a case-insensitive regex pattern, and
        /// OpenBrowserCore uses it as a case-sensitive substring of the URL. In both places the
        /// first matching entry wins, so when a string holds several tokens (a Chrome User-Agent
        /// usually also contains 'Mozilla'), the enumeration order decides the result.
        /// </summary>
        private static readonly Dictionary<string, string> UserAgentsMap = new Dictionary<string, string>()
        {
            { CLIQZ, "CLIQZ" },
            { GOOGLE_CHROME, "chrome"},
            { MICROSOFT_EDGE, "edge"},
            { MICROSOFT_EDGE_LEGACY, "microsoftedge"},
            { MOZILLA_FIREFOX, "mozilla"},
            { OPERA, "opr"},
            { VIVALDI, "vivaldi"},
            { WATERFOX, "waterfox"},
            { YANDEX_BROWSER, "yabrowser"},
            { BRAVE, "brave"},
            { SIDEKICK, "sidekick"},
            { CENTBROWSER, "centbrowser"}
        };

        /// <summary>
        /// OpenBrowserCore checks whether the lowercased executable path contains a lowercased
        /// fragment. For example, C:\Users\x\AppData\Local\Vivaldi\Application\vivaldi.exe contains
        /// vivaldi\application, so the full path is replaced by the bare vivaldi.exe from
        /// SPECIAL_APPNAMES_MAPPING.
        /// </summary>
        public static readonly Dictionary<string, string> SPECIAL_APP_PATHS_MAPPING = new Dictionary<string, string>()
        {
            { VIVALDI, @"Vivaldi\Application" },
            { SIDEKICK, @"Sidekick" },
        };

        /// <summary>
        /// Every key of SPECIAL_APP_PATHS_MAPPING also appears here, so the lookup in
        /// OpenBrowserCore always finds an entry. Cent Browser shares chrome.exe with Google
        /// Chrome.
        /// </summary>
        private static readonly Dictionary<string, string> SPECIAL_APPNAMES_MAPPING = new Dictionary<string, string>()
        {
            { CLIQZ, @"cliqz.exe" },
            { GOOGLE_CHROME, @"chrome.exe"},
            { MICROSOFT_EDGE, @"msedge.exe"},
            { MICROSOFT_EDGE_LEGACY, @"microsoftedge.exe"},
            { MOZILLA_FIREFOX, @"firefox.exe"},
            { OPERA, @"opera.exe"},
            { VIVALDI, @"vivaldi.exe"},
            { WATERFOX, @"waterfox.exe"},
            { YANDEX_BROWSER, @"browser.exe"},
            { BRAVE, @"brave.exe"},
            { SIDEKICK, @"sidekick.exe"},
            { CENTBROWSER, @"chrome.exe"}
        };

        /// <summary>
        /// Names are in the form Process.GetProcessesByName expects, without .exe. This table has
        /// the same keys as UserAgentsMap, so a key found there can always be looked up here. Cent
        /// Browser's process name differs from its executable file name above.
        /// </summary>
        private static readonly Dictionary<string, string> BROWSERS_PROCESS_NAMES = new Dictionary<string, string>()
        {
            { CLIQZ, "cliqz" },
            { GOOGLE_CHROME, "chrome" },
            { MICROSOFT_EDGE, "msedge" },
            { MICROSOFT_EDGE_LEGACY, "microsoftedge" },
            { MOZILLA_FIREFOX, "firefox" },
            { OPERA, "opera" },
            { VIVALDI, "vivaldi" },
            { WATERFOX, "waterfox" },
            { YANDEX_BROWSER, "browser" },
            { BRAVE, "brave" },
            { SIDEKICK, "sidekick" },
            { CENTBROWSER, "centbrowser" }
        };

        private static readonly List<string> BROWSERS_WITH_INSTALLERS = new List<string>() {
            YANDEX_BROWSER,
            CLIQZ,
            GOOGLE_CHROME,
            MICROSOFT_EDGE,
            MOZILLA_FIREFOX,
            OPERA,
            SIDEKICK
        };

        #endregion

        #region Get default browser

        /// <summary>
        /// Gets system default browser name
        /// </summary>
        /// <returns>
        /// System default browser name, for example: "Microsoft Edge"
        /// </returns>
        public static string GetSystemDefaultBrowser(string clientSid = null)
        {
            // On major version 10 or later, the per-user key path starts with clientSid, or with
            // the current Windows identity's SID when clientSid is null; older versions read the
            // machine-wide key. Both branches fall back to the ClassesRoot http open command when
            // the first key cannot be opened.
            if (Helpers.PlatformUtils.GetOSVersion().Item1 >= 10)
            {
                using (var reg = Win32RegistryService.OpenReadonlySubKey(RegistryHive.CurrentUser, $@"{clientSid ?? WindowsIdentity.GetCurrent().User.Value}\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice")
                    ?? Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command"))
                {
                    if (reg != null)
                    {
                        // A UserChoice key holds a ProgId value, while the http open command key
                        // has only its default value, which is read instead.
                        object progId = reg.GetValue("ProgId");
                        if (progId == null)
                            progId = reg.GetValue("");

                        // When ExceptContain reports a hit on AppX, msedge or microsoftedge, the
                        // name comes from GetMicrosoftEdgeName rather than from the registry.
                        if (Helpers.StringUtils.ExceptContain(progId.ToString(), new object[] { "AppX", "msedge", "microsoftedge" }))
                        {
                            return GetMicrosoftEdgeName();
                        }

                        // A non-empty result from GetMUICachedValue is returned as is. Otherwise
                        // GetProgId's value is lowercased, its surrounding quotes are trimmed and
                        // its file name is taken, so "C:\Apps\Foo\foo.exe" becomes foo.
                        var appName = (string)GetMUICachedValue(reg, progId);
                        return string.IsNullOrEmpty(appName)
                            ? System.IO.Path.GetFileNameWithoutExtension(((string)GetProgId(reg)).ToLower().Trim('"'))
                            : appName;
                    }
                }

                // Reached only when neither registry key could be opened.
                Helpers.ServerContext.LogError("Failed to get system default browser name, so we will default to Microsoft Edge");
                return MICROSOFT_EDGE;
            }
            else
            {
                // Same steps as the branch above, but reading HKLM with no SID in the path.
                using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", false)
                    ?? Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command"))
                {
                    if (reg != null)
                    {
                        object progID = reg.GetValue("ProgId");
                        if (progID == null)
                            progID = reg.GetValue(string.Empty);

                        if (Helpers.StringUtils.ExceptContain(progID.ToString(), new object[] { "AppX", "msedge", "microsoftedge" }))
                            return GetMicrosoftEdgeName();

                        var appName = (string)GetMUICachedValue(reg, progID);
                        return string.IsNullOrEmpty(appName) ? System.IO.Path.GetFileNameWithoutExtension(((string)GetProgId(reg)).ToLower().Trim('"')) : appName;
                    }
                }

                Helpers.ServerContext.LogError("Failed to get system default browser name, so we will default to Microsoft Edge");
                return MICROSOFT_EDGE;
            }
        }

        /// <summary>
        /// Extracts the general browser name from the User-Agent (MDN Web Docs definition)
        /// </summary>
        /// <remarks>
        /// For more information: https://developer.mozilla.org/en-US/docs/Web/HTTP/Headers/User-Agent.
        /// </remarks>
        /// <param name="userAgentText">The user-agent text.</param>
        /// <returns>Browser name or empty string if it was not recognized</returns>
        public static string ExtractBrowserName(string userAgentText)
        {
            // A null userAgentText makes Regex.IsMatch throw ArgumentNullException.
            var browserName = string.Empty;

            foreach (KeyValuePair<string, string> userAgent in UserAgentsMap)
            {
                // Each token is a regex pattern and can match anywhere in the text; for example
                // 'opr' matches 'OPR/100' in an Opera string, and the break keeps that first hit.
                if (Regex.IsMatch(userAgentText, userAgent.Value, RegexOptions.IgnoreCase))
                {
                    browserName = userAgent.Key;
                    break;
                }
            }

            return browserName;
        }

        #endregion

        #region Open browser

        /// <summary>
        /// Passes no callbacks, so OpenBrowserCore starts the URL itself through
        /// RunOnActiveSession, using explorer.exe when no executable is given.
        /// </summary>
        public static void OpenBrowser(string url, string browserFileExecutable = null)
        {
            OpenBrowserCore(url, browserFileExecutable);
        }

        /// <summary>
        /// When both actions are given, openBrowserAction receives the executable and arguments if
        /// browserFileExecutable is set; otherwise openDefaultBrowserAction receives the raw URL.
        /// </summary>
        public static void OpenBrowser(string url, Action<string, string> openBrowserAction,
            Action<string> openDefaultBrowserAction, string browserFileExecutable = null)
        {
            OpenBrowserCore(url, browserFileExecutable, openBrowserAction, openDefaultBrowserAction);
        }

        private static void OpenBrowserCore(string targetUrl,
            string browserFileExecutable = null,
            Action<string, string> openBrowserAction = null,
            Action<string> openDefaultBrowserAction = null)
        {
            var fileName = string.IsNullOrEmpty(browserFileExecutable) ? "explorer.exe" : browserFileExecutable;
            // The URL is wrapped in double quotes after a leading space, and any quote inside it
            // becomes %22 so it cannot end the argument early; for example a"b gives  "a%22b".
            var arguments = $" \"{targetUrl?.Replace("\"", "%22")}\"";

            var special = SPECIAL_APP_PATHS_MAPPING.FirstOrDefault(kv => fileName.ToLower().Contains(kv.Value.ToLower()));

            // special.Key is null when no fragment matched, because FirstOrDefault yields a
            // default KeyValuePair. string.Format then replaces any {0} in the arguments with the
            // path fragment.
            if (special.Key != null)
            {
                fileName = $@"{SPECIAL_APPNAMES_MAPPING[special.Key]}";
                arguments = string.Format(arguments, special.Value);
            }

            // With only one action supplied, this branch is skipped. A lone
            // openDefaultBrowserAction is then never called, and a lone openBrowserAction is
            // called below with the same arguments.
            if (openBrowserAction != null && openDefaultBrowserAction != null)
            {
                if (!string.IsNullOrEmpty(browserFileExecutable))
                    openBrowserAction(fileName, arguments);
                else
                    openDefaultBrowserAction(targetUrl);
            }
            else
            {
                // elevate becomes true when the URL contains a UserAgentsMap token
                // (case-sensitive) and a process with that browser's process name runs in session
                // 0. The value is passed on to RunOnActiveSession.
                var elevate = false;

                var browser = UserAgentsMap.FirstOrDefault(ua => targetUrl.Contains(ua.Value));
                if (!string.IsNullOrEmpty(browser.Key))
                {
                    var name = BROWSERS_PROCESS_NAMES[browser.Key];
                    elevate = Process.GetProcessesByName(name).Any(p => p.SessionId == 0);
                }

                if (openBrowserAction != null)
                    openBrowserAction(fileName, arguments);
                else
                    Helpers.SessionUtils.RunOnActiveSession(fileName, arguments, elevate);
            }
        }

        #endregion
    }
}

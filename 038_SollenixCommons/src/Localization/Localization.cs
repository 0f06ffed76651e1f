using System.Globalization;
using System.IO;
using SolleNix.Utils.Base.Files;
using Sollenix.Commons.Settings;
using System.Linq;
using System.Runtime.InteropServices;

namespace Sollenix.Commons.Localization
{
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Lang;
    using SolleNix.Utils.Threading;

    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using Sollenix.Commons.Resources;
    using Sollenix.Global.Resources;

    /// <summary>
    ///     Class for work with service localization
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public static class Localization
    {
        /// <summary>
        /// Gets or sets supported locals, which have translations for all strings in the program.
        /// Key - main locale
        /// Value - locale with different name
        /// We need to find main locale for locale with different name for getting translations
        /// For example: fr and fr-BE return same translations
        /// We can specify main locale only, with some exceptions: "uk", "pt", "tr"
        /// </summary>
        public static readonly Dictionary<CultureInfo, List<CultureInfo>> SUPPORTED_LOCALES = new Dictionary<CultureInfo, List<CultureInfo>>
        {
            { CultureInfo.GetCultureInfo(CultureNames.ENGLISH), null },
            { CultureInfo.GetCultureInfo(CultureNames.FRENCH), null },
            { CultureInfo.GetCultureInfo(CultureNames.GERMAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.ITALIAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.KOREAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.RUSSIAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.SPANISH), null },
            { CultureInfo.GetCultureInfo(CultureNames.DUTCH), null },
            { CultureInfo.GetCultureInfo(CultureNames.SERBIAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.POLISH), null },
            { CultureInfo.GetCultureInfo(CultureNames.BRAZILIANPORTUGUESE), null },
            { CultureInfo.GetCultureInfo(CultureNames.PORTUGAL), null },
            { CultureInfo.GetCultureInfo(CultureNames.ROMANIAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.TURKISH), null },
            { CultureInfo.GetCultureInfo(CultureNames.CHINESE), null },

            // show ukrainian language in settings
            { CultureInfo.GetCultureInfo(CultureNames.UKRAINIAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.SLOVAK), null },
            { CultureInfo.GetCultureInfo(CultureNames.CZECH), null },
            { CultureInfo.GetCultureInfo(CultureNames.HUNGARIAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.SWEDISH), null },
            { CultureInfo.GetCultureInfo(CultureNames.JAPANESE), null         },
            { 
                CultureInfo.GetCultureInfo(CultureNames.USER_UTIL_NL_LV_EN_US),
                new List<CultureInfo>
                {
                    CultureInfo.GetCultureInfo(CultureNames.USER_UTIL_EN_US)
                } },
            { CultureInfo.GetCultureInfo(CultureNames.CATALAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.FINNISH), null },
            { CultureInfo.GetCultureInfo(CultureNames.GREEK), null },
            { CultureInfo.GetCultureInfo(CultureNames.HEBREW), null },
            { CultureInfo.GetCultureInfo(CultureNames.HINDI), null },
            { CultureInfo.GetCultureInfo(CultureNames.NORWEGIAN), null },
            { CultureInfo.GetCultureInfo(CultureNames.SLOVENIAN), null }
        };

        /// <summary>
        /// Map of Sollenix language codes to .NET cultures
        /// The key is an Sollenix language code
        /// The value is a .NET culture name
        /// DO NOT add new items to this dictionary
        /// Native languages are not supported
        /// </summary>
        internal static readonly Dictionary<string, string> SolleNixLangCodesCultureNames = new Dictionary<string, string>
        {
           { CultureNames.ENGLISH, CultureNames.ENGLISH },
           { CultureNames.FRENCH, CultureNames.FRENCH },
           { CultureNames.GERMAN, CultureNames.GERMAN },
           { CultureNames.ITALIAN, CultureNames.ITALIAN },
           { CultureNames.KOREAN, CultureNames.KOREAN },
           { CultureNames.RUSSIAN, CultureNames.RUSSIAN },
           { CultureNames.SPANISH, CultureNames.SPANISH },
           { CultureNames.DUTCH, CultureNames.DUTCH },
           { CultureNames.SERBIAN, CultureNames.SERBIAN },
           { CultureNames.POLISH, CultureNames.POLISH },
           { CultureNames.BRAZILIANPORTUGUESE, CultureNames.BRAZILIANPORTUGUESE },
           { CultureNames.PORTUGAL, CultureNames.PORTUGAL },
           { CultureNames.ROMANIAN, CultureNames.ROMANIAN },
           { CultureNames.TURKISH, CultureNames.TURKISH },
           { CultureNames.CHINESE, CultureNames.CHINESE},
           { CultureNames.UKRAINIAN, CultureNames.UKRAINIAN},
           { CultureNames.SLOVAK, CultureNames.SLOVAK},
           { CultureNames.CZECH, CultureNames.CZECH},
           { CultureNames.HUNGARIAN, CultureNames.HUNGARIAN},
           { CultureNames.SWEDISH, CultureNames.SWEDISH },
           { CultureNames.JAPANESE, CultureNames.JAPANESE },
           { CultureNames.USER_UTIL_NL_LV_EN_US, CultureNames.USER_UTIL_EN_US },
           { CultureNames.CATALAN, CultureNames.CATALAN },
           { CultureNames.FINNISH, CultureNames.FINNISH },
           { CultureNames.GREEK, CultureNames.GREEK },
           { CultureNames.HEBREW, CultureNames.HEBREW },
           { CultureNames.HINDI, CultureNames.HINDI },
           { CultureNames.NORWEGIAN, CultureNames.NORWEGIAN },
           { CultureNames.SLOVENIAN, CultureNames.SLOVENIAN }
        };

        /// <summary>
        /// Mutex used for synchronizing access to the <see cref="ApplicationLanguage"/> property
        /// </summary>
        private static readonly object mutex = new object();

        /// <summary>
        /// Name of the service
        /// </summary>
        private const string SERVICE_NAME = "JalroNor";

        /// <summary>
        /// Gets locales, which supported by program
        /// </summary>
        public static List<CultureInfo> SupportedLocales => SUPPORTED_LOCALES.Keys.ToList();

        /// <summary>
        /// Gets information about the installed keyboard layouts
        /// </summary>
        /// <param name="nBuff">The number of handles that the buffer can hold</param>
        /// <param name="lpList">An array that receives the keyboard layout handles</param>
        /// <returns>Integer</returns>
        [DllImport("user32.dll")]
        private static extern uint GetKeyboardLayoutList(int nBuff, [Out]IntPtr[] lpList);

        /// <summary>
        ///     Gets value, which show language is set
        /// </summary>
        public static bool IsLanguageSet => File.Exists(Locations.LocaleFile);

        /// <summary>
        /// This is null until the first read or write of ApplicationLanguage. It is only read and
        /// written under the mutex.
        /// </summary>
        private static CultureInfo cachedApplicationLanguage;

        /// <summary>
        ///     Gets or sets Sollenix application localization from files.
        /// </summary>
        public static CultureInfo ApplicationLanguage
        {
            get
            {
                lock (mutex)
                {
                    // Once cached, the value is returned without checking the locale file again,
                    // so later changes to the file by another process are not picked up here.
                    if (cachedApplicationLanguage != null)
                    {
                        return cachedApplicationLanguage;
                    }

                    var localeString = FileUtils.ReadQuietly(Locations.LocaleFile);

                    try
                    {
                        // A null result from ReadQuietly means the locale file is missing or
                        // unreadable. In that case the OS language is used.
                        if (localeString == null)
                        {
                            // priority to OS language 
                            Logger.Info("Locales not defined, getting it from OS language.");

                            var locale = LocalizationUtils.GetAppropriateLocale(SUPPORTED_LOCALES);
                            FixLocale(ref locale);
                            // Going through the setter fills the cache, and may also write the
                            // locale file. This works only because the lock on mutex is re-entrant
                            // for the same thread.
                            ApplicationLanguage = locale;
                        }
                        else
                        {
                            // The file text is used as given. An invalid culture name throws here,
                            // and the exception is caught below.
                            cachedApplicationLanguage = new CultureInfo(localeString);
                        }
                    }
                    catch (Exception exception)
                    {
                        // After an exception the cache stays null, and the steps below still run
                        // with that null value.
                        Logger.Info("Culture is incorrect:\n {0}", exception);
                    }

                    Logger.Info("Application language is: '{0}'", localeString);
                    // FixNumberAndDateTimeFormat changes the cached culture's patterns in place.
                    // If the cache is null, that throws inside its own catch and is only logged.
                    FixNumberAndDateTimeFormat();
                    ThreadingUtils.SetDefaultCulture(cachedApplicationLanguage);
                    return cachedApplicationLanguage;
                }
            }
            set
            {
                lock (mutex)
                {
                    // Setting the same culture again does nothing: no file write and no change to
                    // the thread defaults.
                    if (Equals(cachedApplicationLanguage, value))
                    {
                        return;
                    }

                    // FixLocale runs before caching, so an unsupported culture is stored and
                    // written as English, and a null culture is stored as null.
                    FixLocale(ref value);

                    Logger.Info("Changing application locale to: '{0}'", value);

                    cachedApplicationLanguage = value;

                    var localeFromFile = FileUtils.ReadQuietly(Locations.LocaleFile);

                    // If the service is active and has not yet written the locale file, only the
                    // cache is updated. Nothing is written, so the file stays absent.
                    if (ProcessUtils.IsServiceActive(SERVICE_NAME) && localeFromFile == null)
                    {
                        // The locale file does not exist, service is running
                        // We're running in the GUI process, the service is not initialized yet, waiting for it to initialize
                        Logger.Info("Service is running, but it hasn't initialized yet. Changing the initial locale file: '{0}'", value);
                        return;
                    }

                    var newCulture = value;

                    // In case when service is not installed, we use these settings to localize GUI manually
                    CultureInfo.DefaultThreadCurrentCulture = newCulture;
                    // Both the format culture and the UI culture are set, so new threads pick up
                    // the chosen language.
                    CultureInfo.DefaultThreadCurrentUICulture = newCulture;

                    // This is actual because Microsoft has a priority to user settings Region->Format, but we want to use manual defined settings
                    ThreadingUtils.SetDefaultCulture(newCulture);

                    // Signals to the service that the locale has changed
                    FileUtils.WriteQuietly(Locations.LocaleFile, value.ToString());

                    // The file is read back only to log what actually landed in it. A failed write
                    // shows up in the log, not as an exception.
                    var contentLocale = FileUtils.ReadQuietly(Locations.LocaleFile);
                    Logger.Info("After token write, locale indicator file contains: '{0}'", contentLocale);
                }
            }
        }

    /// <summary>
    /// Fixes the <paramref name="locale"/> if it is null or unsupported. Uses default locale in the last case.        
    /// </summary>
    /// <param name="locale">Locale that could be fixed by the method</param>
    private static void FixLocale(ref CultureInfo locale)
    {
        // A null locale is left as null on purpose. The caller then falls back to the default.
        if (locale == null)
        {
            Logger.Verbose("Setting locale to null, using default (null) locale");
            return;
        }

        string cultureName;
        // Only the culture's exact Name is checked against the supported codes, so a regional
        // variant not listed there is replaced by English.
        if (SolleNixLangCodesCultureNames.TryGetValue(locale.Name, out cultureName))
        {
            return;
        }

        Logger.Warn("Locale {0} is unsupported, setting locale to null (using default)", locale.Name);
        // The warning says null, but the locale is actually replaced with English.
        locale = new CultureInfo(CultureNames.ENGLISH);
    }

        private static void FixNumberAndDateTimeFormat()
        {
            try
            {
                lock (mutex)
                {
                    // The comparison uses the two-letter language name, so every regional variant
                    // of English, French or German gets the patterns below.
                    var twoLetterISOLanguageName = cachedApplicationLanguage.TwoLetterISOLanguageName;

                    if (StringUtils.EqualsIgnoreCase(twoLetterISOLanguageName, CultureNames.ENGLISH))
                    {
                        // This writes to the cached CultureInfo. It needs a culture object that
                        // can be modified; culture objects from CultureInfo.GetCultureInfo are
                        // read-only, and writing to them throws inside this catch.
                        cachedApplicationLanguage.DateTimeFormat.FullDateTimePattern = "dd MMMM, yyyy HH:mm";
                        cachedApplicationLanguage.DateTimeFormat.ShortDatePattern = FileSettingsProvider.DateFormat;
                        cachedApplicationLanguage.DateTimeFormat.LongDatePattern = FileSettingsProvider.DateFormat;
                        cachedApplicationLanguage.DateTimeFormat.LongTimePattern = FileSettingsProvider.TimeFormat;
                    }
                    else if (StringUtils.EqualsIgnoreCase(twoLetterISOLanguageName, CultureNames.FRENCH))
                    {
                        cachedApplicationLanguage.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
                        cachedApplicationLanguage.DateTimeFormat.LongDatePattern = "dddd d MMMM yyyy";
                        cachedApplicationLanguage.DateTimeFormat.FullDateTimePattern = "dddd d MMMM yyyy HH:mm:ss";
                    }
                    else if (StringUtils.EqualsIgnoreCase(twoLetterISOLanguageName, CultureNames.GERMAN))
                    {
                        cachedApplicationLanguage.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
                        cachedApplicationLanguage.DateTimeFormat.LongDatePattern = "dddd, dd. MMMM yyyy";
                        cachedApplicationLanguage.DateTimeFormat.LongTimePattern = FileSettingsProvider.TimeFormat;
                        cachedApplicationLanguage.DateTimeFormat.FullDateTimePattern = "dddd, dd. MMMM yyyy HH:mm:ss";
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Localization.FixNumberAndDateTimeFormat(); error: {0}", e);
            }
        }

        /// <summary>
        ///     Gets culture info from code
        /// </summary>
        /// <param name="locale">Culture code</param>
        /// <returns>Culture info</returns>
        public static string GetLocaleNameByCode(string locale)
        {
            // An unknown code returns an empty string, not null. A null code makes ContainsKey
            // throw.
            if (!SolleNixLangCodesCultureNames.ContainsKey(locale))
            {
                return string.Empty;
            }

            return SolleNixLangCodesCultureNames[locale];
        }

        /// <summary>
        /// Gets the cultures from current keyboard. If logic fails then return null.
        /// </summary>
        /// <returns>The <see cref="List"/> of <see cref="CultureInfo"/>, which were taken from current keyboard.</returns>
        public static List<CultureInfo> GetLayoutsFromKeyboard()
        {
            try
            {
                var result = new List<CultureInfo>();

                // The first call, with a zero-length buffer, returns how many layouts are
                // installed. The second call fills a buffer of that size.
                var buff = new IntPtr[GetKeyboardLayoutList(0, null)];
                GetKeyboardLayoutList(buff.Length, buff);

                foreach (var i in buff)
                {
                    // First two bytes of HKL (input language identifier) is language.
                    var culture = new CultureInfo(i.ToInt32() & 0xFFFF);
                    result.Add(culture);
                }

                return result;
            }
            catch (Exception exception)
            {
                Logger.Error("Localization.GetLayoutsFromKeyboard error: {0}", exception);
            }

            // Null, not an empty list, signals failure. Callers must check for it.
            return null;
        }

        public static CultureInfo GetLocaleOverride(string localeCode)
        {
            lock (mutex)
            {
                if (string.IsNullOrEmpty(localeCode))
                {
                    Logger.Verbose("Locale code is null or empty");
                    return null;
                }

                // Underscore codes are turned into .NET form, for example "pt_BR" becomes "pt-BR".
                // The match against supported cultures then ignores case.
                var localeNetFriendlyCode = localeCode.Replace('_', '-');
                foreach (var cultureInfo in SUPPORTED_LOCALES.Keys)
                {
                    if (StringUtils.EqualsIgnoreCase(cultureInfo.Name, localeNetFriendlyCode))
                    {
                        Logger.Info("Got locale override: {0}", cultureInfo.Name);
                        return cultureInfo;
                    }
                }

                Logger.Warn("Could not get locale override - unknown locale code: {0}", localeCode);

                return null;
            }
        }

    /// <summary>
    /// Checks if the <paramref name="cultureInfo"/> is default one in the application (belongs to english language)
    /// </summary>
    /// <param name="cultureInfo">CultureInfo object to check or null if application language should be used
    /// </param>
    /// <returns>True if <paramref name="cultureInfo"/> is default one in the application (belongs to english language)
    /// </returns>
    public static bool IsDefaultLanguage(CultureInfo cultureInfo = null)
    {            
        if (cultureInfo == null)
        {
            // Reading ApplicationLanguage may set up and persist the language as a side effect. If
            // it is still null, the next line throws.
            cultureInfo = ApplicationLanguage;
        }
        // This compares the ISO language name with the English code by prefix, so every English
        // regional culture counts as the default.
        return cultureInfo.TwoLetterISOLanguageName.StartsWith(CultureNames.ENGLISH);
    }
    }
}

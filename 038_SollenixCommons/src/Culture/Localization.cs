/*
 * Keeps the table of supported locales, builds code and display-name lookups from it once, and
 * picks the best locale for a culture name by language first and country second. It lazily loads
 * the application language from LocaleFile under a lock, and stores it back to that file when it
 * is set. It also holds domain-based detection criteria, a letter-count test that decides whether
 * a title is mostly written in a given two-byte UTF-8 range, and a query of the installed keyboard
 * layouts through user32.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Sollenix.Commons.Files;

namespace Sollenix.Commons.Culture
{
    public static class Localization
    {
        private const string LOCALE_ID_ENGLISH = "en";
        private const string LOCALE_ID_RUSSIAN = "ru";
        private const string LOCALE_ID_BELARUSIAN = "by";
        private const string LOCALE_ID_KAZAKHSTAN = "kz";
        private const string LOCALE_ID_SERBIAN = "sr";
        private const string LOCALE_ID_JAPANESE = "ja";
        private const string LOCALE_ID_SPANISH = "es";
        private const string LOCALE_ID_PORTUGUESE = "pt";
        private const string LOCALE_ID_GERMAN = "de";
        private const string LOCALE_ID_UKRAINIAN = "ua";

        private const string TOP_LEVEL_DOMAIN_RUSSIAN = "ru";
        private const string TOP_LEVEL_DOMAIN_UNITED_KINGDOM = "uk";
        private const string TOP_LEVEL_DOMAIN_UNITED_STATE = "us";
        private const string TOP_LEVEL_DOMAIN_SOVIET_UNION = "su";
        private const string TOP_LEVEL_DOMAIN_UKRAINIAN = "ua";
        private const string TOP_LEVEL_DOMAIN_KAZAKHSTAN = "kz";
        private const string TOP_LEVEL_DOMAIN_BELARUSIAN = "by";
        private const string TOP_LEVEL_DOMAIN_SERBIAN = "rs";
        private const string TOP_LEVEL_DOMAIN_GERMANY = "de";
        private const string TOP_LEVEL_DOMAIN_JAPANESE = "jp";
        private const string TOP_LEVEL_DOMAIN_SPANISH = "es";
        private const string TOP_LEVEL_DOMAIN_PORTUGUESE = "pt";

        /// <summary>
        /// Thresholds for SearchLetterInAlphabet: a title needs matching letters for 30 percent of
        /// its length, and never fewer than TITLE_LETTERS_MIN_COUNT.
        /// </summary>
        public const double TITLE_LETTER_PERCENT = 0.3;
        public const int TITLE_LETTERS_MIN_COUNT = 5;

        private static readonly object SYNC_ROOT = new object();

        /// <summary>
        /// Cached localization value. Use it via ApplicationLanguageValue property.
        /// </summary>
        private static CultureInfo m_ApplicationLanguage;

        /// <summary>
        /// Each ShortName and each FullName here must be unique, because the static constructor
        /// adds both to dictionaries with Add, which throws on a duplicate key. Countries holds
        /// lowercase country codes that GetAppropriateLocale matches when the language itself is
        /// not supported.
        /// </summary>
        private static readonly List<LocaleInfo> LOCALES =
            new List<LocaleInfo>
                {
                    new LocaleInfo("ru", "Русский",
                                   new List<string> { LOCALE_ID_UKRAINIAN, LOCALE_ID_BELARUSIAN, LOCALE_ID_KAZAKHSTAN }),
                    new LocaleInfo(LOCALE_ID_ENGLISH, "English"),
                    new LocaleInfo(LOCALE_ID_JAPANESE, "Japanese"),
                    new LocaleInfo(LOCALE_ID_SPANISH, "Español"),
                    new LocaleInfo(LOCALE_ID_PORTUGUESE, "Português"),
                    new LocaleInfo(LOCALE_ID_GERMAN, "Deutsch (German)"),
                    new LocaleInfo(LOCALE_ID_SERBIAN, "Srpski (latin)")
                };

        private static readonly Dictionary<string, LocaleInfo> LOCALES_BY_CODE =
            new Dictionary<string, LocaleInfo>();

        private static readonly Dictionary<string, LocaleInfo> LOCALES_BY_NAME =
            new Dictionary<string, LocaleInfo>();

        /// <summary>
        /// Each entry pairs top-level domains with the locale codes they suggest. An entry may add
        /// an alphabet range for SearchLetterInAlphabet and a code page; entries built without them
        /// keep a null range and a code page of -1.
        /// </summary>
        private static readonly List<DetectionLanguageCriteria> LANGUAGE_CRITERIA = new List<DetectionLanguageCriteria>
            {
                new DetectionLanguageCriteria(
                    new List<string> { TOP_LEVEL_DOMAIN_RUSSIAN, TOP_LEVEL_DOMAIN_SOVIET_UNION, TOP_LEVEL_DOMAIN_UKRAINIAN, TOP_LEVEL_DOMAIN_BELARUSIAN, TOP_LEVEL_DOMAIN_KAZAKHSTAN, TOP_LEVEL_DOMAIN_SERBIAN },
                    new List<string> { TOP_LEVEL_DOMAIN_RUSSIAN, LOCALE_ID_SERBIAN },
                    new Range { Start = new byte[] { 0xd0, 0x90 }, Stop = new byte[] { 0xd1, 0x8f } },
                    1251
                    ),
                new DetectionLanguageCriteria(
                    new List<string> { TOP_LEVEL_DOMAIN_GERMANY },
                    new List<string> { TOP_LEVEL_DOMAIN_GERMANY }
                    ),
                new DetectionLanguageCriteria(
                    new List<string> { TOP_LEVEL_DOMAIN_JAPANESE },
                    new List<string> { LOCALE_ID_JAPANESE },
                    null,
                    932
                    ),
                new DetectionLanguageCriteria(
                    new List<string> { TOP_LEVEL_DOMAIN_SPANISH },
                    new List<string> { TOP_LEVEL_DOMAIN_SPANISH }
                    ),
                new DetectionLanguageCriteria(
                    new List<string> { TOP_LEVEL_DOMAIN_PORTUGUESE },
                    new List<string> { TOP_LEVEL_DOMAIN_PORTUGUESE }
                    ),
                new DetectionLanguageCriteria(
                    new List<string> { TOP_LEVEL_DOMAIN_UNITED_KINGDOM, TOP_LEVEL_DOMAIN_UNITED_STATE },
                    new List<string> { LOCALE_ID_ENGLISH }
                    ),
            };

        /// <summary>
        /// List criteria for detect language
        /// </summary>
        public static IEnumerable<DetectionLanguageCriteria> LanguageCriteria
        {
            get { return LANGUAGE_CRITERIA; }
        }

        /// <summary>
        /// Gets/sets path to property file with application language
        /// </summary>
        public static string LocaleFile
        {
            get;
            set;
        }

        /// <summary>
        /// Field initializers run before this constructor, so LOCALES is already filled when both
        /// maps are built. The maps are built only here, so later changes to the list returned by
        /// Locales do not reach GetByCode or GetByName.
        /// </summary>
        static Localization()
        {
            foreach (LocaleInfo locale in LOCALES)
            {
                LOCALES_BY_CODE.Add(locale.ShortName, locale);
                LOCALES_BY_NAME.Add(locale.FullName, locale);
            }
        }

        /// <summary>
        /// Gets default localization info
        /// </summary>
        public static LocaleInfo DefaultLocale
        {
            get { return LOCALES_BY_CODE[LOCALE_ID_ENGLISH]; }
        }

        /// <summary>
        /// Gets available localizations
        /// </summary>
        public static List<LocaleInfo> Locales
        {
            get { return LOCALES; }
        }
        
        /// <summary>
        /// Gets/sets current application language
        /// </summary>
        public static CultureInfo ApplicationLanguage
        {
            get
            {
                // The lock makes the lazy load happen once when several threads read at the same
                // time. An unset LocaleFile throws before anything is cached.
                lock (SYNC_ROOT)
                {
                    if (string.IsNullOrEmpty(LocaleFile))
                    {
                        throw new Exception("Locale file not initialized");
                    }

                    if (m_ApplicationLanguage == null)
                    {
                        // If ReadQuietly returns null, the best match for the UI culture is chosen
                        // and stored through the setter, which also writes it to the file. The
                        // setter takes SYNC_ROOT again, which works because a C# lock is reentrant
                        // on the same thread.
                        string content = FileUtils.ReadQuietly(LocaleFile);
                        if (content == null)
                        {
                            ApplicationLanguage = new CultureInfo(GetAppropriateLocale().ShortName);
                        }
                        else
                        {
                            // The file content goes to CultureInfo unchanged, so text that is not
                            // a culture name makes the constructor throw and nothing is cached.
                            m_ApplicationLanguage = new CultureInfo(content);
                        }
                    }

                    return m_ApplicationLanguage;
                }
            }
            set
            {
                if (string.IsNullOrEmpty(LocaleFile))
                {
                    throw new Exception("Locale file not initialized");
                }

                lock (SYNC_ROOT)
                {
                    m_ApplicationLanguage = value;
                    // Only the two-letter language name is written. Setting pt-BR keeps pt-BR
                    // cached in this process, but the next load from the file yields pt.
                    FileUtils.WriteQuetly(LocaleFile, value.TwoLetterISOLanguageName);
                }
            }
        }

        /// <summary>
        /// Returns locale by target code
        /// </summary>
        /// <param name="code">Locale code <see cref="LocaleInfo.ShortName"/></param>
        /// <returns>LocaleInfo object</returns>
        public static LocaleInfo GetByCode(string code)
        {
            // The dictionary uses its default comparer, so codes are case-sensitive: en matches,
            // while EN returns null.
            return !LOCALES_BY_CODE.ContainsKey(code) ? null : LOCALES_BY_CODE[code];
        }

        /// <summary>
        /// Returns locale by target code
        /// </summary>
        /// <param name="name">Locale code <see cref="LocaleInfo.FullName"/></param>
        /// <returns>LocaleInfo object</returns>
        public static LocaleInfo GetByName(string name)
        {
            return !LOCALES_BY_NAME.ContainsKey(name) ? null : LOCALES_BY_NAME[name];
        }

        /// <summary>
        /// Returns most suitable locale for target culture
        /// </summary>
        /// <returns>LocaleInfo object</returns>
        public static LocaleInfo GetAppropriateLocale(string locale = null)
        {
            // The culture name is split at hyphens into a language and a lowercased country.
            // Traces: en-US misses as a whole but matches en; uk-UA matches no code, so its
            // country ua selects the Russian entry through Countries; fr-FR matches nothing and
            // falls back to English. The invariant culture gives an empty string, a null country
            // and the default.
            string current = locale ?? Thread.CurrentThread.CurrentUICulture.ToString();
            string[] split = current.Split('-');
            string language = split[0];
            string country = split.Length > 1 ? split[1].ToLower() : null;
            LocaleInfo curLocale = GetByCode(current) ?? GetByCode(language);

            if (curLocale != null)
            {
                return curLocale;
            }

            // Countries is never null for entries built by the LocaleInfo constructor, and a null
            // country matches no entry.
            LocaleInfo similarLocale = LOCALES_BY_CODE.Values.Where(l => l.Countries != null && l.Countries.Contains(country)).FirstOrDefault();

            return similarLocale ?? DefaultLocale;
        }

        /// <summary>
        /// Search passed letter in alphabet according min percent
        /// </summary>
        /// <param name="alphabetRange">Alphabet range for search</param>
        /// <param name="title">Title where to search alphabet</param>
        /// <returns></returns>
        public static bool SearchLetterInAlphabet(Range alphabetRange, string title)
        {
            // A null range or an empty title counts as no match.
            if (alphabetRange == null || string.IsNullOrEmpty(title))
            {
                return false;
            }

            var countLetterInAlphabet = 0;
            // The title is scanned as UTF-8 so the two-byte range bounds can be compared with each
            // byte and the byte after it. The loop stops one byte early to keep i + 1 in bounds,
            // and every position is tested, so each pair that passes any of the three tests is
            // counted.
            byte[] utf16Bytes = Encoding.Unicode.GetBytes(title);
            byte[] utf8Bytes = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, utf16Bytes);

            for (var i = 0; i < utf8Bytes.Length - 1; i++)
            {
                if (utf8Bytes[i] == alphabetRange.Start[0] && utf8Bytes[i + 1] >= alphabetRange.Start[1] ||
                    utf8Bytes[i] == alphabetRange.Stop[0] && utf8Bytes[i + 1] <= alphabetRange.Stop[1] ||
                    utf8Bytes[i] > alphabetRange.Start[0] && utf8Bytes[i] < alphabetRange.Stop[1])
                {
                    countLetterInAlphabet++;
                }
            }

            // The required count is 30 percent of the title's UTF-16 length, rounded, when that
            // exceeds five, and five otherwise. A 30-character title needs 9 matches; a
            // 10-character one needs 5.
            double maxPercentLetterInTitle = title.Length * TITLE_LETTER_PERCENT > TITLE_LETTERS_MIN_COUNT
                                                 ? Math.Round(title.Length * TITLE_LETTER_PERCENT)
                                                 : TITLE_LETTERS_MIN_COUNT;

            //if count letter in title reaches max percent then return true
            return countLetterInAlphabet >= maxPercentLetterInTitle;
        }

        /// <summary>
        /// Retrieves the input locale identifiers (keyboard layout handles) of the system
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetKeyboardLayoutList(int nBuff, [System.Runtime.InteropServices.Out] IntPtr[] lpList);

        /// <summary>
        /// Gets the cultures from current keyboard. If logic fails then return null.
        /// </summary>
        public static List<CultureInfo> GetLayoutsFromKeyboard()
        {
            try
            {
                var result = new List<CultureInfo>();
                // The first call, with a zero-length buffer, returns how many layouts are
                // installed, and the second fills an array of that size.
                var buff = new IntPtr[GetKeyboardLayoutList(0, null)];
                GetKeyboardLayoutList(buff.Length, buff);

                foreach (var i in buff)
                {
                    // First two bytes of HKL (input language identifier) is language.
                    result.Add(new CultureInfo(i.ToInt32() & 0xFFFF));
                }

                return result;
            }
            catch (Exception exception)
            {
                // Any failure, including a language identifier that CultureInfo does not know,
                // drops the partial list and returns null, so callers must check for null.
                SolleNix.Utils.Base.Logging.Logger.Error("Localization.GetLayoutsFromKeyboard error: {0}", exception);
            }

            return null;
        }
    }
}

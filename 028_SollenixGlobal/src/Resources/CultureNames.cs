namespace Sollenix.Global.Resources
{
    /// <summary>
    /// The .NET culture names of the languages the program is translated into.
    /// </summary>
    public static class CultureNames
    {
        public const string ENGLISH = "en";
        public const string FRENCH = "fr";
        public const string GERMAN = "de";
        public const string ITALIAN = "it";
        public const string KOREAN = "ko";
        public const string RUSSIAN = "ru";
        public const string SPANISH = "es";
        public const string DUTCH = "nl";
        public const string SERBIAN = "sr";
        public const string POLISH = "pl";
        public const string BRAZILIANPORTUGUESE = "pt-BR";
        public const string PORTUGAL = "pt-PT";
        public const string ROMANIAN = "ro";
        public const string TURKISH = "tr";
        public const string CHINESE = "zh";
        public const string UKRAINIAN = "uk";
        public const string SLOVAK = "sk";
        public const string CZECH = "cs";
        public const string HUNGARIAN = "hu";
        public const string SWEDISH = "sv";
        public const string JAPANESE = "ja";
        public const string CATALAN = "ca";
        public const string FINNISH = "fi";
        public const string GREEK = "el";
        public const string HEBREW = "he";
        public const string HINDI = "hi";
        public const string NORWEGIAN = "no";
        public const string SLOVENIAN = "sl";

        // No first-commit file gives these two. Localization builds a CultureInfo of each, so they
        // must name a culture: the en-US their names end with.
        public const string USER_UTIL_EN_US = "en-US";
        public const string USER_UTIL_NL_LV_EN_US = "en-US";
    }
}

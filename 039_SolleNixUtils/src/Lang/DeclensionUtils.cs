namespace SolleNix.Utils.Lang
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Chooses the word form that goes with a number: singular, "dual" (the few-form, e.g. 2-4
    /// in Slavic languages) or plural, by the language's plural rules.
    /// </summary>
    public static class DeclensionUtils
    {
        public static string ChooseDeclensionForNumber(long number, CultureInfo culture, params string[] forms)
        {
            return ChooseDeclensionForNumber(number, culture?.TwoLetterISOLanguageName, forms);
        }

        /// <param name="forms">Singular, dual and plural, in this order.</param>
        public static string ChooseDeclensionForNumber(long number, string language, params string[] forms)
        {
            if (forms == null || forms.Length < 3)
            {
                throw new ArgumentException("Singular, dual and plural forms are needed", nameof(forms));
            }

            long n = Math.Abs(number);
            long lastDigit = n % 10;
            long lastTwo = n % 100;
            bool fewEnding = lastDigit >= 2 && lastDigit <= 4 && (lastTwo < 12 || lastTwo > 14);
            switch ((language ?? string.Empty).Split('-', '_')[0].ToLowerInvariant())
            {
                case "ru":
                case "uk":
                case "be":
                case "sr":
                case "hr":
                case "bs":
                    return lastDigit == 1 && lastTwo != 11 ? forms[0] : fewEnding ? forms[1] : forms[2];
                case "pl":
                    return n == 1 ? forms[0] : fewEnding ? forms[1] : forms[2];
                case "cs":
                case "sk":
                    return n == 1 ? forms[0] : n >= 2 && n <= 4 ? forms[1] : forms[2];
                default:
                    return n == 1 ? forms[0] : forms[2];
            }
        }
    }
}

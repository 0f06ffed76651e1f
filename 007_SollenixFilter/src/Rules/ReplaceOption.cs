/*
 * Parses an option of the form pattern/replacement[/modifiers] and applies it as a regex
 * replacement to text. The constructor builds the compiled regex and the unescaped replacement
 * once, and Apply reuses them without letting a regex failure escape.
 */
using System;
using System.Text.RegularExpressions;
using Sollenix.Commons.Utils;

namespace Sollenix.Filter.Rules
{
    public class ReplaceOption
    {
        private readonly Regex m_Pattern;
        private readonly string m_Replacement;

        public ReplaceOption(string optionString)
        {
            if (string.IsNullOrEmpty(optionString))
            {
                throw new ArgumentNullException(nameof(optionString));
            }

            // Two parts mean no modifiers. For example, "foo/bar/i" yields pattern "foo",
            // replacement "bar" and IgnoreCase.
            var parts = StringUtils.SplitByDelimiterWithEscapeCharacter(optionString, '/', '\\', StringSplitOptions.None);
            if (parts.Count < 2 || parts.Count > 3)
            {
                throw new ArgumentException("Cannot parse " + optionString);
            }

            var modifiers = parts.Count == 3 ? parts[2] : string.Empty;
            var options = ParseRegexModifiers(modifiers);

            // An invalid pattern makes the Regex constructor throw, so the option is rejected
            // here.
            m_Pattern = new Regex(parts[0], options);
            try
            {
                // Turns escapes such as \n into real characters. If the text holds an invalid
                // escape, the raw text is kept.
                m_Replacement = Regex.Unescape(parts[1]);
            }
            catch (ArgumentException)
            {
                m_Replacement = parts[1];
            }
        }

        /// <summary>
        /// Only m, s and i are recognised; other letters such as g are ignored, and every match is
        /// replaced anyway.
        /// </summary>
        private static RegexOptions ParseRegexModifiers(string modifiers)
        {
            var result = RegexOptions.Compiled;
            foreach (var c in modifiers)
            {
                switch (c)
                {
                    case 'm':
                        result |= RegexOptions.Multiline;
                        break;
                    case 's':
                        result |= RegexOptions.Singleline;
                        break;
                    case 'i':
                        result |= RegexOptions.IgnoreCase;
                        break;
                }
            }

            return result;
        }

        public string Apply(string input)
        {
            try
            {
                // Replaces all matches, and $1-style group references in the replacement are
                // honoured.
                return m_Pattern.Replace(input, m_Replacement);
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot apply /{0}/{1} to {2}: {3}", m_Pattern, m_Replacement, input, ex);
            }

            return input;
        }
    }
}

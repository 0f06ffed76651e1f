/*
 * Static string helpers: argument-checked wrappers over String methods, splitting and extraction
 * by markers, case conversion, wildcard-to-regex conversion, exception and hash formatting, path
 * cleanup and parsing of a numeric range text. The class keeps no mutable state, so each method
 * depends only on its arguments. Many helpers throw ArgumentNullException on a null main string.
 * Contains, CutToMaximumLength, RemoveSubstring and RemoveLeading instead return false or the
 * input unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace SolleNix.Utils.Common
{
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    public abstract class StringUtils
    {
        /// <summary>
        /// Group 1 is the text before the first '*' or '?' and may not contain '*', '?' or '^'.
        /// Group 2 is that wildcard and group 3 is the rest, so "ab*c?" gives "ab", "*" and "c?".
        /// </summary>
        private static readonly Regex WildcardRegex = new Regex(@"^([^\*^\?]*)(\*|\?)(.*)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// The colon that separates a type name from its serialized text in the models' ToString.
        /// </summary>
        public const string TrueDoubleDots = ":";

        /// <summary>
        /// Splits string by delimiter char with escape characters support
        /// </summary>
        /// <param name="delimiter">Delimiter char</param>
        /// <param name="escapeCharacter">Escape char</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> SplitByDelimiterWithEscapeCharacter(string str, char delimiter, char escapeCharacter, StringSplitOptions options = StringSplitOptions.RemoveEmptyEntries)
        {
            if (str == null)
            {
                throw new ArgumentNullException("str");
            }

            // The lambda below runs lazily, once, when ToArray enumerates it, so this variable
            // always holds the character just before the current one.
            char? previous = null;
            // Escaped delimiters are mapped to '\n' and escape characters to '\0'. The text is
            // then split on the delimiters left, '\n' is turned back into the delimiter and '\0'
            // is dropped. With ',' and '\' the text "a\,b,c" becomes "a" '\0' '\n' "b,c", splits
            // into that first run and "c", and ends as "a,b" and "c".
            var escaptedChars = str.Select((c, i) =>
            {
                var nextChar = c;
                // A delimiter as the first character has no predecessor, so it always splits.
                if (previous.HasValue)
                {
                    if (c == delimiter)
                    {
                        if (previous.Value != escapeCharacter)
                        {
                            // Found delimiter
                            nextChar = delimiter;
                        }
                        else
                        {
                            // Delimiter escaped
                            nextChar = '\n';
                        }
                    }
                }

                previous = c;

                return nextChar == escapeCharacter ? '\0' : nextChar;
            });

            // With the default RemoveEmptyEntries, "a,,b" gives "a" and "b". A newline already in
            // the input also comes back as the delimiter.
            return new[] { new string(escaptedChars.ToArray()) }.SelectMany(x => x.Split(new[] { delimiter }, options)).Select(x => x.Replace('\n', delimiter).Replace("\0", string.Empty)).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Trim(string str)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            return str.Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Substring(string str, int startIndex, int length)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            // Length is clamped to what remains after startIndex, so ("hello", 3, 10) returns
            // "lo". A startIndex outside the string still throws from String.Substring.
            return str.Substring(startIndex, Math.Min(length, str.Length - startIndex));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SubstringBefore(string str, string searchStr)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            // IndexOf without a StringComparison uses the current culture, unlike the ordinal
            // search in SubstringAfter.
            var index = str.IndexOf(searchStr);

            // Returns null, not the input, when searchStr is absent.
            if (index < 0)
                return null;

            return str.Substring(0, index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SubstringAfter(string str, string searchStr)
        {
            Debug.Assert(str != null);

            if (str == null)
                throw new ArgumentNullException(nameof(str));

            var index = str.IndexOf(searchStr, StringComparison.Ordinal);

            if (index < 0)
                return null;

            // Skips past the whole match, so ("key=value", "=") returns "value".
            return str.Substring(index + searchStr.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> SubstringsBetween(string source, string open, string close)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            var result = new List<string>();

            if (string.IsNullOrEmpty(open) || string.IsNullOrEmpty(close))
                return result;

            var lastEnd = 0;

            // Scans left to right for non-overlapping pairs, resuming after each close marker, and
            // stops at an unmatched open. For "[a][b" with "[" and "]" it takes "a" between 1 and
            // 2, resumes at 3, finds no "]" after 4 and returns only "a".
            while (true)
            {
                var start = source.IndexOf(open, lastEnd, StringComparison.Ordinal);
                if (start == -1)
                    break;

                start += open.Length;
                // An open marker at the very end leaves nothing to capture.
                if (start >= source.Length)
                    break;

                var end = source.IndexOf(close, start, StringComparison.Ordinal);
                if (end == -1)
                    break;

                lastEnd = end + close.Length;

                result.Add(source.Substring(start, end - start));
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Contains(string str, string value)
        {
            // Unlike most checks here, a null str yields false rather than an exception.
            if (str == null)
                return false;

            return str.Contains(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsIgnoreCase(string source, string toCheck)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            return source.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Equals(string source, string toCheck)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            return source == toCheck;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EqualsIgnoreCase(string source, string toCheck)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            return string.Compare(source, toCheck, StringComparison.OrdinalIgnoreCase) == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartsWith(string str, string prefix)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            // StartsWith, EndsWith and RemoveLeading call the String methods with no comparison
            // argument, which are culture-sensitive. The IgnoreCase versions compare ordinally.
            return str.StartsWith(prefix);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartsWithIgnoreCase(string str, string prefix)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            return str.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EndsWith(string str, string prefix)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            return str.EndsWith(prefix);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EndsWithIgnoreCase(string str, string prefix)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            return str.EndsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartsAtIndexWith(string str, int startIndex, string substr)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            // A startIndex equal to the length is still searched and matches only an empty substr.
            if (startIndex > str.Length)
                return false;

            // True when the first match at or after startIndex begins exactly there, as with
            // ("abcd", 2, "cd"). An empty substr matches at any valid index.
            return str.IndexOf(substr, startIndex, StringComparison.Ordinal) == startIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToLowerCase(string str, CultureInfo cultureInfo)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            return str.ToLower(cultureInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToLowerCase(string str)
        {
            // The short overloads use the invariant culture, so results do not vary with the
            // machine's culture.
            return ToLowerCase(str, CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToUpperCase(string str, CultureInfo cultureInfo)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            return str.ToUpper(cultureInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToUpperCase(string str)
        {
            return ToUpperCase(str, CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Join(string separator, IEnumerable strings)
        {
            // Casting the non-generic sequence to object lets any element type be joined by its
            // ToString, and null elements become empty text.
            return string.Join(separator, strings.Cast<object>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string WildcardToRegex(string pattern)
        {
            // Escape turns '*' and '?' into "\*" and "\?", which become ".*" and ".". The anchors
            // then force a whole-string match, so "*.log" becomes "^.*\.log$".
            return "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FormatException(Exception ex)
        {
            if (ex == null)
                throw new ArgumentNullException(nameof(ex));

            StringBuilder res = new StringBuilder();

            // Walks the InnerException chain and writes one block per exception, with blocks
            // separated by '\n'. Each block is a "TypeName: Message" line followed by tab-indented
            // "Name = value" lines.
            while (ex != null)
            {
                if (res.Length > 0)
                    res.Append('\n');

                res.Append(ex.GetType().Name);

                if (!string.IsNullOrEmpty(ex.Message))
                {
                    res.Append(": ");
                    res.Append(ex.Message);
                }

                // Every public property except StackTrace and Message is listed, including
                // InnerException and Data through their ToString. Strings are quoted and nulls are
                // shown as <NULL>.
                foreach (PropertyInfo p in ex.GetType().GetProperties())
                {
                    if (p.Name == "StackTrace" || p.Name == "Message")
                        continue;

                    // A getter that throws is skipped, so one failing property does not abort the
                    // whole report.
                    try
                    {
                        string val;
                        var pVal = p.GetValue(ex, null);

                        if (pVal == null)
                            val = "<NULL>";
                        else if (pVal is string)
                            val = "\"" + (string)pVal + "\"";
                        else
                            val = pVal.ToString();

                        res.AppendFormat("\n\t{0} = {1}", p.Name, val);
                    }
                    catch
                    {
                    }
                }

                ex = ex.InnerException;
            }

            return res.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Encoding GetEncoding(string encodingName, Encoding defaultEncoding)
        {
            // Any failure, such as an unknown or null name, falls back to defaultEncoding instead
            // of throwing.
            try
            {
                var enc = Encoding.GetEncoding(encodingName);
                return enc;
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }

            return defaultEncoding;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsASCII(string value)
        {
            // An empty string counts as ASCII, and any char from 128 upward fails.
            foreach (char c in value)
            {
                if (c >= 128)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Create MD5 hash from input
        /// </summary>
        /// <param name="input">string to hash</param>
        /// <returns>MD5 hash</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMd5Hash(string input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
            {
                // Hashes the UTF-8 bytes and writes each byte as two lowercase hex digits, giving
                // 32 characters.
                var data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
                var sb = new StringBuilder();
                foreach (var b in data)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// If input length > max input string length then cut specified length and equals to max.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CutToMaximumLength(string input, int maxLength, string postfixIfCuted = "")
        {
            if (postfixIfCuted == null)
                throw new ArgumentNullException("postfixIfCuted");
            // The postfix is added after the cut, so ("abcdef", 3, "...") returns "abc...", six
            // characters. Null or short input comes back unchanged.
            if (input != null && input.Length > maxLength)
                return string.Concat(input.Substring(0, maxLength), postfixIfCuted);
            return input;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveSubstring(string text, string substring)
        {
            // The empty checks come first because String.Replace rejects an empty oldValue. Every
            // occurrence of substring is removed.
            if (String.IsNullOrEmpty(text))
                return text;

            if (String.IsNullOrEmpty(substring))
                return text;

            return text.Replace(substring, string.Empty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveLeading(string text, string prefix)
        {
            // Text equal to the prefix is returned whole rather than as an empty string.
            if (!String.IsNullOrEmpty(text) && text.StartsWith(prefix) && text != prefix)
                return text.Remove(0, prefix.Length);
            return text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReplaceFirst(string text, string search, string replace)
        {
            // Only the first ordinal match is replaced, so ("a-b-c", "-", "+") gives "a+b-c".
            var start = text.IndexOf(search, StringComparison.Ordinal);
            if (start < 0)
                return text;
            if (start == 0)
                return replace + text.Substring(search.Length);
            return text.Substring(0, start) + replace + text.Substring(start + search.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateValidPath(string folderPath, string fileName)
        {
            var invalidChars = Path.GetInvalidPathChars();

            // Clean parts go through Path.Combine. Otherwise each invalid path char in either part
            // becomes '_' and the parts are joined with a backslash, even if folderPath already
            // ends with one.
            if (folderPath.IndexOfAny(invalidChars) == -1 && fileName.IndexOfAny(invalidChars) == -1)
            {
                var fullPath = Path.Combine(folderPath, fileName);
                return fullPath;
            }

            var sb = new System.Text.StringBuilder();

            foreach (char ch in folderPath)
            {
                sb.Append(invalidChars.Contains(ch) ? '_' : ch);
            }

            sb.Append('\\');

            foreach (char ch in fileName)
            {
                sb.Append(invalidChars.Contains(ch) ? '_' : ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// replace invalid chars for any directory names or file names
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReplaceInvalidFileChars(string originalString)
        {
            string correctedString = originalString;
            // Each invalid file-name char, a set that includes '/', is replaced by '_' in turn, so
            // the result can serve as one path segment.
            Array.ForEach(Path.GetInvalidFileNameChars(), c => correctedString = correctedString.Replace(c, '_'));

            return correctedString;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetBase64String(string originString)
        {
            // Encoding.Unicode is UTF-16 little-endian, so each char adds two bytes: "A" gives
            // 0x41 0x00 and then "QQA=".
            byte[] originByte = Encoding.Unicode.GetBytes(originString);
            string base64EncodedString = Convert.ToBase64String(originByte);
            return base64EncodedString;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConcatIfNotStartWith(string prefix, string mainString)
        {
            if (mainString == null)
                throw new ArgumentNullException("mainString");

            // The prefix is added only when missing, so ("/", "a") and ("/", "/a") both give "/a".
            return mainString.StartsWith(prefix) ? mainString : prefix + mainString;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckAidInRange(int aid, string aidsRange)
        {
            if (aidsRange == null)
                return false;
            bool[] aidsArray;
            try
            {
                // First reads aidsRange as an inclusive "start-end" or as a single number. "2-4"
                // accepts 2 to 4, while "3" or "3-" accepts only 3.
                var splittedString = aidsRange.Split(new[] { '-' }, 2, StringSplitOptions.None);
                int startingRange = Convert.ToInt32(splittedString[0]);
                if (splittedString.Length == 2 && !string.IsNullOrEmpty(splittedString[1]))
                {
                    int finishRange = Convert.ToInt32(splittedString[1]);
                    if (aid >= startingRange && aid <= finishRange)
                        return true;
                }
                else
                    return aid == startingRange;
                return false;
            }
            catch (Exception)
            {
                // Text that fails to parse as a number, such as "1,3", is read instead as a comma
                // list of flags for 1 to 4. Values outside that range are ignored, and an
                // unparsable item here throws out of the method.
                var splittedString = aidsRange.Split(new[] { ',' });
                aidsArray = new bool[4];
                foreach (var value in splittedString)
                {
                    var temp = Convert.ToInt32(value);
                    if (temp >= 1 && temp <= 4)
                        aidsArray[temp - 1] = true;
                }
            }
            // Only aids 1 to 4 can match a list, so "1,3" accepts 1 and 3.
            return aid >= 1 && aid <= 4 && aidsArray[aid - 1];
        }

        /// <summary>
        /// Picks the word form for a number from forms given for one, two and five, by the
        /// culture's plural rules (see <see cref="SolleNix.Utils.Lang.DeclensionUtils"/>).
        /// </summary>
        public static string DeclOfNum(long number, CultureInfo culture, string[] forms)
        {
            return SolleNix.Utils.Lang.DeclensionUtils.ChooseDeclensionForNumber(number, culture, forms);
        }
    }
}

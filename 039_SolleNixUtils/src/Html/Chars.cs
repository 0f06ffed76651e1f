/*
 * Holds UTF-16 character codes as int constants, so a char read as an int, from a reader or by
 * cast, can be compared with them without a char literal.
 */
namespace SolleNix.Utils.Html
{
    public class Chars
    {
        public const int QUOTE = 39;
        public const int DOUBLEQUOTE = 34;
        public const int BACKSLASH = 92;
        public const int SLASH = 47;
        public const int ASTERISK = 42;
        public const int TAG_CLOSE = 62;
        public const int TAG_OPEN = 60;
        public const int EXCLAMATION = 33;
        public const int QUESTION = 63;
        public const int OPEN_SQUARE_BRACKET = 91;
        public const int CLOSE_SQUARE_BRACKET = 93;
        public const int DASH = 45;
        public const int EQUALS = 61;
        public const int TAB = 9;
        public const int CR = 13;
        public const int LF = 10;
        public const int SPACE = 32;
        public const int COMMA = 44;
        /// <summary>
        /// The last four are outside ASCII: 8230 is the single ellipsis character, the others
        /// full-width or CJK punctuation.
        /// </summary>
        public const int ELLIPSIS = 8230;
        public const int CHINESE_COMMA = 65292;
        public const int CHINESE_ENUMERATION_COMMA = 12289;
        public const int CHINESE_DOT = 12290;
    }
}

namespace Sollenix.Filter.Html
{
    /// <summary>
    /// Special characters
    /// </summary>
    public class Chars
    {
        /// <summary>
        /// ' character
        /// </summary>
        public const int QUOTE = 39;
        /// <summary>
        /// " character
        /// </summary>
        public const int DOUBLEQUOTE = 34;
        /// <summary>
        /// \ character
        /// </summary>
        public const int BACKSLASH = 92;
        /// <summary>
        /// / character
        /// </summary>
        public const int SLASH = 47;
        /// <summary>
        /// * character
        /// </summary>
        public const int ASTERISK = 42;
        /// <summary>
        /// &gt; character
        /// </summary>
        public const int TAG_CLOSE = 62;
        /// <summary>
        /// &lt; character
        /// </summary>
        public const int TAG_OPEN = 60;
        /// <summary>
        /// ! character
        /// </summary>
        public const int EXCLAMATION = 33;
        /// <summary>
        /// ? character
        /// </summary>
        public const int QUESTION = 63;
        /// <summary>
        /// [
        /// </summary>
        public const int OPEN_SQUARE_BRACKET = 91;
        /// <summary>
        /// ]
        /// </summary>
        public const int CLOSE_SQUARE_BRACKET = 93;
        /// <summary>
        /// - character
        /// </summary>
        public const int DASH = 45;
        /// <summary>
        /// = character
        /// </summary>
        public const int EQUALS = 61;
        /// <summary>
        /// Carriage Return character
        /// </summary>
        public const int CR = 13;
        /// <summary>
        /// Line Feed character
        /// </summary>
        public const int LF = 10;
        /// <summary>
        /// Space character
        /// </summary>
        public const int SPACE = 32;
        /// <summary>
        /// Comma character
        /// </summary>
        public const int COMMA = 44;
        /// <summary>
        /// Elipsis character
        /// </summary>
        public const int ELLIPSIS = 8230;
    }
}

namespace SolleNix.Utils
{
    /// <summary>
    /// Markers of the line lists kept in the settings (one entry a line), as 031's CoreApiConfigurationService
    /// reads them: the line end each entry may still carry, and the symbol that starts a comment line.
    /// </summary>
    public static class KeyValueUtils
    {
        /// <summary>
        /// The carriage return a CRLF-separated line keeps once it is split on '\n'.
        /// </summary>
        public const string ParsedLineEndRegex = "\r";

        /// <summary>
        /// A line starting with this symbol is a comment, such as "# office".
        /// </summary>
        public const string ParsedCommentSymbol = "#";
    }
}

namespace Sollenix.Html
{
    /// <summary>
    /// Attribute of a parsed html tag: name (lower case, as the parser stores it) and value.
    /// </summary>
    public class HtmlAttribute
    {
        /// <summary>
        /// Attribute name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Attribute value (null when the attribute has none)
        /// </summary>
        public string Value { get; set; }
    }
}

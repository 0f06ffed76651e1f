namespace Sollenix.Filter.Html
{
    using System.Collections.Generic;

    /// <summary>
    /// HTML elements
    /// </summary>
    public class HtmlElements
    {
        /// <summary>
        /// Void elements: they have no end tag, so the parser never puts them on the element stack
        /// </summary>
        public static readonly HashSet<string> EMPTY_TAGS = new HashSet<string>
        {
            "area", "base", "br", "col", "embed", "hr", "img", "input", "keygen",
            "link", "meta", "param", "source", "track", "wbr"
        };
    }
}

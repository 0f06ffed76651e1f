namespace Sollenix.Filter.Html
{
    /// <summary>
    /// HTML attributes
    /// </summary>
    public class HtmlAttributes
    {
        /// <summary>
        /// src attribute name
        /// </summary>
        public const string SRC = "src";

        /// <summary>
        /// data attribute name
        /// </summary>
        public const string DATA = "data";

        /// <summary>
        /// href attribute name
        /// </summary>
        public const string HREF = "href";

        /// <summary>
        /// value attribute name
        /// </summary>
        public const string VALUE = "value";

        /// <summary>
        /// width attribute name
        /// </summary>
        public const string WIDTH = "width";

        /// <summary>
        /// height attribute name
        /// </summary>
        public const string HEIGHT = "height";

        /// <summary>
        /// content attribute name
        /// </summary>
        public const string CONTENT = "content";

        /// <summary>
        ///     encoding attribute name
        /// </summary>
        public const string ENCODING = "encoding";

        /// <summary>
        ///     charset attribute name
        /// </summary>
        public const string CHARSET = "charset";

        /// <summary>
        ///     lang attribute name
        /// </summary>
        public const string LANG = "lang";

        /// <summary>
        ///     xml:lang attribute name
        /// </summary>
        public const string XMLLANG = "xml:lang";

        /// <summary>
        ///     title attribute name
        /// </summary>
        public const string TITLE = "title";

        /// <summary>
        /// data-rocketsrc attribute name
        /// </summary>
        public const string DATA_ROCKET_SRC = "data-rocketsrc";
    }
}

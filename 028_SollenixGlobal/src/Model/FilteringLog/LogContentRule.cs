using SolleNix.Utils.Network;

namespace Sollenix.Global.Model.FilteringLog
{
    /// <summary>
    /// Represents the rule for content log record. 
    /// </summary>
    public class LogContentRule : LogRule
    {
        #region public properties

        /// <summary>
        /// Gets or sets whether rule is whitelist.
        /// </summary>
        public bool IsWhiteListRule { get; set; }
        /// <summary>
        /// Gets or sets whether rule is content filter rule.
        /// </summary>
        public bool IsContentFilterRule { get; set; }

        /// <summary>
        /// Gets or sets html string content with elements
        /// </summary>
        public string HtmlElementOverview { get; set; }

        /// <summary>
        /// Gets or sets html string content of element
        /// </summary>
        public string HtmlElementContent { get; set; }

        /// <summary>
        /// Gets or sets html string url of element
        /// </summary>
        public string HtmlElementUrl { get; set; }

        /// <summary>
        /// Gets or sets html string type of element
        /// </summary>
        public ContentType HtmlElementType { get; set; }
        #endregion
    }
}

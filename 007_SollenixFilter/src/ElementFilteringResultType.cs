namespace Sollenix.Filter
{
    /// <summary>
    /// What the html filter does with an element (ElementFilteringResult.ResultType)
    /// </summary>
    public enum ElementFilteringResultType
    {
        /// <summary>Element stays as it is</summary>
        Ignore,

        /// <summary>Element is cut out</summary>
        Delete,

        /// <summary>Element is replaced with the result content</summary>
        Replace,

        /// <summary>Content goes after the element's end</summary>
        InjectAfterElement,

        /// <summary>Content goes before the element's end tag</summary>
        InjectBeforeElementEndTag
    }
}

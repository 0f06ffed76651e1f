namespace Sollenix.Html
{
    /// <summary>
    /// Interface for object responding for changes in HTML stream
    /// </summary>
    public interface IContentEditor
    {
        /// <summary>
        /// Provide information about range that should be removed from original HTML
        /// </summary>
        /// <param name="element">Found element</param>
        /// <returns>Range description or NULL if element should be remain</returns>
        ContentRange CheckRemovedRange(HtmlElement element);

        /// <summary>
        /// Provide information about injections that should be made at the end of element (before closing tag).
        /// </summary>
        /// <returns>Injection description or NULL</returns>
        ContentInjection CheckEndTagInjection(HtmlElement element);

        /// <summary>
        /// Provide information about injections that should be made at the beginning of element (after opening tag).
        /// </summary>
        /// <returns>Injection description or NULL</returns>
        ContentInjection CheckStartTagInjection(HtmlElement element);
    }
}

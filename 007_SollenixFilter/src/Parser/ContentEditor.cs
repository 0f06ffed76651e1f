using Sollenix.Filter.Html;
using DocumentLocation = Sollenix.Filter.Rules.DocumentLocation;
using RequestFilter = Sollenix.Filter.Rules.RequestFilter;

namespace Sollenix.Filter.Parser
{
    /// <summary>
    /// Page editor for <see cref="ContentEditingHtmlParser"/>: removes the elements that the request filter's
    /// content and collapse rules match, and injects the filter's content at the start and end of the head
    /// and at the end of the body.
    /// </summary>
    public class ContentEditor : IContentEditor
    {
        private readonly FilteringContext m_FilteringContext;
        private readonly RequestFilter m_RequestFilter;

        public ContentEditor(FilteringContext filteringContext, RequestFilter requestFilter)
        {
            m_FilteringContext = filteringContext;
            m_RequestFilter = requestFilter;
        }

        /// <summary>
        /// The whole element, from its start tag to its end tag, when a rule removes it; otherwise null.
        /// </summary>
        public ContentRange CheckRemovedRange(HtmlElement element)
        {
            return m_RequestFilter.FilterElement(element, m_FilteringContext) ? new ContentRange(element.Start, element.End) : null;
        }

        /// <summary>
        /// The head-start content, placed right after the head's start tag.
        /// </summary>
        public ContentInjection CheckStartTagInjection(HtmlElement element)
        {
            return element.Name == "head" ? CreateInjection(element.StartTagEndIdx + 1, DocumentLocation.DocumentHeadStart) : null;
        }

        /// <summary>
        /// The head-end and body-end content, placed right before the element's end tag.
        /// </summary>
        public ContentInjection CheckEndTagInjection(HtmlElement element)
        {
            if (!element.HasEndTag)
            {
                return null;
            }

            switch (element.Name)
            {
                case "head":
                    return CreateInjection(element.EndTagStartIdx, DocumentLocation.DocumentHeadEnd);
                case "body":
                    return CreateInjection(element.EndTagStartIdx, DocumentLocation.DocumentBodyEnd);
                default:
                    return null;
            }
        }

        private ContentInjection CreateInjection(int index, DocumentLocation location)
        {
            var content = m_RequestFilter.BuildInjectionContent(m_FilteringContext, location, false);
            return string.IsNullOrEmpty(content) ? null : new ContentInjection(index, content);
        }
    }
}

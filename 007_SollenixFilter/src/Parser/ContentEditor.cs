using Sollenix.Filter.Html;
using RequestFilter = Sollenix.Filter.Rules.RequestFilter;

namespace Sollenix.Filter.Parser
{
    /// <summary>
    /// Page editor for <see cref="ContentEditingHtmlParser"/>: removes the elements that the request filter's
    /// content rules match, and puts the request filter's injection links (the content script and the
    /// userscripts) right after the head's start tag.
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
        /// The injection links, placed right after the head's start tag.
        /// </summary>
        public ContentInjection CheckStartTagInjection(HtmlElement element)
        {
            if (element.Name != "head")
            {
                return null;
            }

            var content = m_RequestFilter.BuildInjectionUrls(m_FilteringContext);
            return string.IsNullOrEmpty(content) ? null : new ContentInjection(element.StartTagEndIdx + 1, content);
        }

        /// <summary>
        /// Nothing is injected before end tags: all injected content is loaded through the head's links.
        /// </summary>
        public ContentInjection CheckEndTagInjection(HtmlElement element)
        {
            return null;
        }
    }
}

/*
 * Holds an element and its parsing context as read-only properties, both set by an internal
 * constructor.
 */
namespace Sollenix.Filter.Html
{
    using System;

    public class HtmlParserEventArgs : EventArgs
    {
        internal HtmlParserEventArgs(HtmlElement element, ParsingContext context)
        {
            Element = element;
            Context = context;
        }

        public HtmlElement Element { get; private set; }

        public ParsingContext Context { get; private set; }
    }
}

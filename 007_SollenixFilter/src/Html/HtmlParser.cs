/*
 * Scans HTML bytes from a ParsingContext and turns each tag it reads into start and end events
 * that subclasses override. Elements opened by start tags sit on the context's ElementStack, which
 * gives each new element its parent and is unwound when end tags arrive, closing any unclosed
 * elements on the way. Void tags and start tags of empty elements fire both events at once.
 * Script, style and noscript bodies are skipped without parsing until their end tag.
 * OnStartDocument comes before parsing and OnEndDocument after it.
 */
namespace Sollenix.Filter.Html
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Commons.Utils;

    /// <summary>
    /// This is a primitive non-validating streaming html parser
    /// </summary>
    public class HtmlParser
    {
        /// <summary>
        /// Called when an element start is found.
        /// </summary>
        protected virtual void OnStartElement(HtmlElement element, ParsingContext context)
        {
            // Do nothing
        }

        /// <summary>
        /// Called when an element ending is found.
        /// </summary>
        protected virtual void OnEndElement(HtmlElement element, ParsingContext context)
        {
            // Do nothing
        }

        /// <summary>
        /// Called when document parsing starts
        /// </summary>
        protected virtual void OnStartDocument(ParsingContext context)
        {
            Logger.Verbose("Start of html document");
        }

        /// <summary>
        /// Called when document parsing finishes
        /// </summary>
        protected virtual void OnEndDocument(ParsingContext context)
        {
            Logger.Verbose("End of html document");
        }

        /// <summary>
        /// Parses all content from the specified stream.
        /// </summary>
        /// <returns>
        /// Parsing context.
        /// </returns>
        public ParsingContext Parse(Stream stream, Encoding encoding = null)
        {
            // Builds the context from the stream and encoding, parses it fully, and returns it so
            // callers can read the parsed content and page encoding afterwards.
            var context = new ParsingContext(stream, encoding);
            Parse(context);
            return context;
        }

        private void Parse(ParsingContext context)
        {
            try
            {
                OnStartDocument(context);
                ParseTags(context);
            }
            finally
            {
                // Runs in finally, so subclasses can finish their output even when parsing throws;
                // the exception still propagates.
                OnEndDocument(context);
            }
        }

        private void ParseTags(ParsingContext context)
        {
            int bt;
            // Bytes other than '<' are passed over, so text is never reported as such and can only
            // be reached through element indices into the context content.
            while ((bt = context.ReadByte()) != -1)
            {
                if (bt == Chars.TAG_OPEN)
                {
                    var tag = context.ReadTag();
                    // When ReadTag gives no tag, the '<' is left as ordinary data and scanning
                    // continues.
                    if (tag != null)
                    {
                        // <script>, <style>, <noscript> tags require special processing as well
                        if (tag.Name == "script" || tag.Name == "style" || tag.Name == "noscript")
                        {
                            // Their bodies are not parsed for tags: SkipTag scans ahead for the
                            // matching end tag, so a '<' inside a script, as in 'a<b', creates no
                            // element. An end tag with one of these names arriving here matches no
                            // case and is dropped.
                            switch (tag.Type)
                            {
                                case TagType.StartTag:
                                    ProcessStartTag(tag, context);
                                    var endTag = SkipTag(context, tag.Name);
                                    // Without a closing tag the scan has reached the end of input.
                                    // Returning here skips the unwinding loop below, so this
                                    // element and the ones still on the stack get no OnEndElement,
                                    // while OnEndDocument still runs.
                                    if (endTag == null)
                                    {
                                        // end tag not found
                                        return;
                                    }
                                    ProcessEndTag(endTag, context);
                                    break;
                                case TagType.Void:
                                    ProcessVoidTag(tag, context);
                                    break;
                            }
                            continue;
                        }

                        if (tag.Type == TagType.StartTag)
                        {
                            // Start tags whose names are in HtmlElements.EMPTY_TAGS are handled as
                            // void, so they are never pushed and never wait for an end tag.
                            if (tag.Name != null && HtmlElements.EMPTY_TAGS.Contains(tag.Name))
                            {
                                ProcessVoidTag(tag, context);
                            }
                            else
                            {
                                ProcessStartTag(tag, context);
                            }
                        }
                        else if (tag.Type == TagType.EndTag)
                        {
                            ProcessEndTag(tag, context);
                        }
                        else if (tag.Type == TagType.Void)
                        {
                            ProcessVoidTag(tag, context);
                        }
                    }
                }
            }

            // End Tags not found for tags remaining in the stack
            while (context.ElementStack.Count > 0)
            {
                // Pops the innermost element first, so a child is closed before its parent, each
                // one handled as an element whose end tag is missing.
                var element = context.ElementStack.Pop();
                OnEndTagNotFound(element, context);
            }
        }

        private static void SetElementParent(HtmlElement element, ParsingContext context)
        {
            // The top of the stack is the innermost open element; when the stack is empty the
            // element stays at the root with a null Parent.
            if (context.ElementStack.Count > 0)
            {
                var parentElement = context.ElementStack.Peek();
                parentElement.ChildElements.Add(element);
                element.Parent = parentElement;
            }
        }

        private void OnStartTagFound(HtmlElement element, Tag endTag, ParsingContext context)
        {
            // Called once the matching end tag is known; records the end tag's span so End and
            // Content cover the whole element, then fires OnEndElement.
            element.EndTagStartIdx = endTag.StartIdx;
            element.EndTagEndIdx = endTag.EndIdx;
            element.HasContent = true;

            OnEndElement(element, context);
        }

        private void OnEndTagNotFound(HtmlElement element, ParsingContext context)
        {
            if (element.ChildElements != null && element.ChildElements.Count > 0)
            {
                // Example: <p>text<div>text</div>text</p>
                // By default <div> end tag is assumed missing
                // In these cases we used last child element as an end tag
                var lastChildElement = element.ChildElements[element.ChildElements.Count - 1];
                // Both end indices become the last child's end-tag end, or its start-tag end if
                // that child has none; e.g. a last child whose end tag ends at byte 40 gives 40
                // for both.
                element.EndTagStartIdx = lastChildElement.EndTagEndIdx == 0 ? lastChildElement.StartTagEndIdx : lastChildElement.EndTagEndIdx;
                element.EndTagEndIdx = element.EndTagStartIdx;
                element.HasContent = true;
                Logger.Verbose(
                    "Element {0} ({1}-{2}) does not have an end tag, but does have a child element. Using it's last child as an end tag.", element,
                    element.StartTagStartIdx, element.EndTagEndIdx);
            }
            else
            {
                // A childless element keeps end indices of 0, so its End falls back to the start
                // tag's end and its Content is null.
                Logger.Verbose("Element {0} ({1}-{2}) does not have an end tag, firing EndElement event", element, element.StartTagStartIdx, element.StartTagEndIdx);
            }

            OnEndElement(element, context);
        }

        private void ProcessStartTag(Tag tag, ParsingContext context)
        {
            // The element stays open on the stack until an end tag or the end of input closes it.
            var newElement = new HtmlElement(context, tag);
            SetElementParent(newElement, context);

            context.ElementStack.Push(newElement);

            OnStartElement(newElement, context);
        }

        private void ProcessEndTag(Tag tag, ParsingContext context)
        {
            if (context.ElementStack.Count == 0)
            {
                // Looks like document head has been missed
                return;
            }

            var element = context.ElementStack.Peek();
            if (element.Name == tag.Name)
            {
                context.ElementStack.Pop();
                OnStartTagFound(element, tag, context);
                return;
            }

            // When the name matches a deeper open element, every element above it is closed as
            // unterminated first; e.g. with stack html, body, p, b, a '</p>' closes b without an
            // end tag and then closes p with this one. A name that matches nothing leaves the
            // stack untouched.
            var startTagExists = context.ElementStack.Any(el => el.Name == tag.Name);
            if (startTagExists)
            {
                while (context.ElementStack.Count > 0)
                {
                    var prevElement = context.ElementStack.Pop();
                    if (prevElement.Name == tag.Name)
                    {
                        OnStartTagFound(prevElement, tag, context);
                        return;
                    }

                    OnEndTagNotFound(prevElement, context);
                }
            }
            else
            {
                // We've met end tag, but there is no start tag 
                // Let's just ignore the tag
                Logger.Verbose("Start tag is not found for {0} ({1}-{2}), ignoring it", tag.Name, tag.StartIdx, tag.EndIdx);
            }
        }

        private void ProcessVoidTag(Tag tag, ParsingContext context)
        {
            // Void elements are never pushed, so they cannot become parents; their start and end
            // events fire back to back with end indices of 0.
            var voidElement = new HtmlElement(context, tag);
            SetElementParent(voidElement, context);

            OnStartElement(voidElement, context);
            OnEndElement(voidElement, context);
        }

        private static Tag SkipTag(ParsingContext context, string tagName)
        {
            int bt;
            while ((bt = context.ReadByte()) != -1)
            {
                if (bt == Chars.TAG_OPEN)
                {
                    // Only '</' starts a candidate. The text after it is compared
                    // case-insensitively with tagName as a quick check, and ReadTag must then
                    // report exactly tagName, so a longer name such as '</scripts>' can pass the
                    // first test and still be rejected.
                    if (context.NextByte == Chars.SLASH)
                    {
                        var possibleTag = context.GetNextString(2, tagName.Length);
                        if (String.Equals(possibleTag, tagName, StringComparison.OrdinalIgnoreCase))
                        {
                            var tag = context.ReadTag();
                            if (tag != null && tag.Name == tagName)
                            {
                                return tag;
                            }
                        }
                    }
                }
            }

            // Reached at the end of input without a matching end tag.
            return null;
        }
    }
}

namespace Sollenix.Filter.Html
{
    using HtmlAttribute = Sollenix.Html.HtmlAttribute;
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using System.Text;

    using Commons.Utils;

    /// <summary>
    /// Represents parsed html element
    /// </summary>
    public class HtmlElement
    {
        private readonly ParsingContext m_Context;

        private string m_Content;

        internal HtmlElement(ParsingContext context, Tag tag)
        {
            ChildElements = new List<HtmlElement>();
            m_Context = context;
            // A null tag name becomes an empty string, and names are stored lowercase.
            Name = StringUtils.ToLowerCase(tag.Name) ?? "";
            StartTagStartIdx = tag.StartIdx;
            StartTagEndIdx = tag.EndIdx;
            Attributes = tag.Attributes;
            switch (tag.Type)
            {
                case TagType.StartTag:
                    HasContent = true;
                    break;
                case TagType.Void:
                    // No content, no content end tag
                    break;
                case TagType.EndTag:
                default:
                    // End tags never create elements; they only close one already on the stack.
                    throw new ArgumentException("Wrong tag type: " + tag.Type);
            }
        }

        /// <summary>
        /// Gets parsed content context (i.e. parsed page)
        /// </summary>
        public ParsingContext Context
        {
            get { return m_Context; }
        }

        /// <summary>
        /// Gets element name (only lowercase names are used)
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance has content or not
        /// </summary>
        public bool HasContent { get; internal set; }

        public bool HasAttributes
        {
            get { return Attributes != null && Attributes.Count > 0; }
        }

        /// <summary>
        /// Attributes of this element.
        /// Only makes sense for start and void tags
        /// </summary>
        public List<HtmlAttribute> Attributes { get; private set; }

        /// <summary>
        /// Gets a collection of child html elements
        /// </summary>
        public List<HtmlElement> ChildElements { get; private set; }

        /// <summary>
        /// Gets parent html element
        /// NULL if this element belongs to the root node
        /// </summary>
        public HtmlElement Parent { get; internal set; }

        /// <summary>
        /// Gets html code of this element. No html if it is null.
        /// </summary>
        public string Content
        {
            get
            {
                if (m_Content == null)
                {
                    try
                    {
                        if (!HasContent)
                        {
                            return null;
                        }
                        // EndTagStartIdx of zero means no end tag was recorded.
                        if (EndTagStartIdx == 0 || EndTagEndIdx < StartTagEndIdx)
                        {
                            return null;
                        }

                        var contentStartIdx = StartTagEndIdx + 1;
                        // Example: start tag ending at 10 and end tag starting at 20 gives content
                        // from 11 to 19, nine bytes.
                        var contentLength = EndTagStartIdx - StartTagEndIdx - 1;
                        m_Content = Context.Content.GetString(Context.PageEncoding, contentStartIdx, contentLength);
                    }
                    catch
                    {
                        // Any failure while decoding gives null and nothing is cached, so the next
                        // access tries again.
                        return null;
                    }
                }
                return m_Content;
            }
        }
        
        public int ContentLength
        {
            get
            {
                if (!HasContent)
                {
                    return 0;
                }

                if (EndTagStartIdx == 0 || EndTagEndIdx < StartTagEndIdx)
                {
                    return 0;
                }

                int contentLength = EndTagStartIdx - StartTagEndIdx - 1;
                return contentLength;
            }
        }

        public int Start
        {
            get { return StartTagStartIdx; }
        }

        public int End
        {
            get
            {
                // Zero means there is no end tag, so the element ends at its start tag.
                if (EndTagEndIdx != 0)
                    return EndTagEndIdx;

                return StartTagEndIdx;
            }
        }

        /// <summary>
        /// Element start tag start index
        /// </summary>
        public int StartTagStartIdx { get; private set; }

        /// <summary>
        /// Element start tag end index
        /// This index immediatlly preceeds content start
        /// </summary>
        public int StartTagEndIdx { get; private set; }

        /// <summary>
        /// Element end tag start index
        /// </summary>
        public int EndTagStartIdx { get; internal set; }

        /// <summary>
        /// Element end tag end index
        /// </summary>
        public int EndTagEndIdx { get; internal set; }

        /// <summary>
        /// Indicates if this element has it's end tag
        /// </summary>
        public bool HasEndTag
        {
            get 
            { 
                // An end tag of zero length is not counted, so a closing assumed from the last
                // child gives false.
                return EndTagStartIdx > 0 
                    && EndTagEndIdx > 0 
                    && EndTagEndIdx > EndTagStartIdx;
            }
        }

        public bool HasChildElementOfType(List<string> elementNames)
        {
            if (ChildElements == null || ChildElements.Count == 0)
            {
                return false;
            }

            foreach (var el in ChildElements)
            {
                // Searches all descendants depth first, not only direct children.
                if (elementNames.Contains(el.Name) || el.HasChildElementOfType(elementNames))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Finds child html element by name
        /// Returns NULL if it can't find such an element
        /// </summary>
        /// <param name="elementName">Element name to search for</param>
        /// <returns>HTML element with the given name; null if it can't be found</returns>
        public HtmlElement GetChildElement(string elementName)
        {
            return ChildElements.FirstOrDefault(element => element.Name != null && element.Name == elementName);
        }

        /// <summary>
        /// Finds attribute in this element by name
        /// Returns null if not found
        /// </summary>
        public HtmlAttribute GetAttribute(string attributeName)
        {
            if (!HasAttributes)
            {
                return null;
            }
            return this.Attributes.FirstOrDefault(attribute => attribute.Name == attributeName);
        }

        /// <summary>
        /// Finds attribute in this element by name and gets it's value
        /// </summary>
        /// <param name="attributeName">Name of the attribute to search for</param>
        /// <returns>Attribute value if found; null otherwise</returns>
        public string GetAttributeValue(string attributeName)
        {
            var attribute = GetAttribute(attributeName);
            if (attribute != null)
            {
                return attribute.Value;
            }
            return null;
        }

        /// <summary>
        /// Checks for attribute presence
        /// </summary>
        /// <param name="attributeName">ATtribute's name to check</param>
        public bool ContainsAttribute(string attributeName)
        {
            if (!HasAttributes)
            {
                return false;
            }

            return this.Attributes.Any(attribute => attribute.Name == attributeName);
        }

        /// <summary>
        /// String representation of this element
        /// </summary>
        /// <param name="content">If true, HTML content inside the element (if any) will be included</param>
        public string ToString(bool content)
        {
            var sb = new StringBuilder();
            sb.Append("<");
            sb.Append(this.Name);

            if (HasAttributes)
            {
                foreach (var attr in this.Attributes)
                {
                    sb.Append(" ");
                    sb.Append(attr);
                }
            }

            sb.Append(">");
            if (!content || !HasContent)
            {
                return sb.ToString();
            }
            
            sb.Append(Content);
            sb.Append("</");
            sb.Append(Name);
            sb.Append(">");

            return sb.ToString();
        }

        public override string ToString()
        {
            return ToString(false);
        }

        public override bool Equals(object obj)
        {
            var other = obj as HtmlElement;
            return other != null
                && other.StartTagEndIdx == this.StartTagEndIdx
                && other.StartTagStartIdx == this.StartTagStartIdx
                && other.EndTagEndIdx == this.EndTagEndIdx
                && other.EndTagStartIdx == this.EndTagStartIdx;
        }

        public override int GetHashCode()
        {
            // Uses only the start index, which equal elements share, matching Equals.
            return StartTagStartIdx;
        }
    }
}

/*
 * Reads an HTML byte stream on demand into a growing buffer and tokenizes tags from it one at a
 * time. GetByte is the only place that pulls more bytes from the stream, in chunks. ReadByte, the
 * NextByte peek, GetNextString and the skip helpers all go through it, so CurrentIndex always
 * indexes the last consumed byte in Content. ReadTag expects the caller to have just consumed a
 * '<'. It runs a byte-level state machine over the name, the attributes and their values, then
 * leaves CurrentIndex on the closing '>' (or just before a stray '<') and passes the finished tag
 * to ProcessClosedTag. That step records the base href and the first usable meta charset, and the
 * new encoding is then used to decode names and values of every later tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Html
{
    /// <summary>
    /// Parsing context storing data used during processing of HTML stream
    /// </summary>
    public class ParsingContext
    {
        /// <summary>
        /// States of the ReadTag machine: Tag collects the element name, AttributeName an attribute
        /// name, AttributeBeforeEquals follows whitespace after a name, AttributeAfterEquals
        /// follows '=', AttributeValue is an unquoted value and QuotedAttributeValue runs until the
        /// matching quote.
        /// </summary>
        private enum ParseState
        {
            Tag,
            BetweenAttributes,
            AttributeName,
            AttributeBeforeEquals,
            AttributeAfterEquals,
            AttributeValue,
            QuotedAttributeValue
        }

        /// <summary>
        /// Each refill in GetByte reads at most this many bytes from the stream into Content.
        /// </summary>
        private const int BUFFER_SIZE = 8192;

        /// <summary>
        /// Group 1 takes the text after "charset=" up to the next quote or semicolon or the end;
        /// for "text/html; charset=UTF-8" it captures "UTF-8". Matching ignores case.
        /// </summary>
        private static readonly Regex META_CHARSET_REGEX = new Regex(".*charset=([^\"';]+)(\"|'|;)?",
                                                                     RegexOptions.IgnoreCase);

        /// <summary>
        /// Null when the constructor gets no encoding; the PageEncoding getter then falls back to
        /// the HTTP default encoding.
        /// </summary>
        private Encoding m_PageEncoding;

        /// <summary>
        /// Nothing is read here; the stream is read lazily by GetByte as bytes are requested.
        /// </summary>
        public ParsingContext(Stream stream, Encoding encoding)
        {
            m_PageEncoding = encoding;
            ElementStack = new Stack<HtmlElement>();
            Content = new ByteBuffer();
            // -1 means no byte has been consumed yet, so the first ReadByte returns Content[0] and
            // moves the index to 0.
            CurrentIndex = -1;
            Stream = stream;
        }

        /// <summary>
        /// True, if meta tag with charset was found
        /// </summary>
        public bool MetaCharsetFound { get; private set; }

        /// <summary>
        /// Page base
        /// </summary>
        public string Base { get; private set; }

        public Stack<HtmlElement> ElementStack { get; private set; }

        /// <summary>
        /// Position of read pointer
        /// </summary>
        public int CurrentIndex { get; private set; }

        /// <summary>
        /// Page content
        /// </summary>
        public ByteBuffer Content { get; private set; }

        /// <summary>
        /// Current encoding of document
        /// </summary>
        public Encoding PageEncoding
        {
            get
            {
                return m_PageEncoding ?? HttpUtils.DefaultHttpEncoding;
            }
            private set
            {
                m_PageEncoding = value;
            }
        }

        /// <summary>
        /// Number of bytes read from stream
        /// </summary>
        private long BytesRead { get; set; }

        private Stream Stream { get; set; }

        private bool StreamFinished { get; set; }

        /// <summary>
        /// Byte just before the current one, or -1 when CurrentIndex is 0 or -1; it looks only at
        /// bytes already in Content.
        /// </summary>
        internal int PreviousByte
        {
            get
            {
                return CurrentIndex <= 0 ? -1 : Content[CurrentIndex - 1];
            }
        }

        /// <summary>
        /// Peeks at the byte after the current one, reading from the stream if needed, without
        /// moving CurrentIndex.
        /// </summary>
        internal int NextByte
        {
            get
            {
                return GetByte(1);
            }
        }

        /// <summary>
        /// Read aditional byte from stream if needed. Add colected bytes to internal buffer.
        /// </summary>
        /// <param name="offset">Offset from current pointer</param>
        /// <returns>Byte value or -1 if failed</returns>
        private int GetByte(int offset)
        {
            // Any failure while reading or indexing is logged and then treated as end of stream.
            try
            {
                // Once this flag is set, every call returns -1 whatever offset is asked for.
                if (StreamFinished)
                {
                    return -1;
                }

                var desiredByte = CurrentIndex + offset;

                // Content holds exactly BytesRead bytes, so an index at or past BytesRead is not
                // buffered yet and one chunk is appended. Example: after 8192 bytes with
                // CurrentIndex 8191, offset 1 asks for index 8192 and triggers the next read.
                if (BytesRead <= desiredByte)
                {
                    var buffer = new byte[BUFFER_SIZE];
                    var readCount = Stream.Read(buffer, 0, buffer.Length);
                    // A read of zero bytes means the stream is exhausted.
                    if (readCount <= 0)
                    {
                        StreamFinished = true;
                        return -1;
                    }
                    BytesRead += readCount;
                    Content.AddRange(buffer, 0, readCount);
                }

                return Content[desiredByte];
            }
            catch(Exception ex)
            {
                Logger.Warn("Cannot read from the HtmlStream: {0}", ex);
                StreamFinished = true;
                return -1;
            }
        }

        /// <summary>
        /// Read one byte
        /// </summary>
        /// <returns>-1 when end of stream reached</returns>
        public int ReadByte()
        {
            // CurrentIndex advances only when a byte was actually returned, so at end of stream it
            // stays on the last real byte.
            var result = GetByte(1);
            if (result != -1)
            {
                CurrentIndex++;
            }
            return result;
        }

        /// <summary>
        /// Read and parse next tag
        /// </summary>
        /// <returns>tag or null</returns>
        public Tag ReadTag()
        {
            // StartIdx is the current position, which is the '<' when the caller has just consumed
            // it.
            var tag = new Tag
            {
                StartIdx = CurrentIndex,
                Type = TagType.StartTag
            };

            var next = ReadByte();

            if (next == '!')
            {
                // it's a comment, cdata or other declaration that don't need to be parse
                next = ReadByte();
                // A "<!" at the very end of the stream returns null without skipping anything.
                if (next == -1)
                {
                    return null;
                }

                // "<![" goes to SkipCdata. Anything else after "<!" goes to SkipComment, which
                // itself decides whether it is a "--" comment or a declaration.
                if (next == '[')
                {
                    SkipCdata();
                }
                else
                {
                    SkipComment();
                }

                return null;
            }

            // Only ASCII letters, digits, '-', '_' or '/' may follow '<'. Input such as "< div" or
            // "<?xml" returns null after consuming just that one byte.
            if (!IsCharacterSymbol(next))
            {
                return null;
            }

            // currentAttribute is the attribute being built, currentStream gathers the raw bytes
            // of the current name or value, and quoteChar remembers which quote opened a quoted
            // value.
            tag.Attributes = new List<HtmlAttribute>();
            var currentAttribute = new HtmlAttribute();
            var currentStream = new MemoryStream();
            var quoteChar = 0;

            // Parsing starts inside the name; next already holds its first byte.
            var parseState = ParseState.Tag;

            try
            {
                // The loop also ends when the stream runs out mid-tag, which falls through to the
                // code after the try.
                while (next != -1)
                {
                    switch (parseState)
                    {
                        case ParseState.Tag:
                            if (IsWhiteSpace(next))
                            {
                                // Whitespace ends the name, which is decoded with the current
                                // PageEncoding and lowercased. For "</ div" the '/' was not
                                // stored, so the name is empty and null is returned.
                                tag.Name = PageEncoding.GetString(currentStream.ToArray()).ToLowerInvariant();
                                currentStream.Dispose();
                                if (string.IsNullOrEmpty(tag.Name))
                                {
                                    return null;
                                }
                                currentStream = new MemoryStream();
                                parseState = ParseState.BetweenAttributes;
                            }
                            else
                            {
                                switch (next)
                                {
                                    case '/':
                                        // A slash right after '<' (CurrentIndex one past StartIdx)
                                        // makes an end tag, and a slash directly before '>' makes
                                        // a void tag, as in "<br/>". In both cases the slash is
                                        // left out of the name.
                                        if (CurrentIndex == tag.StartIdx + 1)
                                        {
                                            tag.Type = TagType.EndTag;
                                        }
                                        else if (NextByte == '>')
                                        {
                                            tag.Type = TagType.Void;
                                        }
                                        break;
                                    case '<':
                                        // A '<' inside a tag ends it early. Stepping back one byte
                                        // leaves the '<' unconsumed, so the next read sees it as
                                        // the start of the next tag, and EndIdx becomes the byte
                                        // before it. The other states handle '<' the same way.
                                        CurrentIndex--;
                                        goto case '>';
                                    case '>':
                                        tag.Name = PageEncoding.GetString(currentStream.ToArray()).ToLowerInvariant();
                                        tag.EndIdx = CurrentIndex;
                                        currentStream.Dispose();
                                        ProcessClosedTag(tag);
                                        // ProcessClosedTag runs even when the name is empty, but
                                        // null is returned in that case.
                                        return string.IsNullOrEmpty(tag.Name) ? null : tag;
                                    default:
                                        currentStream.WriteByte((byte)next);
                                        break;
                                }
                            }

                            break;

                        // start attribute
                        case ParseState.AttributeName:
                            // A name ends at whitespace, '=' or '>'; after whitespace an '=' may
                            // still follow, which AttributeBeforeEquals handles.
                            if (IsWhiteSpace(next))
                            {
                                currentAttribute.Name = PageEncoding.GetString(currentStream.ToArray()).ToLowerInvariant();
                                currentStream.Dispose();
                                currentStream = new MemoryStream();
                                parseState = ParseState.AttributeBeforeEquals;
                            }
                            else
                            {
                                switch (next)
                                {
                                    case '=':
                                        currentAttribute.Name = PageEncoding.GetString(currentStream.ToArray()).ToLowerInvariant();
                                        currentStream.Dispose();
                                        currentStream = new MemoryStream();
                                        parseState = ParseState.AttributeAfterEquals;
                                        break;
                                    case '/':
                                        // "/>" right after a name makes the tag void; the slash
                                        // itself is dropped.
                                        if (NextByte == '>')
                                        {
                                            tag.Type = TagType.Void;
                                        }
                                        break;
                                    case '<':
                                        CurrentIndex--;
                                        goto case '>';
                                    case '>':
                                        // An attribute closed directly by '>' is added with only
                                        // its name, e.g. "selected" in "<option selected>".
                                        currentAttribute.Name = PageEncoding.GetString(currentStream.ToArray()).ToLowerInvariant();
                                        currentStream.Dispose();
                                        tag.Attributes.Add(currentAttribute);
                                        tag.EndIdx = CurrentIndex;
                                        ProcessClosedTag(tag);
                                        return tag;
                                    default:
                                        currentStream.WriteByte((byte)next);
                                        break;
                                }
                            }
                            break;
                        // end attribute

                        // start value
                        case ParseState.AttributeValue:
                            // Unquoted values end at whitespace, '>' or '<'. A slash is kept as
                            // value text, so "<a href=x/>" gives the value "x/" and stays a start
                            // tag. Values are decoded but not lowercased.
                            if (IsWhiteSpace(next))
                            {
                                currentAttribute.Value = PageEncoding.GetString(currentStream.ToArray());
                                tag.Attributes.Add(currentAttribute);
                                currentStream.Dispose();
                                currentAttribute = new HtmlAttribute();
                                currentStream = new MemoryStream();
                                parseState = ParseState.BetweenAttributes;
                            }
                            else
                            {
                                switch (next)
                                {
                                    case '<':
                                        CurrentIndex--;
                                        goto case '>';
                                    case '>':
                                        currentAttribute.Value = PageEncoding.GetString(currentStream.ToArray());
                                        tag.Attributes.Add(currentAttribute);
                                        currentStream.Dispose();
                                        tag.EndIdx = CurrentIndex;
                                        ProcessClosedTag(tag);
                                        return tag;
                                    default:
                                        currentStream.WriteByte((byte)next);
                                        break;
                                }
                            }
                            break;
                        // end no quotes

                        case ParseState.BetweenAttributes:
                            // Extra whitespace between attributes is ignored.
                            if (IsWhiteSpace(next))
                            {
                                break;
                            }
                            switch (next)
                            {
                                case '/':
                                    if (NextByte == '>')
                                    {
                                        tag.Type = TagType.Void;
                                    }
                                    break;
                                case '<':
                                    CurrentIndex--;
                                    goto case '>';
                                case '>':
                                    tag.EndIdx = CurrentIndex;
                                    currentStream.Dispose();
                                    ProcessClosedTag(tag);
                                    return tag;
                                default:
                                    currentStream.WriteByte((byte)next);
                                    // Any other byte starts a new attribute name. currentAttribute
                                    // is already a fresh object here, because the states that
                                    // finish a value replace it.
                                    parseState = ParseState.AttributeName;
                                    break;
                            }
  	                        break;

                        case ParseState.AttributeAfterEquals:
	                        // Whitespace and repeated '=' after '=' are skipped, so "a = = b"
	                        // gives name "a" and value "b".
	                        if (IsWhiteSpace(next) || next == '=')
	                        {
	                            break;
                            }
                            switch (next)
                            {
	                            case '<': 
                                    CurrentIndex--;
                                    goto case '>';
	                            case '>':
                                    // A '>' right after '=' adds the attribute with only its name,
                                    // as in "<a href=>".
                                    tag.Attributes.Add(currentAttribute);
		                            tag.EndIdx = CurrentIndex;
		                            currentStream.Dispose();
		                            ProcessClosedTag(tag);
		                            return tag;
	                            // The opening quote is remembered, so a value in double quotes may
	                            // contain single quotes and the reverse.
	                            case '\'':
	                            case '"':
		                            parseState = ParseState.QuotedAttributeValue;
		                            quoteChar = next;
		                            break;
	                            default:
                                    parseState = ParseState.AttributeValue;
		                            currentStream.WriteByte((byte)next);
		                            break;
                            }
	                        break;
	                        // end start value

                        case ParseState.AttributeBeforeEquals:
	                        // Whitespace after a finished name is skipped while waiting to see
	                        // whether '=' follows.
	                        if (IsWhiteSpace(next))
	                        {
	                            break;
	                        }
                            switch (next)
                            {
	                            case '=':
		                            parseState = ParseState.AttributeAfterEquals;
		                            break;
	                            case '/':
	                            if (NextByte == '>')
	                            {
	                                tag.Type = TagType.Void;
	                            }
                    break;
	                            case '<':
	                                CurrentIndex--;
                                    goto case '>';
	                            case '>':
		                            tag.Attributes.Add(currentAttribute);
		                            tag.EndIdx = CurrentIndex;
		                            currentStream.Dispose();
		                            ProcessClosedTag(tag);
		                            return tag;
	                            default:
		                            // Any other byte means the previous attribute had no value, as
		                            // "disabled" in "<input disabled type=x>". It is added, and
		                            // this byte starts the next name.
		                            tag.Attributes.Add(currentAttribute);
		                            currentAttribute = new HtmlAttribute();
		                            currentStream.WriteByte((byte)next);
		                            parseState = ParseState.AttributeName;
		                            break;
	                        }
	                        break;
                        // end attribute

                        // start quotes
                        case ParseState.QuotedAttributeValue:
                            // Only the same quote character closes the value; whitespace, '>' and
                            // '<' are kept as value text.
                            if (next == quoteChar)
                            {
                                currentAttribute.Value = PageEncoding.GetString(currentStream.ToArray());
                                tag.Attributes.Add(currentAttribute);
                                currentStream.Dispose();
                                currentStream = new MemoryStream();
                                currentAttribute = new HtmlAttribute();
                                parseState = ParseState.BetweenAttributes;
                            }
                            else
                            {
                                currentStream.WriteByte((byte)next);
                            }
                            break;
                        // end quotes
                    }



                    // Advances to the next byte; -1 here ends the loop.
                    next = ReadByte();
                }
            }
            finally
            {
                // Releases the buffer on every exit, including returns from inside the switch;
                // MemoryStream allows Dispose more than once.
                currentStream.Dispose();
            }

            // Reached only when the stream ends inside a tag. The tag is returned with whatever
            // was parsed: its Name may still be null, a pending attribute is not added, and
            // ProcessClosedTag is not called.
            tag.EndIdx = CurrentIndex;

            return tag;
        }

        /// <summary>
        /// Read string from buffer or stream relative to current pointer.
        /// </summary>
        /// <param name="offset">Offset from current pointer</param>
        /// <param name="count">Length of string</param>
        /// <returns>string or null</returns>
        internal string GetNextString(int offset, int count)
        {
            // Offset is relative to CurrentIndex, which is not moved. Each byte is cast straight
            // to char rather than decoded with PageEncoding, so multi-byte characters come out as
            // separate chars. The loop stops at end of stream, so the result can be shorter than
            // count, down to an empty string.
            var sb = new StringBuilder();
            for (var pos = offset; pos < count + offset; pos++)
            {
                var c = GetByte(pos);
                if (c == -1)
                {
                    break;
                }
                sb.Append((char) c);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Parse tag and collect useful data like meta tags and base url
        /// </summary>
        /// <param name="tag">Tag to process</param>
        private void ProcessClosedTag(Tag tag)
        {
            // Tag names are already lowercased, so "META" matches too. Only tags ended by '>' or
            // '<' reach here.
            switch (tag.Name)
            {
                case "meta":
                    // Only the first meta tag that yields an encoding changes PageEncoding; later
                    // meta tags are ignored.
                    if (MetaCharsetFound)
                    {
                        return;
                    }
                    CheckForCharset(tag);
                    break;
                case "base":
                    // Every base tag overwrites Base, and a base tag without href sets it to null.
                    Base = GetAttributeValue(tag, "href");
                    break;
            }
        }

        /// <summary>
        /// Search for attribute of tag with given name
        /// </summary>
        /// <param name="tag">Tag to search in</param>
        /// <param name="attributeName">Name of searched attribute</param>
        /// <returns>null if tag is null or attribute wasn't found</returns>
        private HtmlAttribute GetAttribute(Tag tag, string attributeName)
        {
            // A null list is treated as having no attributes.
            if(tag.Attributes == null)
            {
                return null;
            }

            // Names are compared exactly. The parser lowercases attribute names, so callers pass
            // lowercase names, and the first match wins when a name repeats.
            return tag.Attributes.FirstOrDefault(attribute => attribute.Name == attributeName);
        }

        /// <summary>
        /// Return value of attribute with given name if valid attribute found, null otherwise
        /// </summary>
        /// <param name="tag">Tag to search in</param>
        /// <param name="attributeName">Name of searched attribute</param>
        /// <returns>null if tag is null or attribute wasn't found</returns>
        private string GetAttributeValue(Tag tag, string attributeName)
        {
            var attribute = GetAttribute(tag, attributeName);
            return attribute != null ? attribute.Value : null;
        }

        /// <summary>
        /// Check for charset in given tag 
        /// </summary>
        /// <param name="tag">Tag to analyse</param>
        private void CheckForCharset(Tag tag)
        {
            try
            {
                var contentAttr = GetAttributeValue(tag, "content");
                // Handles the content form, e.g. content="text/html; charset=ISO-8859-1". The
                // Contains test here is case-sensitive.
                if (contentAttr != null && contentAttr.Contains("charset"))
                {
                    var match = META_CHARSET_REGEX.Match(contentAttr);
                    if (match.Success)
                    {
                        // The captured name goes through StringUtils.GetEncoding with null as its
                        // second argument, and only a non-null result is used. Otherwise the code
                        // falls through to the charset attribute.
                        var enc = StringUtils.GetEncoding(match.Groups[1].Value, null);
                        if (enc != null)
                        {
                            PageEncoding = enc;
                            MetaCharsetFound = true;
                            return;
                        }
                    }

                }

                // Fallback for the form <meta charset="utf-8">, reached when content gave no
                // usable charset.
                var charsetAttr = GetAttributeValue(tag, "charset");
                if (!string.IsNullOrEmpty(charsetAttr))
                {
                    var enc = StringUtils.GetEncoding(charsetAttr, null);
                    if (enc != null)
                    {
                        PageEncoding = enc;
                        MetaCharsetFound = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors during lookup are logged, and the page encoding is left as it was.
                Logger.Warn("Error while checking for encoding using meta tag: {0}, Error:{1}",
                            GetAttributeValue(tag, "content"), ex);
            }
        }

        /// <summary>
        /// Check for white space character
        /// </summary>
        /// <param name="c">char to check</param>
        /// <returns>true if it's a space character</returns>
        private static bool IsWhiteSpace(int c)
        {
            // Only space, tab, CR and LF count; any other byte, such as form feed, is treated as
            // ordinary text.
            return (c == '\n' || c == '\r' || c == '\t' || c == ' ');
        }

        /// <summary>
        /// Check for user character
        /// </summary>
        /// <param name="c">char to check</param>
        /// <returns>true if it's a user character</returns>
        private static bool IsCharacterSymbol(int c)
        {
            // ASCII only, so bytes of non-ASCII letters fail this test. '/' is accepted so that
            // end tags pass ReadTag's first check.
            if(c >= 'A' && c <= 'Z')
            {
                return true;
            }
            if (c >= 'a' && c <= 'z')
            {
                return true;
            }
            if(c >= '0' && c <= '9')
            {
                return true;
            }
            if(c == '-' || c ==  '/' || c == '_')
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check for pattern of -- preceded with given offset
        /// </summary>
        /// <param name="offset">Negative offset relative to current pointer</param>
        /// <returns>True if preceded with correct number of dashes</returns>
        private bool IsDoubleDash(int offset)
        {
            // Offset 0 tests the current and previous bytes, and offset 1 tests the two bytes
            // before the current one. Only bytes already in Content are read.
            return (Content[CurrentIndex - offset] == '-' && Content[CurrentIndex - offset - 1] == '-');
        }

        /// <summary>
        /// Skipp everything until CDATA end is found
        /// </summary>
        private void SkipCdata()
        {
            // Entered after "<![" is consumed. It stops at the first '>' preceded by ']' or "--",
            // e.g. at the end of "<![CDATA[x]]>" or "<![endif]-->", leaving CurrentIndex on that
            // '>'. At end of stream it simply stops.
            for (var c = ReadByte(); c != -1; c = ReadByte())
            {
                if (c == '>' && (PreviousByte == ']' || IsDoubleDash(1)))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Skip everything until comment end is found
        /// </summary>
        private void SkipComment()
        {
            // Entered with CurrentIndex on the byte after '!'. Reading one more byte and testing
            // the pair tells a "<!--" comment from a declaration such as "<!DOCTYPE html>".
            var nxt = ReadByte();
            var comment = IsDoubleDash(0);

            for (var c = nxt; c != -1; c = ReadByte())
            {
                // A comment ends only at "-->", so any '>' inside it is skipped, while a
                // declaration ends at its first '>'. In "<!-->" the dashes serve as both opening
                // and closing, so it ends at that '>'.
                if (c == '>' && (!comment || IsDoubleDash(1)))
                {
                    break;
                }
            }
        }
    }
}

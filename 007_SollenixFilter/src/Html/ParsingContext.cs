/*
 * Reads an HTML byte stream lazily in 8192-byte chunks into a growing Content buffer and moves a
 * cursor, CurrentIndex, through it one byte at a time. ReadTag parses one tag at a time with a
 * state machine, starting from the cursor position it is given. It collects the raw bytes of each
 * name or value and decodes them with PageEncoding once the token ends. When a tag closes
 * normally, ProcessClosedTag takes the base href and any charset from meta or ?xml tags. A charset
 * found this way replaces PageEncoding, so later names and values are decoded with the new
 * encoding. Comments and CDATA blocks are skipped and yield null instead of a tag.
 */
namespace Sollenix.Filter.Html
{
    using HtmlAttribute = Sollenix.Html.HtmlAttribute;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    using Sollenix.Commons.IO;
    using Sollenix.Commons.Network;
    using Sollenix.Commons.Utils;
    
    /// <summary>
    /// Parsing context
    /// </summary>
    public class ParsingContext
    {
        #region Constants
        
        /// <summary>
        /// Buffer size used
        /// </summary>
        private const int BUFFER_SIZE = 8192;

        /// <summary>
        /// Regular expression used for searching Meta content-type tag with charset
        /// </summary>
        private static readonly Regex META_CHARSET_REGEX = new Regex(".*charset=([^\"';]+)(\"|'|;)?", RegexOptions.IgnoreCase);

        #endregion
        #region Fields

        /// <summary>
        /// Page encoding, initially taken from the HTTP header. 
        /// Can be replaced with the one from Meta tags.
        /// </summary>
        private Encoding m_PageEncoding;

        #endregion
        #region Private enumerations

        /// <summary>
        /// Parsing state
        /// </summary>
        private enum ParseState
        {
            /// <summary>
            /// We are currently parsing a tag name
            /// </summary>
            Tag,

            /// <summary>
            /// We are between tag attributes
            /// </summary>
            BetweenAttributes,

            /// <summary>
            /// We are currently parsing an attribute name
            /// </summary>
            AttributeName,

            /// <summary>
            /// We parsed the name and are between attributes
            /// </summary>
            AttributeBeforeEquals,

            /// <summary>
            /// We are after the = sign
            /// </summary>
            AttributeAfterEquals,

            /// <summary>
            /// We are parsing an unquoted attribute value
            /// </summary>
            AttributeValue,

            /// <summary>
            /// We are parsing a quoted attribute value
            /// </summary>
            QuotedAttributeValue
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="encoding"></param>
        public ParsingContext(Stream stream, Encoding encoding)
        {
            // May be null; the PageEncoding getter then falls back to
            // HttpUtils.DefaultHttpEncoding, so a null argument never reaches the decoder.
            this.m_PageEncoding = encoding;
            this.ElementStack = new Stack<HtmlElement>();
            this.Content = new ByteBuffer();
            // Starting at -1 means the first ReadByte asks GetByte for offset 1, which is absolute
            // index 0, and then moves the cursor onto that byte.
            this.CurrentIndex = -1;
            this.Stream = stream;
        }
        
        #region Properties

        /// <summary>
        /// Gets a value indicating whether the meta tag with CHARSET was found
        /// </summary>
        public bool MetaCharsetFound { get; private set; }

        /// <summary>
        /// Base URL
        /// </summary>
        public string Base { get; internal set; }

        /// <summary>
        /// List of processed tags and current element
        /// </summary>
        public Stack<HtmlElement> ElementStack { get; private set; }

        /// <summary>
        /// Gets a value indicating current processed byte index
        /// </summary>
        public int CurrentIndex { get; private set; }

        /// <summary>
        /// Gets processed html content
        /// </summary>
        public ByteBuffer Content { get; private set; }

        /// <summary>
        /// Gets the current page encoding
        /// </summary>
        public Encoding PageEncoding
        {
            // The fallback is applied on every read, so the field itself can stay null until
            // SetPageEncoding stores a charset found in a meta tag.
            get { return this.m_PageEncoding ?? HttpUtils.DefaultHttpEncoding; }
            private set { this.m_PageEncoding = value; }
        }

        /// <summary>
        /// Gets previous processed byte
        /// </summary>
        internal int PreviousByte
        {
            get
            {
                // Returns -1 when the cursor is at index 0 or has not moved yet, the same value
                // used for end of stream.
                if (this.CurrentIndex <= 0)
                {
                    return -1;
                }

                // Reads Content directly without touching the stream, because every byte at or
                // before the cursor has already been buffered.
                return this.Content[this.CurrentIndex - 1];
            }
        }

        /// <summary>
        /// Gets next processed byte
        /// </summary>
        internal int NextByte
        {
            get
            {
                // Peeks one byte past the cursor without moving it; this can still append another
                // chunk from the stream to Content.
                return this.GetByte(1);
            }
        }
        
        ///<summary>
        /// Bytes readen from the stream
        ///</summary>
        private long BytesRead { get; set; }
        
        /// <summary>
        /// Gets or sets current stream
        /// </summary>
        private Stream Stream { get; set; }

        /// <summary>
        /// A value indicating whether the stream is read to the end
        /// </summary>
        private bool StreamFinished { get; set; }

        #endregion

        /// <summary>
        /// Get current byte. If its not readen yet, read into Content.
        /// </summary>
        /// <returns>Byte value or -1 if EOF</returns>
        private int GetByte(int offset)
        {
            try
            {
                // Once the stream has ended or failed, every call returns -1, even for positions
                // that are already held in Content.
                if (this.StreamFinished)
                {
                    return -1;
                }

                // Absolute index wanted: cursor plus offset. For example, with CurrentIndex 8191,
                // BytesRead 8192 and offset 1, the index is 8192, which is not buffered yet, so
                // one more chunk is read.
                int isNeedToRead = this.CurrentIndex + offset;
                if (this.BytesRead <= isNeedToRead)
                {
                    var buffer = new byte[BUFFER_SIZE];
                    // A single Read call per request; the number of bytes it returns, not
                    // BUFFER_SIZE, is what gets counted and appended.
                    int count = this.Stream.Read(buffer, 0, buffer.Length);
                    if (count <= 0)
                    {
                        // Marking the stream finished makes every later GetByte, ReadByte and
                        // NextByte call return -1 straight away.
                        this.StreamFinished = true;
                        return -1;
                    }
                    this.BytesRead += count;

                    // Content keeps every byte read so far, so CurrentIndex, StartIdx and EndIdx
                    // are all absolute positions in the whole document.
                    this.Content.AddRange(buffer, 0, count);
                }

                return this.Content[isNeedToRead];
            }
            catch (Exception ex)
            {
                Logger.Warn("Cannot read from the HtmlStream: {0}", ex);

                // Any read exception is logged and then treated exactly like end of stream.
                this.StreamFinished = true;
                return -1;
            }
        }

        /// <summary>
        /// Read single byte
        /// </summary>
        /// <returns>Byte value or -1 if EOF</returns>
        public int ReadByte()
        {
            // Looks at the byte after the cursor and moves onto it only if one exists, so at EOF
            // the cursor stays on the last byte.
            int b = this.GetByte(1);
            if (b != -1)
            {
                this.CurrentIndex++;
            }

            return b;
        }

        #region Parser

        /// <summary>
        /// Reads next tag from the stream
        /// </summary>
        /// <returns>Tag or null</returns>
        public Tag ReadTag()
        {
            // StartIdx is the cursor at entry, and the end-tag check below compares positions
            // against it, so callers must call this with the cursor on the byte just before the
            // tag name.
            var tag = new Tag()
            {
                StartIdx = this.CurrentIndex,
                Type = TagType.StartTag
            };
            int currByte = this.ReadByte();

            // "<!" begins a comment, CDATA section or declaration; none of these becomes a tag,
            // and their bytes are consumed up to the closing '>'.
            if (currByte == '!')
            {
                currByte = this.ReadByte();
                if (currByte == -1)
                {
                    return null;
                }
                // For "<![", SkipCdata stops at a '>' that follows ']' or "--".
                if (currByte == '[')
                {
                    this.SkipCdata();
                    return null;
                }

                this.SkipComment();
                return null;

            }

            // Only ASCII letters, digits, '-', '/', '_' or '?' can start a tag, so input such as
            // "< " or "<=" is treated as text and returns null. The checked byte has already been
            // consumed. '?' lets "<?xml" through with the name "?xml".
            if (!IsCharacterSymbol(currByte) && currByte != '?')
            {
                return null;
            }

            var attribute = new HtmlAttribute();
            // Collects the raw bytes of the current name or value; each token is decoded with
            // PageEncoding only when it ends, then the stream is replaced with a new one.
            MemoryStream stream = new MemoryStream();
            // Remembers the opening quote so only the matching one closes the value; title="it's"
            // keeps its apostrophe.
            int quoteSymbol = 0; // ', " symbols

            ParseState state = ParseState.Tag;
            // The first iteration handles the byte already read above, and reaching EOF ends the
            // loop.
            for (; currByte != -1; currByte = this.ReadByte())
            {
                switch (state)
                {
                    case ParseState.Tag:
                        if (IsWhiteSpace(currByte))
                        {
                            // Names are lowercased so that ProcessClosedTag and attribute lookups
                            // can compare against lowercase literals.
                            tag.Name = this.PageEncoding.GetString(stream.ToArray()).ToLower();
                            stream.Dispose();

                            // An empty name, for example from "</ div>" where a space follows the
                            // slash, makes the whole tag text rather than a tag.
                            if (string.IsNullOrEmpty(tag.Name))
                            {
                                return null;
                            }

                            stream = new MemoryStream();
                            state = ParseState.BetweenAttributes;
                            continue;
                        }
                        switch (currByte)
                        {
                            case '<':
                                // A '<' inside a tag starts the next tag, so the cursor steps back
                                // one byte; the next ReadByte returns that '<' again. EndIdx then
                                // points just before it. The other states handle '<' the same way.
                                this.CurrentIndex--;
                                goto case '>';

                            case '>':
                                // On '>', EndIdx is the index of the '>' itself.
                                tag.Name = this.PageEncoding.GetString(stream.ToArray()).ToLower();
                                tag.EndIdx = this.CurrentIndex;
                                stream.Dispose();

                                this.ProcessClosedTag(tag);
                                // ProcessClosedTag runs before the empty-name check, but an empty
                                // name matches none of its cases.
                                return string.IsNullOrEmpty(tag.Name) ? null : tag;

                            case '/':
                                // A slash right after the start position marks an end tag: in
                                // "</p>", the '/' sits at StartIdx + 1.
                                if (this.CurrentIndex == tag.StartIdx + 1)
                                {
                                    // Tag "</..." close tag
                                    tag.Type = TagType.EndTag;
                                    continue;
                                }

                                // A slash directly before '>' marks a void tag such as "<br/>". In
                                // every case the slash is never written into the name.
                                if (this.NextByte == '>')
                                {
                                    // "<.../>" void element
                                    tag.Type = TagType.Void;
                                }

                                continue;

                            default:
                                stream.WriteByte((byte)currByte);
                                continue;
                        }

                    // Whitespace after a name moves to AttributeBeforeEquals, which decides
                    // whether a value or a new attribute follows.
                    case ParseState.AttributeName:
                        if (IsWhiteSpace(currByte))
                        {
                            attribute.Name = this.PageEncoding.GetString(stream.ToArray()).ToLower();
                            stream.Dispose();
                            
                            stream = new MemoryStream();
                            state = ParseState.AttributeBeforeEquals;
                            continue;
                        }
                        switch (currByte)
                        {
                            case '=':
                                attribute.Name = this.PageEncoding.GetString(stream.ToArray()).ToLower();
                                stream.Dispose();
                                
                                stream = new MemoryStream();
                                state = ParseState.AttributeAfterEquals;
                                continue;

                            case '<':
                                this.CurrentIndex--;
                                goto case '>';

                            case '>':
                                // An attribute still without '=' at the close is added with its
                                // Value left unset, as for a bare "hidden".
                                attribute.Name = this.PageEncoding.GetString(stream.ToArray()).ToLower();
                                stream.Dispose();
                                
                                tag.AddAttribute(attribute);
                                tag.EndIdx = this.CurrentIndex;

                                this.ProcessClosedTag(tag);
                                return tag;

                            // A slash ends nothing here and is never written into the attribute
                            // name; before '>' it only marks the tag as void.
                            case '/':
                                if (this.NextByte == '>')
                                {
                                    tag.Type = TagType.Void;
                                }

                                continue;

                            default:
                                stream.WriteByte((byte)currByte);
                                continue;
                        }

                    // Unquoted values end at whitespace, '<' or '>'. Any quotes inside them are
                    // kept, and, unlike names, values are not lowercased.
                    case ParseState.AttributeValue:
                        if (IsWhiteSpace(currByte))
                        {
                            attribute.Value = this.PageEncoding.GetString(stream.ToArray());
                            tag.AddAttribute(attribute);
                            stream.Dispose();
                            
                            attribute = new HtmlAttribute();
                            stream = new MemoryStream();
                            state = ParseState.BetweenAttributes;
                            continue;
                        }
                        switch (currByte)
                        {
                            case '<':
                                this.CurrentIndex--;
                                goto case '>';

                            case '>':
                                attribute.Value = this.PageEncoding.GetString(stream.ToArray());
                                tag.AddAttribute(attribute);
                                stream.Dispose();
                                
                                tag.EndIdx = this.CurrentIndex;

                                this.ProcessClosedTag(tag);
                                return tag;

                            default:
                                stream.WriteByte((byte)currByte);
                                continue;
                        }

                    // Spaces are skipped. Any other byte, including a stray '=', becomes the first
                    // character of a new attribute name.
                    case ParseState.BetweenAttributes:
                        if (IsWhiteSpace(currByte))
                        {
                            continue;
                        }
                        switch (currByte)
                        {
                            case '<':
                                this.CurrentIndex--;
                                goto case '>';

                            case '>':
                                // Nothing is pending in this state, so the tag is closed without
                                // adding an attribute.
                                tag.EndIdx = this.CurrentIndex;
                                stream.Dispose();
                                
                                this.ProcessClosedTag(tag);
                                return tag;

                            case '/':
                                if (this.NextByte == '>')
                                {
                                    tag.Type = TagType.Void;
                                }

                                continue;

                            case '=':
                                goto default;

                            default:
                                stream.WriteByte((byte)currByte);
                                state = ParseState.AttributeName;
                                continue;
                        }

                    case ParseState.AttributeAfterEquals:
                        // Skips spaces and repeated '=' signs, so "a = = b" still gives attribute
                        // a the value b.
                        if (IsWhiteSpace(currByte) || currByte == '=')
                        {
                            continue;
                        }
                        switch (currByte)
                        {
                            case '<':
                                this.CurrentIndex--;
                                goto case '>';

                            case '>':
                                // Input such as "a= >" adds the attribute with no value.
                                tag.AddAttribute(attribute);
                                tag.EndIdx = this.CurrentIndex;
                                stream.Dispose();
                                
                                this.ProcessClosedTag(tag);
                                return tag;

                            // The opening quote is not stored in the value; only bytes after it
                            // are collected.
                            case '"':
                            case '\'':
                                state = ParseState.QuotedAttributeValue;
                                quoteSymbol = currByte;
                                continue;

                            case '=':
                                goto default;

                            default:
                                state = ParseState.AttributeValue;
                                stream.WriteByte((byte)currByte);
                                continue;
                        }

                    // A name followed by whitespace waits here for either '=' or the start of
                    // another attribute.
                    case ParseState.AttributeBeforeEquals:
                        if (IsWhiteSpace(currByte))
                        {
                            continue;
                        }
                        switch (currByte)
                        {
                            case '=':
                                state = ParseState.AttributeAfterEquals;
                                continue;

                            case '<':
                                this.CurrentIndex--;
                                goto case '>';

                            case '>':
                                tag.AddAttribute(attribute);
                                tag.EndIdx = this.CurrentIndex;
                                stream.Dispose();
                                
                                this.ProcessClosedTag(tag);
                                return tag;

                            case '/':
                                if (this.NextByte == '>')
                                {
                                    tag.Type = TagType.Void;
                                }

                                continue;

                            default:
                                // Any other byte means the previous name had no value. In
                                // "disabled class=x", the 'c' adds "disabled" valueless and starts
                                // a new attribute with 'c' as its first byte.
                                tag.AddAttribute(attribute);

                                attribute = new HtmlAttribute();
                                stream.WriteByte((byte)currByte);
                                state = ParseState.AttributeName;
                                continue;
                        }

                    // Inside quotes every byte is kept, including whitespace, '<' and '>', so a
                    // '>' in a value does not close the tag.
                    case ParseState.QuotedAttributeValue:
                        if (currByte == quoteSymbol)
                        {
                            attribute.Value = this.PageEncoding.GetString(stream.ToArray());
                            tag.AddAttribute(attribute);
                            stream.Dispose();

                            stream = new MemoryStream();
                            attribute = new HtmlAttribute();
                            state = ParseState.BetweenAttributes;
                        }
                        else
                        {
                            stream.WriteByte((byte)currByte);
                        }
                        continue;
                }
            }

            // Reached only at EOF inside a tag: the partial tag is returned without
            // ProcessClosedTag, and any attribute still being built is not added.
            tag.EndIdx = this.CurrentIndex;
            stream.Dispose();
            return tag;
        }
        #endregion

        /// <summary>
        /// Gets next string from current + offset position.
        /// </summary>
        /// <param name="offset">Position offset relative to the ByteBufferPosition</param>
        /// <param name="count">Chars to get</param>
        /// <returns>8-bit encoded string</returns>
        internal string GetNextString(int offset, int count)
        {
            // Does not move the cursor. It stops early at EOF and casts each byte straight to a
            // char, so each byte maps to U+0000 to U+00FF and PageEncoding is ignored. For
            // example, offset 1 and count 3 return the three bytes after the cursor.
            var sb = new StringBuilder();
            for (int i = offset; i < count + offset; i++)
            {
                int b = this.GetByte(i);
                if (b == -1)
                {
                    break;
                }

                sb.Append((char) b);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Process all tags. Handle some logic: if it is BASE or META tag with CHARSET
        /// </summary>
        /// <param name="tag">Closed tag</param>
        private void ProcessClosedTag(Tag tag)
        {
            // Names were lowercased by ReadTag, so "META" and "Meta" both match here. "?xml"
            // covers an XML declaration that carries an encoding attribute.
            switch (tag.Name)
            {
                case "meta":
                case "?xml":
                    // MetaCharsetFound is only set when an encoding was resolved, so a meta tag
                    // with an unknown charset does not stop later meta tags from being checked.
                    if (!this.MetaCharsetFound)
                    {
                        this.CheckForCharset(tag);
                    }

                    break;

                case "base":
                    // Each base tag overwrites Base; one without href sets it to null.
                    this.Base = this.GetAttributeValue(tag, "href");
                    break;
            }
        }

        /// <summary>
        /// Search tag attribute by attribute name
        /// </summary>
        /// <param name="tag">Tag to process</param>
        /// <param name="attributeName">Attribute name</param>
        /// <returns>Found attribute or null</returns>
        private HtmlAttribute GetAttribute(Tag tag, string attributeName)
        {
            if (tag.Attributes == null)
            {
                return null;
            }

            // Attribute names were stored lowercased, so callers must pass lowercase names. For
            // duplicate attributes, the first one wins.
            return tag.Attributes.FirstOrDefault(attribute => attribute.Name == attributeName);
        }

        /// <summary>
        /// Get attribute vlaue
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        private string GetAttributeValue(Tag tag, string attributeName)
        {
            HtmlAttribute att = this.GetAttribute(tag, attributeName);
            if (att != null)
            {
                return att.Value;
            }

            return null;
        }

        /// <summary>
        /// Check tag for charset
        /// </summary>
        /// <param name="tag"></param>
        private void CheckForCharset(Tag tag)
        {
            try
            {
                // Handles the http-equiv form, where content is something like "text/html;
                // charset=utf-8".
                string content = this.GetAttributeValue(tag, "content");

                if (StringUtils.Contains(content, "charset"))
                {
                    // Group 1 captures everything after "charset=" up to a quote, apostrophe or
                    // semicolon; "text/html; charset=utf-8" gives "utf-8".
                    Match match = META_CHARSET_REGEX.Match(content);

                    if (match.Success)
                    {
                        Encoding encoding = StringUtils.GetEncoding(match.Groups[1].Value, null);
                        if (encoding != null)
                        {
                            this.SetPageEncoding(encoding);
                            return;
                        }
                    }
                }

                // Covers the HTML5 form <meta charset="..."> and the encoding attribute of an XML
                // declaration; it is reached when content gave no usable encoding.
                string charset = this.GetAttributeValue(tag, "charset") ?? this.GetAttributeValue(tag, "encoding");

                if (!string.IsNullOrEmpty(charset))
                {
                    Encoding encoding = StringUtils.GetEncoding(charset, null);
                    if (encoding != null)
                    {
                        this.SetPageEncoding(encoding);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the page encoding is left unchanged and the content attribute
                // is logged for diagnosis.
                Logger.Warn(
                    "Error while checking for encoding using meta tag: {0}, Error:{1}",
                    this.GetAttributeValue(tag, "content"),
                    ex);
            }
        }

        /// <summary>
        /// Check if char is whitespace
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private static bool IsWhiteSpace(int c)
        {
            // Only these four ASCII characters count as separators; any other byte is part of a
            // name or value.
            return c == '\r' || c == '\n' || c == ' ' || c == '\t';
        }

        /// <summary>
        /// Check whether char could be used in tag name
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private static bool IsCharacterSymbol(int c)
        {
            // ASCII ranges only; bytes above 127 never start a tag.
            if (c >= 'A' && c <= 'Z')
            {
                return true;
            }
            if (c >= 'a' && c <= 'z')
            {
                return true;
            }
            if (c >= '0' && c <= '9')
            {
                return true;
            }
            switch (c)
            {
                case '-':
                case '/':
                case '_':
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check whether the two bytes before current index minus offset are dashes
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        private bool IsDoubleDash(int offset)
        {
            // Looks at the byte offset positions before the cursor and the one before that. With
            // offset 1 and the cursor on the '>' of "-->", both bytes are '-'.
            return this.Content[this.CurrentIndex - offset] == '-' && this.Content[this.CurrentIndex - offset - 1] == '-';
        }

        /// <summary>
        /// Skip cdata block
        /// </summary>
        private void SkipCdata()
        {
            // The block ends at the first '>' preceded by ']' or by "--"; at EOF the loop simply
            // stops.
            for (int c = this.ReadByte(); c != -1; c = this.ReadByte())
            {
                if (c == '>')
                {
                    // We have found out end of tag - >
                    if (this.PreviousByte == ']' || this.IsDoubleDash(1))
                    {
                        return; // there was -- or ]
                    }
                }
            }
        }

        /// <summary>
        /// Skip comment block
        /// </summary>
        private void SkipComment()
        {
            // ReadTag has already consumed '!' and one more byte. For "<!--", this read lands on
            // the second '-', so IsDoubleDash(0) is true and only a '>' after "--" ends the
            // comment. For "<!DOCTYPE html>" the first '>' ends it.
            int c = this.ReadByte();

            bool isDoubleDash = this.IsDoubleDash(0);
            for (; c != -1; c = this.ReadByte())
            {
                if (c == '>')
                {
                    // We have found out end of tag - >
                    if (!isDoubleDash || this.IsDoubleDash(1))
                    {
                        return; // there was --
                    }
                }
            }
        }

        /// <summary>
        /// Set page encoding from meta tag
        /// </summary>
        /// <param name="encoding"></param>
        private void SetPageEncoding(Encoding encoding)
        {
            // When HttpUtils.IsSingleByteSupported rejects the declared encoding, UTF-8 is used
            // instead.
            if (HttpUtils.IsSingleByteSupported(encoding))
            {
                this.PageEncoding = encoding;
            }
            else
            {
                this.PageEncoding = Encoding.UTF8; // UTF8 is the default encoding for HTML
            }
            
            // Set in both branches, so after the first resolved charset ProcessClosedTag skips
            // every later meta or ?xml tag.
            this.MetaCharsetFound = true;
        }
    }
}

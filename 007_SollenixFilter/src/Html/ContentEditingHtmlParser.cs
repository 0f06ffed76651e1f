/*
 * Streams an HTML page from the input to the output while applying the edits an IContentEditor
 * asks for: byte ranges to drop and strings to insert before given byte indices. The base parser's
 * element events drive it. Start and end events collect injections, end events collect removals,
 * and both are kept in lists sorted by index. When a qualifying element finishes, every byte from
 * the last written position through its end is copied out, with edits applied if any fall in that
 * span, and the end-of-document event writes the rest. m_FilteredBytes marks the written prefix,
 * so later edits can only affect bytes not yet sent.
 */
namespace Sollenix.Filter.Html
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Commons.IO;
    using Commons.Utils;

    public class ContentEditingHtmlParser : HtmlParser
    {
        /// <summary>
        /// Size of content we expect inside the HEAD tag (2 Kb)
        /// </summary>
        private const int HEAD_BUFFER = 2048;

        private readonly Stream m_InputStream;
        private readonly Stream m_OutputStream;
        private readonly Encoding m_Encoding;
        private readonly IContentEditor m_ContentEditor;

        /// <summary>
        /// Both lists stay sorted by ascending index and are consumed from the front as writing
        /// passes each index; once an entry is discarded it is never looked at again.
        /// </summary>
        private readonly LinkedList<ContentRange> m_RemovedRanges = new LinkedList<ContentRange>();
        private readonly LinkedList<ContentInjection> m_ContentInjections = new LinkedList<ContentInjection>();

        /// <summary>
        /// Number of input bytes already written, which is also the index of the first unsent byte;
        /// it only grows.
        /// </summary>
        private int m_FilteredBytes;

        public ContentEditingHtmlParser(Stream inputStream, Stream outputStream, Encoding encoding, IContentEditor contentEditor)
        {
            m_InputStream = inputStream;
            m_OutputStream = outputStream;
            m_Encoding = encoding;
            m_ContentEditor = contentEditor;
        }

        /// <summary>
        /// Runs the whole parse synchronously; output is written and flushed to the output stream
        /// during parsing, and the returned context holds the parsed content.
        /// </summary>
        public ParsingContext StartEdit()
        {
            return Parse(m_InputStream, m_Encoding);
        }

        private void AddRemovedRange(ContentRange contentRange)
        {
            if (contentRange == null)
            {
                return;
            }

            // Walks back from the tail to keep the list sorted by Start, and a range whose Start
            // equals an existing one goes after it; e.g. with starts 10 and 30 stored, a new start
            // of 20 stops at the 10 node and is added after it.
            var node = m_RemovedRanges.Last;
            while (node != null && node.Value.Start > contentRange.Start)
            {
                node = node.Previous;
            }

            if (node == null)
            {
                m_RemovedRanges.AddFirst(contentRange);
            }
            else if (node == m_RemovedRanges.Last)
            {
                m_RemovedRanges.AddLast(contentRange);
            }
            else
            {
                m_RemovedRanges.AddAfter(node, contentRange);
            }
        }

        private void AddContentInjection(ContentInjection contentInjection)
        {
            if (contentInjection == null)
            {
                return;
            }

            Logger.Verbose("Injecting content of length {0} to index {1}", contentInjection.Content.Length, contentInjection.Index);

            // Same sorted insertion as for ranges, so injections at equal indices keep their
            // arrival order and GetContentInjections emits them in the order the editor returned
            // them.
            var node = m_ContentInjections.Last;
            while (node != null && node.Value.Index > contentInjection.Index)
            {
                node = node.Previous;
            }

            if (node == null)
            {
                m_ContentInjections.AddFirst(contentInjection);
            }
            else if (node == m_ContentInjections.Last)
            {
                m_ContentInjections.AddLast(contentInjection);
            }
            else
            {
                m_ContentInjections.AddAfter(node, contentInjection);
            }
        }

        protected override void OnEndElement(HtmlElement element, ParsingContext context)
        {
            if (element.Name == null)
            {
                return;
            }

            // Removal is only asked for when none of the element's bytes have been written yet,
            // while the end-tag injection below is registered either way.
            if (CanRemoveElement(element))
            {
                // Filter element, if needed
                AddRemovedRange(m_ContentEditor.CheckRemovedRange(element));
            }
            AddContentInjection(m_ContentEditor.CheckEndTagInjection(element));

            base.OnEndElement(element, context);

            // Edits are registered before this write, so an element that triggers a write can
            // still have its own removal and end-tag injection applied.
            if (!ShouldWriteFiltered(element))
            {
                return;
            }

            var startIndex = m_FilteredBytes;
            var endIndex = element.End;

            // Writes from the first unwritten byte through the element's end tag; e.g. with 500
            // bytes written and a body child ending at byte 899, bytes 500 to 899 go out, while an
            // element ending before byte 500 is skipped because that span is already sent.
            if (endIndex >= startIndex)
            {
                WriteFiltered(context, startIndex, endIndex);
            }
        }

        private bool CanRemoveElement(HtmlElement element)
        {
            // Start is the first byte of the start tag; if it is below m_FilteredBytes, part of
            // the element is already in the output and cannot be withdrawn.
            if (element.Start >= m_FilteredBytes)
            {
                return true;
            }

            Logger.Verbose("Element {0} cannot be removed even in principle, because we've written it's part to the client already", element);
            return false;
        }

        protected override void OnStartElement(HtmlElement element, ParsingContext context)
        {
            if (element.Name == null)
            {
                return;
            }
            AddContentInjection(m_ContentEditor.CheckStartTagInjection(element));

            base.OnStartElement(element, context);
        }

        protected override void OnEndDocument(ParsingContext context)
        {
            WriteFiltered(context);
            base.OnEndDocument(context);
        }

        private bool ShouldWriteFiltered(HtmlElement element)
        {
            // Several rules to write filtered content here.
            // We check:
            // 1. If element isn't in the root, it should have content and related end tag.
            // 2. If element is in root (means no parent) we should write it fully.
            // 3. If this is a BODY or HTML tag, then write filtered.

            if (!element.HasContent || element.EndTagEndIdx <= 0)
            {
                // Void elements and elements closed without end-tag data never trigger a write;
                // their bytes go out with a later element or at the end of the document.
                return false;
            }
          
            if (element.Parent == null) 
            {
                return true;
            }

            if (element.Parent.Name == "html" || element.Parent.Name == "body")
            {
                return true;
            }
    
            // Children of head that start within the first HEAD_BUFFER bytes are held back; e.g. a
            // title starting at byte 100 waits, while a script starting at byte 3000 is written
            // through its end.
            if (element.Parent.Name == "head" && element.StartTagStartIdx >= HEAD_BUFFER)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Decides whether a plain copy is enough. Any pending removed range that starts at or
        /// before end forces the byte-by-byte path, even if it starts before start, but only the
        /// front injection is checked, and only when its index lies within start..end.
        /// </summary>
        private bool HasEditedHtml(int start, int end)
        {
            if (m_RemovedRanges.First != null && m_RemovedRanges.First.Value.Start <= end)
            {
                return true;
            }
            if (m_ContentInjections.First != null && m_ContentInjections.First.Value.Index <= end && m_ContentInjections.First.Value.Index >= start)
            {
                return true;
            }

            return false;
        }

        private bool IsIndexRemoved(int index)
        {
            if (m_RemovedRanges.Count == 0)
            {
                return false;
            }

            var range = m_RemovedRanges.First;

            // Indices are visited in increasing order, so a range whose End lies behind index can
            // never match again and is discarded; e.g. with ranges [4,5] and [9,12], index 9 drops
            // [4,5] and then finds 9 inside [9,12].
            while (index > range.Value.End)
            {
                m_RemovedRanges.RemoveFirst();
                if (m_RemovedRanges.Count == 0)
                {
                    break;
                }
                range = m_RemovedRanges.First;
            }

            // If the loop emptied the list, range still points to the last discarded range, whose
            // End is below index, so the result is false.
            return range.Value.IsInRange(index);
        }

        private List<ContentInjection> GetContentInjections(int index)
        {
            if (m_ContentInjections.Count == 0)
            {
                return null;
            }

            List<ContentInjection> retList = null;
            // Pops every front injection whose index equals index and stops at the first one that
            // differs; returns null rather than an empty list when nothing matches.
            while (m_ContentInjections.First != null)
            {
                if (m_ContentInjections.First.Value.Index != index)
                {
                    break;
                }

                if (retList == null) retList = new List<ContentInjection>();

                retList.Add(m_ContentInjections.First.Value);
                m_ContentInjections.RemoveFirst();
            }

            return retList;
        }

        private void WriteFiltered(ParsingContext context, int start, int end)
        {
            if (!HasEditedHtml(start, end))
            {
                // Simple case - bytes are written as is
                WriteToOutput(context.Content, start, end - start + 1);
            }
            else
            {
                WriteEditedContent(context, start, end);
            }

            // Moves the written mark past end and flushes, so this part is pushed to the output
            // stream before parsing continues.
            m_FilteredBytes = end + 1;
            m_OutputStream.Flush();
        }

        private void WriteEditedContent(ParsingContext context, int start, int end)
        {
            var output = new ByteBuffer();
            // Example: writing bytes 2..7 with removed range [4,5] and injection "X" at 6 gives
            // bytes 2 and 3, then X, then bytes 6 and 7. Injections are emitted before the removal
            // check, so text injected at a removed index still appears.
            for (var i = start; i <= end; i++)
            {
                // injections for the current index are first
                var contentInjections = GetContentInjections(i);
                if (contentInjections != null && contentInjections.Count > 0)
                {
                    foreach (var contentInjection in contentInjections)
                    {
                        // Injected strings are encoded with the context's page encoding.
                        var bytes = context.PageEncoding.GetBytes(contentInjection.Content);
                        output.AddRange(bytes);
                    }
                }

                // check if current index is removed
                if (IsIndexRemoved(i))
                {
                    continue;
                }

                // write the byte
                output.Add(context.Content[i]);
            }
            WriteToOutput(output, 0, output.Count);
        }

        private void WriteFiltered(ParsingContext context)
        {
            var startIndex = m_FilteredBytes;
            // Covers everything after the last written byte up to the final parsed byte, and does
            // nothing when all bytes are already written.
            var endIndex = context.Content.Count - 1;

            if (endIndex >= startIndex)
            {
                WriteFiltered(context, startIndex, endIndex);
            }
        }

        private void WriteToOutput(ByteBuffer byteBuffer, int offset, int count)
        {
            // A zero count occurs when an edited span was removed entirely and had no injections.
            if (count <= 0)
            {
                return;
            }

            byteBuffer.WriteTo(m_OutputStream, offset, count);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sollenix.Commons.Extensions;
using Sollenix.Commons.IO;
using Sollenix.Commons.Lang;
using Sollenix.Html;
using Sollenix.Http;

namespace Sollenix.Filter
{
	/// <summary>
	/// Streams an HTML page through the parser and writes the filtered bytes to the output stream
	/// as soon as a finished region is known, so the whole page need not be held before output
	/// starts.
	/// </summary>
	public class FilteringHtmlParser : HtmlParser
	{
		#region Private fields

		/// <summary>
		/// Delete and Replace ranges gathered since the last write. AddCuttedElement keeps none of
		/// them nested inside another.
		/// </summary>
		private readonly List<ElementBounds>						m_CuttedElements;
		private readonly List<ElementBounds>						m_ElementsToWrite;
		/// <summary>
		/// At most one pending injection. A default value has ResultType Ignore and means nothing
		/// is pending.
		/// </summary>
		private ElementBounds										m_InjectElement;
		private readonly FilteringContext							m_Context;
		private readonly Stream										m_InputStream;
		private readonly Stream										m_OutputStream;
		private readonly Encoding									m_PageEncoding;
		private readonly RequestFilter								m_RequestFilter;
		private readonly ElementBoundsComparer						m_Comparer		= new ElementBoundsComparer();
		/// <summary>
		/// Index of the first input byte not yet written. Every write resumes from here.
		/// </summary>
		private int													m_FilteredBytes;
		/// <summary>
		/// Monitor locks are reentrant, so the one-argument WriteFiltered can call the
		/// three-argument overload while holding this lock.
		/// </summary>
		private readonly object										m_SyncRoot		= new object();
		#endregion

		public FilteringHtmlParser(RequestFilter requestFilter, FilteringContext context, Stream inputStream, Stream outputStream, Encoding pageEncoding)
		{
			Logger.Verbose("Creating an instance of the FilteringHtmlParser for {0}", context.RequestUrl);

			m_RequestFilter = requestFilter;
			m_Context = context;
			m_CuttedElements = new List<ElementBounds>();
			m_ElementsToWrite = new List<ElementBounds>();
			m_OutputStream = outputStream;
			m_InputStream = inputStream;
			m_PageEncoding = pageEncoding;
		}

		#region Public methods
		public event EventHandler<EventArgs> ContentPartReady;

		protected void OnContentPartReady()
		{
			if (ContentPartReady == null) return;
			ContentPartReady(this, new EventArgs());
		}

		/// <summary>
		/// Writes input bytes start..end (inclusive) with the pending cuts and injection applied,
		/// then records end + 1 as the resume point. For example, with start 0, end 99 and a Delete
		/// of 10-19, bytes 0-9 and 20-99 are written.
		/// </summary>
		private void WriteFiltered(ParsingContext context, int start, int end)
		{
			lock (m_SyncRoot)
			{
				if (end < start) return;

				Logger.Verbose("Writing filtered content part: {0}-{1}", start, end);

				//list of all the elements in ready.
				//They're sorted by start position
				m_ElementsToWrite.AddRange(m_CuttedElements);
				if (m_InjectElement.ResultType != ElementFilteringResultType.Ignore)
				{
					m_ElementsToWrite.Add(m_InjectElement);
				}
				// Entries are visited in ascending Start order, which lets the gap before each one
				// be copied in a single pass.
				m_ElementsToWrite.Sort(m_Comparer);

				int currentContentPos = start;
				foreach (ElementBounds cut in m_ElementsToWrite)
				{
					// Inserted text is encoded with the page encoding so it matches the
					// surrounding bytes.
					byte[] insertedBytes = cut.Content == null ? null : context.PageEncoding.GetBytes(cut.Content);
					switch (cut.ResultType)
					{
						case ElementFilteringResultType.Delete:
							// An entry starting before the current position lies inside a region
							// already handled and is skipped.
							if (cut.Start < currentContentPos) continue;
							WriteToOutput(context.Content, currentContentPos, cut.Start - currentContentPos);
							break;
						case ElementFilteringResultType.Replace:
							if (cut.Start < currentContentPos) continue;
							WriteToOutput(context.Content, currentContentPos, cut.Start - currentContentPos);
							if (insertedBytes != null)
							{
								WriteToOutput(insertedBytes, 0, insertedBytes.Length);
							}
							break;
						case ElementFilteringResultType.InjectAfterElement:
							// The injection point itself is kept, so output runs through End
							// inclusive before the content is appended.
							if (cut.End + 1 < currentContentPos) continue;
							WriteToOutput(context.Content, currentContentPos, cut.End - currentContentPos + 1);
							if (insertedBytes != null)
							{
								WriteToOutput(insertedBytes, 0, insertedBytes.Length);
							}
							// The injection is consumed once it is written, so later writes do not
							// repeat it.
							m_InjectElement = new ElementBounds();
							break;
					}
					// Skips the element's own bytes for Delete and Replace. For an injection it
					// resumes right after the kept byte.
					currentContentPos = cut.End + 1;
				}

				// Copies the tail after the last entry, up to and including end.
				if (currentContentPos <= end + 1)
				{
					WriteToOutput(context.Content, currentContentPos, end - currentContentPos + 1);
				}

				m_FilteredBytes = end + 1;
				m_OutputStream.Flush();

				// Pending entries are dropped after each write, so cuts found later are written
				// only in later writes.
				m_CuttedElements.Clear();
				m_ElementsToWrite.Clear();

				OnContentPartReady();
			}
		}

		private void WriteToOutput(byte[] buffer, int offset, int count)
		{
			if (count <= 0) return;
			IoUtils.Write(m_OutputStream, buffer, offset, count);
		}

		/// <summary>
		/// Flushes everything from the resume point to the last byte parsed so far.
		/// </summary>
		private void WriteFiltered(ParsingContext context)
		{
			lock (m_SyncRoot)
				{
				int start = m_FilteredBytes;
				int end = context.Content.Length - 1;

				if (end < start) return;

				WriteFiltered(context, start, end);
			}
		}

		public ParsingContext StartFiltering()
		{
			return Parse(m_InputStream, m_PageEncoding);
		}

		/// <summary>
		/// Records a Delete or Replace range. Ranges starting inside the new one are removed. If
		/// the new range starts inside an existing one, it is ignored. Injections bypass both
		/// checks.
		/// </summary>
		private void AddCuttedElement(ElementBounds bounds)
		{
			Logger.Verbose("Adding filtered element bounds. FilteringType:{0}, Element:{1}-{2}, InjectContent:{3}",
				bounds.ResultType, bounds.Start, bounds.End, bounds.Content == null ? "none" : "length=" + bounds.Content.Length);

			//remove all the elements that this one override
			List<ElementBounds> boundsToRemove = new List<ElementBounds>();
			if (bounds.ResultType == ElementFilteringResultType.Delete || bounds.ResultType == ElementFilteringResultType.Replace)
			{
				foreach (var elmBounds in m_CuttedElements)
				{
					//this element is inside the given one. We should remove it
					if (elmBounds.Start >= bounds.Start && elmBounds.Start <= bounds.End)
					{
						boundsToRemove.Add(elmBounds);
					}
					//this element overlaps all the other bounds. Just ignore it.
					if (bounds.Start >= elmBounds.Start && bounds.Start <= elmBounds.End)
					{
						return;
					}
				}
			}

			foreach (ElementBounds elmBounds in boundsToRemove)
			{
				m_CuttedElements.Remove(elmBounds);
			}
			m_CuttedElements.Add(bounds);
		}
		#endregion

		#region Overriding HTML parser methods

		/// <summary>
		/// Asks the filter for a cut first. An injection is checked only when no cut result is
		/// returned.
		/// </summary>
		protected override void OnEndElement(HtmlElement element, ParsingContext parsingContext)
		{
			//checking for null because some pages are too blatant for Html parser from Sollenix.Commons library. Anyway, it will work without name. at the least now.
			//tags are not correct like <script/>
			if (element.Name == null) return;
			
			// A non-empty base href is stored in the filtering context.
			if (element.Name == "base") //storing base url to call the filter like this <base href="url">
			{
				HtmlAttribute href = element.GetAttribute("href");
				if (href != null && !string.IsNullOrEmpty(href.Value))
				{
					m_Context.BaseUrl = href.Value;
				}
			}

			ElementFilteringResult result = m_RequestFilter.FilterElement(element, m_Context);
			if (result != null)
			{
				ElementFilteringResultType cutType = result.ResultType;
				var bounds = new ElementBounds
				{
					Content = result.Content,
					ResultType = cutType,
					Start = element.StartTagStartIdx,
					End = element.EndTagEndIdx == 0 ? element.StartTagEndIdx : element.EndTagEndIdx
				};
				AddCuttedElement(bounds);
			}
			else
			{
				ElementFilteringResult injectResult = m_RequestFilter.CheckElementForInject(element, m_Context, parsingContext);
				if (injectResult != null)
				{
					// Before the end tag, the point is the byte just ahead of the end tag's start,
					// so the content lands right before the end tag. Otherwise it lands after the
					// end tag's last byte.
					int injectPos = injectResult.ResultType == ElementFilteringResultType.InjectBeforeElementEndTag ? element.EndTagStartIdx - 1 : element.EndTagEndIdx;

					m_InjectElement = new ElementBounds
					{
						Content = injectResult.Content,
						ResultType = ElementFilteringResultType.InjectAfterElement,
						Start = injectPos,
						End = injectPos
					};
				}
			}

			// The base handler runs after the filter decisions and before any write.
			base.OnEndElement(element, parsingContext);

			// Trying to write already completed document
			// This is done to improve performance. No need to keed full document in memory
			// We should be sure here:
			// 1) that the element is closed
			// 2) that the element's parents are closed
			// 3) it's not the element, required to inject something
			if (element.HasContent && element.EndTagEndIdx > 0)
			{
				// Writes up to the end of a closed element that is the root, a direct child of the
				// root html element, a child of body under html, or longer than
				// MaxContentElementLength.
				if (element.Parent == null ||                                                // It means that we have already finished the html element
					(element.Parent.Name == "html" && element.Parent.Parent == null) ||      // another way to detect we're in html tag
					(element.Parent.Name == "body" && element.Parent.Parent != null && element.Parent.Parent.Name == "html") ||  // or we're in body
					element.ContentLength > m_RequestFilter.MaxContentElementLength
				    )
				{
					//head is most ususally the first element to write 
					int start = m_FilteredBytes;
					int end = element.EndTagEndIdx;
					// Nothing is written when this element ends at or before the resume point.
					if (end > start) 
					{
						WriteFiltered(parsingContext, start, end);
					}
				}
			}

			if (element.HasContent && element.EndTagEndIdx > 0)
			{
				if (element.Parent == null ||                                                // It means that we have already finished the html element
				    (element.Parent.Name == "html" && element.Parent.Parent == null) ||      // another way to detect we're in html tag
				    (element.Parent.Name == "body" && element.Parent.Parent != null && element.Parent.Parent.Name == "html") // or we're in body
				    )
				{
					//that's good moment to write cutted elements now
					int start = m_FilteredBytes;
					int end = element.EndTagEndIdx == 0 ? element.StartTagEndIdx : element.EndTagEndIdx;
					if (end > start)
					{
						WriteFiltered(parsingContext, start, end);
					}
				}
			}
		}

		/// <summary>
		/// Writes whatever remains once parsing is complete.
		/// </summary>
		protected override void OnEndDocument(ParsingContext context)
		{
			WriteFiltered(context);
			base.OnEndDocument(context);
		}

		#endregion

		#region Private structs

		private struct ElementBounds
		{
			public int Start { get; set; }
			public int End { get; set; }
			public string Content { get; set; }
			public ElementFilteringResultType ResultType { get; set; }
		}

		/// <summary>
		/// Orders bounds by Start only.
		/// </summary>
		private class ElementBoundsComparer : IComparer<ElementBounds>
		{
#pragma warning disable 108,114
			public int Compare(ElementBounds x, ElementBounds y)
			{
				return x.Start - y.Start;
			}
#pragma warning restore 108,114
		}

		#endregion
	}
}

/*
 * Loads and shows a preview of the response behind a selected filtering-log record. When the
 * selection changes, OnSelectedRecordChanged resets the view state. It then either reuses a cached
 * PreviewLoadContext or re-requests the record's URL on a background task with a subset of the
 * original request headers. The response is classified as text, image or nothing, read under a 3
 * MB limit and decoded, and the result is applied on the UI thread only if the same record is
 * still selected. Text is wrapped for the editor, and the search, copy and beautify commands work
 * on that prepared text.
 */
using Sollenix.UI.Model;
using Sollenix.UI.Helpers;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml;
using Sollenix.Commons.Backend;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Http;
using SolleNix.Utils.IO;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Command;
using Sollenix.UI.Properties;
using Sollenix.Commons.IO;
using Sollenix.Commons.Model.FilteringLog;
using SolleNix.Utils.Network;

namespace Sollenix.ViewModel.FilteringLog
{
    /// <summary>
    /// Extends FilteringLogDetailsViewModelBase, which supplies SelectedRecord and the
    /// OnSelectedRecordChanged hook overridden below.
    /// </summary>
    public class PreviewFilteringLogDetailsViewModel : FilteringLogDetailsViewModelBase
    {
        /// <summary>
        /// Appended once at the end of any text that had lines force-wrapped by
        /// PrepareTextContentForAvalon.
        /// </summary>
        private const string LINE_BREAK_POSTFIX = "/* LINE BREAK ADDED BY SOLLENIX */";
        /// <summary>
        /// Marker placed at the end of each forced wrap; TextPreviewCopy removes it together with
        /// the newline that follows, rejoining wrapped lines when copying.
        /// </summary>
        private const char LINE_BREAK_INVISIBLE_PLUS_CHAR = '⁤';

        /// <summary>
        /// Longest run of characters kept on one editor line, and also the number of leading bytes
        /// GetEncoding inspects for an in-page charset declaration.
        /// </summary>
        private const int MAX_LINE_LENGTH = 1024;
        /// <summary>
        /// 3 * 1024 * 1024 = 3,145,728 bytes. Larger declared lengths are rejected up front, and
        /// longer streams are rejected while reading.
        /// </summary>
        private const long MAX_PREVIEW_CONTENT_SIZE = 3 * 1024 * 1024;
        /// <summary>
        /// A decoded bitmap whose width or height equals these values is dropped by
        /// RemovePreviewImageIfNeeded.
        /// </summary>
        private const int MIN_IMAGE_WIDTH_PIXEL = 1;
        private const int MIN_IMAGE_HEIGHT_PIXEL = 1;

        /// <summary>
        /// Set on the first beautify of the current record so later requests are ignored; cleared
        /// when another record is selected.
        /// </summary>
        private bool m_IsAlreadyBeautified;
        private ICommand m_TextPreviewCopyCommand;
        private ICommand m_FindTextDownCommand;
        private ICommand m_FindTextUpCommand;
        private ICommand m_BeautifyTextCommand;
        private ICommand m_FocusOnSearchPanelCommand;

        /// <summary>
        /// XSHD highlighting per record type; types without an entry (Image, Media) get no
        /// highlighting.
        /// </summary>
        private readonly Dictionary<ContentType, IHighlightingDefinition> m_TextPreviewHighLightingDefinitionByContentTypeUi;

        private bool m_IsContentAvailable;
        private string m_TextPreviewSource;
        private object m_ImagePreviewSource;
        private PreviewType m_Type;
        private string m_SearchText;
        private bool m_IsPreviewLoading;
        private TextDocument m_TextPreviewDocument;
        private SearchTextContext m_SearchTextContext;

        /// <summary>
        /// Fallback classification used only when the replayed response carries no Content-Type
        /// header.
        /// </summary>
        private readonly Dictionary<ContentType, PreviewType> m_PreviewTypesByContentTypeUi =
            new Dictionary<ContentType, PreviewType>
        {
            { ContentType.Document, PreviewType.Text},
            { ContentType.Style, PreviewType.Text},
            { ContentType.Script, PreviewType.Text},
            { ContentType.Image, PreviewType.Image },
            { ContentType.Media, PreviewType.None },
            { ContentType.XmlHttpRequest, PreviewType.Text},
            { ContentType.Other, PreviewType.None }
        };

        /// <summary>
        /// Keys are prefixes matched with StartsWith, so "image/png" and "text/html; charset=utf-8"
        /// both resolve through this table.
        /// </summary>
        private readonly Dictionary<string, PreviewType> m_PreviewTypesByHeaderContentType =
            new Dictionary<string, PreviewType>
        {
            { "image/", PreviewType.Image},
            { "text/html", PreviewType.Text },
            { "text/css", PreviewType.Text },
            { "text/vnd.sun.j2me.app-descriptor", PreviewType.Text },
            { "application/x-shockwave-flash", PreviewType.Text },
            { "text/javascript", PreviewType.Text },
            { "text/plain", PreviewType.Text },
            { "text/xml", PreviewType.Text },
            { "application/json", PreviewType.Text }
        };

        /// <summary>
        /// Only these request headers from the original record are replayed when the preview is
        /// re-requested.
        /// </summary>
        private readonly List<string> m_UsedHeaders = new List<string>
        {
            "Proxy-Connection",
            "Connection",
            "Cache-Control",
            "User-Agent",
            "Accept-Encoding"
        };

        /// <summary>
        /// Opening sequences of tags that GetEncoding searches for a charset declaration, tried in
        /// this order.
        /// </summary>
        private readonly List<string> m_PageEncodingSetTagsBeginnings = new List<string>
        {
            "<meta ",
            "<?xml ",
            "<!["
        };

        /// <summary>
        /// Keyed by RequestId and created with capacity 20. Holds finished contexts so reselecting
        /// a record skips the network round trip.
        /// </summary>
        private readonly Cache<ulong, PreviewLoadContext> m_PreviewLoadContextCache =
            new Cache<ulong, PreviewLoadContext>(20);

        public PreviewFilteringLogDetailsViewModel()
        {
            // Image and Media have no entry here; Other reuses the HTML definition.
            m_TextPreviewHighLightingDefinitionByContentTypeUi = new Dictionary<ContentType, IHighlightingDefinition>
            {
                { ContentType.Document,       GetHighlighting(Resources.HtmlFilteringLogSyntaxHighlight)},
                { ContentType.Style,     GetHighlighting(Resources.CssFilteringLogSyntaxHighlight)},
                { ContentType.Script,         GetHighlighting(Resources.JavaScriptFilteringLogSyntaxHighlight) },
                { ContentType.XmlHttpRequest, GetHighlighting(Resources.XmlFilteringLogSyntaxHighlight)},
                { ContentType.Other,          GetHighlighting(Resources.HtmlFilteringLogSyntaxHighlight)}
            };
        }

        /// <summary>
        /// Treats the argument as the XSHD document text itself rather than a lookup key. It loads
        /// that text into a highlighting definition, using HighlightingManager.Instance to resolve
        /// references to other definitions.
        /// </summary>
        private static IHighlightingDefinition GetHighlighting(string key)
        {
            using (var reader = new XmlTextReader(new StringReader(key)))
            {
                return HighlightingLoader.Load(reader, HighlightingManager.Instance);
            }
        }

        public override string DisplayName
        {
            get { return "Preview"; }
        }

        public bool IsPreviewLoading
        {
            get
            {
                return m_IsPreviewLoading;
            }

            set
            {
                m_IsPreviewLoading = value;
                OnPropertyChanged("IsPreviewLoading");
            }
        }

        public bool IsContentAvailable
        {
            get 
            {
                return m_IsContentAvailable;
            }

            set
            {
                m_IsContentAvailable = value;
                OnPropertyChanged("IsContentAvailable");
            }
        }

        public PreviewType Type
        {
            get
            {
                return m_Type;
            }

            set
            {
                m_Type = value;
                OnPropertyChanged("Type");
            }
        }

        public string SearchText
        {
            get
            {
                return m_SearchText;
            }

            set
            {
                m_SearchText = value;
                // m_SearchTextContext will be recreated when search text will be beginning to search
                m_SearchTextContext = null;
                OnPropertyChanged("SearchResultInfo");
                OnPropertyChanged("SearchText");
            }
        }

        public string SearchResultInfo
        {
            // Null until a find has run for the current text, since any SearchText change discards
            // the context.
            get { return m_SearchTextContext != null ? m_SearchTextContext.ResultInfo : null; }
        }

        public object ImagePreviewSource
        {
            get
            {
                return m_ImagePreviewSource;
            }
            set
            {
                m_ImagePreviewSource = value;
                OnPropertyChanged("ImagePreviewSource");
            }
        }

        /// <summary>
        /// Returns null while no text preview is set. Otherwise it reuses one TextDocument with its
        /// undo stack disabled (limit 0) and reassigns Text from TextPreviewSource on every read,
        /// so edits made in the editor are overwritten on the next get.
        /// </summary>
        public virtual TextDocument TextPreviewDocument
        {
            get
            {
                if (TextPreviewSource == null)
                {
                    return null;
                }

                if (m_TextPreviewDocument == null)
                {
                    m_TextPreviewDocument = new TextDocument { UndoStack = { SizeLimit = 0 } };
                }

                m_TextPreviewDocument.Text = TextPreviewSource;
                return m_TextPreviewDocument;
            }
        }

        /// <summary>
        /// Looks up by SelectedRecord.Type, not by the loaded preview type, so it follows the
        /// record even when the response header classified it differently.
        /// </summary>
        public IHighlightingDefinition TextPreviewHighLighting
        {
            get
            {
                IHighlightingDefinition highLighting;
                // A Type with no entry yields null, i.e. no highlighting.
                m_TextPreviewHighLightingDefinitionByContentTypeUi.TryGetValue(SelectedRecord.Type, out highLighting);
                return highLighting;
            }
        }

        /// <summary>
        /// Ignores every property change except SelectedRecord. The view is reset first so stale
        /// content is not shown while loading. A cached context is applied directly; otherwise
        /// loading runs on FastThreadPool and its result is marshalled back to the UI thread, where
        /// ApplyLoadedPreviewIfNeeded drops it if the selection has moved on.
        /// </summary>
        public override void OnSelectedRecordChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnSelectedRecordChanged(sender, e);

            if (e.PropertyName != "SelectedRecord")
            {
                return;
            }

            ResetPreviewPropertiesToDefault();

            var requestId = SelectedRecord.RequestId;

            PreviewLoadContext previewLoadContext;
            if (m_PreviewLoadContextCache.TryGetValue(requestId, out previewLoadContext))
            {
                // If preview for selected record is already loaded then apply it to the view 
                WpfUtils.RunOnUiThread(() => ApplyLoadedPreviewIfNeeded(previewLoadContext));
                return;
            }

            previewLoadContext = new PreviewLoadContext(SelectedRecord);

            // LoadPreview catches its own failures and leaves the context without content, so the
            // apply step still runs and clears IsPreviewLoading.
            FastThreadPool.SubmitTask(() =>
            {
                LoadPreview(previewLoadContext);
                WpfUtils.RunOnUiThread(() => ApplyLoadedPreviewIfNeeded(previewLoadContext));
            });
        }

        /// <summary>
        /// Commands are created lazily on first read and reused afterwards; each takes the editor
        /// or text box from the view as its parameter.
        /// </summary>
        public ICommand TextPreviewCopyCommand
        {
            get
            {
                return m_TextPreviewCopyCommand ??
                    (m_TextPreviewCopyCommand = new ICommand<TextEditor>(TextPreviewCopy));
            }
        }

        public ICommand FindTextDownCommand
        {
            get
            {
                return m_FindTextDownCommand ?? (m_FindTextDownCommand = new ICommand<TextEditor>(
                                                                textEditor => 
                                                                FindText(textEditor, false)));
            }
        }

        public ICommand FindTextUpCommand
        {
            get
            {
                return m_FindTextUpCommand ?? (m_FindTextUpCommand = new ICommand<TextEditor>(
                                                                textEditor =>
                                                                FindText(textEditor, true)));
            }
        }

        public ICommand BeautifyTextCommand
        {
            get
            {
                return m_BeautifyTextCommand ??
                    (m_BeautifyTextCommand = new ICommand<TextEditor>(BeautifyText));
            }
        }

        public ICommand FocusOnSearchPanelCommand
        {
            get
            {
                return m_FocusOnSearchPanelCommand ??
                       (m_FocusOnSearchPanelCommand = new ICommand<TextBox>(FocusOnSearchPanel));
            }
        }

        /// <summary>
        /// Setting this clears SearchText, which also discards the search context, so the next find
        /// rebuilds matches against the new text. It then notifies both preview properties.
        /// </summary>
        private string TextPreviewSource
        {
            get
            {
                return m_TextPreviewSource;
            }

            set
            {
                m_TextPreviewSource = value;
                SearchText = string.Empty;
                OnPropertyChanged("TextPreviewDocument");
                OnPropertyChanged("ImagePreviewSource");
            }
        }

        /// <summary>
        /// Runs on each selection change before any loading. IsContentAvailable starts as true and
        /// only turns false when ApplyLoadedPreviewIfNeeded applies a context with no content.
        /// Clearing m_IsAlreadyBeautified allows one beautify for the new record.
        /// </summary>
        private void ResetPreviewPropertiesToDefault()
        {
            Type = PreviewType.None;

            TextPreviewSource = null;
            ImagePreviewSource = null;

            IsContentAvailable = true;
            IsPreviewLoading = true;

            m_IsAlreadyBeautified = false;
        }

        /// <summary>
        /// Runs on a worker thread and fills the context without touching view properties. Only GET
        /// and POST records are fetched again. Other methods, restricted responses and oversized
        /// bodies return with no preview source, which the apply step turns into PreviewType.None.
        /// The response is closed in every case once obtained.
        /// </summary>
        private void LoadPreview(PreviewLoadContext previewLoadContext)
        {
            WebResponse webResponse = null;
            try
            {
                var needToLoad = previewLoadContext.SelectedRecord.Method == "GET" ||
                                 previewLoadContext.SelectedRecord.Method == "POST";
                if (!needToLoad)
                {
                    return;
                }

                webResponse = GetWebResponse(previewLoadContext);
                var statusCode = (int)WebResponseHelper.GetStatusCode(webResponse);
                var contentLength = webResponse.ContentLength;

                var contentTypeHeader = webResponse.ContentType;
                // Without a Content-Type header, the type comes from the record's Type.
                previewLoadContext.Type = string.IsNullOrEmpty(contentTypeHeader) 
                    ? GetTypeFromContentTypeUi(previewLoadContext) 
                    : GetTypeFromHeaderContentType(contentTypeHeader);

                // For example, a 200 response with ContentLength -1 (unknown) and type Text passes
                // here, and the body limit is then enforced while reading.
                if (IsPreviewRestricted(statusCode, contentLength, previewLoadContext.Type))
                {
                    return;
                }

                if (!SetGeneralPreviewSource(previewLoadContext, webResponse))
                {
                    return;
                }

                LoadPreviewSource(previewLoadContext);
            }
            catch (Exception ex)
            {
                // Classifying as None makes the apply step show no preview even if a source had
                // been set before the failure.
                previewLoadContext.Type = PreviewType.None;
                Logger.Verbose(
                    "Unable to load preview for LogRecordType - {0}, Url - {1}, RequestId - {2}, error - {3}", 
                    previewLoadContext.SelectedRecord.LogRecordType,
                    previewLoadContext.SelectedRecord.Url,
                    previewLoadContext.SelectedRecord.RequestId,
                    ex);
            }
            finally
            {
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }
        }

        /// <summary>
        /// Replays the record's URL with the filtered headers. A null response from HttpUtils
        /// becomes a WebException, which LoadPreview catches and logs.
        /// </summary>
        private WebResponse GetWebResponse(PreviewLoadContext previewLoadContext)
        {
            var usedHeaders = GetUsedHeaders(previewLoadContext.SelectedRecord);

            var webResponse = HttpUtils.GetWebResponse(previewLoadContext.SelectedRecord.Url, usedHeaders);

            if (webResponse != null)
            {
                return webResponse;
            }

            throw new WebException(
                string.Format("Unable to get web response for {0}, because request is wrong", 
                previewLoadContext.SelectedRecord.Url));
        }

        /// <summary>
        /// Returns the value of the first key the header starts with. The match is case-sensitive,
        /// so the header must use the lowercase forms listed; anything unmatched, such as
        /// "application/pdf", is None.
        /// </summary>
        private PreviewType GetTypeFromHeaderContentType(string contentType)
        {
            foreach (var typeKVP in m_PreviewTypesByHeaderContentType)
            {
                if (contentType.StartsWith(typeKVP.Key))
                {
                    return typeKVP.Value;
                }
            }

            return PreviewType.None;
        }

        /// <summary>
        /// A linear scan equivalent to a lookup on the record's Type; types missing from the table
        /// yield None.
        /// </summary>
        private PreviewType GetTypeFromContentTypeUi(PreviewLoadContext previewLoadContext)
        {
            foreach (var previewTypeByContentTypeUiKeyValuePair in m_PreviewTypesByContentTypeUi)
            {
                if (previewTypeByContentTypeUiKeyValuePair.Key == previewLoadContext.SelectedRecord.Type)
                {
                    return previewTypeByContentTypeUiKeyValuePair.Value;
                }
            }

            return PreviewType.None;
        }

        /// <summary>
        /// Returns true when the preview should be skipped. Status codes below 400 that
        /// HttpMimeUtils.IsSuccess rejects are skipped, while 400 and above pass this check, so
        /// error bodies can still be previewed. A length of 0 or above 3,145,728 is skipped, but
        /// the -1 that WebResponse reports for an unknown length passes. Finally, an unclassified
        /// type is skipped.
        /// </summary>
        private bool IsPreviewRestricted(int statusCode, long contentLength, PreviewType previewType)
        {
            if (!HttpMimeUtils.IsSuccess(statusCode) && statusCode < 400)
            {
                return true;
            }

            if (contentLength == 0 || contentLength > MAX_PREVIEW_CONTENT_SIZE)
            {
                return true;
            }

            if (previewType == PreviewType.None)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the body into GeneralPreviewSource. Returns false when there is no stream or the
        /// body is too large.
        /// </summary>
        private static bool SetGeneralPreviewSource(PreviewLoadContext previewLoadContext, WebResponse response)
        {
            using (var stream = response.GetResponseStream())
            {
                if (stream == null)
                {
                    return false;
                }

                // Asks for at most 3,145,727 bytes. If exactly that many arrive and one more byte
                // can still be read, the body exceeds the limit and is rejected; a body of exactly
                // 3,145,727 bytes is accepted.
                var fileContent = IoUtils.Read(stream, (int)MAX_PREVIEW_CONTENT_SIZE - 1);
                if ((fileContent.Length == MAX_PREVIEW_CONTENT_SIZE - 1) && (stream.ReadByte() != -1))
                {
                    return false;
                }

                previewLoadContext.GeneralPreviewSource = fileContent;
            }
            return true;
        }

        /// <summary>
        /// Clears an image preview whose bitmap is a single pixel high or wide, e.g. 1x1 or 1x300.
        /// Text previews and image sources that are not a BitmapImage are left as they are.
        /// </summary>
        private static void RemovePreviewImageIfNeeded(PreviewLoadContext previewLoadContext)
        {
            var needToRemove = previewLoadContext.Type == PreviewType.Image;
            if (!needToRemove)
            {
                return;
            }

            var imageBitmap = previewLoadContext.ImagePreviewSource as BitmapImage;
            var needToKeep = (imageBitmap == null || imageBitmap.PixelHeight != MIN_IMAGE_HEIGHT_PIXEL)
                && (imageBitmap == null || imageBitmap.PixelWidth != MIN_IMAGE_WIDTH_PIXEL);

            // Assigning through the setter also clears GeneralPreviewSource, even when the image
            // is kept.
            previewLoadContext.ImagePreviewSource = needToKeep ? previewLoadContext.ImagePreviewSource : null;
        }

        /// <summary>
        /// Converts the raw bytes into the typed preview, then caches the context. Errors are
        /// logged and leave the context uncached, so the record is fetched again the next time it
        /// is selected.
        /// </summary>
        private void LoadPreviewSource(PreviewLoadContext previewLoadContext)
        {
            try
            {
                Logger.Verbose("Loading {0} preview for Url - {1}, RequestId - {2}", previewLoadContext.Type, previewLoadContext.SelectedRecord.Url, previewLoadContext.SelectedRecord.RequestId);

                switch (previewLoadContext.Type)
                {
                    case PreviewType.Image:
                        var imagePreviewSource = LoadBitmapImage(previewLoadContext);
                        previewLoadContext.ImagePreviewSource = imagePreviewSource;
                        break;
                    case PreviewType.Text:
                        var textPreviewSource = LoadTextContent(previewLoadContext);
                        textPreviewSource = PrepareTextContentForAvalon(textPreviewSource);
                        previewLoadContext.TextPreviewSource = textPreviewSource;
                        break;
                }

                RemovePreviewImageIfNeeded(previewLoadContext);

                // Caching depends on the status code stored in the record, not on the status of
                // the replayed response. Records below 400 are cached, and so are Blocked records
                // with 500.
                var needToCache = previewLoadContext.SelectedRecord.StatusCode < 400
                                || (previewLoadContext.SelectedRecord.LogRecordType == LogRecordType.Blocked &&
                                    (previewLoadContext.SelectedRecord.StatusCode == 500));

                if (needToCache)
                {
                    m_PreviewLoadContextCache.Add(previewLoadContext.SelectedRecord.RequestId, previewLoadContext);
                }

                Logger.Verbose("{0} preview for Url - {1}, RequestId - {2} was successfully loaded", previewLoadContext.Type, previewLoadContext.SelectedRecord.Url, previewLoadContext.SelectedRecord.RequestId);
            }
            catch (Exception ex)
            {
                Logger.Verbose("Error - [{0}], while loading preview for type - {1}, disable - {2}, HTML RequestId - {3}", previewLoadContext.Type, previewLoadContext.SelectedRecord.Url, previewLoadContext.SelectedRecord.RequestId, ex);
            }
        }

        /// <summary>
        /// Splits overlong lines so the editor never gets a line longer than MAX_LINE_LENGTH. Each
        /// step searches the next 1024 characters for Environment.NewLine. If one is found, text is
        /// copied through the first character of that line ending and the rest follows in the next
        /// step, so ordinary lines come out unchanged. If none is found, 1024 characters are
        /// emitted followed by the invisible marker and a newline.
        /// </summary>
        private string PrepareTextContentForAvalon(string text)
        {
            var resultTextPreviewBuilder = new StringBuilder();

            var currentLastIndex = 0;

            var isLongLinesExistsInContent = false;

            while (currentLastIndex < text.Length - 1)
            {
                // Fewer than 1024 characters remain, so they are taken in one piece and the loop
                // ends. Example: 3000 characters with no newlines give wrapped chunks at 0 and
                // 1024, then the last 952 characters here, then LINE_BREAK_POSTFIX and a newline.
                if (MAX_LINE_LENGTH > text.Length - currentLastIndex)
                {
                    resultTextPreviewBuilder.Append(StringUtils.Substring(text, currentLastIndex, MAX_LINE_LENGTH));
                    break;
                }

                // The search window is [currentLastIndex, currentLastIndex + 1024), which stays in
                // range because the branch above ensured at least 1024 characters remain.
                var indexOfLineEnding = text.IndexOf(Environment.NewLine, currentLastIndex, MAX_LINE_LENGTH, StringComparison.Ordinal);

                if (indexOfLineEnding == -1)
                {
                    resultTextPreviewBuilder.AppendLine(StringUtils.Substring(text, currentLastIndex, MAX_LINE_LENGTH) + LINE_BREAK_INVISIBLE_PLUS_CHAR);
                    currentLastIndex += MAX_LINE_LENGTH;
                    isLongLinesExistsInContent = true;
                }
                else
                {
                    resultTextPreviewBuilder.Append(StringUtils.Substring(text, currentLastIndex, indexOfLineEnding + 1 - currentLastIndex));
                    currentLastIndex = indexOfLineEnding + 1;
                }
            }

            if (isLongLinesExistsInContent)
            {
                resultTextPreviewBuilder.AppendLine(LINE_BREAK_POSTFIX);
            }

            return resultTextPreviewBuilder.ToString();
        }

        /// <summary>
        /// Decodes the raw bytes into a bitmap. Freeze makes it usable on the UI thread even though
        /// it is created on the loading thread.
        /// </summary>
        private BitmapImage LoadBitmapImage(PreviewLoadContext previewLoadContext)
        {
            var result = new BitmapImage();
            var memoryStream = new MemoryStream(previewLoadContext.GeneralPreviewSource);
            result.BeginInit();
            result.StreamSource = memoryStream;
            result.EndInit();
            result.Freeze();

            return result;
        }

        /// <summary>
        /// Decodes the raw bytes with the encoding chosen by GetEncoding.
        /// </summary>
        private string LoadTextContent(PreviewLoadContext previewLoadContext)
        {
            var encoding = GetEncoding(previewLoadContext);
            var fileContent = previewLoadContext.GeneralPreviewSource;
            return encoding.GetString(fileContent);
        }

        /// <summary>
        /// Picks the text encoding in three steps. It tries the charset in the recorded
        /// Content-Type response header, then a charset declared in the first 1024 bytes of the
        /// body, then UTF-8. Any exception also falls back to UTF-8.
        /// </summary>
        private Encoding GetEncoding(PreviewLoadContext previewLoadContext)
        {
            try
            {
                string contentType;

                // check Content-Type response header
                previewLoadContext.SelectedRecord.ResponseHeaders.TryGetValue("Content-Type", out contentType);
                var encodingFromContentType = HttpUtils.GetCharsetFromContentType(contentType);
                if (encodingFromContentType != null)
                {
                    return encodingFromContentType;
                }

                // The head is decoded with HttpUtils.DefaultHttpEncoding only to search for
                // markup. It is then lowercased with carriage returns removed, so the string
                // replacements below match.
                var pageHead = HttpUtils.DefaultHttpEncoding.GetString(
                            previewLoadContext.GeneralPreviewSource,
                            0,
                            Math.Min(MAX_LINE_LENGTH, previewLoadContext.GeneralPreviewSource.Length));

                if (string.IsNullOrEmpty(pageHead))
                {
                    return Encoding.UTF8;
                }

                pageHead = pageHead.ToLower().Replace("\r", string.Empty);

                foreach (var pageEncodingSetTagBeginning in m_PageEncodingSetTagsBeginnings)
                {
                    // Collects the text between each tag opening and the next ">"; only the first
                    // result for each tag kind is examined.
                    var metaTags = StringUtils.SubstringsBetween(pageHead, pageEncodingSetTagBeginning, ">");

                    if (metaTags.Count == 0)
                    {
                        continue;
                    }

                    // only one tag with encoding is possible to find in the page <meta ..., <?xml ..., <![...
                    // check meta content-type tag with encoding
                    contentType = metaTags[0].Replace(" ", string.Empty).Replace("content=", string.Empty)
                                             .Replace("charset=utf-8\"/", "charset=utf-8")
                                             .Replace("http-equiv=content-type", string.Empty);

                    // The tag text has spaces, "content=" and "http-equiv=content-type" removed
                    // and is passed to the same parser used for the header. For example, <meta
                    // http-equiv="content-type" content="text/html; charset=utf-8"> reduces to a
                    // string that still contains charset=utf-8.
                    encodingFromContentType = HttpUtils.GetCharsetFromContentType(contentType);
                    if (encodingFromContentType != null)
                    {
                        return encodingFromContentType;
                    }
                }

                return Encoding.UTF8;
            }
            catch (Exception)
            {
                return Encoding.UTF8; // by default
            }
        }

        /// <summary>
        /// Runs on the UI thread. A context for a record that is no longer selected only ends the
        /// loading state. Otherwise the loaded sources are copied to the view properties, and Type
        /// falls back to None when neither a text nor an image source was produced.
        /// </summary>
        private void ApplyLoadedPreviewIfNeeded(PreviewLoadContext previewLoadContext)
        {
            // previewLoadContext is obsolete, now we load preview for another record
            if (previewLoadContext.SelectedRecord.RequestId != SelectedRecord.RequestId)
            {
                IsPreviewLoading = false;
                Logger.Verbose(
                    "Preview for Url - {0}, RequestId - {1} was successfully loaded, but it is obsolete, so was ignored - current selected record Url - {2}, RequestId - {3}",
                    previewLoadContext.SelectedRecord.Url,
                    previewLoadContext.SelectedRecord.RequestId,
                    SelectedRecord.Url,
                    SelectedRecord.RequestId
                    );

                return;
            }

            Type = previewLoadContext.IsContentAvailable ? previewLoadContext.Type : PreviewType.None;
            ImagePreviewSource = previewLoadContext.ImagePreviewSource;
            // Setting TextPreviewSource also clears the search and refreshes TextPreviewDocument.
            TextPreviewSource = previewLoadContext.TextPreviewSource;
            IsContentAvailable = previewLoadContext.IsContentAvailable;
            IsPreviewLoading = false;
        }

        private void FocusOnSearchPanel(TextBox textBox)
        {
            textBox.Focus();
        }

        /// <summary>
        /// Copies the selection with every marker-plus-newline pair removed, so lines split by
        /// PrepareTextContentForAvalon are rejoined while ordinary line breaks are kept.
        /// </summary>
        private void TextPreviewCopy(TextEditor textEditor)
        {
            if (textEditor == null)
            {
                return;
            }

            var selectedText = textEditor.SelectedText;
            if (string.IsNullOrEmpty(selectedText))
            {
                return;
            }

            Clipboard.SetText(selectedText.Replace(LINE_BREAK_INVISIBLE_PLUS_CHAR + Environment.NewLine, string.Empty));
        }

        /// <summary>
        /// Builds the match list lazily from the document text on the first find after SearchText
        /// or the preview changed, then steps through it. Match positions refer to the prepared
        /// text that TextPreviewDocument holds, so they can be passed straight to Select and then
        /// scrolled to.
        /// </summary>
        private void FindText(TextEditor textEditor, bool isLookUp)
        {
            if (m_SearchTextContext == null)
            {
                m_SearchTextContext = new SearchTextContext(TextPreviewDocument.Text, SearchText);
            }

            var match = m_SearchTextContext.GetNextMatch(isLookUp);
            // With no matches, only the result text is refreshed, and it then reads "No results".
            if (match == null)
            {
                OnPropertyChanged("SearchResultInfo");
                return;
            }

            textEditor.Select(match.Index, match.Length);
            var selectionStartTextLocation = textEditor.Document.GetLocation(match.Index);
            textEditor.ScrollTo(selectionStartTextLocation.Line, selectionStartTextLocation.Column);
            OnPropertyChanged("SearchResultInfo");
        }

        /// <summary>
        /// Beautifies at most once per selected record: the flag is set before the work starts, so
        /// repeated clicks while or after it runs are ignored. The editor text is captured on the
        /// UI thread and beautified on FastThreadPool. The result is applied only if the same
        /// RequestId is still selected, and applying it through TextPreviewSource resets the
        /// search.
        /// </summary>
        private void BeautifyText(TextEditor textEditor)
        {
            try
            {
                if (m_IsAlreadyBeautified)
                {
                    return;
                }

                m_IsAlreadyBeautified = true;
                IsPreviewLoading = true;

                var originalText = textEditor.Text;

                var processedRequestId = SelectedRecord.RequestId;

                FastThreadPool.SubmitTask(() =>
                {
                    var beautifiedText = JSBeautifyHelper.Beautify(originalText);

                    WpfUtils.RunOnUiThread(() =>
                    {
                        if (processedRequestId == SelectedRecord.RequestId)
                        {
                            TextPreviewSource = beautifiedText;
                        }

                        IsPreviewLoading = false;

                    }, true, true);
                });
            }
            catch (Exception)
            {
                IsPreviewLoading = false;

                Logger.Info("Error during to beautifying text content, url - {0}", SelectedRecord.Url);
            }
        }

        /// <summary>
        /// Builds the header set for the replayed request from m_UsedHeaders, skipping any header
        /// the record lacks. Accept-Encoding is kept only when it is exactly "gzip, deflate" after
        /// trimming; any other value, e.g. "gzip, deflate, br", is replaced.
        /// </summary>
        private Dictionary<string, string> GetUsedHeaders(LogRecordUI logRecordUI)
        {
            var usedHeaders = new Dictionary<string, string>();
            foreach (var headerName in m_UsedHeaders)
            {
                if (!logRecordUI.RequestHeaders.ContainsKey(headerName))
                {
                    continue;
                }

                var headerValue = logRecordUI.RequestHeaders[headerName];
                if (headerName == "Accept-Encoding" && 
                    !headerValue.Trim().Equals("gzip, deflate"))
                {
                    // Some servers use Adaptive-content without gzip encoding
                    headerValue = "gzip, deflate, identity";
                }

                usedHeaders.Add(headerName, headerValue);
            }

            return usedHeaders;
        }

        /// <summary>
        /// Carries one record's load from the worker thread to the UI thread and is what the cache
        /// stores. Raw bytes live in GeneralPreviewSource only until a typed source is assigned;
        /// either setter clears them, so cached contexts keep just the decoded preview.
        /// </summary>
        private class PreviewLoadContext
        {
            private object m_ImagePreviewSource;
            private string m_TextPreviewSource;

            public PreviewLoadContext(LogRecordUI selectedRecord)
            {
                SelectedRecord = selectedRecord;
            }

            public LogRecordUI SelectedRecord { get; private set; }

            public PreviewType Type { get; set; }

            public byte[] GeneralPreviewSource { get; set; }

            public object ImagePreviewSource
            {
                get { return m_ImagePreviewSource; }
                set { m_ImagePreviewSource = value; GeneralPreviewSource = null; }
            }

            public string TextPreviewSource
            {
                get { return m_TextPreviewSource; }
                set { m_TextPreviewSource = value; GeneralPreviewSource = null; }
            }

            /// <summary>
            /// Derived rather than stored: true once either decoded source is non-null.
            /// </summary>
            public bool IsContentAvailable
            {
                get {return ImagePreviewSource != null || TextPreviewSource != null;}
            }
        }

        /// <summary>
        /// Holds the case-insensitive matches of the search text, escaped so it is matched
        /// literally, and a cursor that wraps around in both directions.
        /// </summary>
        private class SearchTextContext
        {
            private readonly MatchCollection m_MatchCollection;

            private int m_CurrentMatchIndex;
            private bool m_IsFirstSearch;

            public SearchTextContext(string text, string searchText)
            {
                const RegexOptions regexOptions = RegexOptions.IgnoreCase;

                m_IsFirstSearch = true;

                var regexSearch = new Regex(Regex.Escape(searchText), regexOptions);
                m_MatchCollection = regexSearch.Matches(text);
            }

            /// <summary>
            /// Reports the position 1-based, e.g. the third of five matches is formatted with 3 and
            /// 5 through the resource template.
            /// </summary>
            public string ResultInfo
            {
                get
                {
                    if (m_MatchCollection == null)
                    {
                        return null;
                    }

                    if (m_MatchCollection.Count == 0)
                    {
                        return "No results";
                    }

                    return string.Format(
                        Resources.FilteringLogPreviewSearchTextFoundResultsTemplate,
                        m_CurrentMatchIndex + 1,
                        m_MatchCollection.Count);
                }
            }

            /// <summary>
            /// The first call starts at the first match, or at the last one when searching up.
            /// Later calls move by one and wrap at either end. Example with 3 matches: searching up
            /// first gives index 2, then searching down gives 3, which wraps to 0.
            /// </summary>
            public Match GetNextMatch(bool isLookUp = false)
            {
                if (m_MatchCollection == null || m_MatchCollection.Count == 0)
                {
                    return null;
                }

                if (m_IsFirstSearch)
                {
                    m_CurrentMatchIndex = isLookUp
                        ? m_MatchCollection.Count - 1
                        : 0;

                    m_IsFirstSearch = false;
                }
                else
                {
                    m_CurrentMatchIndex = isLookUp
                        ? m_CurrentMatchIndex - 1
                        : m_CurrentMatchIndex + 1;

                    if (m_CurrentMatchIndex == m_MatchCollection.Count)
                    {
                        m_CurrentMatchIndex = 0;
                    }

                    if (m_CurrentMatchIndex == -1)
                    {
                        m_CurrentMatchIndex = m_MatchCollection.Count - 1;
                    }
                }

                return m_MatchCollection[m_CurrentMatchIndex];
            }
        }
    }
}

using System;
using System.Runtime.Serialization;
using Sollenix.Domain.Filters;

namespace Sollenix.Domain.EventArguments
{

	/// <summary>
	/// Event information for the <see cref="IService.RequestProcessed" /> event.
	/// </summary>
	[DataContract]
    public class RequestProcessedEventArgs : EventArgs
    {
        #region Fields (18)

        /// <summary>
        /// The bytes received.
        /// </summary>
        [DataMember]
        private readonly long _bytesReceived;

        /// <summary>
        /// The bytes sent.
        /// </summary>
        [DataMember]
        private readonly long _bytesSend;

        /// <summary>
        /// The type of the event.
        /// </summary>
        [DataMember]
        private readonly Sollenix.Domain.Filters.FilteringEventType _filteringEventType;

        /// <summary>
        /// The exception.
        /// </summary>
        [DataMember]
        private readonly System.Exception _exception;

        /// <summary>
        /// The name of the fired content rules.
        /// </summary>
        [DataMember]
        private readonly string _firedContentRules;

        /// <summary>
        /// The name of the fired js rules.
        /// </summary>
        [DataMember]
        private readonly string _firedJsFilteredByContentRuleText;

        /// <summary>
        /// The fired refrence rules.
        /// </summary>
        [DataMember]
        private readonly string _firedRefererWhiteListFilterRuleText;

        /// <summary>
        /// The name of the fired Safsebrowsing.
        /// </summary>
        [DataMember]
        private readonly string _firedSafebrowsingFilterName;

        /// <summary>
        /// The name of the fired url rules.
        /// </summary>
        [DataMember]
        private readonly string _firedUrlFilterRuleText;

        /// <summary>
        /// The name of the fired urlreference rules.
        /// </summary>
        [DataMember]
        private readonly string _firedWhiteListFilterRuleText;

        /// <summary>
        /// The boolean value  of the CSS Injection.
        /// </summary>
        [DataMember]
        private readonly bool _isCssInjected;

        /// <summary>
        /// The boolean value of the javascript.
        /// </summary>
        [DataMember]
        private readonly bool _isJavascriptInjected;

        /// <summary>
        /// The URL of the referer.
        /// </summary>
        [DataMember]
        private readonly string _refererUrl;

        /// <summary>
        /// The filtered URL.
        /// </summary>
        [DataMember]
        private readonly string _requestUrl;

        /// <summary>
        /// Is the event forced safesearch arguments.
        /// </summary>
        [DataMember]
        private bool _isForcedSafeSearch;

        /// <summary>
        /// The <see cref="bool"/> value of the parentalcontrol.
        /// </summary>
        [DataMember]
        private bool _isBlockedByParentalControl;

        /// <summary>
        /// The reason to block by parentalcontrol.
        /// </summary>
        [DataMember]
        private string _parentalControlBlockReason;

        /// <summary>
        /// The <see cref="bool"/> value of the Vpaidfilter.
        /// </summary>
        [DataMember]
        private bool _isBlockedByVpaidFilter;

        #endregion Fields (18)

        #region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestProcessedEventArgs"/> class.
		/// </summary>
		/// <param name="eventType">Type of the event.</param>
		/// <param name="refererUrl">The referrer URL.</param>
		/// <param name="firedWhiteListFilterRuleText">The fired white list filter rule text.</param>
		/// <param name="firedRefererWhiteListFilterRuleText">The fired referrer white list filter rule text.</param>
		/// <param name="firedJsFilteredByContentRuleText">The fired Js filtered by content rule text.</param>
		/// <param name="firedUrlFilterRuleText">The fired URL filter rule text.</param>
		/// <param name="firedContentRules">The fired content rules.</param>
		/// <param name="firedSafebrowingFilterName">The fired safebrowing filter names.</param>
		/// <param name="isCssInjected">Is the CSS injected</param>
		/// <param name="isJavascriptInjected">Is the JS injected.</param>
		/// <param name="exception">The exception.</param>
		/// <param name="bytesReceived">The bytes received.</param>
		/// <param name="bytesSend">The bytes send.</param>
		/// <param name="requestUrl">The request URL.</param>
		/// <param name="isForcedSafeSearch">Is the request forced safe search.</param>
		/// <param name="isBlockedByParentalControl">Is the request blocked by parental control.</param>
		/// <param name="parentalControlBlockReasone">The parental control block reasone.</param>
		/// <param name="isBlockedByVpaidFilter">Is the request blocked by VPAID filter.</param>
        public RequestProcessedEventArgs(FilteringEventType eventType, string refererUrl, string firedWhiteListFilterRuleText, string firedRefererWhiteListFilterRuleText, string firedJsFilteredByContentRuleText, string firedUrlFilterRuleText, string firedContentRules, string firedSafebrowingFilterName, bool isCssInjected, bool isJavascriptInjected, Exception exception, long bytesReceived, long bytesSend, string requestUrl, bool isForcedSafeSearch, bool isBlockedByParentalControl, string parentalControlBlockReasone, bool isBlockedByVpaidFilter)
        {
            // Every value is stored exactly as given, with no validation: strings may be null or
            // empty, byte counts are not checked for being negative, and the exception may be
            // null.
            _filteringEventType = eventType;
            _refererUrl = refererUrl;
            // The rule text fields hold a single rule text each, except the content rules field,
            // which packs the names of every fired content rule into one string.
            _firedWhiteListFilterRuleText = firedWhiteListFilterRuleText;
            _firedRefererWhiteListFilterRuleText = firedRefererWhiteListFilterRuleText;
            _firedJsFilteredByContentRuleText = firedJsFilteredByContentRuleText;
            _firedContentRules = firedContentRules;
            _firedSafebrowsingFilterName = firedSafebrowingFilterName;
            _isCssInjected = isCssInjected;
            _isJavascriptInjected = isJavascriptInjected;
            // The exception is a data member, so it must be serializable by the data contract
            // serializer for the event to reach clients; an unknown exception type can make the
            // whole event fail to deliver.
            _exception = exception;
            _bytesReceived = bytesReceived;
            _bytesSend = bytesSend;
            _requestUrl = requestUrl;
            // Assigned out of parameter order, since the URL rule text comes sixth in the
            // signature; keep the mapping by name when adding parameters.
            _firedUrlFilterRuleText = firedUrlFilterRuleText;
            _isForcedSafeSearch = isForcedSafeSearch;
            _isBlockedByParentalControl = isBlockedByParentalControl;
            // Only meaningful when the parental control flag is set; otherwise it may be null.
            _parentalControlBlockReason = parentalControlBlockReasone;
            _isBlockedByVpaidFilter = isBlockedByVpaidFilter;
        }

        #endregion Constructors (1)

        #region Properties (18)

        /// <summary>
        /// Gets the Url of the request.
        /// </summary>
        public string RequestUrl
        {
            get { return _requestUrl; }
        }

		/// <summary>
		/// Gets bytes received.
		/// </summary>
		public long BytesReceived
		{
            get { return _bytesReceived; }
		}

		/// <summary>
		/// Gets bytes sent.
		/// </summary>
		public long BytesSend
		{
            // Counts bytes sent for this request; the name keeps the existing spelling, and
            // renaming the field would change the serialized member name clients expect.
            get { return _bytesSend; }
		}

		/// <summary>
		/// Gets a value indicating what exactly has been done to the request.
		/// It could be filtered by content rule or by url filter rule, could be
		/// blocked totally or whitelisted.
		/// </summary>
		public FilteringEventType FilteringEventType
		{
            // Read this first to decide which of the rule text fields apply; the fields not
            // matching the event type are expected to be null or empty.
            get { return _filteringEventType; }
		}

		/// <summary>
		/// Gets an Exception (if encountered during the request processing).
		/// May be null.
		/// </summary>
		public Exception Exception
		{
            get { return _exception; }
		}
		
		/// <summary>
		/// Gets a list of names of content rules fired when
		/// the request has been filtered.
		/// Element of the list is a name of a single content rule
		/// (filter.Plugin.Ident).
		/// </summary>
		public string FiredContentRules
		{
            // Despite the summary describing a list, this is a single string holding all names, so
            // callers must split it themselves.
            get { return _firedContentRules; }
		}

		/// <summary>
		/// Gets a text of a single "js injection by content rule" rule that
		/// has been fired (filtered out)
		/// when the request has been filterred.
		/// </summary>
		public string FiredJsFilteredByContentRuleText
		{
            get { return _firedJsFilteredByContentRuleText; }
		}

		/// <summary>
		/// Gets a name of Safebrowsing filter fired when
		/// the request has been filtered.
		/// </summary>
		public string FiredSafebrowsingFilterName
		{
            get { return _firedSafebrowsingFilterName; }
		}

		/// <summary>
		/// Gets a text of a single "whitelist" url filter rule that
		/// has been fired (filtered out)
		/// when the request has been filterred.
		/// </summary>
		public string FiredWhiteListFilterRuleText
		{
            get { return _firedWhiteListFilterRuleText; }
		}

		/// <summary>
		/// Gets a text of a single "refererwhitelist" url filter rule that
		/// has been fired (filtered out)
		/// when the request has been filtered.
		/// </summary>
		public string FiredRefererWhiteListFilterRuleText
		{
			get { return _firedRefererWhiteListFilterRuleText; }
		}

		/// <summary>
		/// Gets a text of a single "block" url filter rule that
		/// has been fired (filtered out)
		/// when the request has been filterred.
		/// </summary>
		public string FiredUrlFilterRuleText
		{
            get { return _firedUrlFilterRuleText; }
		}

		/// <summary>
		/// Gets a value indicating whether a CSS has been injected into the page.
		/// </summary>
		public bool IsCssInjected
		{
            get { return _isCssInjected; }
		}

		/// <summary>
		/// Gets a value indicating whether a JS has been injected into the page.
		/// </summary>
		public bool IsJavascriptInjected
		{
            get { return _isJavascriptInjected; }
		}

		/// <summary>
		/// Gets a referer URL.
		/// </summary>
		public string RefererUrl
		{
            get { return _refererUrl; }
		}

		/// <summary>
        /// Gets a value indicating whether the request has been safesearch forced to a certain value.
		/// </summary>
		public bool IsForcedSafeSearch
		{
            get { return _isForcedSafeSearch; }
		}

		/// <summary>
		/// Gets a value indicating whether the request has been blocked by parental control.
		/// </summary>
		public bool IsBlockedByParentalControl
		{
            get { return _isBlockedByParentalControl; }
		}

		/// <summary>
		/// Gets a reason to block the request by parental control.
		/// </summary>
		public string ParentalControlBlockReason
		{
            get { return _parentalControlBlockReason; }
		}

		/// <summary>
		/// Gets a value indicating whether the request has been blocked by VPAID filter.
		/// </summary>
		public bool IsBlockedByVpaidFilter
		{
            get { return _isBlockedByVpaidFilter; }
		}

        #endregion Properties (18)
    }
}

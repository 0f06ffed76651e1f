using System;
using System.Collections.Generic;
using Sollenix.Domain;
using Sollenix.Safebrowsing;

namespace Sollenix.Filter
{
	/// <summary>
	/// Describes the outcome of one filtered request for event subscribers.
	/// </summary>
	public class FilteredRequestEventArgs : EventArgs
	{
		public FilteredRequestEventArgs(FilteringContext filteringContext, long bytesReceived, long bytesSent, string contentDisposition)
		{
			BytesReceived = bytesReceived;
			BytesSent = bytesSent;
			RequestUrl = filteringContext.RequestUrl;
			RequestDomainName = filteringContext.RequestDomainName;
			RefererUrl = filteringContext.Referer;
			IsPageView = filteringContext.IsPageFiltered;
			ContentDisposition = contentDisposition;

			// The branches are exclusive and checked in priority order: URL rule, Safebrowsing,
			// page filtering, JavaScript content rule, referrer whitelist, then whitelist. Only
			// the first match sets EventType and its related properties.
			if (filteringContext.FiredUrlFilterRule != null)
			{
				EventType = FilteringEventType.Url;
				FiredUrlFilterRule = filteringContext.FiredUrlFilterRule;
				// BytesSaved is added only in the URL, page and JavaScript branches. It stays zero
				// otherwise.
				BytesSaved += TrafficCalculator.Calculate(filteringContext.FiredUrlFilterRule);
			}
			else if (filteringContext.FiredSafebrowsingFilter != null)
			{
				EventType = FilteringEventType.Safebrowsing;
				FiredSafebrowingFilter = filteringContext.FiredSafebrowsingFilter;
			}
			else if (filteringContext.IsPageFiltered)
			{
				EventType = FilteringEventType.Html;
				// For a filtered page, both whitelist rules are copied as they stand, even when
				// they are null.
				FiredWhiteListFilterRule = filteringContext.FiredWhiteListFilterRule;
				FiredRefererWhiteListFilterRule = filteringContext.FiredReferrerWhiteListFilterRule;
				FiredContentRules = filteringContext.FiredContentRules;
				// Injection counts only when the head was injected and the corresponding option is
				// set.
				IsCssInjected = filteringContext.HeadInjected && filteringContext.InjectCss;
				IsJavascriptInjected = filteringContext.HeadInjected && filteringContext.InjectJs;
				BytesSaved += TrafficCalculator.Calculate(filteringContext.FiredContentRules);
			}
			else if (filteringContext.FiredJsFilteredByContentRule != null)
			{
				EventType = FilteringEventType.Javascript;
				FiredJsFilteredByContentRule = filteringContext.FiredJsFilteredByContentRule;
				BytesSaved += TrafficCalculator.Calculate(filteringContext.FiredJsFilteredByContentRule);
			}
			else if (filteringContext.FiredReferrerWhiteListFilterRule != null)
			{
				EventType = FilteringEventType.Whitelist;
				FiredRefererWhiteListFilterRule = filteringContext.FiredReferrerWhiteListFilterRule;
			}
			else if (filteringContext.FiredWhiteListFilterRule != null)
			{
				EventType = FilteringEventType.Whitelist;
				FiredWhiteListFilterRule = filteringContext.FiredWhiteListFilterRule;
			}
			else
			{
				EventType = FilteringEventType.NoFiltering;
			}
		}

		/// <summary>
		/// Error outcome. Page, rule, disposition and saved-byte properties keep their defaults.
		/// </summary>
		public FilteredRequestEventArgs(FilteringContext filteringContext, long bytesReceived, long bytesSent, Exception ex)
		{
			BytesReceived = bytesReceived;
			BytesSent = bytesSent;
			RequestUrl = filteringContext.RequestUrl;
			RequestDomainName = filteringContext.RequestDomainName;
			RefererUrl = filteringContext.Referer;
			Exception = ex;
			EventType = FilteringEventType.Error;
		}

		/// <summary>
		/// Request URL
		/// </summary>
		public string RequestUrl { get; private set; }

		/// <summary>
		/// Request host name
		/// </summary>
		public string RequestDomainName { get; private set; }

		/// <summary>
		/// Referer header value
		/// </summary>
		public string RefererUrl { get; private set; }

		/// <summary>
		/// Content disposition http header value
		/// </summary>
		public string ContentDisposition { get; private set; }

		/// <summary>
		/// Incoming data length (bytes)
		/// </summary>
		public long BytesReceived { get; private set; }

		/// <summary>
		/// Outgoing data length (bytes)
		/// </summary>
		public long BytesSent { get; private set; }

		/// <summary>
		/// Data length saved by filtering
		/// </summary>
		public long BytesSaved { get; private set; }

		///<summary>
		/// Returns true if the request is pageview
		///</summary>
		public bool IsPageView { get; private set; }

		/// <summary>
		/// Is CSS rules got injected to this content
		/// </summary>
		public bool IsCssInjected { get; private set; }

		/// <summary>
		/// Is JS rules got injected to this content
		/// </summary>
		public bool IsJavascriptInjected { get; private set; }

		/// <summary>
		/// Exception if an error occured
		/// </summary>
		public Exception Exception { get; private set; }

		///<summary>
		/// Filtering action mode.
		///</summary>
		public FilteringEventType EventType { get; private set; }

		/// <summary>
		/// Url filter rule got fired during the request
		/// </summary>
		public UrlFilterRule FiredUrlFilterRule { get; private set; }

		/// <summary>
		/// Safebrowsing filter got fired
		/// </summary>
		public SafebrowsingList FiredSafebrowingFilter { get; private set; }

		/// <summary>
		/// Whitelist rule fired, thus stopping all filtering
		/// </summary>
		public UrlFilterRule FiredWhiteListFilterRule { get; private set; }

		/// <summary>
		/// Whitelist rule fired by referer, thus stopping page filtering
		/// </summary>
		public UrlFilterRule FiredRefererWhiteListFilterRule { get; private set; }

		/// <summary>
		/// Content rules got fired during the request
		/// </summary>
		public List<HtmlElementRulePair> FiredContentRules { get; private set; }

		///<summary>
		/// Content filter rule for Javascript got fired during the request
		///</summary>
		public ContentFilterRule FiredJsFilteredByContentRule { get; private set; }
	}
}

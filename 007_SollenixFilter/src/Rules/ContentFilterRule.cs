using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Html;

namespace Sollenix.Filter.Rules
{
	/// <summary>
	/// Class representation of content filter rule
	/// </summary>
	public class ContentFilterRule : FilterRule
	{
		#region Fields

		/// <summary>
		/// Zero or less disables the upper bound in IsFiltered; a rule can lower it with
		/// max-length, but never below zero.
		/// </summary>
		private readonly int m_MaxLength = 8192;

		#endregion

		#region Constants

		private const string ATTRIBUTE_START_MARK = "[";

		private const string ATTRIBUTE_END_MARK = "]";

		private const string QUOTES = "\"";

		private const string TAG_CONTENT_MASK = "tag-content";

		private const string WILDCARD_MASK = "wildcard";

		private const string TAG_CONTENT_MAX_LENGTH = "max-length";

		private const string TAG_CONTENT_MIN_LENGTH = "min-length";

		private const string PARENT_ELEMENTS = "parent-elements";

		private const string PARENT_SEARCH_LEVEL = "parent-search-level";

		private const int DEFAULT_PARENT_SEARCH_LEVEL = 3;

		private const string MASK_CONTENT_RULE = "$$";

		private const string MASK_CONTENT_EXCEPTION_RULE = "$@$";

		private const char RULE_MARKER_FIRST_CHAR = '$';

		#endregion

		#region Static methods

		private static readonly List<string> RULE_MARKERS;

		static ContentFilterRule()
		{
			var rulesMarkers = new List<string>
				{
					MASK_CONTENT_EXCEPTION_RULE,
					MASK_CONTENT_RULE
				};
			// Longest markers are tried first, so "$@$" is found before "$$" would match a shorter
			// prefix of the same text.
			RULE_MARKERS = rulesMarkers.OrderByDescending(marker => marker.Length).ToList();
		}

		public static bool IsContentFilterRule(string ruleText)
		{
			return FindRuleMarker(ruleText, RULE_MARKERS, RULE_MARKER_FIRST_CHAR) != null;
		}

		#endregion

		/// <summary>
		/// Creates new content filter rule via specifying rule text and associated filter id
		/// </summary>
		public ContentFilterRule(string ruleText, int filterId)
			: base(ruleText, filterId)
		{
			this.ParentSearchLevel = DEFAULT_PARENT_SEARCH_LEVEL;

			var ruleMarker = FindRuleMarker(ruleText, RULE_MARKERS, RULE_MARKER_FIRST_CHAR);
			if (ruleMarker == null)
			{
				throw new ArgumentException("RuleText does not contain a HTML filtering rule marker " + ruleText);
			}

			// The first ordinal occurrence of the marker splits the text: everything before it is
			// the domain list, everything after it is the element filter.
			var ruleMarkerIndex = ruleText.IndexOf(ruleMarker, StringComparison.Ordinal);
			if (ruleMarkerIndex < 0)
			{
				throw new ArgumentException("Cannot find a rule mask " + ruleMarker + " in the rule: " + ruleText);
			}

			this.IsWhiteListRule = StringUtils.Equals(ruleMarker, MASK_CONTENT_EXCEPTION_RULE);
			this.ElementsFilter = ruleText.Substring(ruleMarkerIndex + ruleMarker.Length);

			//Find tag attributes
			var startMarkerInd = ruleText.IndexOf(ATTRIBUTE_START_MARK, StringComparison.Ordinal);
			if (startMarkerInd == -1)
			{
				this.TagName = ruleText.Substring(ruleMarkerIndex + ruleMarker.Length);
			}
			else
			{
				// The tag name runs from the end of the marker to the first "[", e.g.
				// "site.com$$div[id=\"x\"]" gives "div". This assumes no "[" appears in the domain
				// part.
				this.TagName = ruleText.Substring(ruleMarkerIndex + ruleMarker.Length, startMarkerInd - ruleMarkerIndex - ruleMarker.Length);
			}

			if (ruleMarkerIndex > 0)
			{
				var domains = ruleText.Substring(0, ruleMarkerIndex);
				LoadDomains(domains); // Domain sensitive rule
			}

			this.AttributesFilter = new Dictionary<string, string>();
			while (startMarkerInd != -1)
			{
				// Each attribute has the form [name="value"]. The name runs from just after "[" up
				// to the first "=".
				var equalsIndex = ruleText.IndexOf("=", startMarkerInd + 1, StringComparison.Ordinal);
				var startQuoteInd = ruleText.IndexOf(QUOTES, equalsIndex + 1, StringComparison.Ordinal);
				// The closing quote is searched from just past the opening quote. Doubled quotes
				// inside the value are skipped as escapes.
				var endQuoteInd = GetQuoteIndex(ruleText, startQuoteInd + 1);

				// If there is no opening quote after "=", parsing stops, and any attributes
				// already read are kept.
				if (startQuoteInd == -1)
					break;
				// If the closing quote is missing, the constructor returns at once, so this
				// attribute and any that follow are dropped.
				if (endQuoteInd == -1)
					return;

				var endMarkerInd = ruleText.IndexOf(ATTRIBUTE_END_MARK, endQuoteInd + 1, StringComparison.Ordinal);

				var attrName = ruleText.Substring(startMarkerInd + 1, equalsIndex - startMarkerInd - 1);
				// Doubled quotes in the value collapse to one, e.g. a""b becomes a"b.
				var attrValue = ruleText.Substring(startQuoteInd + 1, endQuoteInd - startQuoteInd - 1).Replace("\"\"", "\"");

				// Reserved names set the content or parent options. Any other name becomes an
				// attribute the element must contain.
				switch (attrName)
				{
					case TAG_CONTENT_MASK:
						this.TagContentFilter = attrValue;
						break;
					case WILDCARD_MASK:
						this.Wildcard = new Wildcard(attrValue, RegexOptions.IgnoreCase | RegexOptions.Singleline);
						break;
					case TAG_CONTENT_MAX_LENGTH:
						var maxLength = NumberUtils.ToInt(attrValue);
						if (maxLength < 0)
							throw new ArgumentException(string.Format("{0} must be non negative", TAG_CONTENT_MAX_LENGTH));

						this.m_MaxLength = maxLength;
						break;
					case TAG_CONTENT_MIN_LENGTH:
						this.MinLength = NumberUtils.ToInt(attrValue);
						break;
					case PARENT_ELEMENTS:
						// Parent tag names are split on commas as written, with no trimming.
						this.ParentElements = new List<string>(attrValue.Split(','));
						break;
					case PARENT_SEARCH_LEVEL:
						this.ParentSearchLevel = NumberUtils.ToInt(attrValue);
						break;
					default:
						// Dictionary.Add throws if the same attribute name appears twice in one
						// rule.
						this.AttributesFilter.Add(attrName, attrValue);
						break;
				}

				if (endMarkerInd == -1) //If the end marker is not present, then its not an attribute
					break;

				// Then continue and search for other attributes
				startMarkerInd = ruleText.IndexOf(ATTRIBUTE_START_MARK, endMarkerInd + 1, StringComparison.Ordinal);
			}
		}

		#region Properties

		/// <summary>
		/// Where to apply the rule
		/// </summary>
		public string ElementsFilter { set; get; }

		/// <summary>
		/// Name of the HTML tag for content filtration
		/// </summary>
		public string TagName { get; private set; }

		/// <summary>
		/// Attributes for content filtration
		/// </summary>
		public Dictionary<string, string> AttributesFilter { get; private set; }

		/// <summary>
		/// Parent elements
		/// </summary>
		public List<string> ParentElements { get; private set; }

		/// <summary>
		/// Parent search level
		/// </summary>
		private int ParentSearchLevel { get; set; }

		/// <summary>
		/// Minimum content length
		/// </summary>
		private int MinLength { get; set; }

		/// <summary>
		/// Content for filtration
		/// </summary>
		public string TagContentFilter { get; private set; }

		/// <summary>
		/// Wildcard for content filtration
		/// </summary>
		private Wildcard Wildcard { get; set; }

		#endregion 

		/// <summary>
		/// This method gets the quote index.
		/// </summary>
		/// <param name="text">Text to search</param>
		/// <param name="startIndex">Index to start</param>
		/// <returns>Index of the quote mark</returns>
		private static int GetQuoteIndex(string text, int startIndex)
		{
			// Walks quote marks two characters at a time. A quote followed by another quote counts
			// as an escaped pair, and the first quote not followed by one ends the value. A quote
			// at the very end of the text is treated as closing.
			var c = '"';
			var index = startIndex - 2;
			while (c == '"')
			{
				index = text.IndexOf(QUOTES, index + 2, StringComparison.Ordinal);
				if (index == -1)
				{
					return -1;
				}
				c = text.Length == index + 1 ? '0' : text[index + 1];
			}
			return index;
		}

		/// <summary>
		/// Checks if the specified element is filtered with this rule.
		/// </summary>
		/// <param name="element">HTML element</param>
		/// <returns>True if the element needs to be filtered with this rule.</returns>
		public bool IsFiltered(HtmlElement element)
		{
			// Tag names are compared with ordinal, case-sensitive string equality.
			if (element.Name != TagName)
			{
				return false;
			}

			if (AttributesFilter != null && AttributesFilter.Count > 0)
			{
				if (!element.HasAttributes)
				{
					return false; // It's an ordinary element and it does not contain what we filter
				}

				foreach (var attrName in AttributesFilter.Keys)
				{
					var attr = element.GetAttribute(attrName);
					if (attr == null || attr.Value == null) return false;
					var attrText = AttributesFilter[attrName];
					// An empty value only requires the attribute to exist; a non-empty value must
					// occur in it as a substring.
					if (!string.IsNullOrEmpty(attrText))
					{
						if (!attr.Value.Contains(AttributesFilter[attrName])) return false;
					}
				}
			}

			// The length bounds are checked before any content is read, so oversized elements are
			// rejected without a content comparison.
			if (m_MaxLength > 0 && element.ContentLength > m_MaxLength)
			{
				return false;
			}

			if (MinLength > 0 && element.ContentLength < MinLength)
			{
				return false;
			}

			// A rule with neither content nor wildcard conditions matches on tag, attributes and
			// length alone.
			if (string.IsNullOrEmpty(TagContentFilter) && Wildcard == null)
				return true;

			var elementContent = element.Content;
			if (!element.HasContent || elementContent == null)
			{
				return false;
			}

			if (!string.IsNullOrEmpty(TagContentFilter) && !elementContent.Contains(TagContentFilter))
				return false;
			
			if (Wildcard != null && !Wildcard.IsMatchWildcard(elementContent))
				return false;

			return true;
		}

		/// <summary>
		/// Searches the parent element for elements.
		/// </summary>
		/// <param name="element">HTML element for which the parent is searched</param>
		/// <returns>Parent html element or null if no element is found</returns>
		public HtmlElement SearchForParentElement(HtmlElement element)
		{
			if (ParentElements == null || ParentElements.Count == 0)
			{
				return null;
			}
			// The search starts at the parent, so the element itself is never returned. At most
			// ParentSearchLevel ancestors are checked, and a level of zero or less always yields
			// null.
			var currentElement = element.Parent;
			for (var i = 0; i < ParentSearchLevel; i++)
			{
				if (currentElement == null || currentElement.Name == null) return null;
				if (ParentElements.Contains(currentElement.Name))
				{
					return currentElement;
				}
				currentElement = currentElement.Parent;
			}
			return null;
		}
	}
}

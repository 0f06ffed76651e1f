/*
 * Pairs an HTML element, kept as its string form, with the filter rule that matched it, plus the
 * element's URL when the second constructor is used.
 */
using Sollenix.Html;
using Sollenix.Filter.Html;
using Sollenix.Filter.Rules;

namespace Sollenix.Filter
{
	public class HtmlElementRulePair
	{
		private readonly FilterRule m_FilterRule;
		private readonly string m_HtmlElement;

		internal HtmlElementRulePair(HtmlElement htmlElement, FilterRule filterRule)
		{
			// Only the string form is kept, so later changes to the element are not reflected.
			m_HtmlElement = htmlElement.ToString();
			m_FilterRule = filterRule;
		}

		internal HtmlElementRulePair(HtmlElement htmlElement, FilterRule filterRule, string elementUrl)
			: this(htmlElement, filterRule)
		{
			ElementUrl = elementUrl;
		}

		/// <summary>
		/// Url of a collapsed element (null for removed elements)
		/// </summary>
		public string ElementUrl { get; private set; }

		public string HtmlElement
		{
			get { return m_HtmlElement; }
		}

		public FilterRule FilterRule
		{
			get { return m_FilterRule; }
		}
	}
}

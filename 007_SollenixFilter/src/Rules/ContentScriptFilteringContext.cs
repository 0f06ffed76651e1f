using Sollenix.Commons.Utils;

namespace Sollenix.Filter.Rules
{
	/// <summary>
	/// Page context (not unique css elements, scripts and rules), for which applyed css script, extended css script and content script.
	/// (!) if referrer is $elemhide - not unique css selector (It was previously in the content script generation method, depending on the parameters).
	/// (!) if referrer is $jsinject - script in the content script.
	/// </summary>
	public class ContentScriptFilteringContext
	{
		private readonly bool m_IsReferrerRuleJsInject;
		private readonly bool m_IsReferrerRuleElemhide;

		public ContentScriptFilteringContext(bool isReferrerRuleJsInject, bool isReferrerRuleElemhide)
		{
			m_IsReferrerRuleJsInject = isReferrerRuleJsInject;
			m_IsReferrerRuleElemhide = isReferrerRuleElemhide;
		}

		/// <summary>
		/// Return json string from context state.
		/// </summary>
		/// <returns>Json string</returns>
		public override string ToString()
		{
			// Boolean.ToString gives "True" or "False", so it is lowercased to produce valid JSON
			// literals.
			return string.Format("{{\"isReferrerRuleJsInject\":{0},\"isReferrerRuleElemhide\":{1}}}", StringUtils.ToLowerCase(m_IsReferrerRuleJsInject.ToString()), StringUtils.ToLowerCase(m_IsReferrerRuleElemhide.ToString()));
		}
	}
}

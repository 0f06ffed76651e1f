namespace Sollenix.Filter
{
	using System;

	/// <summary>
	/// The bitmask of TransformContentData parameters.
	/// Defines the way how to inject JS and CSS code in the HTML document.
	/// </summary>
	[Flags]
	public enum ContentScriptParameter
	{
		/// <summary>
		///  There is no need to inject anything
		/// </summary>
		None = 0,

		/// <summary>
		/// Injects generic CSS rule.CSS to prevent site breakages and adblock detection. Only when filtering is enabled
		/// </summary>
		InjectGeneric = 1,
		
		/// <summary>
		/// Injects tags from element hiding rules and JS-injected CSS rules
		/// </summary>
		InjectCss = 2,

		/// <summary>
		/// Injects scripts from the rules
		/// </summary>
		InjectJs = 4,

		/// <summary>
		/// Injects stealth mode scrpt
		/// </summary>
		InjectStealth = 8,

		/// <summary>
		/// Ensures that the Referrer header will be added to subsequent requests made from the page.
		/// </summary>
		IsReferrerHidden = 16,

		/// <summary>
		/// Initializes variable AG_REFERRER that is used by extension elemhide.js
		/// </summary>
		ReferrerRuleElemhide = 32,

		/// <summary>
		/// Initializes variable AG_REFERRER that is used by extension element.js
		/// </summary>
		ReferrerRuleJsInject = 64
	}
}

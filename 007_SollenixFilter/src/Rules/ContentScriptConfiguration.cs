using System.Collections.Generic;

namespace Sollenix.Filter.Rules
{
	/// <summary>
	/// Data representation containing the result of a step by step filter, for blocking through content filtering rules.
	/// </summary>
	public class ContentScriptConfiguration
	{
		/// <summary>
		/// Common css.
		/// </summary>
		public IEnumerable<string> CommonCss { set; get; }

		/// <summary>
		/// Part of the content script that working with specific css.
		/// </summary>
		public IEnumerable<string> SpecificCss { set; get; }

		/// <summary>
		/// Extended css rules.
		/// </summary>
		public string ExtendedCss { set; get; }

		/// <summary>
		/// Script, defined in the filtering rules.
		/// </summary>
		public string Script { set; get; }

		/// <summary>
		/// Page filtering context (not unique css elements, scripts and rules), for which applyed css script, extended css script and content script.
		/// </summary>
		public ContentScriptFilteringContext FilteringContext { get; set; }
	}
}

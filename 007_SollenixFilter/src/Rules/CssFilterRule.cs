/*
 * Parses the text of one element-hiding rule. It finds the rule marker, sets the whitelist and
 * style-inject flags from the marker lists that contain it, passes any text before the marker to
 * LoadDomains, and keeps the rest as CssContent. Extended syntax is set either by the marker or by
 * scanning the selector. Rules that are not inject rules are then checked: a uBlock :style(...)
 * selector becomes an inject rule, and the first pseudo-class must be in the supported list. A
 * rule that fails these checks makes the constructor throw ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sollenix.Filter.Rules
{
	/// <summary>
	/// Class representation of css filter rule
	/// </summary>
	public class CssFilterRule : FilterRule
	{
		#region Constants

		private const string MASK_CSS_RULE = "##";

		private const string MASK_CSS_EXCEPTION_RULE = "#@#";

		private const string MASK_CSS_INJECT_RULE = "#$#";
		
		private const string MASK_CSS_INJECT_EXCEPTION_RULE = "#@$#";
		
		private const string MASK_EXTCSS_RULE = "#?#";

		private const string MASK_EXTCSS_EXCEPTION_RULE = "#@?#";
		
		private const string MASK_EXTCSS_INJECT_RULE = "#$?#";
		
		private const string MASK_EXTCSS_INJECT_EXCEPTION_RULE = "#@$?#";

		private const char RULE_MARKER_FIRST_CHAR = '#';

		#endregion

		#region Static fields

		/// <summary>
		/// Extended css pseudo-class names (https://developer.mozilla.org/en-US/docs/Web/CSS/Pseudo-classes)
		/// The names collection is sorted alphabetically for binary search.
		/// </summary>
		private static readonly string[] SUPPORTED_PSEUDO_CLASSES = new[]
		{
			":active",
			":checked",
			":disabled",
			":empty",
			":enabled",
			":first-child",
			":first-of-type",
			":focus",
			":hover",
			":in-range",
			":invalid",
			":lang",
			":last-child",
			":last-of-type",
			":link",
			":not",
			":nth-child",
			":nth-last-child",
			":nth-last-of-type",
			":nth-of-type",
			":only-child",
			":only-of-type",
			":optional",
			":out-of-range",
			":read-only",
			":read-write",
			":required",
			":root",
			":target",
			":valid",
			":visited",
			":contains",
			":-abp-contains",
			":has-text",
			":has",
			":-abp-has",
			":if",
			":if-not",
			":matches-css",
			":matches-css-before",
			":matches-css-after",
			":properties",
			":-abp-properties"
		}.OrderBy(marker => marker).ToArray();

		/// <summary>
		/// Extended css pseudo-class names
		/// </summary>
		private static readonly string[] SUPPORTED_EXTENDED_SYNTAX =
		{
			"[-ext-has=",
			":has(",
			"[-ext-has-text=",
			":has-text(",
			"[-ext-contains=",
			":contains(",
			"[-ext-matches-css=",
			":matches-css(",
			"[-ext-matches-css-before=",
			":matches-css-before(",
			"[-ext-matches-css-after=",
			":matches-css-after(",
			"[-ext-abp-has=",
			":-abp-has(",
			"[-ext-abp-text=",
			":-abp-text(",
			"[-ext-abp-contains=",
			":-abp-contains(",
			"[-ext-if=",
			":if(",
			"[-ext-if-not=",
			":if-not(",
			"[-ext-properties=",
			":properties(",
			"[-ext-abp-properties=",
			":-abp-properties"
		};

		/// <summary>
		/// Each marker set below is used for a membership test once the marker has been found.
		/// </summary>
		private static readonly List<string> WHITELIST_MARKERS;

		private static readonly List<string> EXTCSS_MARKERS;

		private static readonly List<string> INJECT_MARKERS;

		private static readonly List<string> NON_INJECT_MARKERS;

		private static readonly List<string> RULE_MARKERS;

		static CssFilterRule()
		{
			WHITELIST_MARKERS = new List<string>
			{
				MASK_CSS_EXCEPTION_RULE,
				MASK_CSS_INJECT_EXCEPTION_RULE,
				MASK_EXTCSS_EXCEPTION_RULE,
				MASK_EXTCSS_INJECT_EXCEPTION_RULE
			};

			EXTCSS_MARKERS = new List<string>
				{
					MASK_EXTCSS_RULE,
					MASK_EXTCSS_EXCEPTION_RULE,
					MASK_EXTCSS_INJECT_RULE,
					MASK_EXTCSS_INJECT_EXCEPTION_RULE
				};

			var injectMarkers = new List<string>
				{
					MASK_CSS_INJECT_RULE,
					MASK_CSS_INJECT_EXCEPTION_RULE,
					MASK_EXTCSS_INJECT_RULE,
					MASK_EXTCSS_INJECT_EXCEPTION_RULE
				};
			// Longer markers come first, so a search over this list offers "#@$?#" before "#$#".
			INJECT_MARKERS = injectMarkers.OrderByDescending(marker => marker.Length).ToList();

			var nonInjectMarkers = new List<string>
				{
					MASK_CSS_RULE,
					MASK_CSS_EXCEPTION_RULE,
					MASK_EXTCSS_RULE,
					MASK_EXTCSS_EXCEPTION_RULE
				};
			NON_INJECT_MARKERS = nonInjectMarkers.OrderByDescending(marker => marker.Length).ToList();

			var rulesMarkers = new List<string>
			{
				MASK_EXTCSS_INJECT_EXCEPTION_RULE,
				MASK_EXTCSS_INJECT_RULE,
				MASK_CSS_INJECT_EXCEPTION_RULE,
				MASK_CSS_INJECT_RULE,

				MASK_EXTCSS_EXCEPTION_RULE,
				MASK_EXTCSS_RULE,
				MASK_CSS_EXCEPTION_RULE,
				MASK_CSS_RULE,
			};
			// Sorted longest first. OrderByDescending is stable, so markers of equal length keep
			// the order listed above.
			RULE_MARKERS = rulesMarkers.OrderByDescending(marker => marker.Length).ToList();
		}

		/// <summary>
		/// A non-inject marker counts only when the text has no braces. An inject marker counts
		/// even with braces, because inject rules carry a whole style block such as "div { color:
		/// red }".
		/// </summary>
		public static bool IsCssFilterRule(string ruleText)
		{
			// there is no HTML tags in the css filter rule text, so we check for this
			if (FindRuleMarker(ruleText, NON_INJECT_MARKERS, RULE_MARKER_FIRST_CHAR) != null && !ruleText.Contains("{") && !ruleText.Contains("}"))
			{
				return true;
			}

			if (FindRuleMarker(ruleText, INJECT_MARKERS, RULE_MARKER_FIRST_CHAR) != null)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Holds the pseudo-class name parsed from a selector, including its leading ':'.
		/// </summary>
		private class PseudoClass
		{
			public string Name;
		}

		#region Private fields

		/// <summary>
		/// Group 1 lazily takes the selector and group 2 takes everything inside the final
		/// ":style(...)". The pattern is anchored, so the text must end with ')'.
		/// </summary>
		private static readonly Regex UBLOCK_STYLE_REGEX = new Regex(@"^(.*?):style\((.+)\)$", RegexOptions.Compiled);

		#endregion

		#endregion

		/// <summary>
		/// Creates new css filter rule from specified rule text and filter id
		/// </summary>
		/// <param name="ruleText">Rule's text</param>
		/// <param name="filterId">Filter id</param>
		public CssFilterRule(string ruleText, int filterId) : base(ruleText, filterId)
		{
			var ruleMarker = FindRuleMarker(ruleText, RULE_MARKERS, RULE_MARKER_FIRST_CHAR);
			if (ruleMarker == null)
			{
				throw new ArgumentException("RuleText does not contain a CSS rule marker " + ruleText);
			}

			IsWhiteListRule = WHITELIST_MARKERS.Contains(ruleMarker);
			IsStyleInjectRule = INJECT_MARKERS.Contains(ruleMarker);

			// A marker at index 0 means the rule has no domain list. A positive index means the
			// rule is domain sensitive.
			var ruleMarkerIndex = ruleText.IndexOf(ruleMarker, StringComparison.Ordinal);
			if (ruleMarkerIndex > 0)
			{
				var domains = ruleText.Substring(0, ruleMarkerIndex);
				LoadDomains(domains); // Domain sensitive rule
			}

			CssContent = ruleText.Substring(ruleMarkerIndex + ruleMarker.Length);
			// Content that contains any entry of SUPPORTED_EXTENDED_SYNTAX, compared
			// case-insensitively, counts as extended even under a plain "##" marker.
			IsExtendedSyntax = EXTCSS_MARKERS.Contains(ruleMarker) || CheckIfExtendedSyntax(CssContent);
			// Inject rules already hold a full CSS block, so the :style rewrite and the
			// pseudo-class check are skipped.
			if (IsStyleInjectRule)
			{
				return;
			}
			if (CssContent.Contains(":style("))
			{
				// Example: "example.org##div:style(height: 100px;)" gives CssContent
				// "div:style(height: 100px;)", which the replacement below turns into "div {
				// height: 100px; }".
				var uBlockMatch = UBLOCK_STYLE_REGEX.Match(CssContent);
				if (uBlockMatch.Success)
				{
					// Special case: uBlock syntax
					// example.org##div:style(height: 100px; width: 10px;)
					CssContent = UBLOCK_STYLE_REGEX.Replace(CssContent, "$1 { $2 }");
					IsStyleInjectRule = true;
					return;
				}
				
				// Reached when ":style(" appears but the anchored pattern fails, for example when
				// text follows the closing parenthesis.
				throw new ArgumentException("Invalid :style pseudo class syntax: " + CssContent);
			}

			var pseudoClass = ParsePseudoClass(CssContent);
			// Binary search is valid because the array was sorted with the same default string
			// comparer. The whole name must match, so ":hover" passes and ":foo" throws.
			if (pseudoClass != null && Array.BinarySearch(SUPPORTED_PSEUDO_CLASSES, pseudoClass.Name) < 0)
			{
				throw new ArgumentException("Unknown pseudo class: " + CssContent);
			}
		}

		#region Private methods

		/// <summary>
		/// Checks if the rule syntax is extended syntax or not
		/// </summary>
		/// <param name="cssContent">Css context</param>
		/// <returns>True if it's extended syntax css rule</returns>
		private bool CheckIfExtendedSyntax(string cssContent)
		{
			return SUPPORTED_EXTENDED_SYNTAX.Any(syntax => cssContent.IndexOf(syntax, StringComparison.OrdinalIgnoreCase) > -1);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Specifies if this rule is a style inject rule
		/// </summary>
		public bool IsStyleInjectRule { get; private set; }

		/// <summary>
		/// Specifies if css filter rule is an extended syntax rule
		/// </summary>
		public bool IsExtendedSyntax { get; private set; }

		/// <summary>
		/// Css context without domains
		/// </summary>
		public string CssContent { get; private set; }

		#endregion

		#region Parse pseudo class

		private PseudoClass ParsePseudoClass(string selector)
		{
			// Only the first ':' in the selector is examined. Later pseudo-classes are never
			// validated.
			var pseudoIndex = selector.IndexOf(':');
			if (pseudoIndex < 0)
			{
				return null;
			}
			// An escaped colon, as in "a\:b", is part of a name and not a pseudo-class.
			if (pseudoIndex > 0 && selector[pseudoIndex - 1] == '\\')
			{
				return null;
			}

			var attrStart = selector.IndexOf('[');
			// A colon after the first '[' is taken to be inside an attribute selector, so no check
			// is made.
			if (attrStart >= 0 && pseudoIndex > attrStart)
			{
				return null;
			}

			// The name ends at the next combinator, argument, attribute, class, id or colon, or at
			// the end of the string.
			var pseudoEnd = selector.IndexOfAny(new[] { ' ', '\t', '>', '(', '[', '.', '#', ':', '~', '+' },
				pseudoIndex + 1);
			if (pseudoEnd < 0)
			{
				pseudoEnd = selector.Length;
			}
			// Example: "div.ad:first-child > span" has its colon at index 6 and ends at the space,
			// giving ":first-child".
			var pseudoName = selector.Substring(pseudoIndex, pseudoEnd - pseudoIndex);
			// For "a::before" the name ends at the second colon, giving ":" alone, so
			// pseudo-elements are not checked.
			if (pseudoName.Length <= 1)
			{
				// Special case: single ':'
				return null;
			}

			var pseudoClass = new PseudoClass {Name = pseudoName};
			return pseudoClass;
		}

		#endregion
	}
}

/*
 * A filter rule whose text may start with a domain list before the JS mask, loaded as its domains.
 * It may also carry a popupFuncPattern parameter that becomes a JavaScript object literal.
 */
using System;
using Sollenix.Commons.Lang;

namespace Sollenix.Filter
{
	public class JsFilterRule : FilterRule
	{
		public const string POPUP_FUNCTION_PATTERN = "popupFuncPattern=";

		public string PopupFunctionPattern { get; set; }

		public JsFilterRule(string rule) : base(rule)
		{
			var maskIndex = rule.IndexOf(MASK_JS_RULE, StringComparison.Ordinal);
			// An index of 0 means no domain prefix, so only a positive index loads domains.
			if (maskIndex > 0)
			{
				var trimmed = rule.Substring(0, maskIndex);
				LoadDomains(trimmed);
			}

			// Surrounding quotes are trimmed and doubled quotes collapsed, so the value "a""b"
			// becomes a"b.
			PopupFunctionPattern = GetParameterFromRule(rule, POPUP_FUNCTION_PATTERN).Trim('\"').Replace("\"\"", "\"");
		}

		public string JavascriptObject
		{
			get
			{
				if (!string.IsNullOrEmpty(PopupFunctionPattern))
				{
					// For the pattern open this yields {pattern:'open'}.
					return string.Format("{{pattern:'{0}'}}", PopupFunctionPattern);
				}
				return null;
			}
		}

		public bool IsBlockElementRule
		{
			get { return string.IsNullOrEmpty(PopupFunctionPattern); }
		}
	}
}

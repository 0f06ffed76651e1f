/*
 * Builds the script block injected into pages. It starts with the shared JS code from
 * WebResourcesModule, then adds a call to sollenix.init listing the popup patterns of rules that
 * apply to a domain, and optionally the assistant code. The rule list is created on first AddRule,
 * so AddRule and RemoveRule work before any rule exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sollenix.Filter
{
	public class JsFilter
	{
		private readonly WebResourcesModule m_WebResourcesModule;

		public JsFilter(WebResourcesModule webResources)
		{
			m_WebResourcesModule = webResources;
		}

		public JsFilter(List<JsFilterRule> rules)
		{
			Rules = rules;
		}

		public void AddRule(JsFilterRule rule)
		{
			if (Rules == null)
			{
				Rules = new List<JsFilterRule>();
			}
			Rules.Add(rule);
		}

		public void RemoveRule(JsFilterRule rule)
		{
			if (Rules == null)
			{
				return;
			}
			Rules.Remove(rule);
		}

		public void ClearRules()
		{
			Rules.Clear();
		}

		public bool ShowJsHelper { get; set; }

		private List<JsFilterRule> Rules { get; set; }

		private IEnumerable<JsFilterRule> GetRulesByDomain(string domainName)
		{
			var rules = new List<JsFilterRule>();

			if (Rules != null)
			{
				// A null domain selects no rules.
				rules.AddRange(Rules.Where(rule => domainName != null && rule.IsPermitted(domainName)));
			}

			return rules;
		}

		/// <summary>
		/// Joins each applicable rule's JavascriptObject with a comma and a line break. With no
		/// matching rules it returns an empty string, giving an empty popupFunctions array.
		/// </summary>
		private string BuildJsPopupFunctions(string domainName)
		{
			var funcs = new StringBuilder();

			foreach (var rule in GetRulesByDomain(domainName))
			{
				// Cannot block iframe elements with this mechanism, so they are ignored by their popup function name == null
				if (rule.IsBlockElementRule)
				{
					continue;
				}

				if (funcs.Length > 0)
				{
					funcs.AppendLine(",");
				}

				funcs.Append(rule.JavascriptObject);
			}
			return funcs.ToString();
		}

		public string BuildJs(string domainName)
		{
			var res = new StringBuilder();

			res.Append(m_WebResourcesModule.SollenixJsCode);

			res.Append("<script type=\"text/javascript\">\r\n");
			// The doubled braces escape format placeholders; for two rules this gives
			// "sollenix.init({popupFunctions:[{pattern:'a'},\n{pattern:'b'}]})".
			res.AppendFormat("sollenix.init({{popupFunctions:[{0}]}})", BuildJsPopupFunctions(domainName));
			res.Append("\r\n</script>");

			// The assistant code is appended only when ShowJsHelper is set.
			if (ShowJsHelper && m_WebResourcesModule != null)
			{
				res.Append(m_WebResourcesModule.AssistantInjectCode);
			}

			return res.ToString();
		}
	}
}

/*
 * Indexes URL rules by the first eight characters of their shortcut. A URL is matched by sliding
 * an eight-character window over it and collecting the rules under each window, so not every rule
 * is tested. Rules with a shortcut shorter than eight characters are never indexed.
 */
using System.Linq;
using System.Collections.Generic;

namespace Sollenix.Filter
{
	public class ShortcutsLookupTable
	{
		public const int SHORTCUT_LENGTH = 8;

		private readonly Dictionary<string, List<UrlFilterRule>> m_LookupTable = new Dictionary<string, List<UrlFilterRule>>();

		public ShortcutsLookupTable()
		{
		}

		public ShortcutsLookupTable(IEnumerable<UrlFilterRule> rules)
		{
			foreach (var filteringRule in rules)
			{
				AddRule(filteringRule);
			}
		}

		/// <summary>
		/// Adds a new rule to the lookup table
		/// </summary>
		public void AddRule(UrlFilterRule rule)
		{
			// Duplicates are not detected, so a rule added twice is returned twice.
			if (!string.IsNullOrEmpty(rule.Shortcut) && rule.Shortcut.Length >= SHORTCUT_LENGTH)
			{
				string key = rule.Shortcut.Substring(0, SHORTCUT_LENGTH);
				if (!m_LookupTable.ContainsKey(key))
				{
					m_LookupTable[key] = new List<UrlFilterRule>();
				}
				m_LookupTable[key].Add(rule);
			}
		}

		/// <summary>
		/// Removes a rule from the lookup table
		/// </summary>
		public void RemoveRule(UrlFilterRule rule)
		{
			if (!string.IsNullOrEmpty(rule.Shortcut) && rule.Shortcut.Length >= SHORTCUT_LENGTH)
			{
				string key = rule.Shortcut.Substring(0, SHORTCUT_LENGTH);
				if (m_LookupTable.ContainsKey(key))
				{
					// An emptied list stays in the table under its key.
					m_LookupTable[key].Remove(rule);
				}
			}
		}

		/// <summary>
		/// Removes all rules from the lookup table
		/// </summary>
		public void ClearRules()
		{
			m_LookupTable.Clear();
		}

		/// <summary>
		/// Keys compare case-sensitively. A URL of length 10 gives windows at offsets 0, 1 and 2. A
		/// URL shorter than eight gives an empty list, and a rule whose key occurs twice in the URL
		/// appears twice.
		/// </summary>
		public List<UrlFilterRule> LookupRules(string url)
		{
			var rules = new List<UrlFilterRule>();

			for (int i = 0; i <= url.Length - SHORTCUT_LENGTH; ++i)
			{
				var key = url.Substring(i, SHORTCUT_LENGTH);
				List<UrlFilterRule> list;
				if (m_LookupTable.TryGetValue(key, out list))
				{					
					rules.AddRange(list);
				}
			}
			return rules;
		}
	}
}

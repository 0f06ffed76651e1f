using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sollenix.Commons.Utils;

namespace Sollenix.Filter.Rules
{
	/// <summary>
	/// Css rules filter
	/// </summary>
	public class CssFilter
	{
		#region Private fields

		private ICollection<string> m_CommonCss;

		private bool m_IsDirty;

		/// <summary>
		/// The reader lock guards the rule lists. Rebuild also mutates them under read locks, so it
		/// takes m_SyncRoot as well to keep concurrent readers from rebuilding at the same time.
		/// </summary>
		private readonly ReaderWriterLockSlim m_ReaderWriterLock = new ReaderWriterLockSlim();

		private readonly object m_SyncRoot = new object();

		private readonly List<CssFilterRule> m_CommonRules = new List<CssFilterRule>();

		private readonly List<CssFilterRule> m_DomainSensitiveRules = new List<CssFilterRule>();

		private readonly List<CssFilterRule> m_ExtendSyntaxRules = new List<CssFilterRule>();

		private readonly Dictionary<string, List<CssFilterRule>> m_ExceptionRules = new Dictionary<string, List<CssFilterRule>>();

		#endregion

		#region Constructors

		public CssFilter()
		{

		}

		public CssFilter(IEnumerable<CssFilterRule> rules)
		{
			foreach (var rule in rules)
			{
				AddRule(rule);
			}
		}

		#endregion
		
		/// <summary>
		/// Returns common css collection
		/// </summary>
		/// <returns>Common css collection</returns>
		public IEnumerable<string> GetCommonCss()
		{
			// This call rebuilds m_CommonCss if it is dirty
			Rebuild();

			// This reads without the reader lock, so a concurrent AddRule can mark the sheet dirty
			// again after it has been rebuilt.
			return m_CommonCss;
		}

		#region Rules management
		
		/// <summary>
		/// Adds specified rule to the css filter
		/// </summary>
		/// <param name="rule">New rule</param>
		public void AddRule(CssFilterRule rule)
		{
			if (rule == null)
			{
				throw new ArgumentNullException("rule");
			}

			m_ReaderWriterLock.EnterWriteLock();
			try
			{
				// Exception rules are keyed by their exact CSS content and never go into the other
				// lists. Rules are put into exactly one list, in this priority order.
				if (rule.IsWhiteListRule)
				{
					// Add to exceptions collection
					CollectionUtils.AddItemToDictionaryList(m_ExceptionRules, rule.CssContent, rule);
				}
				else if (rule.IsExtendedSyntax)
				{
					m_ExtendSyntaxRules.Add(rule);
				}
				else if (rule.IsDomainSensitive)
				{
					m_DomainSensitiveRules.Add(rule);
				}
				else
				{
					m_CommonRules.Add(rule);
				}
				m_IsDirty = true;
			}
			finally
			{
				m_ReaderWriterLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Removes the rule from the css filter
		/// </summary>
		/// <param name="rule">Rule to remove</param>
		public void RemoveRule(CssFilterRule rule)
		{
			if (rule == null)
			{
				throw new ArgumentNullException("rule");
			}

			m_ReaderWriterLock.EnterWriteLock();
			try
			{
				CollectionUtils.RemoveValueFromDictionaryList(m_ExceptionRules, rule.CssContent, rule);

				m_DomainSensitiveRules.Remove(rule);
				m_CommonRules.Remove(rule);
				m_ExtendSyntaxRules.Remove(rule);

				// Removing an exception rule restores the domains it had restricted on matching
				// rules. Those rules may then become common again.
				RollbackExceptionRule(rule);

				m_IsDirty = true;
			}
			finally
			{
				m_ReaderWriterLock.ExitWriteLock();
			}
		}
		
		#endregion

		#region Style sheet building

		/// <summary>
		/// Builds style sheet to inject on page
		/// </summary>
		/// <param name="injectGenericCss">Specifies if we need to inject common css</param>
		/// <param name="domain">Domain name, saved in the document url</param>
		/// <param name="limit">Max number of rules per style sheet (negative means no limit)</param>
		/// <returns>Range of common and domain sensitive css selectors</returns>
		public ICollection<string> BuildStyleSheet(bool injectGenericCss, string domain = null, int limit = -1)
		{
			m_ReaderWriterLock.EnterReadLock();
			try
			{
				Rebuild();
				
				if (domain == null)
				{
					return BuildStyleSheet(m_CommonRules, limit);
				}

				// Also add domain specific rules
				var domainRules = GetDomainSensitiveRules(domain, injectGenericCss);
				// With a domain, only the domain-sensitive rules are returned here. Common CSS is
				// obtained separately through GetCommonCss.
				return BuildStyleSheet(domainRules, limit);
			}
			finally
			{
				m_ReaderWriterLock.ExitReadLock();
			}
		}

		/// <summary>
		/// Builds css for extended syntax selectors.
		/// </summary>
		/// <param name="domainName">Document domain name</param>
		/// <param name="injectGeneric">Specifies if we need to inject common css</param>
		/// <returns>Extended css for the specified domain name</returns>
		public string BuildCssExtendedSyntax(string domainName, bool injectGeneric)
		{
			m_ReaderWriterLock.EnterReadLock();
			try
			{
				if (m_ExtendSyntaxRules.Count == 0)
				{
					return string.Empty;
				}

				Rebuild();

				var extendedSyntaxRules = m_ExtendSyntaxRules.Where(x => x.IsPermittedDomain(domainName) && (injectGeneric || !x.IsGeneric)).ToList();
				// One selector per line, so each extended selector gets its own hiding block. That
				// way one unsupported selector cannot invalidate the others.
				var maximumSelectorsPerLine = 1;
				var styleSheetBuilder = new CssStyleSheetBuilder(maximumSelectorsPerLine);
				foreach (var rule in extendedSyntaxRules)
				{
					styleSheetBuilder.Append(rule);
				}
				return styleSheetBuilder.ToString();
			}
			finally
			{
				m_ReaderWriterLock.ExitReadLock();
			}
		}
		
		#endregion

		#region Inline methods

		/// <summary>
		/// Apply exception rules.
		/// </summary>
		private void ApplyExceptionRules()
		{
			foreach (var rule in m_DomainSensitiveRules)
			{
				ApplyExceptionRules(rule);
			}

			foreach (var rule in m_ExtendSyntaxRules)
			{
				ApplyExceptionRules(rule);
			}

			// Restricting domains can make a common rule domain-sensitive. Such rules are moved to
			// the domain-sensitive list and removed from the common list in a single pass.
			m_CommonRules.RemoveAll(rule =>
				{
					ApplyExceptionRules(rule);
					if (rule.IsDomainSensitive)
					{
						m_DomainSensitiveRules.Add(rule);
						return true;
					}
					return false;
				});
		}

		/// <summary>
		/// Apply specified exception rule
		/// </summary>
		/// <param name="cssFilterRule">Css filter rule</param>
		private void ApplyExceptionRules(CssFilterRule cssFilterRule)
		{
			List<CssFilterRule> exceptionRules;
			var content = cssFilterRule.CssContent;
			if (!m_ExceptionRules.TryGetValue(content, out exceptionRules))
			{
				return;
			}
			
			foreach (var exceptionRule in exceptionRules)
			{
				// The exception rule's permitted domains become restricted domains of every rule
				// with the same CSS content.
				cssFilterRule.AddRestrictedDomains(exceptionRule.PermittedDomains);
			}
		}

		/// <summary>
		/// Rollbacks exception rule
		/// </summary>
		/// <param name="exceptionRule">Exception rule to rollback</param>
		private void RollbackExceptionRule(CssFilterRule exceptionRule)
		{
			if (!exceptionRule.IsWhiteListRule)
			{
				return;
			}

			// Exception rules are not moved to the second-tier selectors
			// collection, so we need to recheck it in both domain-sensitive
			// and common rules collection.
			var rollback = new List<CssFilterRule>();
			foreach (var rule in m_DomainSensitiveRules)
			{
				RollbackExceptionRule(rule, exceptionRule);
				if (!rule.IsDomainSensitive)
				{
					rollback.Add(rule);
				}
			}
			foreach (var rule in m_ExtendSyntaxRules)
			{
				RollbackExceptionRule(rule, exceptionRule);
			}

			// Move rules to common rules collection
			m_CommonRules.AddRange(rollback);

			// Remove rules from domain sensitive rules collection
			foreach (var rule in rollback)
			{
				m_DomainSensitiveRules.Remove(rule);
			}
		}

		/// <summary>
		/// Rollbacks specified filter rule
		/// </summary>
		/// <param name="cssRule">Css filter rule to rollback</param>
		/// <param name="exceptionRule">Rule performing exception</param>
		private void RollbackExceptionRule(CssFilterRule cssRule, CssFilterRule exceptionRule)
		{
			if (cssRule.CssContent != exceptionRule.CssContent)
			{
				return;
			}
			cssRule.RemoveRestrictedDomains(exceptionRule.PermittedDomains);
		}

		/// <summary>
		/// Builds style sheet by rules 
		/// </summary>
		/// <param name="rules">Css filter rules</param>
		/// <param name="limit">Max number of rules per style sheet (negative means no limit)</param>
		/// <returns>Collection of stylesheet text strings</returns>
		private static ICollection<string> BuildStyleSheet(ICollection<CssFilterRule> rules, int limit = -1)
		{
			var cssRanges = new List<string>();
			// A limit of zero yields no sheets. A negative limit puts all rules into one sheet.
			if (limit == 0 || rules == null)
				return cssRanges;

			int offset = 0;
			// With a negative limit the offset goes below zero after the first pass, which ends
			// the loop after one sheet. For example, 600 rules with a limit of 250 give sheets of
			// 250, 250 and 100.
			while (offset < rules.Count && offset >= 0)
			{
				var styleSheetBuilder = new CssStyleSheetBuilder();
				var collection = limit < 0 ? rules : GetCssFilterRulesRange(rules, offset, limit);
				foreach (var rule in collection)
				{
					styleSheetBuilder.Append(rule);
				}
				offset = offset + limit;
				cssRanges.Add(styleSheetBuilder.ToString());
			}

			return cssRanges;
		}

		/// <summary>
		/// Rebuilds the filter indexes and content.
		/// This method is thread-safe.
		/// </summary>
		private void Rebuild()
		{
			if (!m_IsDirty)
			{
				return;
			}

			lock (m_SyncRoot)
			{
				// Checked again inside the lock so that only one of several racing threads
				// performs the rebuild.
				if (!m_IsDirty)
				{
					return;
				}

				// Apply exception rules
				ApplyExceptionRules();

				// Build common css
				m_CommonCss = BuildStyleSheet(m_CommonRules);
				m_IsDirty = false;
			}
		}

		private static IEnumerable<CssFilterRule> GetCssFilterRulesRange(ICollection<CssFilterRule> collection, int offset, int limit)
		{
			// When the collection fits within the limit, it is returned whole. This only happens
			// on the first pass, because offset plus limit then passes Count.
			if (collection.Count > limit)
			{
				// Cut a piece of the collection
				return collection.Skip(offset).Take(limit);
			}
			return collection;
		}

		/// <summary>
		/// Gets domain sensitive rules for the specified domain name
		/// </summary>
		/// <param name="domainName">Domain name</param>
		/// <param name="injectGenericCss">Specifies if we need to inject common css</param>
		/// <returns>Collection of filter rules</returns>
		protected List<CssFilterRule> GetDomainSensitiveRules(string domainName, bool injectGenericCss)
		{
			var allDomainRules = new List<CssFilterRule>();
			if (string.IsNullOrEmpty(domainName))
			{
				// Domain name isn't specified
				return allDomainRules;
			}

			// Add all domain sensitive rules
			if (m_DomainSensitiveRules != null)
			{
				allDomainRules.AddRange(m_DomainSensitiveRules.Where(
					rule => rule.IsPermittedDomain(domainName) && (injectGenericCss || !rule.IsGeneric)));
			}
			return allDomainRules;
		}

		#endregion
	}
}

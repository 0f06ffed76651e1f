/*
 * Finds the first content rule that applies to an HTML element or an inline script on a given
 * domain. Rules are indexed by tag name in a dictionary of lists. Each list keeps the order in
 * which rules were added, so when several rules match, the one added earliest wins. Add, remove
 * and lookup all share this one table, and none of them take a lock.
 */
using Sollenix.Html;
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Filter
{
    /// <summary>
    /// Фильтрация контента 
    /// </summary>
    public class ContentFilter
    {
        /// <summary>
        /// Keys are tag names as the rules wrote them. Dictionary lookup is case-sensitive, so a
        /// rule for "DIV" never matches an element named "div".
        /// </summary>
        private readonly Dictionary<string, List<ContentFilterRule>> m_LookupTable = new Dictionary<string, List<ContentFilterRule>>();

        /// <summary>
        /// Конструктор
        /// </summary>
        public ContentFilter()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ContentFilter(IEnumerable<ContentFilterRule> rules)
        {
            foreach (var rule in rules)
            {
                AddRule(rule);
            }
        }

        /// <summary>
        /// Добавление правила в список
        /// </summary>
        public void AddRule(ContentFilterRule rule)
        {
            // A rule with a null or empty TagName is dropped without notice, so no lookup can ever
            // return it.
            if (!string.IsNullOrEmpty(rule.TagName))
            {
                if (!m_LookupTable.ContainsKey(rule.TagName))
                {
                    m_LookupTable[rule.TagName] = new List<ContentFilterRule>();
                }

                m_LookupTable[rule.TagName].Add(rule);
            }
        }

        /// <summary>
        /// Удаление правила
        /// </summary>
        public void RemoveRule(ContentFilterRule rule)
        {
            if (!string.IsNullOrEmpty(rule.TagName))
            {
                if (m_LookupTable.ContainsKey(rule.TagName))
                {
                    // List.Remove uses FilterRule.Equals, which compares rule text, so any
                    // instance with the same text removes the first stored copy. An emptied list
                    // stays in the table, and lookups on it simply return null.
                    m_LookupTable[rule.TagName].Remove(rule);
                }
            }
        }

        /// <summary>
        /// Полная очистка правил
        /// </summary>
        public void ClearRules()
        {
            m_LookupTable.Clear();
        }

        /// <summary>
        /// Фильтруется ли элемент
        /// </summary>
        /// <param name="element">HTML элемент</param>
        /// <param name="domainName">Доменное имя</param>
        /// <returns>Правило фильтрации, если таковой найдено</returns>
        public ContentFilterRule IsFiltered(HtmlElement element, string domainName)
        {
            // An element with no name, or with a tag that has no rules, returns null without
            // checking any rule.
            if (element.Name == null || !m_LookupTable.ContainsKey(element.Name))
            {
                return null;
            }
            // For each rule the domain check runs before the element check. The result is the
            // first rule in insertion order that passes both checks.
            return m_LookupTable[element.Name].FirstOrDefault(rule => rule.IsPermitted(domainName) && rule.IsFiltered(element));
        }

        /// <summary>
        /// Фильтруется ли заданный скрипт
        /// </summary>
        /// <param name="scriptContent">Текст скрипта</param>
        /// <param name="domainName">Имя домена</param>
        /// <returns>Фильтрующее правило</returns>
        public ContentFilterRule IsFilteredScript(string scriptContent, string domainName)
        {
            // Only rules stored under the literal key "script" are considered. An empty script
            // body never matches.
            if (string.IsNullOrEmpty(scriptContent) || !m_LookupTable.ContainsKey("script"))
            {
                return null;
            }

            // A rule is used only if it has a non-empty tag-content value and loaded-script is
            // set. A length bound of zero or less is ignored. For example, with max-length 100 and
            // min-length 10, a 50-character script matches if it contains the rule's tag-content
            // text. This path never calls IsPermitted, so domainName has no effect here.
            return m_LookupTable["script"]
                .Where(rule => !string.IsNullOrEmpty(rule.TagContentFilter) && rule.IsLoadedScript)
                .Where(rule => rule.MaxLength <= 0 || rule.MaxLength >= scriptContent.Length)
                .Where(rule => rule.MinLength <= 0 || rule.MinLength <= scriptContent.Length)
                .FirstOrDefault(rule => scriptContent.Contains(rule.TagContentFilter));
        }
    }
}

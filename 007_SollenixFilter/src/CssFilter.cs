/*
 * Turns "##" rules into CSS that hides the matching selectors, and inserts that CSS into an HTML
 * page. Rules are split into common rules and domain-sensitive rules. CSS for common rules is
 * built once and cached in m_CommonCss, and every change to the common list clears that cache. CSS
 * for domain-sensitive rules is rebuilt on every call, using only rules whose IsPermitted accepts
 * the domain. InjectCss calls BuildCss(domainName), which joins both parts. No member takes a
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sollenix.Filter
{
    /// <summary>
    /// Фильтр CSS
    /// </summary>
    public class CssFilter
    {
        /// <summary>
        /// Once this many selectors have been counted, the current style element is closed and a
        /// new one is started.
        /// </summary>
        private const int CSS_SELECTORS_PER_BLOCK = 2047;
        /// <summary>
        /// Selectors are grouped into comma-separated lines of this many, and each full line gets
        /// the hiding declaration.
        /// </summary>
        private const int CSS_SELECTORS_PER_LINE = 20;

        private const string STYLE_START = "\r\n<style type=\"text/css\">\r\n";
        private const string STYLE_END = "</style>\r\n";
        private const string CSS_STYLE = "{ display: none!important; }";

        /// <summary>
        /// Конструктор
        /// </summary>
        public CssFilter()
        {
            CommonRules = new List<CssFilterRule>();
            DomainSensitiveRules = new List<CssFilterRule>();
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public CssFilter(IEnumerable<CssFilterRule> rules) : this()
        {
            foreach (var rule in rules)
            {
                // IsDomainSensitive is true only when the rule's domain prefix yielded at least
                // one permitted or restricted domain.
                if (rule.IsDomainSensitive)
                {
                    DomainSensitiveRules.Add(rule);
                }
                else
                {
                    CommonRules.Add(rule);
                }
            }
        }

        private List<CssFilterRule> CommonRules { get; set; }
        private List<CssFilterRule> DomainSensitiveRules { get; set; }

        /// <summary>
        /// Добавление фильтрующего правила в список правил
        /// </summary>
        public void AddRule(CssFilterRule rule)
        {
            // Domain-sensitive rules are never cached, so adding one does not invalidate the
            // common CSS.
            if (rule.IsDomainSensitive)
            {
                DomainSensitiveRules.Add(rule);
            }
            else
            {
                CommonRules.Add(rule);
                m_CommonCss = null;
            }
        }

        /// <summary>
        /// Удаление фильтрующего правила из списка правил
        /// </summary>
        public void RemoveRule(CssFilterRule rule)
        {
            if (rule.IsDomainSensitive)
            {
                DomainSensitiveRules.Remove(rule);
            }
            else
            {
                CommonRules.Remove(rule);
                m_CommonCss = null;
            }
        }

        /// <summary>
        /// Полная очистка правил фильтрации
        /// </summary>
        public void ClearRules()
        {
            CommonRules.Clear();
            DomainSensitiveRules.Clear();
            m_CommonCss = null;
        }

        private string m_CommonCss;
        /// <summary>
        /// CSS, который применяется для правил для всех доменных имен.
        /// </summary>
        protected string CommonCss
        {
            get
            {
                // A null value means the cache is stale. An empty result is still cached, because
                // only null triggers a rebuild.
                return m_CommonCss ?? (m_CommonCss = BuildCss(CommonRules));
            }
        }

        /// <summary>
        /// Создание CSS из списка CSS фильтров
        /// </summary>
        /// <param name="rules">Список фильтров, по которым билдится CSS</param>
        /// <returns>CSS текст</returns>
        private static string BuildCss(IEnumerable<CssFilterRule> rules)
        {
            // Example: 45 rules produce one style element with lines of 20, 20 and 5 selectors.
            // When a style element closes at 2047 selectors, the unfinished line of 7 has not been
            // written yet. It carries over and becomes the first line of the next style element.
            int selectorIndex = 0;
            int packIndex = 0;
            StringBuilder resultCss = new StringBuilder();
            StringBuilder tmp = new StringBuilder(STYLE_START);
            StringBuilder currentSelector = new StringBuilder();

            foreach (var rule in rules)
            {
                //Add separator
                if (currentSelector.Length > 0)
                {
                    currentSelector.Append(", ");
                }

                //Add selector
                currentSelector.Append(rule.CssSelector);

                selectorIndex++;
                packIndex++;

                if (selectorIndex == CSS_SELECTORS_PER_LINE)
                {
                    currentSelector.AppendFormat(" {0}", CSS_STYLE);
                    selectorIndex = 0;
                    tmp.AppendLine(currentSelector.ToString());
                    currentSelector = new StringBuilder();
                }

                if (packIndex == CSS_SELECTORS_PER_BLOCK)
                {
                    tmp.Append(STYLE_END);
                    resultCss.Append(tmp);
                    tmp = new StringBuilder(STYLE_START);
                    packIndex = 0;
                }
            }

            // Writes any partial final line together with its hiding declaration.
            if (currentSelector.Length > 0)
            {
                currentSelector.AppendFormat(" {0}", CSS_STYLE);
                tmp.AppendLine(currentSelector.ToString());
            }

            // With no selectors, the result is an empty string rather than an empty style element.
            if (tmp.Length > STYLE_START.Length)
            {
                tmp.Append(STYLE_END);
                resultCss.Append(tmp);
            }

            return resultCss.ToString();
        }

        /// <summary>
        /// Создание CSS для конкретного домена
        /// </summary>
        /// <param name="domainName">Доменное имя, для которого генерируется CSS</param>
        /// <returns>CSS тект</returns>
        public string BuildCss(string domainName)
        {
            // Common CSS comes first, followed by the domain-specific CSS, which is rebuilt on
            // every call.
            var domainSensitive = BuildCss(GetDomainSensitiveRules(domainName));

            var fullCss = CommonCss + domainSensitive;

            return fullCss;
        }

        protected List<CssFilterRule> GetDomainSensitiveRules(string domainName)
        {
            var result = new List<CssFilterRule>();
            if (DomainSensitiveRules != null)
            {
                // A null domain selects no domain-sensitive rules. IsPermitted also rejects an
                // empty domain.
                result.AddRange(DomainSensitiveRules.Where(rule => domainName != null && rule.IsPermitted(domainName)));
            }

            return result;
        }

        /// <summary>
        /// Вставка css в указанный текст
        /// </summary>
        /// <returns>CSS тект</returns>
        /// <param name="content">Текст, в который выполняется инжекция</param>
        /// <param name="domainName">Доменное имя, для которого генерируется CSS</param>
        public string InjectCss(string content, string domainName)
        {
            string cssText = this.BuildCss(domainName);

            // The CSS goes before the first "</head", found case-insensitively. If there is none,
            // it goes right after "</title>", counted as exactly 8 characters. If neither tag is
            // present, the page is returned unchanged.
            int headCloseTagStart = content.IndexOf("</head", System.StringComparison.InvariantCultureIgnoreCase);

            if (headCloseTagStart == -1)
            {
                headCloseTagStart = content.IndexOf("</title", System.StringComparison.InvariantCultureIgnoreCase);
                if (headCloseTagStart == -1)
                {
                    return content;
                }
                headCloseTagStart += "</title>".Length;
            }

            // The inserted CSS is surrounded by CRLF line breaks on both sides.
            string result = string.Format("{0}\r\n{1}\r\n{2}", content.Substring(0, headCloseTagStart), cssText,
                                        content.Substring(headCloseTagStart));
            return result;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;

namespace Sollenix.Filter
{
    /// <summary>
    /// Правило фильтрации
    /// </summary>
    public abstract class FilterRule
    {
        /// <summary>
        /// Начало строки параметра
        /// </summary>
        public const string PARAMETER_START = "[";
        /// <summary>
        /// Конец строки параметра
        /// </summary>
        public const string PARAMETER_END = "]";
        /// <summary>
        /// Маска правил, обрабатываемых в обратную сторону - от урла запроса страницы
        /// Обозначляют список разрешеных адресов, для которых запрещена филтрация контента, исключения
        /// </summary>
        public const string MASK_WHITE_LIST = "@@";
        /// <summary>
        /// Маска правил фильтрации контента
        /// </summary>
        public const string MASK_CONTENT_RULE = "$$";
        /// <summary>
        /// Маска CSS по умолчанию
        /// </summary>
        public const string MASK_CSS_RULE = "##";
        /// <summary>
        /// Маска правил фильтрации .js инжекций
        /// </summary>
        public const string MASK_JS_RULE = "%%";
        /// <summary>
        /// Маска правил показа и скрытия баннеров
        /// </summary>
        public const string MASK_BANNER_RULE = "++";
        /// <summary>
        /// Маска правил подмены заголовков http запросов
        /// </summary>
        public const string MASK_CONFIGURATION_RULE = "~~";
        /// <summary>
        /// Комментарий
        /// </summary>
        public const string COMMENT = "!";
        /// <summary>
        /// Равно
        /// </summary>
        public const string EQUAL = "=";
        /// <summary>
        /// Разделитель доменных имен
        /// </summary>
        public const char COMA_DELIMITER = ',';
        /// <summary>
        /// Разделитель доменных имен
        /// </summary>
        public const char LINE_DELIMITER = '|';
        /// <summary>
        /// Обозначение запрета ограничения доменных имен
        /// </summary>
        public const string NOT_MARK = "~";

        private readonly string m_RuleText;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="ruleText">Текст фильтрующего правила</param>
        protected FilterRule(string ruleText)
        {
            // Every rule keeps non-empty text, which Equals and GetHashCode rely on.
            if (string.IsNullOrEmpty(ruleText))
            {
                throw new ArgumentException("ruleText");
            }
            m_RuleText = ruleText;
        }

        /// <summary>
        /// Текст правила
        /// </summary>
        public string RuleText
        {
            get { return m_RuleText; }
        }

        /// <summary>
        /// Разрешенные доменные имена, для которые может применится данное правило
        /// </summary>
        public List<string> PermittedDomains { get; private set; }

        /// <summary>
        /// Запрещенные доменные имена, для которые данное правило не может примениться
        /// </summary>
        public List<string> RestrictedDomains { get; private set; }

        /// <summary>
        /// Ограничено ли правило для определенных доменных имен
        /// </summary>
        public bool IsDomainSensitive { get; private set; }

        /// <summary>
        /// Парсинг списка доменных имен
        /// </summary>
        /// <param name="domains"></param>
        protected void LoadDomains(string domains)
        {
            // With no domain list both lists stay null and IsDomainSensitive stays false, so the
            // rule applies to every non-empty domain.
            if (string.IsNullOrEmpty(domains))
            {
                return;
            }

            PermittedDomains = new List<string>();
            RestrictedDomains = new List<string>();
            // Domains may be separated by either ',' or '|'; a leading '~' marks an excluded
            // domain, e.g. "a.com,~b.a.com".
            var tokens = domains.Split(COMA_DELIMITER, LINE_DELIMITER);

            try
            {
                foreach (var domain in tokens)
                {
                    if (domain.StartsWith(NOT_MARK))
                    {
                        var restrictedDomain = domain.Substring(NOT_MARK.Length).Trim();
                        var punyCode = UrlUtils.ToPunycode(restrictedDomain);
                        // Names that convert to an empty string are dropped rather than stored.
                        if (punyCode != string.Empty)
                        {
                            RestrictedDomains.Add(punyCode);
                        }
                    }
                    else
                    {
                        var permittedDomain = domain.Trim();
                        var punyCode = UrlUtils.ToPunycode(permittedDomain);
                        if (punyCode != string.Empty)
                        {
                            PermittedDomains.Add(punyCode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Commons.Lang.Logger.Error(string.Format("Error while load domains:{0}", StringUtils.FormatException(ex)));
            }

            // Runs even after a conversion error, so domains added before the error still count.
            IsDomainSensitive = PermittedDomains.Count > 0 || RestrictedDomains.Count > 0;
        }

        /// <summary>
        /// Может ли применятся данное правило для текущего домена
        /// </summary>
        /// <param name="domainName">Текущий домен</param>
        public virtual bool IsPermitted(string domainName)
        {
            if (string.IsNullOrEmpty(domainName))
            {
                return false;
            }

            // Exclusions are checked first, so an excluded domain is rejected even when it is also
            // permitted. Matching is by suffix: "ads.a.com" ends with "a.com".
            if (RestrictedDomains != null
                && RestrictedDomains.Count > 0
                && RestrictedDomains.Any(domainName.EndsWith))
            {
                return false;
            }

            if (PermittedDomains != null
                && PermittedDomains.Count > 0
                && !PermittedDomains.Any(domainName.EndsWith))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Конструктор правила
        /// </summary>
        /// <param name="ruleText">Текст фильтрующего правила</param>
        public static FilterRule CreateRule(string ruleText)
        {
            if (string.IsNullOrEmpty(ruleText) || ruleText.Trim().StartsWith(COMMENT))
            {
                return null;
            }

            try
            {
                //Whitelist правило - самый приоритетный вид правил. 
                if (ruleText.StartsWith(MASK_WHITE_LIST))
                {
                    return new UrlFilterRule(ruleText);
                }

                //html фильтр
                if (ruleText.Contains(MASK_CONTENT_RULE))
                {
                    return new ContentFilterRule(ruleText);
                }

                //css filter
                if (ruleText.Contains(MASK_CSS_RULE))
                {
                    return new CssFilterRule(ruleText);
                }

                //js filter
                if (ruleText.Contains(MASK_JS_RULE))
                {
                    return new JsFilterRule(ruleText);
                }

                return new UrlFilterRule(ruleText);
            }
            catch (Exception ex)
            {
                // Malformed lines are logged and yield null, like comment lines, so callers must
                // skip nulls.
                Commons.Lang.Logger.Warn("Error creating filter rule {0}: {1}", ruleText, ex);
            }

            return null;
        }

        /// <summary>
        /// Получение параметра из текста правила если таковой присутствует
        /// </summary>
        /// <param name="rule">Правило</param>
        /// <param name="param">Параметр</param>
        /// <returns>Текст, находящийся в параметре</returns>
        public string GetParameterFromRule(string rule, string param)
        {
            if (string.IsNullOrEmpty(rule))
            {
                return null;
            }

            int containsStart = rule.IndexOf(param, StringComparison.Ordinal);
            if (containsStart == -1)
            {
                return null;
            }

            // Expects a "]" after the parameter; if none follows, containsEnd is -1 and Substring
            // throws.
            int containsEnd = rule.IndexOf(PARAMETER_END, containsStart, StringComparison.Ordinal);
            var requestUri = rule.Substring(containsStart + param.Length, containsEnd - containsStart - param.Length);

            return requestUri.Trim(' ');
        }

        public override string ToString()
        {
            return RuleText;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is FilterRule))
            {
                return false;
            }

            return Equals((FilterRule)obj);
        }

        public bool Equals(FilterRule other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Rules are equal when their text is equal, whatever their subclass.
            return Equals(other.m_RuleText, m_RuleText);
        }

        public override int GetHashCode()
        {
            return m_RuleText == null ? 0 : m_RuleText.GetHashCode();
        }
    }
}

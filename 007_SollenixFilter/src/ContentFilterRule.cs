/*
 * Parses one rule of the form domains$$tag[name="value"][...] and tests HTML elements against it.
 * The constructor splits off the optional domain list, which FilterRule.LoadDomains handles, and
 * reads the tag name. It then walks each bracketed attribute. Reserved names set the length
 * bounds, content text, wildcard, loaded-script flag and parent search options, and any other name
 * becomes an attribute condition. IsFiltered applies all of these conditions in turn to one
 * element. SearchForParentElement looks up the ancestor chain for an enclosing element named in
 * parent-elements.
 */
using Sollenix.Commons.Lang;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Sollenix.Filter
{
    /// <summary>
    /// Правило фильтрации контента
    /// </summary>
    public class ContentFilterRule : FilterRule
    {
        /// <summary>
        /// Отметка начала атрибута фильтра
        /// </summary>
        public const string ATTRIBUTE_START_MARK = "[";
        /// <summary>
        /// Отметка конца атрибута фильтра
        /// </summary>
        public const string ATTRIBUTE_END_MARK = "]";
        /// <summary>
        /// Кавычки - используются для выделения фильтрующих значений
        /// </summary>
        public const string QUOTES = "\"";
        /// <summary>
        /// Маска фильтрации по содержимому тега
        /// </summary>
        public const string TAG_CONTENT_MASK = "tag-content";
        /// <summary>
        /// Маска фильтрации по wildcard выражениям
        /// </summary>
        public const string WILDCARD_MASK = "wildcard";
        /// <summary>
        /// Максимальная длина контента для тега
        /// </summary>
        public const string TAG_CONTENT_MAX_LENGTH = "max-length";
        /// <summary>
        /// Минимальная длина контента для тега
        /// </summary>
        public const string TAG_CONTENT_MIN_LENGTH = "min-length";
        /// <summary>
        /// Фильтр скриптов по источнику загрузки
        /// </summary>
        public const string LOADED_SCRIPT = "loaded-script";
        /// <summary>
        /// Родительские элементы
        /// </summary>
        public const string PARENT_ELEMENTS = "parent-elements";
        /// <summary>
        /// Глубина поиска родительский элемента
        /// </summary>
        public const string PARENT_SEARCH_LEVEL = "parent-search-level";
        /// <summary>
        /// Глубина поиска родительского элемента по умолчанию.
        /// </summary>
        public const int DEFAULT_PARENT_SEARCH_LEVEL = 3;

        /// <summary>
        /// Конструктор фильтра html контента
        /// </summary>
        /// <param name="rule">Правило фильтрации</param>
        public ContentFilterRule(string rule)
            : base(rule)
        {
            // Set before parsing so the value stays 3 unless a parent-search-level attribute
            // overrides it.
            ParentSearchLevel = DEFAULT_PARENT_SEARCH_LEVEL;

            // The text is expected to contain "$$", since FilterRule.CreateRule only builds this
            // type in that case. The first "[" anywhere in the text marks the start of the
            // attribute section.
            int maskStart = rule.IndexOf(MASK_CONTENT_RULE, StringComparison.Ordinal);
            int attributeStart = rule.IndexOf(ATTRIBUTE_START_MARK, StringComparison.Ordinal);

            if (attributeStart == -1)
            {
                TagName = rule.Substring(maskStart + MASK_CONTENT_RULE.Length);
            }
            else
            {
                // Example: for example.com$$div[class="ad"], maskStart is 11 and attributeStart is
                // 16, so TagName is Substring(13, 16-11-2 = 3), which gives "div".
                TagName = rule.Substring(maskStart + MASK_CONTENT_RULE.Length, attributeStart - maskStart - MASK_CONTENT_RULE.Length);
            }

            // A rule that starts directly with "$$" has maskStart 0 and no domain list, so it
            // stays domain-insensitive and IsPermitted passes it for any non-empty domain.
            if (maskStart > 0)
            {
                var domains = rule.Substring(0, maskStart);
                LoadDomains(domains);
            }

            AttributesFilter = new Dictionary<string, string>();
            while (attributeStart != -1)
            {
                // Continuing the example [class="ad"]: "=" is at 22, the opening quote at 23, and
                // the closing quote at 26 (found by GetQuoteIndex from 24). The attribute name is
                // therefore "class" and its value is "ad".
                int equalsIndex = rule.IndexOf(EQUAL, attributeStart + 1, StringComparison.Ordinal);
                int quotesIndex = rule.IndexOf(QUOTES, equalsIndex + 1, StringComparison.Ordinal);
                int quotesEndIndex = GetQuoteIndex(rule, quotesIndex + 1);

                // If no quote follows "=", parsing stops, but attributes read so far are kept.
                if (quotesIndex == -1)
                {
                    //Данного атрибута не существует
                    break;
                }

                // A value with no closing quote ends the constructor early. Earlier attributes
                // remain set, and later ones keep their defaults.
                if (quotesEndIndex == -1)
                {
                    //Синтаксическая ошибка в фильтре.
                    return;
                }
                int attributeEndIndex = rule.IndexOf(ATTRIBUTE_END_MARK, quotesEndIndex + 1, StringComparison.Ordinal);

                var attribute = rule.Substring(attributeStart + 1, equalsIndex - attributeStart - 1);
                // A doubled quote inside a value becomes one quote. This matches GetQuoteIndex,
                // which skips "" pairs while looking for the closing quote.
                string attrValue = rule.Substring(quotesIndex + 1, quotesEndIndex - quotesIndex - 1).Replace("\"\"", "\"");

                // Reserved names set dedicated properties, and any other name becomes an attribute
                // condition. If the same non-reserved name appears twice, Dictionary.Add throws
                // out of the constructor, and FilterRule.CreateRule catches that and returns null.
                switch (attribute)
                {
                    case TAG_CONTENT_MASK:
                        TagContentFilter = attrValue;
                        break;
                    case WILDCARD_MASK:
                        // Wildcard matching on element content ignores case and runs in multiline
                        // mode.
                        Wildcard = new Wildcard(attrValue, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        break;
                    case LOADED_SCRIPT:
                        IsLoadedScript = BooleanUtils.ToBoolean(attrValue);
                        break;
                    case TAG_CONTENT_MAX_LENGTH:
                        MaxLength = NumberUtils.ToInt(attrValue);
                        break;
                    case TAG_CONTENT_MIN_LENGTH:
                        MinLength = NumberUtils.ToInt(attrValue);
                        break;
                    case PARENT_ELEMENTS:
                        // Entries are not trimmed, so "div, span" stores " span", which no element
                        // name equals.
                        ParentElements = new List<string>(attrValue.Split(COMA_DELIMITER));
                        break;
                    case PARENT_SEARCH_LEVEL:
                        ParentSearchLevel = NumberUtils.ToInt(attrValue);
                        break;
                    default:
                        AttributesFilter.Add(attribute, attrValue);
                        break;
                }

                // A missing "]" stops parsing after the current attribute has been stored.
                if (attributeEndIndex == -1)
                {
                    //Синтаксическая ошибка в фильтре.
                    return;
                }

                // The next "[" is searched for only after this attribute's closing "]".
                attributeStart = rule.IndexOf(ATTRIBUTE_START_MARK, attributeEndIndex + 1, StringComparison.Ordinal);
            }
        }

        #region Public members

        /// <summary>
        /// Название тега
        /// </summary>
        public string TagName { get; private set; }

        /// <summary>
        /// Атрибуты и значение, по которым фильтруется контент
        /// </summary>
        public Dictionary<string, string> AttributesFilter { get; private set; }

        /// <summary>
        /// Список родительских элементов
        /// </summary>
        public List<string> ParentElements { get; private set; }

        /// <summary>
        /// Глубина поиска родительского элемента
        /// </summary>
        public int ParentSearchLevel { get; private set; }

        /// <summary>
        /// Является ли скрипт внешней скрипом
        /// </summary>
        public bool IsLoadedScript { get; private set; }

        /// <summary>
        /// Максимальная длина контента
        /// </summary>
        public int MaxLength { get; private set; }

        /// <summary>
        /// Минимальная длина контента
        /// </summary>
        public int MinLength { get; private set; }

        /// <summary>
        /// Текст, на который идет фильтрация
        /// </summary>
        public string TagContentFilter { get; private set; }

        /// <summary>
        /// Шаблон фильтрации
        /// </summary>
        public Wildcard Wildcard { get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Парсинг правила
        /// </summary>
        private static int GetQuoteIndex(string text, int startIndex)
        {
            // Returns the index of the closing quote at or after startIndex, skipping each escaped
            // "" pair. Example: in "a""b" with startIndex 1, the quote at 2 is followed by another
            // quote, so the search resumes at 4 and returns 5, which gives the value a"b. Returns
            // -1 if there is no closing quote.
            char c = QUOTES[0];

            // Starting two places back makes the first search begin exactly at startIndex.
            int index = startIndex - 2;
            while (c == QUOTES[0])
            {
                index = text.IndexOf(QUOTES, index + 2, StringComparison.Ordinal);
                if (index == -1)
                {
                    break;
                }

                // '0' stands for "not a quote" when the quote is the last character, which ends
                // the loop.
                c = text.Length == index + 1 ? '0' : text[index + 1];

                if (c != QUOTES[0])
                {
                    break;
                }
            }

            return index;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Проверка, является ли элемент HTML заблокированным или нет
        /// </summary>
        /// <param name="element">HTML элемент</param>
        /// <return>Помечен ли данный элемент как запрещенный</return>
        public bool IsFiltered(Sollenix.Html.HtmlElement element)
        {
            // Every check must pass, and the first one that fails returns false. Tag names are
            // compared exactly, including case.
            if (element.Name != TagName)
            {
                return false;
            }

            // Every listed attribute must be present with a non-null value. An empty rule value
            // only requires the attribute to be present. A non-empty value must appear as an
            // ordinal substring of the element's value.
            if (AttributesFilter != null && AttributesFilter.Count > 0)
            {
                if (!element.HasAttributes)
                {
                    return false;
                }

                foreach (var attrName in AttributesFilter.Keys)
                {
                    Sollenix.Html.HtmlAttribute attribute = element.GetAttribute(attrName);
                    if (attribute == null || attribute.Value == null)
                    {
                        return false;
                    }

                    var attrValue = AttributesFilter[attrName];
                    if (!string.IsNullOrEmpty(attrValue)
                        && !attribute.Value.Contains(AttributesFilter[attrName]))
                    {
                        return false;
                    }
                }
            }

            // A length bound of zero or less is disabled. These bounds are checked against
            // ContentLength before the content itself is read.
            if (MaxLength > 0 && element.ContentLength > MaxLength)
            {
                return false;
            }

            if (MinLength > 0 && element.ContentLength < MinLength)
            {
                return false;
            }

            var content = element.Content;

            // An element with no content is never filtered, even if the rule sets no content
            // condition.
            if (!element.HasContent || content == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(TagContentFilter)
                && !content.Contains(TagContentFilter))
            {
                return false;
            }

            if (Wildcard != null && !Wildcard.IsMatchWildcard(content))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the nearest ancestor, within ParentSearchLevel steps, whose name is listed in
        /// parent-elements. With the default of 3, it checks the parent, the grandparent and the
        /// great-grandparent. It returns null if the level is zero or less, if parent-elements is
        /// empty, or if it reaches a missing or unnamed ancestor first.
        /// </summary>
        public Sollenix.Html.HtmlElement SearchForParentElement(Sollenix.Html.HtmlElement element)
        {
            if (ParentElements == null || ParentElements.Count == 0)
            {
                return null;
            }

            var parent = element.Parent;
            for (int i = 0; i < ParentSearchLevel; i++)
            {
                if (parent == null || parent.Name == null)
                {
                    return null;
                }

                if (ParentElements.Contains(parent.Name))
                {
                    return parent;
                }

                parent = parent.Parent;
            }

            return null;
        }

        #endregion
    }
}

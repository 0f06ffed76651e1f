namespace Sollenix.Filter
{
    /// <summary>
    /// Результат фильтрации
    /// </summary>
    public class ElementFilteringResult
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="resultType">Тип результата фильтрации</param>
        /// <param name="content">Новый контент</param>
        public ElementFilteringResult(ElementFilteringResultType resultType, string content)
        {
            // Pairs the outcome of filtering an element with the content that replaces it.
            ResultType = resultType;
            Content = content;
        }

        /// <summary>
        /// Тип результата фильтрации
        /// </summary>
        public ElementFilteringResultType ResultType { get; private set; }

        /// <summary>
        /// Новый контент
        /// </summary>
        public string Content { get; private set; }
    }
}

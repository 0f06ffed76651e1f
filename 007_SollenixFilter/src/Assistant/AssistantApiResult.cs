using System;
using System.Collections.Generic;

namespace Sollenix.Filter.Assistant
{
    /// <summary>
    /// Результат обработки запроса
    /// </summary>
    public class AssistantApiResult
    {
        /// <summary>
        /// Http статус код
        /// </summary>
        public int StatusCode { get; set; }

        /// <summary>
        /// Описание Http статуса
        /// </summary>
        public string StatusDescription { get; set; }

        /// <summary>
        /// Заголовки
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }   

        /// <summary>
        /// Конструктор результата выполнения запроса, с определением статус кода
        /// </summary>
        public static AssistantApiResult CreateSuccessResult()
        {
            // Headers stays null here and in the error result; only the redirect result fills it.
            return new AssistantApiResult { StatusCode = 200, StatusDescription = "OK" };
        }

        /// <summary>
        /// Конструктор результата выполнения запроса, когда произошла ошибка в коде
        /// </summary>
        /// <param name="ex">Исключение</param>
        public static AssistantApiResult CreateErrorResult(Exception ex)
        {
            // The exception message becomes the HTTP status description sent back.
            return new AssistantApiResult { StatusCode = 500, StatusDescription = ex.Message };
        }

        /// <summary>
        /// Конструктор результата выполнения запроса, когда требуется перенаправить пользователя
        /// </summary>
        /// <param name="location">Новый адрес</param>
        public static AssistantApiResult CreateRedirectResult(string location)
        {
            // A 302 with a Location header; the content type is set so the redirect body is read
            // as UTF-8 HTML.
            return new AssistantApiResult
                   {
                       StatusCode = 302,
                       StatusDescription = "Found",
                       Headers = new Dictionary<string, string>
                                 {
                                     { "Location", location },
                                     { "Content-Type", "text/html; charset=utf-8" }
                                 }
                   };
        }
    }
}

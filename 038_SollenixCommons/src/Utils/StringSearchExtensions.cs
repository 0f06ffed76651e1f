namespace Sollenix.Commons.Utils
{
    using System.Collections.Generic;

    /// <summary>
    /// The string helpers that callers under this namespace write in extension form.
    /// </summary>
    public static class StringSearchExtensions
    {
        public static List<string> SubstringsBetween(this string source, string open, string close) => StringUtils.SubstringsBetween(source, open, close);
    }
}

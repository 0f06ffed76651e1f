/*
 * Fills {{name}} placeholders in one left-to-right scan. Each pass copies the text up to the next
 * "{{", looks up the trimmed name between it and the following "}}", and appends either the value
 * or the placeholder unchanged. Text after the last complete placeholder is copied as is.
 */
namespace Sollenix.Filter.Rules.Misc
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Text with "{{name}}" placeholders (the userscript injection template), filled from a
    /// name/value context; unknown placeholders stay as they are.
    /// </summary>
    public class StringTemplate
    {
        private const string PLACEHOLDER_START = "{{";
        private const string PLACEHOLDER_END = "}}";

        private readonly string m_Template;

        public StringTemplate(string template)
        {
            m_Template = template ?? string.Empty;
        }

        public string Apply(IDictionary<string, string> context)
        {
            var result = new StringBuilder(m_Template.Length);
            var position = 0;
            while (position < m_Template.Length)
            {
                var start = m_Template.IndexOf(PLACEHOLDER_START, position, System.StringComparison.Ordinal);
                // With no "{{", or with a "{{" that has no later "}}", end is -1, so the rest of
                // the template is copied verbatim.
                var end = start < 0 ? -1 : m_Template.IndexOf(PLACEHOLDER_END, start + PLACEHOLDER_START.Length, System.StringComparison.Ordinal);
                if (end < 0)
                {
                    result.Append(m_Template, position, m_Template.Length - position);
                    break;
                }

                result.Append(m_Template, position, start - position);
                // Example: "Hi {{ user }}!" with user=Ann gives "Hi Ann!". The name is trimmed, so
                // spaces inside the braces do not matter.
                var name = m_Template.Substring(start + PLACEHOLDER_START.Length, end - start - PLACEHOLDER_START.Length).Trim();
                string value;
                // A null context leaves every placeholder in place.
                result.Append(context != null && context.TryGetValue(name, out value) ? value : m_Template.Substring(start, end + PLACEHOLDER_END.Length - start));
                // Scanning resumes in the template after the "}}", so an inserted value is never
                // scanned for placeholders.
                position = end + PLACEHOLDER_END.Length;
            }
            return result.ToString();
        }
    }
}

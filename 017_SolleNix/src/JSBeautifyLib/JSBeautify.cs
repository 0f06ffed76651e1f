/*
 * Reformats script text in one left-to-right pass. GetResult collects characters into a pending
 * line, and its local EndLine writes that line to the output, trimmed and indented by the current
 * level. An opening brace ends the line and raises the level, and a closing brace lowers it. A
 * semicolon outside parentheses, or a line break, ends a statement. Quoted text and comments are
 * appended whole, so braces or semicolons inside them never change the layout.
 */
using System.Text;

namespace JSBeautifyLib
{
    /// <summary>
    /// Written from its caller (JSBeautifyHelper) and JSBeautifyOptions: lays a script out one
    /// statement a line, indenting each block; strings, template literals and comments are copied
    /// as they stand, and blank lines stay when preserve_newlines asks for them.
    /// </summary>
    public class JSBeautify
    {
        private readonly string m_Source;
        private readonly string m_Indent;
        private readonly int m_StartLevel;
        private readonly bool m_PreserveNewlines;

        public JSBeautify(string source, JSBeautifyOptions options)
        {
            // A null source is treated as empty, so GetResult returns an empty string.
            m_Source = source ?? string.Empty;
            // With no options each indent step is four spaces. EndLine repeats this string once
            // per level.
            m_Indent = new string(options?.indent_char ?? ' ', options?.indent_size ?? 4);
            m_StartLevel = options?.indent_level ?? 0;
            m_PreserveNewlines = options?.preserve_newlines ?? true;
        }

        public string GetResult()
        {
            var output = new StringBuilder();
            var line = new StringBuilder();
            int level = m_StartLevel;
            // Counts open parentheses so that the semicolons in for (i = 0; i < n; i++) stay on
            // one line.
            int parens = 0;
            int blankLines = 0;

            void EndLine()
            {
                // Trimming drops the space the whitespace branch leaves at the end. An empty
                // result writes nothing, so runs of breaks or braces never create empty lines
                // here.
                string text = line.ToString().Trim();
                line.Clear();
                if (text.Length == 0)
                {
                    return;
                }

                blankLines = 0;

                for (int i = 0; i < level; i++)
                {
                    output.Append(m_Indent);
                }

                output.Append(text).Append('\n');
            }

            for (int i = 0; i < m_Source.Length; i++)
            {
                char c = m_Source[i];
                char next = i + 1 < m_Source.Length ? m_Source[i + 1] : '\0';
                if (c == '"' || c == '\'' || c == '`')
                {
                    int end = i + 1;
                    while (end < m_Source.Length && m_Source[end] != c)
                    {
                        // A backslash skips the escaped character, so "a\"b" is copied as one
                        // literal ending at its last quote.
                        end += m_Source[end] == '\\' ? 2 : 1;
                    }

                    // An unterminated literal overshoots the end, and so does one ending in a
                    // backslash. Clamping copies the rest of the source: for the text "ab of
                    // length 3, the copy stops at index 2.
                    end = System.Math.Min(end, m_Source.Length - 1);
                    line.Append(m_Source, i, end - i + 1);
                    i = end;
                }
                else if (c == '/' && next == '/')
                {
                    int end = m_Source.IndexOf('\n', i);
                    end = end < 0 ? m_Source.Length : end;
                    line.Append(m_Source, i, end - i);
                    EndLine();
                    // With i on the newline, the loop increment steps past it, so the newline
                    // branch never sees that break.
                    i = end;
                }
                else if (c == '/' && next == '*')
                {
                    int end = m_Source.IndexOf("*/", i + 2, System.StringComparison.Ordinal);
                    end = end < 0 ? m_Source.Length : end + 2;
                    line.Append(m_Source, i, end - i);
                    i = end - 1;
                }
                else if (c == '{')
                {
                    // Adds one space before the brace unless the line is empty or already ends in
                    // a space, so if(x){ becomes if(x) {.
                    line.Append(line.Length > 0 && line[line.Length - 1] != ' ' ? " {" : "{");
                    EndLine();
                    // The level rises after EndLine, so the brace's own line keeps the outer
                    // indent and only the block body moves in.
                    level++;
                }
                else if (c == '}')
                {
                    EndLine();
                    // The clamp at indent_level keeps surplus closing braces from producing
                    // negative indentation. The brace then sits at the indent of the line that
                    // opened its block.
                    level = System.Math.Max(m_StartLevel, level - 1);
                    line.Append('}');
                    // Only the very next character is checked. In }); the brace stays so the
                    // semicolon ends the line as });, but in } else the space puts else on a new
                    // line.
                    if (next != ';' && next != ',' && next != ')' && next != '.')
                    {
                        EndLine();
                    }
                }
                else if (c == ';' && parens == 0)
                {
                    line.Append(';');
                    EndLine();
                }
                else if (c == '\n' || c == '\r')
                {
                    // A line break still ends a statement (scripts may leave out semicolons);
                    // preserve_newlines keeps the blank lines between them.
                    if (line.ToString().Trim().Length > 0)
                    {
                        EndLine();
                        // For '\r' the count stays 0, so the '\n' of a CRLF pair is counted once
                        // and CRLF input gives the same blank lines as LF.
                        blankLines = c == '\n' ? 1 : 0;
                    }
                    else if (c == '\n' && m_PreserveNewlines && ++blankLines == 2 && output.Length > 0)
                    {
                        // The second newline of a run adds one empty line and later ones add none,
                        // so any run of blank lines becomes one. output.Length > 0 keeps the
                        // result from opening with one.
                        output.Append('\n');
                    }
                }
                else if (char.IsWhiteSpace(c))
                {
                    // Collapses runs of spaces or tabs into one space and adds none at the start
                    // of a line.
                    if (line.Length > 0 && line[line.Length - 1] != ' ')
                    {
                        line.Append(' ');
                    }
                }
                else
                {
                    // A ')' with no open '(' leaves the count at 0 instead of going negative.
                    parens += c == '(' ? 1 : c == ')' && parens > 0 ? -1 : 0;
                    line.Append(c);
                }
            }

            EndLine();
            // Strips the trailing newline of the last line, along with any blank line appended
            // after it.
            return output.ToString().TrimEnd('\n');
        }
    }
}

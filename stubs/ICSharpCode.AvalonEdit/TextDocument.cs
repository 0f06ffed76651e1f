// Stand-in for ICSharpCode.AvalonEdit (not served): the editor's text buffer.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        private string m_Text;

        public TextDocument()
            : this(string.Empty)
        {
        }

        public TextDocument(string initialText)
        {
            m_Text = initialText ?? string.Empty;
        }

        public string Text
        {
            get => m_Text;
            set
            {
                if (m_Text == value)
                {
                    return;
                }

                m_Text = value ?? string.Empty;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int TextLength => m_Text.Length;

        public event EventHandler TextChanged;
    }
}

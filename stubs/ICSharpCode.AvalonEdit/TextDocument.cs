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

        /// <summary>
        /// The document's undo history (callers only limit its size)
        /// </summary>
        public UndoStack UndoStack { get; } = new UndoStack();

        public event EventHandler TextChanged;
    }

    /// <summary>
    /// Stand-in for AvalonEdit's undo history: this text buffer keeps none, so only its size limit stands.
    /// </summary>
    public sealed class UndoStack
    {
        public int SizeLimit { get; set; } = int.MaxValue;
    }
}

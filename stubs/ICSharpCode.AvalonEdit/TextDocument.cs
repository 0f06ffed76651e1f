// Stand-in for ICSharpCode.AvalonEdit (not served): the editor's text buffer.
using System;
using System.Linq;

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

        /// <summary>
        /// The line and column (both from 1) of a text offset
        /// </summary>
        public TextLocation GetLocation(int offset)
        {
            var before = m_Text.Substring(0, Math.Max(0, Math.Min(offset, m_Text.Length)));
            var lineStart = before.LastIndexOf('\n') + 1;
            return new TextLocation(before.Count(c => c == '\n') + 1, before.Length - lineStart + 1);
        }

        public event EventHandler TextChanged;
    }

    /// <summary>
    /// A position in a document: line and column, both from 1.
    /// </summary>
    public struct TextLocation
    {
        public TextLocation(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }
    }

    /// <summary>
    /// Stand-in for AvalonEdit's undo history: this text buffer keeps none, so only its size limit stands.
    /// </summary>
    public sealed class UndoStack
    {
        public int SizeLimit { get; set; } = int.MaxValue;

        /// <summary>
        /// Nothing to redo: this text buffer keeps no history.
        /// </summary>
        public bool Redo()
        {
            return false;
        }
    }
}

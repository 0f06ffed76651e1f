// Stand-in for ICSharpCode.AvalonEdit (not served): a plain text editor control over a TextDocument,
// with the members the UI's editors call.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : Control
    {
        private TextDocument m_Document;
        private int m_SelectionStart;
        private int m_SelectionLength;

        public TextEditor()
        {
            TextArea = new TextArea();
            Document = new TextDocument();
        }

        public TextArea TextArea { get; }

        public TextDocument Document
        {
            get => m_Document;
            set
            {
                if (m_Document != null)
                {
                    m_Document.TextChanged -= OnDocumentTextChanged;
                }

                // A null document becomes an empty one in this stub, unlike AvalonEdit, which lets
                // the editor hold no document.
                m_Document = value ?? new TextDocument();
                m_Document.TextChanged += OnDocumentTextChanged;
                TextArea.Document = m_Document;
                OnTextChanged(EventArgs.Empty);
            }
        }

        public string Text
        {
            get => Document.Text;
            set => Document.Text = value ?? string.Empty;
        }

        public int CaretOffset
        {
            get => TextArea.Caret.Offset;
            set => TextArea.Caret.Offset = Math.Max(0, Math.Min(value, Document.TextLength));
        }

        public string SelectedText => Text.Substring(m_SelectionStart, m_SelectionLength);

        public IHighlightingDefinition SyntaxHighlighting { get; set; }

        public event EventHandler TextChanged;

        /// <summary>
        /// A start or length outside the text is clamped in this stub, unlike AvalonEdit, which
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public void Select(int start, int length)
        {
            m_SelectionStart = Math.Max(0, Math.Min(start, Document.TextLength));
            m_SelectionLength = Math.Max(0, Math.Min(length, Document.TextLength - m_SelectionStart));
            CaretOffset = m_SelectionStart + m_SelectionLength;
        }

        /// <summary>
        /// Scrolls to a line and column; this plain control shows no viewport, so nothing moves.
        /// </summary>
        public void ScrollTo(int line, int column)
        {
        }

        protected virtual void OnTextChanged(EventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            OnTextChanged(e);
        }
    }
}

// Stand-in for ICSharpCode.AvalonEdit (not served): the search box installed over an editing area;
// FindNext moves the caret to the next match of the search pattern; SearchInputHandler installs it.
using System;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Search
{
    public class SearchPanel : Control
    {
        private TextArea m_TextArea;

        public string SearchPattern { get; set; } = string.Empty;

        public bool IsClosed { get; private set; } = true;

        public static SearchPanel Install(TextArea textArea)
        {
            return new SearchPanel { m_TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea)) };
        }

        public void Open()
        {
            IsClosed = false;
        }

        public void Reactivate()
        {
            Focus();
        }

        public void FindNext()
        {
            string text = m_TextArea?.Document?.Text;
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(SearchPattern))
            {
                return;
            }

            int from = Math.Min(m_TextArea.Caret.Offset + 1, text.Length);
            int found = text.IndexOf(SearchPattern, from, StringComparison.OrdinalIgnoreCase);
            if (found < 0)
            {
                found = text.IndexOf(SearchPattern, StringComparison.OrdinalIgnoreCase);
            }

            if (found >= 0)
            {
                m_TextArea.Caret.Offset = found;
            }
        }
    }

    /// <summary>
    /// Installs a search panel over the editing area while it is attached.
    /// </summary>
    public class SearchInputHandler : TextAreaInputHandler
    {
        public SearchInputHandler(TextArea textArea) : base(textArea)
        {
        }

        private SearchPanel m_Panel;

        public override void Attach()
        {
            m_Panel = SearchPanel.Install(TextArea);
        }

        public override void Detach()
        {
            m_Panel = null;
        }
    }
}

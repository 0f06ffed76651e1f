// Stand-in for ICSharpCode.AvalonEdit (not served): the editing area with its caret and margins.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea : Control
    {
        public TextDocument Document { get; internal set; }

        public Caret Caret { get; } = new Caret();

        public ObservableCollection<UIElement> LeftMargins { get; } = new ObservableCollection<UIElement>();

        public Brush SelectionBrush { get; set; }

        public Pen SelectionBorder { get; set; }
    }

    public class Caret
    {
        public int Offset { get; set; }
    }
}

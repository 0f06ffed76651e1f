// Stand-in for ICSharpCode.AvalonEdit (not served): the editing area with its caret, margins and input handlers.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea : Control
    {
        public TextArea()
        {
            DefaultInputHandler = new TextAreaDefaultInputHandler(this);
        }

        public TextDocument Document { get; internal set; }

        public TextAreaDefaultInputHandler DefaultInputHandler { get; }

        public Caret Caret { get; } = new Caret();

        public ObservableCollection<UIElement> LeftMargins { get; } = new ObservableCollection<UIElement>();

        public Brush SelectionBrush { get; set; }

        public Pen SelectionBorder { get; set; }
    }

    public class Caret
    {
        public int Offset { get; set; }
    }

    public interface ITextAreaInputHandler
    {
        TextArea TextArea { get; }

        void Attach();

        void Detach();
    }

    public class TextAreaInputHandler : ITextAreaInputHandler
    {
        public TextAreaInputHandler(TextArea textArea)
        {
            TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
        }

        public TextArea TextArea { get; }

        /// <summary>
        /// Attach and Detach do nothing in this stub, unlike AvalonEdit, where a handler's Attach
        /// adds its command and input bindings to the editing area and Detach removes them.
        /// </summary>
        public virtual void Attach()
        {
        }

        public virtual void Detach()
        {
        }
    }

    /// <summary>
    /// The editing area's input handler; handlers added to NestedInputHandlers are attached at once.
    /// </summary>
    public class TextAreaDefaultInputHandler : TextAreaInputHandler
    {
        public TextAreaDefaultInputHandler(TextArea textArea) : base(textArea)
        {
            NestedInputHandlers.CollectionChanged += (sender, e) =>
            {
                foreach (ITextAreaInputHandler handler in e.OldItems ?? new ITextAreaInputHandler[0])
                {
                    handler.Detach();
                }

                foreach (ITextAreaInputHandler handler in e.NewItems ?? new ITextAreaInputHandler[0])
                {
                    handler.Attach();
                }
            };
        }

        public ObservableCollection<ITextAreaInputHandler> NestedInputHandlers { get; } = new ObservableCollection<ITextAreaInputHandler>();
    }
}

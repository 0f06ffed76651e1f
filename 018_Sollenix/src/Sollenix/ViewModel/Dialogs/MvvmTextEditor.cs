using System.Windows;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using System.ComponentModel;


namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// The base <see cref="TextEditor"/> doesn't support binding of its text and caret position.
    /// Therefore this subclass exposes them as dependency properties
    /// </summary>
    public class MvvmTextEditor : TextEditor, INotifyPropertyChanged
    {
        /// <summary>
        /// Caret offset DependencyProperty
        /// </summary>
        public static DependencyProperty CaretOffsetProperty = DependencyProperty.Register("CaretOffset",
            typeof(int), typeof(MvvmTextEditor), new PropertyMetadata((obj, args) =>
            {
                // When the bound value changes, it is pushed into the editor.
                var target = (MvvmTextEditor)obj;
                target.CaretOffset = (int)args.NewValue;
            }));

        /// <summary>
        /// Text DependencyProperty
        /// </summary>
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string), typeof(MvvmTextEditor), new PropertyMetadata((obj, args) =>
            {
                var target = (MvvmTextEditor)obj;
                // Edits made in the editor do not write back to TextProperty. They are reported
                // only through PropertyChanged.
                target.Text = (string)args.NewValue;
            }));

        /// <summary>
        /// Editor content
        /// </summary>
        new public string Text
        {
            // The new member only hides the base one. Code that holds a TextEditor reference
            // bypasses this wrapper.
            get => base.Text;
            set => base.Text = value;
        }

        /// <summary>
        /// Caret position
        /// </summary>
        new public int CaretOffset
        {
            get => base.CaretOffset;
            set => base.CaretOffset = value;
        }

        /// <summary>
        /// Amount of characters in Text
        /// </summary>
        public int Length => base.Text.Length;

        /// <summary>
        /// This method is called when the editor text changes
        /// </summary>
        protected override void OnTextChanged(System.EventArgs e)
        {
            // Listeners are notified before the base handler runs.
            RaisePropertyChanged(nameof(Text));
            base.OnTextChanged(e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string info)
        {
            if (this.PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }
}

/*
 * Wraps the AvalonEdit text editor so that its text and caret position can take part in WPF data
 * binding. A static constructor registers CaretOffset and Text dependency properties owned by this
 * subclass. When a bound value changes, the change callbacks copy it into the base editor through
 * CLR properties that shadow the inherited ones. In the other direction, edits made in the editor
 * raise PropertyChanged for "Text" before the base class handles the change.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Sollenix.View.InnerDialogs;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class MvvmTextEditor : ICSharpCode.AvalonEdit.TextEditor, INotifyPropertyChanged
    {
        public static DependencyProperty CaretOffsetProperty;
        public static DependencyProperty TextProperty;

        static MvvmTextEditor()
        {
            string caretProperty = "CaretOffset";
            Type CaretOffsetOwnerType = typeof(MvvmTextEditor);
            Type CaretOffsetPropertyType = typeof(int);
            CaretOffsetProperty = DependencyProperty.Register(caretProperty, CaretOffsetPropertyType, CaretOffsetOwnerType,
                                                              new PropertyMetadata(CaretOffsetPropertyChanged));

            string textProperty = "Text";
            Type textOwnerType = typeof(MvvmTextEditor);
            Type textPropertyType = typeof(string);
            TextProperty = DependencyProperty.Register(textProperty, textPropertyType, textOwnerType,
                                                       new PropertyMetadata(TextPropertyChanged));
        }

        /// <summary>
        /// Runs when the CaretOffset dependency property changes. The casts assume the sender is
        /// this editor type and the new value is an int.
        /// </summary>
        private static void CaretOffsetPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var editor = (MvvmTextEditor)sender;
            editor.CaretOffset = (int)args.NewValue;
        }

        /// <summary>
        /// Pushes a bound string into the editor document, which in turn triggers OnTextChanged
        /// below.
        /// </summary>
        private static void TextPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var editor = (MvvmTextEditor)sender;
            editor.Text = (string)args.NewValue;
        }
       
        /// <summary>
        /// The new modifier hides the inherited member, so reads and writes under this name go
        /// straight to the base editor's content rather than to the dependency property value.
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        public new int CaretOffset
        {
            get { return base.CaretOffset; }
            set { base.CaretOffset = value; }
        }

        /// <summary>
        /// Read from the base editor text, so it reflects the live document.
        /// </summary>
        public int Length
        {
            get { return Text.Length; }
        }

        /// <summary>
        /// The notification is raised first, then the base class fires its own TextChanged event.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            RaisePropertyChanged("Text");
            base.OnTextChanged(e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}

/*
 * Code-behind for a dialog that gives its text editor focus once the editor loads, so the user can
 * type at once.
 */
using System.Windows;
using System.Windows.Input;

namespace Sollenix.View.Dialogs {
    /// <summary>
    /// Логика взаимодействия для UserscriptEditDialog.xaml
    /// </summary>
    public partial class UserscriptEditDialog {
        #region Constructors
        public UserscriptEditDialog() {
            InitializeComponent();
        }
        #endregion

        #region Private methods
        private void TextEditor_OnLoaded(object sender, RoutedEventArgs e) {
            // The cast throws unless the event source is a FrameworkElement.
            var element = (FrameworkElement)e.Source;

            // Set focus on text editor
            element.Focus();
            Keyboard.Focus(element);
        }
        #endregion
    }
}

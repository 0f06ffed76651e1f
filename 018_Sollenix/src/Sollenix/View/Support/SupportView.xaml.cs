/*
 * Handles the events of a support window: it pushes text box edits into bindings and the view
 * model as they change, returns to the main window on Esc, lets the window be dragged, and on load
 * selects the first problem type and brings forward a saved email that is non-empty but invalid.
 * On close it sets the system timer resolution and stores the view model's email in user
 * preferences. The view model is read from DataContext, which must be a SupportViewModel.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Sollenix.CustomWindows.ChromeWindow;
using Sollenix.Helpers;
using Sollenix.UI;
using Sollenix.ViewModel.Support;
using SolleNix.Utils.Rules;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;

namespace Sollenix.View.Support
{
    public partial class SupportView : WindowWithGlow
    {
        #region Event handlers

        private void MessageTextBox_OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var textBox = (System.Windows.Controls.TextBox)sender;
            var bindingExp = textBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
            // Pushes the text into the bound source on every change, and the null check skips a
            // text box with no binding.
            bindingExp?.UpdateSource();
        }

        private void SupportViewOnLoaded(object sender, RoutedEventArgs e)
        {
            // Selects the first entry so a problem type is set when the window opens.
            ProblemType.SelectedIndex = 0;
        }

        private void SupportView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (KeyboardHelper.IsEsc(e))
            {
                // Show main window
                App.ShowMainWindow();
            }
        }

        private void YourEmailTextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            var email = YourEmailTextBox.Text;

            // A valid or empty email needs no attention, so only a non-empty invalid one reaches
            // the focus and update below.
            if (ValidationUtils.IsValidEmail(email))
            {
                return;
            }

            if (string.IsNullOrEmpty(email))
            {
                return;
            }

            YourEmailTextBox.Focus();
            YourEmailTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateSource();
        }

        private void SupportView_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WpfUtils.DragMoveQuietly(this, e);
        }

        private void SupportWindow_OnClosed(object sender, EventArgs e)
        {
            WindowsTools.SetSystemTimerResolution(156250u);
            
            // Saves the view model's email whether or not it passed validation.
            UserPreferences.UserEmailForSupportFeedback = ViewModel.Email;
        }

        private void EmailOnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var text = ((System.Windows.Controls.TextBox)sender).Text;
            // Each edit goes through the view model's combined setter and validator.
            ViewModel.SetAndValidateEmail(text);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Extract view model from the DataContext
        /// </summary>
        private SupportViewModel ViewModel => (SupportViewModel)DataContext;

        #endregion
    }
}

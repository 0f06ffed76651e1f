/*
 * Keeps keyboard focus on the license dialog's active input. The login field gets focus when the
 * window loads, and the login, code or key field gets focus each time it becomes visible. The
 * visibility handlers hand the focus call to WpfUtils.RunOnUiThread at Normal dispatcher priority
 * instead of calling Focus directly.
 */
using System.Windows;
using System.Windows.Threading;
using Sollenix.View.Dialogs;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.View.License
{
    /// <summary>
    /// The view for <see cref="LicenseDialogView"/>
    /// </summary>
    public partial class LicenseDialogView
    {
        #region Construction
        /// <summary>
        /// Creates a new <see cref="LicenseDialogView"/> instance
        /// </summary>
        public LicenseDialogView()
        {
            InitializeComponent();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Window's Loaded event handler
        /// </summary>
        private void LicenseDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            // The login field is the first input focused after load.
            LicenseLogin.Focus();
        }

        private void LicenseLoginIsVisibleChangedAction(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // NewValue is the element's new IsVisible value, so only a change to visible moves
            // focus and hiding is ignored.
            if ((bool) dependencyPropertyChangedEventArgs.NewValue)
            {
                WpfUtils.RunOnUiThread(() => LicenseLogin.Focus(), true, true, DispatcherPriority.Normal);
            }
        }

        private void LicenseCodeTextBoxIsVisibleChangedAction(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if ((bool) dependencyPropertyChangedEventArgs.NewValue)
            {
                // Same pattern as the login handler, applied to the code text box.
                WpfUtils.RunOnUiThread(() => LicenseCodeTextBox.Focus(), true, true, DispatcherPriority.Normal);
            }
        }

        private void LicenseKeyTextBoxIsVisibleChangedAction(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if ((bool) dependencyPropertyChangedEventArgs.NewValue)
            {
                // Same pattern again, for the key text box.
                WpfUtils.RunOnUiThread(() => LicenseKeyTextBox.Focus(), true, true, DispatcherPriority.Normal);
            }
        }

        #endregion
    }
}

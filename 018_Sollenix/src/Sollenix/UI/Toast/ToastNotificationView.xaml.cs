using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sollenix.UI.Toast
{
    /// <summary>
    ///     Interaction logic for ToastNotificationView.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class ToastNotificationView : UserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ToastNotificationView" /> class.
        /// </summary>
        public ToastNotificationView()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Handles the MouseLeftButtonUp event of the root control.
        ///     It executes the primary action command of the toast notification (if exists).
        /// </summary>
        /// <param name="sender">The root control.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        private void OnBorderClick(object sender, MouseButtonEventArgs e)
        {
            // The data context may be unset or of another type, and then a click does nothing.
            if (!(DataContext is ToastNotificationViewModel context))
                return;

            var action = context.PrimaryActionCommand;
            // Clicking the panel takes the same path as the primary button, so it also closes the
            // toast even when no primary action is set.
            action?.Execute(null);
        }
    }
}

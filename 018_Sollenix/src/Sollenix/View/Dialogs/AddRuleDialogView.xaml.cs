using Sollenix.UI.Controls;
using System.Windows.Input;

namespace Sollenix.View.Dialogs
{
    /// <summary>
    ///     Interaction logic for AddRuleDialogView.xaml
    /// </summary>
    public partial class AddRuleDialogView : BaseDialogControl
    {
        public AddRuleDialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handling the tunnelling preview event stops the wheel input before the text box or its
        /// scroll viewer can scroll.
        /// </summary>
        private void TextBoxOnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The text box must not react to the mouse wheel, so we mark this event as handled.
            e.Handled = true;
        }
    }
}

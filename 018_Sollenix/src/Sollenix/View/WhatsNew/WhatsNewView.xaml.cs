/*
 * Dialog view whose preview key handler reacts to Escape by calling App.ShowInnerDialogView with
 * null and true.
 */
using System.Windows;
using System.Windows.Input;
using Sollenix.Helpers;
using Sollenix.UI.Controls;

namespace Sollenix.View.WhatsNew
{
    /// <summary>
    /// Interaction logic for WhatsNewView.xaml
    /// </summary>
    public partial class WhatsNewView : BaseDialogControl
    {
        private void Esc_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (KeyboardHelper.IsEsc(e))
            {
                App.ShowInnerDialogView(null, true);
                // Marking it handled stops Escape from routing further.
                e.Handled = true;
            }
        }
    }
}

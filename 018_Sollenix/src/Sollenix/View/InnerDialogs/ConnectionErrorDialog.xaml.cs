/*
 * Code-behind for a WPF user control whose content is defined in its XAML.
 */
using System.Windows.Controls;

namespace Sollenix.View.InnerDialogs
{
    public partial class ConnectionErrorDialog : UserControl
    {
        public ConnectionErrorDialog()
        {
            InitializeComponent();
        }
    }
}

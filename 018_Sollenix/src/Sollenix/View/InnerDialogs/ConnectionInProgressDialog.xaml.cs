/*
 * Code-behind for a user control; its constructor loads the XAML-defined layout through
 * InitializeComponent.
 */
#nullable disable
using System.Windows.Controls;

namespace Sollenix.View.InnerDialogs;

public partial class ConnectionInProgressDialog : UserControl
{
    public ConnectionInProgressDialog()
    {
        InitializeComponent();
    }
}

#nullable disable
using System.Windows.Controls;
using Sollenix.UI.Controls.Dialogs;

namespace Sollenix.View.InnerDialogs;

public partial class SelectLanguageDialog : UserControl
{
    /// <summary>
    /// Code-behind for the language-choice dialog; its layout is defined in XAML.
    /// </summary>
    public SelectLanguageDialog()
    {
        InitializeComponent();
    }
}

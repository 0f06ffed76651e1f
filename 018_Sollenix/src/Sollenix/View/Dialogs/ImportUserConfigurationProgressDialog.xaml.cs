/*
 * Code-behind for a progress dialog control derived from BaseDialogControl; all it does is load
 * its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs;

/// <summary>
/// Import user configuration progress dialog control
/// </summary>
[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The code completion")]
public partial class ImportUserConfigurationProgressDialog : BaseDialogControl
{
    public ImportUserConfigurationProgressDialog()
    {
        // Runs in the constructor, so the XAML content exists before the dialog is shown.
        InitializeComponent();
    }
}

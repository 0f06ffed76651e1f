/*
 * Code-behind for a dialog control derived from BaseDialogControl; all it does is load its
 * XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Sollenix.UI.Controls;

namespace Sollenix.View.Dialogs;

/// <summary>
/// Information dialog control
/// </summary>
[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The code completion")]
public partial class CustomUserMessageDialog : BaseDialogControl
{
    public CustomUserMessageDialog()
    {
        // Builds the XAML-declared visual tree, so named elements stay null until this runs.
        InitializeComponent();
    }
}

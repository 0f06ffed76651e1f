/*
 * Code-behind for a user control that puts focus on its text editor once the editor has loaded.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sollenix.ViewModel.Dialogs;

namespace Sollenix.View.Dialogs;

/// <summary>
/// Interaction logic for ExtensionEditDialog.xaml
/// </summary>
public partial class ExtensionEditDialog : UserControl
{
    public ExtensionEditDialog()
    {
        InitializeComponent();
    }

    private void TextEditor_OnLoaded(object sender, RoutedEventArgs e)
    {
        // The cast throws if the Loaded handler is attached to an element that is not a
        // FrameworkElement.
        FrameworkElement textEditor = (FrameworkElement)e.Source;
        // Focus sets logical focus and Keyboard.Focus sets keyboard focus, so typing goes straight
        // to the editor.
        textEditor.Focus();
        Keyboard.Focus(textEditor);
    }
}

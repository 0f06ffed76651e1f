/*
 * Code-behind for a user script editor built on an AvalonEdit TextEditor. After the XAML loads, it
 * adds AvalonEdit's search handler so the editor gains in-text search.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Search;

namespace Sollenix.View.InnerDialogs
{
    /// <summary>
    /// Interaction logic for UserscriptEditDialog.xaml
    /// </summary>
    public partial class UserscriptEditDialog : UserControl, IComponentConnector
    {
        public UserscriptEditDialog()
        {
            this.InitializeComponent();
            // This must run after InitializeComponent, which creates TextEditor. As a nested
            // handler, search input works alongside the default editing input.
            this.TextEditor.TextArea.DefaultInputHandler.NestedInputHandlers.Add(new SearchInputHandler(this.TextEditor.TextArea));
        }
    }
}

/*
 * Code-behind for a user control that installs user scripts. The generated InitializeComponent is
 * its only logic.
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

namespace Sollenix.View.InnerDialogs
{
    /// <summary>
    /// Interaction logic for UserscriptsInstallDialog.xaml
    /// </summary>
    public partial class UserscriptsInstallDialog : UserControl, IComponentConnector
    {
        public UserscriptsInstallDialog()
        {
            // Loading the XAML here creates the control's elements and hooks up their bindings.
            this.InitializeComponent();
        }
    }
}

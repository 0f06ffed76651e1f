/*
 * Code-behind for a WPF user control that holds parental control settings. It adds nothing to the
 * generated part of the class, so its layout and bindings live wholly in the companion XAML.
 */
using System.CodeDom.Compiler;
using Sollenix.Properties;
using Sollenix.ViewModel;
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
    /// Interaction logic for ParentalControlSettingsDialog.xaml
    /// </summary>
    public partial class ParentalControlSettingsDialog : UserControl, IComponentConnector
    {
        public ParentalControlSettingsDialog()
        {
            // The generated InitializeComponent loads the XAML and builds the control's visual
            // tree; named elements are null until it has run.
            this.InitializeComponent();
        }
    }
}

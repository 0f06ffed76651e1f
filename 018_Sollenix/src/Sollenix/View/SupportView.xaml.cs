/*
 * Code-behind for a WPF user control that holds no logic of its own: its constructor only builds
 * the layout declared in the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;

namespace Sollenix.View
{
    /// <summary>
    /// Логика взаимодействия для SupportView.xaml
    /// </summary>
    public partial class SupportView : UserControl
    {
        public SupportView()
        {
            // Loads the XAML markup, which creates the control's content and named elements.
            InitializeComponent();
        }
    }
}

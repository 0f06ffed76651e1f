using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.InnerDialogs
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; the view has no logic of its own.
        /// </summary>
        public ProgressView()
        {
            InitializeComponent();
        }
    }
}

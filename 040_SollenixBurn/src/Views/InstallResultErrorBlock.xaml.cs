/*
 * Code-behind for the install error result view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Sollenix.Burn.Views
{
    /// <summary>
    /// Interaction logic for InstallResultErrorBlock.xaml
    /// </summary>
    public partial class InstallResultErrorBlock : UserControl
    {
        #region Ctor

        public InstallResultErrorBlock()
        {
            InitializeComponent();
        }

        #endregion
    }
}

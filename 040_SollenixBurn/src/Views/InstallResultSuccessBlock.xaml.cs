/*
 * Code-behind for the install success result view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Sollenix.Burn.Views
{
    /// <summary>
    /// Interaction logic for InstallResultSuccessBlock.xaml
    /// </summary>
    public partial class InstallResultSuccessBlock : UserControl
    {
        #region Ctor

        public InstallResultSuccessBlock()
        {
            InitializeComponent();
        }

        #endregion
    }
}

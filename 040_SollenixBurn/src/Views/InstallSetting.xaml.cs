/*
 * Code-behind for the install settings view. The constructor only loads its XAML markup, and the
 * two attributes silence StyleCop and code-analysis warnings for this class.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sollenix.Burn.Views
{
    /// <summary>
    /// Interaction logic for InstallSetting.xaml
    /// </summary>
    [SuppressMessage("StyleCop.Readability", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed. Suppression is OK here.")]
    public partial class InstallSetting
    {
        #region Ctor

        public InstallSetting()
        {
            InitializeComponent();
        }

        #endregion
    }
}

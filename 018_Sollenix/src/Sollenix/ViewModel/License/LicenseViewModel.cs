/*
 * Supplies the license tab's view model, handing the license, protection and messenger services to
 * the shared license dialog base and, on construction, scheduling the base's show-view handling on
 * the UI thread.
 */
using System.Windows.Threading;
using SolleNix.Utils.UI.Wpf;
using Sollenix.Commons.Utils;
using Sollenix.UI.Service;
using TinyMessenger;

namespace Sollenix.ViewModel.License
{
    /// <summary>
    /// View model for License View
    /// </summary>
    public class LicenseViewModel : LicenseDialogViewModel
    {
        #region Public properties

        /// <summary>
        /// Tab name
        /// </summary>
        public override string DisplayName
        {
            // Constant tab name that does not depend on any service state.
            get { return "LicenseTab"; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The base constructor has already run when this body schedules OnShowView at normal
        /// dispatcher priority.
        /// </summary>
        public LicenseViewModel(IClientLicenseService clientLicenseService, IClientProtectionService protectionService, ITinyMessengerHub hub) : base(clientLicenseService, protectionService, hub)
        {
            // Show view actions
            WpfUtils.RunOnUiThread(OnShowView, false, false, DispatcherPriority.Normal);
        }

        #endregion
    }
}

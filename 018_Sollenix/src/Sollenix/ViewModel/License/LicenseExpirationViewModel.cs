using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Enums;
using Sollenix.UI.Service;

namespace Sollenix.ViewModel.License
{
    /// <summary>
    /// Represents License expiration window view model
    /// </summary>
    public class LicenseExpirationViewModel : LicenseDialogViewModel
    {
        /// <summary>
        /// Client statistic service provider
        /// </summary>
        private readonly IClientStatisticService _clientStatisticService;

        /// <summary>
        /// Flag that indicates that we are in enter activation key mode
        /// </summary>
        private bool _isInEnterCode;

        /// <summary>
        /// Blocked ads counter
        /// </summary>
        public long BlockedAdsCounter
        {
            // Each counter reads the service's current value on every get. Nothing is cached here.
            get { return _clientStatisticService.FilteringStatisticUI.AdsBlockedCount; }
        }

        /// <summary>
        /// Blocked trackers counter
        /// </summary>
        public long BlockedTrackersCounter
        {
            get { return _clientStatisticService.FilteringStatisticUI.TrackersBlockedCount; }
        }

        /// <summary>
        /// Blocked phishing counter
        /// </summary>
        public long BlockedThreatsCounter
        {
            get { return _clientStatisticService.FilteringStatisticUI.PhishingSitesBlockedCount; }
        }

        /// <summary>
        /// Flag that indicates that we are in enter activation key mode
        /// </summary>
        public bool IsInEnterCode
        {
            get { return _isInEnterCode; }
            private set
            {
                _isInEnterCode = value;
                // Leaving entry mode resets login, password, error and activation type, so the
                // next entry starts blank. Entering the mode keeps them.
                if (!value)
                {
                    ClearActivationKey();
                }
                OnPropertyChanged("IsInEnterCode");
            }
        }

        /// <summary>
        /// Clear activation data
        /// </summary>
        private void ClearActivationKey()
        {
            Login = string.Empty;
            Password = string.Empty;
            ActivationCodeError = null;
            ActivationType = ActivationType.None;
        }

        /// <summary>
        /// Checks is license key empty
        /// </summary>
        public override bool IsKeyEmpty
        {
            get
            {
                // The expiration screen always reports the key as empty, whatever the license
                // holds.
                return true;
            }
        }

        /// <summary>
        /// Activate pro and close window
        /// </summary>
        protected override void EnterKey()
        {
            // The stored key is cleared before switching into entry mode.
            LicenseInfo.ApplicationKey = string.Empty;
            IsInEnterCode = true;
        }

        /// <summary>
        /// Close current view
        /// </summary>
        protected override void Close()
        {
            // Entry mode is always left first, so the entered data is reset even when the window
            // stays open.
            IsInEnterCode = false;
            // While the license is still expired, the main window is not shown.
            if (IsLicenseExpired)
            {
                return;
            }

            App.ShowMainWindow();
        }
    }
}

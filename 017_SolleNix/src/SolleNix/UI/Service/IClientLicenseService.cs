using System;
using System.ComponentModel;
using SolleNix.Utils.Annotations;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// License state and sessions; LicenseInfo is null until license data is loaded.
    /// </summary>
    public interface IClientLicenseService : INotifyPropertyChanged, ISciterInitReloadable, IDisposable
    {
        /// <summary>
        /// Combined license information
        /// </summary>
        [CanBeNull]
        LicenseInfo LicenseInfo { get; }

        /// <summary>
        /// Submits a license key for activation.
        /// </summary>
        void EnterLicenseKey(string licenseKey);

        string GetAffiliateId();

        string GetApplicationId();

        /// <summary>
        /// Drops the current license.
        /// </summary>
        void ResetLicense();

        /// <summary>
        /// Queries the current license status.
        /// </summary>
        void CheckLicenseStatus();

        /// <summary>
        /// Checks license expiring and displays corresponding notification
        /// </summary>
        void CheckLicenseExpiring();

        /// <summary>
        /// Start license session for activating long trial 
        /// </summary>
        void StartLongTrialActivationSession();

        /// <summary>
        /// Start auth session for account authorization
        /// </summary>
        void StartAuthSession();

        /// <summary>
        /// Start bind session for bind account to current license
        /// </summary>
        void StartBindSession();
    }
}

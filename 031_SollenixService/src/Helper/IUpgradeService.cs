namespace Sollenix.Service.Helper
{
    /// <summary>
    /// Upgrade service interface
    /// </summary>
    interface IUpgradeService
    {
        /// <summary>
        /// Do sollenix upgrade
        /// </summary>
        void DoUpgrade();
    }
}

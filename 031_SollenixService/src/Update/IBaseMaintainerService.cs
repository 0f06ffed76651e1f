/*
 * Declares an internal upgrade contract and a three-value upgrade mode.
 */
namespace Sollenix.Service.Update {
    internal interface IUpgradeService{
        void DoUpgrade();
        void ReleaseUpgradeMutex();
    }
    internal enum UpgradeMode{
        None,
        Normal,
        Forced,
    }
}

/*
 * Internal contract with one parameterless method that performs an upgrade.
 */
#region


#endregion

namespace Sollenix.Service.Upgrade
{
    internal interface IUpgradeService
    {
        void DoUpgrade();
    }
}

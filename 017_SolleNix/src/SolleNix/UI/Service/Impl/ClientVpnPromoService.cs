using System;
using System.ComponentModel;
using SolleNix.Sciter.Types;
using Sollenix.Commons;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using WindowsAdvancedSettings = Sollenix.Global.Model.Protobuf.WindowsAdvancedSettings;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// The VPN promo the settings show: whether the VPN app is installed (VpnUtils) and whether its settings are
    /// shown (the advanced setting ShowSollenixVpnInSettings); a change of the advanced settings raises PropertyChanged.
    /// </summary>
    public class ClientVpnPromoService : IClientVpnPromoService
    {
        private readonly IReloadableStorage<WindowsAdvancedSettings> m_AdvancedSettingsStorage;

        public ClientVpnPromoService(IReloadableStorage<WindowsAdvancedSettings> advancedSettingsStorage)
        {
            m_AdvancedSettingsStorage = advancedSettingsStorage;
            m_AdvancedSettingsStorage.Reloaded += OnAdvancedSettingsReloaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public SollenixVpnSettings SollenixVpnSettings
        {
            get
            {
                return new SollenixVpnSettings
                {
                    Installed = VpnUtils.GetVpnInstallPath() != null,
                    Enabled = m_AdvancedSettingsStorage.GetValue()?.ShowSollenixVpnInSettings?.Value ?? false
                };
            }
        }

        private void OnAdvancedSettingsReloaded(object sender, WindowsAdvancedSettings settings)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SollenixVpnSettings)));
        }

        public void Dispose()
        {
            m_AdvancedSettingsStorage.Reloaded -= OnAdvancedSettingsReloaded;
        }
    }
}

using System;
using System.ComponentModel;
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// UI's VPN promo service.
    /// Couples UI with the core VpnPromoService.
    /// Helps to avoid VpnPromoModel mapping in UI layer.
    /// </summary>
    public interface IClientVpnPromoService : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Settings of SolleNix VPN.
        /// </summary>
        SollenixVpnSettings SollenixVpnSettings { get; }
    }
}

using Sollenix.Global.Model.Settings;
using System;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// <see cref="NetworkConfigurationService"/>
    /// </summary>
    public interface INetworkConfigurationService : IDisposable
    {
        /// <summary>
        /// <see cref="NetworkConfigurationService.NetworkSettings"/>
        /// </summary>
        NetworkSettings NetworkSettings { get; set; }

        /// <summary>
        /// <see cref="NetworkConfigurationService.CheckProxyConfiguration"/>
        /// </summary>
        bool CheckProxyConfiguration();

        /// <summary>
        /// <see cref="NetworkConfigurationService.SetDefaultNetworkDriver"/>
        /// </summary>
        void SetDefaultNetworkDriver();
    }
}

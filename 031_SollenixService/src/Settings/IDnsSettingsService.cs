using Sollenix.Global.Model.Settings;
using System;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// <see cref="DnsSettingsService"/>
    /// </summary>
    public interface IDnsSettingsService : IDisposable
    {
        /// <summary>
        /// <see cref="DnsSettingsService.DnsSettings"/>
        /// </summary>
        DnsSettings DnsSettings { get; set; }
    }
}

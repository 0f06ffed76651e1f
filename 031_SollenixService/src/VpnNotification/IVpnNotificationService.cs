using System;

namespace Sollenix.Service.VpnNotification
{
    /// <summary>
    /// Tells the tray app that network filtering started or reloaded (written for the build:
    /// registered and resolved, declared nowhere)
    /// </summary>
    public interface IVpnNotificationService : IDisposable
    {
    }
}

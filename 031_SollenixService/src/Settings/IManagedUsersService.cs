using System.Collections.Generic;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// <see cref="ManagedUsersService"/>
    /// </summary>
    public interface IManagedUsersService
    {
        /// <summary>
        /// <see cref="ManagedUsersService.WindowsUsers"/>
        /// </summary>
        List<WindowsUser> WindowsUsers { get; }

        /// <summary>
        /// <see cref="ManagedUsersService.CheckManagedUsersChanged"/>
        /// </summary>
        void CheckManagedUsersChanged();
    }
}

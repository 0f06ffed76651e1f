using Sollenix.Ipc.Enums;
using Sollenix.Ipc.Events;
using Sollenix.Ipc.Interfaces;
using Sollenix.Ipc.Requests;
using Sollenix.UI.Interfaces;
using System.ServiceModel;

namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// This class provide advanced settings
    /// </summary>
    public class ClientAdvancedSettingsService : IClientAdvancedSettingsService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ClientAdvancedSettingsService()
        {
        }
    }
}

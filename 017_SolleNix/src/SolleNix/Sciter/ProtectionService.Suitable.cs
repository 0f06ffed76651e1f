using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.Service;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	/// <summary>
    /// This class is the endpoint for sciter application with all protection-related methods implementation.
    /// 
    /// DO NOT PERFORM ANY ACTIONS WITH UI-APP SETTINGS IN THIS SERVICE.
    /// </summary>
    public class ProtectionService : IProtectionService
    {
        #region fields

        /// <summary>
        /// Client service that performs all protection actions.
        /// </summary>
        private IClientProtectionService m_ClientProtectionService;
        #endregion

        /// <summary>
        /// Creates the service and resolves its dependencies.
        /// </summary>
        public ProtectionService()
        {
            // The protection service is resolved once, when this service is constructed.
            ResolveServices();
        }

        /// <summary>
        /// Resolves all necessary services via IoC.
        /// </summary>
        private void ResolveServices()
        {
            m_ClientProtectionService = ClientServiceLocator.IoC.Resolve<IClientProtectionService>();
        }

        /// <summary>
        /// Turns the protection on.
        /// </summary>
        public OperationResult StartProtection(EmptyValue obj)
        {
            // Each protection call is wrapped so a failure reaches the screen as an
            // OperationResult instead of an exception.
            return OperationHelper.Run(() => m_ClientProtectionService.StartProtection());
        }

        /// <summary>
        /// Turns the protection off.
        /// </summary>
        public OperationResult StopProtection(EmptyValue obj)
        {
            return OperationHelper.Run(() => m_ClientProtectionService.StopProtection());
        }

        /// <summary>
        /// Restarts protection.
        /// </summary>
        public OperationResult RepairProtection(EmptyValue obj)
        {
            // Repair maps to FixConnection in the client service.
            return OperationHelper.Run(() => m_ClientProtectionService.FixConnection());
        }
    }
}

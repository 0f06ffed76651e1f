using System.Collections.Generic;
using Sollenix.Commons.Backend.Dto;
using Sollenix.Commons.Model.Application;
using UpdateInfoDto = Sollenix.Global.Backend.Dto.UpdateInfoDto;

namespace Sollenix.Commons.Backend
{
    /// <summary>
    /// Backend client interface.
    /// 
    /// This interface describes communication scenarios between our apps and the backend service.
    /// Fundamental rule here is to avoid DTO object entities in these interfaces. Otherwise, we would get a tight coupling
    /// with specific backend service implementations.
    /// To achieve this, we should tranfer data transfer object entities into the commons cross-platorm model. 
    /// To do this, use the mapping service.
    /// </summary>
    public interface IBackendClient
    {
        /// <summary>
        /// Sends the URL report.
        /// </summary>
        /// <param name="applicationId">Application ID.</param>
        /// <param name="url">URL.</param>
        /// <param name="comment">Comment.</param>
        /// <param name="type">Type.</param>
        void SendUrlReport(string applicationId, string url, string comment, string type);

        /// <summary>
        /// Checks for updates.
        /// </summary>
        /// <param name="applicationId">Application identifier.</param>
        /// <param name="channel">Channel.</param>
        /// <param name="version">Version.</param>
        /// <param name="locale">Locale.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        UpdateInfoDto CheckForUpdate(string applicationId, string channel, string version, string locale, bool force);

        /// <summary>
        /// Sends the status.
        /// </summary>
        /// <param name="statusRequest">The status request.</param>
        /// <returns></returns>
        ApplicationStatusDto SendStatus(StatusRequest statusRequest);
        
        /// <summary>
        /// Activates the specified status request.
        /// </summary>
        /// <param name="statusRequest">The status request.</param>
        /// <returns></returns>
        ApplicationStatusDto Activate(StatusRequest statusRequest);

        /// <summary>
        /// Gets the push notifications.
        /// </summary>
        /// <param name="applicationId">Application identifier.</param>
        /// <returns></returns>
        List<PushNotificationDto> GetPushNotifications(string applicationId);

        /// <summary>
        /// Resets the license.
        /// </summary>
        /// <param name="applicationId">Application identifier.</param>
        void ResetLicense(string applicationId);

        /// <summary>
        /// Uninstalls the specified application identifier.
        /// </summary>
        /// <param name="applicationId">Application identifier.</param>
        void Uninstall(string applicationId);

        /// <summary>
        /// Sends the support message.
        /// </summary>
        /// <param name="supportInfo">The support information.</param>
        /// <param name="email">The email.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="description">The description.</param>
        void SendSupportMessage(SupportInfo supportInfo, string email, string subject, string description);

        /// <summary>
        /// Flushes the cache.
        /// </summary>
        void FlushCache();

        /// <summary>
        /// Gets the filters meta.
        /// </summary>
        /// <returns>Meta information with filters.</returns>
        FiltersMetaDto GetFiltersMeta();
    }
}

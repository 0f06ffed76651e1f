using Sollenix.UI.Model;

using System.Collections.Generic;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Интерфейс клиентского сервиса push-уведомлений
    /// </summary>
    public interface IClientPushNotificationService
    {
        /// <summary>
        /// Возвращает push-уведомления
        /// </summary>
        List<PushNotificationUI> GetPushNotifications();

        /// <summary>
        /// Удаляет push-уведомление с идентификатором <paramref name="notificationId"/>
        /// </summary>
        /// <param name="notificationId">Идентификатор PUSH-уведомления</param>
        void RemovePushNotification(string notificationId);
    }
}

using System.Collections.Generic;
using Sollenix.Global.Model.Application;

namespace Sollenix.Service.Push
{
    /// <summary>
    /// Service responsible for push notifications.
    /// </summary>
    public interface IPushNotificationService
    {
        /// <summary>
        /// Fetching and saving push notifications.
        /// </summary>
        void CheckForPushNotificationsUpdates();

        /// <summary>
        /// Starts checking push notifications.
        /// </summary>
        void CheckForPushNotificationsToShow();

        /// <summary>
        /// Save new push notification. Creating if push notification with such id does not exist.
        /// </summary>
        /// <param name="pushNotification">Push notification.</param>
        void SavePushNotification(PushNotification pushNotification);

        /// <summary>
        /// Pop push notification to show. First get push notification to show, then remove it from all push notifications.
        /// </summary>
        /// <returns>Push notification to show</returns>
        PushNotification PopPushNotificationToShow();

        /// <summary>
        /// Method for getting all push notifications.
        /// </summary>
        /// <returns>Push notification</returns>
        List<PushNotification> GetAllPushNotifications();

        /// <summary>
        /// Removes push notification by id.
        /// </summary>
        /// <param name="notificationId">Push notification.</param>
        void RemovePushNotification(string notificationId);
    }
}

/*
 * Downloads push notifications from the backend, keeps the valid ones in the preferences store,
 * and later hands them out one at a time. Each stored notice is filtered by license status,
 * license type, days left on the license and its time window before it is shown.
 * CheckForPushNotificationsToShow only schedules a data-free event when at least one notice passes
 * these filters. PopPushNotificationToShow returns the first such notice with its HTML decoded and
 * placeholders filled in, and marks it removed. Removal only sets a flag, so a later download of
 * the same id stays hidden; only expired notices are deleted from the store. One lock object
 * guards every read-modify-write on the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sollenix.Commons.Application;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Backend.Dto;
using Sollenix.Commons.Model.License;
using Sollenix.Global.Model.Application;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using Sollenix.Service.License;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Network;

namespace Sollenix.Service.Push
{
    /// <summary>
    /// Class represents logic for maintaining push notifications
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
        #region Constants

        /// <summary>
        /// Placeholder for the application id in the notification document
        /// </summary>
        public const string APP_ID_TEMPLATE = "${applicationId}";

        /// <summary>
        /// Placeholder for the application version in the notification document
        /// </summary>
        public const string VERSION_TEMPLATE = "${version}";

        #endregion

        #region Private fields

        private readonly IBackendClient _backendClient;

        private readonly IPreferencesService _preferencesService;

        private readonly ICommunicationService _communicationClient;

        private readonly ILicenseService _licenseService;

        /// <summary>
        /// Guards the read-then-save sequences on the preferences store. A C# lock is re-entrant on
        /// the same thread, so RemovePushNotification can call GetAllPushNotifications while
        /// already holding it.
        /// </summary>
        private readonly object _lockObject = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="communicationService"><see cref="ICommunicationService"/></param>
        /// <param name="backendClient"><see cref="IBackendClient"/></param>
        /// <param name="licenseService"><see cref="ILicenseService"/></param>
        public PushNotificationService(IPreferencesService preferencesService, ICommunicationService communicationService,
            IBackendClient backendClient, ILicenseService licenseService)
        {
            Logger.InfoStartCreating(this);

            _preferencesService = preferencesService;
            _communicationClient = communicationService;
            _backendClient = backendClient;
            _licenseService = licenseService;

            Logger.InfoCompleteCreating(this);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Checks for new push notifications from server and saves them to local storage
        /// </summary>
        public void CheckForPushNotificationsUpdates()
        {
            try
            {
                Logger.Verbose("Check for push notification  updates - started.");

                // Only the DTO list from the wrapper is used here; an empty list is passed as the
                // wrapper's second argument. The count is logged straight from the returned value.
                var dtoList = InternetCheckingHelper.TryIfInternetAvailableWrapper(GetPushNotificationsDto, new List<PushNotificationDto>());

                Logger.Verbose("Loaded from server {0} push notifications", dtoList.Count);

                if (!CollectionUtils.IsNullOrEmpty(dtoList))
                {
                    foreach (var dto in dtoList)
                    {
                        // IsValid drops null DTOs, DTOs with an empty id and DTOs whose EndTime is
                        // already past. Each remaining DTO is saved on its own, and each save
                        // takes the lock separately.
                        if (IsValid(dto))
                        {
                            var pushNotification = new PushNotification(dto);

                            SavePushNotification(pushNotification);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Error occurred while check push notification updates: {0}.", ex);
                // The exception is rethrown after logging, so the caller sees the failure.
                // Notifications saved before the failure stay in the store.
                throw;
            }
        }

        /// <summary>
        /// Checks if there are push notifications to show and sends event to all clients if any application needs to be shown
        /// </summary>
        public void CheckForPushNotificationsToShow()
        {
            try
            {
                Logger.Verbose("Check for push notification to show - started.");

                // This goes through GetAllPushNotifications, so expired entries are purged from
                // the store as a side effect of the check.
                var pushNotificationsToShow = GetPushNotificationsToShow();

                if (CollectionUtils.IsNullOrEmpty(pushNotificationsToShow))
                {
                    Logger.Verbose("There are no push notifications to show.");
                    return;
                }

                // The event carries no notification data. It only signals that at least one stored
                // notice currently passes IsAvailableForUser.
                var eventMessage = new ServicePushNotificationReadyToShow();

                _communicationClient.Schedule(eventMessage);
            }
            catch (Exception ex)
            {
                // Unlike the update check, failures here are logged and swallowed, so nothing
                // propagates to the caller.
                Logger.Verbose("Exception occurred while check notifications to show - {0}", ex);
            }
        }

        /// <summary>
        /// Save push notification to local storage
        /// </summary>
        /// <param name="pushNotification">Push notification content</param>
        public void SavePushNotification(PushNotification pushNotification)
        {
            try
            {
                Logger.Verbose("Save push notificaton - started.");

                if (pushNotification == null)
                {
                    Logger.Verbose("push notification - is null. Exit");
                    return;
                }

                // The stored list is read and the new copy is saved under one lock. This stops a
                // concurrent RemovePushNotification from setting Removed between the read and the
                // save.
                lock (_lockObject)
                {
                    var allPushNotifications = _preferencesService.GetPushNotifications();

                    if (allPushNotifications != null)
                    {
                        // Matches by NotificationId. If the stored copy was dismissed, the
                        // incoming copy inherits Removed = true. For example, if "A" was removed
                        // locally and the server sends "A" again, it is saved as removed and
                        // GetAllPushNotifications keeps filtering it out.
                        var notificationInStorage = allPushNotifications.FirstOrDefault(n => n.NotificationId == pushNotification.NotificationId);
                        if (notificationInStorage != null && notificationInStorage.Removed)
                        {
                            pushNotification.Removed = true;
                        }
                    }

                    _preferencesService.SavePushNotification(pushNotification);
                }

                Logger.Verbose("Save push notificaten - completed.");
            }
            catch (Exception ex)
            {
                Logger.Verbose("Error occurred while saving push notification {0}.", ex);
                throw;
            }
        }

        /// <summary>
        /// Removes first on push notification
        /// </summary>
        /// <returns>Push notifictaion content</returns>
        public PushNotification PopPushNotificationToShow()
        {
            try
            {
                Logger.Verbose("Pop push notificaton to show - started.");

                // The candidate list keeps the order of the store, minus removed, expired and
                // filtered-out entries.
                var pushNotificationsToShow = GetPushNotificationsToShow();

                if (CollectionUtils.IsNullOrEmpty(pushNotificationsToShow))
                {
                    Logger.Verbose("There no notifications to show, returns null.");
                    return null;
                }

                // Only the first candidate in store order is returned. Later ones are reached by
                // repeated calls, because each pop marks its notice removed.
                var pushNotificationToShow = pushNotificationsToShow.First();

                // Substitute application id and version in document
                FormatDocument(pushNotificationToShow);

                // Marks the notice removed so the next pop moves on to the next candidate. The
                // lookup inside matches by id against a fresh read of non-removed notices.
                RemovePushNotification(pushNotificationToShow.NotificationId);

                Logger.Verbose("Pop push notificaton to show - completed. Id - {0}", pushNotificationToShow.NotificationId);

                return pushNotificationToShow;
            }
            catch (Exception ex)
            {
                Logger.Warn("Pop push notificaton to show - exception. {0}", ex);

                // An error and an empty result both give null, so the caller cannot tell them
                // apart.
                return null;
            }
        }

        /// <summary>
        /// Substitutes application id and version in document
        /// </summary>
        /// <param name="pushNotificationToShow"></param>
        internal void FormatDocument(PushNotification pushNotificationToShow)
        {
            // The document is decoded before the substitution below, so the inserted id and
            // version go in as they are and never pass through the decoder. The object is changed
            // in place.
            pushNotificationToShow.DocumentHtml = WebUtility.HtmlDecode(pushNotificationToShow.DocumentHtml);

            var applicationId = ApplicationUtils.ApplicationId;
            var version = ApplicationUtils.ShownVersion;

            // Replace swaps every occurrence of each placeholder. For example, "v${version}" with
            // ShownVersion "2.1" becomes "v2.1".
            pushNotificationToShow.DocumentHtml =
                pushNotificationToShow.DocumentHtml
                    .Replace(APP_ID_TEMPLATE, applicationId)
                    .Replace(VERSION_TEMPLATE, version);
        }

        /// <summary>
        /// Gets all push notifications, which are not deleted and expired
        /// </summary>
        /// <returns>Push notifications</returns>
        public List<PushNotification> GetAllPushNotifications()
        {
            try
            {
                Logger.Verbose("Get all push notifications - started.");

                lock (_lockObject)
                {
                    // Purging inside the lock before the read means the returned list never
                    // includes a notice whose EndTime passed before this call.
                    RemoveExpiredPushNotifications();

                    var allPushNotifications = _preferencesService.GetPushNotifications();
                    // Entries marked removed are hidden here, but they stay in the store until
                    // they expire. This is what lets SavePushNotification carry their Removed flag
                    // forward.
                    return allPushNotifications.Where(n => !n.Removed).ToList();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while get all push notifications - {0}", ex);
                throw;
            }
        }

        /// <summary>
        /// Delete push notification from local storage
        /// </summary>
        /// <param name="notificationId">Notification id</param>
        public void RemovePushNotification(string notificationId)
        {
            try
            {
                Logger.Verbose("Remove push notificaion with id - {0} - started.", notificationId);

                if (string.IsNullOrEmpty(notificationId))
                {
                    Logger.Verbose("Notification id is null or empty. Exit.");
                    return;
                }

                // Re-entrant: GetAllPushNotifications on the next line takes the same lock again
                // on this thread.
                lock (_lockObject)
                {
                    // The search runs only over non-removed, non-expired notices. Removing an id
                    // that is already removed, or that has expired, is logged as not found and
                    // does nothing.
                    var savedNotification = GetAllPushNotifications().FirstOrDefault(n => n.NotificationId == notificationId);
                    if (savedNotification == null)
                    {
                        Logger.Verbose("Notifiation {0} not found in database. Exit", notificationId);
                        return;
                    }

                    // This is a soft delete. The record is kept, flagged, so that a re-download of
                    // the same id stays hidden.
                    savedNotification.Removed = true;

                    _preferencesService.SavePushNotification(savedNotification);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while remove push notification from storage - {0}.", ex);
                throw;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Checks, if user can see push notification
        /// </summary>
        /// <param name="pushNotification"><see cref="PushNotification"/></param>
        /// <returns></returns>
        internal bool IsAvailableForUser(PushNotification pushNotification)
        {
            // One timestamp is used for both the days-left check and the time-window check, so the
            // two checks agree on "now".
            var appTime = DateTimeUtils.Now;

            /* Filter by license statuses (the notice holds the Commons enums, the licence the Global ones: same values) */
            if (pushNotification.LicenseStatuses != null && pushNotification.LicenseStatuses.Any() &&
                !pushNotification.LicenseStatuses.Contains((Sollenix.Commons.Model.License.LicenseStatus)_licenseService.LicenseInfo.Status))
            {
                // A null or empty status list places no restriction. Otherwise the license's
                // current status must be in the list; the cast maps the enum by its numeric value.
                return false;
            }

            /* Filter by license type */
            if (pushNotification.LicenseTypes != null && pushNotification.LicenseTypes.Any() &&
                !pushNotification.LicenseTypes.Contains((Sollenix.Commons.Model.License.LicenseType)_licenseService.LicenseInfo.LicenseType))
            {
                // Same rule for license type: a null or empty list places no restriction.
                return false;
            }

            /* Filter by days left */
            var daysLeftStartInterval = pushNotification.DaysLeftStartInterval ?? Int32.MinValue;
            // A missing bound becomes the extreme int value, which leaves that side of the
            // interval open.
            var daysLeftEndInterval = pushNotification.DaysLeftEndInterval ?? Int32.MaxValue;

            // The result is fractional. If the license has no expiration date, GetValueOrDefault
            // gives DateTime.MinValue, so daysLeft is a very large negative number. That value
            // only passes when DaysLeftStartInterval is null.
            var daysLeft =
                (_licenseService.LicenseInfo.ExpirationDate.GetValueOrDefault() - appTime).TotalDays;
            // Both bounds are inclusive. For example, with the interval [0, 14], a license
            // expiring in 10.5 days passes, and one expiring in 14.2 days fails.
            if (daysLeft < daysLeftStartInterval || daysLeft > daysLeftEndInterval)
            {
                return false;
            }

            /* Filter by start and end time */
            var startTime = pushNotification.StartTime ?? DateTime.MinValue;
            // Null times leave the window open on that side.
            var endTime = pushNotification.EndTime ?? DateTime.MaxValue;

            // Both ends are exclusive. For example, a notice whose StartTime is exactly now is not
            // shown yet.
            return startTime < appTime && endTime > appTime;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets all push notifications which can be shown at the current moment
        /// </summary>
        /// <returns>Push notifications list</returns>
        private List<PushNotification> GetPushNotificationsToShow()
        {
            Logger.Verbose("Get push notification to show - started.");

            var allPushNotifications = GetAllPushNotifications();

            var availablePushNotifications = new List<PushNotification>();

            // Filtering keeps the store order, which PopPushNotificationToShow relies on when it
            // takes the first element.
            foreach (var notification in allPushNotifications)
            {
                if (IsAvailableForUser(notification))
                {
                    availablePushNotifications.Add(notification);
                }
            }

            Logger.Verbose("Get push notification to show - completed.");

            return availablePushNotifications;
        }

        /// <summary>
        /// Delete expired push notification from local storage
        /// </summary>
        private void RemoveExpiredPushNotifications()
        {
            Logger.Verbose("Remove expired push notification from local storage - started.");

            // This reads the raw store, removed entries included, so expired removed notices are
            // deleted too.
            var allPushNotifications = _preferencesService.GetPushNotifications();

            var checkTime = DateTimeUtils.Now;

            if (CollectionUtils.IsNullOrEmpty(allPushNotifications))
            {
                Logger.Verbose("All push notification - is empty. Remove expirted - exit.");
                return;
            }

            foreach (var notification in allPushNotifications)
            {
                // EndTime is nullable. A lifted comparison with null is false, so a notice without
                // an EndTime is never purged here.
                if (notification.EndTime < checkTime)
                {
                    Logger.Verbose("Notification with id {0} - expired. Delete notification.", notification.NotificationId);

                    // This is a hard delete, unlike the Removed flag. Once deleted, a later
                    // download of the same id would no longer inherit Removed.
                    _preferencesService.DeletePushNotification(notification.NotificationId);
                }
            }
        }

        /// <summary>
        /// Validates push notification before save it into local storage
        /// </summary>
        /// <param name="pushNotificationDto"><see cref="PushNotificationDto"/></param>
        /// <returns></returns>
        private static bool IsValid(PushNotificationDto pushNotificationDto)
        {

            if (pushNotificationDto == null)
            {
                Logger.Verbose("Push notification - is null. Exit.");
                return false;
            }

            if (string.IsNullOrEmpty(pushNotificationDto.NotificationId))
            {
                Logger.Verbose("Push notification id - is empty. Exit.");
                return false;
            }

            // A missing EndTime counts as never expiring. A notice is rejected only when its end
            // is strictly before now.
            var endTime = pushNotificationDto.EndTime ?? DateTime.MaxValue;
            if (endTime < DateTimeUtils.Now)
            {
                Logger.Verbose("push notification - expired. Exit");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets push notification dto list from backend server
        /// </summary>
        /// <returns>List of <see cref="PushNotificationDto"/></returns>
        private List<PushNotificationDto> GetPushNotificationsDto()
        {
            // Notifications are requested for the running application's id only.
            var applicationId = ApplicationUtils.ApplicationId;

            return _backendClient.GetPushNotifications(applicationId);
        }

        #endregion
    }
}

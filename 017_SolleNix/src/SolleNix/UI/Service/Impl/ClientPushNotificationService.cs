/*
 * Holds back a service push notification until the user is active. When the service announces a
 * notification, a repeating timer is started. On each tick the timer compares the user's idle
 * count with a threshold. Once the user is active, it stops the timer, fetches the notification
 * through the API client, converts it to the UI form and publishes it on the hub. A non-null
 * m_CheckForActiveUserTimer marks a pending wait.
 */
using System;
using System.Runtime;
using Sollenix.Global.Model.Application;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using Sollenix.UI.Helpers;
using Sollenix.UI.Model;
using SolleNix.Utils.Base.Logging;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
    public class ClientPushNotificationService
    {
        /// <summary>
        /// Threshold compared directly with UserInputHelper.GetIdleTickCount(). Any value below it
        /// counts as an active user.
        /// </summary>
        private const int MAX_IDLE_SECONDS = 30000; // 30 sec.

        /// <summary>
        /// System.Timers.Timer takes its interval in milliseconds and by default fires repeatedly
        /// until it is stopped, so the check repeats every interval.
        /// </summary>
        private const int CHECK_FOR_ACTIVE_USER_INTERVAL = 60000; // 60 sec.

        private readonly IUiApplicationApiClient m_ApiClient;

        private System.Timers.Timer m_CheckForActiveUserTimer;

        public ClientPushNotificationService(IUiApplicationApiClient apiClient)
        {
            m_ApiClient = apiClient;

            // The subscription token is not kept and the message content is ignored. Only the fact
            // that a notification is ready matters.
            ClientServiceLocator.Hub.Subscribe<ServicePushNotificationReadyToShow>(
                serviceMessage =>
                {
                    ScheduleWaitForActiveUser();
                });
        }

        private void ScheduleWaitForActiveUser()
        {
            // Further ready messages during a wait do not start a second timer. The pending wait
            // fetches whatever notification the service returns when it ends.
            if (m_CheckForActiveUserTimer != null)
            {
                Logger.Verbose("ClientPushNotificationService. Check for active user job is already scheduled.");
                return;
            }

            Logger.Verbose("ClientPushNotificationService. Scheduling check for active user job.");

            m_CheckForActiveUserTimer = new System.Timers.Timer(CHECK_FOR_ACTIVE_USER_INTERVAL);
            // Elapsed is raised on a thread-pool thread, so WaitForActiveUser runs off the thread
            // that scheduled it.
            m_CheckForActiveUserTimer.Elapsed += (sender, args) => { WaitForActiveUser(); };
            m_CheckForActiveUserTimer.Start();

            Logger.Verbose("ClientPushNotificationService. Check for active user job successfully scheduled.");
        }

        private void WaitForActiveUser()
        {
            try
            {
                // When the user is idle nothing happens and the timer fires again. Example: an
                // idle count of 45000 is not below 30000, so the check repeats one interval later.
                if (UserInputHelper.GetIdleTickCount() < MAX_IDLE_SECONDS)
                {
                    // The timer is stopped before fetching. A null result, a failed conversion or
                    // an exception in the fetch therefore ends the wait, and only a new
                    // ServicePushNotificationReadyToShow starts another.
                    StopWaitingTimer();

                    PushNotification serviceNotification = m_ApiClient.GetPushNotificationToShow();
                    if (serviceNotification == null)
                    {
                        Logger.Verbose("ClientPushNotificationService. No push notification to show. Skip it.");
                        return;
                    }

                    PushNotificationUI clientNotification = serviceNotification.ToPushNotificationUI();
                    if (clientNotification == null)
                    {
                        Logger.Error("ClientPushNotificationService. Could not convert notification from service to client form.");
                        return;
                    }

                    ClientPushNotificationReadyToShowMessage clientMessage = new ClientPushNotificationReadyToShowMessage
                    {
                        PushNotificationToShow = clientNotification,
                    };

                    ClientServiceLocator.Hub.Publish(clientMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. If the idle check itself throws, the timer
                // has not been stopped, so the next tick tries again.
                Logger.Verbose("ClientPushNotificationService. Unhandled exception in wait for active user job.", ex);
            }
        }

        private void StopWaitingTimer()
        {
            try
            {
                if (m_CheckForActiveUserTimer == null)
                {
                    return;
                }

                m_CheckForActiveUserTimer.Stop();
                m_CheckForActiveUserTimer.Dispose();
            }
            catch (Exception)
            {
                // Do nothing.
            }
            finally
            {
                // The field is cleared even if Stop or Dispose throws, so
                // ScheduleWaitForActiveUser can create a fresh timer later.
                m_CheckForActiveUserTimer = null;
            }
        }
    }
}

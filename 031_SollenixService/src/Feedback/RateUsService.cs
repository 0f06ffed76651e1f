/*
 * Decides when to ask the user for a rating, based on total work time, and publishes the dialog
 * message through the communication service. Total work time is the SessionsResult stored in the
 * shared RateUsInfo plus the current session's duration. UpdateElapsedSessionTime folds a
 * session's duration into the stored total. Developer config can seed the total with a number of
 * days, or replace the day schedule with a minute threshold. PublishRateUsDialogMessage records
 * the current day count so the dialog is not offered again that day.
 */
namespace Sollenix.Service.Feedback
{
    using Sollenix.Commons;
    using Sollenix.Global.Model.Feedback;
    using Sollenix.Ipc.Events;
    using Sollenix.Service.Session;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Client;

    using System;

    public class RateUsService : IRateUsService
    {
        /// <summary>
        /// The day schedule: day 3, then day 37 (34 + 3), then every 61 days after that (98, 159,
        /// ...).
        /// </summary>
        private const int SessionFirstLaunch = 3;
        private const int SessionSecondLaunch = 34;
        private const int IntervalDay = 61;
        private const int NotSetValue = -1;

        private static readonly InstanceDeveloperConfigUtils DeveloperConfig =
            DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils;

        private readonly IWorkSessionService workSessionService;
        private readonly ICommunicationService communicationService;
        private readonly IRateUsServiceState rateUsServiceState;

        public RateUsService(IWorkSessionService workSessionService, ICommunicationService communicationService, IRateUsServiceState rateUsServiceState)
        {
            this.communicationService = communicationService;
            this.rateUsServiceState = rateUsServiceState;
            this.workSessionService = workSessionService;
        }

        /// <summary>
        /// The developer override is applied before anything is read, so a seeded total is already
        /// counted in this check. Days are truncated, so 3.9 days counts as day 3.
        /// </summary>
        public bool IsTimeToPublishRateUsDialogMessage()
        {
            this.UpdateServiceWorkTime();

            if (this.rateUsServiceState.RateUsInfo.IsFeedbackAlreadyGiven)
            {
                return false;
            }

            var rateUsTime = DeveloperConfig.GetRateUsDialogTime();
            if (rateUsTime != NotSetValue)
            {
                // The threshold is in minutes and is met once total minutes reach it. This path
                // does not look at LastShowDialogDaysCount, so it keeps returning true after the
                // threshold.
                return this.IntervalTimeElapsed(rateUsTime);
            }

            var serviceWorkDays = (int)this.GetSessionsResult().TotalDays;

            return this.IntervalDayElapsed(serviceWorkDays, this.rateUsServiceState.RateUsInfo.LastShowDialogDaysCount);
        }

        public void UpdateElapsedSessionTime()
        {
            var rateUsInfo = this.rateUsServiceState.RateUsInfo;

            // Nothing is stored once feedback has been given, because the dialog will never be
            // shown again.
            if (rateUsInfo == null || rateUsInfo.IsFeedbackAlreadyGiven)
            {
                Logger.Verbose("[RateUsService.UpdateRateUsSessionsResult] The updating of the SessionsResult aborted.");
                return;
            }

            var sessionDuration = this.workSessionService.SessionDuration;
            if (sessionDuration == new TimeSpan())
            {
                Logger.Verbose("[RateUsService.UpdateRateUsSessionsResult] The updating of the SessionsResult aborted because sessionDuration is empty.");
                return;
            }

            // A missing stored total counts as zero, so the first session's duration becomes the
            // whole total.
            var sessionsResult = (rateUsInfo.SessionsResult ?? new TimeSpan()) + sessionDuration;
            rateUsInfo.SessionsResult = sessionsResult;

            // Assigning the property again is what persists it, because the state setter saves to
            // preferences.
            this.rateUsServiceState.RateUsInfo = rateUsInfo;
        }

        public void PublishRateUsDialogMessage()
        {
            // update the rate us sessions result before publish
            this.UpdateElapsedSessionTime();

            var rateUsInfo = this.rateUsServiceState.RateUsInfo;
            // Stores the truncated day count that IntervalDayElapsed compares against, so further
            // checks on the same day return false.
            rateUsInfo.LastShowDialogDaysCount = (int)this.GetSessionsResult().TotalDays;
            this.rateUsServiceState.RateUsInfo = rateUsInfo;

            var rateUsDialogMessage = new ServiceShowRateUsDialogMessage();
            this.communicationService.Publish(rateUsDialogMessage);
        }

        private TimeSpan GetSessionsResult()
        {
            return (this.rateUsServiceState.RateUsInfo.SessionsResult ?? new TimeSpan()) + this.workSessionService.SessionDuration;
        }

        private bool IntervalTimeElapsed(int time)
        {
            var workTime = (int)this.GetSessionsResult().TotalMinutes;

            if (time > workTime)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Worked examples: day 10 gives remainder -27, and -27 % 61 is not 0, so false. Day 98
        /// gives remainder 61, which is 0 mod 61, so true. Days before 3 and days 4 to 36 give
        /// negative remainders that are never multiples of 61.
        /// </summary>
        private bool IntervalDayElapsed(int workDays, int lastShowDialogDaysCount)
        {
            if (lastShowDialogDaysCount == workDays)
            {
                Logger.Verbose("[RateUsService.IntervalDayElapsed] The notification has already been displayed this day.");
                return false;
            }

            // first launch
            if (workDays == SessionFirstLaunch)
            {
                Logger.Verbose("[RateUsService.IntervalTimeElapsed] First Launch Event Session: {0}", workDays);
                return true;
            }

            const int interval = SessionSecondLaunch;

            // second launch
            if (workDays == interval + SessionFirstLaunch)
            {
                Logger.Verbose("[RateUsService.IntervalTimeElapsed] Second Launch Event Session: {0}", workDays);
                return true;
            }

            var remainder = workDays - (interval + SessionFirstLaunch);

            // third and more
            if (remainder % IntervalDay == 0)
            {
                Logger.Verbose("[RateUsService.IntervalTimeElapsed] Third launch and higher: {0} days elapsed", remainder);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Seeds the stored total with the configured number of days only when no total exists yet.
        /// Later calls find a total and leave it alone, so the seed is applied once.
        /// </summary>
        private void UpdateServiceWorkTime()
        {
            var serviceWorkTimeDay = DeveloperConfig.GetServiceWorkTimeDay();
            if (serviceWorkTimeDay == NotSetValue)
            {
                return;
            }

            var testRateUsSessionsResult = new TimeSpan(serviceWorkTimeDay, 0, 0, 0);

            var rateUsInfo = this.rateUsServiceState.RateUsInfo;
            if (rateUsInfo != null && rateUsInfo.SessionsResult != null)
            {
                Logger.Verbose("[RateUsService.UpdateServiceWorkTime] Test SessionsResult not updated");
                return;
            }

            if (rateUsInfo == null || rateUsInfo.SessionsResult == null)
            {
                rateUsInfo = new RateUsInfo { SessionsResult = new TimeSpan() };
            }

            rateUsInfo.SessionsResult += testRateUsSessionsResult;
            this.rateUsServiceState.RateUsInfo = rateUsInfo;
        }
    }
}

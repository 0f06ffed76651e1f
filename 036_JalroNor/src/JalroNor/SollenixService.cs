/*
 * Hosts the program as a Windows service. OnStart launches a background thread that starts
 * ServerServiceLocator and then blocks on an AutoResetEvent. OnStop and OnShutdown both go through
 * FinishWork, which stops the locator and then signals that event. The released thread hands
 * NeedBeBeenFinished, which exits the process, to ThreadingUtils.Delay. Power events reset the
 * JobManager timer, and resume statuses also publish a throttled filtering-reload message. Session
 * unlocks do both.
 */
namespace JalroNor
{
    using System;
    using System.ComponentModel;
    using System.ServiceProcess;
    using System.Threading;

    using SolleNix.Utils;
    using SolleNix.Utils.Base.Files;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Jobs;
    using SolleNix.Utils.Threading;

    using Sollenix.Commons.Application;
    using Sollenix.Commons.Settings;
    using Sollenix.Service;
    using Sollenix.Service.Filtering;
    using Sollenix.Service.Jobs;

    using Strings;

    public class SollenixService : ServiceBase
    {
        #region Constants

        /// <summary>
        /// Becomes the TimeSpan given to ThreadingUtils.Delay along with NeedBeBeenFinished once
        /// Init is released.
        /// </summary>
        private const int LogDelayInSeconds = 30;

        #endregion

        #region Fields

        /// <summary>
        /// Created in the constructor and started in OnStart, so OnStart returns without waiting
        /// for ServerServiceLocator.Start.
        /// </summary>
        private readonly Thread _startingThread;

        /// <summary>
        /// Created unsignaled. Init waits on it after startup and FinishWork sets it, so the worker
        /// moves on only after a stop or shutdown.
        /// </summary>
        private readonly AutoResetEvent _wait;

        private IContainer components;

        #endregion

        #region Constructors and Destructors

        public SollenixService()
        {
            Logger.Info(StringTable.GetString2(), ApplicationUtils.GetProductVersionFromFileMeta());
            Logger.Flush();

            this._startingThread = new Thread(this.Init);
            this._wait = new AutoResetEvent(false);

            this.InitializeComponent();

            FileUtils.DeleteQuietly(Locations.PendingFlagFile);

            // Without these flags the service control manager does not deliver OnPowerEvent or
            // OnSessionChange.
            CanHandlePowerEvent = true;
            CanHandleSessionChangeEvent = true;

            Logger.Info(StringTable.GetString3());
        }

        #endregion

        #region Methods

        private void Init()
        {
            try
            {
                Logger.Info(StringTable.GetString4());

                // This exception is caught below and only logged, so the thread ends without
                // starting the locator while the service keeps running.
                if (ServerServiceLocator.IoC == null)
                {
                    throw new Exception(StringTable.GetString5());
                }

                ServerServiceLocator.Start();

                Logger.Info(StringTable.GetString6());

                // Blocks the worker until FinishWork sets _wait from OnStop or OnShutdown.
                this._wait.WaitOne();

                Logger.Info(StringTable.GetString7());

                ThreadingUtils.Delay(this.NeedBeBeenFinished, TimeSpan.FromSeconds(LogDelayInSeconds));
            }
            catch (Exception ex)
            {
                Logger.Info(StringTable.GetString8(), ex);
            }
        }

        private void ResetJobsTimer()
        {
            ServerServiceLocator.IoC.Resolve<JobManager>().ResetTimer();
        }

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            Logger.Info(StringTable.GetString9(), powerStatus);

            // Every power status resets the timer. Only resume statuses also reach
            // ResetFilteringThrottled through HandlePowerStatus.
            this.ResetJobsTimer();

            this.HandlePowerStatus(powerStatus);

            return base.OnPowerEvent(powerStatus);
        }

        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            Logger.Info(StringTable.GetString10(), changeDescription.Reason);

            // Only SessionUnlock triggers work; every other reason is just logged.
            if (changeDescription.Reason == SessionChangeReason.SessionUnlock)
            {
                this.ResetJobsTimer();
                ResetFilteringThrottled();
            }

            base.OnSessionChange(changeDescription);
        }

        private void HandlePowerStatus(PowerBroadcastStatus status)
        {
            // The three resume statuses request a reload. Any other status, such as Suspend,
            // matches no case and does nothing.
            switch (status)
            {
                case PowerBroadcastStatus.ResumeAutomatic:
                case PowerBroadcastStatus.ResumeCritical:
                case PowerBroadcastStatus.ResumeSuspend:
                    ResetFilteringThrottled();
                    break;
            }
        }

        private static void ResetFilteringThrottled()
        {
            // All callers share one StringTable key and a 2-second span, so a resume and an unlock
            // close together go to ThrottleEvent under the same key.
            ThrottleEvent.Throttle(StringTable.GetString11(), ResetFilteringThreadSafeOnUserActions, TimeSpan.FromSeconds(2));
        }

        private void FinishWork()
        {
            try
            {
                Logger.Info(StringTable.GetString12());

                // If Stop throws, the catch below only logs a warning and _wait stays unset,
                // leaving Init blocked.
                ServerServiceLocator.Stop();

                this._wait.Set();

                Logger.Info(StringTable.GetString13());

                Logger.Flush();
            }
            catch (Exception ex)
            {
                Logger.Warn(StringTable.GetString14(), ex);
                Logger.Flush();
            }
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                Logger.Info(StringTable.GetString15(), StringUtils.Join(StringTable.GetString16(), args));
                Logger.Flush();

                base.OnStart(args);

                // Runs before the thread starts so the log level is already set when Init logs.
                InitDebugMode(args);

                this._startingThread.Start();
            }
            catch (Exception ex)
            {
                Logger.Fatal(StringTable.GetString17(), ex);
                // Rethrowing after logging lets the service control manager see the start failure.
                throw;
            }
        }

        protected override void OnStop()
        {
            try
            {
                Logger.Info(StringTable.GetString18());

                base.OnStop();

                this.FinishWork();
            }
            catch (Exception ex)
            {
                Logger.Fatal(StringTable.GetString19(), ex);
                throw;
            }
        }

        protected override void OnShutdown()
        {
            try
            {
                Logger.Info(StringTable.GetString20());

                base.OnShutdown();

                this.FinishWork();
            }
            catch (Exception ex)
            {
                Logger.Fatal(StringTable.GetString21(), ex);
                throw;
            }
        }

        private static void InitDebugMode(string[] args)
        {
            // Any non-null array, even an empty one, switches logging to Debug. Only null leaves
            // the level unchanged.
            if (args == null)
            {
                return;
            }

            Logger.Level = LogLevel.Debug;
        }

        private void NeedBeBeenFinished()
        {
            Logger.Info(StringTable.GetString22());
            Logger.Flush();

            // Exit code 0 ends the whole process, including threads still running.
            Environment.Exit(0);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from the constructor after the thread and event exist. It sets ServiceName from
        /// StringTable.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();

            this.ServiceName = StringTable.GetString23();
        }

        private static void ResetFilteringThreadSafeOnUserActions()
        {
            // Publishing the message is the only work done when the throttle fires. Hub
            // subscribers receive it.
            ServerServiceLocator.Hub.Publish(new ForcedFilteringReloadNeededMessage());
        }
    }
}

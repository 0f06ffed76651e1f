/*
 * Keeps the UI's connection to the background service alive. A polling thread starts in the
 * constructor and first ticks after 3 seconds, then every 500 ms. On each tick it reconnects when
 * the app is not exiting, the singleton mutex exists and the client is disconnected. Hub messages
 * resume polling on a disconnect or connection error and pause it on connection success.
 * FixConnection restarts the Windows service and reconnects, and it shares a lock with the polling
 * tick so the two never connect at once. StartProtection and StopProtection forward to the API
 * client, and DelayedStart schedules a start that StartProtection cancels.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Ipc.Client;
using Sollenix.UI.Events;
using Sollenix.UI.Exceptions;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Threading;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.UI.Service.Impl
{
    public class ClientProtectionService : IClientProtectionService
    {
        #region Constants

        /// <summary>
        /// Base period in milliseconds: each tick is one period apart, and the first tick waits six
        /// periods, 6 × 500 = 3000 ms.
        /// </summary>
        private const int POLLING_PERIOD = 500;
        private static readonly TimeSpan POLLING_THREAD_INTERVAL = TimeSpan.FromMilliseconds(POLLING_PERIOD);
        private static readonly TimeSpan POLLING_THREAD_INITIAL_DELAY = TimeSpan.FromMilliseconds(POLLING_PERIOD * 6);
        private static readonly TimeSpan POLLING_THREAD_STOP_TIMEOUT = TimeSpan.FromSeconds(2);

        #endregion

        #region Fields

        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly PollingThread m_ServerPollingThread;
        private readonly IClientWindowsService m_ClientWindowsService;
        /// <summary>
        /// Serialises FixConnection and OnPollingTimerTick, so a manual repair and an automatic
        /// reconnect never run ClientServiceLocator.Connect at the same time.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        #endregion

        #region Fields

        /// <summary>
        /// Token source of the most recent DelayedStart. It is null until DelayedStart is first
        /// called, which is why StartProtection cancels it with a null-conditional.
        /// </summary>
        private CancellationTokenSource m_DelayedReloadCancellationTokenSource;

        #endregion

        #region .ctor

        public ClientProtectionService(IUiApplicationApiClient apiClient, TinyMessenger.ITinyMessengerHub hub,
            IClientWindowsService clientWindowsService)
        {
            m_ApiClient = apiClient;
            m_ClientWindowsService = clientWindowsService;

            // Disconnect and connection-error messages both resume polling so the tick looks for a
            // lost connection again, while a success message below pauses it.
            hub.Subscribe<DisconnectedMessage>(message => { OnConnectionError(); });

            hub.Subscribe<ClientConnectionErrorMessage>(message => { OnConnectionError(); });

            hub.Subscribe<ClientConnectionSuccessMessage>(message => { OnConnectionSuccess(); });

            m_ServerPollingThread = new PollingThread(OnPollingTimerTick, POLLING_THREAD_INTERVAL,
                POLLING_THREAD_STOP_TIMEOUT, POLLING_THREAD_INITIAL_DELAY, nameof(ClientProtectionService));

            // Started here, so polling runs from construction onward, after the initial delay.
            m_ServerPollingThread.Start();
        }

        /// <summary>
        /// Restarts the Windows service and reconnects: a service in any state other than Stopped
        /// is stopped first and then started, so a running service goes through a full stop-start
        /// cycle. Every exception, including the one for a missing service, is caught below and
        /// logged as a warning, so callers see no failure.
        /// </summary>
        public void FixConnection()
        {
            lock (m_SyncRoot)
            {
                try
                {
                    Logger.Info($"[{nameof(ClientProtectionService)}.{nameof(FixConnection)}]: Entered method");

                    if (!m_ClientWindowsService.IsServiceExists)
                        throw new CriticalServiceException("Sollenix service is not installed");

                    if (m_ClientWindowsService.WindowsServiceStatus != ServiceControllerStatus.Stopped)
                    {
                        Logger.Warn($"[{nameof(ClientProtectionService)}.{nameof(FixConnection)}]: Sollenix service was running. Stopping service...");
                        m_ClientWindowsService.StopWindowsService(true, TimeSpan.Zero);
                    }

                    if (m_ClientWindowsService.WindowsServiceStatus != ServiceControllerStatus.Running)
                    {
                        Logger.Warn($"[{nameof(ClientProtectionService)}.{nameof(FixConnection)}]: Sollenix service was stopped. Starting service...");
                        m_ClientWindowsService.StartWindowsService(true, TimeSpan.Zero);
                    }

                    // Runs under the same lock as the polling tick, which waits until this repair
                    // finishes.
                    ClientServiceLocator.Connect();

                    Logger.Info($"[{nameof(ClientProtectionService)}.{nameof(FixConnection)}]: Exited method");
                }
                catch (Exception ex)
                {
                    Logger.Warn($"[{nameof(ClientProtectionService)}.{nameof(FixConnection)}]: Connection error", ex);
                }
            }
        }

        #endregion

        #region Implementation of IClientProtectionService

        public void Dispose()
        {
            m_ServerPollingThread.Dispose();
        }

        /// <summary>
        /// Start protection.
        /// </summary>
        public void StartProtection()
        {
            try
            {
                Logger.Info($"[{nameof(ClientProtectionService)}.{nameof(StartProtection)}]: Protection was started");

                m_ApiClient.StartProtection();
                // Reached only after the API call succeeds, so a failed start leaves a scheduled
                // delayed start pending.
                m_DelayedReloadCancellationTokenSource?.Cancel();

                Logger.Info($"[{nameof(ClientProtectionService)}.{nameof(StartProtection)}]: Protection is started");
            }
            catch (Exception ex)
            {
                Logger.Error($"[{nameof(ClientProtectionService)}.{nameof(StartProtection)}]: Failed to start protection: {ex}");
                // Rethrown after logging, unlike FixConnection, so the caller must handle the
                // failure.
                throw;
            }
        }

        public void DelayedStart(TimeSpan delay)
        {
            // Each call replaces the field with a new source, and StartProtection cancels only the
            // one stored last.
            m_DelayedReloadCancellationTokenSource = new CancellationTokenSource();
            ThreadingUtils.Delay(StartProtection, delay, m_DelayedReloadCancellationTokenSource.Token);
        }

        /// <summary>
        /// Stop protection.
        /// </summary>
        public void StopProtection()
        {
            try
            {
                Logger.Info($"[{nameof(ClientProtectionService)}.{nameof(StopProtection)}]: Stop protection");
                m_ApiClient.StopProtection();
                Logger.Info($"[{nameof(ClientProtectionService)}.{nameof(StopProtection)}]: Protection is stopped");
            }
            catch (Exception ex)
            {
                Logger.Error($"[{nameof(ClientProtectionService)}.{nameof(StopProtection)}]: Failed to stop protection: {ex}");
                throw;
            }
        }

        #endregion

        #region Tasks

        /// <summary>
        /// Pulling event of server's availability.
        /// If server is not initialized, task try to initialize server.
        /// </summary>
        private void OnPollingTimerTick()
        {
            lock (m_SyncRoot)
            {
                try
                {
                    // There are three early exits: the app is shutting down, the singleton mutex
                    // is gone, or a connection already exists. Only a running, disconnected app
                    // goes on to reconnect.
                    if (ClientServiceLocator.IsExiting ||
                        !IpcUtils.IsSingletonMutexExists(Sollenix.Commons.Constants.SINGLETON_MUTEX_ID) ||
                        ClientServiceLocator.IsConnected)
                        return;

                    Logger.Info(
                        $"[{nameof(ClientProtectionService)}.{nameof(OnPollingTimerTick)}]: Lost connection to server");

                    // Polling stays paused while Connect runs. The finally resumes it only when
                    // the client is still disconnected, so a successful connect leaves polling
                    // paused until a disconnect or error message resumes it.
                    m_ServerPollingThread.Pause();
                    try
                    {
                        ClientServiceLocator.Connect();
                        Logger.Info($"[{nameof(ClientProtectionService)}.{nameof(OnPollingTimerTick)}]: Connected to server");
                    }
                    finally
                    {
                        if (!ClientServiceLocator.IsConnected)
                        {
                            m_ServerPollingThread.Resume();
                        }
                    }
                }
                catch (ObjectDisposedException ex)
                {
                    // ObjectDisposedException and ThreadAbortException both leave polling paused,
                    // while other exceptions are not caught here and leave the tick.
                    Logger.QuietWarn(ex, $"[{nameof(ClientProtectionService)}.{nameof(OnPollingTimerTick)}]", $"{nameof(ClientServiceLocator.Connect)} failed, pausing polling thread");
                    m_ServerPollingThread.Pause();
                }
                catch (ThreadAbortException ex)
                {
                    Logger.QuietWarn(ex, $"[{nameof(ClientProtectionService)}.{nameof(OnPollingTimerTick)}]", $"{nameof(ClientServiceLocator.Connect)} failed, pausing polling thread");
                    m_ServerPollingThread.Pause();
                }
            }
        }

        private void OnConnectionError()
        {
            m_ServerPollingThread.Resume();
        }

        private void OnConnectionSuccess()
        {
            m_ServerPollingThread.Pause();
        }

        #endregion
    }
}

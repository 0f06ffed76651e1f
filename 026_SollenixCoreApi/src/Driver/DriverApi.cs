/*
 * Starts, reloads and stops a network filtering driver, and removes its UDP-closing rules again
 * after a delay. All calls are serialized on one static lock. The driver service, the rules API
 * and the started flag are static, so every instance shares them and each constructor call
 * replaces the first two. Start and Reload both run StartDriver, which takes an initialization
 * step: native Init for a fresh start, or rule deletion for a reload. On success it saves the
 * configuration and port, and any failure stops the driver and rethrows.
 * CloseEstablishedUdpConnections adds temporary rules and schedules a Reload with the saved
 * settings five minutes later.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using static Sollenix.Core.AGApi.AGNFApi;
using Sollenix.Core.Api.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using Sollenix.CoreApi.ProcessNetwork;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Threading;

#endregion

namespace Sollenix.CoreApi.Driver
{
    public class DriverApi : IDriverApi
    {
        /// <summary>
        /// The lock is static, so it guards the static fields across instances. Monitor locks are
        /// reentrant, so StartDriver locking again inside Start or Reload, and Stop locking inside
        /// StartDriver's catch, do not deadlock.
        /// </summary>
        private static readonly object locker = new object();
        private static readonly TimeSpan closeConnectionPeriod = TimeSpan.FromMinutes(5);
        private static IDriverManagementService driverApi;
        private static INfRulesApi nfRulesApi;
        private static bool isDriverStarted;
        /// <summary>
        /// This is replaced on every UDP-close call, so only the most recently scheduled reset
        /// holds a live token.
        /// </summary>
        private CancellationTokenSource closeConnectionCancellation = new CancellationTokenSource();

        /// <summary>
        /// These are set only after a successful initialization and are what the delayed reset
        /// reloads with.
        /// </summary>
        private DriverConfiguration savedDriverConfiguration;
        private ushort savedProxyListenPort;

        public DriverApi(IDriverManagementService driverManagementService, INfRulesApi nfRulesApi)
        {
            driverApi = driverManagementService;
            DriverApi.nfRulesApi = nfRulesApi;
        }

        /// <summary>
        /// Reload works only while the driver is running. Its initialization step deletes the
        /// current rules, and that call's status decides success the same way native Init's does.
        /// </summary>
        public void Reload(DriverConfiguration driverConfiguration, ushort proxyListenPort)
        {
            Logger.InfoBeforeCall();

            lock (locker)
            {
                if (!isDriverStarted)
                {
                    Logger.Info($"Can't reload driver cause driver isn't started");
                    return;
                }

                // If the status is not success, isDriverStarted becomes false and the catch in
                // StartDriver rethrows.
                StartDriver(nfRulesApi.DeleteRules, driverConfiguration, proxyListenPort);
            }

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// A repeated Start while the driver runs only logs and returns, and it does not apply the
        /// new configuration.
        /// </summary>
        public void Start(string driverName, DriverConfiguration driverConfiguration, ushort proxyListenPort)
        {
            Logger.InfoBeforeCall();

            lock (locker)
            {
                if (isDriverStarted)
                {
                    Logger.Info("Driver already started");
                    return;
                }

                if (string.IsNullOrEmpty(driverName)) throw new ArgumentNullException(nameof(driverName), "Driver file name is empty");

                StartDriver(() => driverApi.Init(driverConfiguration.DriverType), driverConfiguration, proxyListenPort);
            }

            Logger.InfoAfterCall();
        }

        public void InitNfHandlerOptions(INfHandlerConfiguration driverConfiguration)
        {
            driverApi.InitNfHandlerOptions(driverConfiguration);
        }

        /// <summary>
        /// The flag is cleared before the native stop, so the driver counts as stopped even if the
        /// native stop throws. That error is wrapped in InvalidOperationException.
        /// </summary>
        public void Stop()
        {
            lock (locker)
            {
                try
                {
                    if (!isDriverStarted)
                        return;

                    isDriverStarted = false;
                    driverApi.Stop();
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Driver stop error", ex);
                }
            }
        }

        /// <summary>
        /// Each call adds close rules for the given process ids and restarts the five-minute
        /// countdown for removing them.
        /// </summary>
        public void CloseEstablishedUdpConnections(List<uint> pidList)
        {
            lock (locker)
            {
                Logger.InfoBeforeCall();

                NetworkAddressChangedNotifier.TraceProcessIds(pidList);
                nfRulesApi.AddRulesToCloseUdpConnections(pidList);

                // Cancelling the previous token before scheduling means repeated calls within the
                // period leave only the latest reset pending.
                closeConnectionCancellation.Cancel();
                closeConnectionCancellation = new CancellationTokenSource();
                var ct = closeConnectionCancellation.Token;
                ThreadingUtils.Delay(CloseEstablishedUdpConnectionResetRules, closeConnectionPeriod, ct);

                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// The nested lock covers the direct call from CloseEstablishedUdpConnectionResetRules
        /// through Reload as well.
        /// </summary>
        private void StartDriver(Func<NF_STATUS> driverApiInitialize, DriverConfiguration driverConfiguration, ushort proxyListenPort)
        {
            lock (locker)
            {
                try
                {
                    Logger.Info("Driver start");

                    if (driverConfiguration == null) throw new ArgumentNullException(nameof(driverConfiguration), "Driver configuration is empty");

                    if (!driverConfiguration.IsEnabled)
                    {
                        Logger.Info("Driver start cancelled by config");
                        // A disabled configuration leaves isDriverStarted unchanged: it stays true
                        // on Reload and false on Start.
                        return;
                    }

                    var res = driverApiInitialize();
                    var success = res == NF_STATUS.NF_STATUS_SUCCESS;
                    if (success)
                    {
                        driverApi.SetTcpTimeout(0);
                        Logger.Info("Driver start succeeded");

                        // This check runs after initialization has succeeded, so its exception
                        // reaches the catch below while the driver is running.
                        if (driverConfiguration.FilteredApplications == null) throw new ArgumentException("Driver configuration filtered applications are empty", nameof(driverConfiguration));
                        savedDriverConfiguration = driverConfiguration;
                        savedProxyListenPort = proxyListenPort;
                        nfRulesApi.AddRules(driverConfiguration, proxyListenPort, true);
                    }

                    // The flag is set before the failure throw, so Stop in the catch returns early
                    // on an initialization failure.
                    isDriverStarted = success;
                    if (!success)
                    {
                        var message = $"Driver init failed: {res}";
                        Logger.Error(message);
                        throw new StartDriverFailedException(message);
                    }
                }
                catch
                {
                    // On a Reload the flag is still true here, so Stop really stops the driver. On
                    // a first Start it is false, and Stop does nothing.
                    Stop();
                    throw;
                }
            }
        }

        /// <summary>
        /// If the driver was stopped before the delay expired, Reload only logs and returns.
        /// </summary>
        private void CloseEstablishedUdpConnectionResetRules()
        {
            Reload(savedDriverConfiguration, savedProxyListenPort);
        }
    }
}

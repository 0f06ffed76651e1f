using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Product;
using SolleNix.Utils.Workaround;
using Sollenix.Core.Api.Driver;
using System;
using System.Linq;
using System.ServiceProcess;

namespace Sollenix.CoreApi.Driver
{
    public class SolleNixDriverInstaller : ExtendedDriverInstaller
    {
        public SolleNixDriverInstaller()
            : base(ProductType.Sollenix)
        {
        }

        /// <summary>
        /// An empty name from the base installer is treated as a failed start and throws instead of
        /// returning.
        /// </summary>
        public override string Install(DriverType driverType)
        {
            var driverName = base.Install(driverType);
            if (!string.IsNullOrEmpty(driverName))
            {
                Logger.Info("Driver {0} was installed", driverName);
                return driverName;
            }

            throw new StartDriverFailedException(
                string.Format("Failed to start driver with type {0}", driverType));
        }

        /// <summary>
        /// Uninstalls the SolleNix Windows driver.
        /// <para>
        /// The root-cause fix is on the driver side (AG-59230: make the SockFilter
        /// redirect-stream abort/unload bounded so the service-driven unload no longer
        /// blocks 30 min-2 h), and until the new driver ships this is a temporary
        /// workaround. WHY: while the Sock filter driver stops and unloads, its DriverUnload
        /// (DevSock!devsock_free) waits on KeWaitForSingleObject(FileCreatedEvent, 30 min)
        /// then KeWaitForSingleObject(DriversUnloadEvent, 2 h). The service calls
        /// ServiceController.Stop() synchronously and the stop is serialized in one service
        /// process, so those waits block the engine for minutes and freeze protection
        /// reloads/restarts the whole time (every "restart protection" request runs serially
        /// behind the stuck stop). This workaround therefore SKIPS stopping/unloading the
        /// driver while it is still running, so protection restarts are instant. Down side:
        /// the driver stays loaded after uninstall until reboot (the driver cannot be
        /// unloaded via ServiceController.Stop() without tripping the unload waits). If the
        /// driver service is already stopped we fall through to the normal uninstall so we
        /// do not make things worse (the service only calls Uninstall() when it believes the
        /// driver is loaded).
        /// </para>
        /// </summary>
        [TempWorkaround("Temporary stopgap, not a fix. The real root cause is in the SockFilter driver, whose unload (devsock_free) waits for pending AFD IRPs for up to 30 min + 2 h. The service calls ServiceController.Stop() synchronously, so it blocks forever and freezes the whole protection reload (the UI stays on 'Restarting protection...'). This workaround only avoids stopping a running Sock driver and leaves it loaded until reboot; it must be removed once the driver unload is fixed. Root cause: https://issues.example/browse/AG-59230")]
        public override void Uninstall()
        {
            // Leaves a running Sock driver loaded until reboot, because stopping it blocks inside
            // its unload waits.
            if (ShouldSkipDriverUninstallWorkaround())
            {
                Logger.Warn("Skipping driver uninstall (Sock driver is running; it would block for minutes unloading)");
                return;
            }

            base.Uninstall();
        }

        /// <summary>
        /// Decides whether the driver uninstall should be skipped: returns true only when the
        /// Sock driver is still running (status != Stopped). Doing a Stop() on it is what
        /// triggers the unload waits (see the DevSock disassembly in the AG-59230 thread);
        /// once it is already stopped, we fall through to the normal base.Uninstall() so we
        /// do not make things worse.
        /// </summary>
        private bool ShouldSkipDriverUninstallWorkaround()
        {
            // With no Sock driver name there is nothing to check, so the normal uninstall runs.
            string driverName = GetDriverName(DriverType.Sock);
            if (string.IsNullOrEmpty(driverName))
            {
                return false;
            }

            var status = TryGetDriverServiceStatus(driverName, out bool queried);
            // Any status other than Stopped, or a failed query, skips the uninstall; a driver
            // absent from the device list does not.
            bool shouldSkip = IsServiceActive(status, queried);
            if (shouldSkip && !queried)
            {
                // The presence probe could not query the driver, so we assume the (loaded)
                // driver and skip too. Be chatty about it: combined with the Warn above this
                // makes it easy to diagnose why an uninstall did not complete.
                Logger.Warn("Driver status could not be queried - skipping driver uninstall");
            }

            return shouldSkip;
        }

        /// <summary>
        /// Queries the driver service status. Sets <paramref name="queried"/> to true when
        /// the driver service was enumerated (whether or not it exists), and to false when
        /// the enumeration threw an exception (we treat it as unknown).
        /// </summary>
        private static ServiceControllerStatus? TryGetDriverServiceStatus(string driverName, out bool queried)
        {
            // Set first so only the catch path reports the query as failed.
            queried = true;
            try
            {
                // GetDevices lists kernel and file system driver services only; the name
                // comparison ignores case.
                var driver = ServiceController
                    .GetDevices()
                    .FirstOrDefault(s => string.Equals(s.ServiceName, driverName, StringComparison.OrdinalIgnoreCase));
                // Null when no device service has this name, which IsServiceActive treats as not
                // running.
                return driver?.Status;
            }
            catch (Exception ex)
            {
                queried = false;
                Logger.Warn("Failed to query the '{0}' driver service: {1}", driverName, ex);
                return null;
            }
        }

        internal static bool IsServiceActive(ServiceControllerStatus? status, bool queried)
        {
            // An unknown state counts as active, so the uninstall is skipped instead of risking a
            // blocking stop.
            return !queried || (status.HasValue && status.Value != ServiceControllerStatus.Stopped);
        }
    }
}

/*
 * Runs the browser-extension host process. It sets up file logging and exits early when no parent
 * process is found. Otherwise it either registers or unregisters the native host when a matching
 * argument is present, or else starts the services. The first read of ClientServiceLocator.IoC
 * runs that class's static constructor, which builds the container that every later Resolve call
 * here depends on. In normal mode a cleanup task is queued on the thread pool, then the
 * connection, repair, API and host services are started and are stopped again as soon as
 * StartServices returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HostLauncher
{
    using Sollenix.BrowserExtensionHost;
    using Sollenix.BrowserExtensionHost.Host;
    using Sollenix.Commons;
    using Sollenix.Commons.Application;
    using SolleNix.Utils;
    using SolleNix.Utils.Base;
    using SolleNix.Utils.Base.Collections;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Logging.TraceListeners;
    using SolleNix.Utils.Base.Threading;
    using App.Text;
    using Settings = Sollenix.Commons.Settings;

    static class HostProgram
    {
        static internal void Run(string[] args)
        {
            InitializeLogging();

            Logger.Info(StringTable.GetString11(), string.Join(StringTable.GetString12(), args));
            var parent = ProcessCleaner.GetParentProcess();
            // Without a parent process the host logs and returns before touching the container, so
            // nothing is registered or started.
            if (parent == null)
            {
                Logger.Info(StringTable.GetString13());
                return;
            }

            Logger.Info(StringTable.GetString14(), ProcessCleaner.GetParentProcessName(), parent.Id);
            Logger.Info(ApplicationUtils.GetFullInfoAboutSubModules());

            // This is the first use of ClientServiceLocator, so logging set up above already
            // captures what its static constructor logs.
            if (ClientServiceLocator.IoC == null)
            {
                throw new InvalidOperationException(StringTable.GetString15());
            }

            // The register switch is tested before the unregister switch, so if both are passed
            // only registration runs.
            if (args.Length > 0 && args.Contains(StringTable.GetString16()))
            {
                Logger.Info(StringTable.GetString17());
                RegisterHost();
                return;
            }

            if (args.Length > 0 && args.Contains(StringTable.GetString18()))
            {
                Logger.Info(StringTable.GetString19());
                UnregisterHost();
                return;
            }

            // Cleanup is queued rather than awaited, so it runs alongside service startup.
            FastThreadPool.SubmitTask(ProcessCleaner.RunCleanup);
            Logger.Info(StringTable.GetString20());
            StartServices();
            Logger.Info(StringTable.GetString21());
            // Services are torn down directly after StartServices returns; nothing here waits in
            // between.
            StopServices();
            Logger.Info(StringTable.GetString22());
        }

        static void InitializeLogging()
        {
            var dir = Settings.Locations.ExtensionHostLogDirectory;
            Logger.SetCustomListener(new SimpleFileTraceListener(StringTable.GetString23(), dir, 3));
            Logger.Level = LogLevel.Info;
        }

        private static void RegisterHost()
        {
            // Maps each browser to what its manifest allows. The Chrome entry gets full origin
            // strings from GetExtensionOrigins, while Firefox, Cliqz and Waterfox share the raw
            // Firefox id list. The Edge entry merges the origins built from both the Chrome and
            // the Edge id lists.
            var extensions = new Dictionary<Browser, string[]>
            {
                { Browser.Chrome, GetExtensionOrigins(Browser.Chrome, ToolsConstants.BrowserExtensionChromeIds) },
                { Browser.Firefox, ToolsConstants.BrowserExtensionFirefoxIds },
                { Browser.Cliqz, ToolsConstants.BrowserExtensionFirefoxIds },
                { Browser.Waterfox, ToolsConstants.BrowserExtensionFirefoxIds },
                { Browser.MSEdge, CollectionUtils.UnionCollections(GetExtensionOrigins(Browser.Chrome, ToolsConstants.BrowserExtensionChromeIds), GetExtensionOrigins(Browser.Chrome, ToolsConstants.BrowserExtensionMSEdgeIds))?.ToArray() }
            };
            var rc = ClientServiceLocator.IoC.Resolve<IHostOperations>();
            // The manifest is written before Register is called on the same host-operations
            // instance.
            rc.SaveManifest(StringTable.GetString24(), extensions);
            rc.Register();
        }

        /// <summary>
        /// Builds one string per id from a browser-specific prefix, a fixed separator, the id and a
        /// fixed suffix. Any browser other than Chrome or MSEdge yields an empty array whatever ids
        /// are given: two Chrome ids give two strings, while Firefox with the same ids gives none.
        /// </summary>
        static string[] GetExtensionOrigins(Browser browser, string[] ids)
        {
            string prefix;
            switch (browser)
            {
                case Browser.Chrome:
                    prefix = StringTable.GetString25();
                    break;

                case Browser.MSEdge:
                    prefix = StringTable.GetString26();
                    break;

                default:
                    return new string[0];
            }

            return ids.Select(id => prefix + StringTable.GetString58() + id + StringTable.GetString59()).ToArray();
        }

        private static void UnregisterHost()
        {
            ClientServiceLocator.IoC.Resolve<IHostOperations>().UnRegister();
        }

        private static void StartServices()
        {
            var assistantApi = ClientServiceLocator.IoC.Resolve<Sollenix.BrowserExtensionHost.AssistantApi.IAssistantApi>();
            var hostOperations = ClientServiceLocator.IoC.Resolve<IHostOperations>();
            // The repair service is resolved before Connect so that its hub subscriptions, made in
            // its constructor, are in place when Connect publishes a success or error message.
            var repairConnectionService = ClientServiceLocator.IoC.Resolve<Sollenix.BrowserExtensionHost.RepairConnection.IRepairConnectionService>();

            ClientServiceLocator.Connect();
            repairConnectionService.Start();
            assistantApi.Start();
            hostOperations.Start();
        }

        /// <summary>
        /// Resolves the services again. TinyIoC keeps interface-to-class registrations as
        /// singletons by default, and the host was registered as an instance, so these are the
        /// objects started earlier.
        /// </summary>
        private static void StopServices()
        {
            var assistantApi = ClientServiceLocator.IoC.Resolve<Sollenix.BrowserExtensionHost.AssistantApi.IAssistantApi>();
            var hostOperations = ClientServiceLocator.IoC.Resolve<IHostOperations>();
            var repairConnectionService = ClientServiceLocator.IoC.Resolve<Sollenix.BrowserExtensionHost.RepairConnection.IRepairConnectionService>();

            hostOperations.Stop();
            assistantApi.Stop();
            // The repair poller is stopped before Disconnect so it cannot reconnect the client
            // once the connection is closed.
            repairConnectionService.Stop();

            ClientServiceLocator.Disconnect();
        }
    }
}

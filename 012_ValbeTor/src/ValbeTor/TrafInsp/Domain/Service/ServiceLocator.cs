/*
 * Process-wide singleton that the static constructor builds once. Its constructor first applies
 * global HTTP and regex settings, then creates the application service and the ad-block service,
 * which depends on it. Both are exposed through read-only properties. Dispose stops the
 * application service's maintenance worker.
 */
using System;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Network;
using Sollenix.Filter.Rules;
using Sollenix.TrafInsp.Domain.Service;

namespace ValbeTor.TrafInsp.Domain.Service
{
    public class ServiceLocator : IDisposable
    {
        private static readonly ServiceLocator _instance;

        private readonly IApplicationService _applicationService;

        private readonly IAdBlockService _adBlockService;

        /// <summary>
        /// Being protected, this constructor runs only from the static initializer or a subclass,
        /// so the process-wide settings below are applied together with the singleton's creation.
        /// </summary>
        protected ServiceLocator()
        {
            Logger.Info("Initializing application services");

            // Disable Expect 100 Continue
            HttpUtils.DisableExpect100Continue();

            // Set 5s timeout for HTTP Keep-Alive connections.
            HttpUtils.SetKeepAliveTimeout(5000);

            // Set cache size for frequently used regular expressions.
            System.Text.RegularExpressions.Regex.CacheSize = 10000;
            UrlFilterRule.CompileRegexes = true;

            _applicationService = new ApplicationService();
            // The ad-block service receives the application service, so that one must be created
            // first.
            _adBlockService = new AdBlockService(_applicationService);

            Logger.Info("Application services initialized");
        }

        public static ServiceLocator Instance
        {
            get { return _instance; }
        }

        public IApplicationService ApplicationService
        {
            get
            {
                return _applicationService;
            }
        }

        public IAdBlockService AdBlockService
        {
            get
            {
                return _adBlockService;
            }
        }

        /// <summary>
        /// Instance is not cleared here, so the singleton stays reachable after its maintenance
        /// worker has been stopped.
        /// </summary>
        public void Dispose()
        {
            Logger.Info("Stopping MaintenanceWorker");
            _applicationService.StopMaintenanceWorker();
        }

        /// <summary>
        /// Runs once, before Instance is first read, so the first access to the class triggers all
        /// the global settings in the constructor.
        /// </summary>
        static ServiceLocator()
        {
            _instance = new ServiceLocator();
        }
    }
}

/*
 * Records a crash when an exception escapes the app domain. The constructor subscribes to the
 * unhandled-exception event and Dispose unsubscribes. The handler gathers a runtime description,
 * the application id from the host client, and log directory paths into crash attributes. It then
 * serializes a crash record to JSON and writes it to the crash info file, logging rather than
 * throwing on any failure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Security;
using Sollenix.Commons.Crash;
using Sollenix.Commons.Files;
using Sollenix.Commons.Utils;
using Sollenix.Global;
using Sollenix.Ipc.Client;
using SharpRaven.Data.Context;

namespace Sollenix.BrowserExtensionHost.CrashReporting
{
    public class CrashReportService : ICrashReportService, IDisposable
    {
        private readonly IHostApplicationApiClient m_ApiClient;

        public CrashReportService(IHostApplicationApiClient apiClient)
        {
            m_ApiClient = apiClient;
            // Dispose must be called to detach this handler, since the domain keeps this instance
            // reachable through the subscription.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
        }

        /// <summary>
        /// Handler for unhandled exceptions.
        /// </summary>
        /// <param name="sender">Object that initiate an event</param>
        /// <param name="exArgs"> Exception args</param>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs exArgs)
        {
            try
            {
                Logger.Info("Start handling the \"unhandled\" exception");
                var unhandledException = exArgs.ExceptionObject as Exception;
                // ExceptionObject need not be an Exception; such objects are ignored after only
                // the start message is logged.
                if (unhandledException == null)
                {
                    return;
                }
                Logger.Info("The \"unhandled\" exception is:\n{0}", unhandledException);
                // Context stays empty when Runtime.Create returns null.
                var exceptionContext = string.Empty;
                var runtime = Runtime.Create();
                if (runtime != null)
                {
                    exceptionContext = runtime.RawDescription;
                }

                var additionalLogFilePaths = new List<string> { Settings.Locations.ExtensionHostLogDirectory, Settings.Locations.ConsoleLogDirectory };
                // If this host call throws, control jumps to the catch and no crash file is
                // written.
                var applicationId = m_ApiClient.GetApplicationId();
                var attributes = CrashUtils.GetCrashAttributes(CrashType.ExtensionHost, applicationId, exceptionContext, true, additionalLogFilePaths, unhandledException);
                var logInfo = JsonUtils.JsonStringify(new CrashInfo(unhandledException, CrashType.ExtensionHost, attributes));

                FileUtils.WriteQuietly(Settings.Locations.GetCrashInfoFilePath(), logInfo);
                
                Logger.Info("The handling of the \"unhandled\" exception has been completed successfully");
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so reporting never raises a second exception
                // from inside the handler.
                Logger.Error("An error has been occured while processing unhandled exception: {0}", ex);
            }
        }
    }
}

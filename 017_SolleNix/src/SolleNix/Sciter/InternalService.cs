/*
 * Exposes application services to the Sciter UI: each public method takes a Sciter value type,
 * calls a client service resolved from ClientServiceLocator.IoC, and returns a Sciter result.
 * Settings import, reset and read-back go through GetEntireSettingsOperationResult, which wraps
 * the storage read in OperationHelper.Run. Exceptions reach HandleException either straight from
 * the UI or as a ClientSciterExceptionMessage on the hub, which OnClientSciterException converts
 * first. Unless the platform error id matches an ignored prefix, the crash report service aborts
 * on a pool thread. The constructor resolves every service and subscribes to the hub, so all
 * fields are set before any call.
 */
using System;
using System.Linq;
using Sollenix.UI;
using Sollenix.UI.Events;
using Sollenix.UI.Sciter;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.Service;
using Sollenix.UI.Utils;
using SolleNix.CrashReporter;
using SolleNix.CrashReporter.Exceptions;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using TinyMessenger;
using Exception = SolleNix.Sciter.Types.Exception;

namespace SolleNix.Sciter
{
    public class InternalService : IInternalService
    {
        /// <summary>
        /// All five service fields are assigned once by ResolveServices during construction and are
        /// only read afterwards.
        /// </summary>
        private ITinyMessengerHub m_Hub;
        private IStorage<EntireSettings> m_EntireSettingsStorage;
        private IClientSettingsService m_ClientSettingsService;
        private IClientSupportService m_ClientSupportService;
        private ICrashReportService m_CrashReportService;

        /// <summary>
        /// Time to delay show import dialog
        /// </summary>
        private const int SHOW_IMPORT_DIALOG_DELAY_SEC = 1;

        /// <summary>
        /// Resolves the services
        /// </summary>
        private void ResolveServices()
        {
            m_Hub = ClientServiceLocator.IoC.Resolve<ITinyMessengerHub>();
            m_EntireSettingsStorage = ClientServiceLocator.IoC.Resolve<IStorage<EntireSettings>>();
            m_ClientSettingsService = ClientServiceLocator.IoC.Resolve<IClientSettingsService>();
            m_ClientSupportService = ClientServiceLocator.IoC.Resolve<IClientSupportService>();
            m_CrashReportService = ClientServiceLocator.IoC.Resolve<ICrashReportService>();
            
            // Sends ClientSciterExceptionMessage publications to OnClientSciterException, which
            // converts them and passes them to HandleException.
            m_Hub.Subscribe<ClientSciterExceptionMessage>(OnClientSciterException);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="obj">Empty</param>
        /// <returns>Empty</returns>
        public EmptyValue Initialize(EmptyValue obj)
        {
            Logger.InfoBeforeCall();

            // PublishAsync lets Initialize return without waiting for the hub's subscribers to
            // handle the ready message.
            m_Hub.PublishAsync(new ClientSciterReadyMessage());

            Logger.InfoAfterCall();
            return EmptyValue.Instance;
        }

        /// <summary>
        /// On Close Window
        /// </summary>
        /// <param name="obj">Empty</param>
        /// <returns>Empty</returns>
        public EmptyValue OnCloseWindow(EmptyValue obj)
        {
            // Closing the window triggers no work here; the UI only gets the empty
            // acknowledgement.
            return EmptyValue.Instance;
        }

        /// <summary>
        /// Gets the entire settings
        /// </summary>
        /// <returns><see cref="EntireSettings"/></returns>
        public EntireSettings GetEntireSettings(EmptyValue obj)
        {
            return m_EntireSettingsStorage.GetValue();
        }

        /// <summary>
        /// Import settings
        /// </summary>
        /// <returns><see cref="EntireSettingsOperationResult"/></returns>
        public EntireSettingsOperationResult ImportSettings(StringValue path)
        {
            // The import outcome is kept as a bool so it can replace the error code after the
            // settings are read back.
            var importSuccess = m_ClientSettingsService.ImportSettings(path.Value);

            // Settings are read back whether or not the import succeeded, so the UI always
            // receives the currently stored state.
            var entireSettingsResult = GetEntireSettingsOperationResult(() => m_EntireSettingsStorage.GetValue());
            var errorCode = importSuccess ? ErrorCode.Ok : ErrorCode.Error;
            // Only the error code comes from the import, and the description comes from the read.
            // Example: the import returns false and the read completes, giving ErrorCode.Error
            // with the read's description.
            entireSettingsResult.OperationResult = new OperationResult(errorCode, entireSettingsResult.OperationResult.ErrorDescription);

            return entireSettingsResult;
        }

        public EntireSettingsOperationResult ImportSettingsFromUrl(StringValue obj)
        {
            // Blocks the calling thread for SHOW_IMPORT_DIALOG_DELAY_SEC (1 s) before the import
            // starts.
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(SHOW_IMPORT_DIALOG_DELAY_SEC));

            // The import's return value is not inspected, so the result reflects only the settings
            // read that follows.
            m_ClientSettingsService.ImportSettingsFromUrl(obj.Value);

            return GetEntireSettingsOperationResult(() => m_EntireSettingsStorage.GetValue());
        }

        /// <summary>
        /// Export settings
        /// </summary>
        /// <returns><see cref="OperationResult"/></returns>
        public OperationResult ExportSettings(StringValue path)
        {
            return OperationHelper.Run(() => m_ClientSettingsService.ExportSettings(path.Value));
        }

        /// <summary>
        /// Reset Settings to Defaults
        /// </summary>
        /// <returns><see cref="EntireSettingsOperationResult"/></returns>
        public EntireSettingsOperationResult ResetSettingsToDefaults(EmptyValue obj)
        {
            // The reset runs outside OperationHelper.Run, so only the read that follows is
            // reported in the result.
            m_ClientSettingsService.ResetSettingsToDefaults();
            return GetEntireSettingsOperationResult(() => m_EntireSettingsStorage.GetValue());
        }

        /// <summary>
        /// The OperationResult comes from running func under OperationHelper.Run. EntireSettings is
        /// assigned inside the lambda, so if func does not complete, the property keeps its
        /// default.
        /// </summary>
        private EntireSettingsOperationResult GetEntireSettingsOperationResult(Func<EntireSettings> func)
        {
            var result = new EntireSettingsOperationResult();

            result.OperationResult = OperationHelper.Run(() =>
            {
                result.EntireSettings = func();
            });

            return result;
        }

        /// <summary>
        /// Exports logs
        /// </summary>
        /// <returns><see cref="OperationResult"/></returns>
        public OperationResult ExportLogs(StringValue path)
        {
            return OperationHelper.Run(() => m_ClientSupportService.ExportLogAndSystemInfo(path.Value));
        }


        /// <summary>
        /// Handles the <see cref="Exception"/>
        /// </summary>
        /// <returns><see cref="EmptyValue"/></returns>
        public EmptyValue HandleException(Exception exception)
        {
            // Example: FailedMethodName "GetLicense" and PlatformErrorMessage "Timeout" give
            // "GetLicense Timeout".
            var sciterExceptionMessage = CreateSciterExceptionMessage(exception);

            var sciterException = new SciterException(sciterExceptionMessage, exception.StackTrace);

            // The exception is dropped when its PlatformErrorId starts with any of the ignored
            // prefix values, as StringUtils.StartsWith decides.
            var isIgnored = CustomHandledWrappedExceptions
                .IgnoredExceptions
                .Values
                .Any(ignoredPrefix => StringUtils.StartsWith(exception.PlatformErrorId, ignoredPrefix));

            if (isIgnored)
            {
                return EmptyValue.Instance;
            }

            // The abort is queued on FastThreadPool, so HandleException returns to its caller
            // without waiting for the crash report.
            FastThreadPool.SubmitTask(() =>
            {
                m_CrashReportService.AbortWithException(sciterException);
            });
            
            return EmptyValue.Instance;
        }

        private void OnClientSciterException(ClientSciterExceptionMessage message)
        {
            Logger.InfoBeforeCall();

            // Uses the inner exception for the platform id and message, and falls back to the
            // outer one when there is no inner exception.
            var exception = message.Exception?.InnerException ?? message.Exception;

            // Message and StackTrace come from the outer exception. PlatformErrorId (the type's
            // short name) and PlatformErrorMessage come from the unwrapped one, and
            // HandleException matches PlatformErrorId against the ignored prefixes.
            var sciterException = new Exception()
            {
                FailedMethodName = message.MethodName,
                Message = message.Exception.Message,
                StackTrace = message.Exception.StackTrace,
                PlatformErrorId = exception?.GetType().Name ?? string.Empty,
                PlatformErrorMessage = exception?.Message ?? string.Empty,
            };

            // The log uses the full type name, whereas PlatformErrorId holds only the short name.
            Logger.Warn(
                "ClientSciterException ({0}), type: '{1}', message: '{2}'",
                message.MethodName,
                exception?.GetType().FullName ?? string.Empty,
                exception?.Message ?? string.Empty
            );

            HandleException(sciterException);

            Logger.InfoAfterCall();
        }

        private static string CreateSciterExceptionMessage(Exception exception)
        {
            return exception.FailedMethodName + " " + exception.PlatformErrorMessage;
        }

        /// <summary>
        /// Resolving in the constructor means the hub subscription and every field are ready before
        /// the first UI call.
        /// </summary>
        public InternalService()
        {
            ResolveServices();
        }
    }
}

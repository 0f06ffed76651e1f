using SolleNix.CrashReporter.Service;
using SolleNix.Utils.Base.Logging;
using System;

namespace Sollenix.Service.CrashReport
{
    /// <summary>
    /// Common unhandled exceptions configuration
    /// </summary>
    public class CommonUnhandledExceptionConfiguration
    {
        private readonly UnhandledExceptionConfiguration cfg;

        /// <summary>
        /// Creates unhandled exceptions configuration based on AC configuration service
        /// </summary>
        /// <param name="cfg">Effective agreement configuration service</param>
        public CommonUnhandledExceptionConfiguration(UnhandledExceptionConfiguration cfg)
        {
            this.cfg = cfg;
        }

        /// <summary>
        /// Effective agreement configuration service
        /// </summary>
        public UnhandledExceptionConfiguration Cfg => cfg;

        /// <summary>
        /// Unhandled exception handler for native code.
        /// This method is wrapper for UnhandledExceptionConfiguration.OnUnhandledNativeExceptionFilter(IntPtr pException)
        /// This check that Cfg is not null
        /// </summary>
        public void OnUnhandledNativeExceptionFilter(IntPtr pException)
        {
            Logger.Verbose("[CommonUnhandledExceptionConfiguration.OnUnhandledNativeExceptionFilter]: received exception {0};", pException);
            if (Cfg == null)
            {
                Logger.Verbose("[CommonUnhandledExceptionConfiguration.OnUnhandledNativeExceptionFilter]: Cfg is null;");
                return;
            }

            Cfg.OnUnhandledNativeExceptionFilter(pException);
        }

        /// <summary>
        /// Unhandled exception handler for C#.
        /// This method is wrapper for UnhandledExceptionConfiguration.OnUnhandledManagedException(Exception exception)
        /// This check that Cfg is not null
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <returns>true - exit, false - continue</returns>
        public bool OnUnhandledManagedException(Exception exception)
        {
            Logger.Verbose("[CommonUnhandledExceptionConfiguration.OnUnhandledManagedException]: received exception {0};", exception);
            if (Cfg == null)
            {
                Logger.Verbose("[CommonUnhandledExceptionConfiguration.OnUnhandledNativeExceptionFilter]: Cfg is null;");
                // With no configuration the handler reports "exit", so the process is not kept
                // running after an unhandled exception.
                return true;
            }

            return Cfg.OnUnhandledManagedException(exception);
        }
    }
}

/*
 * Adds no behaviour: passes the crash configuration to the null-checking base and marks the type
 * as IUnhandledExceptionConfiguration.
 */
using Sollenix.Core.Common.Exceptions;
using SolleNix.CrashReporter.Service;

namespace Sollenix.Service.CrashReport
{
    /// <summary>
    /// Agreement unhandled exceptions configuration.
    /// </summary>
    public class CoreUnhandledExceptionConfiguration : CommonUnhandledExceptionConfiguration, IUnhandledExceptionConfiguration
    {
        public CoreUnhandledExceptionConfiguration(UnhandledExceptionConfiguration cfg) : base(cfg)
        {
        } 
    }
}

/*
 * Adds no behaviour: passes the crash configuration to the null-checking base and marks the type
 * as IUnhandledExceptionConfiguration.
 */
using Sollenix.Dns.Exceptions;
using SolleNix.CrashReporter.Service;

namespace Sollenix.Service.CrashReport
{
    /// <summary>
    /// Agreement unhandled exceptions configuration.
    /// </summary>
    public class DnsUnhandledExceptionConfiguration : CommonUnhandledExceptionConfiguration, IUnhandledExceptionConfiguration
    {
        public DnsUnhandledExceptionConfiguration(UnhandledExceptionConfiguration cfg) : base(cfg)
        {
        } 
    }
}

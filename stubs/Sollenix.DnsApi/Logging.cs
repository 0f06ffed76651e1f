// Plain stand-in for the DNS filtering library: its logging hook, through which the service's DnsLoggerLogProvider
// receives the library's log messages.
using System;

namespace Sollenix.Dns.Logging
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    public delegate bool Logger(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);

    public interface ILogProvider
    {
        Logger GetLogger(string name);
    }
}

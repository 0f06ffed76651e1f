/*
 * Forwards trace output from the shared logging interface to the Burn engine log of the given
 * bootstrapper application. Each line is logged at standard level. Flushing has nothing to send,
 * so it only leaves a debug-level note.
 */
using System.Diagnostics;

using SolleNix.Utils.Logging;

using Sollenix.Burn.Bootstrap;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Sollenix.Burn.Commons
{
    internal class BurnTraceListener : ITraceListener
    {
        private readonly SollenixBootstrap m_BootstrapperApplication;
        public BurnTraceListener(SollenixBootstrap bootstrapperApplication)
        {
            this.m_BootstrapperApplication = bootstrapperApplication;
        }

        public void WriteLine(string message)
        {
            m_BootstrapperApplication.Engine.Log(LogLevel.Standard, message);
        }

        public void Flush()
        {
            m_BootstrapperApplication.Engine.Log(LogLevel.Debug,
                "Flush has been called, the operation is not supported by this implementation of ITraceListener");
        }

        public TraceLevel Level { get; set; }
    }
}

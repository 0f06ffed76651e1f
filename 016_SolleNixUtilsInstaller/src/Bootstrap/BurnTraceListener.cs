/*
 * Log sink that forwards each log line to the WiX Burn engine log at Standard level. If the engine
 * call throws, the line is appended straight to the bundle's log file, whose path is read from the
 * WixBundleLog variable when the listener is created. Flush is not supported and only writes a
 * debug note to the engine log.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Logging.TraceListeners;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SolleNix.Utils.Installer.Bootstrap
{
    internal class BurnTraceListener : ITraceListener
    {
        private readonly BootstrapperApplicationBase m_BootstrapperApplication;
        private readonly string m_LogFilePath;

        public BurnTraceListener(BootstrapperApplicationBase bootstrapperApplication)
        {
            m_BootstrapperApplication = bootstrapperApplication;
            // Captured once at construction so the fallback in WriteLine still has a path when the
            // engine can no longer be used.
            m_LogFilePath = m_BootstrapperApplication.Engine.StringVariables["WixBundleLog"];
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void WriteLine(string message)
        {
            try
            {
                this.m_BootstrapperApplication.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Standard, message);
            }
            catch (Exception)
            {
                // this should be the behaviour if engine.Log fails with COMException invalid handle on uninstall
                File.AppendAllText(m_LogFilePath, message);
            }
        }

        public void Flush()
        {
            // Nothing is buffered here, so there is nothing to flush; this call is not guarded by
            // the fallback used in WriteLine.
            m_BootstrapperApplication.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Debug,
                "Flush has been called, the operation is not supported by this implementation of ITraceListener");
        }

        public SolleNix.Utils.Base.Logging.LogLevel Level { get; set; }
    }
}

namespace Sollenix.CustomActions.Utils
{
    using Microsoft.Deployment.WindowsInstaller;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Logging.TraceListeners;

    /// <summary>
    /// Writes the custom actions' log lines into the Windows Installer log of the session.
    /// </summary>
    public class LocalTraceListener : ITraceListener
    {
        private readonly Session m_Session;

        public LocalTraceListener(Session session)
        {
            m_Session = session;
        }

        public LogLevel Level { get; set; }

        public void WriteLine(string message)
        {
            m_Session.Log(message);
        }

        public void Flush()
        {
        }
    }
}

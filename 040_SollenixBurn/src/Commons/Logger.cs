namespace Sollenix.Burn.Commons
{
    using System.Globalization;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Writes the bootstrapper's messages into the Burn engine log. The static calls go to the
    /// logger of the running bootstrapper.
    /// </summary>
    public class Logger
    {
        private readonly BootstrapperApplication m_BootstrapperApplication;

        public Logger(BootstrapperApplication bootstrapperApplication)
        {
            m_BootstrapperApplication = bootstrapperApplication;
        }

        public void Message(string format, params object[] args)
        {
            var text = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            m_BootstrapperApplication.Engine.Log(LogLevel.Standard, text);
        }

        public static void Info(string format, params object[] args)
        {
            SollenixBootstrap.Instance.Logger.Message(format, args);
        }
    }
}

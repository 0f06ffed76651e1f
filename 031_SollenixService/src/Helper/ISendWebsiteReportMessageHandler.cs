using System;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// Sends the website reports the browser extensions ask for (written for the build: registered
    /// and resolved, declared nowhere)
    /// </summary>
    public interface ISendWebsiteReportMessageHandler : IDisposable
    {
    }
}

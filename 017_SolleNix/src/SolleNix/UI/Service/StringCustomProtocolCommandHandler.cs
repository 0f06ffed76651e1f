using System;
using Sollenix.Global.Model.License;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// One custom-protocol link kind and the action that takes its link (017 ClientCustomProtocolCommandService)
    /// </summary>
    public class StringCustomProtocolCommandHandler
    {
        private readonly Action<string> m_Handler;

        public StringCustomProtocolCommandHandler(string customProtocolKey, Action<string> handler, bool bringMainWindowToTheTop = true)
        {
            CustomProtocolKey = customProtocolKey;
            m_Handler = handler;
            BringMainWindowToTheTop = bringMainWindowToTheTop;
        }

        /// <summary>
        /// The link prefix this handler takes
        /// </summary>
        public string CustomProtocolKey { get; }

        /// <summary>
        /// Whether the main window comes to the top before the link is handled
        /// </summary>
        public bool BringMainWindowToTheTop { get; }

        /// <summary>
        /// Hands the link on to the action
        /// </summary>
        public void Invoke(string message, LicenseStatus licenseStatus)
        {
            m_Handler(message);
        }
    }
}

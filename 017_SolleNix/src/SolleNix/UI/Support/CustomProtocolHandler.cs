/*
 * Wraps an action registered under a custom protocol key and calls it with the incoming message,
 * unless the handler needs a license and the given license status counts as blocked.
 * BringMainWindowToTheTop is only stored here for the caller to read.
 */
using System;
using Sollenix.Commons.Model.License;
using SolleNix.Utils.Base.Logging;
using Sollenix.UI;
using LicenseStatus = Sollenix.Global.Model.License.LicenseStatus;

namespace Sollenix.UI.Support
{
    internal class CustomProtocolHandler
    {
        private readonly Action<string> m_Action;
        private readonly bool m_RequiresLicense;

        internal CustomProtocolHandler(string customProtocolKey, Action<string> action, bool requiresLicense, bool bringMainWindowToTheTop)
        {
            CustomProtocolKey = customProtocolKey;
            m_Action = action;
            m_RequiresLicense = requiresLicense;
            BringMainWindowToTheTop = bringMainWindowToTheTop;
        }

        internal string CustomProtocolKey { get; }

        public bool BringMainWindowToTheTop { get; }

        public void Invoke(string message, LicenseStatus? status)
        {
            // The license check applies only when requiresLicense was set; a blocked call is
            // logged and skipped without an error.
            if (m_RequiresLicense && LicenseHelper.IsLicenseBlocked(status))
            {
                Logger.Verbose("[SolleNix.UI]A.CustomProtocolEventHandler.Invoke. License is blocked. Message: {0}", message);
                return;
            }

            try
            {
                m_Action.Invoke(message);
            }
            catch (Exception ex)
            {
                Logger.Error("[SolleNix.UI]A.CustomProtocolEventHandler.Invoke. Exception in action. Key: {0}. Error: {1}", CustomProtocolKey, ex);
                // Exceptions from the action are logged with the protocol key and rethrown
                // unchanged, so the caller still sees the failure.
                throw;
            }
        }
    }
}

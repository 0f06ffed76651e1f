/*
 * Decides whether a client process may reach password-protected settings and keeps per-user
 * temporary grants that skip the password. CheckAccess maps the caller's client id to a process
 * and then to a Windows user name, and passes that name to CheckUserAccess. When the client is
 * unknown it uses CheckPasswordOnly instead. ChangeAccess stores a grant or revocation under the
 * same user name and publishes a ServiceAccessChangedMessage, so later checks from any client of
 * that user pass without a password. CheckAccess and ChangeAccess both hold syncRoot while they
 * use the grant dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Sollenix.Ipc.Events;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using LOG = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Access
{
    /// <summary>
    /// Class implements the <see cref="IAccessService"/> interface
    /// provides access to restricted resources in two ways:
    /// asking the user to enter a password to access and password-free temporary access
    /// </summary>
    public class AccessService : IAccessService
    {
        private readonly IProtectionSettingsService protectionSettingsService;
        private readonly ICommunicationService communicationService;
        private readonly object syncRoot = new object();
        /// <summary>
        /// Temporary grants keyed by Windows user name. The default comparer is case-sensitive,
        /// while the managed-user lookup in CheckUserAccess ignores case. A stored false counts the
        /// same as no entry.
        /// </summary>
        private readonly Dictionary<string, bool> accessByUser = new Dictionary<string, bool>();

        /// <summary>
        /// Creates a new instance of the <see cref="AccessService"/> class.
        /// </summary>
        public AccessService(IProtectionSettingsService protectionSettingsService, ICommunicationService communicationService)
        {
            LOG.InfoStartCreating(this);
            this.protectionSettingsService = protectionSettingsService;
            this.communicationService = communicationService;
            LOG.InfoCompleteCreating(this);
        }

        /// <inheritdoc/>
        public bool CheckUserAccess(string userName, string password)
        {
            // Checks run in a fixed order, and the first match grants access. The order is:
            // password protection off, the user is a managed user who is not protected, no
            // password is set, or a stored grant exists. Only after these does the password have
            // to match exactly.
            if (!protectionSettingsService.ProtectionSettings.ParentalControlSettings.ProtectSettingWithPassword)
                return true;

            var users = protectionSettingsService.ProtectionSettings.ParentalControlSettings.ManagedUsers;
            if (users != null && users.Count > 0)
            {
                // Managed users are matched by name ignoring case. A user who is not in the list
                // falls through to the password checks.
                var managedUser = users.FirstOrDefault(p => StringUtils.EqualsIgnoreCase(p.Name, userName));
                if (managedUser != null && !managedUser.IsProtected)
                {
                    return true;
                }
            }

            var p1 = protectionSettingsService.ProtectionSettings.ParentalControlSettings.Password;
            if (string.IsNullOrEmpty(p1))
                return true;

            bool isAuthorized;
            if (accessByUser.TryGetValue(userName, out isAuthorized) && isAuthorized)
                return true;

            // The password is compared with a plain ordinal ==, so case and whitespace must match
            // exactly.
            return p1 == password;
        }

        /// <inheritdoc/>
        public bool CheckAccess(string clientId, string password)
        {
            lock (syncRoot)
            {
                // This gate tests IsParentalControlEnabled, while CheckUserAccess tests
                // ProtectSettingWithPassword. Both must be on before a password is ever required.
                if (protectionSettingsService == null ||
                    protectionSettingsService.ProtectionSettings == null ||
                    !protectionSettingsService.ProtectionSettings.IsParentalControlEnabled)
                    return true;

                var clientIdentity = communicationService.GetClientIdentity(clientId);
                // An unresolvable client skips the managed-user and temporary-grant checks, so
                // only the settings password can admit it.
                if (clientIdentity == null)
                    return CheckPasswordOnly(password);

                var userName = SolleNix.Utils.Base.Utils.WindowsTools.GetUserNameByPid(clientIdentity.ProcessId);

                return CheckUserAccess(userName, password);
            }
        }

        /// <summary>
        /// Applies the same password rules as CheckUserAccess but with no per-user exemptions.
        /// </summary>
        private bool CheckPasswordOnly(string password)
        {
            var settings = protectionSettingsService.ProtectionSettings.ParentalControlSettings;
            if (!settings.ProtectSettingWithPassword)
                return true;

            var p1 = settings.Password;
            return string.IsNullOrEmpty(p1) || p1 == password;
        }

        /// <inheritdoc/>
        public void ChangeAccess(string clientId, bool value)
        {
            lock (syncRoot)
            {
                var clientIdentity = communicationService.GetClientIdentity(clientId);
                if (clientIdentity == null)
                    return;

                var userName = SolleNix.Utils.Base.Utils.WindowsTools.GetUserNameByPid(clientIdentity.ProcessId);
                // If the stored value already equals the new one, nothing is written and no
                // message is published.
                if (accessByUser.ContainsKey(userName) && accessByUser[userName] == value)
                    return;

                accessByUser[userName] = value;

                // The message carries the process id of the client that caused the change,
                // although the grant applies to every process of that user.
                var accessChangedMessage = new ServiceAccessChangedMessage(clientIdentity.ProcessId);
                communicationService.Publish(accessChangedMessage);
            }
        }
    }
}

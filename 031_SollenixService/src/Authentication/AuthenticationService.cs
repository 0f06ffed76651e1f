/*
 * Holds the current user authentication state and publishes a change notice to clients whenever
 * that state is replaced. The state is loaded from preferences at construction, or starts as a
 * fresh object when none is stored. All reads and writes go through _syncRoot. The private setter
 * saves to preferences and publishes inside that lock, so saves and notices follow the order of
 * writes. Changing the email builds a new state object from the current one and assigns it,
 * instead of editing the instance that readers may already hold.
 */
using System;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Protobuf;
using UserAuthState = Sollenix.Service.Models.UserAuthState;
using Sollenix.Ipc.Events;
using Sollenix.Service.Database;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;

namespace Sollenix.Service.Authentication
{
    /// <summary>
    /// Class for user state authentication
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private UserAuthState _userAuthState;

        private readonly IPreferencesService _preferencesService;

        private readonly ICommunicationService _communicationService;

        private readonly object _syncRoot = new object();

        public AuthenticationService(IPreferencesService preferencesService, ICommunicationService communicationService)
        {
            _preferencesService = preferencesService;
            _communicationService = communicationService;

            _userAuthState = _preferencesService.GetUserAuthState() ?? new UserAuthState();
        }

        #region Public members

        public UserAuthState UserAuthState
        {
            get
            {
                lock (_syncRoot)
                    return _userAuthState;
            }
            private set
            {
                lock (_syncRoot)
                {
                    _userAuthState = value;
                    // Reads back through the getter, which re-enters _syncRoot on the same thread;
                    // Monitor locks are re-entrant, so this does not block.
                    _preferencesService.SaveUserAuthState(UserAuthState);
                    NotifyUserAuthStateChanged();
                }
            }
        }

        /// <summary>
        /// Email property
        /// </summary>
        public string UserEmail
        {
            get { return UserAuthState.Email; }
            set
            {
                lock (_syncRoot)
                {
                    // A case-insensitive match, such as a change only in letter case, counts as no
                    // change: nothing is saved or published.
                    if (UserAuthState.Email.EqualsIgnoreCase(value))
                        return;

                    if (value == null)
                        value = String.Empty;

                    // The new object is built from the current state and only its Email is then
                    // replaced before the setter saves and publishes it.
                    UserAuthState authState = new UserAuthState(UserAuthState);
                    authState.Email = value;

                    UserAuthState = authState;
                }
            }
        }

        #endregion

        #region Private methods

        private void NotifyUserAuthStateChanged()
        {
            var message = new ServiceUserAuthStateChangedMessage();
            _communicationService.Publish(message);
        }

        #endregion
    }
}

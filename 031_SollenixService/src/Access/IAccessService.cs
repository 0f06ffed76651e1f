namespace Sollenix.Service.Access
{
    /// <summary>
    /// Provides access control to service.
    /// </summary>
    public interface IAccessService
    {
        /// <summary>
        /// Checks to see if client is allowed to connect to service.
        /// </summary>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        ///   Returns <c>true</c> if access is allowed; otherwise <c>false</c>.
        /// </returns>
        bool CheckAccess(string clientId, string password);

        /// <summary>
        /// Adds this client to the direct access list.
        /// </summary>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="value">The value.</param>
        void ChangeAccess(string clientId, bool value);

        /// <summary>
        /// Determines this user has access because he belongs to administrators group.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        ///   Returns <c>true</c> if user is allowed; otherwise <c>false</c>.
        /// </returns>
        bool CheckUserAccess(string userName, string password);
    }
}

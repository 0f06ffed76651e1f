using Sollenix.Global.Model.Protobuf;
using UserAuthState = Sollenix.Service.Models.UserAuthState;

namespace Sollenix.Service.Authentication
{
    /// <summary>
    ///     Service to check if user email is valid SolleNix user Id
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        ///     Gets the user authentication state.
        /// </summary>
        UserAuthState UserAuthState { get; }

        /// <summary>
        /// Gets or sets the user email from premium account.
        /// </summary>
        /// <value>
        /// The user email.
        /// </value>
        string UserEmail { get; set; }
    }
}

using System;
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Exposes the user auth state and reloads it when Sciter is initialised.
    /// </summary>
    public interface IClientAuthenticationStateService : ISciterInitReloadable, IDisposable
    {
        /// <summary>
        /// Gets the current user auth state.
        /// </summary>
        UserAuthState UserAuthState { get; }
    }
}

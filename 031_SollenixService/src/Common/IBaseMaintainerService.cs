using System;

namespace Sollenix.Service.Common
{
    /// <summary>
    /// Service that maintained updates checking and applying
    /// </summary>
    /// <typeparam name="TCallback">Type on callback of further events</typeparam>
    public interface IBaseMaintainerService<in TCallback>
    {
        /// <summary>
        /// Gets a flag indicating whether service is initialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        bool IsInitialized { get; }

        /// <summary>
        /// Inits the maintainer.
        /// </summary>
        /// <param name="requestCallback">The request callback.</param>
        void InitMaintainer(TCallback requestCallback);

        /// <summary>
        /// Performs the update.
        /// </summary>
        /// <param name="updated">Set to <c>true</c> if anything was updated.</param>
        int  PerformUpdate(out bool updated);
    }
}

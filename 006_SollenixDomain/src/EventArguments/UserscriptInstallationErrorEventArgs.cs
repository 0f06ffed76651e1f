/*
 * Signals a failed userscript installation to event handlers; it carries no error details.
 */
using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// Having no data members, a serialized instance carries no fields.
    /// </summary>
    [DataContract]
    public class UserscriptInstallationErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserscriptInstallationErrorEventArgs()
        {
        }
    }
}

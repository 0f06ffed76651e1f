using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// Event arguments for Userscript list changed event
    /// </summary>
    [DataContract]
    public class UserscriptsListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserscriptsListChangedEventArgs()
        {
        }
    }
}

using System;
using System.Runtime.Serialization;
using Sollenix.Domain.Userscripts;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// Event arguments for userscript installed event
    /// </summary>
    [DataContract]
    public class UserscriptInstalledEventArgs : EventArgs
    {
        /// <summary>
        /// The serializer writes the private field directly, so the property needs no setter and
        /// stays read-only after construction.
        /// </summary>
        [DataMember]
        private readonly UserscriptInfo _userscriptInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserscriptInstalledEventArgs(UserscriptInfo userscriptInfo)
        {
            // Stored as given; null is not rejected.
            _userscriptInfo = userscriptInfo;
        }

        /// <summary>
        /// Returns userscript info
        /// </summary>
        public UserscriptInfo UserscriptInfo
        { 
            get { return _userscriptInfo; }
        }
    }
}

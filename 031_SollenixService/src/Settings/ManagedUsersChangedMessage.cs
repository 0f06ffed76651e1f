using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using SolleNix.Utils.Ipc.Events;

namespace Sollenix.Service.Settings
{
    /// <summary>
    /// Message indicates that watching user list has been changed
    /// </summary>
    [DataContract]
    public class ManagedUsersChangedMessage : ServiceMessage
    {
        /// <summary>
        /// CallerMemberName fills in the publishing method's name for the base message.
        /// </summary>
        public ManagedUsersChangedMessage([CallerMemberName] string callerMethodName = "") : 
            base(callerMethodName)
        {
        }
    }
}

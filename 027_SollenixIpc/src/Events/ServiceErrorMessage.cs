/*
 * Reports an ErrorCode to UI clients as a data contract; the code is fixed once the message is
 * constructed.
 */
namespace Sollenix.Ipc.Events
{
    using Commons.Platform;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServiceErrorMessage : ServiceToUIMessage
    {
        /// <summary>
        /// A readonly field backs the getter-only ErrorCode data member.
        /// </summary>
        private readonly ErrorCode errorCode;

        public ServiceErrorMessage(ErrorCode errorCode)
        {
            this.errorCode = errorCode;
        }

        [DataMember]
        public ErrorCode ErrorCode { get { return this.errorCode; } }
    }
}

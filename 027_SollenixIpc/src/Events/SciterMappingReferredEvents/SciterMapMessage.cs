using SolleNix.Utils.Ipc.Events;
using System.Runtime.Serialization;

namespace Sollenix.Ipc.Events.SciterMappingReferredEvents
{
    /// <summary>
    /// Performs when a message must be sent to sciter UI processes 
    /// </summary>
    [DataContract]
    public abstract class SciterMapMessage<TSciterSignificantMessage> : ServiceMessage, IAggregateMappingReferredMessage
        where TSciterSignificantMessage : ServiceMessage
    {
        /// <summary>
        /// Performs when a message must be sent to sciter UI processes 
        /// </summary>
        protected SciterMapMessage()
        {
            // Every derived message carries an inner UI part typed by the concrete message, so UI
            // processes can recognise it without the outer type.
            InnerMessage = new SignificantMessagePart<TSciterSignificantMessage>();
        }

        /// <summary>
        /// Performs when a message must be sent to sciter UI processes 
        /// </summary>
        /// <param name="isToUiOnly">Is the message can only delivered to UI</param>
        protected SciterMapMessage(bool isToUiOnly)
            : this()
        {
            // When false, no target is set and the message keeps whatever default routing the base
            // message has.
            if (!isToUiOnly)
                return;

            // The full type name of the UI client is the routing key; renaming or moving that
            // class changes which clients receive UI-only messages.
            TargetClientTypeName = typeof(Client.UiApplicationApiClient).FullName;
        }

        /// <inheritdoc />
        [DataMember]
        public ServiceToUIMessage InnerMessage { get; set; }
    }

    /// <summary>
    /// The significant part of a message that is sent to UI
    /// </summary>
    [DataContract]
    public class SignificantMessagePart<TMessage> : ServiceToUIMessage
        where TMessage : ServiceMessage
    {
    }
}

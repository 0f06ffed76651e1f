namespace Sollenix.Service.FilteringLog
{
    using System.Collections.Generic;

    using Sollenix.Core.Api.ProxyServer.EventArgs;
    using Sollenix.Network.Messages;

    /// <summary>
    /// Contains RequestProcessedEventArgs and other related EventArgs instances
    /// </summary>
    public class RequestFilteredInfo : Dictionary<System.Guid, IRequestUnique>
    {
        /// <summary>
        /// The processed request is stored both in the property and as an entry under its own id,
        /// so a lookup by any id in the message finds an event args object, including the request
        /// itself.
        /// </summary>
        public RequestFilteredInfo(RequestFilteredMessage message)
        {
            RequestProcessedEventArgs = message.RequestProcessedEventArgsWithId.Value;
            Add(message.RequestProcessedEventArgsWithId.Key, message.RequestProcessedEventArgsWithId.Value);

            // Dictionary.Add throws on a duplicate key, so an id repeated across the element,
            // cookie and request collections makes construction fail.
            AddEventArgs(message.HtmlElementRemovedEventArgsWithId);
            AddEventArgs(message.CookieModifiedEventArgsWithId);
        }

        /// <summary>
        /// Gets RequestProcessedEventArgs from here
        /// </summary>
        public RequestProcessedEventArgs RequestProcessedEventArgs
        {
            get;
        }

        /// <summary>
        /// Adds the event args with their ids to this collection
        /// </summary>
        private void AddEventArgs<T>(Dictionary<System.Guid, T> dictionary) where T : IRequestUnique
        {
            // A message may carry no element or cookie events; a null collection just adds
            // nothing.
            if (dictionary == null)
            {
                return;
            }

            foreach (var eventArgsWithId in dictionary)
            {
                Add(eventArgsWithId.Key, eventArgsWithId.Value);
            }
        }
    }
}

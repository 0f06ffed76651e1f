using System;
using Sollenix.Domain.ParentalControl;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// This event is fired after user changes white or black domains (via UI for example)
    /// </summary>
    public class ParentalControlListedDomainChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Contains old white or black domain that was changed
        /// </summary>
        private readonly ParentalControlListedDomain oldListedDomain;

        /// <summary>
        /// Contains new white or black domain that was changed
        /// </summary>
        private readonly ParentalControlListedDomain newListedDomain;

        /// <summary>
        /// ParentalControlListedDomainChangedEventArgs constructor
        /// </summary>
        /// <param name="oldListedDomain">Old white or black domain that was changed</param>
        /// <param name="newListedDomain">New white or black domain that was changed</param>
        public ParentalControlListedDomainChangedEventArgs(ParentalControlListedDomain oldListedDomain,
            ParentalControlListedDomain newListedDomain)
        {
            // Both references are stored unchanged and either may be null, so subscribers must
            // check each before use.
            this.oldListedDomain = oldListedDomain;
            // The two are stored separately so handlers can compare old and new values; this type
            // carries no DataContract, so it is not sent between processes like the other event
            // types.
            this.newListedDomain = newListedDomain;
        }

        /// <summary>
        /// Old white or black domain that was changed
        /// </summary>
        public ParentalControlListedDomain OldListedDomain
        {
            // The getter returns the stored reference and never a copy.
            get { return oldListedDomain; }
        }

        /// <summary>
        /// New white or black domain that was changed
        /// </summary>
        public ParentalControlListedDomain NewListedDomain
        {
            get { return newListedDomain; }
        }
    }
}

/*
 * Event data that carries the subscriptions reported as updated; only code in the same assembly
 * can construct it, and it keeps the given sequence as is.
 */
using System;
using System.Collections.Generic;
using ValbeTor.TrafInsp.Domain.Model;

namespace ValbeTor.TrafInsp.Domain.Service
{
    public class FilterVersionChangedEventArgs : EventArgs
    {
        internal FilterVersionChangedEventArgs(IEnumerable<FilterListSubscription> updatedSubscriptions)
        {
            UpdatedSubscriptions = updatedSubscriptions;
        }

        public IEnumerable<FilterListSubscription> UpdatedSubscriptions { get; private set; }
    }
}

using System;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// Safebrowsing list updated event args class
    /// </summary>
    public class SafebrowsingListUpdatedEventArgs : EventArgs
    {
        internal SafebrowsingListUpdatedEventArgs(SafebrowsingList list)
        {
            // The list this event reports as updated.
            List = list;
        }
        
        /// <summary>
        /// List
        /// </summary>
        public SafebrowsingList List { get; private set; }
    }
}

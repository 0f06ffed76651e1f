using System;
using System.Runtime.Serialization;
using Sollenix.Domain.Filters;

namespace Sollenix.Domain.EventArguments
{
	/// <summary>
	/// Arguments of the <see cref="IService.FilterSubscriptionRemoved" /> event.
	/// </summary>
	[DataContract]
    public class FilterSubscriptionRemovedEventArgs : EventArgs
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSubscriptionRemovedEventArgs" /> class.
        /// </summary>
        /// <param name="filterSubscription">The filter subscription.</param>
        public FilterSubscriptionRemovedEventArgs(FilterSubscription filterSubscription)
        {
            // Stored without a null check; the field is not readonly only because of its
            // declaration, and nothing in this class changes it after construction.
            _filterSubscription = filterSubscription;
        }

        /// <summary>
        /// The filter subscription with <see cref="FilterSubscription"/>.
        /// </summary>
        [DataMember]
        private FilterSubscription _filterSubscription;

        /// <summary>
        /// Gets the FilterSubscription.
        /// </summary>
        /// <value>
        /// The FilterSubscription to remove.
        /// </value>
        public FilterSubscription FilterSubscription 
        {
            get { return _filterSubscription;}
        }
	}
}

using System;
using TrafInsp;

namespace ValbeTor.TrafInsp.Domain.Service
{
    /// <summary>
    /// Main valbetor service
    /// </summary>
    public interface IAdBlockService
    {
        /// <summary>
        /// This event fires when adverts blocked
        /// </summary>
        event EventHandler<AdvertsBlockedEventArgs> AdvertsBlocked;

        /// <summary>
        /// Check if can filter
        /// </summary>
        bool ShouldFilter(int statusCode, string contentType);

        /// <summary>
        /// Check if url is filtered
        /// </summary>
        bool IsUrlFiltered(string requestUrl, string referrerUrl, HTTPRequest request);

        /// <summary>
        /// Filters content
        /// </summary>
        byte[] FilterContent(string requestUrl, string referrer, byte[] content, int statusCode, string contentType, bool fireAdvertsBlockedEvent);
    }
}

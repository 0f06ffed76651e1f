using System;

namespace ValbeTor.TrafInsp.Domain.Service
{
    /// <summary>
    /// Raised by the ad-block service with the number of fired rules and their summed size.
    /// </summary>
    public class AdvertsBlockedEventArgs : EventArgs
    {
        public AdvertsBlockedEventArgs(long advertsBlocked, long bandwidthSavedKb)
        {
            AdvertsBlocked = advertsBlocked;
            BandwidthSavedKb = bandwidthSavedKb;
        }

        public long AdvertsBlocked { get; private set; }

        public long BandwidthSavedKb { get; private set; }
    }
}

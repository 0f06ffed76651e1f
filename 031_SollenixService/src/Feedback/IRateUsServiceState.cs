using Sollenix.Global.Model.Feedback;

namespace Sollenix.Service.Feedback
{
    /// <summary>
    /// Holds the RateUsInfo that the rate-us logic reads and updates.
    /// </summary>
    public interface IRateUsServiceState
    {
        /// <summary>
        /// "Rate us" info
        /// </summary>
        RateUsInfo RateUsInfo { get; set; }
    }
}

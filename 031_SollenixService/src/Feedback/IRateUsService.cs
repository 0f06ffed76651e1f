using Sollenix.Global.Model.Feedback;

namespace Sollenix.Service.Feedback
{
    /// <summary>
    /// Decides when to show the "rate us" prompt, based on accumulated session time.
    /// </summary>
    public interface IRateUsService
    {
        /// <summary>
        /// Updates total time of application using
        /// </summary>
        void UpdateElapsedSessionTime();

        /// <summary>
        /// Checks if it is time to ask a user to rate the app
        /// </summary>
        bool IsTimeToPublishRateUsDialogMessage();

        /// <summary>
        /// Publishes a "rate us" dialog message to all sollenix UI processes
        /// </summary>
        void PublishRateUsDialogMessage();
    }
}

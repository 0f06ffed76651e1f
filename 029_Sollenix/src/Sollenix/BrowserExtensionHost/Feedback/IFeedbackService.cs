/*
 * A disposable service receives application state updates, and FeedbackAction picks an app-only
 * update or a filtering-status update.
 */
using System;

namespace Sollenix.BrowserExtensionHost.Feedback
{
    public interface IFeedbackService : IDisposable
    {
        void UpdateApplicationState(FeedbackAction feedbackAction);
    }

    public enum FeedbackAction
    {
        updateApplicationAppOnly,
        updateFilteringStatus
    }
}

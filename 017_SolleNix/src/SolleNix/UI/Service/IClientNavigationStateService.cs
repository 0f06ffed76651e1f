namespace Sollenix.UI.Service
{
    /// <summary>
    /// Tracks the current and previous view for back navigation.
    /// </summary>
    public interface IClientNavigationStateService
    {
        /// <summary>
        /// Gets current view.
        /// </summary>
        string CurrentView { get; }

        /// <summary>
        /// Gets previous view.
        /// </summary>
        string PreviousView { get; }

        /// <summary>
        /// Sets new view.
        /// </summary>
        /// <param name="newView"> New view hash. </param>
        void NavigateToView(string newView);

        /// <summary>
        /// Reset view states.
        /// </summary>
        void Reset();
    }
}

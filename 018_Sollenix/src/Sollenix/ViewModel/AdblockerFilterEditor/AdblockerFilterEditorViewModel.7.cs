namespace Sollenix.ViewModel.AdblockerFilterEditor
{
    using System.Windows.Threading;
    using Sollenix.Global.Interfaces.EventArgs;
    using Commons.Utils;
    using global::ViewModel.Dialogs;
    using UI.Message;
    using UI.Model;
    using UI.Service;

    /// <summary>
    /// Data view model for the adblocker filter editor window
    /// </summary>
    public partial class AdblockerFilterEditorViewModel : ViewModelBase, IReloadable
    {
        /// <summary>
        /// Matches filter subscriptions by the filter identifier
        /// </summary>
        private sealed partial class DisabledFilterMatcher
        {
            /// <summary>
            /// Checks whether the specified filter has the matching identifier
            /// </summary>
            /// <param name="filter">Filter subscription</param>
            /// <returns>True if the identifiers are equal</returns>
            internal bool MatchesFilter(FilterSubscriptionUI filter)
            {
                // Compares by identifier only, so a different instance with the same identifier
                // still matches. A null filter throws here rather than returning false.
                return filter.FilterId == this.FilterId;
            }
        }
    }
}

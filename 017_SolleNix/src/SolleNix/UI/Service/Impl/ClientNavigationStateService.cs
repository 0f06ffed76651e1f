namespace Sollenix.UI.Service.Impl
{
    /// <summary>
    /// The view the UI shows and the one it came from (the back navigation and the telemetry's referrer)
    /// </summary>
    public sealed class ClientNavigationStateService : IClientNavigationStateService
    {
        private readonly object m_SyncRoot = new object();

        public string CurrentView { get; private set; }

        public string PreviousView { get; private set; }

        public void NavigateToView(string newView)
        {
            lock (m_SyncRoot)
            {
                if (newView == CurrentView)
                {
                    return;
                }

                PreviousView = CurrentView;
                CurrentView = newView;
            }
        }

        public void Reset()
        {
            lock (m_SyncRoot)
            {
                PreviousView = null;
                CurrentView = null;
            }
        }
    }
}

/*
 * Holds the ordered step list and the index of the shown step, which is -1 while none is shown.
 * Every move goes through Show. Show ignores indexes that are out of range or already shown. It
 * deactivates and tears down the previous step, then activates the new one. It raises ActiveStep's
 * change before the step's OnShowView, so the view has switched before the step starts its work.
 * Cancel and CloseApp forward to the running bootstrapper.
 */
namespace Sollenix.Burn
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Sollenix.Burn.ViewModels;

    /// <summary>
    /// Moves the wizard through its steps. Setting the steps shows the first one; Next and Last
    /// deactivate the current step and show the following or the final one.
    /// </summary>
    public class Navigator : INavigatorCallbacks, INotifyPropertyChanged
    {
        private List<ViewModelBase> m_Steps = new List<ViewModelBase>();
        private int m_ActiveIndex = -1;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<ViewModelBase> Steps
        {
            get { return m_Steps; }
            set
            {
                // A null list becomes empty. The index is reset before Show(0), so the first step
                // is shown even if index 0 was active in the old list. With an empty list nothing
                // shows and ActiveStep stays null.
                m_Steps = value ?? new List<ViewModelBase>();
                m_ActiveIndex = -1;
                OnPropertyChanged("Steps");
                Show(0);
            }
        }

        public ViewModelBase ActiveStep
        {
            get { return m_ActiveIndex >= 0 && m_ActiveIndex < m_Steps.Count ? m_Steps[m_ActiveIndex] : null; }
        }

        public void Next()
        {
            // On the final step the index goes past the end, and Show ignores it.
            Show(m_ActiveIndex + 1);
        }

        public void Last()
        {
            Show(m_Steps.Count - 1);
        }

        public void Cancel()
        {
            SollenixBootstrap.Instance.Logger.Message("Cancel requested on step {0}.", ActiveStep?.DisplayName);
            SollenixBootstrap.Instance.OperationTracker.CancelInstallation();
        }

        public void CloseApp()
        {
            SollenixBootstrap.Instance.CloseInstaller();
        }

        private void Show(int index)
        {
            if (index < 0 || index >= m_Steps.Count || index == m_ActiveIndex)
            {
                return;
            }

            var previous = ActiveStep;
            if (previous != null)
            {
                previous.Active = false;
                previous.OnDestroyView();
            }

            m_ActiveIndex = index;
            var step = m_Steps[index];
            SollenixBootstrap.Instance.Logger.Message("Show step {0}: {1}", index, step.DisplayName);
            step.Active = true;
            OnPropertyChanged("ActiveStep");
            step.OnShowView();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

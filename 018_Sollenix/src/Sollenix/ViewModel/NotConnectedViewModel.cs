/*
 * Backs the not-connected view with one flag, IsConnectIsPossible, which is true unless
 * ServiceController has a connect in progress; the handler re-raises its notification, and
 * OnDispose detaches it from BeginConnect and EndConnect.
 */
using Sollenix.UI.Controllers;

namespace Sollenix.ViewModel
{
    public class NotConnectedViewModel : ViewModelBase
    {

        private void PropertyChangedHandler()
        {
            this.OnPropertyChanged(nameof(this.IsConnectIsPossible));
        }

        public override string DisplayName
        {
            get
            {
                // Returns an empty name, unlike the inner dialogs, which report their class name.
                return string.Empty;
            }
        }

        public bool IsConnectIsPossible => !ServiceController.Instance.IsConnectInProgress;

        protected override void OnDispose()
        {
            base.OnDispose();

            ServiceController.Instance.BeginConnect -= this.PropertyChangedHandler;
            ServiceController.Instance.EndConnect -= this.PropertyChangedHandler;
        }
    }
}
